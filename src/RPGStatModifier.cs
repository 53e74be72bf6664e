/*
 * A value that changes a RPGStatModifiable. Order tells the kind of modifier, numbered as
 * ItemAttribute saves it: 1 base percent, 2 base add, 3 total percent, 4 total add. Setting Value
 * raises OnValueChange; the stat itself only picks the new value up on its UpdateModifiers.
 */
using System;

public abstract class RPGStatModifier
{
    public const int ORDER_BASE_PERCENT = 1;
    public const int ORDER_BASE_ADD = 2;
    public const int ORDER_TOTAL_PERCENT = 3;
    public const int ORDER_TOTAL_ADD = 4;

    private float m_fValue;

    public event EventHandler OnValueChange;

    /// <summary>
    /// Modifiers of one kind on a stat add up; one that does not stack only counts if it is the
    /// strongest of the non-stacking ones of its kind.
    /// </summary>
    public bool Stacks { get; private set; }

    public abstract int Order { get; }

    public float Value
    {
        get { return m_fValue; }
        set
        {
            if (m_fValue != value)
            {
                m_fValue = value;
                if (OnValueChange != null)
                    OnValueChange(this, EventArgs.Empty);
            }
        }
    }

    protected RPGStatModifier(float value, bool stacks)
    {
        m_fValue = value;
        Stacks = stacks;
    }
}
