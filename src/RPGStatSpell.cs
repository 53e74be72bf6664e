/*
 * Holds a spell's cost, cooldown, level, power and element stats, with the cooldown kept as
 * integer hundredths in a modifiable stat. Init must run with the caster's stats before power or
 * Elements are used: it rebuilds power's links from serialattribute and adds the matching caster
 * stat to each non-zero element. Serialization carries power's base value through basevalue.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;

// This part is way too hardcoded, if you are implementing a more advanced
// Stat system, you should customize this part first

[System.SerializableAttribute]
public class RPGStatSpell : UnityEngine.ISerializationCallbackReceiver  {

	[SerializeField]
	public RPGStatModifiable _Cost;
	[SerializeField]
	public RPGEntityLevel SpellLevel;
	[SerializeField]
	public RPGStatModifiable _CoolDown;

	[SerializeField]
	private int basevalue;
	[SerializeField]
	public RPGStatAlteration[] Alterations = new RPGStatAlteration[0];
	[SerializeField]
	public RPGStatAlteration[] Bonus = new RPGStatAlteration[0];
	[SerializeField]
	public RPGStatDot[] Dots = new RPGStatDot[0];
	[SerializeField]
	public RPGStatModifiable[] Elements = new RPGStatModifiable[0];

	//shooter stat link provide an internal stat damage link
	public RPGAttribute power = new RPGAttribute();

	[SerializeField]
	public SerializedAttrib[] serialattribute = new SerializedAttrib[0];

	public RPGStatSpell(int dmg, int levelMax = 100, int cost = 10, float cooldown = 1.0f) {
		this.power = new RPGAttribute(dmg);
		this.SpellLevel = new RPGDefaultLevel (levelMax);
		this._Cost = new RPGStatModifiable (cost);
		// A cooldown of 1.0 is stored as a base value of 100.
		this._CoolDown = new RPGStatModifiable (this.ConvertCoolDown(cooldown));
	}

	public float ConvertCoolDown(int value) {
		return value * 0.01f;
	}

	public int ConvertCoolDown(float value) {
		return (int)(value * 100);
	}
	
	public float CoolDown {
		set {
			_CoolDown.StatBaseValue = (int)(value * 100.0f);
		} get {
			// Reads the value after modifiers, so a stat of 150 returns 1.5.
			return _CoolDown.StatValue * 0.01f;
		}
	}

	//call by shooter on spell init
	public void Init(RPGStatCollection shooter)
	{
		// Cleared first so that calling Init again does not stack duplicate linkers.
		power.ClearLinkers();
		RPGStat stat;
		for (int i = 0; i < serialattribute.Length; ++i) {
			stat = shooter.GetStat(serialattribute[i].targetlinker);
			if (stat != null) {
				RPGStatLinker linker = new RPGStatLinkerBasic(stat, serialattribute[i].coeflinker);
				power.AddLinker(linker);
			}
		}
		for (int i = 0; i < Elements.Length; ++i) {
			// Each Init drops the old modifiers so the caster's value is not added twice, and
			// elements with a zero base get no bonus.
			Elements[i].ClearModifiers();
			if (Elements[i].StatBaseValue != 0) {
				foreach (RPGStatTypeSpell statType in Enum.GetValues(typeof(RPGStatTypeSpell))) 
				{
					stat = shooter.GetStat((RPGStatType)statType);
					// An element matches, by name, any caster stat whose type is also an
					// RPGStatTypeSpell value.
					if (stat != null && stat.StatName == Elements [i].StatName) 
					{
						Elements[i].AddModifier(new RPGStatModBaseAdd(stat.StatValue,true));

					}
				} 
			}
		}
	}

	[System.Serializable]
	public struct SerializedAttrib {
		public RPGStatType targetlinker;
		public float coeflinker;
	}

	//Serialization vs hardcoded, simple stat
	public void OnAfterDeserialize() {
		power.StatBaseValue = basevalue;
	}
	public void OnBeforeSerialize() {
		basevalue = power.StatBaseValue;
	}
}
