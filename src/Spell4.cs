/*
 * Timed spell that shakes up the scene on start and ends itself after Duration seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Spell4 : SpellsScript {

    public float Duration = 0.0f;
    public int Damages = 0;

    public override void EntityEnter(GameObject Target)
    {
    }
    public override void EntityStay(GameObject Target)
    {

    }
    public override void EntityExit(GameObject Target)
    {

    }

    public override void SpellStart()
    {
		// Choc on the main camera gets 0.5, and the shooter's PlayerSourceBehavior is set up to
		// play an Ulti sound.
		Camera.main.GetComponent<CameraPattern>().Choc(0.5f);
		m_pTireur.GetComponent<PlayerSourceBehavior> ().AllowPlay = true;
		m_pTireur.GetComponent<PlayerSourceBehavior> ().Chrono = 0.0f;
		m_pTireur.GetComponent<PlayerSourceBehavior> ().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Ulti;
    }

    public override void SpellUpdate()
    {
        Duration -= Time.deltaTime;
        if (Duration <= 0)
        {
            // Ending goes through TriggerEndSpell, not Destroy.
            TriggerEndSpell();
        }
    }

    public override void SpellEnd()
    {
    }
}
