/*
 * Switches the main camera to NextPattern when the local player leaves this trigger, unless it is
 * already in it, applying NewSmoothing and resetting ChronoSmoothing.
 */
using Network_Scripts;
using UnityEngine;
using UnityEngine.Networking;

public class SwapPointCam : NetworkBehaviour
{
    public CameraPattern.CamPattern NextPattern;
    public float NewSmoothing = 1f;
    public Vector3 NewOffset;
    public Rail NewRail;

    void OnTriggerExit(Collider _hit)
    {
        // Only Player-tagged colliders are considered, and such a collider must carry
        // Player_Network_Setup, since the result is used without a null check.
        if (_hit.CompareTag("Player"))
        {
            Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
            if (Player.isLocalPlayer)
            {
                CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
                if (Cam.CamState != NextPattern)
                {
                    switch (NextPattern)
                    {
                        case CameraPattern.CamPattern.Follow:
                            Cam.CamState = NextPattern;
                            Cam.Smoothing = NewSmoothing;
                            Cam.ChronoSmoothing = 0;

                            // In Follow, NewOffset becomes the stored camera offset.
                            Cam.Offset = this.NewOffset;

                            break;

                        default:
                            Cam.CamState = NextPattern;
                            Cam.Smoothing = NewSmoothing;
                            Cam.ChronoSmoothing = 0;
                            // For other patterns, NewOffset shifts the camera's current position
                            // once; OnRail also selects NewRail.
                            Cam.transform.position += NewOffset;
                            if (NextPattern == CameraPattern.CamPattern.OnRail)
                                Cam.RailSelected = NewRail;
                            break;
                    }
                }
            }
        }
    }

}
