/*
 * Adds Value times the total (after the total adds): 0.5 is +50 %.
 */
public class RPGStatModTotalPercent : RPGStatModifier
{
    public RPGStatModTotalPercent(float value, bool stacks = true) : base(value, stacks)
    {
    }

    public override int Order
    {
        get { return ORDER_TOTAL_PERCENT; }
    }
}
