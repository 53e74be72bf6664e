// S2: each spell class of the spell database, cast as the game casts it (SpellPlayer by the local
// player, SpellSpawn by the "Enemy Distance" enemy), does what its code says; SpellManager and
// SpellEnemy fill their lists.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Runs in the "Engine" collection, so these tests never overlap with each other or with other
/// engine tests. xUnit calls Dispose after each test, which ends the game the constructor started.
/// </summary>
[Collection("Engine")]
public class SpellTests : IDisposable
{
    /// <summary>
    /// A new game is made per test instance, so each test starts its own solo session.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();
    readonly GameObject J;
    readonly CaracObjet C;
    /// <summary>
    /// Spawned lazily by E and null until a test first reads E.
    /// </summary>
    IA1 m_pEnnemi;

    public SpellTests()
    {
        // Another game on this machine may hold the solo port a moment.
        for (int i = 0; i < 100 && Player_Network_Setup.PlayerLocal == null; i++)
        {
            // Up to 100 tries, 300 ms apart, about 30 s in all. If the player never appears, J and
            // C stay null and the test fails on first use.
            m_jeu.JouerSeul();
            if (Player_Network_Setup.PlayerLocal == null) Thread.Sleep(300);
        }
        // The local player and its stats are cached once, and every Lancer cast below uses J as
        // the caster.
        J = Player_Network_Setup.PlayerLocal;
        C = J.GetComponent<CaracObjet>();
    }

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>The database's enemy, spawned 5 units in front of the player.</summary>
    IA1 E
    {
        get
        {
            // The enemy is spawned only once per test and reused by every later read of E.
            if (m_pEnnemi == null)
            {
                // Spawned 5 units along world +z from the player, the same spot where casts aimed
                // at Lancer's default position land.
                EntitySpawn.CmdInstanciateEntity("Enemy Distance", J.transform.position + new Vector3(0, 0, 5), Quaternion.identity, null, null);
                // One frame lets the spawn finish before the search looks for it.
                EngineHost.RunFrames(1);
                m_pEnnemi = Object.FindObjectOfType<IA1>();
            }
            return m_pEnnemi;
        }
    }

    /// <summary>Casts a spell of the base as the player's keys do, at pos (ahead of the player by default).</summary>
    T Lancer<T>(string nom, Vector3? pos = null, Quaternion? rot = null) where T : Component
    {
        // Snapshot of the objects of type T that already exist, so the difference after the cast
        // is the spell just created.
        T[] avant = Object.FindObjectsOfType<T>();
        // With no pos, the spell goes 5 units along world +z from the player, not along its
        // facing. With no rot, it gets a −90° pitch.
        J.GetComponent<SpellPlayer>().CmdInstanciateSpell(nom, J, null, pos ?? J.transform.position + new Vector3(0, 0, 5), rot ?? Quaternion.Euler(-90, 0, 0));
        // Single throws if the cast made no new T or more than one, so a test fails outright
        // instead of checking the wrong object.
        return Object.FindObjectsOfType<T>().Except(avant).Single();
    }

