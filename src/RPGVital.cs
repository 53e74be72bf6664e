/*
 * An attribute with a current value that runs between 0 and the stat's value (its maximum), like
 * health or mana. Setting StatCurrentValue clamps it and raises OnCurrentValueChange when it
 * changes; if the maximum drops below it, the current value reads as the maximum.
 */
using System;
using UnityEngine;

public class RPGVital : RPGAttribute
{
    private int m_iStatCurrentValue;

    public event EventHandler OnCurrentValueChange;

    public int StatCurrentValue
    {
        get { return Mathf.Min(m_iStatCurrentValue, StatValue); }
        set
        {
            int oldValue = StatCurrentValue;
            m_iStatCurrentValue = Mathf.Clamp(value, 0, StatValue);
            if (m_iStatCurrentValue != oldValue)
            {
                if (OnCurrentValueChange != null)
                    OnCurrentValueChange(this, EventArgs.Empty);
            }
        }
    }

    public void SetCurrentValueToMax()
    {
        StatCurrentValue = StatValue;
    }
}
