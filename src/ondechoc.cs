/*
 * Sends a shockwave along the ground, away from the caster, and leaves a trail of rocks behind it.
 * Each rock gets a random size and tilt and is spawned on the network server. SpellStart fixes a
 * flat direction and speed, then puts the wave half a unit in front of the caster at ground
 * height. SpellUpdate keeps the wave on the ground, measures how far it has gone from the start
 * point, drops rocks at intervals and ends the spell past the range. Any target it touches is made
 * to bleed.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ondechoc : SpellsScript
{
    Rigidbody m_RigidBody;
    public GameObject m_pModelCailloux;
    Vector3 m_Depart;

    RaycastHit m_Hit;
    private int m_iSolLayer = 1;
    float m_fDistanceLastRocher;
    public float m_fDistanceEntreRocher = 1.0f;

    public float m_fSpeed = 32.0f;

    Vector3 m_Direction;


    public override void EntityEnter(GameObject _Target)
    {

        CaracObjet CaracTarget = _Target.GetComponent<CaracObjet>();

        if (CaracTarget != null)
        {
            CaracTarget.saigner();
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
        m_RigidBody = GetComponent<Rigidbody>();

        // The direction runs from the caster to the spell's spawn point with y removed, so the
        // speed is only horizontal. If both points share x and z, Normalize leaves a zero vector
        // and the wave stays still.
        Vector3 Trajectoire = this.transform.position - m_pTireur.transform.position;
        Trajectoire.y = 0;
        Trajectoire.Normalize();
        m_Direction = Trajectoire;
        Trajectoire *= m_fSpeed;
        m_RigidBody.velocity = Trajectoire;
        
        // The start point is set after the direction is found. m_Depart is the point all travelled
        // distance is measured from.
        m_Depart = transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x * 0.5f, NavSimul.HauteurSol(m_pTireur.transform.position), m_pTireur.transform.position.z + m_pTireur.transform.forward.z * 0.5f);
    }

    public override void SpellUpdate()
    {

        transform.position = new Vector3(transform.position.x, NavSimul.HauteurSol(transform.position), transform.position.z);

        Vector3 Deplacement = this.transform.position - m_Depart;

        // Progress is the dot product of the x and z displacement with the direction, so height
        // changes from ground snapping do not count. With spacing 1, the first rock drops once
        // progress reaches 1.
        if (Deplacement.x * m_Direction.x + Deplacement.z * m_Direction.z >= m_fDistanceLastRocher + m_fDistanceEntreRocher)
        {
            GameObject Anneau = (GameObject)GameObject.Instantiate(m_pModelCailloux, m_Depart + m_Direction * m_fDistanceLastRocher, Quaternion.identity);

            float sizeCailloux = Random.Range(1f, 2f);
            // The next threshold grows by the spacing times the size factor, so bigger rocks leave
            // wider gaps. With spacing 1 and size 1.5, the next rock waits another 1.5 units.
            m_fDistanceLastRocher += m_fDistanceEntreRocher * sizeCailloux;

            // The rock is placed at the new threshold, six units below the start height.
            Anneau.transform.position = m_Depart + m_Direction * m_fDistanceLastRocher + Vector3.down * 6;
            Anneau.transform.rotation = Quaternion.Euler(Random.Range(-30.0f, 30.0f), Random.Range(0f, 360f), Random.Range(-30.0f, 30.0f));
            Anneau.transform.localScale *= sizeCailloux;
            NetworkServer.Spawn(Anneau);
        }
        
        if (m_pTireur == null || Deplacement.x * m_Direction.x + Deplacement.z * m_Direction.z >= m_fRange + 0.5f)
        {
            TriggerEndSpell();
        }
    }
    public override void SpellEnd()
    {
    }
    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool changed = false;
        bool baseWriterResult = base.OnSerialize(writer, forceAll);
        changed = changed || baseWriterResult;
        return changed;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
