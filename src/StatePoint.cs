/*
 * Switches the main camera to NextPattern when the local player leaves this trigger, unless it is
 * already in it, setting NewSmoothing and resetting ChronoSmoothing. Follow stores NewOffset as
 * the camera offset; other patterns shift the camera's position by NewOffset, and OnRail also
 * selects NextRail.
 */
using Network_Scripts;
using UnityEngine;
using UnityEngine.Networking;

public class StatePoint : NetworkBehaviour
{
    public CameraPattern.CamPattern NextPattern;
    public float NewSmoothing = 1f;
    public Vector3 NewOffset;
    public Rail NextRail;
    public string RailName;

    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            // A non-empty RailName replaces NextRail with the rail found by GameObject name,
            // looked up on every exit.
            if(RailName != string.Empty)
            {
            NextRail = GameObject.Find(RailName).GetComponent<Rail>();
            }

            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            if (Cam.CamState != NextPattern)
            {
                switch (NextPattern)
                {
                    case CameraPattern.CamPattern.Follow:
                        Cam.CamState = NextPattern;
                        Cam.Smoothing = NewSmoothing;
                        Cam.ChronoSmoothing = 0f;

                        Cam.Offset = this.NewOffset;

                        break;

                    default:
                        Cam.CamState = NextPattern;
                        Cam.Smoothing = NewSmoothing;
                        Cam.ChronoSmoothing = 0f;

                        // Here NewOffset is a one-time displacement of the camera, not a stored
                        // offset.
                        Cam.transform.position += NewOffset;

                        if (NextPattern == CameraPattern.CamPattern.OnRail)
                            Cam.RailSelected = NextRail;

                        break;
                }
            }
        }

    }

}
