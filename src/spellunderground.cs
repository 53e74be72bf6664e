/*
 * Moves the caster underground to a target point in four phases tracked by m_iPhase. Phase 0 waits
 * 1 s after a hole spawns. Phase 1 drops the caster 1000 units down while this collider slides
 * along the ground toward a point 4 units back along its forward from the cast position. Phase 2
 * places the caster there and has it face the collider for 1 s. Phase 3 resets the caster's
 * simulations and ends the spell. Dust is spawned every 0.3 s throughout.
 */
using UnityEngine;

public class spellunderground : SpellsScript
{
    public GameObject m_TrouPrefab;
    private Rigidbody m_RigidBody;
    public int m_iPhase;
    private Vector3 m_Velocity;
    private Vector3 m_Speed;
    public float m_fSpeed = 5f;
    private float m_fTiming;
    private float m_fProfondeur = 5f;
    public GameObject m_PoussierePrefab;
    private float m_fPoussiereTiming;
    private int m_iSolLayer = 3;
    private RaycastHit m_Hit;
    private Vector3 m_TargetPos;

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
        // The spell's spawn position is kept as the destination before the spell object moves onto
        // the caster.
        m_TargetPos = transform.position;
        transform.position = m_pTireur.transform.position + new Vector3(0f, 0.1f, 0);
        // This overrides the initial 3, so every ground raycast below uses layer mask 1.
        m_iSolLayer = 1;
        transform.Rotate(Vector3.right, 90f);
        m_fTiming = 1f;
        Instantiate(m_TrouPrefab, transform.position, Quaternion.identity);
    }

    public override void SpellUpdate()
    {
        // The dust timer starts at 0, so dust appears on the first frame. Adding 0.3 keeps the
        // rhythm.
        if ((m_fPoussiereTiming -= Time.deltaTime) <= 0f)
        {
            Instantiate(m_PoussierePrefab, transform.position, Quaternion.identity);
            m_fPoussiereTiming += 0.3f;
        }
        switch (m_iPhase)
        {
            case 0:
                if ((m_fTiming -= Time.deltaTime) <= 0f)
                {
                    m_iPhase = 1;
                    m_Velocity = m_RigidBody.velocity;
                    // Dropping the caster 1000 units takes it out of the scene's way while the
                    // collider travels.
                    m_pTireur.transform.position += Vector3.down * 1000;
                }
                break;
            case 1:
                // Toward the point the spell was cast at, flattened and normalised: the travel direction.
                m_Speed = m_TargetPos - transform.forward * 4 - transform.position;
                m_Speed.y = 0f;
                m_Speed.Normalize();

                //  Déplace le collider vers l'avant
                transform.position += m_Speed * m_fSpeed * Time.deltaTime;
                Physics.Raycast(transform.position + Vector3.up * 3f, Vector3.down, out m_Hit, 10f, m_iSolLayer);
                // A ray from 3 units up over 10 units keeps the collider 0.1 above the ground it
                // crosses.
                transform.position = (m_Hit.point) + Vector3.up * 0.1f;


                Vector3 tmp = m_TargetPos - transform.forward * 4 - transform.position;

                // Quand le collider va à l'encontre de son propre déplacement, on le place à sa position définitive et on arrête l'action
                if (tmp.x * m_Speed.x + tmp.z * m_Speed.z <= 0)
                {
                    // The final probe starts 6 up and 4 back along forward and reaches 12, landing
                    // the caster on the ground at the arrival point.
                    Physics.Raycast(transform.position + Vector3.up * 6f - transform.forward * 4, Vector3.down, out m_Hit, 12f, m_iSolLayer);
                    transform.position = (m_Hit.point) + Vector3.up * 0.1f;
                    m_pTireur.transform.position = transform.position;
                    m_RigidBody.velocity = Vector3.zero;
                    m_iPhase = 2;
                    m_fTiming = 1f;
                    Instantiate(m_TrouPrefab, transform.position, Quaternion.identity);
                }
                break;
            case 2:
                m_pTireur.transform.LookAt(transform);
                if ((m_fTiming -= Time.deltaTime) <= 0f)
                    m_iPhase = 3;
                break;
            case 3:
                // Both simulations are resynced to the new position before control returns to the
                // caster.
                m_pTireur.GetComponent<CaracObjet>().m_pCompoNavSimul.ResetPosition();
                m_pTireur.GetComponent<CaracObjet>().m_pCollision2DSimul.resetPos();
                m_pTireur.GetComponent<CaracObjet>().m_bTechniqueControl = false;
                TriggerEndSpell();
                break;
        }
    }

    public override void SpellEnd()
    {
    }
}
