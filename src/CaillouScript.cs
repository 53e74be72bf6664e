/*
 * Stone projectile that starts at the shooter of its volley spell and copies its settings from
 * that spell's SpellVoleeCailloux component.
 */
using UnityEngine;

public class CaillouScript : MonoBehaviour {

	public SpellsScript Spell;
	float Damages;
	float Duration;
	string DealDamagesOn;

	// Use this for initialization
	void Start () {

        gameObject.transform.position = Spell.m_pTireur.transform.position;
        Damages = Spell.GetComponent<SpellVoleeCailloux>().Damages;
        // Lifetime is ten times the spell duration, e.g. 2 gives 20 seconds.
        Duration = Spell.GetComponent<SpellVoleeCailloux>().Duration * 10;
		DealDamagesOn = Spell.GetComponent<SpellVoleeCailloux>().DealsDamagesOn;
	
	}
	
	// Update is called once per frame
	void Update () {

		Duration -= Time.deltaTime;
        if (Duration <= 0)
        {
            Destroy(gameObject);
        }
	}

	void OnTriggerEnter(Collider _col)
	{
		// It disappears on the first contact with the target tag.
		if(_col.tag == DealDamagesOn)
		{
			Destroy(gameObject);
		}
	}
}
