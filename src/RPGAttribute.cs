/*
 * A modifiable stat that can be linked to other stats: each linker's value is added to the base
 * value before the modifiers apply, and is read live, so the attribute follows the linked stats.
 * StatBaseValue stays the attribute's own base, without the linkers.
 */
using System.Collections.Generic;

public class RPGAttribute : RPGStatModifiable
{
    private List<RPGStatLinker> m_lLinkers = new List<RPGStatLinker>();

    public RPGAttribute()
    {
    }

    public RPGAttribute(int baseValue) : base(baseValue)
    {
    }

    public void AddLinker(RPGStatLinker linker)
    {
        m_lLinkers.Add(linker);
    }

    public void ClearLinkers()
    {
        m_lLinkers.Clear();
    }

    protected override int StatValueBeforeModifiers
    {
        get
        {
            int value = StatBaseValue;
            foreach (RPGStatLinker linker in m_lLinkers)
                value += linker.Value;
            return value;
        }
    }
}
