/*
 * Melee hit volume that stays in front of its shooter for Duration seconds and reacts to what it
 * touches. SpellUpdate moves it every frame and ends the spell, while EntityEnter reacts by the
 * target's components and tag.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CaC : SpellsScript {

    public float Duration = 0.0f;
    public int Damages = 0;

    public override void EntityEnter(GameObject Target)
	{
		bool isWall = false;
        if (Target.GetComponent<CaracObjet>() || Target.GetComponent<RPGStatCollection>())
        {
            if (Target != null)
            {
				if (Target.GetComponent<CaracObjet>())
					Target.GetComponent<CaracObjet>().saigner();
				// Integer Random.Range excludes the upper bound, so enemies get animation index 0
				// or 1.
				if(Target.tag == "Enemy" && !isWall)
                	Target.GetComponent<Animator>().SetInteger("RandTakeDamages", Random.Range(0, 2));
				else if (Target.tag == "Player")
				{
					// A hurt sound is only queued while the player's source is silent, so a sound
					// already playing is not cut off.
					if (!Target.GetComponent<AudioSource>().isPlaying)
					{
						Target.GetComponent<PlayerSourceBehavior> ().AllowPlay = true;
						Target.GetComponent<PlayerSourceBehavior> ().Chrono = 0.0f;
						Target.GetComponent<PlayerSourceBehavior> ().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Hurt;
					}
				}
            }
        }
    }
    public override void EntityStay(GameObject Target)
    {

    }
    public override void EntityExit(GameObject Target)
    {

    }

    public override void SpellStart()
    {
		if (m_pTireur.tag == "Enemy")
        {
            m_pTireur.GetComponent<IA1>().m_fattack = 1;
		}
    }

    public override void SpellUpdate()
    {
		if (m_pTireur != null)
		{
			// Offset is 3 up and 1 along world z, plus one unit along the shooter's facing.
			transform.position = new Vector3(
           		m_pTireur.transform.position.x,
            	m_pTireur.transform.position.y + 3,
            	m_pTireur.transform.position.z + 1) + m_pTireur.transform.forward;

        	Duration -= Time.deltaTime;
        	if (Duration <= 0)
        	{
            	TriggerEndSpell();
        	}
		}
		else
		{
			// A missing shooter ends the spell at once.
			TriggerEndSpell();
		}
    }

    public override void SpellEnd()
    {
    }
}
