/*
 * Rail of the CameraManager cameras (RailMoverNew): a polyline through the positions of this
 * object's children, in child order, onto which the camera's target is projected.
 */
using UnityEngine;

public class RailNew : MonoBehaviour
{
    /// <summary>
    /// Closest point of the rail to _Position: the nearest of the points each segment gives,
    /// clamped to the segment, the first on a tie.
    /// </summary>
    public Vector3 ProjectPositionOnRail(Vector3 _Position)
    {
        Vector3 Best = transform.GetChild(0).position;
        float fBestDistance = float.MaxValue;

        for (int i = 0; i < transform.childCount - 1; i++)
        {
            Vector3 Start = transform.GetChild(i).position;
            Vector3 Segment = transform.GetChild(i + 1).position - Start;
            float fRatio = Mathf.Clamp01(Vector3.Dot(_Position - Start, Segment) / Segment.sqrMagnitude);
            Vector3 Point = Start + Segment * fRatio;
            float fDistance = (_Position - Point).sqrMagnitude;
            if (fDistance < fBestDistance)
            {
                fBestDistance = fDistance;
                Best = Point;
            }
        }
        return Best;
    }
}
