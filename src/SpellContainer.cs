using UnityEngine;

/// <summary>
/// The spells a character casts, by slot: the player's keys 1 to 4 (SpellPlayer, hudIconeSpell),
/// or an enemy's list filled from its entity entry (EntitySpawn) and cast by IA1.
/// </summary>
public class SpellContainer : MonoBehaviour
{
    public SpellObject[] spells = new SpellObject[0];
}
