/*
 * A single-hit impact. The first trigger contact calls saigner on the target's CaracObjet when it
 * has one, and ends the spell either way. SpellStart adds one to the inherited m_targetLayer.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactRocher : SpellsScript
{
    public float m_fTime = 1;
    public override void EntityEnter(GameObject _Target)
    {
        CaracObjet targetCarac = _Target.gameObject.GetComponent<CaracObjet>();
        if (targetCarac != null)
        {
            targetCarac.saigner();
        }
        // Outside the null check, so a contact with any object ends the impact, whether or not it
        // has a CaracObjet.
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
