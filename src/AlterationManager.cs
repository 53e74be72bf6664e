/*
 * Keeps one list of timed Alteration entries per AlterType, plus a matching array of totals that
 * the named properties and the indexer read. Entries arrive through AddAlter, which always
 * appends, or through SetAlteration, which refreshes an entry from the same spell. Each physics
 * step, FixedUpdate rebuilds every total from scratch, ticks each entry's timer and drops expired
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AlterationManager : Stats
{
    public enum AlterType
    {
        Dot = 0,
        Poison,
        Blind,
        Silence,
        Confusion,
        Sleep,
        Stunt,
        Root,
        Provoke,
        Slow,
        max
    };
    /// <summary>
    /// Indexed by (int)AlterType; a list may hold several entries, including several from one spell
    /// when they are added with AddAlter.
    /// </summary>
    List<Alteration>[]  ListAlters;
    /// <summary>
    /// Overwritten each FixedUpdate, so values written through the properties or the indexer last
    /// only until the next step.
    /// </summary>
    float[] Stats;

    public AlterationManager()
    {
        ListAlters = new List<Alteration>[(int)AlterType.max];
        for (int i = 0; i < (int)AlterType.max; i++)
        {
            ListAlters[i] = new List<Alteration>();
        }
        this.Stats = new float[(int)AlterType.max];
        for (int i = 0; i < (int)AlterType.max; i++)
        {
            this.Stats[i] = 0;
        }
    }

    ~AlterationManager()
    {
        for (int i = 0; i < (int)AlterType.max - 1; i++)
        {
            ListAlters[i].Clear();
        }
    }
    
	public float Dot
    {
        get { return this.Stats[(int)AlterType.Dot]; }
        set { this.Stats[(int)AlterType.Dot] = value; }
    }

    public float Poison
    {
        get { return this.Stats[(int)AlterType.Poison]; }
        set { this.Stats[(int)AlterType.Poison] = value; }
    }
    
    public float Blind
    {
        get { return this.Stats[(int)AlterType.Blind]; }
        set { this.Stats[(int)AlterType.Blind] = value; }
    }
    public float Silence
    {
        get { return this.Stats[(int)AlterType.Silence]; }
        set { this.Stats[(int)AlterType.Silence] = value; }
    }
    public float Confusion
    {
        get { return this.Stats[(int)AlterType.Confusion]; }
        set { this.Stats[(int)AlterType.Confusion] = value; }
    }
    public float Sleep
    {
        get { return this.Stats[(int)AlterType.Sleep]; }
        set { this.Stats[(int)AlterType.Sleep] = value; }
    }
    public float Stunt
    {
        get { return this.Stats[(int)AlterType.Stunt]; }
        set { this.Stats[(int)AlterType.Stunt] = value; }
    }
    public float Root
    {
        get { return this.Stats[(int)AlterType.Root]; }
        set { this.Stats[(int)AlterType.Root] = value; }
    }
    public float Provoke
    {
        get { return this.Stats[(int)AlterType.Provoke]; }
        set { this.Stats[(int)AlterType.Provoke] = value; }
    }
    public float Slow
    {
        get { return this.Stats[(int)AlterType.Slow]; }
        set { this.Stats[(int)AlterType.Slow] = value; }
    }


    public float this[AlterType key]
    {
        get { return this.Stats[(int)key]; }
        set { this.Stats[(int)key] = value; }
    }

    public void AddAlter(AlterType key, float time, float power, int ID_Spell, int element)
    {
        ListAlters[(int)key].Add(new Alteration(time, power, ID_Spell, element));
    }

    /// <summary>
    /// Returns 1 when an entry with this spell ID was refreshed (only the first match is changed),
    /// 2 when a new entry was added because _createifnot was set, and 0 otherwise.
    /// </summary>
    public int SetAlteration(AlterType key, float _time, float _power, int ID_Spell, int element, bool _createifnot = false)
    {
        for (int i = 0; i < ListAlters[(int)key].Count; ++i)
        {
            Alteration alt = ListAlters[(int)key][i];
            if (alt.IDSpell == ID_Spell)
            {
                alt.power = _power;
                alt.time = _time;
                return (1);
            }
        }
        if (_createifnot)
        {
            ListAlters[(int)key].Add(new Alteration(_time, _power, ID_Spell, element));
            return (2);
        }
        return (0);
    }

    public void FixedUpdate()
    {

        for (int i = 0; i < (int)AlterType.max; ++i)
        {
            this.Stats[i] = 0;
            float tmpwill = (1 - Willpower);
            for (int j = 0; j < ListAlters[i].Count; ++j)
            {
                Alteration alt = ListAlters[i][j];
                // Dot and Poison add power scaled by the element multiplier, with no cap: two fire
                // dots of power 10 against a fire resistance of 0.2 total 16.
                if (i == (int)AlterType.Dot || i == (int)AlterType.Poison) //if dot affected
                {
                    this.Stats[i] += alt.power * ResElem(alt.Element);
                }
                else
                {
                    // Other effects add power times 1 - Willpower and stop at 1. With Willpower
                    // 0.5, powers 1.4 and 0.8 give 0.7, then 1.5, which is capped to 1; later
                    // entries in the list still count down that step.
                    this.Stats[i] += tmpwill * alt.power;
                    if (this.Stats[i]>= 1)
                    {
                        this.Stats[i] = 1;
                    }
                }
                if (!alt.Update())
                {
                    ListAlters[i].Remove(alt);
                    // Steps back so that the entry shifted into this index by the removal is not
                    // skipped.
                    --j;
                }
            }
        }
    }
}
