using UnityEngine;

/// <summary>
/// Switches between KarnCam patterns and eases the camera toward the pattern's target position.
/// </summary>
public class CameraManager : MonoBehaviour
{

    public enum CamPattern
    {
        Follow,
        OnRail
    };
    public CamPattern CamState;
    public RailNew[] rails;

    private const int NBSTATE = 2;
    public KarnCam CurrentCam;
    public RailNew RailSelected;
    private int OldState;

    #region MOVE VARIABLES

    [HideInInspector]
    public Vector3 NextPosCam;

    #endregion

    #region TRANSPARENCY VARIABLES

    private float OpacChrono;
    private int TargetLayer;

    [Range(0.0f, 1.0f)]
    public float TransparencyMax = 0.7f;
    private bool NeedTransparency;
    private bool IsTransparent;
    private Renderer RendHide;

    #endregion


    // Use this for initialization
    void Awake()
    {
        CurrentCam = new KarnCam();
        OldState = -1;
    }

    void UpdateData()
    {
        // State changes made in the inspector or by hotkey rebuild the camera object on the next
        // frame.
        if (OldState != (int)CamState)
        {
            SetState(CamState);
        }

        //Change le rail quand la selection change
        if (CamState.Equals(CamPattern.OnRail))
        {
            // The cast holds only while OnRail, because SetState builds a RailMoverNew for that
            // state.
            RailNew rail = ((RailMoverNew)CurrentCam).GetRail();
            if (rail != RailSelected)
            {
                ((RailMoverNew)CurrentCam).SetRail(RailSelected);
            }
        }
    }

    /// <summary>
    /// Compute every values of the Camera, Begin the camera movement.
    /// Must be in lateupdate.
    /// </summary>
    void LateUpdate()
    {
        if (Debug.isDebugBuild)
        {
            // Debug builds only: PageUp/PageDown cycle through the NBSTATE patterns with
            // wraparound.
            if (Input.GetKeyDown(KeyCode.PageUp))
                CamState = (CamPattern)((((int)CamState) + 1) % NBSTATE);
            else if (Input.GetKeyDown(KeyCode.PageDown))
            {
                int k = (((int)CamState) - 1) % NBSTATE;
                // In C#, % keeps the sign, so -1 % 2 is -1 and must be wrapped by hand.
                if (k < 0)
                    k = NBSTATE - 1;

                CamState = (CamPattern)k;
            }
        }

        UpdateData();
        if (CurrentCam != null)
        {
            CurrentCam.Update();
            NextPosCam = CurrentCam.NextPosCam;
        }

        ComputePos();
    }

    /// <summary>
    /// Methode that Compute camera pos and rotation.
    /// </summary>
    void ComputePos()
    {
        // Off the follow state, the camera aims Distance ahead of NextPosCam along its view.
        Vector3 PosVisee = NextPosCam;
        if (CamState == CamPattern.Follow)
        { }
        else
            PosVisee += transform.forward * CurrentCam.Distance;

        // Lerp with Smoothing*deltaTime moves a fixed share of the gap each frame, e.g. 5*0.016 is
        // about 8%.
        transform.position = Vector3.Lerp(transform.position, PosVisee, CurrentCam.Smoothing * Time.deltaTime);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        CurrentCam.OnRenderImage();
        Graphics.Blit(source, destination);
    }

    /// <summary>
    /// Methode que prend la target de la camera
    /// </summary>

    public Transform GetTarget()
    {
        return CurrentCam.GetTarget();
    }

    /// <summary>
    /// Methode qui set la target de la camera
    /// </summary>
    /// <param name="_Target">La nouvelle target</param>
    public void SetTarget(Transform _Target)
    {
        CurrentCam.SetTarget(_Target);
    }

    public void SetState(CamPattern _NewState)
    {
        switch (_NewState)
        {
            case CamPattern.Follow:
                CurrentCam = new Following();
                break;
            case CamPattern.OnRail:
                CurrentCam = new RailMoverNew(RailSelected);
                break;
            default:
                CurrentCam = new Following();
                break;
        }
        // Records CamState, not _NewState, so calling with a different value gets rebuilt on the
        // next UpdateData.
        OldState = (int)CamState;
    }
}
