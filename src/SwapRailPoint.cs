/*
 * Puts the main camera on NextRail when the local player leaves this trigger, with NewSmoothing
 * and a reset ChronoSmoothing, unless that rail is already selected.
 */
using Network_Scripts;
using UnityEngine;

public class SwapRailPoint : MonoBehaviour
{
    public Rail NextRail;
    public float NewSmoothing = 5f;

    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {


            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();

            if (Cam.RailSelected != NextRail)
            {
                Cam.RailSelected = NextRail;
                Cam.Smoothing = NewSmoothing;
                Cam.ChronoSmoothing = 0f;
            }  
        }
    }
}
