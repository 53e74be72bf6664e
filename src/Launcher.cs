/*
 * The start of the game. It builds in code what the engine loads from the project's scenes and
 * assets: the menu (scene 1), the level (scene 2), the credits, the player, enemy and spell
 * prefabs and the data read through Resources.Load (SpellDatabase, EntityDatabase,
 * InputManager). It registers them with the engine stand-in, loads the menu and hands over to the
 * stand-in's console host. Art is a blank placeholder: renderers, sprites and clips with no content.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Launcher
{
    // Les sorts de la base, un par classe : "nom" ou "nom:classe" quand le code demande un autre nom
    static readonly string[] s_szSorts = {
        "MinoCaC:CaC", "Spell1", "Spell2", "Spell3", "Spell4", "Spell_Heal", "SpellCrane", "SpellTourbilol",
        "spelltourbilol", "SpellVoleeCailloux", "Spellmissile", "missile:impactmissile", "cerclechoc", "fendoir",
        "fleche", "impactRocher", "JumpCailloux:impactjumpMino", "impactoeil", "impactoeil1", "oeil",
        "impactondechoc", "impactondechocGraph", "impactondechocQuad", "motard", "ondechoc", "spellCanalSpawner",
        "spellMinijumpMino", "spellcharge", "spellchargejump", "spelleffondrement", "spelljump", "spelljumpMino",
        "spellondechocParti", "spellshadowWalk", "spellshadowstrike", "spelltornade", "spellunderground" };
    // Les sorts des touches 1 à 4 du joueur
    static readonly string[] s_szSortsJoueur = { "fleche", "Spell_Heal", "spelltornade", "spelljump" };

    static Transform m_pPrefabs;
    static List<GameObject> m_pRacines;
    static SpellDatabase m_pSorts;
    static EntityDatabase m_pEnnemis;
    static GameObject m_pJoueur, m_pNavigateur;
    static Collision2DSimul m_pCollision2D;

    public static void Main(string[] args)
    {
        Console.WriteLine(ConsoleHost.Help);
        Setup();
        ConsoleHost.Run(Console.In);
    }

    /// <summary>
    /// Registers the layers, the data assets and the scenes with the engine, then loads the menu.
    /// The assets are registered before anything reads CreateSpellDatabase or CreateEntityDatabase,
    /// whose static fields load them once.
    /// </summary>
    public static void Setup()
    {
        string[] szLayers = { "player", "mechant", "Destructible", "TransparencibleObject" };
        for (int i = 0; i < szLayers.Length; i++)
            PhysicsHost.RegisterLayer(8 + i, szLayers[i]);
        PhysicsHost.RegisterNavMeshArea(3, "terrain");

        // Les prefabs attendent sous un parent inactif, gardé d'une scène à l'autre
        GameObject pPrefabs = new GameObject("Prefabs");
        pPrefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(pPrefabs);
        m_pPrefabs = pPrefabs.transform;

        SpellDatabase pSorts = m_pSorts = ScriptableObject.CreateInstance<SpellDatabase>();
        foreach (string szSort in s_szSorts)
        {
            string[] szNomClasse = szSort.Split(':');
            GameObject pSort = Objet(szNomClasse[0], m_pPrefabs);
            pSort.AddComponent(typeof(Launcher).Assembly.GetType(szNomClasse[szNomClasse.Length - 1]));
            // Sur la couche Ignore Raycast, que les rayons vers le sol traversent
            pSort.layer = 2;
            SphereCollider pZone = pSort.AddComponent<SphereCollider>();
            pZone.isTrigger = true;
            pZone.radius = 1f;
            pSort.AddComponent<Rigidbody>().useGravity = false;
            // Le lanceur est toujours exclu : un sort de joueur touche les ennemis, un sort d'ennemi le joueur
            pSorts.Add(new SpellObject { name = szNomClasse[0], Prefab = pSort, m_fRange = 15f, minRange = 2f,
                targetLayerMask = LayerMask.GetMask("player", "mechant", "Destructible"), dominance = 1f, spellStat = new RPGStatSpell(10, 100, 10, 2f) });
        }
        EngineHost.RegisterResource("SpellDatabase", pSorts);
        EngineHost.RegisterResource("EntityDatabase", m_pEnnemis = Ennemis(pSorts));
        EngineHost.RegisterResource("InputManager", ScriptableObject.CreateInstance<InputManager>());

        m_pJoueur = Joueur(pSorts);
        DetailsSorts(pSorts, m_pJoueur);
        // Le navigateur et le cercle 2D que EnemyManager1 donne à chaque personnage
        m_pNavigateur = Objet("Navigator", m_pPrefabs);
        // Arrêté puis relancé toutes les quelques frames, il prend sa vitesse en une frame
        m_pNavigateur.AddComponent<NavMeshAgent>().acceleration = 1000f;
        m_pNavigateur.AddComponent<NavSimul>();
        GameObject pCollision = Objet("Collision2D", m_pPrefabs);
        pCollision.AddComponent<Rigidbody2D>();
        pCollision.AddComponent<CircleCollider2D>();
        m_pCollision2D = pCollision.AddComponent<Collision2DSimul>();

        EngineHost.RegisterScene(1, "Menu", Menu);
        EngineHost.RegisterScene(2, "Niveau", Niveau);
        // Le générique : son canvas, que NetworkManagerCustom rallume dans toute scène de jeu
        EngineHost.RegisterScene(3, "GeneriqueFin", () => Scene(() => Objet("Canvas", null).AddComponent<Canvas>()));
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    /// <summary>
    /// A new object under parent; without one it is a root of the scene being built, left
    /// inactive until the scene is complete so that each Awake finds its fields set, as the engine
    /// loads a scene.
    /// </summary>
    static GameObject Objet(string szNom, Transform pParent, string szTag = null)
    {
        GameObject go = new GameObject(szNom);
        if (pParent != null)
        {
            go.transform.SetParent(pParent, false);
        }
        else
        {
            go.SetActive(false);
            m_pRacines.Add(go);
        }
        if (szTag != null)
            go.tag = szTag;
        return go;
    }

    static void Scene(Action build)
    {
        m_pRacines = new List<GameObject>();
        build();
        foreach (GameObject go in m_pRacines)
            go.SetActive(true);
    }

    /// <summary>
    /// What each spell prefab of the base reads besides its class: its times, the effect prefabs it
    /// spawns, and on the player the hands, the spell lists of SpellEnemy and a body that jumps.
    /// </summary>
    static void DetailsSorts(SpellDatabase pSorts, GameObject pJoueur)
    {
        GameObject pEffet = Objet("Effet", m_pPrefabs);
        pEffet.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        Func<string, GameObject> Sort = szNom => pSorts[szNom].Prefab;
        Sort("Spell1").GetComponent<Spell1>().Duration = 0.5f;
        Sort("Spell2").GetComponent<Spell2>().Duration = 0.5f;
        Sort("Spell3").GetComponent<Spell3>().Duration = 0.5f;
        Sort("Spell4").GetComponent<Spell4>().Duration = 1f;
        Sort("Spell_Heal").GetComponent<Spell_Heal>().Duration = 1f;
        Sort("SpellCrane").GetComponent<SpellCrane>().m_pPrefabEffet = pEffet;
        SpellTourbilol pTourbilol = Sort("SpellTourbilol").GetComponent<SpellTourbilol>();
        pTourbilol.Duration = 1f;
        pTourbilol.spell_effect = pEffet;
        // Le caillou de la volée suit le sort dont il lit la durée et la cible
        SpellVoleeCailloux pVolee = Sort("SpellVoleeCailloux").GetComponent<SpellVoleeCailloux>();
        pVolee.Duration = 0.1f;
        pVolee.DealsDamagesOn = "Enemy";
        pVolee.CaillouPrefab = Objet("Caillou", pVolee.transform);
        pVolee.CaillouPrefab.AddComponent<CaillouScript>().Spell = pVolee;
        pVolee.CaillouPrefab.AddComponent<SphereCollider>().isTrigger = true;
        Sort("impactoeil1").GetComponent<impactoeil1>().m_fSmoot = 1f;
        Sort("motard").GetComponent<Rigidbody>().useGravity = true;
        Sort("impactondechocQuad").AddComponent<MeshRenderer>();
        GameObject pCailloux = Objet("Cailloux", m_pPrefabs);
        pCailloux.AddComponent<impactondechocCaillou>();
        pCailloux.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        Sort("ondechoc").GetComponent<ondechoc>().m_pModelCailloux = pCailloux;
        spellCanalSpawner pCanal = Sort("spellCanalSpawner").GetComponent<spellCanalSpawner>();
        pCanal.m_ModelEffetSurPuit = pCanal.m_ModelEffetSurMain = pEffet;
        Sort("spellMinijumpMino").GetComponent<spellMinijumpMino>().m_Cailloux = pEffet;
        Sort("spellcharge").GetComponent<spellcharge>().m_impact = pEffet;
        Sort("spellchargejump").GetComponent<spellchargejump>().m_poussiere = pEffet;
        spellunderground pSousTerre = Sort("spellunderground").GetComponent<spellunderground>();
        pSousTerre.m_TrouPrefab = pSousTerre.m_PoussierePrefab = pEffet;

        pJoueur.GetComponent<CaracObjet>().m_pMain = new[] { pJoueur.transform.Find("attack") };
        pJoueur.AddComponent<SpellEnemy>();
    }

    static EntityDatabase Ennemis(SpellDatabase pSorts)
    {
        GameObject pEnnemi = Objet("Enemy Distance", m_pPrefabs);
        pEnnemi.layer = LayerMask.NameToLayer("mechant");
        pEnnemi.tag = "Enemy";
        pEnnemi.AddComponent<RPGDefaultStats>();
        IA1 pIA = pEnnemi.AddComponent<IA1>();
        // Le sang de saigner, retiré après une seconde
        GameObject pSang = Objet("Sang", m_pPrefabs);
        pSang.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        pSang.AddComponent<destroytimer>().m_fTimer = 1f;
        pIA.m_Sang = pSang;
        pEnnemi.AddComponent<SpellContainer>();
        pEnnemi.AddComponent<Ragdoll>();
        // Les états que lit IA1 : un coup reçu (RandTakeDamages 0 ou 1) passe par un état de tag TakeDam
        Animator pAnim = pEnnemi.AddComponent<Animator>();
        pAnim.AddState("idle");
        for (int i = 0; i < 2; i++)
        {
            pAnim.AddState("TakeDam" + (i + 1), 0.5f, "TakeDam");
            pAnim.AddTransition("Any", "TakeDam" + (i + 1), "RandTakeDamages==" + i);
            pAnim.AddTransition("TakeDam" + (i + 1), "idle");
        }
        pAnim.SetInteger("RandTakeDamages", -1);
        pAnim.SetInteger("RandAttack", -1);
        pEnnemi.AddComponent<AudioSource>().playOnAwake = false;
        pEnnemi.AddComponent<PlayerSourceBehavior>().Clips = new[] { AudioClip.Create("cri", 44100, 1, 44100, false) };
        pEnnemi.AddComponent<MeshRenderer>();
        SphereCollider pCollider = pEnnemi.AddComponent<SphereCollider>();
        pCollider.center = new Vector3(0f, 0.5f, 0f);
        Objet("polySurface7", Objet("fin", pEnnemi.transform).transform).AddComponent<MeshRenderer>();

        EntityObject pEntite = new EntityObject("Enemy Distance", pEnnemi, pEnnemi.layer);
        pEntite.serialattribute.Add(new EntityObject.SerializedAttrib(RPGStatType.Health, 60));
        pEntite.serialattribute.Add(new EntityObject.SerializedAttrib(RPGStatType.MoveSpeed, 500));
        pEntite.spells = new int[] { pSorts["fleche"].Index };
        EntityDatabase pBase = ScriptableObject.CreateInstance<EntityDatabase>();
        pBase.Add(pEntite);
        return pBase;
    }

    /// <summary>The player prefab that the NetworkManager spawns for each player.</summary>
    static GameObject Joueur(SpellDatabase pSorts)
    {
        GameObject pJoueur = Objet("Player", m_pPrefabs, "Player");
        pJoueur.layer = LayerMask.NameToLayer("player");
        pJoueur.transform.position = new Vector3(100f, 0f, 100f);
        pJoueur.AddComponent<Player_Network_Setup>();
        pJoueur.AddComponent<NetworkInfo>();
        pJoueur.AddComponent<RPGDefaultStats>();
        pJoueur.AddComponent<CaracObjet>();
        // Le repère du clic, retiré à la fin de son animation
        GameObject pRepere = Objet("FeedBack", m_pPrefabs);
        pRepere.AddComponent<FeedBackDestinationScript>();
        Objet("anneau", pRepere.transform).AddComponent<Animator>().AddState("clic", 0.5f);
        pJoueur.AddComponent<MovePlayerScript>().FeedBackPrefab = pRepere;
        pJoueur.AddComponent<SpellPlayer>().MOUSEPrefab = Objet("Curseur", m_pPrefabs);
        pJoueur.AddComponent<SpellContainer>().spells = Array.ConvertAll(s_szSortsJoueur, szSort => pSorts[szSort]);
        pJoueur.AddComponent<AudioSource>().playOnAwake = false;
        PlayerSourceBehavior pVoix = pJoueur.AddComponent<PlayerSourceBehavior>();
        // Deux voix par groupe, une pour l'ulti : blessure, provocation, attaque, sort, ulti, marche, attentes, vie basse
        pVoix.Clips = new AudioClip[17];
        for (int i = 0; i < pVoix.Clips.Length; i++)
            pVoix.Clips[i] = AudioClip.Create("voix" + i, 44100, 1, 44100, false);
        pVoix.FirstIndexHurt = 0; pVoix.LastIndexHurt = 1;
        pVoix.FirstIndexProvoc = 2; pVoix.LastIndexProvoc = 3;
        pVoix.FirstIndexAttack = 4; pVoix.LastIndexAttack = 5;
        pVoix.FirstIndexSpell = 6; pVoix.LastIndexSpell = 7;
        pVoix.IndexUlti = 8;
        pVoix.FirstIndexWalk = 9; pVoix.LastIndexWalk = 10;
        pVoix.FirstIndexIdle1 = 11; pVoix.LastIndexIdle1 = 12;
        pVoix.FirstIndexIdle2 = 13; pVoix.LastIndexIdle2 = 14;
        pVoix.FirstIndexLowLife = 15; pVoix.LastIndexLowLife = 16;
        pVoix.SoundCoolddown = 2f;
        pJoueur.AddComponent<Animator>();
        // Un corps pesant, que les sorts de saut lancent
        pJoueur.AddComponent<Rigidbody>();
        // Le corps du joueur, à la hauteur où IA1 le cherche du regard (2 au-dessus du sol)
        SphereCollider pCorpsJoueur = pJoueur.AddComponent<SphereCollider>();
        pCorpsJoueur.center = new Vector3(0f, 1.1f, 0f);
        pCorpsJoueur.radius = 1.1f;
        pJoueur.AddComponent<LineRenderer>();
        Objet("totor", Objet("attack", pJoueur.transform).transform).AddComponent<MeshRenderer>();
        // La flèche qui montre l'autre joueur
        Objet("Boussole", pJoueur.transform).AddComponent<Compass>().Player = pJoueur.transform;
        JoueurAnimeEtSorts(pJoueur, pSorts);
        return pJoueur;
    }

    /// <summary>
    /// What the player's animator controller, voice and spells hold in the engine's assets: the
    /// idle, run and the three attack clips of the combo (each one chains to the next while the
    /// attack goes on, after a blend of one frame past its end, the frame where MovePlayerScript
    /// sees the clip end), the voice in its delayed random mode, the
    /// circle WhereSpell draws at the aimed point, and the melee hitbox's life and reach.
    /// </summary>
    static void JoueurAnimeEtSorts(GameObject pJoueur, SpellDatabase pSorts)
    {
        Animator pAnim = pJoueur.GetComponent<Animator>();
        pAnim.AddState("Idle", 1f);
        pAnim.AddState("Run", 1f);
        string[] szCombo = { "Take 001 0", "Take 001 1", "Take 001 3" };
        foreach (string szClip in szCombo)
        {
            pAnim.AddState(szClip, 0.59f);
            pAnim.AddTransition(szClip, "Idle", "!IsAttacking");
        }
        pAnim.AddTransition("Idle", "Run", "IsMoving");
        pAnim.AddTransition("Run", "Idle", "!IsMoving");
        pAnim.AddTransition("Idle", szCombo[0], "IsAttacking", "Combo==0");
        pAnim.AddTransition("Run", szCombo[0], "IsAttacking", "Combo==0");
        for (int i = 0; i < szCombo.Length; i++)
            pAnim.AddTransition(szCombo[i], szCombo[(i + 1) % szCombo.Length], "IsAttacking", "exit>=1.03");

        PlayerSourceBehavior pVoix = pJoueur.GetComponent<PlayerSourceBehavior>();
        pVoix.PlayingBehaviour = PlayerSourceBehavior.PlayBehave.EventDelay;
        pVoix.ChoosingTrackBehavior = PlayerSourceBehavior.ChoosingTrackBehave.Random;

        GameObject pZone = Objet("ZoneSort", pJoueur.transform);
        pZone.AddComponent<LineRenderer>();
        pZone.AddComponent<WhereSpell>();

        GameObject pCaC = pSorts["MinoCaC"].Prefab;
        pCaC.GetComponent<CaC>().Duration = 0.3f;
        pCaC.GetComponent<SphereCollider>().radius = 3f;
    }

    static void Menu()
    {
        Scene(() =>
        {
            CanvasMenu("Canvas");

            GameObject pReseau = Objet("NetworkManager", null, "NetworkManagerCustom");
            NetworkManagerCustom pManager = pReseau.AddComponent<NetworkManagerCustom>();
            pManager.playerPrefab = m_pJoueur;
            pManager.onlineScene = "Niveau";
            pManager.offlineScene = "Menu";
            Panneau(pManager);
            pReseau.AddComponent<MenuOptionScript>();
        });
    }

    /// <summary>The custom panel's buttons show blank art, each named after its button.</summary>
    static void Panneau(NetworkManagerCustom pManager)
    {
        pManager.SprtRefresh = new Texture2D(1, 1) { name = "Actualiser" };
        pManager.SprtCreer = new Texture2D(1, 1) { name = "Creer" };
        pManager.SprtQuitter = new Texture2D(1, 1) { name = "Fermer" };
        pManager.SprtBouttonRejoindre = new Texture2D(1, 1) { name = "Rejoindre" };
    }

    /// <summary>
    /// A canvas with the menu's buttons. The level holds one too ("CanvasMenu"), since the lobby's
    /// message boxes disable those buttons in every scene (NetworkManagerCustom.OnGUI finds them by
    /// name); nothing is wired to them there.
    /// </summary>
    static void CanvasMenu(string szNom)
    {
        GameObject pCanvas = Objet(szNom, null);
        pCanvas.AddComponent<Canvas>();
        foreach (string szBouton in new[] { "ButtonStartHost", "ButtonSettingJoin", "ButtonSettings", "ButtonCredit", "ButtonCreajeux", "ButtonQuit" })
            Objet(szBouton, pCanvas.transform).AddComponent<Button>();
    }

    static void Niveau()
    {
        Scene(() =>
        {
            CanvasMenu("CanvasMenu");
            GameObject pSol = Objet("Terrain", null);
            TerrainData pDonnees = new TerrainData { heightmapResolution = 257, size = new Vector3(200f, 50f, 200f) };
            Terrain pTerrain = pSol.AddComponent<Terrain>();
            pTerrain.terrainData = pDonnees;
            pSol.AddComponent<TerrainCollider>().terrainData = pDonnees;

            EnemyManager1 pManager = Objet("EnemyManager1", null, "EnemyManager").AddComponent<EnemyManager1>();
            pManager.m_pTerrainColl = pTerrain;
            pManager.Navigator_Model = m_pNavigateur;
            pManager.Collision2DSimul_Model = m_pCollision2D;

            GameObject pCamera = Objet("Main Camera", null, "MainCamera");
            pCamera.transform.position = new Vector3(100f, 12f, 92f);
            pCamera.AddComponent<Camera>();
            pCamera.AddComponent<AudioSource>();
            CameraPattern pPattern = pCamera.AddComponent<CameraPattern>();
            pPattern.Offset = new Vector3(0f, 12f, -8f);
            pPattern.Smoothing = 5f;
            pPattern.Target = pSol.transform;
            pCamera.AddComponent<HideObject>();

            SpellManager pSorts = Objet("SpellManager", null, "SpellManager").AddComponent<SpellManager>();
            pSorts.Spells = Array.ConvertAll(s_szSortsJoueur, szSort => m_pSorts[szSort].Prefab.transform);
            pSorts.nbSorts = 3;
            pSorts.nbSortsEnemies = 1;

            GameObject pHud = Objet("HUD", null);
            pHud.AddComponent<Canvas>();
            GameObject pVie = Objet("hudvie", pHud.transform);
            pVie.AddComponent<Image>();
            pVie.AddComponent<hudvie>();
            Objet("ChiffreVie", pVie.transform).AddComponent<Text>();
            for (int i = 0; i < 4; i++)
            {
                GameObject pIcone = Objet("hudIconeSpell", pHud.transform);
                pIcone.AddComponent<Image>();
                pIcone.AddComponent<hudIconeSpell>().m_iNumeroSort = i;
                Objet("cooldown", pIcone.transform).AddComponent<Image>();
            }
            GameObject pOr = Objet("GoldText", pHud.transform);
            pOr.AddComponent<Text>();
            pOr.AddComponent<GoldText>();
            GameObject pHorloge = Objet("Horloge", pHud.transform);
            pHorloge.AddComponent<Text>();
            pHorloge.AddComponent<Horloge>();
            GameObject pAlerte = Objet("AlerteVieBasse", pHud.transform);
            pAlerte.AddComponent<Image>();
            pAlerte.AddComponent<AlerteVieBasse>();
            Objet("ButtonDisconnect", pHud.transform, "ButtonDisconnect").AddComponent<Button>();

            Objet("LancementFin", null).AddComponent<LancementFin>();

            GameObject pChemin = Objet("PathPatrol", null);
            pChemin.transform.position = new Vector3(130f, 0f, 130f);
            PathPatrol pPatrouille = pChemin.AddComponent<PathPatrol>();
            pPatrouille.m_pNextPath = pPatrouille;
            pPatrouille.m_fWaitTime = 2f;
            GameObject pCreateur = Objet("Creator", null);
            pCreateur.transform.position = new Vector3(130f, 0f, 130f);
            Creator pCreator = pCreateur.AddComponent<Creator>();
            pCreator.NameParentGO = "";
            pCreator.m_ObjectModel = new[] { m_pEnnemis["Enemy Distance"].Prefab };
            pCreator.m_iMaxCreation = 2;
            pCreator.m_fTimeBetweenCreation = 10f;
            pCreator.m_pPathPatrol = pPatrouille;
        });
    }
}
