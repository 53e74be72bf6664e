// Camera (C1..C5) and HUD (H1): the launcher's level played solo, with the objects the level would hold
// for a job (rails, trigger zones, bars) set up here, and the player moved through the zones.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class CameraHudTests : IDisposable
{
    readonly Jeu m_jeu = new Jeu();
    readonly GameObject m_joueur;
    readonly CameraPattern m_cam;

    public CameraHudTests()
    {
        m_jeu.JouerSeul();
        m_joueur = Player_Network_Setup.PlayerLocal;
        m_cam = Camera.main.GetComponent<CameraPattern>();
    }

    public void Dispose() { m_jeu.Dispose(); }

    static void Proche(Vector3 attendu, Vector3 vu, float ecart = 0.05f)
    {
        Assert.True(Vector3.Distance(attendu, vu) < ecart, "attendu " + attendu + ", vu " + vu);
    }

    /// <summary>Puts the player at x z, its navigator with it, and runs frames.</summary>
    void Placer(float x, float z, int frames = 3)
    {
        m_joueur.transform.position = new Vector3(x, 0f, z);
        m_joueur.GetComponent<CaracObjet>().m_pCompoNavSimul.ResetPosition();
        EngineHost.RunFrames(frames);
    }

    static GameObject Objet(string nom, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(nom);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>A trigger zone at x z holding the script T.</summary>
    static T Zone<T>(float x, float z) where T : Component
    {
        GameObject go = Objet(typeof(T).Name, new Vector3(x, 0f, z));
        go.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>The player walks into the zone at x z and out of it, back to its start.</summary>
    void Traverser(float x, float z, int frames = 3)
    {
        Placer(x, z);
        Placer(100f, 100f, frames);
    }

    static T Rail<T>(string nom, params Vector3[] points) where T : Component
    {
        GameObject go = Objet(nom, Vector3.zero);
        foreach (Vector3 p in points) Objet("Point", p, go.transform);
        return go.AddComponent<T>();
    }

    [Fact]
    public void C1_TheCameraFollowsEasesShakesAndFadesWhatHidesThePlayer()
    {
        Placer(110f, 120f, 240);
        Proche(m_joueur.transform.position + m_cam.Offset, m_cam.transform.position);

        m_cam.Smoothing = 1f;
        EngineHost.RunFrames(120);
        Assert.InRange(m_cam.Smoothing, 1.5f, 4.9f);
        EngineHost.RunFrames(250);
        Assert.Equal(5f, m_cam.Smoothing);

        m_cam.Choc(1f);
        EngineHost.RunFrames(1);
        Assert.True(m_cam.Shaken);
        Assert.NotEqual(Vector3.zero, m_cam.ShakeOffset);
        EngineHost.RunFrames(300);
        Assert.False(m_cam.Shaken);
        Assert.Equal(Vector3.zero, m_cam.ShakeOffset);
        EngineHost.RunFrames(120);
        Proche(m_joueur.transform.position + m_cam.Offset, m_cam.transform.position);

        // A wall on the transparency layer between the camera and the player fades to 0.3, then comes back
        GameObject mur = Objet("Mur", (m_cam.transform.position + m_joueur.transform.position) / 2f);
        mur.layer = LayerMask.NameToLayer("TransparencibleObject");
        mur.tag = "HideObject";
        mur.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
        Material matiere = mur.AddComponent<MeshRenderer>().material;
        EngineHost.RunFrames(60);
        Assert.Equal("HiddenObject", mur.tag);
        Assert.Equal("Transparent/Diffuse", matiere.shader.name);
        Assert.Equal(0.3f, matiere.color.a, 2);
        mur.transform.position += Vector3.right * 20f;
        EngineHost.RunFrames(60);
        Assert.Equal("HideObject", mur.tag);
        Assert.Equal(1f, matiere.color.a, 1);
    }
}
