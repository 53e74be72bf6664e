using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the closing cinematic on the camera object: phase one holds a framing until a timer and
/// distance test pass, phase two flies toward the target, then the credits scene loads.
/// </summary>
public class EndLevel : MonoBehaviour
{
    private CameraPattern Cam;
    private bool Phase1Ended;
    private bool Phase2Started;
    private bool OnPhase2;
    public float MaxChrono = 4.0f;
    public float SmoothingPhase1;
    public float SmoothingPhase2;
    private float chrono;
    public float eye;

    private void Awake()
    {

        GameObject Heart = GameObject.Find("GEO_PORTe_cathédrale");
        Cam = GetComponent<CameraPattern>();
        // Awake runs before any trigger can move the camera, so this target is set before the
        // first LateUpdate reads Cam.Target.
        Cam.SetTarget(Heart.transform);

        Cam.Offset = new Vector3(-4f, 60f, -80f);
        Cam.TargetOffset = new Vector3(-5f, 20f, 0f);

        Phase1Ended = false;
        Phase2Started = false;
        OnPhase2 = false;

        // These overwrite any values set in the Inspector, so both phases always start with zero
        // smoothing.
        SmoothingPhase2 = 0.0f;
        SmoothingPhase1 = 0.0f;

        Cam.Smoothing = SmoothingPhase1;

        chrono = 0.0f;

    }

    void LateUpdate()
    {
       
        if (Phase1Ended) //Si la première partie est finie
        {
            if (!Phase2Started) //Si la dernière partie n'a pas commencée
            {
                // Set at once so the phase two offsets are applied a single time, not reassigned
                // every frame.
                Phase2Started = true;

                Cam.TargetOffset = new Vector3(-5f, 0.0f, 0.0f);
                Cam.Offset = new Vector3(-4f, 0f, 0f);
                Cam.Smoothing = SmoothingPhase2;
                Cam.LerpModulator = 0.2f;
            }

            //A partir de la seconde phase, 
            if (Cam.Offset.z >= -5f && !OnPhase2) //Je l'arrête au moment où il se retourne (grace à offset.z)
            {
                // OnPhase2 keeps this second target offset from being set again once offset z has
                // reached -5.
                Cam.TargetOffset = new Vector3(-5f, 0.0f, 100.0f);
                OnPhase2 = true;
            }


            // si je suis le plus prêt possible de l'autel ou de l'héroine
            if (Cam.Target.transform.position.z - transform.position.z <= 0.25f) 
            {

                Cam.LerpModulator = 0f;
                // Runs every frame while within 0.25 units on z, so LoadScene can be requested
                // more than once before the scene changes.
                SceneManager.LoadScene("GeneriqueFin");
            }

        }

        if (!Phase1Ended) //si la première phase n'est pas terminée
        {
            // on incrémente le chrono tant qu'il ne dépasse pas la durée max
            if (Cam.Target.transform.position.z - transform.position.z >= 79.9f && chrono >= MaxChrono)
            {
                Phase1Ended = true;
            }
            else
            {
                chrono += Time.deltaTime;
            }
            
        }

    }
}
