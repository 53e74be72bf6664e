/*
 * Spell script that steers an eye each SpellUpdate. It turns toward the target of the CaracObjet
 * found in its parents, or back to m_pParent's forward when there is none. Both turns are Rotate
 * calls in local space, scaled by how far the wanted direction lies sideways and above. Trigger
 * and start/end hooks do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class oeil : SpellsScript {

	Rigidbody m_Rigidbody;
	CaracObjet m_Carac;
	
	public Transform m_pParent;
	float m_fTime = 5f;
	
	public override void EntityEnter(GameObject _Target)
	{ }
	public override void EntityStay(GameObject _Target)
	{ }
	public override void EntityExit(GameObject _Target)
	{ }
	
	void Start () 
	{
		m_Carac = GetComponentInParent<CaracObjet>();
	}

	public override void SpellStart()
	{ }
	public override void SpellUpdate()
	{
		// Null when the owner has no current target.
		GameObject TestP = m_Carac.m_Target ? m_Carac.m_Target.gameObject : null;
		if( TestP != null)
		{
			
			Vector3 PlayerDir = transform.position - m_pParent.transform.position;
			PlayerDir.Normalize();
			
			// Dot product of the parent's forward with the parent-to-eye direction. Below 0.5
			// (more than 60 degrees off), the eye looks along the parent's forward instead of at
			// the target.
			float IfFront = m_pParent.forward.x*PlayerDir.x + m_pParent.forward.y*PlayerDir.y + m_pParent.forward.z*PlayerDir.z;
			
			PlayerDir = TestP.transform.position - transform.position;
			PlayerDir.Normalize();
			
			if( IfFront < 0.5f)
			{
				PlayerDir = m_pParent.forward;
			}
			
			// Expresses the direction in the eye's local axes; its x part drives the turn rate.
			Vector3 RelPlayer = new Vector3(   PlayerDir.x*transform.right.x + PlayerDir.y*transform.right.y + PlayerDir.z*transform.right.z , PlayerDir.x*transform.up.x + PlayerDir.y*transform.up.y + PlayerDir.z*transform.up.z , PlayerDir.x*transform.forward.x + PlayerDir.y*transform.forward.y + PlayerDir.z*transform.forward.z);
			RelPlayer.Normalize();
			
			Vector3 RelParent = new Vector3(   m_pParent.up.x*transform.right.x + m_pParent.up.y*transform.right.y + m_pParent.up.z*transform.right.z , m_pParent.up.x*transform.up.x + m_pParent.up.y*transform.up.y + m_pParent.up.z*transform.up.z , m_pParent.up.x*transform.forward.x + m_pParent.up.y*transform.forward.y + m_pParent.up.z*transform.forward.z);
			RelParent.Normalize();
			
			// Yaw around the parent's up axis, given in local axes. The rate is 360 degrees per
			// second times the sideways part, so a target fully to the side turns at full speed
			// and one dead ahead does not turn.
			transform.Rotate(RelParent, 360f*Time.deltaTime*RelPlayer.x );
			
			// Pitch about local x, scaled by how much the wanted direction points along the eye's
			// up; the minus sign turns toward it.
			transform.Rotate(Vector3.right, -360f*Time.deltaTime*(transform.up.x*PlayerDir.x + transform.up.y*PlayerDir.y + transform.up.z*PlayerDir.z) );
		}
		else if( m_pTireur != null )
		{
			
			// Without a target, and only when m_pTireur is set, the same steering aims at the
			// parent's forward.
			Vector3 PlayerDir = m_pParent.forward;
			
			Vector3 RelPlayer = new Vector3(   PlayerDir.x*transform.right.x + PlayerDir.y*transform.right.y + PlayerDir.z*transform.right.z , PlayerDir.x*transform.up.x + PlayerDir.y*transform.up.y + PlayerDir.z*transform.up.z , PlayerDir.x*transform.forward.x + PlayerDir.y*transform.forward.y + PlayerDir.z*transform.forward.z);
			RelPlayer.Normalize();
			
			Vector3 RelParent = new Vector3(   m_pParent.up.x*transform.right.x + m_pParent.up.y*transform.right.y + m_pParent.up.z*transform.right.z , m_pParent.up.x*transform.up.x + m_pParent.up.y*transform.up.y + m_pParent.up.z*transform.up.z , m_pParent.up.x*transform.forward.x + m_pParent.up.y*transform.forward.y + m_pParent.up.z*transform.forward.z);
			RelParent.Normalize();
			
			transform.Rotate(RelParent, 360f*Time.deltaTime*RelPlayer.x );
			
			transform.Rotate(Vector3.right, -360f*Time.deltaTime*(transform.up.x*PlayerDir.x + transform.up.y*PlayerDir.y + transform.up.z*PlayerDir.z) );
			
		}
	}
	public override void SpellEnd()
	{ }
}
