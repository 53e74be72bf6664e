/*
 * Acts as the follow state for CameraPattern. Each Update sets the owner's NextPosCam to the
 * target position plus Offset, and CameraPattern then smooths toward that point. UpdateData
 * re-aims the owner's transform only when TargetOffset has changed since the last check.
 */
using UnityEngine;

public class CameraFollowPlayer : ICameraState
{
    private CameraPattern Cam;

    private Vector3 LocalOffset;
    private Vector3 OldTargetOffset;

    public CameraFollowPlayer(CameraPattern _cam)
    {
        Cam = _cam;

        OldTargetOffset = Cam.TargetOffset;
    }
    public override void Update()
    {

        if (Cam != null && Cam.Target != null)
        {
            Cam.NextPosCam = Cam.Target.position + Cam.Offset;
        }
    }

    void UpdateData()
    {
        if (OldTargetOffset != Cam.TargetOffset)
        {
            OldTargetOffset = Cam.TargetOffset;
            Cam.transform.LookAt(Cam.Target.position + Cam.TargetOffset);
        }
    }
}
