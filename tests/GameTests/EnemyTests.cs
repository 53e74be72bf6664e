// Enemies, characters and stats (E1 to E6) in the launcher's level: the Creator's waves, IA1, the
// EnemyManager1 grid, CaracObjet, the navigator and 2D circle proxies, and the alterations.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Runs in the "Engine" collection, one test at a time, because every test starts the level and
/// uses static state such as PlayerLocal and EnemyManager1.m_manager.
/// </summary>
[Collection("Engine")]
public class EnemyTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own Jeu. It is started with
    /// JouerSeul in the constructor and disposed afterwards.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();

    public EnemyTests() { m_jeu.JouerSeul(); }

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>
    /// Resolved on each read through the static PlayerLocal, so it works only while the game
    /// started by JouerSeul has a local player.
    /// </summary>
    static CaracObjet Joueur { get { return Player_Network_Setup.PlayerLocal.GetComponent<CaracObjet>(); } }

    /// <summary>Puts a character, its navigator and its 2D circle at x, z, as a jump.</summary>
    static void Placer(CaracObjet c, float x, float z)
    {
        c.transform.position = new Vector3(x, 0f, z);
        // The navigator and the 2D circle are reset after the transform moves, so they take the
        // new position together with the character.
        c.m_pCompoNavSimul.ResetPosition();
        c.m_pCollision2DSimul.resetPos();
    }

    /// <summary>
    /// Finds only active objects, so destroyed or inactive enemies drop out of the counts the tests
    /// make.
    /// </summary>
    static T[] Tous<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    /// <summary>An "Enemy Distance" spawned by the server from the database, after its Start.</summary>
    static IA1 Ennemi(float x, float z, PathPatrol chemin = null)
    {
        // Enemies present before the spawn are subtracted, and Single throws unless exactly one
        // new IA1 appeared.
        IA1[] avant = Tous<IA1>();
        EntitySpawn.CmdInstanciateEntity("Enemy Distance", new Vector3(x, 0f, z), Quaternion.identity, null, chemin);
        IA1 ia = Tous<IA1>().Except(avant).Single();
        // One frame lets the new enemy run its Start before the caller reads its stats or target.
        EngineHost.RunFrames(1);
        return ia;
    }

    static float Distance(Component a, Component b)
    {
        return Vector3.Distance(a.transform.position, b.transform.position);
    }

    [Fact]
    public void E1_TheCreatorSpawnsAWaveFromTheDatabaseEachTenSecondsWhileThePlayerIsNear()
    {
        Creator createur = Object.FindObjectOfType<Creator>();
        // For 30 frames the player is away from the Creator, and no enemy spawns.
        EngineHost.RunFrames(30);
        Assert.Empty(Tous<IA1>());

        // Moving the player near the Creator brings the first wave within 2 frames. The counter
        // then reads 1.
        Placer(Joueur, 118f, 122f);
        EngineHost.RunFrames(2);
        IA1 ennemi = Tous<IA1>().Single();
        Assert.Equal(1, createur.m_iMaxCreation);
        Assert.Equal(60, ennemi.m_fVieMax);
        Assert.Equal(5f, ennemi.m_fMoveSpeed, 4);
        Assert.Equal("fleche", ennemi.GetComponent<SpellContainer>().spells.Single().name);
        Assert.Same(createur.m_pPathPatrol, ennemi.m_pPathPatrol);

        // After 2 + 590 frames there is still one enemy, and 15 more frames bring the second. That
        // puts the next wave near frame 600, which is ten seconds at the 60 frames per second the
        // other timings assume.
        EngineHost.RunFrames(590);
        Assert.Single(Tous<IA1>());
        EngineHost.RunFrames(15);
        Assert.Equal(2, Tous<IA1>().Length);
        Assert.Equal(0, createur.m_iMaxCreation);
        // Once the counter reaches 0, no third wave comes in 660 more frames.
        EngineHost.RunFrames(660);
        Assert.Equal(2, Tous<IA1>().Length);
    }

    [Fact]
    public void E1_EntitySpawnPlacesLinksAndParentsEachForm()
    {
        // Le mode canalisé : une vague par appel, en grille, jusqu'au bout du compteur
        GameObject go = new GameObject("Chaman");
        go.transform.position = new Vector3(50f, 0f, 50f);
        Creator chaman = go.AddComponent<Creator>();
        chaman.NameParentGO = "";
        // In this mode each Creation call spawns a full wave at once. Four model slots give four
        // enemies on a 2 by 2 grid around (50, 50): x and z at 49 and 50.
        chaman.m_iCreationType = Creator.CreaType.CanaliseChaman;
        chaman.m_iMaxCreation = 2;
        chaman.m_ObjectModel = new GameObject[4];
        NetworkServer.Spawn(go);
        chaman.Creation();
        Assert.Equal(new[] { "49,49", "49,50", "50,49", "50,50" },
            Tous<IA1>().Select(e => e.transform.position.x + "," + e.transform.position.z).OrderBy(s => s));
        chaman.Creation();
        // The limit of 2 waves is spent after two calls, so the third call adds nothing: 8
        // enemies, not 12.
        chaman.Creation();
        Assert.Equal(8, Tous<IA1>().Length);
        Assert.Equal(0, chaman.m_iMaxCreation);
        // getNearCreator finds the chaman from (60, 60) when asked for its creation type.
        Assert.Same(chaman, EnemyManager1.getNearCreator(new Vector3(60f, 0f, 60f), Creator.CreaType.CanaliseChaman));

        // Un parent : l'entité devient sa sœur ; InstanciateEntity la met dessous
        Transform racine = new GameObject("Racine").transform, parent = new GameObject("Parent").transform;
        parent.SetParent(racine, false);
        PathPatrol chemin = Object.FindObjectOfType<PathPatrol>();
        // With a parent, the Cmd form places the entity beside the parent under racine and gives
        // it the patrol path. InstanciateEntity puts its entity under the parent.
        EntitySpawn.CmdInstanciateEntity("Enemy Distance", Vector3.one, Quaternion.identity, parent.gameObject, chemin);
        EntitySpawn.InstanciateEntity("Enemy Distance", Vector3.one, Quaternion.identity, parent);
        // "Personne" is not in the database and spawns nothing, so the total is 8 + 2 = 10.
        EntitySpawn.CmdInstanciateEntity("Personne", Vector3.one, Quaternion.identity, null);
        Assert.Same(chemin, racine.GetComponentsInChildren<IA1>().Single(e => e.transform.parent == racine).m_pPathPatrol);
        Assert.Single(parent.GetComponentsInChildren<IA1>());
        Assert.Equal(10, Tous<IA1>().Length);

        // LoadValue : les stats liées et les sorts d'une entrée sur un objet existant, sans le montrer au réseau
        EntityObject.SerializedAttrib vie = new EntityObject.SerializedAttrib(RPGStatType.Health, 50);
        // Health starts at 50 and is linked to AttSpeed with coefficient 2. AttSpeed 10 adds 10 ×
        // 2, giving the 70 expected for both value and current value.
        vie.linkers.Add(new EntityObject.SerialLinkers { targetlinker = RPGStatType.AttSpeed, coeflinker = 2f });
        EntityObject lie = new EntityObject("Lié", null, 0) { spells = new[] { 0 } };
        lie.serialattribute.Add(vie);
        lie.serialattribute.Add(new EntityObject.SerializedAttrib(RPGStatType.AttSpeed, 10));
        CreateEntityDatabase.EDatabase.Add(lie);
        GameObject existant = new GameObject("Existant");
        // LoadValue fills components already on the object; the test only adds the stats and spell
        // containers it reads back.
        RPGStatCollection stats = existant.AddComponent<RPGDefaultStats>();
        SpellContainer sorts = existant.AddComponent<SpellContainer>();
        EntitySpawn.LoadValue(existant, "Lié");
        Assert.Equal(70, stats.GetStat<RPGVital>(RPGStatType.Health).StatValue);
        Assert.Equal(70, stats.GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue);
        Assert.Same(CreateSpellDatabase.GetSpell(0), sorts.spells.Single());
        Assert.Null(existant.GetComponent<NetworkIdentity>());
    }

    [Fact]
    public void E2_AnEnemyChasesThePlayerToItsSpellRangeAndShootsIt()
    {
        // The patrol path passed here is what the enemy goes back to once it loses its target.
        IA1 ennemi = Ennemi(82f, 100f, Object.FindObjectOfType<PathPatrol>());
        EngineHost.RunFrames(20);
        Assert.Same(Joueur, ennemi.m_Target);
        EngineHost.RunFrames(400);
        // Stops at its range from the edge of the player's body (radius 1.1)
        Assert.InRange(Distance(ennemi, Joueur), 15.6f, 16.7f);
        // Life below 100 shows that at least one shot hit the player.
        Assert.True(Joueur.m_fVie < 100);
        Joueur.Kill();
        EngineHost.RunFrames(100);   // once its shot (1.5 s) is over
        Assert.Null(ennemi.m_Target);
        // Puis il rejoint sa patrouille : arrêté à chaque tour de vue (1 frame sur 5), il marche 3 de ses 5 par seconde
        Vector3 p = ennemi.transform.position;
        EngineHost.RunFrames(60);
        // More than 2.5 units in 60 frames confirms the patrol walk described above.
        Assert.True(Vector3.Distance(p, ennemi.transform.position) > 2.5f);
    }

    [Fact]
    public void E2_AnEnemyWithNoSpellChasesThePlayer()
    {
        // The spells are cleared before any frame runs, so the enemy has no spell range to stop at
        // from its first update.
        EntitySpawn.CmdInstanciateEntity("Enemy Distance", new Vector3(82f, 0f, 100f), Quaternion.identity, null, null);
        IA1 ennemi = Tous<IA1>().Single();
        ennemi.GetComponent<SpellContainer>().spells = new SpellObject[0];
        EngineHost.RunFrames(300);
        // With no spell, it stops 5 to 7 units from the player, far closer than the 15.6 to 16.7
        // of the ranged case.
        Assert.InRange(Distance(ennemi, Joueur), 5f, 7f);
    }

    [Fact]
    public void E2_TheEnemyBacksOffPausesWhenHurtAlertsAlliesAndForgetsAnUnseenTarget()
    {
        IA1 proche = Ennemi(101.5f, 100f);
        EngineHost.RunFrames(90);
        // Spawned close to the player, it is more than 2.5 away after 90 frames, so it backed off.
        Assert.True(Distance(proche, Joueur) > 2.5f);

        // Derrière un mur, le joueur n'est pas vu ; un allié à 8 du premier, hors de portée du joueur, reçoit l'alerte
        GameObject mur = new GameObject("Mur");
        // The 1 × 4 × 10 box at x = 90 stands between both enemies, at x 82 and 74, and the
        // player.
        mur.transform.position = new Vector3(90f, 1f, 100f);
        mur.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 10f);
        IA1 ennemi = Ennemi(82f, 100f), allie = Ennemi(74f, 100f);
        EngineHost.RunFrames(20);
        Assert.Null(ennemi.m_Target);
        Object.Destroy(mur);
        EngineHost.RunFrames(20);
        Assert.Same(Joueur, ennemi.m_Target);
        // The ally is 8 units behind the first enemy and out of the player's range, so it can only
        // get the target from the alert.
        Assert.Same(Joueur, allie.m_Target);

        // Un coup reçu : l'état TakeDam arrête l'IA une demi-seconde au moins
        ennemi.GetComponent<Animator>().SetInteger("RandTakeDamages", 1);
        EngineHost.RunFrames(2);
        Vector3 arret = ennemi.transform.position;
        EngineHost.RunFrames(40);
        // The enemy stays put for 40 frames and moves again within 60 more, so the pause is at
        // least half a second.
        Assert.Equal(arret, ennemi.transform.position);
        EngineHost.RunFrames(60);
        Assert.NotEqual(arret, ennemi.transform.position);

        // Hors de vue (aucun rayon ne le touche), l'alerte s'éteint en 10 s, reprise une fois de l'allié encore alerté, et la cible est lâchée
        Joueur.GetComponent<SphereCollider>().enabled = false;
        EngineHost.RunFrames(840);
        Assert.Null(ennemi.m_Target);
        Assert.Null(allie.m_Target);
    }

    [Fact]
    public void E3_TheGridUpdatesOnlyTheCellsAroundPlayersAndUnlinksTheDead()
    {
        // m_manager is the static grid instance; the indices below are its cell numbers.
        EnemyManager1 grille = EnemyManager1.m_manager;
        IA1 a = Ennemi(60f, 60f), b = Ennemi(61f, 60f), loin = Ennemi(-150f, 60f);
        // (60, 60) and (61, 60) share cell 5050 and are chained through m_pIANext; (-150, 60)
        // lands in cell 5049.
        Assert.Equal(5050, a.m_iIndex);
        Assert.Equal(5049, loin.m_iIndex);
        Assert.Same(b, a.m_pIANext);
        // getList fills the static m_pListFound with the enemies near the point, and a at (60, 60)
        // is among them.
        EnemyManager1.getList(100f, 100f);
        Assert.Contains(a, EnemyManager1.m_pListFound);

        // Une moitié par image : b n'est pas du tour
        b.m_iTourFrame = 1 - grille.m_iTourFrameActuel;
        a.m_iTourFrame = grille.m_iTourFrameActuel;
        a.m_fBloodTime = b.m_fBloodTime = loin.m_fBloodTime = 0f;
        EngineHost.RunFrames(1);
        Assert.True(a.m_fBloodTime < 0f);
        Assert.Equal(0f, b.m_fBloodTime);
        Assert.Equal(0f, loin.m_fBloodTime);
        Assert.Same(Object.FindObjectOfType<Creator>(), EnemyManager1.getNearCreator(new Vector3(100f, 0f, 100f), Creator.CreaType.JoueurProche));

        // Qui change de case est refiché ; le mort est délié et perd son navigateur et son cercle
        Placer(b, -10f, 60f);
        EngineHost.RunFrames(2);
        Assert.Equal(5049, b.m_iIndex);
        Assert.Same(loin, grille.getFirstEnemi(5049));
        Assert.Same(b, loin.m_pIANext);
        GameObject navigateur = a.m_pCompoNavSimul.gameObject, cercle = a.m_pCollision2DSimul.gameObject;
        a.Kill();
        EngineHost.RunFrames(2);
        Assert.Null(grille.getFirstEnemi(5050));
        Assert.True(navigateur == null && cercle == null);
        Assert.True(a.GetComponent<Ragdoll>().RagdollOn);
    }

    [Fact]
    public void E4_CaracObjetReadsItsStatsChangesLifeBleedsAndSyncsTheDirtyFields()
    {
        IA1 ennemi = Ennemi(40f, 40f);
        Assert.Equal(60, ennemi.m_fVieMax);
        Assert.Equal(60, ennemi.m_fVie);
        // ChangeLife adds the delta: 60 − 25 = 35. SetMaxHealth then restores 60.
        ennemi.ChangeLife(-25);
        Assert.Equal(35, ennemi.m_fVie);
        ennemi.SetMaxHealth();
        Assert.Equal(60, ennemi.m_fVie);

        // Two bleeds in a row and a third after 6 frames leave one destroytimer, while a bleed
        // after 13 frames adds a second. So bleeding has a cooldown longer than 6 frames and at
        // most 13.
        ennemi.saigner();
        ennemi.saigner();
        EngineHost.RunFrames(6);
        ennemi.saigner();
        Assert.Single(Tous<destroytimer>());
        EngineHost.RunFrames(7);
        ennemi.saigner();
        Assert.Equal(2, Tous<destroytimer>().Length);

        EngineHost.RunFrames(10);
        // Ten frames let the pending changes go out, so no dirty bit is left before the life
        // change.
        Assert.Equal(0u, ennemi.syncVarDirtyBits);
        ennemi.ChangeLife(-10);
        Assert.Equal(50, ennemi.m_fVie);
        var ecrit = new NetworkWriter();
        // A delta write returns true once ChangeLife has dirtied the life field; its exact bytes
        // are checked.
        Assert.True(ennemi.OnSerialize(ecrit, false));
        Assert.Equal(new byte[] { 1, 50 }, ecrit.ToArray());
        CaracObjet copie = new GameObject("Copie").AddComponent<CaracObjet>();
        copie.OnDeserialize(new NetworkReader(ecrit), false);
        var tout = new NetworkWriter();
        // With initialState true, every synced field is written. The copies below contrast the
        // full state with the delta.
        ennemi.OnSerialize(tout, true);
        CaracObjet initiale = new GameObject("Initiale").AddComponent<CaracObjet>();
        initiale.OnDeserialize(new NetworkReader(tout), true);

        Creator createur = Object.FindObjectOfType<Creator>();
        // The generated Network property marks the field dirty, so the delta carries the new count
        // of 5.
        createur.Networkm_iMaxCreation = 5;
        var compte = new NetworkWriter();
        createur.OnSerialize(compte, false);
        Creator autre = new GameObject("Autre").AddComponent<Creator>();
        autre.OnDeserialize(new NetworkReader(compte), false);
        Assert.Equal(5, autre.m_iMaxCreation);

        // Un client lit les copies reçues
        Object.FindObjectOfType<NetworkManager>().StopHost();
        Assert.Equal(50, copie.m_fVie);
        // Max life stays 0 on the copy because the delta carried only the changed life. The copy
        // built from the full state has both 50 and 60.
        Assert.Equal(0, copie.m_fVieMax);
        Assert.Equal(new[] { 50, 60 }, new[] { initiale.m_fVie, initiale.m_fVieMax });
        Assert.Equal(5f, initiale.m_fMoveSpeed, 4);
        ennemi.Kill();
        // Kill drops the Health vital's current value to 0.
        Assert.Equal(0, ennemi.GetComponent<RPGStatCollection>().GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue);
    }

    [Fact]
    public void E5_TheCharacterItsAgentAndItsCircleMoveTogetherAndCirclesPushApart()
    {
        IA1 ennemi = Ennemi(60f, 60f, Object.FindObjectOfType<PathPatrol>());
        EngineHost.RunFrames(300);
        Vector3 p = ennemi.transform.position;
        // After 300 frames on the patrol path, both x and z have moved past 60.3.
        Assert.True(p.x > 60.3f && p.z > 60.3f);
        Vector3 nav = ennemi.m_pCompoNavSimul.transform.position;
        // The agent leads by the step of one frame (5 / 60)
        Assert.True(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(nav.x, nav.z)) < 0.1f);
        // The 2D circle's rigidbody stays within 0.02 of the character on the ground plane.
        Assert.True(Vector2.Distance(new Vector2(p.x, p.z), ennemi.m_pCollision2DSimul.m_RigidBody.position) < 0.02f);

        // Spawned 0.2 apart, the two enemies are more than 0.9 apart 30 frames later, pushed by
        // their circles.
        IA1 autre = Ennemi(p.x + 0.2f, p.z);
        EngineHost.RunFrames(30);
        Assert.True(Distance(ennemi, autre) > 0.9f);

        // Posé hors du terrain, il y reste au lieu de partir à l'origine
        IA1 dehors = Ennemi(203f, 100f, Object.FindObjectOfType<PathPatrol>());
        EngineHost.RunFrames(10);
        // The x coordinate stays exactly 203, so nothing moved it.
        Assert.Equal(203f, dehors.transform.position.x);

        // IAPlayer et PathPatrol posent leur navigateur et leur point sur le terrain relevé
        Terrain terrain = Object.FindObjectOfType<Terrain>();
        // Normalized heights of 0.1 across the 257 × 257 grid raise the terrain. The asserts
        // expect this to come out as a height of 5.
        float[,] h = new float[257, 257];
        for (int i = 0; i < 257; i++) for (int j = 0; j < 257; j++) h[i, j] = 0.1f;
        terrain.terrainData.SetHeights(0, 0, h);
        GameObject suivi = new GameObject("Suivi");
        suivi.transform.position = new Vector3(30f, 0f, 40f);
        suivi.AddComponent<IAPlayer>().Navigator = EnemyManager1.m_manager.Navigator_Model;
        PathPatrol point = new GameObject("Point").AddComponent<PathPatrol>();
        point.transform.position = new Vector3(20f, 0f, 20f);
        EngineHost.RunFrames(2);
        // The navigator created for suivi is found by its m_pCible, since no other reference to it
        // is returned.
        NavSimul navigateur = Tous<NavSimul>().Single(n => n.m_pCible == suivi.transform);
        Assert.Equal(new Vector3(30f, 5f, 40f), navigateur.transform.position);
        Assert.Equal(5f, point.transform.position.y);
    }

    /// <summary>A character of the alteration system in the level, walking forward.</summary>
    static EntityManager Entite(float feu = 0.5f)
    {
        GameObject go = new GameObject("Entite");
        // Without gravity, z changes only through the entity's own movement.
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<Animator>();
        EntityManager em = go.AddComponent<EntityManager>();
        em.Speed = 5f;
        em.FireAffinity = feu;
        go.AddComponent<EntityBehavior>().SetDirection(Vector3.forward);
        // One frame runs Start, so the entity is moving before the caller measures it.
        EngineHost.RunFrames(1);
        return em;
    }

    [Fact]
    public void E6_SlowStunAndRootHoldTheEntityBack()
    {
        EntityManager em = Entite();
        float z = em.transform.position.z;
        EngineHost.RunFrames(60);
        // At speed 5, 60 frames (one second at 60 per second) cover 5 units.
        Assert.Equal(5f, em.transform.position.z - z, 2);

        em.AddAlter(AlterationManager.AlterType.Slow, 1f, 1f, 1, 0);
        EngineHost.RunFrames(2);
        z = em.transform.position.z;
        EngineHost.RunFrames(30);
        Assert.Equal(0.5f, em.Slow);
        Assert.Equal(0.5f, em.GetComponent<Animator>().speed);
        // With Slow at 0.5, the 30 frames cover 2.5 × 0.5 = 1.25 units, and the animator also
        // plays at half speed.
        Assert.Equal(1.25f, em.transform.position.z - z, 2);

        em.AddAlter(AlterationManager.AlterType.Slow, 1f, 1f, 2, 0);
        em.AddAlter(AlterationManager.AlterType.Stunt, 1f, 2f, 3, 0);
        EngineHost.RunFrames(2);
        z = em.transform.position.z;
        EngineHost.RunFrames(10);
        // While stunned, z does not change and the Rigidbody freezes position and Y rotation.
        // After 72 frames the constraints are back to None.
        Assert.Equal(z, em.transform.position.z);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY, em.GetComponent<Rigidbody>().constraints);
        EngineHost.RunFrames(60);
        Assert.Equal(RigidbodyConstraints.None, em.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void E6_AlterationsAddUpDotsByResistanceOthersByWillpowerCappedAndExpire()
    {
        EntityManager em = Entite(0.2f);
        em.AddAlter(AlterationManager.AlterType.Dot, 1f, 10f, 1, 1);
        em.AddAlter(AlterationManager.AlterType.Dot, 1f, 10f, 2, 1);
        em.AddAlter(AlterationManager.AlterType.Root, 0.05f, 1.4f, 3, 0);
        em.AddAlter(AlterationManager.AlterType.Root, 0.05f, 0.8f, 4, 0);
        em.AddAlter(AlterationManager.AlterType.Sleep, 0.05f, 0.8f, 5, 0);
        EngineHost.RunFrames(1);
        // Each Dot of 10 is reduced by the fire affinity of 0.2 to 8, and the two add up to 16.
        Assert.Equal(16f, em.Dot, 3);
        Assert.Equal(1f, em.Root);
        // The Sleep of 0.8 reads 0.4, halved. The two Roots, 1.4 + 0.8 = 2.2, halved to 1.1, read
        // 1: the cap.
        Assert.Equal(0.4f, em.Sleep, 3);
        Assert.Equal(RigidbodyConstraints.FreezePosition, em.GetComponent<Rigidbody>().constraints);

        // The return value tells the cases apart. An existing id 5 gives 1, a new id 6 gives 0,
        // and the same call with the final flag set gives 2.
        Assert.Equal(1, em.SetAlteration(AlterationManager.AlterType.Sleep, 1f, 0.2f, 5, 0));
        Assert.Equal(0, em.SetAlteration(AlterationManager.AlterType.Sleep, 1f, 0.2f, 6, 0));
        Assert.Equal(2, em.SetAlteration(AlterationManager.AlterType.Sleep, 1f, 0.2f, 6, 0, true));
        EngineHost.RunFrames(5);
        // The Roots, given 0.05 as their first value, are gone within 5 frames.
        Assert.Equal(0f, em.Root);
        Assert.Equal(0.2f, em.Sleep, 3);
        EngineHost.RunFrames(60);
        // After 65 more frames, the Dots, given 1 as their first value, and the Sleep have
        // expired.
        Assert.Equal(0f, em.Dot);
        Assert.Equal(0f, em.Sleep);
    }
}
