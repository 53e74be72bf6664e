/*
 * Adds its value after the base stage (base value, base adds, base percents).
 */
public class RPGStatModTotalAdd : RPGStatModifier
{
    public RPGStatModTotalAdd(float value, bool stacks = true) : base(value, stacks)
    {
    }

    public override int Order
    {
        get { return ORDER_TOTAL_ADD; }
    }
}
