/*
 * Crossfades the main camera's music to NextMusic when the player leaves this trigger.
 * OnTriggerExit sets the start values, and Update lowers the volume, swaps the clip at zero, then
 * raises it until it passes NewVolume.
 */
using UnityEngine;

public class SwapMusic : MonoBehaviour {

	AudioSource Source;
    [Range (0, 10)]
    public float TransitionDuration = 2f;
	public AudioClip NextMusic;
	
    public float NewVolume = 0.3f;
    private bool OnTransition;
    private bool IsOver;
	
	float VolumeValue;
	float OldVolumeValue;
	
	private bool HasChanged;

    void Awake()
    {
        IsOver = false;
        OnTransition = false;
		HasChanged = false;
    }
	
    void Update()
    {
        if (OnTransition)
        {
            if (Source != null)
            {
                // Volume follows the square of VolumeValue. With TransitionDuration 2 it rises 0.5
                // per second, so starting at -0.5 it reaches 0 in one second.
                VolumeValue += Time.deltaTime / TransitionDuration;
				Source.volume = VolumeValue * VolumeValue;
				if(VolumeValue >= 0 && !HasChanged)
				{
					VolumeValue = 0;
					Source.volume = 0;
					Source.clip = NextMusic;
					Source.Play();
					HasChanged = true;
				}
                // With NewVolume 0.3 the fade-in ends once VolumeValue passes about 0.55.
                IsOver = Source.volume > OldVolumeValue;
            }
            if (IsOver)
            {
                OnTransition = false;
				Source.volume = OldVolumeValue;
				IsOver = false;
				HasChanged = false;
            }
        }
    }
	
	void OnTriggerExit(Collider _hit)
	{
		if(_hit.transform.tag == "Player")
		{
			Source = Camera.main.GetComponent<AudioSource>();
			if(Source != null)
				if(Source.clip != NextMusic)
				{
					// A new exit during a fade keeps the running values.
					if(!OnTransition)
					{
						VolumeValue = -Source.volume;
						OldVolumeValue = NewVolume;
					}
				    OnTransition = true;
				}
		}
	}
}
