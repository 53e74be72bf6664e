/*
 * Fades scenery that stands between this camera and the player, and restores it once the view is
 * clear. LateUpdate casts a ray from the camera toward the player, shifted by the CameraPattern
 * target offset, and remembers the renderer it hits. It also moves the shared alpha OpacChrono
 * down or up by one per second. OnRenderImage applies that alpha to the hit object, or, when
 * nothing blocks, to every object tagged HiddenObject until alpha is back to full.
 */
using UnityEngine;

public class HideObject : MonoBehaviour
{
    /// <summary>
    /// Largest share of opacity that is removed; the default 0.7 leaves a blocking object at alpha
    /// 0.3.
    /// </summary>
    public float TransparencyMax = 0.7f;
    public Vector3 TargetOffset = new Vector3(0.0f, 0.0f, 0.0f);

    private Transform Target;
    private bool IsInitialized;
    private bool NeedTransparency;
    Renderer RendHide;
    int TargetLayer;

    public  Vector3 pos;
    /// <summary>
    /// Current alpha shared by both render paths, kept between 1 - TransparencyMax and 1, give or
    /// take one frame's step.
    /// </summary>
    float OpacChrono = 1.0f;
    // Use this for initialization
    void Awake()
    {
        IsInitialized = false;
        NeedTransparency = false;
        TargetLayer = LayerMask.GetMask("TransparencibleObject");
        OpacChrono = 1.0f;
    }

    // Initialisation du script
    void Initialize()
    {
        // Cached only once, on the first LateUpdate, so an object tagged Player must exist by
        // then.
        Target = GameObject.FindGameObjectWithTag("Player").transform;
        IsInitialized = true;
    }

    void ShowObject()
    {
        GameObject[] Hide = GameObject.FindGameObjectsWithTag("HiddenObject");
        for (int i = 0, imax = Hide.Length; i < imax; ++i)
        {
            Renderer HideRenderer = Hide[i].GetComponent<Renderer>();
            // Once alpha is full again, the other shader is restored and the tag changes, so the
            // object drops out of this search.
            if (OpacChrono >= 1)
            {
                HideRenderer.material.shader = Shader.Find("Custom/TerrainMeshBlend/standard");
                HideRenderer.gameObject.tag = "HideObject";
            }
            else
            {
                Color col = HideRenderer.material.color;
                col.a = OpacChrono;
                HideRenderer.material.color = col;
            }
        }
    }
    void LateUpdate()
    {
        if (!IsInitialized)
        {
            Initialize();
        }
        pos = Target.position;
        Vector3 CamOffset = Camera.main.GetComponent<CameraPattern>().TargetOffset;
        Vector3 relativePos = (Target.position - transform.position);
        Vector3 TargetPos = relativePos + CamOffset;
        Ray ray = new Ray(transform.position, TargetPos);

        Debug.DrawRay(transform.position, TargetPos, Color.red);

        RaycastHit hit;
        if (Physics.Raycast(ray, out  hit, TargetPos.magnitude, TargetLayer))
        {
            RendHide = hit.transform.GetComponent<Renderer>();
            NeedTransparency = true;
            // At the default settings, fading from 1 down to the floor of 0.3 takes about 0.7
            // seconds.
            if ((OpacChrono <= 1 - TransparencyMax))
            {
                OpacChrono = (1 - TransparencyMax);
            }
            else
            {
                OpacChrono -= Time.deltaTime;
            }
        }
        else
        {
            NeedTransparency = false;
            if (OpacChrono > 1)
            {
                OpacChrono = 1;
            }
            else
            {
                OpacChrono += Time.deltaTime;
            }
        }
    }

    void CreateMaterials()
    {

    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (NeedTransparency)
        {

            if (RendHide)
            {
                RendHide.material.shader = Shader.Find("Transparent/Diffuse");
                Color col = RendHide.material.color;
                col.a = OpacChrono;
                RendHide.material.color = col;
                RendHide.gameObject.tag = "HiddenObject";
            }

        }
        else
        {
            ShowObject();
        }
        // The camera's image goes on unchanged
        Graphics.Blit(source, destination);
    }
}
