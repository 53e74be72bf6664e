/*
 * Builds a stat with a base of 100 and attaches one modifier of each of four kinds, all at value
 * 0. It then sets each modifier in turn and checks StatValue against a running expected total,
 * folding every check into bSV. Each modifier's OnValueChange handler calls UpdateModifiers, so
 * the checks rely on that event firing when Value is assigned.
 */
using UnityEngine;

public class RPGTest_StatModifiers : MonoBehaviour {
    private RPGStatModifiable stat;

    // Use this for initialization
    void Start () {
        bool bSV = true ;
        // Create new ModStat with a base of 100
        stat = new RPGStatModifiable();
        int _t = 100;
        stat.StatBaseValue = _t;

        // Create modifiers and permanently add them to ModStat
        RPGStatModifier[] mods = new RPGStatModifier[] { new RPGStatModBaseAdd(0f), new RPGStatModBasePercent(0f), new RPGStatModTotalAdd(0f), new RPGStatModTotalPercent(0f) };
        foreach(var mod in mods)
        {
            mod.OnValueChange += OnValueChange;

            stat.AddModifier(mod);
        }
        int baseAdd = 100;
        _t += baseAdd;
        mods[0].Value = baseAdd;
        bSV = bSV && stat.StatValue == _t;
        float basePercent = 0.5f;
        // The (int) cast truncates the half of the running total: the expected value goes 100,
        // 200, 300 (200 + 100), 400, then 600 (400 + 200).
        _t += (int)(_t * basePercent);
        mods[1].Value = basePercent;
        bSV = bSV && stat.StatValue == _t;
        int totalAdd = 100;
        _t += totalAdd;
        mods[2].Value = totalAdd;
        bSV = bSV && stat.StatValue == _t;
        float totalPercent = 0.5f;
        _t += (int)(_t * totalPercent);
        mods[3].Value = totalPercent;
        bSV = bSV && stat.StatValue == _t;
    }

    void OnValueChange(object mod,System.EventArgs args)
    {
        // Update stat to reflect new total StatValue
        stat.UpdateModifiers();
    }
}
