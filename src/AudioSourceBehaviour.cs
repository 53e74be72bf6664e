/*
 * Plays clips through the attached AudioSource in one of six modes, chosen each physics step from
 * the OR of the play mode and the clip-choice mode. Repeating modes replay once the source is
 * silent and a timer has run out. Event modes play once for each AllowPlay request set from
 * outside, and delayed event modes play on request only after the timer runs out. Random modes
 * pick a new clip from Clips each time, while selected modes replay the clip the source already
 * holds.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class AudioSourceBehaviour : MonoBehaviour {
    public enum PlayBehave { Repeating=1,Event=2,EventDelay=4};
    public enum ChoosingTrackBehave {Random=8,Selected=16 };

    /// <summary>
    /// Play bits 1, 2, 4 and choice bits 8, 16 don't overlap, so each pairing has its own value;
    /// for example, Random with Repeating gives 8 | 1 = 9.
    /// </summary>
    const int Reap_Rand = (int)ChoosingTrackBehave.Random | (int)PlayBehave.Repeating;
    const int Reap_Selec = (int)ChoosingTrackBehave.Selected | (int)PlayBehave.Repeating;
    const int Event_Rand = (int)ChoosingTrackBehave.Random | (int)PlayBehave.Event;
    const int Event_Selec = (int)ChoosingTrackBehave.Selected | (int)PlayBehave.Event;
    const int EvDel_Rand = (int)ChoosingTrackBehave.Random | (int)PlayBehave.EventDelay;
    const int EvDel_Selec = (int)ChoosingTrackBehave.Selected | (int)PlayBehave.EventDelay;





    public PlayBehave PlayingBehaviour;
    public ChoosingTrackBehave ChoosingTrackBehavior;
	public AudioClip[] Clips;
	private AudioSource Source;
    public float Chrono;

    public float SoundCoolddown;
    [Range(0f, 120f)]
    public float RandomDelayRange;
    public bool AllowPlay;

	/// <summary>
	/// Clips needs at least one entry, and AllowPlay starts false so the event modes wait for a
	/// request.
	/// </summary>
	void Start () {
		Source=gameObject.GetComponent<AudioSource>();
        Source.clip = Clips[0];
        AllowPlay = false;
	}


	void FixedUpdate() {
        int FlagBehaviour = (int)ChoosingTrackBehavior | (int)PlayingBehaviour;
        switch (FlagBehaviour)
        {
            case Reap_Rand:
                Reap_Rand_behaviour(); break;
              
            case Reap_Selec:
                Reap_Selec_Behaviour(); break;
                
            case Event_Rand:
                Event_Rand_Behaviour(); break;
                
            case Event_Selec:
                Event_Selec_Behaviour(); break;
                
            case EvDel_Rand:
                EvDel_Rand_Behaviour(); break;
                
            case EvDel_Selec:
                EvDel_Selec_Behaviour(); break;
        }
	}

    void Reap_Rand_behaviour()
    {
        if (Chrono <= 0)
        {
            // The integer Random.Range excludes its upper bound, so Clips.Length lets every clip,
            // the last one too, be picked.
            int index = Random.Range(0, Clips.Length);
            Source.clip = Clips[index];
            Source.Play();
        }
        // The timer reloads every step while a clip plays, so the cooldown counts from the clip's
        // end; inside FixedUpdate, Time.deltaTime is the fixed step. A cooldown of 2 and a range
        // of 3 give 2 to 5 seconds of silence between plays.
        if (!Source.isPlaying)
        {
            Chrono -= Time.deltaTime;
        }
        else
            Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange);

    }

    void Reap_Selec_Behaviour()
    {
        if (Chrono <= 0)
        {
            Source.Play();
        }
        if (!Source.isPlaying)
        {
            Chrono -= Time.deltaTime;
        }
        else
            Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange);

    }

    void Event_Rand_Behaviour()
    {
        if (!Source.isPlaying && AllowPlay)
        {
            int index = Random.Range(0, Clips.Length);
            Source.clip = Clips[index];
            Source.Play();
            // If playback started, isPlaying is true and the request is used up; otherwise
            // AllowPlay stays true and the next step tries again.
            AllowPlay = !Source.isPlaying;
        }
    }

    void Event_Selec_Behaviour()
    {
        if (!Source.isPlaying && AllowPlay)
        {
            Source.Play();
            AllowPlay = !Source.isPlaying;
        }
    }

    void EvDel_Rand_Behaviour()
    {
        if (Chrono <= 0)
        {
            if (AllowPlay)
            {
                int index = Random.Range(0, Clips.Length);
                Source.clip = Clips[index];
                Source.Play();
                Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange);
                AllowPlay = !Source.isPlaying;

            }
        }
        // Silent steps run the timer down and clear AllowPlay, so a request made while the timer
        // is still positive is cleared rather than queued.
        if (!Source.isPlaying)
        {
            Chrono -= Time.deltaTime;
            AllowPlay = false;

        }
      
    }
    void EvDel_Selec_Behaviour()
    {
        if (Chrono <= 0)
        {
            if (AllowPlay)
            {

                Source.Play();
                Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange);
                AllowPlay = !Source.isPlaying;

            }
        }
        if (!Source.isPlaying)
        {
            Chrono -= Time.deltaTime;
            AllowPlay = false;

        }
        
    }
}
