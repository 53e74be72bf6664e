// Camera (C1..C5) and HUD (H1): the launcher's level played solo, with the objects the level would hold
// for a job (rails, trigger zones, bars) set up here, and the player moved through the zones.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a fresh instance, so the constructor starts a new solo game and Dispose ends it;
/// tests in the "Engine" collection are not run in parallel with one another.
/// </summary>
[Collection("Engine")]
public class CameraHudTests : IDisposable
{
    readonly Jeu m_jeu = new Jeu();
    /// <summary>
    /// Not readonly because C3 starts a second game and must read the new local player.
    /// </summary>
    GameObject m_joueur;
    readonly CameraPattern m_cam;

    public CameraHudTests()
    {
        // The local player and the main camera's CameraPattern are read only after JouerSeul has
        // started the game.
        m_jeu.JouerSeul();
        m_joueur = Player_Network_Setup.PlayerLocal;
        m_cam = Camera.main.GetComponent<CameraPattern>();
    }

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>
    /// Passes when the two points are strictly closer than ecart (0.05 by default); the failure
    /// message shows both.
    /// </summary>
    static void Proche(Vector3 attendu, Vector3 vu, float ecart = 0.05f)
    {
        Assert.True(Vector3.Distance(attendu, vu) < ecart, "attendu " + attendu + ", vu " + vu);
    }

    /// <summary>
    /// Two rotations are compared by where they send the forward and up axes, with a 0.002
    /// tolerance. Two non-parallel axes fix a rotation, and this avoids treating q and -q as
    /// different.
    /// </summary>
    static void Meme(Quaternion attendu, Quaternion vu)
    {
        Proche(attendu * Vector3.forward, vu * Vector3.forward, 0.002f);
        Proche(attendu * Vector3.up, vu * Vector3.up, 0.002f);
    }

    /// <summary>Holds a key for n frames.</summary>
    static void Tenir(KeyCode touche, int n)
    {
        // The key is pressed, n frames run, then it is released, so it counts as held for those n
        // frames.
        Input.Press(touche);
        EngineHost.RunFrames(n);
        Input.Release(touche);
    }

    /// <summary>Puts the player at x z, its navigator with it, and runs frames.</summary>
    void Placer(float x, float z, int frames = 3)
    {
        // Height is always set to 0. The navigator is reset to the new spot before the frames run,
        // as the summary above says.
        m_joueur.transform.position = new Vector3(x, 0f, z);
        m_joueur.GetComponent<CaracObjet>().m_pCompoNavSimul.ResetPosition();
        EngineHost.RunFrames(frames);
    }

