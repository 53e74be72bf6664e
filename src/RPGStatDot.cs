/*
 * Damage over time, as a spell carries it: DamagePerSecond is taken from the target's Health for
 * Duration seconds. Spells hand it to RPGStatCollection.AddOrResetDot; while it is on, the same
 * dot only starts its timer again.
 */
[System.Serializable]
public class RPGStatDot
{
    public float Duration;
    public int DamagePerSecond;
}
