/*
 * Plays SoundPlayed on the local player's own AudioSource when it enters this trigger.
 */
using UnityEngine;

public class TriggerSound : MonoBehaviour {
	public AudioClip SoundPlayed;

	void OnTriggerEnter (Collider _hit) {
		AudioSource Source = _hit.GetComponent<AudioSource>();
		Player_Network_Setup Joueur = _hit.GetComponent<Player_Network_Setup>();
		if (Joueur != null && Joueur.isLocalPlayer) {
			PlayerSourceBehavior PSB = _hit.GetComponent<PlayerSourceBehavior> ();
			// With SoundCoolddown 5 and RandomDelayRange 2, Chrono lands between 5 and 7.
			PSB.Chrono = PSB.SoundCoolddown + Random.Range (0.0f, PSB.RandomDelayRange);
			PSB.AllowPlay = false;
			Source.Stop ();
			Source.clip = SoundPlayed;
			Source.Play ();
		}
	}
}
