// E7 RPG stats: the in-game checks RPGTest_StatModifiers, RPGVitalTest and RPGEntityLevelTest run
// as components, then the stat rules (modifier stages, linkers, vitals, elements, timed effects).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the "Engine" collection run one after another, never in parallel, because they all
/// drive the single shared EngineHost.
/// </summary>
[Collection("Engine")]
public class RpgStatTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the engine is reset before every test and no
    /// objects or frames carry over from the one before.
    /// </summary>
    public RpgStatTests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// Reads a private instance field declared on the object's own runtime type. GetField gives
    /// null for a misspelt name or for a field declared only on a base class, and GetValue then
    /// throws.
    /// </summary>
    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>
    /// A null delegate has no handlers, so it counts as not subscribed. Otherwise any handler whose
    /// Target is the very same object reference counts.
    /// </summary>
    static bool Subscribed(Delegate d, object target)
    {
        return d != null && d.GetInvocationList().Any(x => x.Target == target);
    }

    /// <summary>
    /// Builds four separate stats in the order fire, water, earth, wind, so each call gives fresh
    /// objects that a test can pass as the elements a hit carries.
    /// </summary>
    static RPGStatModifiable[] Elements(int fire, int water, int earth, int wind)
    {
        return new[] { new RPGStatModifiable(fire), new RPGStatModifiable(water), new RPGStatModifiable(earth), new RPGStatModifiable(wind) };
    }

    [Fact]
    public void StatModifiersCheckEndsAtItsLastExpectedTotal()
    {
        // The component runs its own check once started, and one frame is enough for all of it to
        // run.
        var test = new GameObject("test").AddComponent<RPGTest_StatModifiers>();
        EngineHost.RunFrames(1);
        // bSV's last check: 100, +100, +50 %, +100, +50 % is 600.
        Assert.Equal(600, ((RPGStatModifiable)Field(test, "stat")).StatValue);
    }

    [Fact]
    public void VitalTestTakes75FromFullHealthAndListens()
    {
        var test = new GameObject("test").AddComponent<RPGVitalTest>();
        EngineHost.RunFrames(1);
        // Health is read from the test's private stat collection. Its max stays at 100 while the
        // current value drops to 25, which is 100 − 75.
        var health = ((RPGStatCollection)Field(test, "stats")).GetStat<RPGVital>(RPGStatType.Health);
        Assert.Equal(100, health.StatValue);
        Assert.Equal(25, health.StatCurrentValue);
        // The handler list is read from the private field behind RPGVital's change event. Finding
        // the test object among the targets shows the test subscribed itself.
        var handler = (Delegate)typeof(RPGVital).GetField("OnCurrentValueChange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(health);
        Assert.True(Subscribed(handler, test));
    }

    [Fact]
    public void EntityLevelTestLevelsUpAsExperienceComesIn()
    {
        var go = new GameObject("hero");
        // The object is kept inactive so both components exist and test.entity is set before
        // either starts. This also lets the counter below be hooked before any experience arrives.
        go.SetActive(false);
        var entity = go.AddComponent<RPGEntity>();
        var test = go.AddComponent<RPGEntityLevelTest>();
        test.entity = entity;
        int levels = 0, last = 0, lastOld = 0;
        // Counts level-ups and keeps the old and new level of the last one.
        entity.EntityLevel.OnEntityLevelUp += (s, e) => { levels++; last = e.NewLevel; lastOld = e.OldLevel; };
        go.SetActive(true);
        // 100 a frame: level 2 takes 100, level 3 200 more, level 4 300 more: 600 by frame 6.
        EngineHost.RunFrames(5);
        // After 5 frames, 500 experience has passed the 100 and 300 thresholds but not 600, so
        // only the level-ups to 2 and to 3 have fired.
        Assert.Equal(2, levels);
        EngineHost.RunFrames(1);
        Assert.Equal(3, levels);
        // The sixth frame's level-up is the third, and it reports 3 → 4.
        Assert.Equal(4, last);
        Assert.Equal(3, lastOld);
        var handler = (Delegate)typeof(RPGEntityLevel).GetField("OnEntityLevelUp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(entity.EntityLevel);
        Assert.True(Subscribed(handler, test));
    }

    [Fact]
    public void ModifiersApplyByStageWhateverTheirOrderOfAdding()
    {
        var stat = new RPGStatModifiable(10);
        // The modifiers are added from the last stage to the first. A result of 70 (20, then 30,
        // then 35, then 70) shows they are applied by kind, not in the order they were added.
        stat.AddModifier(new RPGStatModTotalPercent(1f));
        stat.AddModifier(new RPGStatModTotalAdd(5));
        stat.AddModifier(new RPGStatModBasePercent(0.5f));
        stat.AddModifier(new RPGStatModBaseAdd(10));
        // ((10 + 10) * 1.5 + 5) * 2
        Assert.Equal(70, stat.StatValue);
        // ItemAttribute saves and rebuilds the kind from Order.
        var item = new ItemAttribute(RPGStatType.Health, 0.5f, ItemAttribute.ApplicationMode.EndPercent);
        // The pair of Unity serialization callbacks round-trips the item. EndPercent must come
        // back as a total-percent modifier, the stage applied last.
        item.OnBeforeSerialize();
        item.OnAfterDeserialize();
        Assert.IsType<RPGStatModTotalPercent>(item.attribute);
    }

    [Fact]
    public void LinkersAddToTheBaseAndFollowTheLinkedStat()
    {
        var stats = new RPGDefaultStats();
        var health = stats.GetStat<RPGVital>(RPGStatType.Health);
        var power = new RPGAttribute(10);
        // Half of health's value is linked in. With health at its default 100, that adds 50 to
        // power's base before the +100 % base modifier doubles the sum.
        power.AddLinker(new RPGStatLinkerBasic(health, 0.5f));
        power.AddModifier(new RPGStatModBasePercent(1f));
        Assert.Equal((10 + 50) * 2, power.StatValue);
        // Lowering health's base to 40 changes the linked amount to 20 without any call on power.
        // The stored base of 10 never takes in the linked amount.
        health.StatBaseValue = 40;
        Assert.Equal((10 + 20) * 2, power.StatValue);
        Assert.Equal(10, power.StatBaseValue);
    }

    [Fact]
    public void VitalCurrentValueStaysWithinZeroAndMax()
    {
        var health = new RPGDefaultStats().GetStat<RPGVital>(RPGStatType.Health);
        // Current health at a full 100, plus 50, is capped at the max.
        health.StatCurrentValue += 50;
        Assert.Equal(100, health.StatCurrentValue);
        var minus = new RPGStatModTotalAdd(-40);
        // A −40 total modifier lowers the max to 60 and pulls the current value down with it.
        health.AddModifier(minus);
        Assert.Equal(60, health.StatCurrentValue);
        // Going far below zero stops at 0.
        health.StatCurrentValue -= 500;
        Assert.Equal(0, health.StatCurrentValue);
    }

    [Fact]
    public void DamageIsReducedByTheTargetsElementStats()
    {
        var target = new GameObject("target").AddComponent<RPGDefaultStats>();
        // The target resists at 20 fire and 60 water, and it damages itself, passing itself as the
        // source.
        target.GetStat(RPGStatType.Fire).StatBaseValue = 20;
        target.GetStat(RPGStatType.Water).StatBaseValue = 60;
        // Fire and water carried: (0.8 + 0.4) / 2 of 50 gets through.
        target.DealDamage(50, Elements(10, 5, 0, 0), target);
        // 0.6 of 50 is 30, taken from a full 100.
        Assert.Equal(70, target.GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue);
        // No element carried: nothing is resisted.
        target.DealDamage(50, Elements(0, 0, 0, 0), target);
        // The full 50 lands, taking 70 down to 20.
        Assert.Equal(20, target.GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue);
    }

    [Fact]
    public void AlterationsAndDotsRunOutWithTime()
    {
        var target = new GameObject("target").AddComponent<RPGDefaultStats>();
        // Move speed starts at 800, and the −50 slow brings it to 750.
        var speed = target.GetStat(RPGStatType.MoveSpeed);
        var slow = new RPGStatAlteration { target = RPGStatType.MoveSpeed, Duration = 0.5f, alterationvalue = new RPGStatModifiable(-50) };
        var dot = new RPGStatDot { Duration = 1f, DamagePerSecond = 30 };
        target.GetStat(RPGStatType.Fire).StatBaseValue = 50;
        target.AddOrResetAlteration(slow, Elements(0, 0, 0, 0));
        // The dot carries fire, which the target resists at 50.
        target.AddOrResetDot(dot, Elements(1, 0, 0, 0));
        Assert.Equal(750, speed.StatValue);
        // 24 frames is 0.4 s at 60 frames a second, short of the slow's 0.5 s.
        EngineHost.RunFrames(24);
        // Adding it again only restarts its timer: still one slow, for another 0.5 s.
        target.AddOrResetAlteration(slow, Elements(0, 0, 0, 0));
        Assert.Equal(750, speed.StatValue);
        // 29 more frames after the reset is about 0.48 s, still inside the restarted 0.5 s. Two
        // more frames pass it, and speed returns to 800.
        EngineHost.RunFrames(29);
        Assert.Equal(750, speed.StatValue);
        EngineHost.RunFrames(2);
        Assert.Equal(800, speed.StatValue);
        // By now well over 1 s has passed, so the dot has run its course: 30 damage, halved to 15,
        // leaves 85.
        EngineHost.RunFrames(60);
        // 30 a second for 1 s, half of it resisted.
        Assert.Equal(85, target.GetStat<RPGVital>(RPGStatType.Health).StatCurrentValue);
    }
}
