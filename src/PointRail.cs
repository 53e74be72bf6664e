/*
 * Switches the main camera to Follow every frame its Rail reports being at either end; the Rail's
 * flags are not cleared here.
 */
using UnityEngine;

public class PointRail : MonoBehaviour

{
    public float NewSmoothing = 5f;

    void Update()

    {
        bool End = GetComponent<Rail>().IsOnEnd || GetComponent<Rail>().IsOnBegin;

        if (End)
        {
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            Cam.CamState = CameraPattern.CamPattern.Follow;
        }
    }
}
