/*
 * Camera state that keeps a CameraPattern on a Rail. Each Update projects the target onto the
 * rail, either as the smoothing goal or directly, then adds the camera offset, and hands the
 * camera to the neighbouring rail at either end.
 */
using UnityEngine;

public class RailMover : ICameraState
{
    CameraPattern Cam;
    Rail rail;
    public RailMover(CameraPattern _cam, Rail _rail)
    {
        Cam = _cam;
        rail = _rail;
        Cam.Offset = Vector3.zero;
    }

    public override void Update()
    {
        if (Cam.smoothMove)
        {
            if (Cam != null && rail && Cam.Target)
                Cam.NextPosCam = rail.ProjectPositionOnRail(Cam.Target.position);
        }
        else
        {
            if (Cam != null && rail && Cam.Target)
                Cam.transform.position = rail.ProjectPositionOnRail(Cam.Target.position);
        }
        Cam.transform.position += Cam.Offset;
        if (rail)
        {
            if (rail.IsOnBegin && rail.PreviousRail)
                Cam.RailSelected = rail.PreviousRail;
            else if (rail.IsOnEnd && rail.NextRail)
                Cam.RailSelected = rail.NextRail;
        }
    }

    /// <summary>
    /// Clears the old rail's end flags before switching, so a later check of that rail starts from
    /// false.
    /// </summary>
    public void SetRail(Rail _rail)
    {
        rail.IsOnEnd = false;
        rail.IsOnBegin = false;
        rail = _rail;
    }

    public Rail GetRail()
    {
        return rail;
    }
}
