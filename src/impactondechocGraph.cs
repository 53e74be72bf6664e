/*
 * A purely timed spell: it does nothing on contact and ends itself once m_fTime, 1 second by
 * default, has counted down in SpellUpdate.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactondechocGraph : SpellsScript {

    public float m_fTime = 1;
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

    }
    public override void SpellUpdate()
    {
        // Counts down from the inspector value, so a value of 0 or less ends the spell on the
        // first update.
        m_fTime -= Time.deltaTime;
        if (m_fTime <= 0)
        {
            TriggerEndSpell();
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
