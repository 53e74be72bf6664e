/*
 * Test that builds the default stats, applies three kinds of modifier to Health, then walks every
 * stat type twice, before and after the modifiers are applied.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RPGStatTest : MonoBehaviour
{
    RPGStatCollection stats;

    private void Start()
    {
        stats = new RPGDefaultStats();

        // The null checks skip stat types the collection does not hold.
        Array statTypes = Enum.GetValues(typeof(RPGStatType));

        foreach (var statTypeObj in statTypes)
        {
            var stat = stats.GetStat((RPGStatType)statTypeObj);
            if (stat != null)
            {
            }
        }

        RPGStatModifiable HealthStat = stats.GetStat<RPGStatModifiable>(RPGStatType.Health);
        HealthStat.AddModifier(new RPGStatModBasePercent(1));
        HealthStat.AddModifier(new RPGStatModBaseAdd(50));
        HealthStat.AddModifier(new RPGStatModTotalPercent(1));

        // Called after all three modifiers are added, so Health is recomputed with the full set.
        HealthStat.UpdateModifiers();

        foreach (var statTypeObj in statTypes)
        {
            var stat = stats.GetStat((RPGStatType)statTypeObj);
            if (stat != null)
            {
            }
        }
    }

    /// <summary>
    /// Runs action once for each value of enum T, in the order Enum.GetValues returns them, and a
    /// null action does nothing.
    /// </summary>
    void ForEachEnum<T>(Action<T> action)
    {
        if(action != null)
        {
            Array statTypes = Enum.GetValues(typeof(T));

            foreach (var statTypeObj in statTypes)
            {
                action((T)statTypeObj);
            }
        }
    }

    private void DisplayStatValues()
    {
        ForEachEnum<RPGStatType>((RPGStatType statType) => {
            var stat = stats.GetStat(statType);
            if (stat != null)
            {
            }
        });
    }
}
