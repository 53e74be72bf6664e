/*
 * Jump spell: SpellStart launches the caster toward the spell's position. SpellUpdate waits for
 * the caster to pass the top of its arc and then for ground within 2 units below. SpellEnd hands
 * control back and resets the caster's simulation components.
 */
using UnityEngine;

public class spelljump : SpellsScript {

    private Rigidbody m_RigidBody;

    public bool m_bSautOk;
    public SpellsScript m_Sort;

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
        m_pTireur.GetComponent<CaracObjet>().m_bTechniqueControl = true;
        m_RigidBody = m_pTireur.GetComponent<Rigidbody>();
        Vector3 lookat = transform.position - m_pTireur.transform.position - (m_pTireur.transform.forward * 3);
        // Vertical speed depends only on gravity: with -9.81 it is about 6.94 upward, reaching the
        // apex after about 0.71 s, whatever the distance.
        lookat.y = Physics.gravity.y * -0.707f;
        m_RigidBody.velocity = lookat;
        m_pTireur.transform.position = new Vector3(m_pTireur.transform.position.x, m_pTireur.transform.position.y + 0.1f, m_pTireur.transform.position.z);
    }

    public override void SpellUpdate()
    {
        if(m_pTireur == null)
        {
            Destroy(gameObject);
            return;
        }
        m_RigidBody.angularVelocity *= 0.0f;

        if (m_bSautOk == false)
        {
            // Landing is only checked after the apex, so ground still under the caster at takeoff
            // cannot end the jump at once.
            if(m_RigidBody.velocity.y <=0)
            {
                m_bSautOk = true;
            }
        }
        else
        {
            RaycastHit hit;
            if(Physics.Raycast(m_pTireur.gameObject.transform.position, Vector3.down, out hit, 2, 1))
            {
                TriggerEndSpell();
            }
        }
    }

    public override void SpellEnd()
    {
        CaracObjet Own = m_pTireur.GetComponent<CaracObjet>();
        Own.m_bTechniqueControl = false;
        Own.m_pCollision2DSimul.resetPos();
        Own.m_pCompoNavSimul.ResetPosition();
    }
}
