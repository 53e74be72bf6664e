/*
 * Plays a chest opening sound once, when the animator's EjectCoins flag is set, then removes the
 * sound and this component.
 */
using UnityEngine;

public class ChestOpenSound : MonoBehaviour {

	Animator Anim;
	public AudioSource SoundOpenChestPrefab;
	bool SourceCreated;

	// Use this for initialization
	void Start () {
		Anim = GetComponent<Animator>();
		SourceCreated = false;	
	}
	
	// Update is called once per frame
	void Update () {
		if(Anim.GetBool("EjectCoins") && !SourceCreated)
		{
			AudioSource source = (AudioSource)Instantiate(SoundOpenChestPrefab);
			source.transform.parent = this.transform;
			// The field now holds the live instance, so later frames test that copy's isPlaying.
			SoundOpenChestPrefab = source;
			SourceCreated = true;
		}
		if(SourceCreated && !SoundOpenChestPrefab.isPlaying)
		{
			Destroy(SoundOpenChestPrefab.gameObject);
			Destroy(this);
		}
	}
}
