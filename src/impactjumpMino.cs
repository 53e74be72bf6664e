/*
 * A launched impact that lasts m_fTime, 3 seconds by default. SpellStart gives the Rigidbody a
 * velocity along the object's facing. Every CaracObjet the trigger touches gets saigner, without
 * ending the spell.
 */
using UnityEngine;
using UnityEngine.Networking;

public class impactjumpMino : SpellsScript {

	public float m_fTime = 3.0f;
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
		// Horizontal speed is 30 times the facing's x and z. The vertical part is the facing's y
		// times gravity's y times 0.707, so with gravity at -9.81, a facing with y 0.5 gives about
		// -3.47.
		GetComponent<Rigidbody>().velocity = new Vector3(transform.forward.x*30.0f,transform.forward.y* Physics.gravity.y*0.707f  ,transform.forward.z*30.0f)  ;
	}
	public override void SpellUpdate ()
	{
		m_fTime-= Time.deltaTime;
		if(m_fTime <= 0)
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
