/*
 * Gives the main camera New_Offset and New_Smoothing when the local player leaves this trigger,
 * resetting its ChronoSmoothing to zero.
 */
using Network_Scripts;
using UnityEngine;

public class NewOffset : MonoBehaviour
{

    public float New_Smoothing;
    public Vector3 New_Offset;


    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            Cam.Offset = New_Offset;
            Cam.Smoothing = New_Smoothing;
            Cam.ChronoSmoothing = 0;
        }

    }

}
