/*
 * A stat that modifiers change. StatValue is worked out in two stages, each an add then a percent
 * of the result, every step truncated to an int:
 *     base  = StatBaseValue (+ linkers, for attributes) + base adds
 *     base += base * base percents
 *     total = base + total adds
 *     total += total * total percents
 * So base 100 with +100, +50 %, +100, +50 % gives 200, 300, 400, 600. The modifiers' values are
 * read by UpdateModifiers (AddModifier, RemoveModifier and ClearModifiers call it); a change of a
 * modifier's Value counts once UpdateModifiers runs again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RPGStatModifiable : RPGStat
{
    private List<RPGStatModifier> m_lModifiers = new List<RPGStatModifier>();
    // Valeur de chaque sorte de modificateur, indexee par Order.
    private float[] m_afModValues = new float[RPGStatModifier.ORDER_TOTAL_ADD + 1];

    public RPGStatModifiable()
    {
    }

    public RPGStatModifiable(int baseValue) : base(baseValue)
    {
    }

    /// <summary>
    /// What the modifiers start from; an attribute adds its linkers to the base value.
    /// </summary>
    protected virtual int StatValueBeforeModifiers
    {
        get { return StatBaseValue; }
    }

    public override int StatValue
    {
        get
        {
            int value = StatValueBeforeModifiers + (int)m_afModValues[RPGStatModifier.ORDER_BASE_ADD];
            value += (int)(value * m_afModValues[RPGStatModifier.ORDER_BASE_PERCENT]);
            value += (int)m_afModValues[RPGStatModifier.ORDER_TOTAL_ADD];
            value += (int)(value * m_afModValues[RPGStatModifier.ORDER_TOTAL_PERCENT]);
            return value;
        }
    }

    public void AddModifier(RPGStatModifier mod)
    {
        m_lModifiers.Add(mod);
        UpdateModifiers();
    }

    public void RemoveModifier(RPGStatModifier mod)
    {
        m_lModifiers.Remove(mod);
        UpdateModifiers();
    }

    public void ClearModifiers()
    {
        m_lModifiers.Clear();
        UpdateModifiers();
    }

    /// <summary>
    /// Reads the modifiers again: per kind, the stacking ones add up, plus the strongest of the
    /// non-stacking ones.
    /// </summary>
    public void UpdateModifiers()
    {
        float[] strongest = new float[m_afModValues.Length];
        for (int i = 0; i < m_afModValues.Length; i++)
            m_afModValues[i] = 0f;

        foreach (RPGStatModifier mod in m_lModifiers)
        {
            if (mod.Stacks)
                m_afModValues[mod.Order] += mod.Value;
            else if (Mathf.Abs(mod.Value) > Mathf.Abs(strongest[mod.Order]))
                strongest[mod.Order] = mod.Value;
        }
        for (int i = 0; i < m_afModValues.Length; i++)
            m_afModValues[i] += strongest[i];
    }
}
