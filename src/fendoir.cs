/*
 * A short melee strike. SpellStart sets the caster's CaracObjet m_fattack, places the object one
 * unit in front of and one unit above the caster, and aims it almost straight down, tipped
 * slightly toward the caster's forward. SpellUpdate only runs down m_fLifeTime and ends the spell
 * after 0.5 seconds. The contact handlers do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class fendoir : SpellsScript
{
    
    float m_fLifeTime = 0.5f;
    public float m_fAttackSpeed = 1.5f;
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
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
        Vector3 vDirSpell = transform.position - m_pTireur.transform.position;
        if (vDirSpell.x * m_pTireur.transform.forward.x + vDirSpell.z * m_pTireur.transform.forward.z <= m_fRange * m_fRange)
        {

        }
        transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x
        , m_pTireur.transform.position.y + 1f
        , m_pTireur.transform.position.z + m_pTireur.transform.forward.z);
        // The look target is a point below the object, nudged 0.01 along the caster's forward.
        // Without the nudge, the view direction would be parallel to the world up that LookAt
        // uses, leaving the roll undefined.
        transform.LookAt(m_pTireur.transform.forward*0.01f+transform.position+Vector3.down);



    }
    public override void SpellUpdate()
    {
        m_fLifeTime -= Time.deltaTime;
        if (m_fLifeTime <= 0)
            TriggerEndSpell();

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
