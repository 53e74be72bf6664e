/*
 * A delayed projectile spell. SpellStart sets the caster's CaracObjet m_fattack, parks this object
 * far below the scene with its sphere collider off, and spawns one networked effect under each
 * transform in the caster's m_pMain. SpellUpdate counts down m_fLaunchTime, then moves the object
 * above and in front of the caster, gives it forward velocity, enables the sphere and sets
 * m_iEtape to 1. EntityEnter acts only after that and only where the caster's CaracObjet reports
 * isServer. m_fLifeTime ends the spell at any stage.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpellCrane : SpellsScript
{

    Rigidbody m_RigidBody;
    public float m_fAttackSpeed = 1.5f;
    public float m_fSpeed = 15;
    float m_fLifeTime =10;
    float m_fLaunchTime = 1.5f;
    public GameObject m_pPrefabEffet;
    float m_fGravity;
    SphereCollider m_SphereColl;
    /// <summary>
    /// Stage counter: 0 while waiting to launch, 1 after launch. Contacts are ignored while it is
    /// 0.
    /// </summary>
    int m_iEtape;

    public override void EntityEnter(GameObject _Target)
    {
        // The m_iEtape check keeps the parked, pre-launch object from hitting anything. The
        // isServer check limits the hit and the end of the spell to the instance where the
        // caster's CaracObjet reports server.
        if (m_pTireur.GetComponent<CaracObjet>().isServer && m_iEtape > 0)
        {
            
            CaracObjet targetCarac = _Target.GetComponent<CaracObjet>();
            if (targetCarac != null)
                targetCarac.saigner();
            TriggerEndSpell();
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
        // Without a caster nothing below can be positioned, so the spell ends at once.
        if (m_pTireur == null)
        {
            TriggerEndSpell();
            return;
        }

        m_RigidBody = GetComponent<Rigidbody>();
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
        // Parks the object far below the play area until launch. With the collider disabled
        // further down, it cannot touch anything in the meantime.
        transform.position = new Vector3(0, -1000, 0);
        Transform[] vMain = m_pTireur.GetComponent<CaracObjet>().m_pMain;
        for(int i = 0; i < vMain.Length; i++)
        {
            // One effect per entry of m_pMain, parented to it and zeroed locally so it follows
            // that transform. NetworkServer.Spawn makes it exist on clients as well.
            GameObject temp = Instantiate(m_pPrefabEffet, Vector3.zero, vMain[i].transform.rotation);
            temp.transform.SetParent(vMain[i].transform);
            temp.transform.localPosition = Vector3.zero;
            NetworkServer.Spawn(temp);
        }
        m_SphereColl = GetComponent<SphereCollider>();
        m_SphereColl.enabled = false;

    }
    public override void SpellUpdate()
    {

        // The lifetime is decremented inside the condition, so it counts down only while the
        // caster exists. A missing caster ends the spell first.
        if (m_pTireur == null || (m_fLifeTime -= Time.deltaTime) <= 0)
        {
            TriggerEndSpell();
            return;
        }
        switch (m_iEtape)
        {
            case 0:
                // With m_fLaunchTime at 1.5, launch happens on the first frame by which 1.5
                // seconds have accumulated. The start point is the caster's position plus half its
                // forward, raised by 3.
                if ((m_fLaunchTime -= Time.deltaTime) <= 0)
                {
                    m_iEtape = 1;
                    transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x * 0.5f,
                        m_pTireur.transform.position.y + m_pTireur.transform.forward.y * 0.5f + 3,
                        m_pTireur.transform.position.z + m_pTireur.transform.forward.z * 0.5f);
                    transform.LookAt(transform.position + m_pTireur.transform.forward);
                    // Velocity follows the caster's forward at m_fSpeed, 15 units per second by
                    // default. Enabling the sphere here, together with m_iEtape, arms EntityEnter.
                    m_RigidBody.velocity = m_pTireur.transform.forward * m_fSpeed;
                    m_SphereColl.enabled = true;
                }
                break;
            
            case 1:
                break;
            default :
                break;
        }
    }

    public override void SpellEnd()
    {

    }

    void UNetVersion()
    {

    }
    /// <summary>
    /// Adds no fields of its own, so the dirty flag is only what the base reports.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool dirty = false;
        
        dirty |= base.OnSerialize(writer, forceAll);
        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        
    }
}
