/*
 * Turns the object each update relative to the transform that was its parent when Start ran. If
 * the object's direction from that parent lies outside the m_fStartSee cone around the parent's
 * forward, the goal direction is the parent's forward. It then yaws about the parent's up axis,
 * expressed in local space, and pitches about the local right axis. The contact handlers and
 * SpellStart do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactoeil : SpellsScript {

	Rigidbody m_Rigidbody;
	CaracObjet m_Carac;
	float m_fTime = 5.0f;
	public float m_fTurnSpeed=360f;
	
	public Transform m_pParent;
	
	public float m_fStartSee = 0.25f;
	public override void EntityEnter (GameObject _Target)
	{
		
	}
	public override void EntityStay (GameObject _Target)
	{
		
	}
	public override void EntityExit (GameObject _Target)
	{
		
	}
	/// <summary>
	/// Start caches the parent, and SpellUpdate reads m_pParent without a null check, so the object
	/// needs a parent when it starts.
	/// </summary>
	void Start () {
		
		m_pParent = transform.parent;
	}

	public override void SpellStart ()
	{
	}
	public override void SpellUpdate ()
	{
		//target facing
		Vector3 forward = transform.position - m_pParent.transform.position;
		forward.Normalize();
		//aggro angle
		float fCos  = m_pParent.forward.x*forward.x + m_pParent.forward.y*forward.y+ m_pParent.forward.z*forward.z;
		
		if(fCos<m_fStartSee)
		  forward = m_pParent.forward;
		else
		{
			forward = transform.position - transform.position;
			forward.Normalize();
		}		

		// Projects the goal onto the local right, up and forward axes. Its x is the sideways share
		// that scales the yaw below.
		Vector3 localDestDir = new Vector3( forward.x*transform.right.x + forward.y*transform.right.y + forward.z*transform.right.z
											,forward.x*transform.up.x + forward.y*transform.up.y + forward.z*transform.up.z
											, forward.x*transform.forward.x + forward.y*transform.forward.y + forward.z*transform.forward.z);
		localDestDir.Normalize();

		// The parent's up axis in local coordinates, used as the yaw axis so that turning stays
		// level with the parent rather than following the object's own tilt.
		Vector3 vLookRotation = new Vector3(    m_pParent.up.x*transform.right.x + m_pParent.up.y*transform.right.y + m_pParent.up.z*transform.right.z
												,m_pParent.up.x*transform.up.x + m_pParent.up.y*transform.up.y + m_pParent.up.z*transform.up.z
												, m_pParent.up.x*transform.forward.x + m_pParent.up.y*transform.forward.y + m_pParent.up.z*transform.forward.z);
		vLookRotation.Normalize();

		// Yaws about the parent's up axis expressed locally, at up to 360 degrees per second
		// scaled by the sideways component.
		transform.Rotate(vLookRotation       ,m_fTurnSpeed*Time.deltaTime*localDestDir.x);
		// Pitches toward the goal by how much the local up lines up with the goal direction.
		transform.Rotate(Vector3.right      ,-m_fTurnSpeed*Time.deltaTime*(transform.up.x*forward.x+transform.up.y*forward.y + transform.up.z*forward.z));
		
	}

	public override void SpellEnd ()
	{

	}

	void UNetVersion ()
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
