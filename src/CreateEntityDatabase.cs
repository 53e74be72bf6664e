/*
 * Gives static access to the EntityDatabase asset, which is loaded from Resources once when the
 * type initializes. An unknown name gives null from GetEntity but throws from GetEntityIndex, and
 * an unknown index throws KeyNotFoundException.
 */
using UnityEngine;

public class CreateEntityDatabase
{
    public static EntityDatabase EDatabase = GetEntityDatabase();
    public static EntityDatabase GetEntityDatabase()
    {
        if (EDatabase == null)
        {
            EDatabase = Resources.Load("EntityDatabase") as EntityDatabase;
        }
        return EDatabase;
    }
    public static int GetEntityIndex(string name)
    {
        return EDatabase[name].Index;
    }
    public static EntityObject GetEntity(string name)
    {
        return EDatabase[name];
    }
    public static EntityObject GetEntity(int index)
    {
        return EDatabase[index];
    }
}
