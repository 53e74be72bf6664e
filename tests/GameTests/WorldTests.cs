// The level's world scripts (W1..W7), run in the launcher's level with the objects the level would
// hold for them (a boss, a portal, a tower, a lever...), the player walked through their triggers.
using System;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WorldTests : IDisposable
{
    readonly Jeu m_jeu = new Jeu();

    public void Dispose() { m_jeu.Dispose(); }

    static GameObject Objet(string nom, Vector3 pos, params Type[] composants)
    {
        GameObject go = new GameObject(nom, composants);
        go.transform.position = pos;
        return go;
    }

    static BoxCollider Zone(GameObject go, Vector3 taille)
    {
        BoxCollider zone = go.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = taille;
        return zone;
    }

    /// <summary>Walks the local player to a point in n frames, one step a frame.</summary>
    static void Marcher(Vector3 arrivee, int n = 20)
    {
        Transform joueur = Player_Network_Setup.PlayerLocal.transform;
        Vector3 depart = joueur.position;
        for (int i = 1; i <= n; i++)
        {
            joueur.position = Vector3.Lerp(depart, arrivee, (float)i / n);
            EngineHost.RunFrames(1);
        }
    }

    static bool Attendre(Func<bool> condition, int max)
    {
        for (int i = 0; i < max && !condition(); i++) EngineHost.RunFrames(1);
        return condition();
    }

    [Fact]
    public void W1_TheFourBossDeathsFlyTheCameraToThePortalThenTheCredits()
    {
        m_jeu.JouerSeul();
        Transform portail = Objet("GEO_PORTe_cathédrale", new Vector3(100f, 0f, 180f)).transform;
        var boss = new CaracObjet[4];
        for (int i = 0; i < 4; i++)
            boss[i] = Objet("Boss", new Vector3(120f + 5 * i, 0f, 120f), typeof(RPGDefaultStats), typeof(CaracObjet), typeof(CompteurBoss)).GetComponent<CaracObjet>();
        EngineHost.RunFrames(2);
        for (int i = 0; i < 3; i++) boss[i].Kill();
        EngineHost.RunFrames(10);
        Assert.Equal(1, LancementFin.Compteur);
        Assert.Null(Camera.main.GetComponent<EndLevel>());

        boss[3].Kill();
        EngineHost.RunFrames(2);
        Assert.NotNull(Camera.main.GetComponent<EndLevel>());
        CameraPattern camera = Camera.main.GetComponent<CameraPattern>();
        Assert.Same(portail, camera.Target);
        // Phase 1 holds the camera high above and 80 behind the portal, phase 2 flies it to it
        Assert.True(Attendre(() => camera.Offset.z == 0f, 1200));
        Assert.True(portail.position.z - camera.transform.position.z >= 79.9f);
        Assert.True(camera.transform.position.y > 59f);
        Vector3 vue = Vector3.zero;
        Assert.True(Attendre(() => { if (camera) vue = camera.transform.position; return Application.loadedLevel == 3; }, 1500));
        Assert.True(vue.z >= 179.75f);
    }

    [Fact]
    public void W1_ThePlayerEnteringTheCreditsTriggerLoadsThem()
    {
        m_jeu.JouerSeul();
        GameObject zone = Objet("Credits", new Vector3(110f, 0f, 100f), typeof(triggerCredit));
        Zone(zone, new Vector3(2f, 4f, 4f));
        Rigidbody corps = Objet("Caillou", new Vector3(110f, 3f, 100f), typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Rigidbody>();
        corps.isKinematic = true;
        EngineHost.RunFrames(5);
        Assert.Equal(2, Application.loadedLevel);

        Marcher(new Vector3(110f, 0f, 100f));
        EngineHost.RunFrames(1);
        Assert.Equal(3, Application.loadedLevel);
    }
}
