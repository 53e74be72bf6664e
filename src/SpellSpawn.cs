/*
 * Server-side spawn of a spell from the spell database, for the casters that already run on the
 * server (IA1, and the spells that throw other spells). It does what SpellPlayer's
 * CmdInstanciateSpell does for the player: instantiate the entry's prefab, hand the SpellsScript
 * its caster, target and database values, then spawn it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpellSpawn : NetworkBehaviour
{
    /// <summary>
    /// A name missing from the database, or an entry without a prefab, spawns nothing. With
    /// _bNetworkSpawn the instance is spawned on every client; without it, it stays on the server.
    /// </summary>
    public static void InstanciateSpell(string name, GameObject Shooter, GameObject Target, Vector3 pos, Quaternion rot, bool _bNetworkSpawn)
    {
        SpellObject Clone = CreateSpellDatabase.GetSpell(name);
        if (Clone == null)
            return;
        if (Clone.Prefab == null)
            return;

        GameObject spellInstance = Instantiate(Clone.Prefab, pos, rot);

        SpellsScript spell = spellInstance.GetComponent<SpellsScript>();
        if (spell)
            spell.Init(Shooter, Target, Clone);

        if (_bNetworkSpawn)
            NetworkServer.Spawn(spellInstance);
    }
}
