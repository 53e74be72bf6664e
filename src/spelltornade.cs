/*
 * Moves a tornado spell forward from its caster along the ground. It changes heading at random
 * intervals and makes objects it touches on layers above 3 bleed. SpellStart places it and picks
 * the first heading. SpellUpdate re-rolls the heading on a timer, moves it, and snaps it to the
 * ground below. The spell ends when no ground is found or its lifetime runs out.
 */
using UnityEngine;

public class spelltornade : SpellsScript
{
    private Rigidbody m_RigidBody;
    public float m_fLifeTime = 5;
    public float m_fSpeed = 5;
    public float m_fAttackSpeed = 1f;
    private float m_fTiming;
    private Vector3 m_Speed;
    private Vector3 m_Orientation, m_Lateral, m_Hauteur;

    public override void EntityEnter(GameObject _Target)
    {
        if (_Target.layer > 3)
        {
            CaracObjet l_TargetCarac = _Target.GetComponent<CaracObjet>();
            if (l_TargetCarac != null)
                l_TargetCarac.saigner();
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
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;

        m_Hauteur = Vector3.up * 3;
        // The tornado spawns one unit ahead along the caster's flattened forward and keeps the
        // caster's height.
        transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x, m_pTireur.transform.position.y, m_pTireur.transform.position.z + m_pTireur.transform.forward.z);
        m_Orientation = new Vector3(transform.position.x - m_pTireur.transform.position.x, 0, transform.position.z - m_pTireur.transform.position.z);
        // m_Lateral is m_Orientation turned a quarter turn in the horizontal plane. It is used to
        // sideslip the heading.
        m_Lateral = new Vector3(-m_Orientation.z, 0, m_Orientation.x);
        m_Speed.y = 0f;
        m_Speed.x = m_Orientation.x + Random.Range(-m_Lateral.x, m_Lateral.x);
        m_Speed.z = m_Orientation.z + Random.Range(-m_Lateral.z, m_Lateral.z);
        m_Speed.Normalize();
        m_Speed *= m_fSpeed;
        m_fTiming = Random.Range(0.5f, 1.5f);
    }
    public override void SpellUpdate()
    {
        m_fTiming -= Time.deltaTime;
        if (m_fTiming <= 0)
        {
            m_Speed.y = 0f;
            // Cosine within ±0.707 keeps sinus at or above 0.707, so each new heading stays within
            // 45 degrees of forward. For example, cosine 0.6 gives sinus 0.8.
            float cosine = Random.Range(-0.707f, 0.707f);
            float sinus = Mathf.Sqrt(1 - cosine * cosine);
            m_Speed.x = m_Orientation.x * sinus + m_Lateral.x * cosine;
            m_Speed.z = m_Orientation.z * sinus + m_Lateral.z * cosine;
            m_Speed.Normalize();
            m_Speed *= m_fSpeed;
            // Adding instead of assigning keeps the leftover time, so the next re-roll comes 0.5
            // to 1 s after the scheduled one.
            m_fTiming += Random.Range(0.5f, 1.0f);
        }
        transform.position = transform.position + m_Speed * Time.deltaTime;
        RaycastHit l_Hit;
        // The probe starts 3 units above and reaches 10 down against layer mask 1. With no hit the
        // spell ends instead of floating.
        if (Physics.Raycast(transform.position + m_Hauteur, Vector3.down, out l_Hit, 10f, 1))
            transform.position = l_Hit.point;
        else
            TriggerEndSpell();

        m_fLifeTime -= Time.deltaTime;
        if (m_fLifeTime <= 0f)
            TriggerEndSpell();

    }

    public override void SpellEnd()
    {
    }
}
