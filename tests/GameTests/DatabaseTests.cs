// E8 Data: the entity and spell databases (add, find by name and index, rebuild after a load), the
// static accessors that load them from Resources, and ArrayExtension.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "Engine" xUnit collection, so these tests never run in parallel with the other engine
/// tests. That matters because they change static state: the registered resources and the
/// accessors' databases.
/// </summary>
[Collection("Engine")]
public class DatabaseTests : IDisposable
{
    /// <summary>
    /// Snapshots of the accessors' static databases, taken after the engine reset. Dispose writes
    /// them back.
    /// </summary>
    readonly SpellDatabase m_OldSpells;
    readonly EntityDatabase m_OldEntities;

    public DatabaseTests()
    {
        EngineHost.Reset();
        // The accessors keep their database in static fields; other tests find them as they were.
        m_OldSpells = CreateSpellDatabase.SDatabase;
        // The snapshot is taken after EngineHost.Reset, so Dispose restores the values the reset
        // left, not the ones the test set.
        m_OldEntities = CreateEntityDatabase.EDatabase;
    }

    /// <summary>
    /// xUnit calls Dispose after each test, including a failed one. This puts back fields that a
    /// test replaced or set to null, as Accessors_LoadTheDatabasesFromResources does.
    /// </summary>
    public void Dispose()
    {
        CreateSpellDatabase.SDatabase = m_OldSpells;
        CreateEntityDatabase.EDatabase = m_OldEntities;
    }

    // What the engine does on load: the serialized array comes back, then OnAfterDeserialize.
    static void Load(object db, string field, Array saved)
    {
        // GetField finds only a non-public instance field with this exact name. A wrong name gives
        // null, and SetValue then throws, so "Spells" and "Entities" must match the private
        // arrays.
        db.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(db, saved);
        ((ISerializationCallbackReceiver)db).OnAfterDeserialize();
    }

    /// <summary>
    /// The tests that use Add leave Index at 0 and still expect "missile" to come back with Index
    /// 1. So Add sets the index itself; only Load keeps the one given here.
    /// </summary>
    static SpellObject Spell(string name, int index = 0)
    {
        return new SpellObject { name = name, Index = index };
    }

    [Fact]
    public void SpellDatabase_AddsAndFindsByNameAndIndex()
    {
        var db = ScriptableObject.CreateInstance<SpellDatabase>();
        db.Add(Spell("MinoCaC"));
        db.Add(Spell("missile"));
        db.Add(Spell("missile"));  // duplicate name: ignored

        // The count is 2, not 3, because the second "missile" is dropped. The kept one takes index
        // 1, after "MinoCaC" at 0.
        Assert.Equal(2, db.Count);
        Assert.Equal(1, db["missile"].Index);
        Assert.Same(db["MinoCaC"], db[0]);
        // The two lookups fail differently: an unknown name gives null, while an unknown index
        // throws KeyNotFoundException.
        Assert.Null(db["JumpCailloux"]);
        Assert.Throws<KeyNotFoundException>(() => db[5]);
    }

    [Fact]
    public void SpellDatabase_RebuildsItsTablesAfterLoad()
    {
        var db = ScriptableObject.CreateInstance<SpellDatabase>();
        // Load writes indices 0 and 1 straight into the array, bypassing Add. The name and index
        // lookups below can only pass if OnAfterDeserialize rebuilds both tables.
        Load(db, "Spells", new[] { Spell("MinoCaC", 0), Spell("JumpCailloux", 1) });

        Assert.Equal(2, db.Count);
        Assert.Equal("JumpCailloux", db[1].name);
        Assert.Equal(0, db["MinoCaC"].Index);
        // Adding after a load continues the numbering, so "missile" gets index 2.
        db.Add(Spell("missile"));
        Assert.Same(db[2], db["missile"]);
    }

