/*
 * Camera rail: a polyline through the positions of this object's children, in child order. The
 * camera states project their target onto it. A projection that falls before the first point sets
 * IsOnBegin, one past the last point sets IsOnEnd; the scripts that react to an end (RailMover,
 * BeginRail, EndRail, PointRail, RailTransition) clear the flags themselves. PreviousRail and
 * NextRail are the rails the camera moves to at either end.
 */
using UnityEngine;

public class Rail : MonoBehaviour
{
    public Rail PreviousRail;
    public Rail NextRail;

    [HideInInspector]
    public bool IsOnBegin;
    [HideInInspector]
    public bool IsOnEnd;

    /// <summary>
    /// Closest point of the rail to _Position. Each segment gives the point of its line nearest to
    /// _Position, clamped to the segment; the nearest of those wins, the first on a tie.
    /// </summary>
    public Vector3 ProjectPositionOnRail(Vector3 _Position)
    {
        int iLastSegment = transform.childCount - 2;
        Vector3 Best = transform.GetChild(0).position;
        float fBestDistance = float.MaxValue;
        int iBestSegment = 0;
        float fBestRatio = 0f;

        for (int i = 0; i <= iLastSegment; i++)
        {
            Vector3 Start = transform.GetChild(i).position;
            Vector3 Segment = transform.GetChild(i + 1).position - Start;
            // Position of the projection along the segment: 0 on its start, 1 on its end.
            float fRatio = Vector3.Dot(_Position - Start, Segment) / Segment.sqrMagnitude;
            Vector3 Point = Start + Segment * Mathf.Clamp01(fRatio);
            float fDistance = (_Position - Point).sqrMagnitude;
            if (fDistance < fBestDistance)
            {
                fBestDistance = fDistance;
                Best = Point;
                iBestSegment = i;
                fBestRatio = fRatio;
            }
        }

        // Strictly outside, so a target standing on the joint of two rails that follow each other
        // is on neither end.
        IsOnBegin = iBestSegment == 0 && fBestRatio < 0f;
        IsOnEnd = iBestSegment == iLastSegment && fBestRatio > 1f;
        return Best;
    }
}
