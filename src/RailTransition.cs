/*
 * Puts the main camera on TransitionRail when the local player enters the trigger; when that rail
 * reports its end, the camera moves to NextPattern, and onto NextRail if that pattern is OnRail.
 */
using Network_Scripts;
using UnityEngine;

public class RailTransition : MonoBehaviour {

    CameraPattern Cam;
    public CameraPattern.CamPattern NextPattern;
    public Rail TransitionRail;

    public Rail NextRail;

	// Use this for initialization
	private void Awake () {
        Cam = Camera.main.GetComponent<CameraPattern>();
	}
	// Update is called once per frame
	void Update ()
	{
	    if (TransitionRail.IsOnEnd)
	    {
	        Cam.CamState = NextPattern;

            if (Cam.CamState == CameraPattern.CamPattern.OnRail)
	            Cam.RailSelected = NextRail;

	        // Clearing the end flag makes the switch happen once per arrival instead of every
	        // frame.
	        TransitionRail.IsOnEnd = false;
	    }
	    
	}

    void OnTriggerEnter(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            Cam.CamState = CameraPattern.CamPattern.OnRail;
            Cam.RailSelected = TransitionRail;
        }
    }
}
