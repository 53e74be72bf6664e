/*
 * Toggles the main camera's rail between Rail1 and Rail2 when the local player leaves this
 * trigger, applying NewSmoothing and resetting ChronoSmoothing.
 */
using Network_Scripts;
using UnityEngine;

public class SwapBetween2Rails : MonoBehaviour
{

    public Rail Rail1;
    public Rail Rail2;
    public float NewSmoothing = 5f;

    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {


            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();

            // Any rail other than Rail1, including none, leads to Rail1.
            if (Cam.RailSelected == Rail1)
            {
                Cam.RailSelected = Rail2;
            }
            else
            {
                Cam.RailSelected = Rail1;
            }
            Cam.Smoothing = NewSmoothing;
            Cam.ChronoSmoothing = 0f;



        }
    }
}
