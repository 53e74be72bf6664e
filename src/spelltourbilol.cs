/*
 * Spins the caster in place while it channels, making anything inside the spell's trigger bleed on
 * entry and on every stay. SpellStart hands the caster to its nav and collision simulations under
 * technique control. SpellUpdate steps those simulations, turns the caster, and keeps the spell on
 * the caster. SpellEnd gives control back.
 */
using UnityEngine;

public class spelltourbilol : SpellsScript
{
    private float m_fLifeTime = 3f;
    private float m_fAngle;
    public float m_fAttackSpeed = 0.5f;
    private float m_fStrikeTime = 0.5f;
    private float m_fTiming;
    private CaracObjet m_pCaracTireur;

    public override void EntityEnter(GameObject _Target)
    {
        CaracObjet l_TargetCarac = _Target.GetComponent<CaracObjet>();
        if (l_TargetCarac != null)
            l_TargetCarac.saigner();

    }
    public override void EntityStay(GameObject _Target)
    {
        CaracObjet l_TargetCarac = _Target.GetComponent<CaracObjet>();
        if (l_TargetCarac != null)
            l_TargetCarac.saigner();
    }
    public override void EntityExit(GameObject _Target)
    {
    }
    public override void SpellStart()
    {
        // The cached component is used by SpellUpdate and SpellEnd, so SpellStart must run first.
        m_pCaracTireur = m_pTireur.GetComponent<CaracObjet>();
        m_pCaracTireur.m_fattack = m_fAttackSpeed;
        m_pCaracTireur.m_pCompoNavSimul.setDestination(transform.position);
        m_pCaracTireur.m_bUseNav = true;
        m_pCaracTireur.m_pCompoNavSimul.ResetPosition();
        m_pCaracTireur.m_bTechniqueControl = true;
        transform.position = m_pTireur.transform.position;
    }
    public override void SpellUpdate()
    {
        // The spell stops once channeling ends or its 3 s lifetime is spent.
        if (!m_pCaracTireur.m_bCanalisation || m_pTireur == null || m_fLifeTime <= 0)
        {
            TriggerEndSpell();
            return;
        }

        m_fLifeTime -= Time.deltaTime;
        m_fTiming -= Time.deltaTime;

        m_pCaracTireur.m_pCollision2DSimul.UpdateCollisionSimul();
        m_pCaracTireur.m_pCompoNavSimul.setDestination(transform.position);
        m_pCaracTireur.m_pCompoNavSimul.UpdateNav();
        // 18 radians per second is about 2.9 full turns per second, traced by LookAt along a unit
        // circle around the caster.
        m_fAngle += Time.deltaTime * 18f;
        m_pTireur.transform.LookAt(new Vector3(Mathf.Cos(m_fAngle), 0, Mathf.Sin(m_fAngle)) + m_pTireur.transform.position);
        transform.position = m_pTireur.transform.position;
        // m_fTiming starts at 0, so the first frame already sets m_fattack. After that it is set
        // every 0.5 s.
        if (m_fTiming <= 0f)
        {
            m_fTiming += m_fStrikeTime;
            m_pCaracTireur.m_fattack = m_fStrikeTime;
        }
    }

    public override void SpellEnd()
    {
        m_pCaracTireur.m_bTechniqueControl = false;
        m_pCaracTireur.m_pCollision2DSimul.resetPos();
    }
}
