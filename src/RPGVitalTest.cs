/*
 * Creates a default stat set, subscribes to current-value changes of its Health vital, and applies
 * 75 damage by lowering StatCurrentValue directly. DisplayStatValues walks every RPGStatType and
 * picks out the stats that are vitals.
 */
using UnityEngine;
using System;

public class RPGVitalTest : MonoBehaviour {
	private RPGStatCollection stats;

	// Use this for initialization
	void Start () {
		stats = new RPGDefaultStats();
		var healthStat = stats.GetStat<RPGVital>(RPGStatType.Health);
		// Subscribe to changes in the Stats Value
		healthStat.OnCurrentValueChange += OnStatValueChange;
		DisplayStatValues();

		// Damage the character by changing the current value of the Health Stat
		healthStat.StatCurrentValue -= 75;
		DisplayStatValues();
	}

	void OnStatValueChange(object sender,EventArgs args)
	{
		var stat = (RPGVital) sender;

	}

	/// <summary>
	/// Calls action once for each value Enum.GetValues returns for T; a null action does nothing.
	/// </summary>
	void ForEachEnum<T>(Action<T> action)
	{
		if (action != null)
		{
			Array enumRange = Enum.GetValues(typeof(T));
			foreach (T value in enumRange)
			{
				action(value);
			}
		}
	}

	void DisplayStatValues()
	{
		ForEachEnum<RPGStatType>(statType => {
			var stat = stats.GetStat(statType);
			// If StatCurrentValue is defined
			if (stat is RPGVital)
			{
				var currentStat = (RPGVital) stat;

			}
		});
	}
}
