/*
 * A shader-driven impact. SpellStart lifts the object 0.1 units and resets m_fTime to m_fLifeTime.
 * Each update feeds the material's _time_action float from the remaining fraction, and every
 * CaracObjet its trigger touches gets saigner. The spell ends after m_fLifeTime, 1 second.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactondechocQuad : SpellsScript
{

    float m_fLifeTime = 1;
    float m_fTime = 1;
    public override void EntityEnter(GameObject _Target)
    {
        CaracObjet targetCarac = _Target.GetComponent<CaracObjet>();
        if (targetCarac != null)
            targetCarac.saigner();
    }
    public override void EntityStay(GameObject _Target)
    {

    }
    public override void EntityExit(GameObject _Target)
    {

    }
    public override void SpellStart()
    {
        m_fTime = m_fLifeTime;
        transform.position += new Vector3(0.0f, 0.1f, 0.0f);
    }
    public override void SpellUpdate()
    {
        // The value runs from -0.1 at the start (fraction 1) toward 0.4 as time runs out, and is
        // 0.15 halfway. Renderer.material gives this renderer its own material instance, so other
        // objects are unaffected.
        GetComponent<Renderer>().material.SetFloat("_time_action", -m_fTime / m_fLifeTime * 0.5f + 0.4f);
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
