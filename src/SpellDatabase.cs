using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The spells of the game, found by name or by index (CreateSpellDatabase loads it from
/// Resources).
/// </summary>
public class SpellDatabase : ScriptableObject, ISerializationCallbackReceiver
{
    [SerializeField]
    SpellObject[] Spells = new SpellObject[0];

    /// <summary>
    /// Lookup tables are not serialized; they are rebuilt from Spells after every load.
    /// </summary>
    Dictionary<string, SpellObject> S_NameDB = new Dictionary<string, SpellObject>();
    Dictionary<int, SpellObject> S_IndexDB = new Dictionary<int, SpellObject>();
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        GenerateDictionary();
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }

    public void Add(SpellObject obj)
    {
        // Names must be unique; adding a duplicate is ignored.
        if (S_NameDB.ContainsKey(obj.name))
        {
            return;
        }
        // The index is the array length before adding: 0, 1, 2...
        obj.Index = Spells.Length;
        Spells = Spells.Add(obj);
        S_NameDB.Add(obj.name, obj);
        S_IndexDB.Add(obj.Index, obj);
    }

    public SpellObject this[int i]
    {
        get
        {
            // Throws KeyNotFoundException for an unknown index, while the name indexer returns
            // null.
            return S_IndexDB[i];
        }
    }
    public SpellObject this[string name]
    {
        get
        {
            SpellObject obj;
            S_NameDB.TryGetValue(name, out obj);
            return obj;
        }
    }
    public int Count
    {
        get
        {
            return Spells.Length;
        }
    }
    void GenerateDictionary()
    {
        S_NameDB.Clear();
        S_IndexDB.Clear();
        foreach (SpellObject item in Spells)
        {
            S_NameDB.Add(item.name, item);
            S_IndexDB.Add(item.Index, item);
        }
    }
}
