/*
 * An arrow. SpellStart aims from the caster toward the spawn position, scales that to m_fSpeed,
 * adds an upward m_fGravity of one fifth of the speed, then moves the object half a unit in front
 * of and one unit above the caster. SpellUpdate lowers the vertical velocity by m_fGravity per
 * second and turns the object along its velocity, giving an arc. Where the caster's CaracObjet
 * reports isServer, any trigger contact calls saigner on a CaracObjet target, may start a hurt
 * sound, and ends the spell.
 */
using UnityEngine;
using UnityEngine.Networking;

public class fleche : SpellsScript
{

    Rigidbody m_RigidBody;
    public float m_fAttackSpeed = 1.5f;
    public float m_fSpeed = 15;
    float m_fGravity;
    public override void EntityEnter(GameObject _Target)
    {
        if (m_pTireur.GetComponent<CaracObjet>().isServer)
        {
            CaracObjet targetCarac = _Target.GetComponent<CaracObjet>();
            if (targetCarac != null)
            {
                targetCarac.saigner();
                // The target's PlayerSourceBehavior is set to play a Hurt clip only when its
                // AudioSource is silent, so hits do not change it while a sound is already
                // playing.
                if (!targetCarac.GetComponent<AudioSource>().isPlaying)
                {
                    targetCarac.GetComponent<PlayerSourceBehavior>().AllowPlay = true;
                    targetCarac.GetComponent<PlayerSourceBehavior>().Chrono = 0.0f;
                    targetCarac.GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Hurt;
                }
            }
            // Sits outside the target check, so on that side any contact ends the arrow, even with
            // an object that has no CaracObjet.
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
        if (m_pTireur == null)
        {
            TriggerEndSpell();
            return;
        }

        m_RigidBody = GetComponent<Rigidbody>();
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
        // The direction is taken before the object moves, so it points from the caster to where
        // the spell was spawned. With speed 15, m_fGravity is 3, so the arrow starts 3 units per
        // second higher than the aimed direction.
        Vector3 vDir = transform.position - m_pTireur.transform.position;
        vDir.Normalize();
        vDir *= m_fSpeed;
        m_fGravity = m_fSpeed * 0.2f;
        vDir.y += m_fGravity;
        m_RigidBody.velocity = vDir;

        transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x * 0.5f
        , m_pTireur.transform.position.y + m_pTireur.transform.forward.y * 0.5f + 1
        , m_pTireur.transform.position.z + m_pTireur.transform.forward.z * 0.5f);

    }
    public override void SpellUpdate()
    {
        // Guarded because SpellStart returns before fetching the Rigidbody when there is no
        // caster.
        if (m_RigidBody)
        {
            // With m_fGravity at 3, the extra upward speed added in SpellStart is used up after
            // one second of flight, and the arrow then dips below its aimed line.
            m_RigidBody.velocity = new Vector3(m_RigidBody.velocity.x
            , m_RigidBody.velocity.y - Time.deltaTime * m_fGravity
            , m_RigidBody.velocity.z);

            transform.LookAt(m_RigidBody.velocity + transform.position);
        }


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
