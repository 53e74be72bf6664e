/*
 * A shock wave lasting m_fTime seconds, 1 by default. Each update it grows the scale by 2 per
 * second horizontally and 8 per second vertically. Every CaracObjet its trigger touches gets
 * saigner, without ending the wave.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactondechoc : SpellsScript {

	public float m_fTime = 1;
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

	}
	public override void SpellUpdate ()
	{
		// Growth adds to the current scale, so after the default second a unit-scale object
		// reaches about 3 by 9 by 3.
		transform.localScale = new Vector3 (transform.localScale.x+Time.deltaTime*2f ,transform.localScale.y+Time.deltaTime*8f,transform.localScale.z+Time.deltaTime*2f);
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
