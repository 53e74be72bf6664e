/*
 * Fires a burst of spells named "missile" from the caster. Each time m_fTiming reaches zero or
 * below, SpellUpdate moves this object 2 units above the caster and points it up. It then asks
 * SpellSpawn for a new "missile" at the caster, facing up, and reloads the timer with 0.2 seconds.
 * The burst ends after m_iNUmbMissile shots (5 by default), or as soon as the caster is gone.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Spellmissile : SpellsScript {

	float m_fTiming;
	int m_iSolLayer;
	int m_iNUmbMissile = 5;

	public override void EntityEnter (GameObject Target)
	{
		
	}
	public override void EntityStay (GameObject Target)
	{
		
	}
	public override void EntityExit (GameObject Target)
	{
		
	}

	public override void SpellStart ()
	{

	}
	public override void SpellUpdate ()
	{
		// m_fTiming starts at 0, so the first missile fires on the first update. Adding 0.2
		// instead of assigning it carries a frame's overshoot into the next interval, keeping the
		// average spacing at 0.2 seconds.
		m_fTiming-= Time.deltaTime;
		if(m_iNUmbMissile <=0 || m_pTireur==null){
			TriggerEndSpell();
			return;
		}
		if(m_fTiming <=0){
			Vector3 vDir = transform.position - m_pTireur.transform.position;
			vDir.x = -vDir.x;
			vDir.z = -vDir.z;
			vDir.Normalize();

			transform.position = new Vector3(m_pTireur.transform.position.x,m_pTireur.transform.position.y+2,
			m_pTireur.transform.position.z);
			transform.LookAt( transform.position + Vector3.up );

			SpellSpawn.InstanciateSpell("missile",m_pTireur.gameObject,null,m_pTireur.transform.position,Quaternion.LookRotation(Vector3.up),true);
			m_fTiming+= 0.2f;
			m_iNUmbMissile--;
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
