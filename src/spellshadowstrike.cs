/*
 * Waits for the caster to sink below where it stands, slides a ground-hugging marker toward the
 * point the spell was cast at, then launches the caster back up under the marker. SpellStart
 * zeroes the caster's velocity, disables its SphereCollider and places the marker. SpellUpdate
 * then advances m_iPhase from 0 to 3, and phase 3 restores the collider and control flag before
 * ending the spell.
 */
using UnityEngine;

public class spellshadowstrike : SpellsScript
{
    Rigidbody m_RigidBody;
    public int m_iPhase;
    Vector3 m_Velocity;
    Vector3 m_Speed;
    float m_fTime;
    RaycastHit m_Hit;
    Vector3 m_TargetPos;

    public float m_fSpeed = 5;

    float m_fProfondeur = 5;
    int m_iSolLayer = 3;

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
        m_RigidBody.velocity = Vector3.zero;
        m_pTireur.GetComponent<SphereCollider>().enabled = false;
        m_TargetPos = transform.position;
        transform.position = m_pTireur.transform.position + new Vector3(0,0.1f,0);
        // Layer mask 1, the Default layer, used by every ground ray below.
        m_iSolLayer = 1;

        transform.Rotate(Vector3.right,90);
    }

    public override void SpellUpdate()
    {
        switch (m_iPhase)
        {
            case 0:
                if(m_pTireur.transform.position.y - transform.position.y < -m_fProfondeur)
                {
                    m_iPhase = 1;
                    // The caster's velocity at the moment it passes 5 units down is kept for the
                    // launches that follow.
                    m_Velocity = m_RigidBody.velocity;
                    m_pTireur.transform.position += Vector3.down * 1000;
                }
                break;
            case 1:
                // The marker travels toward the point the spell was cast at, flattened onto the
                // horizontal plane.
                m_Speed = m_TargetPos - transform.forward * 4 - transform.position;
                m_Speed.y = 0;
                m_Speed.Normalize();
                transform.position += m_Speed * m_fSpeed * Time.deltaTime;
                

                // Snaps the marker to 0.1 above the first ground hit of a 10 unit ray starting 5
                // above it.
                Physics.Raycast(transform.position + Vector3.up * 5, Vector3.down, out m_Hit, 10, m_iSolLayer);
                transform.position = m_Hit.point + Vector3.up * 0.1f;
                Vector3 distance = m_TargetPos - transform.forward*4 - transform.position;

                // The way left turns against the way taken once the marker passes the cast point.
                if (distance.x * m_Speed.x + distance.z * m_Speed.z <= 0)
                {
                    Physics.Raycast(transform.position + Vector3.up*6 - transform.forward*4, Vector3.down, out m_Hit, 12, m_iSolLayer);
                    transform.position = m_Hit.point + Vector3.up * 0.1f;
                    m_pTireur.transform.position = transform.position + Vector3.down*m_fProfondeur;
                    // The kept sinking velocity is reversed at 1.1 times its size; with gravity
                    // alone acting, that climbs 1.21 times the depth it fell, at least 6.05 units,
                    // which clears the 5 unit depth it restarts from.
                    m_RigidBody.velocity = m_Velocity*-1.1f;
                    m_iPhase = 2;
                }
                break;
            case 2:
                // Keeps the caster facing the marker while it climbs; if it falls back before
                // reaching marker height, it is relaunched from the same depth.
                m_pTireur.transform.LookAt(transform);
                if (m_pTireur.transform.position.y - transform.position.y >= 0)
                {
                    m_iPhase = 3;
                }
                else if (m_RigidBody.velocity.y < 0)
                {
                    Physics.Raycast(transform.position + Vector3.up * 6 - transform.forward * 4, Vector3.down, out m_Hit, 12, m_iSolLayer);
                    transform.position = m_Hit.point + Vector3.up * 0.1f;
                    m_pTireur.transform.position = transform.position + Vector3.down * m_fProfondeur;
                    m_RigidBody.velocity = m_Velocity * -1.1f;
                    m_iPhase = 2;
                }
                break;
            case 3:
                m_pTireur.GetComponent<CaracObjet>().m_pCompoNavSimul.ResetPosition();
                m_pTireur.GetComponent<CaracObjet>().m_bTechniqueControl = false;
                m_pTireur.GetComponent<SphereCollider>().enabled = true;
                TriggerEndSpell();
                break;
        }

    }

    public override void SpellEnd()
    {
        
    }
}
