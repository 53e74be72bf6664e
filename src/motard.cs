/*
 * A dropped projectile. SpellStart sets the caster's m_fattack and gives the Rigidbody a velocity:
 * the caster-to-spawn offset horizontally, plus an upward speed of half gravity's magnitude. It
 * then moves the object 5 units above and half a unit in front of the caster, and adds one to
 * m_targetLayer. The first trigger contact calls saigner on any CaracObjet target and ends the
 * spell.
 */
using UnityEngine;
using UnityEngine.Networking;

public class motard : SpellsScript
{
    Rigidbody m_RigidBody;
    public float m_fAttackSpeed = 1.5f;
    public override void EntityEnter(GameObject _Target)
    {
        CaracObjet targetCarac = _Target.GetComponent<CaracObjet>();
        if (targetCarac != null)
        {
            targetCarac.saigner();
        }
        // Ends on any contact, whether or not the object has a CaracObjet.
        TriggerEndSpell();
    }
    public override void EntityStay(GameObject _Target)
    {

    }
    public override void EntityExit(GameObject _Target)
    {

    }
    public override void SpellStart()
    {
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
        m_RigidBody = GetComponent<Rigidbody>();
        Vector3 vDir = transform.position - m_pTireur.transform.position;
        // With gravity at -9.81, the upward start speed is 4.905. The horizontal part keeps the
        // raw caster-to-spawn distance as units per second, so a spawn point 2 units away gives 2
        // units per second.
        vDir.y = -Physics.gravity.y * 0.5f;
        m_RigidBody.velocity = vDir;
        transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x * 0.5f
        , m_pTireur.transform.position.y + m_pTireur.transform.forward.y * 0.5f + 5
        , m_pTireur.transform.position.z + m_pTireur.transform.forward.z * 0.5f);
        m_targetLayer = m_targetLayer + 1;

    }
    public override void SpellUpdate()
    {

    }

    public override void SpellEnd()
    {

    }

    void UNetVersion()
    {

    }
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
