/*
 * Rail-following camera built on fields inherited from KarnCam. UpdatePos projects the target onto
 * a RailNew, either as the smoothing goal NextPosCam or as the immediate position, adds Offset
 * (which starts at zero), and turns to face the target plus TargetOffset.
 */
using UnityEngine;

public class RailMoverNew : KarnCam
{
    RailNew rail;
    public RailMoverNew(RailNew _rail)
    {
        rail = _rail;
        Offset = Vector3.zero;
    }

    public override void UpdatePos()
    {
        if (smoothMove)
        {
            NextPosCam = rail.ProjectPositionOnRail(Target.position);
        }
        else
        {
            m_transform.position = rail.ProjectPositionOnRail(Target.position);
        }
        m_transform.position += Offset;
        m_transform.LookAt(Target.position + TargetOffset);
    }

    public void SetRail(RailNew _rail)
    {
        rail = _rail;
    }

    public RailNew GetRail()
    {
        return rail;
    }
}
