/*
 * Plays a sound once, when the animator bool named BoolName turns true, then removes the sound
 * object and this component.
 */
using UnityEngine;

public class TowerSond : MonoBehaviour {
	public AudioSource SoundSourcePrefab;
	private Animator anim;
	private bool hasBeenPlayed;
	public
	string BoolName = string.Empty;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		hasBeenPlayed = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (anim != null)
		{
			// An empty BoolName falls back to "Open".
			if (BoolName == string.Empty)
				BoolName = "Open";

			if (anim.GetBool(BoolName) && !hasBeenPlayed)
			{
				// The field is replaced by the spawned instance, so the later check tests that
				// copy.
				SoundSourcePrefab = Instantiate(SoundSourcePrefab);
				hasBeenPlayed = true;
			}
			else if (!SoundSourcePrefab.isPlaying && hasBeenPlayed == true)
			{
				Destroy(SoundSourcePrefab.gameObject);
				Destroy(this);
			}
		}
	}
}