    /// <summary>
    /// SetParent runs with worldPositionStays false and before the position is set. The position is
    /// then set in world space, so the object ends at the given point whatever the parent.
    /// </summary>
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
        // The box is 4 units on each side, so a zone spans ±2 units around x z. The zones below
        // are 10 apart, so they never overlap.
        GameObject go = Objet(typeof(T).Name, new Vector3(x, 0f, z));
        go.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        go.GetComponent<BoxCollider>().isTrigger = true;
        // The script is added after the trigger box exists on the object.
        return go.AddComponent<T>();
    }

    /// <summary>The player walks into the zone at x z and out of it, back to its start.</summary>
    void Traverser(float x, float z, int frames = 3)
    {
        // (100, 100) lies at least 10 units from every zone these tests place, so the second move
        // always leaves the zone. Only that exit is followed by the extra frames.
        Placer(x, z);
        Placer(100f, 100f, frames);
    }

    static T Rail<T>(string nom, params Vector3[] points) where T : Component
    {
        // The points become children in argument order and are created before T is added.
        GameObject go = Objet(nom, Vector3.zero);
        foreach (Vector3 p in points) Objet("Point", p, go.transform);
        return go.AddComponent<T>();
    }

    [Fact]
    public void C1_TheCameraFollowsEasesShakesAndFadesWhatHidesThePlayer()
    {
        // After 240 frames the camera is expected to sit at the player's position plus Offset,
        // within 0.05.
        Placer(110f, 120f, 240);
        Proche(m_joueur.transform.position + m_cam.Offset, m_cam.transform.position);

        // Smoothing is forced low and is expected to ease back: between 1.5 and 4.9 after 120
        // frames, exactly 5 after 250 more.
        m_cam.Smoothing = 1f;
        EngineHost.RunFrames(120);
        Assert.InRange(m_cam.Smoothing, 1.5f, 4.9f);
        EngineHost.RunFrames(250);
        Assert.Equal(5f, m_cam.Smoothing);

        // A shock of strength 1 shakes the camera at once. Within 300 frames the shake ends and
        // its offset is zero again.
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
        // The layer and the "HideObject" tag are what mark the wall as one that can fade.
        mur.layer = LayerMask.NameToLayer("TransparencibleObject");
        mur.tag = "HideObject";
        mur.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
        // Reading material gives the renderer its own copy. Later reads on the same renderer
        // return that same object, so matiere sees any change made through renderer.material.
        Material matiere = mur.AddComponent<MeshRenderer>().material;
        EngineHost.RunFrames(60);
        // While faded the tag becomes "HiddenObject" and alpha is 0.3 to two decimals.
        Assert.Equal("HiddenObject", mur.tag);
        Assert.Equal("Transparent/Diffuse", matiere.shader.name);
        Assert.Equal(0.3f, matiere.color.a, 2);
        // A 3-unit box moved 20 units right leaves the line between camera and player. Tag and
        // alpha (to one decimal) are expected back.
        mur.transform.position += Vector3.right * 20f;
        EngineHost.RunFrames(60);
        Assert.Equal("HideObject", mur.tag);
        Assert.Equal(1f, matiere.color.a, 1);
    }

    [Fact]
    public void C2_EachTriggerMovesTheCameraBetweenPatternsOffsetsAndRails()
    {
        // A and B run along x 80..120 at z 95 and z 105. C runs along x 50..90 at z 95.
        Rail railA = Rail<Rail>("RailA", new Vector3(80f, 5f, 95f), new Vector3(120f, 5f, 95f));
        Rail railB = Rail<Rail>("RailB", new Vector3(80f, 5f, 105f), new Vector3(120f, 5f, 105f));
        Rail railC = Rail<Rail>("RailC", new Vector3(50f, 5f, 95f), new Vector3(90f, 5f, 95f));

        NewOffset offset = Zone<NewOffset>(60f, 60f);
        offset.New_Offset = new Vector3(0f, 8f, -6f);
        offset.New_Smoothing = 3f;
        Traverser(60f, 60f);
        Assert.Equal(offset.New_Offset, m_cam.Offset);
        // Smoothing is checked within 3..3.1, since only three frames follow the exit.
        Assert.InRange(m_cam.Smoothing, 3f, 3.1f);

        NewTargetOffset cible = Zone<NewTargetOffset>(70f, 60f);
        cible.New_TargetOffset = Vector3.up;
        Traverser(70f, 60f);
        Assert.Equal(Vector3.up, m_cam.TargetOffset);

        StatePoint etat = Zone<StatePoint>(80f, 60f);
        etat.NextPattern = CameraPattern.CamPattern.OnRail;
        etat.RailName = "RailA";
        Traverser(80f, 60f);
        Assert.IsType<RailMover>(m_cam.CurrentState);
        Assert.Same(railA, m_cam.RailSelected);
        // After the crossing the player stands at x 100 z 100. The nearest point of rail A, which
        // lies at z 95 along x 80..120, is (100, 5, 95).
        Proche(new Vector3(100f, 5f, 95f), m_cam.NextPosCam);

        Zone<SwapRailPoint>(60f, 70f).NextRail = railB;
        Traverser(60f, 70f);
        // Same reading on rail B, one rail over at z 105.
        Proche(new Vector3(100f, 5f, 105f), m_cam.NextPosCam);

        SwapBetween2Rails deux = Zone<SwapBetween2Rails>(70f, 70f);
        deux.Rail1 = railA;
        deux.Rail2 = railB;
        // Each crossing is expected to swap rails: coming from B the first gives A, the second B
        // again.
        Traverser(70f, 70f);
        Assert.Same(railA, m_cam.RailSelected);
        Traverser(70f, 70f);
        Assert.Same(railB, m_cam.RailSelected);

        // Another lerping point, which nobody leaves, keeps out of the transition
        SwapPointLerping autre = Zone<SwapPointLerping>(90f, 60f);
        autre.NextPattern = CameraPattern.CamPattern.OnRail;
        autre.TransitionDuration = 0.5f;
        SwapPointLerping lerp = Zone<SwapPointLerping>(80f, 70f);
        lerp.NextPattern = CameraPattern.CamPattern.Follow;
        lerp.TransitionDuration = 0.5f;
        // The transition is under way right after the exit and over within 40 frames, with the
        // camera back to following.
        Traverser(80f, 70f);
        Assert.True(m_cam.OnTransition);
        EngineHost.RunFrames(40);
        Assert.False(m_cam.OnTransition);
        Assert.IsType<CameraFollowPlayer>(m_cam.CurrentState);

        SwapPointCam swap = Zone<SwapPointCam>(60f, 80f);
        swap.NextPattern = CameraPattern.CamPattern.OnRail;
        swap.NewRail = railB;
        Traverser(60f, 80f);
        Assert.IsType<RailMover>(m_cam.CurrentState);
        Assert.Same(railB, m_cam.RailSelected);

        // Entering puts the camera on the transition rail; past its end (at x 100) it follows again
        RailTransition transition = Zone<RailTransition>(70f, 80f);
        transition.TransitionRail = railC;
        // Placer, not Traverser, so the player stays inside the zone while the rail is checked.
        Placer(70f, 80f);
        Assert.Same(railC, m_cam.RailSelected);
        Assert.IsType<RailMover>(m_cam.CurrentState);
        Placer(100f, 100f);
        Assert.IsType<CameraFollowPlayer>(m_cam.CurrentState);

        // The single frame after the exit lets the shake be checked while it still runs. After 310
        // frames a second crossing is expected to leave the camera still.
        Zone<TriggerShakeCam>(80f, 80f).StrengthChoc = 1f;
        Traverser(80f, 80f, 1);
        Assert.True(m_cam.Shaken);
        EngineHost.RunFrames(310);
        Traverser(80f, 80f);
        Assert.False(m_cam.Shaken);

        EventGrandPont pont = Zone<EventGrandPont>(60f, 90f);
        pont.StrengthChoc = 1f;
        pont.Prefab = new GameObject("Effondrement");
        // The shake is delayed: not yet 25 frames after the exit, but there within 40 more. The
        // prefab's clone is then found by name.
        Traverser(60f, 90f, 25);
        Assert.False(m_cam.Shaken);
        EngineHost.RunFrames(40);
        Assert.True(m_cam.Shaken);
        Assert.NotNull(GameObject.Find("Effondrement(Clone)"));
        // The zone's component is expected to be gone after the event, checked with == null.
        Assert.True(pont == null);

        // A crate (no player set-up) goes through each zone and back out: no zone throws
        Zone<NewLayer>(90f, 90f);
        GameObject caisse = Objet("Caisse", new Vector3(50f, 0f, 50f));
        caisse.AddComponent<BoxCollider>();
        // A kinematic Rigidbody lets the crate set off the trigger zones without falling.
        caisse.AddComponent<Rigidbody>().isKinematic = true;
        // Console output is captured so that any logged exception text can be searched for. The
        // finally block puts the old writer back even if a frame throws.
        TextWriter console = Console.Out;
        var sortie = new StringWriter();
        Console.SetOut(sortie);
        try
        {
            foreach (Vector3 p in new[] { new Vector3(60f, 0f, 60f), new Vector3(70f, 0f, 60f), new Vector3(60f, 0f, 70f), new Vector3(70f, 0f, 70f),
                                          new Vector3(80f, 0f, 70f), new Vector3(70f, 0f, 80f), new Vector3(90f, 0f, 90f) })
            {
                caisse.transform.position = p;
                EngineHost.RunFrames(3);
                caisse.transform.position = new Vector3(50f, 0f, 50f);
                EngineHost.RunFrames(3);
            }
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception", sortie.ToString());
    }

    [Fact]
    public void C2_RailsHandTheCameraOnAtTheirEndsAndBackToFollow()
    {
        // Rail1 dips to z 90 between x 90 and 110 and ends where Rail2 starts. The links run both
        // ways, and BeginRail and EndRail mark the two outer ends.
        Rail rail1 = Rail<Rail>("Rail1", new Vector3(90f, 5f, 95f), new Vector3(100f, 5f, 90f), new Vector3(110f, 5f, 95f));
        Rail rail2 = Rail<Rail>("Rail2", new Vector3(110f, 5f, 95f), new Vector3(130f, 5f, 95f));
        rail1.NextRail = rail2;
        rail2.PreviousRail = rail1;
        rail1.gameObject.AddComponent<BeginRail>();
        rail2.gameObject.AddComponent<EndRail>();
        Rail rail3 = Rail<Rail>("Rail3", new Vector3(90f, 5f, 110f), new Vector3(110f, 5f, 110f));
        rail3.gameObject.AddComponent<PointRail>();

        m_cam.CamState = CameraPattern.CamPattern.OnRail;
        m_cam.RailSelected = rail1;
        Placer(105f, 95f);
        // The player at x 105 z 95 projects onto the segment (100, 90)–(110, 95) at t =
        // ((5·10)+(5·5))/125 = 0.6, giving (106, 5, 93).
        Proche(new Vector3(106f, 5f, 93f), m_cam.NextPosCam);
        Assert.False(rail1.IsOnBegin || rail1.IsOnEnd);
        // At x 110, the joint of the two rails, the camera is expected to stay on Rail1.
        Placer(110f, 95f);
        Assert.Same(rail1, m_cam.RailSelected);
        Placer(120f, 100f);
        Assert.Same(rail2, m_cam.RailSelected);
        Proche(new Vector3(120f, 5f, 95f), m_cam.NextPosCam);
        Placer(105f, 100f);
        Assert.Same(rail1, m_cam.RailSelected);
        // x 80 lies before Rail1's first point, and the camera is expected to leave the rails and
        // follow.
        Placer(80f, 100f);
        Assert.Null(m_cam.RailSelected);
        Assert.IsType<CameraFollowPlayer>(m_cam.CurrentState);

        m_cam.CamState = CameraPattern.CamPattern.OnRail;
        m_cam.RailSelected = rail2;
        // x 140 is past Rail2's last point, so the same handover back to following is expected at
        // that end.
        Placer(140f, 100f);
        Assert.Null(m_cam.RailSelected);
        Assert.IsType<CameraFollowPlayer>(m_cam.CurrentState);

        m_cam.CamState = CameraPattern.CamPattern.OnRail;
        m_cam.RailSelected = rail3;
        // On a rail marked with PointRail, going past its start is expected to set CamState to
        // Follow.
        Placer(80f, 100f);
        Assert.Equal(CameraPattern.CamPattern.Follow, m_cam.CamState);
    }

    /// <summary>A level whose main camera holds a CameraManager in place of its CameraPattern (kept, disabled).</summary>
    class NiveauAvecManager : MonoBehaviour
    {
        /// <summary>
        /// This object is kept through the load by DontDestroyOnLoad in C3. When the level loads,
        /// it swaps the main camera's pattern for a CameraManager.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            Camera.main.GetComponent<CameraPattern>().enabled = false;
            Camera.main.gameObject.AddComponent<CameraManager>();
        }
    }

    [Fact]
    public void C3_TheCameraManagerFollowsThenRidesItsRail()
    {
        // Retour au menu (la note, le merci), puis une partie dans ce niveau : le joueur s'y donne au manager
        UIHost.ClickButton("ButtonDisconnect");
        // Each click is followed by frames, so the next dialog is on screen before its Ok is
        // clicked.
        EngineHost.RunFrames(3);
        GUI.ClickButton("Ok");
        EngineHost.RunFrames(2);
        GUI.ClickButton("Ok");
        EngineHost.RunFrames(2);
        UnityEngine.Object.DontDestroyOnLoad(Objet("Niveau", Vector3.zero).AddComponent<NiveauAvecManager>().gameObject);
        m_jeu.JouerSeul();
        m_joueur = Player_Network_Setup.PlayerLocal;
        CameraManager manager = Camera.main.GetComponent<CameraManager>();
        // The rail runs along x 80..120 at height 10 and z 90. It is set before the first frame
        // runs under the manager.
        manager.RailSelected = Rail<RailNew>("RailNew", new Vector3(80f, 10f, 90f), new Vector3(120f, 10f, 90f));
        EngineHost.RunFrames(1);
        Assert.IsType<Following>(manager.CurrentCam);
        // The starting camera-to-player offset is kept, and it is expected to hold after the
        // player moves.
        Vector3 ecart = Camera.main.transform.position - m_joueur.transform.position;

        Placer(120f, 120f, 240);
        Proche(m_joueur.transform.position + ecart, Camera.main.transform.position, 0.1f);

        // A wall on the transparency layer between the camera and the player fades (HideObject off)
        Camera.main.GetComponent<HideObject>().enabled = false;
        GameObject mur = Objet("Mur", (Camera.main.transform.position + m_joueur.transform.position) / 2f);
        mur.layer = LayerMask.NameToLayer("TransparencibleObject");
        mur.AddComponent<BoxCollider>();
        Material matiere = mur.AddComponent<MeshRenderer>().material;
        EngineHost.RunFrames(2);
        Assert.Equal("Transparent/Diffuse", matiere.shader.name);
        // Removed so the wall no longer sits between camera and player for the rail checks below.
        UnityEngine.Object.Destroy(mur);

        // One frame of PageUp switches the manager to its rail camera, still aimed at the player.
        Tenir(KeyCode.PageUp, 1);
        Assert.IsType<RailMoverNew>(manager.CurrentCam);
        Assert.Same(m_joueur.transform, manager.GetTarget());
        EngineHost.RunFrames(300);
        // With the player at x 120, the camera is expected to settle on the rail's end point.
        Proche(new Vector3(120f, 10f, 90f), Camera.main.transform.position, 0.1f);

        // Distance brings the camera that much closer along its view, and no more
        manager.CurrentCam.Distance = 2f;
        EngineHost.RunFrames(300);
        // Checked to one decimal: the camera is expected to stay 2 units from that end point.
        Assert.Equal(2f, Vector3.Distance(new Vector3(120f, 10f, 90f), Camera.main.transform.position), 1);
    }

    [Fact]
    public void C4_TheDollyMovesAlongItsSegmentAndTurnsWithThePlayerControlsOff()
    {
        Transform camera = Camera.main.transform;
        // Adding the dolly is expected to turn off the player's movement script and the
        // CameraPattern. Its two points lie 20 apart at height 10 along z 80.
        TrailerRail dolly = camera.gameObject.AddComponent<TrailerRail>();
        dolly.point1 = Objet("Point1", new Vector3(90f, 10f, 80f)).transform;
        dolly.point2 = Objet("Point2", new Vector3(110f, 10f, 80f)).transform;
        EngineHost.RunFrames(1);
        Assert.False(m_joueur.GetComponent<MovePlayerScript>().enabled);
        Assert.False(m_cam.enabled);
        Quaternion depart = camera.rotation;

        Tenir(KeyCode.D, 40);
        Tenir(KeyCode.Q, 10);
        // The two holds, D then Q, are expected to leave the camera 3 units along from Point1.
        Proche(new Vector3(93f, 10f, 80f), camera.position);

        Tenir(KeyCode.LeftArrow, 20);
        Tenir(KeyCode.DownArrow, 10);
        // Multiplying on the right turns about the camera's own axes: a 10° turn about up, then 5°
        // about its right axis.
        Quaternion attendu = depart * Quaternion.AngleAxis(-10f, Vector3.up) * Quaternion.AngleAxis(5f, Vector3.right);
        Meme(attendu, camera.rotation);
    }

    [Fact]
    public void C5_TheBarsFaceTheCameraAndShowHealth()
    {
        EngineHost.RunFrames(200);
        // The bar is a child of the player, 3 units above it.
        GameObject barre = Objet("BarreVie", m_joueur.transform.position + Vector3.up * 3f, m_joueur.transform);
        barre.AddComponent<AboveCharHealthBar>();
        GameObject fond = Objet("FondVie", Vector3.zero);
        fond.AddComponent<FontVieHostil>().m_pBarreVie = barre.transform;
        GameObject nom = Objet("Nom", Vector3.zero);
        nom.AddComponent<OrienterVersCam>();
        m_joueur.GetComponent<CaracObjet>().ChangeLife(-25);
        EngineHost.RunFrames(2);

        // The expected scale after the 25-point loss.
        Assert.Equal(new Vector3(7.5f, 2f, 0f), barre.transform.localScale);
        // The bar faces away from the camera's forward, that is, toward the camera.
        Proche(-Camera.main.transform.forward, barre.transform.forward, 0.001f);
        Meme(barre.transform.rotation, fond.transform.rotation);
        // The background copies the bar's rotation and sits 0.1 behind it along the bar's forward.
        Proche(barre.transform.position - barre.transform.forward * 0.1f, fond.transform.position, 0.001f);
        Meme(Camera.main.transform.rotation, nom.transform.rotation);
    }

    [Fact]
    public void H1_TheHudShowsTheLocalPlayersValues()
    {
        CaracObjet carac = m_joueur.GetComponent<CaracObjet>();
        Transform hud = GameObject.Find("HUD").transform;
        // The screen bar of the HUD and the floating bars and the compass the player carries
        GameObject fixe = Objet("FixedPlayerHealthBar", Vector3.zero, hud);
        fixe.AddComponent<Image>();
        fixe.AddComponent<FixedPlayerHealthBar>().Target = m_joueur.transform;
        Text texteFixe = Objet("Player Health Text", Vector3.zero, fixe.transform).AddComponent<Text>();
        GameObject toile = Objet("Canvas", Vector3.zero, m_joueur.transform);
        GameObject flottante = Objet("AbovePlayerHealthBar", Vector3.zero, toile.transform);
        flottante.AddComponent<RectTransform>();
        Image remplie = flottante.AddComponent<Image>();
        flottante.AddComponent<AbovePlayerHealthBar>();
        Objet("Player Health Text", Vector3.zero, flottante.transform).AddComponent<Text>();
        GameObject fond = Objet("Fond", Vector3.zero, toile.transform);
        SetActiveBar actif = toile.AddComponent<SetActiveBar>();
        actif.Bar1 = flottante;
        actif.Bar2 = fond;
        m_joueur.AddComponent<FPSDisplay>();
        // Un second joueur arrive ; la boussole du joueur local le montre
        Compass boussole = m_joueur.GetComponentInChildren<Compass>();
        Assert.False(boussole.enabled);
        GameObject autre = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<NetworkManagerCustom>().playerPrefab, new Vector3(150f, 0f, 100f), Quaternion.identity);
        UnityEngine.Networking.NetworkServer.Spawn(autre);

        SpellPlayer sorts = m_joueur.GetComponent<SpellPlayer>();
        // The clock is read before the frames run. The check below accepts either that reading or
        // a later one, in case the minute changes meanwhile.
        string heure = DateTime.Now.ToString("HH : mm");
        m_joueur.GetComponent<SpellContainer>().spells[1].Icon = new Sprite();
        EngineHost.RunFrames(60);
        Assert.False(flottante.activeSelf);
        // After this change the text reads "20 / 100", the fill is 0.2 and the colour is red.
        carac.ChangeLife(-80);
        carac.Gold = 42;
        EngineHost.RunFrames(60);
        // A cooldown of 1 on spell 1, read back as m_fRechargeMax times the recharge fill.
        sorts.m_fCooldown[1] = 1f;
        EngineHost.RunFrames(1);

        hudvie vie = UnityEngine.Object.FindObjectOfType<hudvie>();
        Assert.Equal("20 / 100", vie.m_pTexteVie.text);
        Assert.Equal(0.2f, vie.m_pImageVie.fillAmount, 3);
        Assert.Equal(new Color(1f, 0.1f, 0.1f), vie.m_pImageVie.color);
        hudIconeSpell icone = Array.Find(UnityEngine.Object.FindObjectsOfType<hudIconeSpell>(), i => i.m_iNumeroSort == 1);
        Assert.NotNull(icone.m_IconSpell.sprite);
        Assert.Same(m_joueur.GetComponent<SpellContainer>().spells[1].Icon, icone.m_IconSpell.sprite);
        Assert.Equal(1f, icone.m_fRechargeMax * icone.m_pRechagreImage.fillAmount, 1);
        Assert.Equal("42 G", GameObject.Find("GoldText").GetComponent<Text>().text);
        Assert.Contains(GameObject.Find("Horloge").GetComponent<Text>().text, new[] { heure, DateTime.Now.ToString("HH : mm") });
        // The low-health alert shows at alpha 0.5. After healing to full it drops to 0, and the
        // floating bars are hidden.
        Assert.Equal(0.5f, GameObject.Find("AlerteVieBasse").GetComponent<Image>().color.a, 2);
        Assert.Equal("20 / 100", texteFixe.text);
        Assert.Equal(0.2f, fixe.GetComponent<Image>().fillAmount, 3);
        Assert.True(flottante.activeSelf && fond.activeSelf);
        Assert.Equal(0.2f, remplie.fillAmount, 3);
        // The floating bar is expected 10 units above the player.
        Proche(m_joueur.transform.position + Vector3.up * 10f, flottante.transform.position);
        Assert.Contains(GUI.ShownLines, l => l.StartsWith("[Label] 16.7 ms (60 fps)"));
        Proche(m_joueur.transform.position, boussole.transform.position);
        // The compass is expected to sit on the local player and face +x once the second player is
        // there.
        Proche(Vector3.right, boussole.transform.forward);

        carac.SetMaxHealth();
        EngineHost.RunFrames(150);
        Assert.False(flottante.activeSelf || fond.activeSelf);
        Assert.Equal(0f, GameObject.Find("AlerteVieBasse").GetComponent<Image>().color.a);
    }
}
