/*
 * A timed change of one stat, as a spell carries it: for Duration seconds, the stat `target` gets
 * alterationvalue's value added to its total (a slow is a negative value on MoveSpeed). Spells
 * hand it to RPGStatCollection.AddOrResetAlteration; while it is on, the same alteration only
 * starts its timer again.
 */
[System.Serializable]
public class RPGStatAlteration
{
    public RPGStatType target;
    public float Duration;
    public RPGStatModifiable alterationvalue = new RPGStatModifiable();
}
