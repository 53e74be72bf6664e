/*
 * Dashes the caster along the ground toward the spell's target at 32 units per second and drops
 * impact effects along the way. SpellStart sets a flat velocity and a lifetime just long enough to
 * cover the distance, then takes control from the caster. Each update moves the caster by the
 * spell object's displacement and snaps the object back onto the caster. SpellEnd gives control
 * back and stops any spin.
 */
using UnityEngine;
using UnityEngine.Networking;

public class spellcharge : SpellsScript
{

    Rigidbody m_RigidBody;
    float m_fLifeTime = 2.0f;

    float m_fTiming;
    float m_fHauteur = 2.0f;
    float m_fAncienHauteur;
    int m_iSolLayer;
    public GameObject m_impact;

    Vector3 m_HoldPosition;

    Vector3 m_Hauteur;
    RaycastHit m_Hit;

    public override void EntityEnter(GameObject Target)
    {
        
        CaracObjet CaracTarget = Target.GetComponent<CaracObjet>();

        if (CaracTarget != null)
        {
            CaracTarget.saigner();
        }
        
    }
    public override void EntityStay(GameObject Target)
    {
    }
    public override void EntityExit(GameObject Target)
    {
    }
    public override void SpellStart()
    {
        m_RigidBody = GetComponent<Rigidbody>();

        Vector3 Trajectoire = transform.position - m_pTireur.transform.position;
        Trajectoire.y = 0.0f;
        // Lifetime is the distance plus one, divided by the speed. A 15-unit dash lasts (15 + 1) /
        // 32 = 0.5 s.
        m_fLifeTime = (Trajectoire.magnitude + 1) / 32f;
        Trajectoire.Normalize();
        Trajectoire *= 32;
        m_RigidBody.velocity = Trajectoire;

        Vector3 Position = m_pTireur.transform.position;
        transform.position = Position;
        m_HoldPosition = Position;
        
        
        m_pTireur.GetComponent<CaracObjet>().m_bTechniqueControl = true;
        m_pTireur.transform.LookAt(transform.position + Trajectoire);
    }

    public override void SpellUpdate()
    {
        if (m_pTireur == null)
        {
            TriggerEndSpell();
            return;
        }

        float hauteurSol = NavSimul.HauteurSol(transform.position);
        Vector3 OldHold;
        OldHold.x = transform.position.x - m_HoldPosition.x;
        // The vertical part follows the ground height, so the caster rises and falls with the
        // terrain.
        OldHold.y = hauteurSol - m_HoldPosition.y;
        OldHold.z = transform.position.z - m_HoldPosition.z;

        // The ground half a unit ahead is compared with the ground here. The dash ends if it
        // differs by more than 2 units either way, since the square is then above 4, or once the
        // lifetime runs out.
        float Sol = NavSimul.HauteurSol(transform.position + m_pTireur.transform.forward * 0.5f) - hauteurSol;

        if (Sol * Sol > 4.0f || m_fLifeTime <= 0 || m_pTireur == null)
        {
            
            TriggerEndSpell();
            return;
        }

        m_fTiming -= Time.deltaTime;
        if (m_fTiming <= 0)
        {
            Instantiate(m_impact, transform.position, Quaternion.identity);
            // Adding 0.1 gives a steady ten impacts per second. m_fTiming starts at zero, so the
            // first impact spawns on the first frame.
            m_fTiming += 0.1f;
        }

        m_fLifeTime -= Time.deltaTime;

        m_pTireur.transform.LookAt(transform.position + m_RigidBody.velocity);
        // The caster moves by the spell object's change since the last frame, and then the object
        // is put back on the caster. The rigidbody velocity drives both, and the caster follows.
        m_pTireur.transform.position += OldHold;
        transform.position = m_pTireur.transform.position;
        m_HoldPosition = transform.position;

    }

    public override void SpellEnd()
    {
        if (m_pTireur == null)
            return;

        CaracObjet Carac = m_pTireur.GetComponent<CaracObjet>();
        Carac.m_bTechniqueControl = false;
        Carac.m_pCompoNavSimul.setDestination(this.transform.position);
        Carac.m_pCompoNavSimul.ResetPosition();

        m_pTireur.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    private void UNetVersion()
    {
    }
}