    [Fact]
    public void EntityDatabase_AddsRemovesAndRebuildsAfterLoad()
    {
        var db = ScriptableObject.CreateInstance<EntityDatabase>();
        db.Add(new EntityObject("Enemy Distance", null, 0));
        db.Add(new EntityObject("Enemy CaC", null, 0));
        db.Add(new EntityObject("Enemy CaC", null, 0));

        Assert.Equal(2, db.Count);
        Assert.Equal(1, db["Enemy CaC"].Index);
        Assert.Equal("Enemy Distance", db[0].name);
        // After the removal, Length is 1, yet the next Add gets index 2, not 1. Indices are not
        // reused, and "Enemy CaC" keeps index 1 even though it is now the first element.
        db.Remove(db["Enemy Distance"]);
        Assert.Null(db["Enemy Distance"]);
        Assert.Equal(1, db.Length);
        db.Add(new EntityObject("Boss", null, 0));
        Assert.Same(db["Boss"], db[2]);

        var loaded = ScriptableObject.CreateInstance<EntityDatabase>();
        // Index 4 in an array of one element shows that lookup by index follows each entity's
        // Index field, not its position in the saved array.
        var boss = new EntityObject("Boss", null, 0) { Index = 4 };
        Load(loaded, "Entities", new[] { boss });
        Assert.Same(boss, loaded["Boss"]);
        Assert.Same(boss, loaded[4]);
    }

    [Fact]
    public void Accessors_LoadTheDatabasesFromResources()
    {
        var spells = ScriptableObject.CreateInstance<SpellDatabase>();
        spells.Add(Spell("MinoCaC"));
        spells.Add(Spell("missile"));
        var entities = ScriptableObject.CreateInstance<EntityDatabase>();
        entities.Add(new EntityObject("Enemy Distance", null, 0));
        EngineHost.RegisterResource("SpellDatabase", spells);
        EngineHost.RegisterResource("EntityDatabase", entities);
        // With the cached fields cleared, the accessors below can return the registered instances
        // only by loading them by these resource names.
        CreateSpellDatabase.SDatabase = null;
        CreateEntityDatabase.EDatabase = null;

        Assert.Same(spells, CreateSpellDatabase.GetSpellDatabase());
        Assert.Equal(2, CreateSpellDatabase.Count());
        // Every accessor goes through the loaded database, so the indices are the ones Add gave:
        // "MinoCaC" 0 and "missile" 1.
        Assert.Equal(1, CreateSpellDatabase.GetSpellIndex("missile"));
        Assert.Same(spells["MinoCaC"], CreateSpellDatabase.GetSpell(0));
        Assert.Same(spells[1], CreateSpellDatabase.GetSpell("missile"));

        Assert.Same(entities, CreateEntityDatabase.GetEntityDatabase());
        Assert.Equal(0, CreateEntityDatabase.GetEntityIndex("Enemy Distance"));
        Assert.Same(entities[0], CreateEntityDatabase.GetEntity("Enemy Distance"));
        // A name missing from the database gives null through the accessor as well.
        Assert.Null(CreateEntityDatabase.GetEntity("Creator"));
    }

    [Fact]
    public void CreateInputManager_ReloadsOnEveryCall()
    {
        var first = ScriptableObject.CreateInstance<InputManager>();
        var second = ScriptableObject.CreateInstance<InputManager>();
        EngineHost.RegisterResource("InputManager", first);
        Assert.Same(first, CreateInputManager.GetInputManager());
        // Re-registering under the same name changes what the next call returns, and Iasset then
        // holds the second asset. The accessor does not keep the first one it loaded.
        EngineHost.RegisterResource("InputManager", second);
        Assert.Same(second, CreateInputManager.GetInputManager());
        Assert.Same(second, CreateInputManager.Iasset);
    }

    [Fact]
    public void ArrayExtension_ReturnsNewArrays()
    {
        // The value 1 appears twice so the Remove line can show that only the first match goes:
        // removing 1 from {1, 2, 1} gives {2, 1}.
        int[] a = { 1, 2, 1 };
        Assert.Equal(new[] { 9, 1, 2, 1 }, ArrayExtension.AddStart(a, 9));
        Assert.Equal(new[] { 1, 2, 1, 9 }, ArrayExtension.Add(a, 9));
        Assert.Equal(new[] { 2, 1 }, ArrayExtension.Remove(a, 1));
        Assert.Equal(new[] { 1, 1 }, ArrayExtension.RemoveAt(a, 1));
        Assert.Same(a, ArrayExtension.Remove(a, 7));
        Assert.Same(a, ArrayExtension.RemoveAt(a, 3));
        Assert.Equal(new[] { 1, 2, 1 }, a);
    }
}
