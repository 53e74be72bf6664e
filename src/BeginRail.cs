/*
 * Each frame, once the Rail on this object reports its start reached, clears both end flags and
 * switches the main camera's CameraPattern to Follow with no rail selected.
 */
using UnityEngine;

public class BeginRail : MonoBehaviour
{
    public float NewSmoothing = 5;

    // Update is called once per frame
    void Update()
    {
        Rail cur = GetComponent<Rail>();

        string name = gameObject.name;


        if (GetComponent<Rail>().IsOnBegin)
        {
            cur.IsOnEnd = false;
            cur.IsOnBegin = false;
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            Cam.CamState = CameraPattern.CamPattern.Follow;
            Cam.RailSelected = null;
        }

    }
}
