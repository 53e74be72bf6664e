/*
 * Moves the caster underground to a spot on the NavMesh about 30 units from the cast point and
 * launches it back up there. SpellStart picks that destination, disables the caster's
 * SphereCollider and puts a marker at its feet. SpellUpdate then steps through m_iPhase: it waits
 * for the caster to sink, slides the marker along the ground, launches the caster up, and ends
 * once the caster is back at marker height. SpellEnd restores the collider and the control flag.
 */
using UnityEngine;

public class spellshadowWalk : SpellsScript
{
    Rigidbody m_RigidBody;
    public int m_iPhase;
    Vector3 m_Velocity;
    Vector3 m_Speed;
    Vector3 m_Destination = Vector3.zero;
    CaracObjet m_pCaracTireur;
    public float m_fTime;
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
        NavMeshHit Destination;
        Vector3 changement;

        // Unit vector from the cast point toward the caster, scaled to the 30 unit probe length.
        changement = m_pTireur.transform.position - this.transform.position;
        m_TargetPos = transform.position;

        m_pCaracTireur = m_pTireur.GetComponent<CaracObjet>();
        changement.Normalize();
        changement *= 30;
        float max = 0;

        // Tries four directions 90 degrees apart, starting from the direction toward the caster
        // rotated a quarter turn. Each one is probed 30 units out on the NavMesh; where the mesh
        // reaches that far the ray stops at its end.
        for (int i = 0; i < 4; i++)
        {
            changement = new Vector3(-changement.z, changement.y, changement.x);
            NavMesh.Raycast(transform.position, transform.position + changement, out Destination, NavMesh.AllAreas);
            float distance = (Destination.position - transform.position).magnitude;

            // Keeps the farthest stop that is more than m_fRange + 2 away. If none qualifies,
            // m_Destination stays zero and phase 0 ends the spell.
            if (distance > m_fRange + 2 && distance > max)
            {
                // Backs the destination 2 units off the stop along the probe, so a clear 30 unit
                // probe puts it 28 out.
                m_Destination = Destination.position - changement.normalized * 2;
                max = distance;
            }
        }

        // Heading is measured from the caster, not the cast point, at m_fSpeed units per second.
        m_Speed = m_Destination - m_pTireur.transform.position;
        m_Speed.Normalize();
        m_Speed *= m_fSpeed;

        m_pCaracTireur.m_bTechniqueControl = true;
        m_RigidBody = m_pTireur.GetComponent<Rigidbody>();
        m_RigidBody.velocity = Vector3.zero;
        m_pTireur.GetComponent<SphereCollider>().enabled = false;
        transform.position = m_pTireur.transform.position + new Vector3(0, 0.1f, 0);
        m_iSolLayer = 1;

        transform.Rotate(Vector3.right, 90);
        
    }

    public override void SpellUpdate()
    {
        switch (m_iPhase)
        {
            case 0:
                if(Vector3.zero == m_Destination)
                {
                    TriggerEndSpell();
                    return;
                }
                // Waits until the caster is more than m_fProfondeur (5) below the marker, then
                // moves it 1000 units down.
                if (m_pTireur.transform.position.y - transform.position.y < -m_fProfondeur)
                {
                    m_iPhase = 1;
                    m_Velocity = m_RigidBody.velocity;
                    m_pTireur.transform.position += Vector3.down * 1000;
                }
                break;
            case 1:
                transform.position += m_Speed * Time.deltaTime;

                transform.position = new Vector3(transform.position.x,NavSimul.HauteurSol(transform.position) + 0.1f,transform.position.z);

                Vector3 distance = m_Destination - transform.position;

                // A non-positive dot product of the remaining horizontal offset with the heading
                // means the marker has reached or passed the destination; y is left out since the
                // marker follows the ground.
                if (distance.x * m_Speed.x + distance.z * m_Speed.z <= 0)
                {
                    transform.position = m_Destination + Vector3.up * 0.1f;
                    // With gravity -9.81 the caster starts 7.36 below the marker and is launched
                    // at 14.81 up; since 1.51 squared over 2 (about 1.14) exceeds 1.5 over 2
                    // (0.75), the climb tops out above the marker for any downward gravity.
                    m_pTireur.transform.position = transform.position + Vector3.up * Physics.gravity.y / 2 * 1.5f;
                    m_RigidBody.velocity = -Physics.gravity * 1.51f;
                    m_RigidBody.angularVelocity *= 0;
                    m_iPhase = 2;
                    m_pTireur.GetComponent<Animator>().SetInteger("RandTakeDamages", -1);
                    m_pCaracTireur.m_fBloodTime = 0;
                    m_pTireur.GetComponent<Animator>().SetInteger("RandAttack", -1);
                    m_pTireur.transform.LookAt(m_TargetPos);
                }
                break;
            case 2:
                m_pTireur.transform.LookAt(m_TargetPos);
                // Reaching marker height ends the climb; if the caster starts falling first, it is
                // put back under the marker and launched again.
                if (m_pTireur.transform.position.y - transform.position.y >= 0)
                {
                    m_iPhase = 3;
                    
                }
                else if (m_RigidBody.velocity.y < 0)
                {
                    transform.position = m_Destination + Vector3.up * 0.1f;
                    m_pTireur.transform.position = transform.position + Vector3.up * Physics.gravity.y / 2 * 1.5f;
                    m_RigidBody.velocity = -Physics.gravity * 1.51f;
                    m_RigidBody.angularVelocity *= 0;
                    m_iPhase = 2;
                }
                break;
            case 3:
                TriggerEndSpell();
                break;
        }
    }

    public override void SpellEnd()
    {
        m_pCaracTireur.m_pCollision2DSimul.resetPos();
        m_pCaracTireur.m_pCompoNavSimul.ResetPosition();
        m_pCaracTireur.m_bTechniqueControl = false;
        m_pTireur.GetComponent<SphereCollider>().enabled = true;
    }
}
