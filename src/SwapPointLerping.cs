/*
 * Switches the main camera to NextPattern when the local player leaves this trigger. For Follow,
 * it first blends the camera over TransitionDuration seconds from its position at exit toward the
 * target plus NewOffset, facing the target plus TargetOffset, and sets the pattern only after the
 * blend. Other patterns are set at once, shifting the camera by NewOffset.
 */
using Network_Scripts;
using UnityEngine;

public class SwapPointLerping : MonoBehaviour {

    CameraPattern Cam;
    
    public CameraPattern.CamPattern NextPattern;

    public float NewSmoothing = 1f;
    public Vector3 NewOffset;

    Vector3 PosTampon;

    /// <summary>
    /// Set when the blend finishes and read on a later LateUpdate, once OnTransition is false, to
    /// apply NextPattern.
    /// </summary>
    private bool IsTransitionOver;
    // The one that started the camera's transition, the only one to drive it
    static SwapPointLerping TransitionOwner;
    /// <summary>
    /// Seconds elapsed in the blend; divided by TransitionDuration to give the Lerp fraction.
    /// </summary>
    private float LerpValue;

    public float TransitionDuration = 1f;

    public Vector3 test;

	// Use this for initialization
	void Awake () {
        IsTransitionOver = false;
        LerpValue = 0f;
        Cam = Camera.main.GetComponent<CameraPattern>();
	    
	}
	
	// Update is called once per frame
	void LateUpdate () {

	    // OnTransition lives on the shared camera; only the SwapPointLerping that set it acts on it.
	    if (Cam.OnTransition && TransitionOwner == this)
	    {
	        // With TransitionDuration 1 and LerpValue 0.5 the camera sits halfway from PosTampon
	        // to the target-plus-offset point; that end point follows the moving target.
	        Cam.transform.position =
	            Vector3.Lerp(
	                PosTampon,
	                (Cam.Target.transform.position + NewOffset),
	                LerpValue / TransitionDuration);
            Cam.transform.LookAt(Cam.Target.position + Cam.TargetOffset);
	        LerpValue += Time.deltaTime;

	        test = Cam.transform.position + NewOffset;

            // The pattern change waits a frame: this frame ends the blend, and the else branch
            // applies NextPattern on the next LateUpdate.
            if (LerpValue > TransitionDuration)
	        {
                IsTransitionOver = true;
	            Cam.OnTransition = false;
	        }
	    }
	    else if (IsTransitionOver)
	    {
	        Cam.CamState = NextPattern;
	        LerpValue = 0f;
	        IsTransitionOver = false;
	    }
	}

    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            

            if (Cam.CamState != NextPattern)
            {
                switch (NextPattern)
                {
                    case CameraPattern.CamPattern.Follow:

                        Cam.OnTransition = true;
                        TransitionOwner = this;
                        Cam.Smoothing = NewSmoothing;
                        Cam.ChronoSmoothing = 0;
                        PosTampon = Cam.transform.position;

                        break;

                    default:
                        Cam.CamState = NextPattern;
                        Cam.Smoothing = NewSmoothing;
                        Cam.ChronoSmoothing = 0;
                        Cam.transform.position += NewOffset;
                        break;
                }
            }
        }

    }
}
