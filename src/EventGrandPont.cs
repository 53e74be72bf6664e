/*
 * Starts a timer when the local player leaves this trigger; after CollapseDelay seconds it shakes
 * the main camera by StrengthChoc, spawns Prefab and destroys its own GameObject.
 */
using Network_Scripts;
using UnityEngine;

public class EventGrandPont : MonoBehaviour
{
    public float CollapseDelay = 1f;
    public float StrengthChoc;
    private float chrono;
    private bool IsActiveBell;
    public GameObject Prefab;


    // Use this for initialization
    void Awake()
    {
        chrono = 0f;
        IsActiveBell = false;

    }

    void Update()
    {
        if (IsActiveBell)
        {
            chrono += Time.deltaTime;
        }

        // Checked even while inactive, but chrono only grows after the trigger fires, so before
        // then it stays at zero and nothing happens.
        if (chrono >= CollapseDelay)
        {
            IsActiveBell = false;
            chrono = 0;
            CameraPattern Cam = Camera.main.GetComponent<CameraPattern>();
            Cam.Choc(StrengthChoc);
            Instantiate(Prefab);
            Destroy(gameObject);

        }
    }

    
    private void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            IsActiveBell = true;
        }
    }
}
