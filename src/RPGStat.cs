/*
 * A named stat with an integer base value. Without modifiers its value is its base value;
 * RPGStatModifiable and its subclasses build on top of that.
 */
using UnityEngine;

[System.Serializable]
public class RPGStat
{
    [SerializeField]
    private string m_sStatName = "";
    [SerializeField]
    private int m_iStatBaseValue;

    public RPGStat()
    {
    }

    public RPGStat(int baseValue)
    {
        m_iStatBaseValue = baseValue;
    }

    /// <summary>
    /// Set by RPGStatCollection to the stat type's name; RPGStatSpell matches elements by it.
    /// </summary>
    public string StatName
    {
        get { return m_sStatName; }
        set { m_sStatName = value; }
    }

    public int StatBaseValue
    {
        get { return m_iStatBaseValue; }
        set { m_iStatBaseValue = value; }
    }

    public virtual int StatValue
    {
        get { return StatBaseValue; }
    }
}
