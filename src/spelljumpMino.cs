/*
 * Same jump as spelljump with extra steps: the caster's m_pCollision2DSimul is switched off for
 * the flight, PositionCible records the aim point, and landing scatters 32 JumpCailloux spells
 * around the caster before the spell ends. SpellEnd switches that component back on before
 * resetting it.
 */
using UnityEngine;

public class spelljumpMino : SpellsScript {

    private Rigidbody m_RigidBody;

    public bool m_bSautOk;
    public SpellsScript m_Sort;

    private CaracObjet m_CaracTireur;

    public override void EntityEnter(GameObject _Target)
    {
        
    }
    public override void EntityStay(GameObject _Target)
    {

    }
    public override void EntityExit(GameObject _Target)
    {

    }

    public override void SpellStart()
    {
        m_CaracTireur = m_pTireur.GetComponent<CaracObjet>();
        m_CaracTireur.m_bTechniqueControl = true;
        m_CaracTireur.m_pCollision2DSimul.enabled = false;
        m_RigidBody = m_pTireur.GetComponent<Rigidbody>();
        PositionCible = transform.position;
        Vector3 lookat = transform.position - m_pTireur.transform.position - (m_pTireur.transform.forward * 3);
        lookat.y = Physics.gravity.y * -0.707f;
        m_RigidBody.velocity = lookat;
        m_pTireur.transform.position = new Vector3(m_pTireur.transform.position.x, m_pTireur.transform.position.y + 0.1f, m_pTireur.transform.position.z);
    }

    public override void SpellUpdate()
    {
        if (m_pTireur == null)
        {
            Destroy(gameObject);
            return;
        }
        // Angular velocity is cleared every update so the caster does not spin during the flight.
        m_RigidBody.angularVelocity *= 0.0f;

        if (m_bSautOk == false)
        {
            if (m_RigidBody.velocity.y <= 0)
            {
                m_bSautOk = true;
            }
        }
        else
        {
            RaycastHit hit;
            // Ray down 2 units against layer mask 1, which in Unity is the Default layer only.
            if (Physics.Raycast(m_pTireur.gameObject.transform.position, Vector3.down, out hit, 2, 1))
            {
                for(int i = 0; i<32; i++)
                {
                    // Each spawn gets its own 11.25 degree slice of yaw, jittered inside it: i = 4
                    // with a draw of 0.5 gives 4.5 * 360 / 32 = 50.625 degrees, all pitched 30
                    // degrees.
                    SpellSpawn.InstanciateSpell("JumpCailloux", m_pTireur.gameObject, null, m_pTireur.transform.position, Quaternion.Euler(30, (i + Random.Range(0.0f,1.0f)) * 360 / 32, 0), true);
                }

                TriggerEndSpell();
            }
        }
    }

    public override void SpellEnd()
    {
        m_CaracTireur.m_bTechniqueControl = false;
        m_CaracTireur.m_pCollision2DSimul.enabled = true;
        m_CaracTireur.m_pCollision2DSimul.resetPos();
        m_CaracTireur.m_pCompoNavSimul.ResetPosition();
    }
}
