/*
 * The stats every character starts with: Health and Mana at 100 and full, MoveSpeed at 800 (the
 * 8 units a second of MovePlayerScript.fSpeed), AttSpeed at 100 (1.0), and every element at 0. They are made in the constructor, so they are there as
 * soon as the component exists (also when it is made with new, as the RPG tests do).
 */
using System;

public class RPGDefaultStats : RPGStatCollection
{
    public RPGDefaultStats()
    {
        RPGVital health = CreateOrGetStat<RPGVital>(RPGStatType.Health);
        health.StatBaseValue = 100;
        health.SetCurrentValueToMax();

        RPGVital mana = CreateOrGetStat<RPGVital>(RPGStatType.Mana);
        mana.StatBaseValue = 100;
        mana.SetCurrentValueToMax();

        CreateOrGetStat<RPGStatModifiable>(RPGStatType.MoveSpeed).StatBaseValue = 800;
        CreateOrGetStat<RPGStatModifiable>(RPGStatType.AttSpeed).StatBaseValue = 100;

        foreach (RPGStatTypeSpell element in Enum.GetValues(typeof(RPGStatTypeSpell)))
            CreateOrGetStat<RPGStatModifiable>((RPGStatType)element);
    }
}
