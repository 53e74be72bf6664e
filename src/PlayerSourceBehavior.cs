/*
 * Plays a character's sounds through the attached AudioSource, using the same six modes as
 * AudioSourceBehaviour, picked each physics step from the OR of the play mode and the clip-choice
 * mode. Clips holds every sound in one array, and each First/Last pair of index fields marks the
 * inclusive slice for one kind of sound. Only the delayed random mode reads ChoosingRandom to
 * choose its slice; the repeating and event random modes always draw from the walk slice.
 * AllowPlay is a request flag that outside code sets and these modes clear.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerSourceBehavior : MonoBehaviour
{
    public enum PlayBehave { Repeating = 1, Event = 2, EventDelay = 4 };
    public enum ChoosingTrackBehave { Random = 8, Selected = 16 };
    /// <summary>
    /// Each value picks the slice that the delayed random mode draws from; Ulti uses the single
    /// clip at IndexUlti.
    /// </summary>
    public enum TypeOfRandom {Hurt,Provoc,Attack,Spell,Ulti,Walk,Idle1,Idle2,LowLife}


    public TypeOfRandom ChoosingRandom=TypeOfRandom.Walk;
    /// <summary>
    /// Each First/Last pair is inclusive at both ends and must lie within Clips; for example, Hurt
    /// indices 3 and 5 allow clips 3, 4 and 5.
    /// </summary>
    public int FirstIndexHurt;
    public int LastIndexHurt;
    public int FirstIndexProvoc;
    public int LastIndexProvoc;
    public int FirstIndexAttack;
    public int LastIndexAttack;
    public int FirstIndexSpell;
    public int LastIndexSpell;
    public int IndexUlti;
    public int FirstIndexWalk;
    public int LastIndexWalk;
    public int FirstIndexIdle1;
    public int LastIndexIdle1;
    public int FirstIndexIdle2;
    public int LastIndexIdle2;
    public int FirstIndexLowLife;
    public int LastIndexLowLife;
    /// <summary>
    /// Each constant ORs one choice bit (8 or 16) with one play bit (1, 2 or 4); for example,
    /// Selected with EventDelay gives 16 | 4 = 20.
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
    /// Clips[FirstIndexWalk] must exist. It is also the clip the selected modes replay until a
    /// random mode changes it.
    /// </summary>
    void Start()
    {
        Source = gameObject.GetComponent<AudioSource>();
        Source.clip = Clips[FirstIndexWalk];
        AllowPlay = false;
    }


    void FixedUpdate()
    {
        // A pairing outside the six, such as an unset play mode ORed with Random to give 8,
        // matches no case and the component stays silent.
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
            // Adding 1 makes LastIndexWalk inclusive, as in the delayed random mode.
            int index = Random.Range(FirstIndexWalk, LastIndexWalk+1);
            Source.clip = Clips[index];
            Source.Play();
        }
        // The timer reloads every step while a clip plays, so the cooldown counts from the clip's
        // end; inside FixedUpdate, Time.deltaTime is the fixed step.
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
            int index = Random.Range(FirstIndexWalk, LastIndexWalk+1);
            Source.clip = Clips[index];
            Source.Play();
            // The request is used up once playback has started; if it didn't start, AllowPlay
            // stays true for another try.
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
            // Resetting to 0 keeps the idle countdown from drifting further below zero, so the
            // timer sits at or just under 0 until a request arrives.
            Chrono = 0;
            if (AllowPlay)
            {
                int index=0;
                switch(ChoosingRandom)
                {
                    case TypeOfRandom.Hurt:
                        index = Random.Range(FirstIndexHurt,LastIndexHurt+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        // The float Random.Range includes both ends, so the +1 adds one second of
                        // spread over the selected mode: a cooldown of 2 with a range of 3 gives 2
                        // to 6 seconds.
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);
                        
                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Provoc:
                        index = Random.Range(FirstIndexProvoc, LastIndexProvoc+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Attack:
                        index = Random.Range(FirstIndexAttack, LastIndexAttack+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Spell:
                        index = Random.Range(FirstIndexSpell, LastIndexSpell+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Ulti:
                        // Ulti has no slice and always plays the one clip at IndexUlti.
                        index =IndexUlti;
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Walk:
                        index = Random.Range(FirstIndexWalk, LastIndexWalk+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Idle1:
                        index = Random.Range(FirstIndexIdle1, LastIndexIdle1+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.Idle2:
                        index = Random.Range(FirstIndexIdle2, LastIndexIdle2+1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange+1);

                        AllowPlay = !Source.isPlaying;
                        break;
                    case TypeOfRandom.LowLife:
                        index = Random.Range(FirstIndexLowLife, LastIndexLowLife + 1);
                        Source.clip = Clips[index];
                        Source.Play();
                        Chrono = SoundCoolddown + Random.Range(0f, RandomDelayRange + 1);

                        AllowPlay = !Source.isPlaying;
                        break;
                }
                

            }
            
        }
        // Silent steps run the timer down and clear AllowPlay, so a request made while the timer
        // is positive is cleared at the first silent step rather than queued.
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
            Chrono = 0;
            if (AllowPlay)
            {

                Source.Play();
                // Unlike the random branch, the delay spread here is exactly RandomDelayRange,
                // without the extra second.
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
};
