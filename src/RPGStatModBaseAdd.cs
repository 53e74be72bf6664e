/*
 * Adds its value to the base value, before the base percents.
 */
public class RPGStatModBaseAdd : RPGStatModifier
{
    public RPGStatModBaseAdd(float value, bool stacks = true) : base(value, stacks)
    {
    }

    public override int Order
    {
        get { return ORDER_BASE_ADD; }
    }
}
