/*
 * Stores entity definitions in a serialized array and keeps two lookup maps beside it, one by name
 * and one by index. The maps aren't serialized; they are rebuilt from the array after each load.
 * Add and Remove keep the array and both maps in step, and both names and indices act as unique
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class EntityDatabase : ScriptableObject,
    IEnumerable, ISerializationCallbackReceiver
{
    [SerializeField]
    EntityObject[] Entities = new EntityObject[0];

    Dictionary<string, EntityObject> E_NameDB = new Dictionary<string, EntityObject>();
    Dictionary<int, EntityObject> E_IndexDB = new Dictionary<int, EntityObject>();
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        GenerateDictionary();
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }

    // Return the enumerator.
    IEnumerator IEnumerable.GetEnumerator()
    {
        return Entities.GetEnumerator();
    }
    public void Add(EntityObject obj)
    {
        if (E_NameDB.ContainsKey(obj.name))
        {
            // warn cet element est deja present
            return;
        }
        // The index starts at the array length before adding and skips any index still held, so
        // indices are 0, 1, 2 until something is removed.
        obj.Index = Entities.Length;
        while (E_IndexDB.ContainsKey(obj.Index))
            obj.Index++;
        Entities = Entities.Add(obj);
        E_NameDB.Add(obj.name, obj);
        E_IndexDB.Add(obj.Index, obj);
    }
    public void Remove(EntityObject obj)
    {
        if (!E_NameDB.ContainsKey(obj.name))
        {
            return;
        }
        // Removing does not renumber the others; a later Add skips the indices they still hold.
        Entities = Entities.Remove(obj);
        E_NameDB.Remove(obj.name);
        E_IndexDB.Remove(obj.Index);

    }

    /// <summary>
    /// Reading a missing index throws KeyNotFoundException. Setting changes only the index map and
    /// not the array, so the next rebuild undoes it.
    /// </summary>
    public EntityObject this[int i]
    {
        get
        {
            return E_IndexDB[i];
        }
        set
        {
            E_IndexDB[i] = value;
        }
    }
    /// <summary>
    /// An unknown name reads as null. Setting an unknown name does nothing, and setting a known one
    /// changes only the name map.
    /// </summary>
    public EntityObject this[string name]
    {
        get
        {
            EntityObject obj;
            E_NameDB.TryGetValue(name, out obj);
            return obj;
        }
        set
        {
                EntityObject obj;
           if (E_NameDB.TryGetValue(name, out obj))
            {
                E_NameDB[name] = value;

            }

        }

    }
    public int Count
    {
        get
        {
            return Entities.Length;
        }
    }
    public int Length { get { return Entities.Length; } }
    /// <summary>
    /// Dictionary.Add throws if two array entries share a name or an index, so the array must keep
    /// both unique.
    /// </summary>
    public void GenerateDictionary()
    {
        E_NameDB.Clear();
        E_IndexDB.Clear();
        foreach (EntityObject item in Entities)
        {
            E_NameDB.Add(item.name, item);
            E_IndexDB.Add(item.Index, item);
        }
    }
}
