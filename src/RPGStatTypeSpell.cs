/*
 * The element stats, with the same numbers as in RPGStatType: a value casts straight to its
 * RPGStatType, and an array of these is used as an RPGStatType[] (same underlying int). The
 * element arrays handed to RPGStatCollection follow this enum's order.
 */
public enum RPGStatTypeSpell
{
    Fire = RPGStatType.Fire,
    Water = RPGStatType.Water,
    Earth = RPGStatType.Earth,
    Wind = RPGStatType.Wind,
}
