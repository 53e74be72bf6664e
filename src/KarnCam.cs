/*
 * Serves as the base camera pattern driven by CameraManager. Each Update first calls the
 * overridable UpdatePos, which subclasses use to write NextPosCam. It then runs a raycast from the
 * main camera toward the shared Target to fade an occluding object. The fade level OpacChrono is
 * updated per frame. OnRenderImage applies it to the hit renderer, or restores objects already
 * faded once nothing blocks the view.
 */
using UnityEngine;

public class KarnCam
{
    /// <summary>
    /// This holds the main camera's transform, captured at construction. Its position is read for
    /// the raycast, but KarnCam does not move it here.
    /// </summary>
    protected Transform m_transform;

    // Shared by every pattern, so a new pattern starts with the manager's target
    protected static Transform Target;
    public float Distance = 0f;

    protected bool smoothMove;
    public float Smoothing;
    protected Vector3 Offset;

    protected Vector3 TargetOffset = Vector3.zero;
    public Vector3 NextPosCam;

    #region TRANSPARECE VARIABLES

    private float OpacChrono;
    private int TargetLayer;

    [Range(0.0f, 1.0f)] public float TransparencyMax = 0.7f;
    private bool NeedTransparency;
    private bool IsTransparent;
    private Renderer RendHide;
    #endregion
    public KarnCam()
    {
        // This requires a main camera to exist when any pattern is constructed.
        m_transform = Camera.main.transform;

        smoothMove = true;
        Smoothing = 5f;
        Offset = new Vector3(0f, 0f, 0f);
        TargetOffset = new Vector3(0f, 0f, 0f);
        TargetLayer = LayerMask.GetMask("TransparencibleObject");
    }

    public virtual void UpdatePos()
    {

    }

    public void Update()
    {

        // Position comes before transparency, matching the order in which CameraManager reads
        // NextPosCam after Update.
        UpdatePos();
        UpdateTransparency();
    }

    public Transform GetTarget()
    {
        return Target;
    }

    public void SetTarget(Transform _Target)
    {
        Target = _Target;
    }
    void UpdateTransparency()
    {
        // The aim offset comes from the CameraPattern on the main camera, not from this object's
        // TargetOffset field.
        Vector3 LocalOffset = Camera.main.GetComponent<CameraPattern>().TargetOffset;
        Vector3 tmpDist = Target.position - m_transform.position;

        var t_finaldir = tmpDist + LocalOffset;
        // The ray runs from the camera toward the target plus offset. Its length is that vector's
        // magnitude, so only objects between the camera and the aim point are hit.
        Ray tRay = new Ray(m_transform.position, t_finaldir);

        if (Debug.isDebugBuild)
        {
            Debug.DrawRay(m_transform.position, t_finaldir, Color.red);

            if (TransparencyMax > 1) TransparencyMax = 1;
            if (TransparencyMax < 0) TransparencyMax = 0;
        }

        RaycastHit hit;

        if (Physics.Raycast(tRay, out hit, t_finaldir.magnitude, TargetLayer))
        {
            RendHide = hit.transform.GetComponent<Renderer>();
            NeedTransparency = true;
            // While blocked, opacity drops by deltaTime per frame, down to a floor of 1 -
            // TransparencyMax. With 0.7 the floor is 0.3, reached about 0.7 s after starting from
            // 1.
            if (OpacChrono <= (1 - TransparencyMax))
                    OpacChrono = (1 - TransparencyMax);
            else
                OpacChrono -= Time.deltaTime;
        }
        else
        {
            NeedTransparency = false;

            // Once clear, opacity climbs by deltaTime per frame. It can pass 1 for a frame before
            // the next frame clamps it.
            if (OpacChrono > 1)
                OpacChrono = 1;
            else
                OpacChrono += Time.deltaTime;
        }
    }

    /// <summary>
    /// Walks every object tagged HiddenObject. A fully opaque fade swaps its shader and retags it.
    /// Otherwise the object gets the current alpha.
    /// </summary>
    void ShowObject()
    {
        GameObject[] HideObj = GameObject.FindGameObjectsWithTag("HiddenObject");

        int lenght = HideObj.Length;
        for (int i = 0; i < lenght; i++)
        {
            Renderer renderer = HideObj[i].GetComponent<Renderer>();
            if (OpacChrono >= 1)
            {
                renderer.material.shader = Shader.Find("Custom/TerrainMeshBlend/standard");
                HideObj[i].tag = "HideObject";
                IsTransparent = false;
            }
            else
            {
                Color tmpColor = renderer.material.color;
                tmpColor.a = OpacChrono;
                renderer.material.color = tmpColor;
            }
        }

    }

    /// <summary>
    /// Called from CameraManager.OnRenderImage on each rendered frame, so material changes follow
    /// the last UpdateTransparency result.
    /// </summary>
    public void OnRenderImage()
    {
        if (NeedTransparency)
        {
            if (RendHide)
            {
                RendHide.material.shader = Shader.Find("Transparent/Diffuse");
                Color HideColor = RendHide.material.color;
                HideColor.a = OpacChrono;
                RendHide.material.color = HideColor;
                RendHide.gameObject.tag = "HiddenObject";
                IsTransparent = true;
            }
        }
        else
        {
            if (IsTransparent)
                ShowObject();
        }
    }
}