    /// <summary>
    /// Seconds become frames at 60 a second, rounded: 0.1 s is 6 frames and 1.5 s is 90.
    /// </summary>
    static void Frames(float s) { EngineHost.RunFrames(Mathf.RoundToInt(s * 60)); }
    /// <summary>
    /// Counts every live object of the type, including any made earlier in the same test.
    /// </summary>
    static int Nombre<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }
    /// <summary>
    /// Fails when the two points are d or more apart, printing both in the message.
    /// </summary>
    static void Pres(Vector3 a, Vector3 b, float d = 0.05f) { Assert.True(Vector3.Distance(a, b) < d, a + " != " + b); }

    [Fact]
    public void SpellManager_FillsItsListsAndSpellEnemyReadsThemOnTheLocalPlayer()
    {
        // Two frames let the manager fill its lists.
        EngineHost.RunFrames(2);
        SpellManager m = Object.FindObjectOfType<SpellManager>();
        Assert.Equal(new[] { "fleche", "Spell_Heal", "spelltornade" }, m.ChosenSpells.Select(s => s.gameObject.name));
        Assert.IsType<spelljump>(m.enmySpells.Single());
        // Assert.Same checks the reference, not equal contents: the player's SpellEnemy must hold
        // the manager's own list.
        Assert.Same(m.enmySpells, J.GetComponent<SpellEnemy>().EnemySpells);
    }

    [Fact]
    public void CaC_HurtsFollowsItsCasterAndEnds()
    {
        // Reading E spawns the enemy before its health is noted.
        int v = E.m_fVie;
        // Cast on the enemy, so the strike lands there within 0.1 s.
        CaC s = Lancer<CaC>("MinoCaC", E.transform.position);
        Frames(0.1f);
        Assert.True(E.m_fVie < v);
        // The spell then sits 3 up and 1 ahead of its caster, plus one unit along the caster's
        // facing.
        Pres(J.transform.position + new Vector3(0, 3, 1) + J.transform.forward, s.transform.position);
        Frames(0.5f);
        // Unity's overloaded == reports a destroyed object as null, which is how the tests here
        // check that a spell ended.
        Assert.True(s == null);

        // A body with stats but no CaracObjet loses health too
        GameObject b = new GameObject("Borne");
        b.layer = 10;
        // The body stands 3 up and 2 ahead, where the strike sits when the player faces +z (1
        // ahead plus one unit of facing).
        b.transform.position = J.transform.position + new Vector3(0, 3, 2);
        b.AddComponent<SphereCollider>();
        // It has a collider and RPGDefaultStats but no CaracObjet, so only its vital can show the
        // hit.
        RPGVital vie = b.AddComponent<RPGDefaultStats>().GetStat<RPGVital>(RPGStatType.Health);
        Lancer<CaC>("MinoCaC");
        Frames(0.1f);
        // Default health is 100, so any hit takes it below.
        Assert.True(vie.StatCurrentValue < 100);
    }

    [Fact]
    public void Fusion_LeavesTheOtherSpellsAlterationsAndBonusesAsTheyWere()
    {
        // Two spells of different classes, each found as the single new object its cast made.
        SpellsScript a = Lancer<CaC>("MinoCaC"), b = Lancer<Spell1>("Spell1");
        foreach (SpellsScript x in new[] { a, b })
        {
            // Each spell gets its own stats with one 1 s alteration and one 1 s bonus, so any
            // change made through the other spell would show in these arrays.
            x.spellStat = new RPGStatSpell(10);
            x.spellStat.Alterations = new[] { new RPGStatAlteration { target = RPGStatType.MoveSpeed, Duration = 1f } };
            x.spellStat.Bonus = new[] { new RPGStatAlteration { target = RPGStatType.AttSpeed, Duration = 1f } };
        }
        // After merging b into a, b's durations still read 1 s, so the merge did not rewrite b's
        // entries in place.
        a.Fusion(b);
        Assert.Equal(1f, b.spellStat.Alterations[0].Duration);
        Assert.Equal(1f, b.spellStat.Bonus[0].Duration);
    }

    [Fact]
    public void WhereSpell_HidesItsCircleWhenTheAimLeavesTheRange()
    {
        // The range circle is drawn by the LineRenderer on the player's WhereSpell child.
        LineRenderer l = J.GetComponentInChildren<WhereSpell>().GetComponent<LineRenderer>();
        // Aiming 5 ahead with key 1 held shows the circle. Moving the aim to 90 ahead, out of
        // range, must hide it.
        Input.mousePosition = Camera.main.WorldToScreenPoint(J.transform.position + new Vector3(0, 0, 5));
        Input.Press(KeyCode.Alpha1);
        EngineHost.RunFrames(2);
        Assert.True(l.enabled);
        Input.mousePosition = Camera.main.WorldToScreenPoint(J.transform.position + new Vector3(0, 0, 90));
        EngineHost.RunFrames(2);
        Input.Release(KeyCode.Alpha1);
        Assert.False(l.enabled);
    }

    [Fact]
    public void AlterationManager_EffectsPastTheCapStillExpire()
    {
        // One frame starts the manager before any alteration is added.
        EntityManager em = new GameObject("Entite").AddComponent<EntityManager>();
        EngineHost.RunFrames(1);
        // Two roots are stacked. 0.6 s later Root must be back to 0, so neither stays stuck.
        em.AddAlter(AlterationManager.AlterType.Root, 0.5f, 2f, 1, 0);
        em.AddAlter(AlterationManager.AlterType.Root, 0.2f, 0.8f, 2, 0);
        Frames(0.6f);
        Assert.Equal(0f, em.Root);
    }

    [Theory]
    [InlineData("Spell1")]
    [InlineData("Spell2")]
    [InlineData("Spell3")]
    public void Spell123_LastTheirDuration(string nom)
    {
        SpellsScript s = Lancer<SpellsScript>(nom);
        // Alive at 24 frames and gone by 36.
        Frames(0.4f);
        Assert.True(s != null);
        Frames(0.2f);
        Assert.True(s == null);
    }

    [Fact]
    public void Spell4_ShakesTheCameraAndCallsTheUlti()
    {
        Spell4 s = Lancer<Spell4>("Spell4");
        // After 0.1 s, the main camera's shake flag and the player's ChoosingRandom set to Ulti
        // are checked. The spell is gone by 1.1 s.
        Frames(0.1f);
        Assert.True(Camera.main.GetComponent<CameraPattern>().Shaken);
        Assert.Equal(PlayerSourceBehavior.TypeOfRandom.Ulti, J.GetComponent<PlayerSourceBehavior>().ChoosingRandom);
        Frames(1f);
        Assert.True(s == null);
    }

    [Fact]
    public void Spell_Heal_HealsItsCasterAndFollowsIt()
    {
        // The caster loses 50 first so the heal has something to restore. Within 0.1 s it is back
        // at max.
        C.ChangeLife(-50);
        Spell_Heal s = Lancer<Spell_Heal>("Spell_Heal");
        Frames(0.1f);
        Assert.Equal(C.m_fVieMax, C.m_fVie);
        // The heal is parented to the caster's transform, so it moves with it. It ends by 1.1 s.
        Assert.Same(J.transform, s.transform.parent);
        Frames(1f);
        Assert.True(s == null);
    }

    [Fact]
    public void SpellCrane_WaitsWithEffectsOnTheHandsThenFliesFromAboveTheCaster()
    {
        SpellCrane s = Lancer<SpellCrane>("SpellCrane");
        Frames(0.1f);
        // While waiting, the crane is parked at y = −1000.
        Assert.Equal(-1000f, s.transform.position.y);
        // The caster's "attack" child holds two effects. The first has a nonzero netId, which UNet
        // gives only to spawned objects.
        Assert.Equal(2, J.transform.Find("attack").childCount);
        Assert.NotEqual(0u, J.transform.Find("attack").GetComponentInChildren<UnityEngine.Networking.NetworkIdentity>().netId.Value);
        Frames(1.5f);
        // After 1.6 s in all, it flies 3 above the caster at 15 units a second along +z, checked
        // to 2 decimals.
        Assert.Equal(J.transform.position.y + 3, s.transform.position.y, 2);
        Assert.Equal(15f, s.GetComponent<Rigidbody>().velocity.z, 2);
    }

    [Fact]
    public void SpellTourbilol_SpinsItsCasterWithItsEffectThenEnds()
    {
        // The child count is taken before the cast, so the effect the spell adds can be counted.
        int n = J.transform.childCount;
        SpellTourbilol s = Lancer<SpellTourbilol>("SpellTourbilol");
        Frames(0.1f);
        // The animator bool is named "Toubilol" as the spell sets it. A rotation away from
        // identity shows the caster is spinning.
        Assert.True(J.GetComponent<Animator>().GetBool("Toubilol"));
        Assert.NotEqual(Quaternion.identity, J.transform.rotation);
        Assert.Equal(n + 1, J.transform.childCount);
        Frames(1f);
        Assert.True(s == null);
        Assert.False(J.GetComponent<Animator>().GetBool("Toubilol"));
        // When the spell ends, the bool is cleared and the effect child is removed.
        Assert.Equal(n, J.transform.childCount);
    }

    [Fact]
    public void spelltourbilol_SpinsItsCasterWhileItChannels()
    {
        // Channeling is switched on before the cast and kept on while the spell runs.
        C.m_bCanalisation = true;
        spelltourbilol s = Lancer<spelltourbilol>("spelltourbilol");
        Frames(0.2f);
        Assert.True(C.m_bTechniqueControl);
        Assert.NotEqual(Quaternion.identity, J.transform.rotation);
        // Turning channeling off ends the spell within 0.1 s and gives control back.
        C.m_bCanalisation = false;
        Frames(0.1f);
        Assert.True(s == null);
        Assert.False(C.m_bTechniqueControl);
    }

    [Fact]
    public void SpellVoleeCailloux_ItsRockGoesToTheCasterAndLastsTenTimesTheDuration()
    {
        SpellVoleeCailloux s = Lancer<SpellVoleeCailloux>("SpellVoleeCailloux");
        Frames(0.1f);
        // The rock is a child of the spell and starts at the caster.
        CaillouScript c = s.GetComponentInChildren<CaillouScript>();
        Pres(J.transform.position, c.transform.position);
        Frames(1f);
        // After 1.1 s the rock is gone, while the spell itself remains.
        Assert.True(c == null);
        Assert.True(s != null);
    }

    [Fact]
    public void Spellmissile_FiresFiveMissilesThenEnds()
    {
        Spellmissile s = Lancer<Spellmissile>("Spellmissile");
        // Over 1.2 s it fires five missiles and removes itself.
        Frames(1.2f);
        Assert.Equal(5, Nombre<impactmissile>());
        Assert.True(s == null);
    }

    [Fact]
    public void impactmissile_FliesAtTenAndEndsAfterFiveSeconds()
    {
        // The missile is cast directly with identity rotation, so it flies along +z from 5 ahead.
        impactmissile s = Lancer<impactmissile>("missile", null, Quaternion.identity);
        Frames(0.1f);
        Assert.Equal(10f, s.GetComponent<Rigidbody>().velocity.magnitude, 2);
        // At speed 10 it covers about 1 unit in 0.1 s, from 5 to roughly 6 ahead, which is past
        // 5.5.
        Assert.True(s.transform.position.z > J.transform.position.z + 5.5f);
        Frames(5f);
        Assert.True(s == null);
    }

    [Fact]
    public void cerclechoc_GrowsFromTheCastersFrontUntilItHurtsThenEnds()
    {
        int v = E.m_fVie;
        // Cast at the caster's own position, it appears one unit along the caster's facing.
        cerclechoc s = Lancer<cerclechoc>("cerclechoc", J.transform.position);
        Frames(0.1f);
        Pres(J.transform.position + J.transform.forward, s.transform.position);
        // No damage has been done yet at 0.1 s.
        Assert.Equal(v, E.m_fVie);
        Frames(0.4f);
        // By 0.5 s the collider has grown to 7.5, reaching the enemy 5 ahead, and has hurt it. The
        // spell is gone by 2.1 s.
        Assert.Equal(7.5f, s.GetComponent<SphereCollider>().radius, 1);
        Assert.True(E.m_fVie < v);
        Frames(1.6f);
        Assert.True(s == null);
    }

    [Fact]
    public void fendoir_StandsBeforeItsCasterHalfASecond()
    {
        fendoir s = Lancer<fendoir>("fendoir");
        Frames(0.1f);
        // It stands one unit ahead of and one up from its caster, and is gone by 0.5 s.
        Pres(J.transform.position + J.transform.forward + Vector3.up, s.transform.position);
        Frames(0.4f);
        Assert.True(s == null);
    }

    [Fact]
    public void fleche_CastByTheEnemyHurtsThePlayerAndEnds()
    {
        IA1 e = E;
        fleche[] avant = Object.FindObjectsOfType<fleche>();
        // Cast through SpellSpawn with the enemy as caster.
        SpellSpawn.InstanciateSpell("fleche", e.gameObject, null, J.transform.position - new Vector3(0, 0, 5), Quaternion.identity, true);
        fleche s = Object.FindObjectsOfType<fleche>().Except(avant).Single();
        Frames(0.1f);
        // It moves faster than 10 toward −z, the direction from the enemy 5 ahead back to the
        // player.
        Assert.True(s.GetComponent<Rigidbody>().velocity.z < -10f);
        Frames(0.4f);
        Assert.True(s == null);
        // The player has lost health, and its ChoosingRandom is set to Hurt.
        Assert.True(C.m_fVie < C.m_fVieMax);
        Assert.Equal(PlayerSourceBehavior.TypeOfRandom.Hurt, J.GetComponent<PlayerSourceBehavior>().ChoosingRandom);
    }

    [Fact]
    public void impactRocher_HurtsAndEndsOnTouch()
    {
        int v = E.m_fVie;
        // Cast on the enemy: within 0.1 s it has hurt it and destroyed itself.
        impactRocher s = Lancer<impactRocher>("impactRocher", E.transform.position);
        Frames(0.1f);
        Assert.True(E.m_fVie < v);
        Assert.True(s == null);
    }

    [Fact]
    public void impactjumpMino_FliesOutAtThirtyAndEndsAfterThreeSeconds()
    {
        // Yaw 90 turns its forward to +x and pitch 30 tilts it, so its x speed is 30·cos 30° ≈
        // 25.98, checked to one decimal. It is gone by 3.1 s.
        impactjumpMino s = Lancer<impactjumpMino>("JumpCailloux", null, Quaternion.Euler(30, 90, 0));
        Frames(0.1f);
        Assert.Equal(30f * Mathf.Cos(30 * Mathf.Deg2Rad), s.GetComponent<Rigidbody>().velocity.x, 1);
        Frames(3f);
        Assert.True(s == null);
    }

    [Theory]
    [InlineData("impactoeil", 0f, 1f)]
    [InlineData("impactoeil1", 90f, 1f)]
    [InlineData("oeil", 0f, 1f)]
    public void Eyes_OutOfSightTurnToTheirParentsForward(string nom, float lacet, float cosinus)
    {
        // An eye sits beside its owner, who faces +z.
        SpellsScript s = Lancer<SpellsScript>(nom, J.transform.position + Vector3.right * 2, Quaternion.Euler(0, lacet, 0));
        // Parenting to the player makes the player the eye's parent. oeil also needs m_pParent set
        // by hand.
        s.transform.parent = J.transform;
        if (s is oeil) ((oeil)s).m_pParent = J.transform;
        Frames(1f);
        // Taking the absolute value of the dot accepts facing either along the parent's forward or
        // against it. The case starting at 90° must turn to pass.
        Assert.Equal(cosinus, Mathf.Abs(Vector3.Dot(s.transform.forward, J.transform.forward)), 1);
    }

    [Fact]
    public void oeil_InFrontTurnsToItsOwnersTarget()
    {
        // The owner's target is the enemy.
        C.m_Target = E.GetComponent<CaracObjet>();
        // The eye starts 2 right of and 2 ahead of its owner, in front of it.
        Vector3 p = J.transform.position + new Vector3(2, 0, 2);
        oeil s = Lancer<oeil>("oeil", p, Quaternion.identity);
        s.transform.parent = J.transform;
        s.m_pParent = J.transform;
        Frames(1f);
        Vector3 d = E.transform.position - s.transform.position;
        // A dot above 0.99 means the eye faces within about 8° of the enemy.
        Assert.True(Vector3.Dot(s.transform.forward, d.normalized) > 0.99f, s.transform.forward + " " + d);
    }

    [Fact]
    public void impactondechoc_GrowsHurtsAndEndsAfterASecond()
    {
        int v = E.m_fVie;
        impactondechoc s = Lancer<impactondechoc>("impactondechoc", E.transform.position);
        Frames(0.5f);
        Assert.True(E.m_fVie < v);
        // By 0.5 s it has hurt the enemy and scaled to (2, 5, 2), within 0.1. It is gone by 1.1 s.
        Pres(new Vector3(2, 5, 2), s.transform.localScale, 0.1f);
        Frames(0.6f);
        Assert.True(s == null);
    }

    [Fact]
    public void impactondechocGraph_EndsAfterASecond()
    {
        impactondechocGraph s = Lancer<impactondechocGraph>("impactondechocGraph");
        // Alive at 0.9 s and gone by 1.1 s.
        Frames(0.9f);
        Assert.True(s != null);
        Frames(0.2f);
        Assert.True(s == null);
    }

    [Fact]
    public void impactondechocQuad_RisesAndRunsItsShaderTimeThenEnds()
    {
        Vector3 p = J.transform.position + new Vector3(0, 0, 5);
        impactondechocQuad s = Lancer<impactondechocQuad>("impactondechocQuad", p);
        Frames(0.5f);
        // By 0.5 s it has risen 0.1, and its material's _time_action float is between 0.1 and 0.2.
        // It is gone by 1.1 s.
        Pres(p + new Vector3(0, 0.1f, 0), s.transform.position);
        Assert.InRange(s.GetComponent<Renderer>().material.GetFloat("_time_action"), 0.1f, 0.2f);
        Frames(0.6f);
        Assert.True(s == null);
    }

    [Fact]
    public void motard_IsLobbedFromAboveItsCasterAndEndsOnTouch()
    {
        int v = E.m_fVie;
        // Cast 3.1 ahead. 0.1 s later it is above y 5, lobbed from over its caster, and by 1.6 s
        // it has hit the enemy and ended.
        motard s = Lancer<motard>("motard", J.transform.position + new Vector3(0, 0, 3.1f));
        Frames(0.1f);
        Assert.True(s.transform.position.y > 5f);
        Frames(1.5f);
        Assert.True(s == null);
        Assert.True(E.m_fVie < v);
    }

    [Fact]
    public void ondechoc_RunsAlongTheGroundDroppingRocksAndHurts()
    {
        int v = E.m_fVie;
        // Cast 2 ahead, in 0.2 s it runs past 5 ahead and hits the enemy there.
        ondechoc s = Lancer<ondechoc>("ondechoc", J.transform.position + new Vector3(0, 0, 2));
        Frames(0.2f);
        Assert.True(s.transform.position.z > J.transform.position.z + 5);
        Assert.True(E.m_fVie < v);
        Frames(0.4f);
        Assert.True(s == null);
        // More than five rocks remain after it ends, each with a nonzero netId, so all were
        // network-spawned.
        Assert.True(Nombre<impactondechocCaillou>() > 5);
        Assert.All(Object.FindObjectsOfType<impactondechocCaillou>(), c => Assert.NotEqual(0u, c.GetComponent<UnityEngine.Networking.NetworkIdentity>().netId.Value));
    }

    [Fact]
    public void impactondechocCaillou_RisesToTheGroundThenSinksAway()
    {
        // The rocks come from an ondechoc cast, and the first one found is followed.
        Lancer<ondechoc>("ondechoc");
        Frames(0.1f);
        impactondechocCaillou c = Object.FindObjectOfType<impactondechocCaillou>();
        // It starts below −1, reaches ground height 0 by 0.7 s and is gone by 2.7 s.
        Assert.True(c.transform.position.y < -1f);
        Frames(0.6f);
        Assert.Equal(0f, c.transform.position.y, 2);
        Frames(2f);
        Assert.True(c == null);
    }

    [Fact]
    public void spellMinijumpMino_LandsWithItsRocksAndEnds()
    {
        Vector3 p = J.transform.position + new Vector3(0, 0, 5);
        spellMinijumpMino s = Lancer<spellMinijumpMino>("spellMinijumpMino", p);
        Frames(0.1f);
        // Unity names an instantiated copy of the Effet prefab "Effet(Clone)". Find takes the
        // first active object with that name, which must stand at the landing point.
        Pres(p, GameObject.Find("Effet(Clone)").transform.position);
        // The caster keeps control during this spell, which is gone by 3.6 s.
        Assert.False(C.m_bTechniqueControl);
        Frames(3.5f);
        Assert.True(s == null);
    }

    [Fact]
    public void spellcharge_CarriesItsCasterAndHurtsOnTheWay()
    {
        int v = E.m_fVie;
        Vector3 p = J.transform.position;
        spellcharge s = Lancer<spellcharge>("spellcharge", p + new Vector3(0, 0, 10));
        // Cast 10 ahead. At 0.2 s the caster is under the spell's control.
        Frames(0.2f);
        Assert.True(C.m_bTechniqueControl);
        Frames(0.3f);
        Assert.True(s == null);
        Assert.False(C.m_bTechniqueControl);
        // By 0.5 s the spell has ended and control is back. The caster has moved 9 to 12 units
        // along +z, passing the enemy 5 ahead and hurting it, and the spell's effect outlives it.
        Assert.InRange(J.transform.position.z - p.z, 9f, 12f);
        Assert.True(E.m_fVie < v);
        Assert.True(GameObject.Find("Effet(Clone)") != null);
    }

    [Fact]
    public void spellchargejump_HurtsWhatItTouchesAndStays()
    {
        int v = E.m_fVie;
        spellchargejump s = Lancer<spellchargejump>("spellchargejump", E.transform.position);
        // Cast on the enemy: after 2 s it has hurt it and still exists.
        Frames(2f);
        Assert.True(E.m_fVie < v);
        Assert.True(s != null);
    }

    [Fact]
    public void spelleffondrement_EndsOnItsFirstFrame()
    {
        spelleffondrement s = Lancer<spelleffondrement>("spelleffondrement");
        // One frame is enough for it to raise m_fattack above 1 and destroy itself.
        EngineHost.RunFrames(1);
        Assert.True(s == null);
        Assert.True(C.m_fattack > 1f);
    }

    [Fact]
    public void spelljump_ThrowsItsCasterAndEndsOnLanding()
    {
        Vector3 p = J.transform.position;
        spelljump s = Lancer<spelljump>("spelljump", p + new Vector3(0, 0, 10));
        // At 0.5 s the caster is airborne above y 1 and under the spell's control.
        Frames(0.5f);
        Assert.True(J.transform.position.y > 1f);
        Assert.True(C.m_bTechniqueControl);
        Frames(1.5f);
        Assert.True(s == null);
        Assert.False(C.m_bTechniqueControl);
        // By 2 s the spell has ended and control is back. The caster has landed 8 to 14 units
        // toward the mark 10 ahead.
        Assert.InRange(J.transform.position.z - p.z, 8f, 14f);
    }

    [Fact]
    public void spelljumpMino_LandsAmong32Rocks()
    {
        spelljumpMino s = Lancer<spelljumpMino>("spelljumpMino", J.transform.position + new Vector3(0, 0, 10));
        Frames(2f);
        Assert.True(s == null);
        // After 2 s the spell has ended, and exactly 32 rocks of that type exist in the scene.
        Assert.Equal(32, Nombre<impactjumpMino>());
    }

    [Fact]
    public void spellondechocParti_StandsBeforeItsCasterTwoSeconds()
    {
        spellondechocParti s = Lancer<spellondechocParti>("spellondechocParti");
        Frames(1.9f);
        // At 1.9 s it sits half a unit ahead of and half a unit up from its caster. It is gone by
        // 2.1 s.
        Pres(J.transform.position + J.transform.forward * 0.5f + Vector3.up * 0.5f, s.transform.position);
        Frames(0.2f);
        Assert.True(s == null);
    }

    [Fact]
    public void spelltornade_WandersOnTheGroundFiveSeconds()
    {
        spelltornade s = Lancer<spelltornade>("spelltornade");
        Frames(1f);
        // After 1 s it is 4 to 7 units from its caster, on the ground at y 0. It is gone by 5.1 s.
        Assert.InRange(Vector3.Distance(s.transform.position, J.transform.position), 4f, 7f);
        Assert.Equal(0f, s.transform.position.y, 2);
        Frames(4.1f);
        Assert.True(s == null);
    }

    /// <summary>Casts as IA1 does, through SpellSpawn with no turn, the player being the caster.</summary>
    T LancerIA<T>(string nom, Vector3 pos) where T : Component
    {
        // Unlike Lancer, no snapshot is taken. FindObjectOfType returns one object of type T, so
        // the spell must be the only one of its type.
        SpellSpawn.InstanciateSpell(nom, J, null, pos, Quaternion.identity, true);
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void spellshadowstrike_SinksItsCasterAndBringsItBack()
    {
        Vector3 p = J.transform.position + Vector3.forward * 5;
        spellshadowstrike s = LancerIA<spellshadowstrike>("spellshadowstrike", p);
        Frames(0.5f);
        // At 0.5 s the caster has sunk below −0.5 with its collider off.
        Assert.True(J.transform.position.y < -0.5f);
        Assert.False(J.GetComponent<SphereCollider>().enabled);
        Frames(2.5f);
        Assert.True(s == null);
        // Out where it was cast
        Pres(p, Vector3.Scale(J.transform.position, new Vector3(1f, 0f, 1f)), 0.6f);
        Assert.True(J.transform.position.y > -0.1f);
        Assert.True(J.GetComponent<SphereCollider>().enabled);
        Assert.False(C.m_bTechniqueControl);
    }

    [Fact]
    public void spellshadowWalk_TravelsUnderTheGroundToTheFarthestStop()
    {
        spellshadowWalk s = LancerIA<spellshadowWalk>("spellshadowWalk", new Vector3(100, 0, 180));
        Frames(1.1f);
        // After 1.1 s the caster is hidden below −900.
        Assert.True(J.transform.position.y < -900f);
        Frames(21f);
        Assert.True(s == null);
        // The mesh reaches 30 units east (open), only 20 north (edge)
        Pres(new Vector3(128, J.transform.position.y, 180), J.transform.position, 0.5f);
        Assert.False(C.m_bTechniqueControl);
    }

    [Fact]
    public void spellunderground_DigsHidesItsCasterThenBringsItOut()
    {
        Vector3 p = J.transform.position;
        spellunderground s = LancerIA<spellunderground>("spellunderground", p + Vector3.forward * 5);
        Frames(0.1f);
        // 0.1 s in, its dig effect exists.
        Assert.NotNull(GameObject.Find("Effet(Clone)"));
        bool bCache = false;
        // 144 frames is 2.4 s. It is checked frame by frame because the caster is below −900 only
        // for part of that time.
        for (int i = 0; i < 144; i++) { EngineHost.RunFrames(1); bCache |= J.transform.position.y < -900f; }
        Assert.True(bCache);
        // Out where it was cast, turned toward its exit mark
        Pres(p + Vector3.forward * 5, Vector3.Scale(J.transform.position, new Vector3(1f, 0f, 1f)), 0.6f);
        // The caster is still under control after coming out. The spell ends and releases it
        // within 0.6 s more.
        Assert.True(C.m_bTechniqueControl);
        Frames(0.6f);
        Assert.True(s == null);
        Assert.False(C.m_bTechniqueControl);
    }

    [Fact]
    public void spellCanalSpawner_WalksItsCasterToTheWellUntilHurt()
    {
        // The well is the scene's Creator, switched to the CanaliseChaman kind.
        Creator puits = Object.FindObjectOfType<Creator>();
        puits.m_iCreationType = Creator.CreaType.CanaliseChaman;
        Animator a = J.GetComponent<Animator>();
        // RandTakeDamages starts at −1, and setting it to 0 below is what the test uses as being
        // hurt, which must end the walk.
        a.SetInteger("RandTakeDamages", -1);
        float d = Vector3.Distance(J.transform.position, puits.transform.position);
        spellCanalSpawner s = LancerIA<spellCanalSpawner>("spellCanalSpawner", J.transform.position);
        Frames(2f);
        // After 2 s the caster is more than 1 unit closer to the well, under control, with two
        // effects under "attack".
        Assert.True(Vector3.Distance(J.transform.position, puits.transform.position) < d - 1f);
        Assert.True(C.m_bTechniqueControl);
        Assert.Equal(2, J.transform.Find("attack").childCount);
        a.SetInteger("RandTakeDamages", 0);
        Frames(0.1f);
        Assert.True(s == null);
        // Within 0.1 s of the change, the spell ends and clears both control and channeling.
        Assert.False(C.m_bTechniqueControl || C.m_bCanalisation);
    }
}
