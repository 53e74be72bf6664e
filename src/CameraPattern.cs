/*
 * Moves and turns the camera it sits on. LateUpdate first lets UpdateData rebuild or adjust the
 * active ICameraState. That state then writes NextPosCam. ComputePos eases the transform toward
 * NextPosCam while looking at Target plus TargetOffset. Finally, if a shake is active, a random
 * offset is added. The state objects read and write this component's public fields (Offset,
 * TargetOffset, NextPosCam, Smoothing), so the order inside LateUpdate decides which values a
 * frame uses.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;

public class CameraPattern : NetworkBehaviour
{
    public enum CamPattern
    {
        Follow,
        OnRail
    };
    public CamPattern CamState;
    public Rail[] rails;
    public Rail RailSelected;

    public ICameraState CurrentState;
    public Transform Target;
    public float Distance;

    #region MOVE VARIABLES
    private int OldState;
    public bool smoothMove;
    public float Smoothing;

    [HideInInspector]
    public float ChronoSmoothing = 0;
    private float OldSmoothing;

    public Vector3 Offset;
    public Vector3 TargetOffset;
    public Vector3 ShakeOffset;
    [HideInInspector] public Vector3 NextPosCam;
    [HideInInspector] public bool OnTransition = false;
    #endregion

    #region LERP VARIABLES
    public float LerpModulator;
    #endregion

    #region RANDOM SHAKE VARIABLES
    [Range(0.0f, 50.0f)]
    public float ShakeStrength;
    public float chronoShake = 2.0f;
    public bool Shaken = false;
    #endregion

    #region TRANSPARECE VARIABLES

    private float OpacChrono;
    private int TargetLayer;

    [Range(0.0f, 1.0f)]
    public float TransparencyMax=0.7f;
    private bool NeedTransparency;
    private bool IsTransparent;
    private Renderer RendHide;

    #endregion

    // Use this for initialization
    void Awake()
    {
        CurrentState = null;
        smoothMove = true;
        // No CamPattern value equals -1, so the first UpdateData always calls SetState and builds
        // a state.
        OldState = -1;
        OnTransition = false;
        // OldSmoothing is captured only here, so any later write to Smoothing is treated as
        // temporary and eased back by UpdateData.
        OldSmoothing = Smoothing;
        ChronoSmoothing = 0.0f;

        Shaken = false;
        // This overrides the field initializer of 2, so no shake runs until Choc is called.
        chronoShake = 0.0f;
        ShakeOffset = Vector3.zero;
        LerpModulator = 1.0f;

        NeedTransparency = false;
        IsTransparent = false;
        TargetLayer = LayerMask.GetMask("TransparencibleObject");
        OpacChrono = 1.0f;
    }

    void LateUpdate()
    {
        UpdateData();
        // While OnTransition is true the state is not updated, so the camera keeps easing toward
        // the last NextPosCam.
        if (CurrentState != null && !OnTransition)
        {
            CurrentState.Update();
        }


        ComputePos();

        if (Shaken)
        {
            Shake();
            chronoShake += Time.deltaTime;
            // The fade factor grows with elapsed time, e.g. at 1 s it is 0.01 and at 5 s it is
            // 0.05, so strength decays faster as the shake goes on.
            ShakeStrength = Mathf.Lerp(ShakeStrength, 0.0f, chronoShake * 0.01f);
            Shaken = chronoShake <= 5.0f;

            // The offset is added after ComputePos and to the transform itself, so the next
            // frame's Lerp starts from the shaken position.
            transform.position +=ShakeOffset;
            if (!Shaken)
                ShakeOffset = Vector3.zero;
        }
    }

    /// <summary>
    /// Methode that Compute camera pos and rotation.
    /// </summary>
    void ComputePos()
    {
        // Without a target the camera keeps its rotation.
        Quaternion TargetRotation = Target ? Quaternion.LookRotation((Target.transform.position + TargetOffset) - transform.position) : transform.rotation;

        // The interpolation factor is Smoothing times LerpModulator times deltaTime. With
        // Smoothing 5, modulator 1 and 0.02 s, it is 0.1, so each frame the camera covers a tenth
        // of the remaining gap. Any product of 1 or more snaps straight to the target.
        transform.position = Vector3.Lerp(transform.position, NextPosCam, Smoothing * LerpModulator * Time.deltaTime);
        transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, Smoothing * LerpModulator * Time.deltaTime);

    }

    /// <summary>
    /// Methode that compute every values of the Camera.
    /// </summary>
    void UpdateData()
    {
        if (OldState != (int)CamState)
        {
            SetState(CamState);
        }

        //Change le rail quand la selection change
        if (CamState.Equals(CamPattern.OnRail))
        {
            // The cast relies on SetState above having built a RailMover whenever CamState is
            // OnRail.
            Rail rail = ((RailMover)CurrentState).GetRail();
            if (rail != RailSelected)
            {
                ((RailMover)CurrentState).SetRail(RailSelected);
                // Dropping Smoothing to 1 makes the camera glide slowly onto the new rail. The
                // block below then brings it back to OldSmoothing.
                Smoothing = 1;
            }
        }


        //Retour progressif au lissage d'origine
        if (OldSmoothing != Smoothing)
        {
            float TimeTransition = 3.0f;
            // The snap happens once ChronoSmoothing reaches 6 s (half of it reaching 3). Until
            // then each frame lerps with a factor of ChronoSmoothing * 0.05 / 3, for example 0.05
            // at 3 s.
            if (ChronoSmoothing * 0.5f >= TimeTransition)
            {
                ChronoSmoothing = 0.0f;
                Smoothing = OldSmoothing;
            }
            ChronoSmoothing += Time.deltaTime;
            Smoothing = Mathf.Lerp(Smoothing, OldSmoothing, ChronoSmoothing * 0.05f / TimeTransition);
        }
    }

    public Transform GetTarget()
    {
        return Target;
    }

    public void SetTarget(Transform _Target)
    {
        Target = _Target;
    }

    public void SetState(CamPattern _NewState)
    {
        switch (_NewState)
        {
            case CamPattern.Follow:
                CurrentState = new CameraFollowPlayer(this);
                break;
            case CamPattern.OnRail:
                CurrentState = new RailMover(this, RailSelected);
                break;
            default:
                CurrentState = new CameraFollowPlayer(this);
                break;
        }
        // OldState is taken from CamState, not from the argument, so it matches what UpdateData
        // compares against.
        OldState = (int)CamState;
    }
    /// <summary>
    /// Starts a shake: sets the strength, restarts the timer and picks the first offset at once, so
    /// the very next LateUpdate already shakes.
    /// </summary>
    public void Choc(float _StrengthValue)
    {
        ShakeStrength = _StrengthValue;
        Shaken = true;
        chronoShake = 0;

        // Each axis is uniform in the range from -ShakeStrength to ShakeStrength, e.g. Choc(2)
        // moves up to 2 units per axis.
        ShakeOffset.x = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
        ShakeOffset.y = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
        ShakeOffset.z = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
    }

    void Shake()
    {
        ShakeOffset.x = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
        ShakeOffset.y = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
        ShakeOffset.z = UnityEngine.Random.Range(-ShakeStrength, ShakeStrength);
    }
}
