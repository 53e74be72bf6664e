// S2: each spell class of the spell database, cast as the game casts it (SpellPlayer by the local
// player, SpellSpawn by the "Enemy Distance" enemy), does what its code says; SpellManager and
// SpellEnemy fill their lists.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Engine")]
public class SpellTests : IDisposable
{
    readonly Jeu m_jeu = new Jeu();
    readonly GameObject J;
    readonly CaracObjet C;
    IA1 m_pEnnemi;

    public SpellTests()
    {
        // Another game on this machine may hold the solo port a moment.
        for (int i = 0; i < 30 && Player_Network_Setup.PlayerLocal == null; i++)
        {
            m_jeu.JouerSeul();
            if (Player_Network_Setup.PlayerLocal == null) Thread.Sleep(300);
        }
        J = Player_Network_Setup.PlayerLocal;
        C = J.GetComponent<CaracObjet>();
    }

    public void Dispose() { m_jeu.Dispose(); }

    /// <summary>The database's enemy, spawned 5 units in front of the player.</summary>
    IA1 E
    {
        get
        {
            if (m_pEnnemi == null)
            {
                EntitySpawn.CmdInstanciateEntity("Enemy Distance", J.transform.position + new Vector3(0, 0, 5), Quaternion.identity, null, null);
                EngineHost.RunFrames(1);
                m_pEnnemi = Object.FindObjectOfType<IA1>();
            }
            return m_pEnnemi;
        }
    }

    /// <summary>Casts a spell of the base as the player's keys do, at pos (ahead of the player by default).</summary>
    T Lancer<T>(string nom, Vector3? pos = null, Quaternion? rot = null) where T : Component
    {
        T[] avant = Object.FindObjectsOfType<T>();
        J.GetComponent<SpellPlayer>().CmdInstanciateSpell(nom, J, null, pos ?? J.transform.position + new Vector3(0, 0, 5), rot ?? Quaternion.Euler(-90, 0, 0));
        return Object.FindObjectsOfType<T>().Except(avant).Single();
    }

    static void Frames(float s) { EngineHost.RunFrames(Mathf.RoundToInt(s * 60)); }
    static int Nombre<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }
    static void Pres(Vector3 a, Vector3 b, float d = 0.05f) { Assert.True(Vector3.Distance(a, b) < d, a + " != " + b); }

    [Fact]
    public void SpellManager_FillsItsListsAndSpellEnemyReadsThemOnTheLocalPlayer()
    {
        EngineHost.RunFrames(2);
        SpellManager m = Object.FindObjectOfType<SpellManager>();
        Assert.Equal(new[] { "fleche", "Spell_Heal", "spelltornade" }, m.ChosenSpells.Select(s => s.gameObject.name));
        Assert.IsType<spelljump>(m.enmySpells.Single());
        Assert.Same(m.enmySpells, J.GetComponent<SpellEnemy>().EnemySpells);
    }

    [Fact]
    public void CaC_HurtsFollowsItsCasterAndEnds()
    {
        int v = E.m_fVie;
        CaC s = Lancer<CaC>("MinoCaC", E.transform.position);
        Frames(0.1f);
        Assert.True(E.m_fVie < v);
        Pres(J.transform.position + new Vector3(0, 3, 1) + J.transform.forward, s.transform.position);
        Frames(0.5f);
        Assert.True(s == null);
    }

    [Theory]
    [InlineData("Spell1")]
    [InlineData("Spell2")]
    [InlineData("Spell3")]
    public void Spell123_LastTheirDuration(string nom)
    {
        SpellsScript s = Lancer<SpellsScript>(nom);
        Frames(0.4f);
        Assert.True(s != null);
        Frames(0.2f);
        Assert.True(s == null);
    }

    [Fact]
    public void Spell4_ShakesTheCameraAndCallsTheUlti()
    {
        Spell4 s = Lancer<Spell4>("Spell4");
        Frames(0.1f);
        Assert.True(Camera.main.GetComponent<CameraPattern>().Shaken);
        Assert.Equal(PlayerSourceBehavior.TypeOfRandom.Ulti, J.GetComponent<PlayerSourceBehavior>().ChoosingRandom);
        Frames(1f);
        Assert.True(s == null);
    }

    [Fact]
    public void Spell_Heal_HealsItsCasterAndFollowsIt()
    {
        C.ChangeLife(-50);
        Spell_Heal s = Lancer<Spell_Heal>("Spell_Heal");
        Frames(0.1f);
        Assert.Equal(C.m_fVieMax, C.m_fVie);
        Assert.Same(J.transform, s.transform.parent);
        Frames(1f);
        Assert.True(s == null);
    }
}
