// The level's world scripts (W1..W7), run in the launcher's level with the objects the level would
// hold for them (a boss, a portal, a tower, a lever...), the player walked through their triggers.
using System;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// Runs the level's world scripts inside the engine host. Each test starts a solo game through Jeu,
/// builds the scene objects a script expects with small helpers, moves time on with
/// EngineHost.RunFrames, and then checks the resulting scene, animator, audio and level state.
/// Prefab keeps templates under an inactive root that survives level loads, so clones made from
/// them come out active while the templates themselves stay inactive. Time passes in two ways:
/// Marcher moves the local player one step per frame, and Attendre polls a condition frame by frame
/// up to a limit. The tests share engine statics such as Camera.main, Application.loadedLevel and
/// EnemyManager1, and the Engine collection keeps xUnit from running them in parallel.
/// </summary>
[Collection("Engine")]
public class WorldTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Jeu, which Dispose
    /// releases afterwards; every test calls JouerSeul on it before building its scene.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();
    /// <summary>
    /// Root of every template made by Prefab. The constructor deactivates it and marks it
    /// DontDestroyOnLoad, so templates stay inactive and outlive the load of level 3 that W1
    /// causes.
    /// </summary>
    readonly Transform m_prefabs = new GameObject("Prefabs du monde").transform;

    public WorldTests() { m_prefabs.gameObject.SetActive(false); UnityEngine.Object.DontDestroyOnLoad(m_prefabs.gameObject); }

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>A prefab: it waits under an inactive parent, as the launcher's do.</summary>
    GameObject Prefab(string nom, params Type[] composants)
    {
        GameObject go = new GameObject(nom, composants);
        // Passing false keeps the template at the origin under the root. A clone made from it has
        // no parent and its own active flag is still set, so it is active as soon as it is
        // instantiated.
        go.transform.SetParent(m_prefabs, false);
        return go;
    }

    /// <summary>
    /// Reuses an AudioSource already on the object or adds one, then gives it a mono 44100 Hz clip
    /// of 44100 × secondes samples, so the clip lasts secondes: 0.5 gives 22050 samples, half a
    /// second.
    /// </summary>
    static AudioSource Son(GameObject go, float secondes)
    {
        AudioSource son = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
        son.clip = AudioClip.Create("son", (int)(44100 * secondes), 1, 44100, false);
        return son;
    }

    static GameObject Objet(string nom, Vector3 pos, params Type[] composants)
    {
        // Unlike Prefab, this makes a root object that is active in the scene at once, placed at a
        // world position.
        GameObject go = new GameObject(nom, composants);
        go.transform.position = pos;
        return go;
    }

    static BoxCollider Zone(GameObject go, Vector3 taille)
    {
        // The size is the full extent of the trigger, centred on the object: a width of 2 at x =
        // 106 spans 105 to 107, which is what the walks below cross.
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
        // Lerp by i/n places the player at each fraction of the way and lands exactly on arrivee
        // at i = n. With n = 20 the first step covers 5%, and each step runs one frame so triggers
        // see every position.
        for (int i = 1; i <= n; i++)
        {
            joueur.position = Vector3.Lerp(depart, arrivee, (float)i / n);
            EngineHost.RunFrames(1);
        }
    }

    static bool Attendre(Func<bool> condition, int max)
    {
        // The condition is checked before each frame, so no frame runs if it is already true. It
        // is checked once more for the result, which makes a condition that turns true on the last
        // frame still count.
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
        // Three deaths out of four must leave LancementFin.Compteur at 1 and no EndLevel on the
        // camera, so the end sequence may not start before the fourth boss dies.
        for (int i = 0; i < 3; i++) boss[i].Kill();
        EngineHost.RunFrames(10);
        Assert.Equal(1, LancementFin.Compteur);
        Assert.Null(Camera.main.GetComponent<EndLevel>());

        boss[3].Kill();
        EngineHost.RunFrames(2);
        Assert.NotNull(Camera.main.GetComponent<EndLevel>());
        CameraPattern camera = Camera.main.GetComponent<CameraPattern>();
        // The portal is handed to no script, so this checks that the end sequence found this very
        // object as the camera's target.
        Assert.Same(portail, camera.Target);
        // Phase 1 holds the camera high above and 80 behind the portal, phase 2 flies it to it
        Assert.True(Attendre(() => camera.Offset.z == 0f, 1200));
        Assert.True(portail.position.z - camera.transform.position.z >= 79.9f);
        Assert.True(camera.transform.position.y > 59f);
        Vector3 vue = Vector3.zero;
        // The position is saved each frame only while the camera still exists, since the level
        // load can destroy it. The last view before level 3 must lie within 0.25 of the portal's z
        // of 180.
        Assert.True(Attendre(() => { if (camera) vue = camera.transform.position; return Application.loadedLevel == 3; }, 1500));
        Assert.True(vue.z >= 179.75f);
    }

    [Fact]
    public void W1_ThePlayerEnteringTheCreditsTriggerLoadsThem()
    {
        m_jeu.JouerSeul();
        GameObject zone = Objet("Credits", new Vector3(110f, 0f, 100f), typeof(triggerCredit));
        Zone(zone, new Vector3(2f, 4f, 4f));
        // A kinematic body with a collider is not the player. After five frames the level must
        // still be 2, so only the player may load the credits.
        Rigidbody corps = Objet("Caillou", new Vector3(110f, 3f, 100f), typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Rigidbody>();
        corps.isKinematic = true;
        EngineHost.RunFrames(5);
        Assert.Equal(2, Application.loadedLevel);

        // The walk ends at the trigger's centre. The extra frame lets the level load land before
        // loadedLevel is read.
        Marcher(new Vector3(110f, 0f, 100f));
        EngineHost.RunFrames(1);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void W2_ABrokenObjectLeavesItsChestWhereItStoodAndItsDebrisFly()
    {
        m_jeu.JouerSeul();
        GameObject coffre = Prefab("Coffre", typeof(NetworkIdentity), typeof(Animator), typeof(ChestOpenSound));
        Animator anim = coffre.GetComponent<Animator>();
        anim.AddState("Ferme");
        anim.AddState("Ouvert");
        // DisplayChest runs on the Ouvert state, which is reached only through the EjectCoins bool
        // set later in the test.
        anim.AddBehaviour("Ouvert", ScriptableObject.CreateInstance<DisplayChest>());
        anim.AddTransition("Ferme", "Ouvert", "EjectCoins");
        coffre.AddComponent<AudioSource>().playOnAwake = false;
        coffre.GetComponent<ChestOpenSound>().SoundOpenChestPrefab = Son(Prefab("SonCoffre"), 1f);
        // i takes only -1 and 1, so the chest gets two debris children, one unit to either side of
        // it and one unit up.
        for (int i = -1; i <= 1; i += 2)
        {
            GameObject debris = new GameObject("Debris", typeof(BoxCollider), typeof(Rigidbody), typeof(DestructibleObjUnit));
            debris.transform.SetParent(coffre.transform, false);
            debris.transform.localPosition = new Vector3(i, 1f, 0f);
        }
        GameObject tonneau = Objet("Tonneau", new Vector3(104f, 0f, 104f), typeof(RPGDefaultStats), typeof(CaracObjet), typeof(DestructibleObject), typeof(BoxCollider));
        // The barrel is put on the Destructible layer and given the chest as the prefab it leaves
        // behind.
        tonneau.layer = LayerMask.NameToLayer("Destructible");
        tonneau.GetComponent<DestructibleObject>().prefab = coffre;
        EngineHost.RunFrames(2);
        tonneau.GetComponent<CaracObjet>().Kill();
        EngineHost.RunFrames(2);

        // Unity's == reports a destroyed object as null, while the C# reference stays set, so
        // Assert.Null would not do here; the same holds for the other == null checks.
        Assert.True(tonneau == null);
        GameObject pose = GameObject.Find("Coffre(Clone)");
        Assert.Equal(new Vector3(104f, 0f, 104f), pose.transform.position);
        Transform morceau = pose.transform.GetChild(0);
        EngineHost.RunFrames(60);
        // Child 0 is the debris at local x -1, which starts at world (103, 1). It must end past x
        // 102.9 and below y 0.6, so it has moved outward and fallen.
        Assert.True(morceau.position.x < 102.9f && morceau.position.y < 0.6f);

        pose.GetComponent<Animator>().SetBool("EjectCoins", true);
        EngineHost.RunFrames(2);
        Assert.Equal("Ouvert", pose.GetComponent<Animator>().CurrentStateName);
        Assert.True(GameObject.Find("SonCoffre(Clone)").GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(pose.GetComponent<ChestOpenSound>());
        // Les débris sont partis après leur temps (6 s au plus), le son fini aussi
        EngineHost.RunFrames(300);
        // Both debris must be gone and ChestOpenSound removed from the clone, while the chest
        // itself stays in place.
        Assert.Equal(0, pose.transform.childCount);
        Assert.Null(pose.GetComponent<ChestOpenSound>());
    }

    [Fact]
    public void W3_ThePlayerPullsTheLeverOpensTheTowerAndPassesTheTriggers()
    {
        m_jeu.JouerSeul();
        Levier levier = Objet("Levier", new Vector3(104f, 0f, 100f), typeof(Levier)).GetComponent<Levier>();
        Zone(levier.gameObject, new Vector3(2f, 4f, 2f));
        GameObject chaines = Objet("Chaines", new Vector3(104f, 0f, 90f), typeof(Animator), typeof(Chains));
        chaines.GetComponent<Chains>().levier = levier;

        GameObject tour = Objet("Tour", new Vector3(110f, 0f, 100f), typeof(Animator), typeof(destroytimer), typeof(TowerSond));
        Animator anim = tour.GetComponent<Animator>();
        anim.AddState("Debout");
        anim.AddState("Chute", 2f);
        anim.AddTransition("Debout", "Chute", "Open");
        // The destroytimer starts disabled with a 3 s timer, so the tower must not vanish before
        // it falls.
        tour.GetComponent<destroytimer>().enabled = false;
        tour.GetComponent<destroytimer>().m_fTimer = 3f;
        tour.GetComponent<TowerSond>().SoundSourcePrefab = Son(Prefab("SonTour", typeof(AudSoShortLife)), 3f);
        GameObject corps = new GameObject("Corps", typeof(TowerFall));
        corps.transform.SetParent(tour.transform, false);
        Zone(corps, new Vector3(2f, 4f, 2f));
        // A second, solid box sits 20 up, apart from the trigger zone. The test expects it
        // disabled once the stones are let go.
        corps.AddComponent<BoxCollider>().center = new Vector3(0f, 20f, 0f);
        TowerFall chute = corps.GetComponent<TowerFall>();
        chute.explosiontime = 0.5f;
        chute.smoke = Prefab("Fumee");
        chute.Pont = Prefab("Pont");
        Rigidbody pierre = new GameObject("Pierre", typeof(Rigidbody)).GetComponent<Rigidbody>();
        pierre.isKinematic = true;
        pierre.transform.SetParent(corps.transform, false);

        GameObject mur = Objet("CreaMur", new Vector3(90f, 0f, 110f), typeof(creamur));
        mur.transform.localScale = new Vector3(2f, 3f, 1f);
        mur.GetComponent<creamur>().Mur = Prefab("Mur");
        GameObject eboulement = Objet("Eboulement", new Vector3(116f, 0f, 100f), typeof(TriggerInstantiatePrefab));
        Zone(eboulement, new Vector3(2f, 4f, 2f));
        eboulement.GetComponent<TriggerInstantiatePrefab>().Prefab = Prefab("Rochers");
        EngineHost.RunFrames(2);
        Assert.False(anim.GetBool("Open") || chaines.GetComponent<Animator>().GetBool("Open"));

        // The walk out to x 120 crosses the lever at 104, the tower at 110 and the rockfall at
        // 116; the walk back crosses them again.
        Marcher(new Vector3(120f, 0f, 100f), 30);
        Marcher(new Vector3(100f, 0f, 100f), 30);
        Assert.True(chaines.GetComponent<Animator>().GetBool("Open"));
        // Exactly one rock clone after crossing the rockfall twice means that trigger spawns only
        // once.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Rochers(Clone)");
        Transform copie = GameObject.Find("Mur(Clone)").transform;
        // The wall copy must keep the CreaMur's x, z and scale, and sit at y -49.5.
        Assert.Equal(new Vector3(90f, -49.5f, 110f), copie.position);
        Assert.Equal(new Vector3(2f, 3f, 1f), copie.localScale);
        // La tour s'ouvre : son son joue, ses pierres tombent à la moitié de la chute
        Assert.Equal("Chute", anim.CurrentStateName);
        Assert.True(GameObject.Find("SonTour(Clone)").GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(tour.GetComponent<TowerSond>());
        // The stones count as released when their Rigidbody stops being kinematic; this must
        // happen within 60 frames.
        Assert.True(Attendre(() => !pierre.isKinematic, 60));
        Assert.False(corps.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(GameObject.Find("Fumee(Clone)"));
        Assert.NotNull(GameObject.Find("Pont(Clone)"));
        // Despite its disabled destroytimer, the tower must be destroyed within 200 frames after
        // the fall.
        Assert.True(Attendre(() => tour == null, 200));
    }

    [Fact]
    public void W4_LeavingTheZoneCrossFadesTheMusicAndAShortSoundGoesWhenItEnds()
    {
        m_jeu.JouerSeul();
        // The music plays on the main camera: a 100 s clip at volume 0.3. The short noise is a
        // separate 0.5 s source carrying AudSoShortLife.
        AudioSource musique = Son(Camera.main.gameObject, 100f);
        musique.volume = 0.3f;
        musique.Play();
        AudioClip suivante = AudioClip.Create("musique2", 44100 * 100, 1, 44100, false);
        GameObject zone = Objet("ZoneMusique", new Vector3(106f, 0f, 100f), typeof(SwapMusic));
        Zone(zone, new Vector3(2f, 4f, 2f));
        zone.GetComponent<SwapMusic>().NextMusic = suivante;
        GameObject bruit = Objet("Bruit", Vector3.zero, typeof(AudioSource), typeof(AudSoShortLife));
        Son(bruit, 0.5f).Play();

        Marcher(new Vector3(106f, 0f, 100f), 10);
        // Stepping into the zone must leave the music untouched.
        Assert.Equal(0.3f, musique.volume);
        Assert.True(bruit != null);
        Marcher(new Vector3(110f, 0f, 100f), 10);
        // Leaving the zone starts a fade: the volume drops below 0.2 while the old clip still
        // plays. The new clip then comes in near silence and rises back to exactly 0.3.
        Assert.True(musique.volume < 0.2f && musique.clip != suivante);
        Assert.True(Attendre(() => musique.clip == suivante, 60));
        Assert.True(musique.isPlaying && musique.volume < 0.01f);
        Assert.True(Attendre(() => musique.volume == 0.3f, 120));
        // By now the noise's clip has ended and its object must be destroyed.
        Assert.True(bruit == null);
    }

    /// <summary>An enemy of the level, filed with the enemy manager as its creator files it.</summary>
    static CaracObjet Ennemi(Vector3 pos)
    {
        GameObject go = Objet("Ennemi", pos, typeof(RPGDefaultStats), typeof(CaracObjet), typeof(SphereCollider));
        go.layer = LayerMask.NameToLayer("mechant");
        CaracObjet carac = go.GetComponent<CaracObjet>();
        // The stats are initialised and the enemy registered with EnemyManager1.m_manager. The
        // enemy also goes on the mechant layer.
        carac.initCarac();
        EnemyManager1.m_manager.addEnemy(carac);
        return carac;
    }

    [Fact]
    public void W5_LifetimesHitFlashLayersCollidersAndTerrain()
    {
        m_jeu.JouerSeul();
        // The timer has 0.5 s and the particle system lasts 1.5 s. Both must survive the 21 frames
        // of the walk; after 30 more only the timer must be gone, and after 40 more the impact
        // too.
        GameObject minuteur = Objet("Minuteur", Vector3.zero, typeof(destroytimer));
        minuteur.GetComponent<destroytimer>().m_fTimer = 0.5f;
        GameObject impact = Objet("Impact", Vector3.zero, typeof(ParticleSystem), typeof(AutoDestructDamage));
        impact.GetComponent<ParticleSystem>().duration = 1.5f;
        CaracObjet ennemi = Ennemi(new Vector3(103f, 0f, 100f));
        Transform fin = new GameObject("fin").transform;
        fin.SetParent(ennemi.transform, false);
        // The MeshRenderer under fin is the renderer the hit flash is read from.
        new GameObject("polySurface7", typeof(MeshRenderer)).transform.SetParent(fin, false);
        ennemi.m_Sang = Prefab("Sang", typeof(NetworkIdentity));
        ennemi.gameObject.AddComponent<HitFeedBack>();
        GameObject zone = Objet("ZoneCouche", new Vector3(106f, 0f, 100f), typeof(NewLayer));
        Zone(zone, new Vector3(2f, 4f, 2f));
        zone.GetComponent<NewLayer>().New_Layer = "TransparencibleObject";
        GameObject decor = Objet("Decor", Vector3.zero, typeof(BoxCollider), typeof(RetirCollider));
        GameObject cassable = Objet("Cassable", Vector3.zero, typeof(SphereCollider));
        cassable.layer = LayerMask.NameToLayer("Destructible");
        cassable.transform.SetParent(decor.transform);
        EngineHost.RunFrames(2);
        // RetirCollider must disable the decor's collider but leave the child's on the
        // Destructible layer enabled.
        Assert.False(decor.GetComponent<BoxCollider>().enabled);
        Assert.True(cassable.GetComponent<SphereCollider>().enabled);

        ennemi.saigner();
        EngineHost.RunFrames(1);
        // matiere keeps this material instance, so the later check sees the same instance switched
        // back to Standard.
        Material matiere = ennemi.GetComponentInChildren<MeshRenderer>().material;
        Assert.Equal("Custom/FlashHitMob", matiere.shader.name);
        Marcher(new Vector3(110f, 0f, 100f));
        Assert.Equal("TransparencibleObject", LayerMask.LayerToName(Player_Network_Setup.PlayerLocal.layer));
        Assert.True(minuteur != null && impact != null);
        EngineHost.RunFrames(30);
        Assert.True(minuteur == null && impact != null);
        Assert.Equal("Standard", matiere.shader.name);
        EngineHost.RunFrames(40);
        Assert.True(impact == null);

        // Le terrain prend la hauteur du rocher posé dessous ; un autre retire les collisionneurs du décor
        GameObject rocher = Objet("Rocher", new Vector3(10f, 0f, 10f), typeof(BoxCollider));
        rocher.GetComponent<BoxCollider>().size = new Vector3(4f, 120f, 4f);
        // With resolution 33 and 32 units across, there is one height sample per world unit.
        // Heights are normalised by 600, and the 120-high rock centred at y 0 tops out at 60, so
        // the samples under it should read 60/600 = 0.1.
        TerrainData donnees = new TerrainData { heightmapResolution = 33, size = new Vector3(32f, 600f, 32f) };
        GameObject terrain = new GameObject("Terrain sculpte", typeof(Terrain), typeof(terrainsculpter), typeof(terraintest));
        terrain.GetComponent<Terrain>().terrainData = donnees;
        terrain.GetComponent<terrainsculpter>().m_bSculterOn = true;
        // The marker at x 5, z 7 must raise the sample at (5, 7) to the same 0.1, while (20, 20),
        // away from both, stays at 0.
        terrain.GetComponent<terraintest>().m_Objt = Objet("Repere", new Vector3(5f, 0f, 7f)).transform;
        GameObject retrait = new GameObject("Retrait", typeof(terrainsculpter));
        retrait.GetComponent<terrainsculpter>().m_pRetirCollid = new[] { decor, rocher };
        EngineHost.RunFrames(1);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        Assert.Equal(2, terrain.layer);
        Assert.Equal(0.1f, donnees.GetHeights(10, 10, 1, 1)[0, 0], 3);
        Assert.Equal(0f, donnees.GetHeights(20, 20, 1, 1)[0, 0]);
        Assert.Equal(0.1f, donnees.GetHeights(5, 7, 1, 1)[0, 0]);
        // The second sculptor must remove the BoxColliders from every object in m_pRetirCollid,
        // but leave the Destructible child's SphereCollider in place.
        Assert.Null(decor.GetComponent<BoxCollider>());
        Assert.Null(rocher.GetComponent<BoxCollider>());
        Assert.NotNull(cassable.GetComponent<SphereCollider>());
    }

    [Fact]
    public void W6_ThePlayerHoldsACopyOfThePickedWeaponAndFindsItsInventory()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        Transform main = new GameObject("Main").transform;
        main.SetParent(joueur.transform, false);
        GameObject baton = new GameObject("Baton", typeof(SkinnedMeshRenderer));
        baton.transform.SetParent(main, false);
        ChangeWeapon arme = joueur.AddComponent<ChangeWeapon>();
        arme.LinkedWeapon = baton;
        GameObject epee = Objet("Epee", new Vector3(102f, 0f, 100f), typeof(PickUpItem), typeof(MeshRenderer), typeof(MeshFilter));
        Mesh forme = epee.GetComponent<MeshFilter>().sharedMesh = new Mesh();
        joueur.AddComponent<PlayerInventory>();
        foreach (string tag in new[] { "MainInventory", "EquipmentSystem" })
            new GameObject(tag) { tag = tag }.transform.SetParent(joueur.transform, false);
        AutoLinkPlayer lien = joueur.AddComponent<AutoLinkPlayer>();
        EngineHost.RunFrames(1);

        // Equipping must destroy the old stick and hold a clone of the sword under the same hand.
        // The clone has no PickUpItem and a SkinnedMeshRenderer that shares the sword's mesh,
        // while the sword on the ground keeps its PickUpItem.
        arme.TryEquipWeapon(epee);
        EngineHost.RunFrames(1);
        GameObject tenue = arme.LinkedWeapon;
        Assert.True(baton == null);
        Assert.Equal("Epee(Clone)", tenue.name);
        Assert.Same(main, tenue.transform.parent);
        Assert.Null(tenue.GetComponent<PickUpItem>());
        Assert.Same(forme, ((SkinnedMeshRenderer)tenue.GetComponent<Renderer>()).sharedMesh);
        Assert.NotNull(epee.GetComponent<PickUpItem>());
        // The private fields inventory and equipment are read by reflection. They must hold the
        // children tagged MainInventory and EquipmentSystem.
        foreach (string champ in new[] { "inventory", "equipment" })
            Assert.Equal(champ == "inventory" ? "MainInventory" : "EquipmentSystem",
                ((GameObject)typeof(AutoLinkPlayer).GetField(champ, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(lien)).name);
    }

    [Fact]
    public void W7_SpaceReadsTheEnemyListsAroundTheAttackTest()
    {
        m_jeu.JouerSeul();
        CaracObjet a = Ennemi(new Vector3(40f, 0f, 40f)), b = Ennemi(new Vector3(41f, 0f, 40f));
        Objet("AttackTest", new Vector3(40f, 0f, 41f), typeof(AttackTest));
        EngineHost.RunFrames(2);
        // Clearing the first four slots makes the next check pass only if the space press fills
        // the list again; m_pListFound must hold at least four slots, or Array.Clear throws.
        Array.Clear(EnemyManager1.m_pListFound, 0, 4);
        Input.Press(KeyCode.Space);
        EngineHost.RunFrames(1);
        Input.Release(KeyCode.Space);
        Assert.Contains(a, EnemyManager1.m_pListFound);
        // After the press, a must be in the found list, and b, one unit away, must be linked as
        // a's m_pIANext.
        Assert.Same(b, a.m_pIANext);
    }
}
