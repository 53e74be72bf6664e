/*
 * Short-lived spell that sets the caster's m_fattack to 1.5, places itself just in front of and
 * above the caster, and ends after m_fLifeTime seconds or once the caster is gone.
 */
using UnityEngine;

public class spellondechocParti : SpellsScript {

    private Rigidbody m_RigidBody;
    private float m_fTiming;

    private float m_fLifeTime = 2.0f;
    public SpellsScript m_impact;

    private int m_iSolLayer = 1;

    Vector3 m_Hauteur;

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
        //Debut du sort ici
        m_pTireur.GetComponent<CaracObjet>().m_fattack = 1.5f;
        // Only the x and z of forward are used, so the offset is 0.5 ahead, shrinking as the
        // caster tilts, plus 0.5 up.
        transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x*0.5f , m_pTireur.transform.position.y + 0.5f, m_pTireur.transform.position.z + m_pTireur.transform.forward.z * 0.5f);
    }

    public override void SpellUpdate()
    {
        m_fLifeTime -= Time.deltaTime;

        if (m_fLifeTime <= 0 || m_pTireur == null)
        {
            TriggerEndSpell();
        }
 
    }

    public override void SpellEnd()
    {
    }
}
