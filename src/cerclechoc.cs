/*
 * An expanding ring. SpellStart sets the caster's m_fattack, moves the object one unit in front of
 * the caster at the caster's height, and shrinks the sphere collider to 0.01. Each update, the
 * radius m_fRayon grows by 15 units per second and is copied to the collider, so EntityEnter calls
 * saigner on each CaracObjet the growing sphere reaches. Every 0.1 seconds it casts downward rays
 * around the circle. The spell ends when m_fLifeTime, 2 seconds by default, runs out.
 */
using UnityEngine;
using UnityEngine.Networking;

public class cerclechoc : SpellsScript {

	Rigidbody m_RigidBody;
	
	public float m_fTiming;
	float m_fRayon;

	public float m_fLifeTime = 2f;
	public float m_fAttackSpeed = 0.5f;
	public SpellsScript m_impact;

	Vector3 VStartPos;

	SphereCollider m_Sphere;
	public override void EntityEnter (GameObject _Target)
	{
		CaracObjet targetCarac = _Target.GetComponent<CaracObjet>();
		if ( targetCarac != null)
			targetCarac.saigner();
	}
	public override void EntityStay (GameObject _Target)
	{

	}
	public override void EntityExit (GameObject _Target)
	{

	}
	
	public override void SpellStart ()
	{
		m_RigidBody = GetComponent<Rigidbody>();
		m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
		Vector3 vDirSpell = transform.position - m_pTireur.transform.position;
		vDirSpell.y =0;
		vDirSpell.Normalize();
		vDirSpell*=16.0f;
		transform.position = new Vector3(m_pTireur.transform.position.x + m_pTireur.transform.forward.x
		,m_pTireur.transform.position.y
		,m_pTireur.transform.position.z+ m_pTireur.transform.forward.z);
		VStartPos = transform.position;

		m_Sphere = GetComponent<SphereCollider>();
		m_Sphere.radius = 0.01f;
	}
	public override void SpellUpdate ()
	{
		m_fTiming -= Time.deltaTime;
		// Chained assignment: m_fRayon grows first, then the collider takes the same value. After
		// 2 seconds the radius is about 30.
		m_Sphere.radius=m_fRayon+=Time.deltaTime*15;

		if(m_fTiming <= 0 )
		{
			// The ray count is the radius times pi, truncated. At radius 3 that gives 9 rays
			// spaced 2π/9 apart. Below a radius of about 0.32 the count is 0 and no ray is cast.
			int iLenght = (int)(m_fRayon*Mathf.PI);
			for(int i=0; i< iLenght;i++)
			{

				RaycastHit hit;
				float fCos= Mathf.Cos(i*Mathf.PI*2.0f/iLenght);
				float fSin= Mathf.Sin(i*Mathf.PI*2.0f/iLenght);

				// Each ray starts 5 units above its ring point and reaches down 15 units, tested
				// against layer mask 1, which is only the Default layer.
				if(Physics.Raycast(gameObject.transform.position+new Vector3(m_fRayon*fCos,5f,m_fRayon*fSin), Vector3.down, out hit, 15f,1))
				{
				}
			}
			m_fTiming += 0.1f;
		}
		m_fLifeTime-=Time.deltaTime;
		if(m_fLifeTime <= 0)
			TriggerEndSpell();
	}

	public override void SpellEnd ()
	{

	}

	void UNetVersion ()
	{

	}
	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool dirty = false;

		dirty |= base.OnSerialize (writer, forceAll);
		return dirty;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);

	}
}
