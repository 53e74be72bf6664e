/*
 * Links a RPGAttribute to another stat: the attribute adds Value to its base value.
 */
public abstract class RPGStatLinker
{
    private RPGStat m_Stat;

    protected RPGStatLinker(RPGStat stat)
    {
        m_Stat = stat;
    }

    /// <summary>
    /// The stat the attribute is linked to.
    /// </summary>
    protected RPGStat Stat
    {
        get { return m_Stat; }
    }

    public abstract int Value { get; }
}
