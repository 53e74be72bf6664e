/*
 * Hands the main camera back to Follow with no rail selected once this object's Rail reports
 * reaching its end, clearing both end flags so the handoff happens once.
 */
using UnityEngine;

public class EndRail : MonoBehaviour

{
    public float NewSmoothing = 5f;

    void Update()

    {
        Rail RailSelected = GetComponent<Rail>();

        if (RailSelected.IsOnEnd)
        {
            RailSelected.IsOnEnd = false;
            RailSelected.IsOnBegin = false;


            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            Cam.CamState = CameraPattern.CamPattern.Follow;
            Cam.RailSelected = null;
        }
    }
}
