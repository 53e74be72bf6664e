/*
 * Adds Value times the base value (after the base adds): 0.5 is +50 %.
 */
public class RPGStatModBasePercent : RPGStatModifier
{
    public RPGStatModBasePercent(float value, bool stacks = true) : base(value, stacks)
    {
    }

    public override int Order
    {
        get { return ORDER_BASE_PERCENT; }
    }
}
