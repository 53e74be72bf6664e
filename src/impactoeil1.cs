/*
 * Steers the same way as impactoeil, but caps each turn. The sideways and vertical error terms are
 * multiplied by m_fSmoot and clamped to [-1, 1] before scaling by m_fTurnSpeed, so the turn rate
 * grows with the error up to m_fTurnSpeed degrees per second. The parent is cached in Start, and
 * the goal is the parent's forward when the object's direction from the parent falls outside the
 * m_fStartSee cone.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactoeil1 : SpellsScript {

	Rigidbody m_Rigidbody;
	CaracObjet m_Carac;
	/// <summary>
	/// Gain on both error terms. At the field's default of 0, no rotation happens.
	/// </summary>
	public float m_fSmoot;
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

		Vector3 localDestDir = new Vector3( forward.x*transform.right.x + forward.y*transform.right.y + forward.z*transform.right.z
											,forward.x*transform.up.x + forward.y*transform.up.y + forward.z*transform.up.z
											, forward.x*transform.forward.x + forward.y*transform.forward.y + forward.z*transform.forward.z);
		localDestDir.Normalize();

		// The parent's up axis in local coordinates, which serves as the yaw axis.
		Vector3 vLookRotation = new Vector3(    m_pParent.up.x*transform.right.x + m_pParent.up.y*transform.right.y + m_pParent.up.z*transform.right.z
												,m_pParent.up.x*transform.up.x + m_pParent.up.y*transform.up.y + m_pParent.up.z*transform.up.z
												, m_pParent.up.x*transform.forward.x + m_pParent.up.y*transform.forward.y + m_pParent.up.z*transform.forward.z);
		vLookRotation.Normalize();
		float fTurnInput = m_fSmoot*localDestDir.x;
		// Squaring tests the magnitude on both sides of zero. With m_fSmoot 4 and x 0.5, the input
		// is 2 and clamps to 1, so the yaw runs at the full 360 degrees per second. With x 0.1,
		// the input is 0.4, giving 144 degrees per second.
		if(fTurnInput*fTurnInput >1f)
			fTurnInput = fTurnInput >0 ? 1f : -1f;
		transform.Rotate(vLookRotation       ,m_fTurnSpeed*Time.deltaTime*fTurnInput);
		// The vertical error is the local up axis dotted with the goal. Its sign sets the pitch
		// direction, which is negated in the rotation below.
		fTurnInput = (transform.up.x*forward.x+transform.up.y*forward.y + transform.up.z*forward.z) * m_fSmoot ;
		if(fTurnInput*fTurnInput >1f)
			fTurnInput = fTurnInput >0 ? 1f : -1f;
		transform.Rotate(Vector3.right      ,- m_fTurnSpeed*Time.deltaTime*fTurnInput );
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
