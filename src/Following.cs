using UnityEngine;

/// <summary>
/// C'est la camera qui suit le joueur
/// </summary>
public class Following : KarnCam
{

    public Following()
    {
        smoothMove = true;
        Smoothing = 5f;
        // Keeps the scene's starting camera-to-target gap as the follow offset; needs Target
        // already set.
        Offset = m_transform.position - Target.position;
        m_transform.LookAt(Target.position + TargetOffset);
    }
    public override void UpdatePos()
    {
        NextPosCam = Target.position + Offset;
    }
}
