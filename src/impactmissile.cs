/*
 * A steering missile that flies at a constant 10 units per second along its own forward axis for
 * m_fTime, 5 seconds by default. While a caster exists, each update expresses an offset of 2 units
 * up in the object's local axes and rotates toward it. The contact handlers do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactmissile : SpellsScript {

	Rigidbody m_Rigidbody;

	float m_fTime = 5.0f;
	public override void EntityEnter (GameObject _Target)
	{
		
	}
	public override void EntityStay (GameObject _Target)
	{
		
	}
	public override void EntityExit (GameObject _Target)
	{
		
	}

	public override void SpellStart ()
	{
		m_Rigidbody = gameObject.GetComponent<Rigidbody>();
	}
	public override void SpellUpdate ()
	{
		if(m_pTireur!=null){
			// The two positions cancel, leaving (0, 2, 0). The next statement projects this onto
			// the object's right, up and forward axes by dot products.
			Vector3 relativeCoord = transform.position - transform.position+new Vector3(0,2,0);
			relativeCoord = new Vector3(relativeCoord.x*transform.right.x + relativeCoord.y*transform.right.y + relativeCoord.z *transform.right.z
			,relativeCoord.x*transform.up.x + relativeCoord.y*transform.up.y + relativeCoord.z*transform.up.z
			,relativeCoord.x*transform.forward.x + relativeCoord.y*transform.forward.y + relativeCoord.z*transform.forward.z);
			relativeCoord.Normalize();
			// Turning about (-y, x, 0) in local space swings the forward axis toward the goal. The
			// rate is 90 degrees per second times x²+y²+1-z², which for a unit vector is 2 when
			// the goal is square to forward and 0 when it lies straight ahead or behind.
			Vector3 vRotationVector = new Vector3( - relativeCoord.y , relativeCoord.x , 0);
			vRotationVector.Normalize();


			transform.Rotate(vRotationVector       ,90f*Time.deltaTime*(relativeCoord.x*relativeCoord.x+relativeCoord.y*relativeCoord.y+1-relativeCoord.z*relativeCoord.z));
		}
		// Velocity is reset from the heading every frame, so each rotation changes the path
		// immediately.
		m_Rigidbody.velocity = transform.forward*10f;
        
		

		m_fTime-=Time.deltaTime;
		if(m_fTime<=0)
		{
			TriggerEndSpell();
		}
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
