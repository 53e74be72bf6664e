/*
 * Shakes the main camera by StrengthChoc the first time any collider leaves this trigger; later
 * exits do nothing.
 */
using UnityEngine;

public class TriggerShakeCam : MonoBehaviour {

    public float StrengthChoc;
    private bool IsUnique;

    // Use this for initialization
    void Awake()
    {
        IsUnique = false;
    }

    void OnTriggerExit()
    {
        if (!IsUnique)
        {
            IsUnique = true;
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();

            Cam.Choc(StrengthChoc);

        }
    }
}
