/*
 * Jumps the caster to the spell's point and sets off a shockwave on landing. The server steps
 * through phases and waits for clients to answer through Commands. In phase -1 the server launches
 * the caster's rigidbody. In phase 0 clients check whether vertical speed has turned downward, and
 * CmdIfCase1 then sets case1. In phase 1 clients check whether the caster has reached ground
 * height, and CmdIfCase2 then sets case2. Phase 2 gives the caster back control, spawns the rocks,
 * pushes nearby rigidbodies and ends after 3.5 seconds. m_iPhase starts at 2, so the first update
 * goes straight to landing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class spellMinijumpMino : SpellsScript
{

    Rigidbody m_RigidBody;
    public bool m_bSautOk;
    CaracObjet m_CaracTireur;
    public GameObject m_Cailloux;
    float m_fTimeOnde;
    float m_fRayon;
    public float m_fMaxRayon;
    SphereCollider m_SphereColl;

    bool actif;
    GameObject cailloux;

    int m_iPhase = 2;
    bool case1, case2;

    public override void EntityEnter(GameObject _Target)
    {

        CaracObjet CaracTarget = _Target.GetComponent<CaracObjet>();

        if (CaracTarget)
        {
            CaracTarget.saigner();
        }
    }
    public override void EntityStay(GameObject _Target)
    {

    }
    public override void EntityExit(GameObject _Target)
    {
    }

    public override void SpellStart()
    {

    }
    public override void SpellUpdate()
    {
        if (m_pTireur == null)
        {
            TriggerEndSpell();
            return;
        }

        switch (m_iPhase)
        {
            case -1: //Gestion du saut
                m_CaracTireur = m_pTireur.GetComponent<CaracObjet>();
                m_CaracTireur.m_bTechniqueControl = true;
                m_CaracTireur.m_pCollision2DSimul.enabled = false;
                m_RigidBody = m_pTireur.GetComponent<Rigidbody>();
     
                // The flat vector stops one forward step short of the spell point. Normalizing it
                // and scaling by its own length gives the same vector back, so horizontal speed
                // equals that distance.
                Vector3 Trajectoire = transform.position - m_pTireur.transform.position - m_pTireur.transform.forward;
                Trajectoire.y = 0;
                float Coef = Trajectoire.magnitude;
          
                Trajectoire.Normalize();
                Trajectoire *= Coef;
                // Upward speed is half the size of gravity. With gravity at -9.81 that is 4.905,
                // so the caster peaks after 0.5 s and falls back to launch height after about 1 s,
                // covering the distance in that time.
                Trajectoire.y = Physics.gravity.y * -0.5f;

                m_RigidBody.velocity = Trajectoire;
    
                m_pTireur.transform.position = new Vector3(m_pTireur.transform.position.x, m_pTireur.transform.position.y + 0.1f, m_pTireur.transform.position.z);

                m_iPhase = 0;
                break;

            case 0: // Le joueur à sa trajectoire et rejoins le point de chute max

                // The RPC is sent every frame in phase 0. The phase only moves on when a client's
                // CmdIfCase1 has set case1, so the switch waits on a round trip.
                RpcJumpCase1(m_pTireur.name);



                if (case1) {
                    case1 = false;
                    m_iPhase = 1;
                }
                break;

            case 1: // Le joueur a atteint le point de chute max

                RpcIfCase2(m_pTireur.name);

                if (case2)
                {
                    m_iPhase = 2;
                    case2 = false;
                    // The server's position is sent, so every client snaps the caster to the same
                    // landing point.
                    RpcJumpCase2(m_pTireur.name, m_pTireur.transform.position);
                }
                break;

            case 2:
                // The actif flag makes the landing burst run once; later frames only count down
                // the 3.5 seconds.
                if (!actif)
                {
                    RpcJumpCase2(m_pTireur.name, m_pTireur.transform.position);

                    Instanciate(m_Cailloux, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));

                    // Everything within 30 units is pushed with force 750 and an upward modifier
                    // of 3, except colliders tagged Player and anything without a Rigidbody.
                    Collider[] colliders = Physics.OverlapSphere(transform.position, 30);
                
                    foreach (Collider hit in colliders)
                    {
                        if (hit.tag != "Player")
                        {

                            Rigidbody rb = hit.GetComponent<Rigidbody>();
                   
                            if (rb != null) 
                                rb.AddExplosionForce(750, transform.position, 30, 3f);
                        }
                    }
                    actif = true;
                    m_fTimeOnde = 3.5f;
                }
                if (actif)
                {
                    m_fTimeOnde -= Time.deltaTime;
                
                    if (m_fTimeOnde <= 0)
                    {
                        TriggerEndSpell();
                        // actif is cleared after the end is triggered, so a later pass through
                        // phase 2 would fire the burst again.
                        actif = false;
                    }
                }
                break;
        }

        
    }
    public override void SpellEnd()
    {


    }

    [Command]
    public void CmdInstanciate(GameObject spell, Vector3 pos, Quaternion rot)
    {
        // The new object is placed at the spell's own position with a -90 degree x rotation.
        GameObject nouveauSpell = Instantiate(spell, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
        NetworkServer.Spawn(nouveauSpell);
    }
    public void Instanciate(GameObject spell, Vector3 pos, Quaternion rot)
    {
        GameObject nouveauSpell = Instantiate(spell, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
        NetworkServer.Spawn(nouveauSpell);
    }

    [ClientRpc]
    public void RpcJumpStart(string _playername, Vector3 _position) {
        // The caster is found by its GameObject name, so each client needs an object with exactly
        // that name.
        GameObject Player = GameObject.Find(_playername);
   

        CaracObjet CaracTireur = Player.GetComponent<CaracObjet>();
        CaracTireur = Player.GetComponent<CaracObjet>();
        CaracTireur.m_bTechniqueControl = true;
        CaracTireur.m_pCollision2DSimul.enabled = false;
        Rigidbody m_RigidBody = Player.GetComponent<Rigidbody>();

        // _position is used directly as the flat displacement and is not taken relative to the
        // caster, then gets the same half-gravity upward speed.
        Vector3 Trajectoire = _position;
        Trajectoire.y = 0;
        float Coef = Trajectoire.magnitude;

        Trajectoire.Normalize();
        Trajectoire *= Coef; 
        Trajectoire.y = Physics.gravity.y * -0.5f;

        m_RigidBody.velocity = Trajectoire;

        Player.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + 0.1f, Player.transform.position.z);

    }

    [ClientRpc]
    public void RpcJumpCase1(string _playername) {
        GameObject Player = GameObject.Find(_playername);


        Rigidbody m_RigidBody = Player.GetComponent<Rigidbody>();
        // Spin is cleared every frame while the client waits for the descent.
        m_RigidBody.angularVelocity *= 0f;
        if (m_RigidBody.velocity.y <= 0)
            CmdIfCase1();

        
        
    }

    [Command]
    public void CmdIfCase1() {

        case1 = true;
    }

    [ClientRpc]
    public void RpcJumpCase2(string _playername, Vector3 _position){
        GameObject Player = GameObject.Find(_playername);
        Player.transform.position = _position;

        CaracObjet CaracTireur = Player.GetComponent<CaracObjet>();

        // Control goes back to the caster. Collision is turned on and reset, and the nav
        // destination is set to the current spot, so navigation starts with nothing left to walk
        // to.
        CaracTireur.m_bTechniqueControl = false;
        CaracTireur.m_pCollision2DSimul.enabled = true;
        CaracTireur.m_pCollision2DSimul.resetPos();

        CaracTireur.m_pCompoNavSimul.ResetPosition();
        CaracTireur.m_pCompoNavSimul.setDestination(Player.transform.position);

    }

    [ClientRpc]
    public void RpcIfCase2(string _playername) {
        GameObject Player = GameObject.Find(_playername);

        // The caster counts as landed when its height is at or below NavSimul's ground height
        // there.
        if (Player.transform.position.y - NavSimul.HauteurSol(Player.transform.position) <= 0){
            
            CmdIfCase2();
        }

    }

    [Command]
    public void CmdIfCase2() {

        case2 = true;    
    }
    private void UNetVersion()
    {
    }
}
