/*
 * Moves the local player by clicking through a NavSimul navigator and runs a timed three-hit melee
 * chain once a clicked enemy or destructible is within 5 units. Update steps or resets the
 * navigator, then runs Mouse2Buttons or Mouse1Buttons according to Mouse2But and advances the
 * IdleTime parameter. It does all this only while CaracObjet's m_bTechniqueControl is off. Both
 * handlers share the same state. m_iComboCount holds the clicks still owed, and Combo and
 * AnimationTime pace the hits by fixed delays rather than by the Animator's clip. actualComboTime
 * is measured against ComboTime to decide when isAttacking is cleared. Each hit goes through
 * Attack, which asks SpellPlayer for the MinoCaC spell.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;					//cette librairie sert au HUD
using UnityEngine.Networking.Types;




public class MovePlayerScriptold : NetworkBehaviour {
    
    /////////////////////////////////////
    /// Associés au déplacements et à l'animation IdleTime
    /////////////////////////////////////
    public GameObject Navigator;

    Vector3 PlayerPosition;
    Vector3 MousePosition;
    Vector3 OldClickPosition;
    Vector3 ClickPosition;
    Vector3 TargetPosition;

    /// <summary>
    /// Seconds after which, with no button held, isAttacking is cleared; actualComboTime counts
    /// toward it.
    /// </summary>
    public float ComboTime;
    public float actualComboTime;

    CaracObjet m_CaracObjet;
    private GameObject m_navigator;
    public NavSimul m_NavSimul;

    public float fSpeed = 8f;




    public RaycastHit hit;
    private float IdleTime;

    /// <summary>
    /// -1 means no chain; 0, 1 and 2 are the three hit steps sent to the Animator's Combo
    /// parameter.
    /// </summary>
    public int Combo;

    private bool ready;

    /// <summary>
    /// Every layer except TransparencibleObject and Ignore Raycast, as the bitwise complement of
    /// their combined mask.
    /// </summary>
    private int ignoreLayer;

    private bool[] spellLanching;

    private float AnimationTime;

    private int ActualAnimation;

    /// <summary>
    /// Clicks still to be turned into hits. Each step after the first takes one off and caps the
    /// count at 1, so a count of 5 becomes 4 and then 1. Reaching 0 ends the chain.
    /// </summary>
    private int m_iComboCount;

    /// <summary>
    /// Set true in Start, which selects Mouse2Buttons; false selects Mouse1Buttons.
    /// </summary>
    public bool Mouse2But;

    /// <summary>
    /// True while the player is heading for, or has reached, an object to hit.
    /// </summary>
    private bool iSGoingToHit;













    



    private void Start()
    {
        ignoreLayer = ~(LayerMask.GetMask("TransparencibleObject") + LayerMask.GetMask("Ignore Raycast"));

        MousePosition = Input.mousePosition;
        PlayerPosition = transform.position;
        hit = new RaycastHit();

        m_CaracObjet = GetComponent<CaracObjet>();
        m_CaracObjet.initCarac();
        m_NavSimul = m_CaracObjet.m_pNavigator.GetComponent<NavSimul>();

        // fSpeed is only read here, so changing it after Start does not change the agent's speed.
        m_CaracObjet.m_pNavigator.GetComponent<NavMeshAgent>().speed = fSpeed;

        spellLanching = GetComponent<SpellPlayer>().spelllaunched;

       


        // NavMeshAgent acceleration is in units per second squared, so 500 lets the agent reach
        // full speed almost at once.
        m_NavSimul.m_Nav.acceleration = 500;
        Combo = -1;
        actualComboTime = 0;
        m_iComboCount = 0;
        IdleTime = 0;

        ready = false;

        Mouse2But = true;
        

        iSGoingToHit = false;
    }


	void Update ()
    {

        if (isLocalPlayer && !m_CaracObjet.m_bTechniqueControl)
        {
            // With more than 0.5 units left, the navigator keeps stepping; at or below that, the
            // walk animation stops and the navigator is reset.
            if (m_NavSimul.GetComponent<NavMeshAgent>().remainingDistance > 0.5f)
            {
                m_NavSimul.UpdateNav();
            }
            else
            {
                GetComponent<Animator>().SetBool("isMoving", false);
                m_NavSimul.ResetPosition();
            }

            if (Mouse2But)
            {
                Mouse2Buttons();
            }
            else
            {
                Mouse1Buttons();
            }



            // IdleTime counts seconds and wraps to 0 once past 17, feeding the Animator's IdleTime
            // float; move orders reset it to 0.
            IdleTime += Time.deltaTime;

            if(IdleTime > 17)
            {
                IdleTime = 0;
            }
            GetComponent<Animator>().SetFloat("IdleTime", IdleTime);



        }
    }




    /// <summary>
    /// Two-button handler. It first plays the hit chain once the agent is within 5 units. It then
    /// reads the left button, which moves or marks a target and counts a chain click, and the right
    /// button, which only moves and cancels the chain. After that it keeps following a clicked
    /// target and finally times out isAttacking.
    /// </summary>
    void Mouse2Buttons()
    {



        Animator animator = GetComponent<Animator>();
        NavMeshAgent Agent = m_NavSimul.GetComponent<NavMeshAgent>();

        // Compared with gameObject.layer, so both are layer indices rather than bit masks.
        int layerMask = 8;
        int layerdest = 16;



        // Cleared when the 5-unit block runs, so the target-following step further down does not
        // override the reset navigator in the same frame.
        bool doIt = true;


        if (Agent.remainingDistance <= 5f)
        {


            if (iSGoingToHit)
            {

                animator.SetBool("isMoving", false);


                // The first hit is thrown as soon as the target is reached. After that, each step
                // waits its own delay: 0.4 s after step 0, 0.25 s after step 1, and 1 s after step
                // 2 before wrapping to 0.
                if (Combo == -1)
                {
                    ready = true;
                    GetComponent<Animator>().SetBool("isMoving", false);
                    AnimationTime = 0;
                    Combo = 0;
                    ActualAnimation = Combo;

                    Attack();






                    GetComponent<Animator>().SetInteger("Combo", Combo);
                }



                if (ready)
                {


                    actualComboTime += Time.deltaTime;

                    AnimationTime += Time.deltaTime;




                    // Example: with m_iComboCount at 2 on arrival, step 0 hits at 0 s. At 0.4 s
                    // the count drops to 1 and step 1 hits; at 0.65 s it drops to 0, step 2 hits,
                    // and the chain then ends.
                    switch (Combo)
                    {

                        case 2:
                            if (AnimationTime >= 1)
                            {
                                Combo = 0;
                                AnimationTime = 0;
                                m_iComboCount--;
                                if(m_iComboCount > 1)
                                {
                                    m_iComboCount = 1;
                                }

                                Attack();
                                GetComponent<Animator>().SetInteger("Combo", Combo);


                            }
                            break;

                        case 1:
                            if (AnimationTime >= 0.25f)
                            {
                                AnimationTime = 0;
                                Combo++;
                                m_iComboCount--;
                                if (m_iComboCount > 1)
                                {
                                    m_iComboCount = 1;
                                }

                                Attack();
                                GetComponent<Animator>().SetInteger("Combo", Combo);


                            }
                            break;

                        case 0:
                            if (AnimationTime >= 0.4f)
                            {
                                AnimationTime = 0;
                                Combo++;
                                m_iComboCount--;
                                if (m_iComboCount > 1)
                                {
                                    m_iComboCount = 1;
                                }
                                Attack();
                                GetComponent<Animator>().SetInteger("Combo", Combo);



                            }
                            break;


                    }



                    // Once no clicks are owed, targeting, readiness and Combo are cleared and the
                    // Animator goes back to -1.
                    if (m_iComboCount == 0)
                    {
                        iSGoingToHit = false;
                        ready = false;
                        Combo = -1;
                        actualComboTime = 0;
                        GetComponent<Animator>().SetInteger("Combo", Combo);


                    }


                }

            }
            else
            {
                // Within 5 units with no target, any chain is cleared.
                Combo = -1;
                actualComboTime = 0;
                GetComponent<Animator>().SetInteger("Combo", Combo);
            }



            // Reaching 5 units always resets the navigator, whether a hit is under way or not.
            m_NavSimul.ResetPosition();

            doIt = false;


        }
















        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Cleared first, so the move test below always passes its first condition, and the
            // flag is then rebuilt from the layer under the cursor.
            iSGoingToHit = false;



            if (Physics.Raycast(ray, out hit, 100, ignoreLayer))
            {
                // While the agent is more than 0.7 units from its destination, a held left click
                // drops queued clicks and sends the agent to the hit point.
                if (!iSGoingToHit && Agent.remainingDistance > 0.7f)
                {
                    m_iComboCount = 0;
                    Combo = -1;



                    TargetPosition = hit.point;
                    m_NavSimul.setDestination(TargetPosition);

                    m_NavSimul.UpdateNav();

                    animator.SetInteger("Combo", Combo);
                }


                if (Agent.remainingDistance <= 5f && !ready)
                {
                    iSGoingToHit = hit.transform.gameObject.layer == layerMask || hit.transform.gameObject.layer == layerdest;
                }
                else
                {
                    iSGoingToHit = hit.transform.gameObject.layer == layerMask || hit.transform.gameObject.layer == layerdest;

                  

                }


                // Each frame the left button is held over a target adds one chain click, so a long
                // hold queues several.
                if(hit.transform.gameObject.layer == layerMask || hit.transform.gameObject.layer == layerdest)
                {
                    m_iComboCount++;
                }


                // The sound choice follows the flag just rebuilt: Attack over a target, Walk
                // otherwise.
                if(Input.GetMouseButtonDown(0))
                {
                   
                    GetComponent<PlayerSourceBehavior>().AllowPlay = true;

                    if (iSGoingToHit)
                    {
                        
                        GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Attack;
                    }
                    else
                    {                       
                        GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Walk;
                    }
                }

            }
        }
        else if (Input.GetMouseButton(1))
        {
            // The right button only moves: it drops queued clicks and the chain.
            m_iComboCount = 0;
            Combo = -1;
            animator.SetInteger("Combo", Combo);




            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100, ignoreLayer))
            {

                IdleTime = 0;

                animator.SetBool("isMoving", true);
                TargetPosition = hit.point;
                m_NavSimul.setDestination(TargetPosition);
                m_NavSimul.UpdateNav();

                

                        
                 

            }

            if (Input.GetMouseButtonDown(1))
            {
                GetComponent<PlayerSourceBehavior>().AllowPlay = true;

                if (iSGoingToHit)
                {
                    GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Attack;
                }
                else
                {
                    GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Walk;
                }
            }
        }


    // hit keeps the last raycast result even on frames without a click, so a target clicked
    // earlier is still chased here; before the first raycast, or once that target is gone, it has
    // no transform.
    if (hit.transform != null && (hit.transform.gameObject.layer == layerMask || hit.transform.gameObject.layer == layerdest))
        {


            // Following is skipped on frames when the 5-unit block ran. Otherwise, while not yet
            // flagged to hit, the agent is sent to the target's centre with the chain cleared.
            if(doIt)
            {


            if (!iSGoingToHit)
            {
                TargetPosition = hit.collider.transform.position;
                m_NavSimul.setDestination(TargetPosition);

                m_NavSimul.UpdateNav();

                m_iComboCount = 0;
                Combo = -1;
                animator.SetInteger("Combo", Combo);
            }



            }
        }


        



        // Holding right within ComboTime keeps IdleTime at 0. With no button held and
        // actualComboTime past ComboTime, isAttacking and the target flag are cleared. While
        // isAttacking is on, actualComboTime keeps counting up to ComboTime.
        if (Input.GetMouseButton(1) && actualComboTime <= ComboTime)
        {
            IdleTime = 0;

            
        }
        else if(!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && animator.GetBool("isAttacking") && actualComboTime > ComboTime)
        {
            actualComboTime = 0;
            animator.SetBool("isAttacking", false);


            iSGoingToHit = false;
        }
        else if(animator.GetBool("isAttacking") && actualComboTime <= ComboTime)
        {
            actualComboTime += Time.deltaTime;
        }
    



    }



    /// <summary>
    /// Handler in which either button moves to the cursor and a left press on a layer-8 object
    /// marks it as the target. The hit chain works as in Mouse2Buttons but with slower steps (0.55
    /// s, 0.3 s, 1.1 s), and the Combo parameter is set once after the switch.
    /// </summary>
    void Mouse1Buttons()
    {

        Animator animator = GetComponent<Animator>();
        NavMeshAgent Agent = m_NavSimul.GetComponent<NavMeshAgent>();

        if (Agent.remainingDistance <= 5f && iSGoingToHit)
        {
            animator.SetBool("isMoving", false);

            // A target reached starts the chain with its first hit, as in the two-button scheme.
            if (Combo == -1)
            {
                ready = true;
                AnimationTime = 0;
                Combo = 0;
                Attack();
            }

            if (ready)
            {
                actualComboTime += Time.deltaTime;

                AnimationTime += Time.deltaTime;




                // Example: when AnimationTime reaches 0.55 on step 0, a hit spawns, the chain
                // moves to step 1 and one queued click is taken off.
                switch (Combo)
                {

                    case 2:
                        if (AnimationTime >= 1.1f)
                        {
                            Attack();
                            Combo = 0;
                            AnimationTime = 0;

                            m_iComboCount--;
                            if (m_iComboCount > 1)
                            {
                                m_iComboCount = 1;
                            }

                        }
                        break;

                    case 1:

                        if (AnimationTime >= 0.3f)
                        {
                            Attack();
                            AnimationTime = 0;
                            Combo++;

                            m_iComboCount--;
                            if (m_iComboCount > 1)
                            {
                                m_iComboCount = 1;
                            }
                        }
                        break;

                    case 0:

                        if (AnimationTime >= 0.55f)
                        {
                            Attack();
                            AnimationTime = 0;
                            Combo++;

                            m_iComboCount--;
                            if (m_iComboCount > 1)
                            {
                                m_iComboCount = 1;
                            }
                        }
                        break;


                }



                if (m_iComboCount == 0)
                {
                    ready = false;
                    Combo = -1;
                    actualComboTime = 0;
                }
                GetComponent<Animator>().SetInteger("Combo", Combo);

            }
            // Cleared on every frame spent within 5 units of a target, so the chase below stops
            // after arrival until a click sets the flag again.
            iSGoingToHit = false;
            m_NavSimul.ResetPosition();
        }

        







        // Either button held re-aims the agent at the cursor every frame. isMoving is set only
        // when it was off, so IdleTime is reset once per walk.
        if (Input.GetMouseButton(1) || Input.GetMouseButton(0))
        {

            int layerMask = 8;




            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100, ignoreLayer))
            {




                if (!animator.GetBool("isMoving"))
                {
                    IdleTime = 0;
                    animator.SetBool("isMoving", true);
                }
                TargetPosition = hit.point;



                m_NavSimul.setDestination(TargetPosition);

                m_NavSimul.UpdateNav();

                // Within 5 units, only a left press on layer 8 starts a hit; farther away, holding
                // a button over a layer-8 object is enough to start the chase.
                if (Agent.remainingDistance <= 5f)
                {
                    iSGoingToHit = hit.transform.gameObject.layer == layerMask && Input.GetMouseButtonDown(0);
                }
                else
                {                    
                        iSGoingToHit = hit.transform.gameObject.layer == layerMask;

                }


                 if(Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
                {

                    

                    GetComponent<PlayerSourceBehavior>().AllowPlay = true;

                    if (iSGoingToHit)
                    {
                        GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Attack;
                    }
                    else
                    {
                        GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Walk;
                    }
                }



            }

        }
        

        // A target destroyed while chased is no longer chased.
        iSGoingToHit = iSGoingToHit && hit.collider != null;
        if (iSGoingToHit)
        {
            TargetPosition = hit.collider.transform.position;
            m_NavSimul.setDestination(TargetPosition);

            m_NavSimul.UpdateNav();
        }


       



        
        // The same isAttacking timeout as in Mouse2Buttons, but either button held keeps IdleTime
        // at 0.
        if ((Input.GetMouseButton(0) || Input.GetMouseButton(1)) && actualComboTime <= ComboTime)
        {       
            IdleTime = 0;


      

        }
          else if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && animator.GetBool("isAttacking") && actualComboTime > ComboTime)
        {
            actualComboTime = 0;
            animator.SetBool("isAttacking", false);
        }
        else if (animator.GetBool("isAttacking") && actualComboTime <= ComboTime)
        {
            actualComboTime += Time.deltaTime;
        }
    }


    /// <summary>
    /// Turns toward SpellPlayer's MOUSEPrefab position, then requests MinoCaC 3 units up and 2
    /// units ahead. The turn comes first so the forward offset uses the new facing; a player at
    /// (0,0,0) facing +z gives (0,3,2).
    /// </summary>
    void Attack()
    {

        transform.LookAt(GetComponent<SpellPlayer>().MOUSEPrefab.transform.position);
        GetComponent<SpellPlayer>().CmdInstanciateSpell("MinoCaC", gameObject, GetComponent<SpellPlayer>().MOUSEPrefab,
            (new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z) + 2 * transform.forward), Quaternion.Euler(new Vector3(0, 0, 0)));

    }










    void UNetVersion()
    { }
    /// <summary>
    /// Returning false tells UNET that nothing was written, so this component sends no sync data.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        

    }

   

}
