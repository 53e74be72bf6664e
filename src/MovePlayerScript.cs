/*
 * Drives the local player's click-to-move and click-to-attack control through a NavSimul navigator
 * and the Animator. Each Update, only the owning client steps or resets the navigator, chases
 * EnemyTargeted, and raycasts the mouse. That raycast outlines the hovered enemy or destructible
 * and feeds MouseButtons, and Animations runs afterwards. MouseButtons only sets flags and
 * destinations (IsMoving, IsAttacking, Combo, EnemyTargeted). Update turns a target reached within
 * 4 units into CanAnim. Animations passes these flags to the Animator, advances the three-step
 * Combo on clicks, and calls Attack once per clip loop to spawn the melee spell through
 * SpellPlayer. Trigger callbacks count overlapping HideObject colliders so the player's own mesh
 * is outlined when ten or more overlap.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;					//cette librairie sert au HUD
using UnityEngine.Networking.Types;

using System;



/// <summary>
/// Derives from NetworkBehaviour so isLocalPlayer can limit input to the owning client; OnSerialize
/// and OnDeserialize are overridden with no data.
/// </summary>
public class MovePlayerScript : NetworkBehaviour {


    public GameObject Navigator;

    Vector3 PlayerPosition;
    Vector3 MousePosition;
    Vector3 OldClickPosition;
    Vector3 ClickPosition;
    Vector3 TargetPosition;

    CaracObjet m_CaracObjet;
    private GameObject m_navigator;
    public NavSimul m_NavSimul;

    public float fSpeed = 8f;




    /// <summary>
    /// Mouse raycast result filled by Update and read by MouseButtons in the same frame; it is only
    /// refreshed when the ray hits one of TargetLayer's layers.
    /// </summary>
    public RaycastHit hit;
    private float IdleTime;



    private bool ready;

    private int TargetLayer;

    private bool[] spellLanching;

    private float AnimationTime;

    private int ActualAnimation;

    public bool enemyTargeted;
    public bool iSGoingToHit;
    /// <summary>
    /// Transform the player walks toward in order to attack it. While it is set, Update re-aims the
    /// agent at it every frame. It is cleared once within 4 units, or by a move click.
    /// </summary>
    public Transform EnemyTargeted;

    private int LayerMechant;
    private int LayerDestructible;


    public float remainingDistance;


    /// <summary>
    /// IsAttacking is raised by an attack click, while CanAnim is raised by Update only when the
    /// target is reached; CanAnim gates all attack handling in Animations.
    /// </summary>
    public bool IsAttacking;
    public bool CanAnim;

    public bool IsMoving;

    /// <summary>
    /// True only on the frame the left button goes down; Animations reads it to advance Combo.
    /// </summary>
    public bool ClickedThisFrame;
    /// <summary>
    /// -1 means no chain; 0, 1 and 2 are the three attack steps sent to the Animator's Combo
    /// parameter.
    /// </summary>
    public int Combo;

    public int OldCombo;

    /// <summary>
    /// Allows one Combo advance per clip loop: set by the advancing click, and cleared once the
    /// clip's normalizedTime reaches 1.
    /// </summary>
    public bool MadeCombo;

    public bool HasAttacked;





    /// <summary>
    /// Count of HideObject triggers overlapping the player, minus those whose health has dropped to
    /// 0.
    /// </summary>
    private int nbColl;
    // The hiding objects already taken off nbColl because their health reached 0.
    private System.Collections.Generic.HashSet<Collider> m_pHideMorts = new System.Collections.Generic.HashSet<Collider>();

    /// <summary>
    /// Static input options shared by every instance. OneButton selects the single-button scheme in
    /// MouseButtons, and ButtonInversed swaps mouse buttons 0 and 1 in the checks that use it.
    /// </summary>
    public static bool OneButton;
    public static bool ButtonInversed;


    /// <summary>
    /// Spawned at the clicked point when a move press starts.
    /// </summary>
    public GameObject FeedBackPrefab;





    /// <summary>
    /// Latch so the low-life sound is requested once per drop below a quarter of max health; it
    /// reopens when health climbs back to that level.
    /// </summary>
    private bool IsLowLifePlayed;




    private void Start()
    {

        // Adding the three single-layer masks sets the same bits as OR-ing them, because each
        // layer is a different bit; the raycast in Update only sees these layers.
        TargetLayer = LayerMask.GetMask("Default") + LayerMask.GetMask("mechant") + LayerMask.GetMask("Destructible");


        MousePosition = Input.mousePosition;

        PlayerPosition = transform.position;

        m_CaracObjet = GetComponent<CaracObjet>();
        m_CaracObjet.initCarac();
        // The NavSimul comes from the navigator object held by CaracObjet, not from this
        // GameObject, and every agent query below goes through it.
        m_NavSimul = m_CaracObjet.m_pNavigator.GetComponent<NavSimul>();


        spellLanching = GetComponent<SpellPlayer>().spelllaunched;


        // NavMeshAgent acceleration is in units per second squared, so 500 lets the agent reach
        // full speed almost at once.
        m_NavSimul.m_Nav.acceleration = 500f;


     




        IdleTime = 0;

        ready = false;

        
        
        iSGoingToHit = false;

        // NameToLayer gives layer indices for comparing with gameObject.layer, unlike the bit mask
        // in TargetLayer.
        LayerMechant = LayerMask.NameToLayer("mechant");
        LayerDestructible = LayerMask.NameToLayer("Destructible");

        IsAttacking = false;

        CanAnim = false;

        IsMoving = false;
        ClickedThisFrame = false;

        Combo = -1;
        OldCombo = -1;
        MadeCombo = false;

        HasAttacked = false;

        nbColl = 0;

        IsLowLifePlayed = false;
    }


    void Update ()
    {

        // Clamping the count at zero keeps the ">= 10" test below meaningful.
        nbColl = nbColl < 0 ? 0 : nbColl;





        int HashId = 0;

       
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);


        // Only the owning client reads input and drives the navigator; remote copies skip the
        // whole body.
        if (isLocalPlayer)
        {
           


            remainingDistance = m_NavSimul.GetComponent<NavMeshAgent>().remainingDistance;

            // With more than 0.8 units left, the navigator keeps being stepped; closer than that,
            // the branch below resets it and stops the walk flag.
            if (remainingDistance>0.8f)
            {
                m_NavSimul.UpdateNav();
            }
            else if(remainingDistance != 0.2f)
            {
                m_NavSimul.ResetPosition();
                IsMoving = false;
            }




            // While chasing, the destination is moved to the target's current position each frame
            // and the distance is read again, so the range test below uses the updated path.
            if(EnemyTargeted != null)
            {
                m_NavSimul.GetComponent<NavMeshAgent>().SetDestination(EnemyTargeted.transform.position);
                m_NavSimul.UpdateNav();
                remainingDistance = m_NavSimul.GetComponent<NavMeshAgent>().remainingDistance;
            }


            // Within 4 units (and above 0.004), a chased target counts as reached. CanAnim opens
            // attack handling in Animations, the target is dropped, and an idle chain starts at
            // step 0. For example, an enemy clicked 12 units away is chased until
            // remainingDistance falls to 4 or less.
            if ((remainingDistance <= 4f) && (remainingDistance > 0.004f))
            {

                if(EnemyTargeted != null)
                {
                    CanAnim = true;
                    EnemyTargeted = null;

                    if (Combo == -1)
                    {
                        Combo = 0;
                    }
                }

                IsMoving = false;

            }
           


            // The ray reaches 100 units. When it misses, clicks are ignored this frame and
            // outlines stay as they were.
            if (Physics.Raycast(ray, out hit, 100, TargetLayer))
            {

                // The pause menu and inventory block clicks but not the hover outline below.
                if(!MenuOptionScript.isPause && !Inventory.inventoryOpen)
                {
                    MouseButtons();
                }




                // Every outline from earlier frames is removed first by restoring the Standard
                // shader and the Untagged tag, so only the object now under the cursor ends up
                // outlined.
                GameObject[] outlinedObjects = GameObject.FindGameObjectsWithTag("Outlined");


                for (int i = 0; i < outlinedObjects.Length; i++)
                {
                    // An outlined object on the mechant layer has its shader reset on its
                    // fin/polySurface7 child, and only while its Ragdoll is on; any other outlined
                    // object has its own renderer reset.
                    if (outlinedObjects[i].layer == LayerMechant)
                    {

                        

                        if (outlinedObjects[i].GetComponent<Ragdoll>().RagdollOn)
                        {
                            outlinedObjects[i].transform.FindChild("fin").FindChild("polySurface7").GetComponent<Renderer>().material.shader = Shader.Find("Standard");
                        }



                    }
                    else
                    {
                        outlinedObjects[i].GetComponent<Renderer>().material.shader = Shader.Find("Standard");
                    }

                    outlinedObjects[i].tag = "Untagged";

                }




                // A mechant whose Ragdoll is off is outlined on its fin/polySurface7 child, which
                // is also tagged. A destructible, or a mechant whose Ragdoll is on, is outlined
                // and tagged on its own renderer.
                if (hit.collider.gameObject.layer == LayerMechant || hit.collider.gameObject.layer == LayerDestructible)
                {
                    if (hit.collider.gameObject.layer == LayerMechant && hit.collider.GetComponent<Ragdoll>().RagdollOn == false)
                    {
                        hit.collider.transform.FindChild("fin").FindChild("polySurface7").GetComponent<Renderer>().material.shader = Shader.Find("Custom/Outlined");
                        hit.collider.transform.FindChild("fin").FindChild("polySurface7").tag = "Outlined";
                    }
                    else
                    {
                        hit.collider.transform.GetComponent<Renderer>().material.shader = Shader.Find("Custom/Outlined");
                        hit.collider.tag = "Outlined";
                    }
                }
            }

            // Runs after MouseButtons so the Animator gets this frame's click flags.
            Animations();






            // Once the third step is chained, the chain is set back to idle so the next click
            // starts again from step 0.
            if (Combo == 2 && CanAnim && IsAttacking)
            {
                Combo = -1;
            }

            // The player's attack/totor mesh gets the outline shader while nbColl is ten or more,
            // and Standard otherwise; the shader is set again every frame.
            if(nbColl >= 10)
            {
                transform.FindChild("attack").FindChild("totor").GetComponent<Renderer>().material.shader = Shader.Find("Custom/Outlined");
            }
            else
            {
                transform.FindChild("attack").FindChild("totor").GetComponent<Renderer>().material.shader = Shader.Find("Standard");
            }

            // Below a quarter of max health (under 25 when m_fVieMax is 100), the LowLife sound is
            // requested once with its Chrono reset.
            if(GetComponent<CaracObjet>().m_fVie < GetComponent<CaracObjet>().m_fVieMax / 4)
            {
                if (!IsLowLifePlayed)
                {
                    IsLowLifePlayed = true;

                    GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                    GetComponent<PlayerSourceBehavior>().Chrono = 0;
                    GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.LowLife;
                }
            }
            else
            {
                IsLowLifePlayed = false;
            }

        }
    }


    /// <summary>
    /// Turns the mouse state into move or attack orders, using the hit that Update raycast this
    /// frame. It only runs when that ray hit and no pause menu or inventory is open. With two
    /// buttons, one moves and the other attacks; with OneButton, a single button moves or attacks
    /// depending on the layer under the cursor.
    /// </summary>
    private void MouseButtons()
    {


        NavMeshAgent Agent = m_NavSimul.GetComponent<NavMeshAgent>();

        // Sampled before the scheme is chosen, so Animations sees the left-button press in both
        // schemes.
        ClickedThisFrame = Input.GetMouseButtonDown(0);
        if (!OneButton)
        {


         
         
                    // While the move button is held (right by default, left when inverted), the
                    // agent is re-aimed at the hit point every frame. Any chase and chain are
                    // cancelled, and every pending spell and its line renderer are switched off.
                    if (Input.GetMouseButton(ButtonInversed ? 0 : 1))
                    {
                        




                        
                        Agent.SetDestination(hit.point);
                        m_NavSimul.UpdateNav();

                        enemyTargeted = false;
                        EnemyTargeted = null;



                        IsMoving = true;
                        Combo = -1;





                        // spelllaunched and isInRange are indexed up to SpellInput's length, so
                        // they must be at least that long.
                        for (int i = 0; i < GetComponent<SpellPlayer>().SpellInput.Length; i++)
                        {
                            GetComponent<SpellPlayer>().spelllaunched[i] = false;
                            GetComponent<SpellPlayer>().isInRange[i] = false;


                            GetComponent<SpellPlayer>().linerend.enabled = false;
                        }

                        // Only the press itself spawns the click marker and asks for the Walk
                        // sound, so holding the button does not repeat them.
                        if (Input.GetMouseButtonDown(ButtonInversed ? 0 : 1))
                        {

                            GameObject feedback = Instantiate(FeedBackPrefab);
                            feedback.transform.position = hit.point;


                            GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                            GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Walk;
                        }
                    }

                    





                   

                    // On an attack press, a mechant or destructible under the cursor becomes
                    // EnemyTargeted and is outlined; Update then chases it until it is within 4
                    // units.
                    if (Input.GetMouseButtonDown(ButtonInversed ? 1 : 0))
                    {
                        if (hit.collider.gameObject.layer == LayerMechant || hit.collider.gameObject.layer == LayerDestructible)
                        {
                            
                            Vector3 enemyPosition = hit.collider.transform.position;

                            IsAttacking = true;

                            EnemyTargeted = hit.collider.transform;

                            hit.collider.transform.GetComponent<Renderer>().material.shader = Shader.Find("Custom/Outlined");




                            // Setting the enemy's height to the player's makes the 3-unit walk
                            // test horizontal. Example: player at (0,0,0) and enemy at (2,5,0)
                            // gives 2, so IsMoving is not raised.
                            enemyPosition.y = transform.position.y;

                            float distance = Vector3.Distance(transform.position, enemyPosition);

                            if (distance >= 3)
                            {
                                IsMoving = true;
                            }



                            

                            // The Provoc sound is only requested for a target 10 or more units
                            // away, measured in full 3D.
                            if (Vector3.Distance(hit.collider.transform.position, transform.position) >= 10)
                            {
                                GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                                GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Provoc;
                            }
                        }
                        else
                        {
                            // An attack press on anything else starts no chase, and the clicked
                            // object's shader is reset to Standard if it has a renderer.
                            iSGoingToHit = true;
                            enemyTargeted = false;
                            if (hit.collider.transform.GetComponent<Renderer>() != null)
                                hit.collider.transform.GetComponent<Renderer>().material.shader = Shader.Find("Standard");
                        }




                    




                    }




            
        }
        else if (OneButton)
        {
            // The chosen button (right by default, left when inverted) does both jobs, and pending
            // spells are cancelled first whatever is clicked.
            if (Input.GetMouseButton(ButtonInversed ? 0 : 1))
            {

                for (int i = 0; i < GetComponent<SpellPlayer>().SpellInput.Length; i++)
                {
                    GetComponent<SpellPlayer>().spelllaunched[i] = false;
                    GetComponent<SpellPlayer>().isInRange[i] = false;


                    GetComponent<SpellPlayer>().linerend.enabled = false;
                }



                // Holding the button over a mechant or destructible re-targets it every frame;
                // only the press itself may add the Provoc sound.
                if (hit.collider.gameObject.layer == LayerMechant || hit.collider.gameObject.layer == LayerDestructible)
                {





                    Vector3 enemyPosition = hit.collider.transform.position;

                    

                    IsAttacking = true;

                    EnemyTargeted = hit.collider.transform;

                    hit.collider.transform.GetComponent<Renderer>().material.shader = Shader.Find("Custom/Outlined");




                    enemyPosition.y = transform.position.y;

                    float distance = Vector3.Distance(transform.position, enemyPosition);

                    if (distance >= 3)
                    {
                        IsMoving = true;
                    }
                    

                    if (Input.GetMouseButtonDown (ButtonInversed ? 0 : 1))
                    {
                        if (Vector3.Distance(hit.collider.transform.position, transform.position) >= 10)
                        {
                            GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                            GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Provoc;
                        }
                    }


                }
                else
                {
                    // On the press, the marker is spawned, and the Walk sound is requested only
                    // when the clicked object's centre is 10 or more units away; the move itself
                    // is reissued every frame the button is held.
                    if(Input.GetMouseButtonDown(ButtonInversed ? 0 : 1))
                    {



                        GameObject feedback = Instantiate(FeedBackPrefab);
                        feedback.transform.position = hit.point;


                        if (Vector3.Distance(hit.collider.transform.position, transform.position) >= 10)
                        {
                            GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                            GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Walk;
                        }

                    }
                    

                    Agent.SetDestination(hit.point);
                    m_NavSimul.UpdateNav();

                    enemyTargeted = false;
                    EnemyTargeted = null;



                    IsMoving = true;
                    Combo = -1;







                }

            }
        }
    }




    /// <summary>
    /// Copies the movement and chain state into the Animator. While CanAnim is set, it reads the
    /// current state on layer 0 to advance Combo, spawn one hit per clip loop and end the attack.
    /// It also picks a random idle variant, with its sound, once the Idle state passes 2.4 loops.
    /// </summary>
    void Animations()
    {


        // Used as the Animator layer index passed to GetCurrentAnimatorStateInfo.
        int HashId = 0;



        Animator animator = GetComponent<Animator>();

        animator.SetBool("IsMoving", IsMoving);

        if (CanAnim)
        {
            animator.SetBool("IsAttacking", IsAttacking);


            if(ClickedThisFrame && OldCombo == -1 && Combo == 0)
            {
                OldCombo = 0;
            }

           animator.SetInteger("Combo", Combo);


           


            // Advancing the chain and timing the hit only happen while one of these three attack
            // states plays, so the names must match the Animator controller.
            if (animator.GetCurrentAnimatorStateInfo(HashId).IsName("Take 001 0") || animator.GetCurrentAnimatorStateInfo(HashId).IsName("Take 001 1") || animator.GetCurrentAnimatorStateInfo(HashId).IsName("Take 001 3"))
            {
                if (!MadeCombo)
                {
                    // A click during the clip queues the next step. With no click, the attack ends
                    // once 90% of the clip has played.
                    if (ClickedThisFrame)
                    {



                        MadeCombo = true;







                        // Step 0 moves to 1, step 1 to 2 and step 2 wraps to 0.
                        switch (Combo)
                        {

                            case 0:
                                Combo = 1;
                                break;

                            case 1:
                                Combo = 2;
                                break;

                            case 2:
                                Combo = 0;
                                break;


                        }

                       
                    }




                    else if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime >= 0.9)
                    {
                        IsAttacking = false;
                    }
                }
                

                // normalizedTime counts loops, so 1 or more means the clip has finished at least
                // once, and another click may advance Combo.
                if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime >= 1)
                {
                    MadeCombo = false;
                }

              


                // The hit is spawned once per clip loop, at 20% through. HasAttacked is cleared at
                // the start of each loop, so the next loop can hit again.
                if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime % 1 >= 0.2f && !HasAttacked)
                {
                    Attack();
                    HasAttacked = true;


                    PlayerSourceBehavior Audio = GetComponent<PlayerSourceBehavior>();
                    if (Audio != null)
                    {
                       

                            // The Attack sound is requested only while the AudioSource is silent,
                            // and never replaces a pending LowLife choice.
                            if (!GetComponent<AudioSource>().isPlaying)
                            {
                                if (Audio.ChoosingRandom != PlayerSourceBehavior.TypeOfRandom.LowLife)
                                {
                                    Audio.AllowPlay = true;
                                    Audio.Chrono = 0;
                                    Audio.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Attack;
                                }
                            }
                        
                    }



                }

                // Example: normalizedTime 1.05 leaves 0.05, under 0.2, so a new loop has begun and
                // the hit is re-armed; 1.25 leaves 0.25 and spawns the next hit.
                if (HasAttacked)
                {
                    if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime % 1 < 0.2f)
                    {
                        HasAttacked = false;
                    }
                }
                

                


            }


           
            



            // When the attack ends, the chain, the Animator flags and the hit latch are reset and
            // CanAnim is dropped, so this block waits until Update reaches a new target.
            if (!IsAttacking)
            {
                Combo = -1;
                animator.SetInteger("Combo", Combo);
                animator.SetBool("IsAttacking", IsAttacking);
                CanAnim = false;


                HasAttacked = false;
            }


        }





        


        // In Idle, the elapsed loop count is mirrored to the IdleTime parameter. Between 2.4 and
        // 2.5 loops, a variant of 0 or 1 is drawn (integer Random.Range excludes its upper bound)
        // and its matching sound is requested.
        if (animator.GetCurrentAnimatorStateInfo(HashId).IsName("Idle"))
        {
            IdleTime = animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime;
            animator.SetFloat("IdleTime", IdleTime);

            if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime >= 2.4)
            {
                if (animator.GetCurrentAnimatorStateInfo(HashId).normalizedTime < 2.5)
                {
                    PlayerSourceBehavior Audio = GetComponent<PlayerSourceBehavior>();
                    int TypesOfIdle = UnityEngine.Random.Range(0, 2);
                    animator.SetInteger("IdleRand", TypesOfIdle);

                    Audio.AllowPlay = true;
                    Audio.Chrono = 0;
                    if (TypesOfIdle == 0)
                    {
                        Audio.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Idle1;
                    }
                    else
                    {
                        Audio.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Idle2;
                    }

                }
            }

        }






    }






    /// <summary>
    /// Faces the chased target if one is still set, then asks SpellPlayer to spawn the MinoCaC
    /// spell 3 units above the player and 2 units ahead, with no rotation. Example: a player at
    /// (0,0,0) facing +z gives (0,3,2). LookAt runs first so the forward offset uses the new
    /// facing.
    /// </summary>
    void Attack()
    {

        if(EnemyTargeted != null)
        {
            transform.LookAt(EnemyTargeted);
        }



        GetComponent<SpellPlayer>().CmdInstanciateSpell("MinoCaC", gameObject, GetComponent<SpellPlayer>().MOUSEPrefab,
        (new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z) + 2 * transform.forward), Quaternion.Euler(new Vector3(0, 0, 0)));

    }



    private void OnTriggerEnter(Collider _col)
    {

        // Each HideObject trigger entered adds one to nbColl.
        if (_col.tag == "HideObject")
        {
            nbColl += 1;
        }

    }
    /// <summary>
    /// Counts down once for a hiding object whose health is 0 or less; its exit then no longer
    /// counts down.
    /// </summary>
    private void OnTriggerStay(Collider _col)
    {

        if (_col.tag == "HideObject" && _col.GetComponentInParent<CaracObjet>().m_fVie <= 0 && m_pHideMorts.Add(_col))
        {
            nbColl -= 1;
        }

    }
    /// <summary>
    /// Leaving a HideObject counts down unless OnTriggerStay already did; in that case its entry is
    /// removed from the set instead, so a dead one that leaves counts down exactly once.
    /// </summary>
    private void OnTriggerExit(Collider _col)
    {
        if (_col.tag == "HideObject" && !m_pHideMorts.Remove(_col))
        {
            nbColl -= 1;
        }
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
