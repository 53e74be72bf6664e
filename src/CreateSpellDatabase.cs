/*
 * Gives static access to the SpellDatabase asset, which is loaded from Resources once when the
 * type initializes and is cached in SDatabase. Count and the lookups read that field directly, so
 * they need the asset to have loaded.
 */
using UnityEngine;

public class CreateSpellDatabase
{
    public static SpellDatabase SDatabase = GetSpellDatabase();
    public static SpellDatabase GetSpellDatabase()
    {
        if (SDatabase == null)
        {
            SDatabase = Resources.Load("SpellDatabase") as SpellDatabase;
        }
        return SDatabase;
    }
    public static int Count()
    {
        return SDatabase.Count;
    }
    public static int GetSpellIndex(string name)
    {
        return SDatabase[name].Index;
    }
    public static SpellObject GetSpell(string name)
    {
        return SDatabase[name];
    }
    public static SpellObject GetSpell(int index)
    {
        return SDatabase[index];
    }
}
