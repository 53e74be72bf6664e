// The player in the launcher's level (P2-P6) and the life of a database spell (S1): clicks and keys
// through the stand-in's input, as a player gives them through the console host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the "Engine" collection so these tests never run alongside the other engine test classes.
/// </summary>
[Collection("Engine")]
public class PlayerTests : IDisposable
{
    /// <summary>
    /// Each test gets a new Jeu, so the engine, the static flags and the databases start fresh.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>
    /// Projects a world point through the main camera and places the mouse there, so clicks land on
    /// that point.
    /// </summary>
    static void Viser(Vector3 monde) { Input.mousePosition = Camera.main.WorldToScreenPoint(monde); }

    /// <summary>
    /// Holds the button for one frame and releases it for another, so the scripts see both a press
    /// and a release.
    /// </summary>
    static void Clic(KeyCode bouton, Vector3 monde)
    {
        Viser(monde);
        Input.Press(bouton);
        EngineHost.RunFrames(1);
        Input.Release(bouton);
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// Spawns an "Enemy Distance" entity, runs two frames so it exists, and takes the last IA1
    /// found as the new one.
    /// </summary>
    static GameObject Ennemi(Vector3 position)
    {
        EntitySpawn.CmdInstanciateEntity("Enemy Distance", position, Quaternion.identity, null);
        EngineHost.RunFrames(2);
        return UnityEngine.Object.FindObjectsOfType<IA1>().Last().gameObject;
    }

    static float Distance(GameObject go, Vector3 point) { return Vector3.Distance(go.transform.position, point); }

    /// <summary>
    /// Counts objects by exact name; spawned copies carry the "(Clone)" suffix.
    /// </summary>
    static int Nombre(string nom) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == nom); }

    /// <summary>
    /// Reads a vital's current value, which can sit below its maximum.
    /// </summary>
    static int Vital(GameObject go, RPGStatType type) { return go.GetComponent<RPGStatCollection>().GetStat<RPGVital>(type).StatCurrentValue; }

    /// <summary>
    /// Reads a stat's computed value, which includes any active modifiers.
    /// </summary>
    static int Stat(GameObject go, RPGStatType type) { return go.GetComponent<RPGStatCollection>().GetStat(type).StatValue; }

    [Fact]
    public void P2_AClickOnTheGroundWalksThereWithItsMarkerInBothSchemes()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;

        // Un point du sol plat au fond de la boîte du terrain (95.3, 0, 105.3), la caméra posée
        EngineHost.RunFrames(55);
        Input.mousePosition = new Vector3(320f, 536f, 0f);
        // Holding the right button for two frames leaves a single click marker in the scene.
        Input.Press(KeyCode.Mouse1);
        EngineHost.RunFrames(2);
        Input.Release(KeyCode.Mouse1);
        Assert.Equal(1, Nombre("FeedBack(Clone)"));
        EngineHost.RunFrames(30);
        // A second click while the first marker still shows leaves only one marker.
        Clic(KeyCode.Mouse1, new Vector3(100f, 0f, 103f));
        Assert.Equal(1, Nombre("FeedBack(Clone)"));
        EngineHost.RunFrames(30);
        // The marker disappears on its own after 30 frames.
        Assert.Equal(0, Nombre("FeedBack(Clone)"));
        EngineHost.RunFrames(200);
        Assert.True(Distance(joueur, new Vector3(100f, 0f, 103f)) < 1f);

        // With one button, inverted, the left button walks instead of the right.
        MovePlayerScript.OneButton = MovePlayerScript.ButtonInversed = true;
        Clic(KeyCode.Mouse0, new Vector3(97f, 0f, 103f));
        Assert.Equal(1, Nombre("FeedBack(Clone)"));
        EngineHost.RunFrames(240);
        Assert.True(Distance(joueur, new Vector3(97f, 0f, 103f)) < 1f);
    }

    [Fact]
    public void P2_TheOlderControlScriptWalksThePlayerToo()
    {
        GameObject modele = UnityEngine.Object.FindObjectOfType<NetworkManagerCustom>().playerPrefab;
        // DestroyImmediate removes the component from the prefab at once, so the player that
        // JouerSeul spawns carries only the older script.
        UnityEngine.Object.DestroyImmediate(modele.GetComponent<MovePlayerScript>());
        modele.AddComponent<MovePlayerScriptold>();
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        // SpellPlayer reads MovePlayerScript, which this player does not have
        joueur.GetComponent<SpellPlayer>().enabled = false;
        // Before any click its update runs to the end, where the idle time counts
        EngineHost.RunFrames(3);
        Assert.True(joueur.GetComponent<Animator>().GetFloat("IdleTime") > 0f);

        // It walks toward the point and stops 5 units short, where it would start a combo
        Clic(KeyCode.Mouse1, new Vector3(100f, 0f, 109f));
        EngineHost.RunFrames(300);
        // A precision of 0 compares the two distances rounded to whole units.
        Assert.Equal(5f, Distance(joueur, new Vector3(100f, 0f, 109f)), 0);

        // One-button scheme: a left click on a target of layer 8 near it hits it
        joueur.GetComponent<MovePlayerScriptold>().Mouse2But = false;
        // A target 3 units ahead is near enough that the click attacks it instead of walking
        // toward it.
        GameObject cible = Ennemi(joueur.transform.position + new Vector3(0f, 0f, 3f));
        cible.layer = 8;
        Clic(KeyCode.Mouse0, cible.transform.position + Vector3.up * 0.5f);
        Assert.Equal(1, Nombre("MinoCaC(Clone)"));
    }

    [Fact]
    public void P3_AClickOnAnEnemyWalksToItAndEachComboStepHurtsIt()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        // The enemy's health is read before the attack so the loss can be measured.
        GameObject ennemi = Ennemi(new Vector3(100f, 0f, 106f));
        int iVie = ennemi.GetComponent<CaracObjet>().m_fVie;
        Animator anim = joueur.GetComponent<Animator>();

        Clic(KeyCode.Mouse0, ennemi.transform.position + Vector3.up * 0.5f);
        var etapes = new List<string>();
        // Runs at most 400 frames, stopping once three attack clips have played and the player is
        // idle again.
        for (int i = 0; i < 400 && !(etapes.Count == 3 && anim.CurrentStateName == "Idle"); i++)
        {
            // One click in each attack clip chains the next step, none after the third
            string szEtat = anim.CurrentStateName;
            // A clip counts as a new step the first frame its "Take" state appears.
            bool bNouvelle = szEtat.StartsWith("Take") && !etapes.Contains(szEtat);
            if (bNouvelle)
                etapes.Add(szEtat);
            // The click in the second clip chains the third step, after which the chain starts again
            if (bNouvelle && etapes.Count == 3)
                Assert.Equal(0, joueur.GetComponent<MovePlayerScript>().Combo);
            Viser(ennemi.transform.position + Vector3.up * 0.5f);
            // The button is pressed only in the first frame of each of the first two clips and
            // released otherwise, so each press counts as a fresh click.
            if (bNouvelle && etapes.Count < 3) Input.Press(KeyCode.Mouse0); else Input.Release(KeyCode.Mouse0);
            EngineHost.RunFrames(1);
        }

        // The chain plays three clips, skipping "Take 001 2".
        Assert.Equal(new[] { "Take 001 0", "Take 001 1", "Take 001 3" }, etapes);
        Assert.True(Distance(joueur, ennemi.transform.position) < 4.5f);
        // Three hits of 10 each take 30 health.
        Assert.Equal(iVie - 30, ennemi.GetComponent<CaracObjet>().m_fVie);
        Assert.True(Nombre("Sang(Clone)") >= 1);
        // No melee hit object is left once the chain ends.
        Assert.Equal(0, Nombre("MinoCaC(Clone)"));
    }

    // Runs the attack that a click on the enemy starts, with one click in its first clip at the point given,
    // until the player is idle again; returns the clips played
    static List<string> Combo(Animator anim, GameObject ennemi, Vector3 second)
    {
        Clic(KeyCode.Mouse0, ennemi.transform.position + Vector3.up * 0.5f);
        var etapes = new List<string>();
        // Stops once at least one clip has played and the player is idle, or after 400 frames.
        for (int i = 0; i < 400 && !(etapes.Count > 0 && anim.CurrentStateName == "Idle"); i++)
        {
            bool bNouvelle = anim.CurrentStateName.StartsWith("Take") && !etapes.Contains(anim.CurrentStateName);
            if (bNouvelle)
                etapes.Add(anim.CurrentStateName);
            Viser(second);
            // Only the first clip gets a click, aimed at the point given, so the result shows
            // whether that click chained a second clip.
            if (bNouvelle && etapes.Count == 1) Input.Press(KeyCode.Mouse0); else Input.Release(KeyCode.Mouse0);
            EngineHost.RunFrames(1);
        }
        return etapes;
    }

    [Fact]
    public void P3_SlowClipsHitOnceEachAndAClickOnTheGroundChainsToo()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        GameObject ennemi = Ennemi(new Vector3(100f, 0f, 106f));
        int iVie = ennemi.GetComponent<CaracObjet>().m_fVie;
        Animator anim = joueur.GetComponent<Animator>();
        // Slower clips stay some frames past their end before the next one: still one hit per clip
        anim.speed = 0.5f;
        int iClips = Combo(anim, ennemi, ennemi.transform.position + Vector3.up * 0.5f).Count;
        // The extra frames let the last clip's hit land before the health is read.
        EngineHost.RunFrames(60);
        Assert.Equal(iVie - 10 * iClips, ennemi.GetComponent<CaracObjet>().m_fVie);

        anim.speed = 1f;
        // A click on open ground during the first clip still chains the second.
        Assert.Contains("Take 001 1", Combo(anim, ennemi, new Vector3(97f, 0f, 103f)));
    }

    [Fact]
    public void P4_OnlyWhatIsUnderTheCursorIsOutlined()
    {
        m_jeu.JouerSeul();
        GameObject a = Ennemi(new Vector3(97f, 0f, 106f));
        GameObject b = Ennemi(new Vector3(103f, 0f, 106f));
        GameObject caisse = new GameObject("Caisse");
        // The box is put on the Destructible layer and given a collider and a renderer so it can
        // be hovered and outlined.
        caisse.layer = LayerMask.NameToLayer("Destructible");
        caisse.transform.position = new Vector3(100f, 0.5f, 103f);
        caisse.AddComponent<BoxCollider>();
        caisse.AddComponent<MeshRenderer>();
        // Returns the shader name on an object's own renderer, or on the enemy mesh found at
        // "fin/polySurface7".
        Func<GameObject, string> contour = go => (go.GetComponent<Renderer>() ?? go.transform.Find("fin/polySurface7").GetComponent<Renderer>()).material.shader.name;

        // Hovers each object in turn and finally bare ground; only the hovered object uses the
        // outline shader, and exactly one object carries the Outlined tag, none when nothing is
        // hovered.
        foreach (GameObject survol in new[] { a, b, caisse, null })
        {
            Viser(survol == null ? new Vector3(100f, 0f, 98f) : survol.transform.position + Vector3.up * 0.5f);
            EngineHost.RunFrames(1);
            foreach (GameObject go in new[] { a, b, caisse })
                Assert.Equal(go == survol ? "Custom/Outlined" : "Standard", contour(go == caisse ? go : go.transform.Find("fin/polySurface7").gameObject));
            Assert.Equal(survol == null ? 0 : 1, GameObject.FindGameObjectsWithTag("Outlined").Length);
        }
    }

    [Fact]
    public void P5_AKeyAimsAndCastsItsSpellWithinRangeThenWaitsItsCooldown()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        SpellPlayer sorts = joueur.GetComponent<SpellPlayer>();
        LineRenderer cercle = joueur.transform.Find("ZoneSort").GetComponent<LineRenderer>();

        Viser(new Vector3(100f, 0f, 106f));
        // Holding the key aims the spell: the range flag and the aiming circle show while it is
        // held.
        Input.Press(KeyCode.Alpha1);
        EngineHost.RunFrames(2);
        Assert.True(sorts.isInRange[0]);
        Assert.True(cercle.enabled);
        // The circle's centre is the average of its line points, which must lie within 0.2 of the
        // aimed point.
        Vector3 centre = Enumerable.Range(0, cercle.positionCount).Aggregate(Vector3.zero, (s, i) => s + cercle.GetPosition(i)) / cercle.positionCount;
        Assert.True(Vector3.Distance(centre, sorts.hit.point) < 0.2f);

        // A point 24 units further away is out of range, and the flag clears.
        Viser(new Vector3(100f, 0f, 130f));
        EngineHost.RunFrames(1);
        Assert.False(sorts.isInRange[0]);
        // Releasing the key casts; the arrow stands 15 units from the player, to one decimal, and
        // the cooldown starts at 2 s.
        Input.Release(KeyCode.Alpha1);
        EngineHost.RunFrames(1);
        GameObject fleche = UnityEngine.Object.FindObjectOfType<fleche>().gameObject;
        Assert.Equal(15f, Vector3.Distance(fleche.transform.position, joueur.transform.position), 1);
        Assert.Equal(2f, sorts.m_fCooldown[0], 1);

        // Pressing again while the cooldown runs casts nothing, so only one arrow exists.
        Input.Press(KeyCode.Alpha1);
        EngineHost.RunFrames(1);
        Input.Release(KeyCode.Alpha1);
        EngineHost.RunFrames(1);
        Assert.Equal(1, Nombre("fleche(Clone)"));
    }

    [Fact]
    public void P6_TheVoicePlaysTheGroupAskedForOnceItsCooldownAllows()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        AudioSource source = joueur.GetComponent<AudioSource>();
        PlayerSourceBehavior voix = joueur.GetComponent<PlayerSourceBehavior>();
        // Gives the playing clip's name, or an empty string when the source is silent.
        Func<string> joue = () => source.isPlaying ? source.clip.name : "";

        // A long walk, the button held: the walk voice, then no idle voice comes in between
        Viser(new Vector3(100f, 0f, 110f));
        // Holding the button keeps the player walking, which plays one of the walk voices.
        Input.Press(KeyCode.Mouse1);
        EngineHost.RunFrames(2);
        Assert.Contains(joue(), new[] { "voix9", "voix10" });

        // Setting health to 20 plays one of the voices in the 15 or 16 group.
        joueur.GetComponent<RPGStatCollection>().GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue = 20;
        EngineHost.RunFrames(2);
        Assert.Contains(joue(), new[] { "voix15", "voix16" });
        // A hurt request made here is not played: after 90 frames the source is silent.
        voix.AllowPlay = true;
        voix.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Hurt;
        EngineHost.RunFrames(90);
        Assert.Equal("", joue());

        EngineHost.RunFrames(200);
        Assert.Equal("", joue());
        // After 200 more frames the same request is allowed and plays one of the hurt voices.
        voix.AllowPlay = true;
        voix.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Hurt;
        EngineHost.RunFrames(3);
        Assert.Contains(joue(), new[] { "voix0", "voix1" });
    }

    [Fact]
    public void P6_SoundSourcesPlayByTheirModeAndATriggerSoundsOnThePlayer()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        // Each clip is 4410 samples at 44100 Hz, a tenth of a second long.
        AudioClip[] clips = { AudioClip.Create("a", 4410, 1, 44100, false), AudioClip.Create("b", 4410, 1, 44100, false) };
        // Tries every combination of play mode and track choice on a new sound object.
        foreach (AudioSourceBehaviour.PlayBehave jeu in Enum.GetValues(typeof(AudioSourceBehaviour.PlayBehave)))
            foreach (AudioSourceBehaviour.ChoosingTrackBehave choix in Enum.GetValues(typeof(AudioSourceBehaviour.ChoosingTrackBehave)))
            {
                GameObject go = new GameObject("Son");
                go.AddComponent<AudioSource>().playOnAwake = false;
                AudioSourceBehaviour son = go.AddComponent<AudioSourceBehaviour>();
                son.PlayingBehaviour = jeu;
                son.ChoosingTrackBehavior = choix;
                son.Clips = clips;
                // Only the delay mode gets a 2 s cooldown, which blocks its second play.
                son.SoundCoolddown = jeu == AudioSourceBehaviour.PlayBehave.EventDelay ? 2f : 0f;
                EngineHost.RunFrames(3);
                // Before AllowPlay only the repeating mode is already playing.
                Assert.Equal(jeu == AudioSourceBehaviour.PlayBehave.Repeating, go.GetComponent<AudioSource>().isPlaying);
                son.AllowPlay = true;
                EngineHost.RunFrames(3);
                Assert.True(go.GetComponent<AudioSource>().isPlaying);
                // 0.2 s plus tard, le clip fini : le mode à délai attend ses 2 s
                EngineHost.RunFrames(12);
                son.AllowPlay = true;
                EngineHost.RunFrames(3);
                Assert.Equal(jeu != AudioSourceBehaviour.PlayBehave.EventDelay, go.GetComponent<AudioSource>().isPlaying);
            }
        // Au hasard, le dernier clip sort aussi
        AudioSourceBehaviour hasard = new GameObject("Hasard", typeof(AudioSource)).AddComponent<AudioSourceBehaviour>();
        hasard.Clips = clips;
        hasard.ChoosingTrackBehavior = AudioSourceBehaviour.ChoosingTrackBehave.Random;
        hasard.PlayingBehaviour = AudioSourceBehaviour.PlayBehave.Repeating;
        var joues = new HashSet<string>();
        // Sixty frames of random choice must include the last clip, so the random pick reaches the
        // final index.
        for (int i = 0; i < 60; i++) { EngineHost.RunFrames(1); joues.Add(hasard.GetComponent<AudioSource>().clip.name); }
        Assert.Contains("b", joues);

        GameObject declencheur = new GameObject("TriggerSound");
        declencheur.transform.position = joueur.transform.position;
        declencheur.AddComponent<SphereCollider>().isTrigger = true;
        // The clip is one second long, 44100 samples at 44100 Hz, so it is still playing when
        // checked.
        declencheur.AddComponent<TriggerSound>().SoundPlayed = AudioClip.Create("porte", 44100, 1, 44100, false);
        // Un caillou entre aussi, sans erreur
        GameObject caillou = new GameObject("Caillou", typeof(Rigidbody), typeof(SphereCollider));
        // A kinematic body with a sphere collider enters the trigger at the player's position
        // alongside the player.
        caillou.GetComponent<Rigidbody>().isKinematic = true;
        caillou.transform.position = joueur.transform.position;
        var sortie = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(sortie);
        // The console is captured during the frames so any exception text they print can be
        // checked for; finally restores it.
        try { EngineHost.RunFrames(3); } finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception", sortie.ToString());
        Assert.Equal("porte", joueur.GetComponent<AudioSource>().clip.name);
        Assert.True(joueur.GetComponent<AudioSource>().isPlaying);

        // La voix au hasard : le dernier sort (voix7) et, en mode répété, la dernière marche (voix10)
        PlayerSourceBehavior voix = joueur.GetComponent<PlayerSourceBehavior>();
        var dites = new HashSet<string>();
        // Eight requests in each mode; Chrono is reset so no cooldown blocks them, and Stop lets
        // the next request start a new clip.
        for (int i = 0; i < 16; i++)
        {
            if (i == 8) voix.PlayingBehaviour = PlayerSourceBehavior.PlayBehave.Repeating;
            voix.Chrono = 0; voix.AllowPlay = true; voix.ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Spell;
            EngineHost.RunFrames(2);
            dites.Add(joueur.GetComponent<AudioSource>().clip.name);
            joueur.GetComponent<AudioSource>().Stop();
        }
        Assert.Contains("voix7", dites);
        Assert.Contains("voix10", dites);
    }

    static RPGStatAlteration Alteration(RPGStatType cible, int valeur, float duree)
    {
        // Builds a timed change of a stat by a set value, used for the spell's bonuses and
        // alterations below.
        return new RPGStatAlteration { target = cible, Duration = duree, alterationvalue = new RPGStatModifiable(valeur) };
    }

    [Fact]
    public void S1_ASpellTakesItsCastersStatsAndManaBuffsItHurtsWhatItEntersAndEnds()
    {
        m_jeu.JouerSeul();
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        GameObject ennemi = Ennemi(new Vector3(100f, 0f, 103f));
        RPGStatSpell stats = CreateSpellDatabase.GetSpell("MinoCaC").spellStat;
        // Power 10 + a tenth of the caster's AttSpeed (100); fire against a half fire resistance
        stats.serialattribute = new[] { new RPGStatSpell.SerializedAttrib { targetlinker = RPGStatType.AttSpeed, coeflinker = 0.1f } };
        stats.Bonus = new[] { Alteration(RPGStatType.MoveSpeed, 50, 5f) };
        stats.Alterations = new[] { Alteration(RPGStatType.MoveSpeed, -40, 0.3f) };
        stats.Dots = new[] { new RPGStatDot { Duration = 0.3f, DamagePerSecond = 60 } };
        joueur.GetComponent<RPGStatCollection>().GetStat<RPGStatModifiable>(RPGStatType.Fire).StatBaseValue = 10;
        ennemi.GetComponent<RPGStatCollection>().GetStat<RPGStatModifiable>(RPGStatType.Fire).StatBaseValue = 50;
        // The enemy's health and move speed are read before the cast so changes can be measured.
        int iVie = Vital(ennemi, RPGStatType.Health), iVitesse = Stat(ennemi, RPGStatType.MoveSpeed);

        SpellSpawn.InstanciateSpell("MinoCaC", joueur, null, joueur.transform.position, Quaternion.identity, true);
        CaC coup = UnityEngine.Object.FindObjectOfType<CaC>();
        // A duration of 1 s keeps the hit alive long enough for its dot and slow to outlast their
        // own 0.3 s.
        coup.Duration = 1f;
        EngineHost.RunFrames(3);
        // Power becomes 10 plus 0.1 times an AttSpeed of 100, which is 20.
        Assert.Equal(20, stats.power.StatValue);
        Assert.Equal(90, Vital(joueur, RPGStatType.Mana));
        Assert.True(Stat(joueur, RPGStatType.MoveSpeed) > 100);
        // The hit takes 10 or 11 health, and the enemy's move speed drops by 20.
        Assert.InRange(Vital(ennemi, RPGStatType.Health), iVie - 11, iVie - 10);
        Assert.Equal(iVitesse - 20, Stat(ennemi, RPGStatType.MoveSpeed));

        // While it stays the dot and the slow go on past their 0.3 s, then both stop
        EngineHost.RunFrames(50);
        Assert.Equal(iVitesse - 20, Stat(ennemi, RPGStatType.MoveSpeed));
        // After 50 frames the dot has taken more than 20 further health.
        Assert.True(Vital(ennemi, RPGStatType.Health) < iVie - 10 - 20);
        EngineHost.RunFrames(30);
        // The hit object is destroyed once its 1 s has passed.
        Assert.True(coup == null);
        EngineHost.RunFrames(30);
        // With the hit gone the slow ends and the enemy's move speed is back to its start.
        Assert.Equal(iVitesse, Stat(ennemi, RPGStatType.MoveSpeed));

        // Fusion: the dominant spell's entry takes the sum of powers, stacked alterations, added bonuses
        SpellSpawn.InstanciateSpell("MinoCaC", joueur, null, Vector3.zero, Quaternion.identity, false);
        SpellSpawn.InstanciateSpell("Spell_Heal", joueur, null, Vector3.zero, Quaternion.identity, false);
        SpellsScript soin = UnityEngine.Object.FindObjectOfType<Spell_Heal>();
        SpellObject soinBase = CreateSpellDatabase.GetSpell("Spell_Heal");
        soinBase.spellStat.Alterations = new[] { Alteration(RPGStatType.MoveSpeed, -10, 1f) };
        // The heal's higher Dominance makes its database entry the one that Fusion returns.
        soin.Dominance = 2f;
        SpellObject fusion = UnityEngine.Object.FindObjectOfType<CaC>().Fusion(soin);
        Assert.Same(soinBase, fusion);
        // The power of 30 is the melee spell's 20 plus the heal's; the alterations stack to -50
        // over 0.3 + 1 = 1.3 s, and the melee spell's speed bonus carries over.
        Assert.Equal(30, fusion.spellStat.power.StatValue);
        Assert.Equal(-50, fusion.spellStat.Alterations.Single().alterationvalue.StatValue);
        Assert.Equal(1.3f, fusion.spellStat.Alterations.Single().Duration, 3);
        Assert.Equal(RPGStatType.MoveSpeed, fusion.spellStat.Bonus.Single().target);
    }
}
