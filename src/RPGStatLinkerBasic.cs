/*
 * Linker worth the linked stat's current value times a ratio, truncated: a ratio of 0.5 on a
 * stat of 25 gives 12.
 */
public class RPGStatLinkerBasic : RPGStatLinker
{
    private float m_fRatio;

    public RPGStatLinkerBasic(RPGStat stat, float ratio) : base(stat)
    {
        m_fRatio = ratio;
    }

    public override int Value
    {
        get { return (int)(Stat.StatValue * m_fRatio); }
    }
}
