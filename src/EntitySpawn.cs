/*
 * Builds server-side game objects from a named entity database entry and configures them before
 * network spawning. Each entry point looks up the entry and instantiates its prefab, then runs the
 * same sequence: set base values for every listed stat, link stats to one another, fill vitals to
 * their linked maximum, rebuild the spell list from the spell database, then parent and spawn. The
 * two CmdInstanciateEntity overloads differ only in whether a patrol path is assigned.
 * InstanciateEntity parents under the given transform itself. LoadValue applies stats and spells
 * to an existing object without instantiating or spawning.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class EntitySpawn : NetworkBehaviour
{

	/// <summary>
	/// This overload also hands the patrol path to the IA1 component when the prefab has one;
	/// prefabs without IA1 ignore the path.
	/// </summary>
	public static void CmdInstanciateEntity(string name, Vector3 pos, Quaternion rot, GameObject parent, PathPatrol _PathPatrol)
	{
		//Appel par le server
		EntityObject ennemyPrefab = CreateEntityDatabase.GetEntity(name);
		// A name missing from the entity database gives null, and then nothing is instantiated or
		// spawned.
		if (ennemyPrefab == null)
			return;

		GameObject obj = Instantiate(ennemyPrefab.Prefab, pos, rot) as GameObject;

		IA1 _ia1 = obj.GetComponent<IA1>();
		if (_ia1 != null)
		{
			_ia1.m_pPathPatrol = _PathPatrol;
		}

		// Stats are configured only when the prefab carries an RPGStatCollection; otherwise the
		// object keeps its prefab stats but still gets spells.
		RPGStatCollection col = obj.GetComponent<RPGStatCollection>();
		if (col)
		{
			// In the first pass every stat in the entry gets its base value before any link is
			// made; vitals are set to their maximum after the links.
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
				case EntityObject.StatType.Attribute:
					RPGAttribute ret = col.CreateOrGetStat<RPGAttribute> (ennemyPrefab.serialattribute [i].rpgtype);
					ret.StatBaseValue = ennemyPrefab.serialattribute [i].value;
					break;
				case EntityObject.StatType.Modifiable:
					RPGStatModifiable retm = col.CreateOrGetStat<RPGStatModifiable> (ennemyPrefab.serialattribute [i].rpgtype);
					retm.StatBaseValue = ennemyPrefab.serialattribute [i].value;
					break;
				case EntityObject.StatType.Vital:
					RPGVital rets = col.CreateOrGetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype);
					rets.StatBaseValue = ennemyPrefab.serialattribute [i].value;
					break;
				}
			}

			//Link 
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				// The second pass runs once all stats exist, so a link may target a stat listed
				// later. With Health (Vital, linker to Strength) followed by Strength (Attribute),
				// the first pass creates both and this pass finds Strength for Health. Modifiable
				// stats never receive links.
				switch (ennemyPrefab.serialattribute[i].type)
				{
				case EntityObject.StatType.Attribute:
				case EntityObject.StatType.Vital:
					RPGAttribute rpgvital = col.GetStat<RPGAttribute>(ennemyPrefab.serialattribute [i].rpgtype);

					for (int j = 0; j < ennemyPrefab.serialattribute [i].linkers.Count; j++)
					{
						RPGStat rpg = col.GetStat (ennemyPrefab.serialattribute [i].linkers [j].targetlinker);
						// A link whose target stat is not found in the collection is skipped
						// without error, leaving the stat unlinked.
						if (rpg != null)
						{
							rpgvital.AddLinker (new RPGStatLinkerBasic (rpg, ennemyPrefab.serialattribute [i].linkers [j].coeflinker));
						}
					}
					break;
				default:
					break;
				}
			}
			// Vitals fill up only once every link is made, so they start at their linked maximum.
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
				if (ennemyPrefab.serialattribute[i].type == EntityObject.StatType.Vital)
					col.GetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype).SetCurrentValueToMax ();
		}

		// The spell list is replaced, not merged: a new array sized to the entry's spell names
		// discards the prefab's spells, and each slot is filled by name lookup in the spell
		// database.
		SpellContainer _s = obj.GetComponent<SpellContainer>();
		if (_s)
		{
			//Clear array
			_s.spells = new SpellObject[ennemyPrefab.spells.Length];

			for (int i = 0; i < ennemyPrefab.spells.Length; i++)
			{
				_s.spells[i] = CreateSpellDatabase.GetSpell(ennemyPrefab.spells[i]);
			}
		}

		if (parent)
		{
			// The object is attached to the parent's own parent, so it becomes a sibling of the
			// given object rather than its child.
			obj.transform.parent = parent.transform.parent;
		}
		// Spawning is the last step, so it happens only after stats, links, spells and parent are
		// set on the server copy.
		NetworkServer.Spawn(obj);
	}

	/// <summary>
	/// This overload is the same as the one above but has no patrol path, so any IA1 component
	/// keeps the path it already holds.
	/// </summary>
	public static void CmdInstanciateEntity(string name, Vector3 pos, Quaternion rot, GameObject parent)
	{
		//Appel par le server
		EntityObject ennemyPrefab = CreateEntityDatabase.GetEntity(name);
		if (ennemyPrefab == null)
			return;
		
		GameObject obj = Instantiate (ennemyPrefab.Prefab, pos, rot) as GameObject;
		RPGStatCollection col = obj.GetComponent<RPGStatCollection>();
		if (col)
		{
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
						RPGAttribute ret = col.CreateOrGetStat<RPGAttribute> (ennemyPrefab.serialattribute [i].rpgtype);
						ret.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Modifiable:
						RPGStatModifiable retm = col.CreateOrGetStat<RPGStatModifiable> (ennemyPrefab.serialattribute [i].rpgtype);
						retm.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Vital:
						RPGVital rets = col.CreateOrGetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype);
						rets.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
				}
			}

			//Link 
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
					case EntityObject.StatType.Vital:
						RPGAttribute rpgvital = col.GetStat<RPGAttribute>(ennemyPrefab.serialattribute [i].rpgtype);

						for (int j = 0; j < ennemyPrefab.serialattribute [i].linkers.Count; j++)
						{
							RPGStat rpg = col.GetStat (ennemyPrefab.serialattribute [i].linkers [j].targetlinker);
							if (rpg != null)
							{
								rpgvital.AddLinker (new RPGStatLinkerBasic (rpg, ennemyPrefab.serialattribute [i].linkers [j].coeflinker));
							}
						}
						break;
					default:
						break;
				}
			}
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
				if (ennemyPrefab.serialattribute[i].type == EntityObject.StatType.Vital)
					col.GetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype).SetCurrentValueToMax ();
		}

		SpellContainer _s = obj.GetComponent<SpellContainer>();
		if (_s)
		{
			//Clear array
			_s.spells = new SpellObject[ennemyPrefab.spells.Length];

			for (int i = 0; i < ennemyPrefab.spells.Length; i++)
			{
				_s.spells[i] = CreateSpellDatabase.GetSpell(ennemyPrefab.spells[i]);
			}
		}

		if (parent)
		{
			obj.transform.parent = parent.transform.parent;
		}
		NetworkServer.Spawn(obj);
	}

	/// <summary>
	/// Here parent is the Transform to attach under directly; leaving it out leaves the object at
	/// the scene root.
	/// </summary>
	public static void InstanciateEntity(string name, Vector3 pos, Quaternion rot, Transform parent = null)
	{
		//Appel  par le server
		EntityObject ennemyPrefab = CreateEntityDatabase.GetEntity(name);
		if (ennemyPrefab == null)
			return;

		GameObject obj = Instantiate(ennemyPrefab.Prefab, pos, rot) as GameObject;
		RPGStatCollection col = obj.GetComponent<RPGStatCollection>();
		if (col)
		{
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
						RPGAttribute ret = col.CreateOrGetStat<RPGAttribute> (ennemyPrefab.serialattribute [i].rpgtype);
						ret.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Modifiable:
						RPGStatModifiable retm = col.CreateOrGetStat<RPGStatModifiable> (ennemyPrefab.serialattribute [i].rpgtype);
						retm.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Vital:
						RPGVital rets = col.CreateOrGetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype);
						rets.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
				}
			}

			//Link 
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
					case EntityObject.StatType.Vital:
						RPGAttribute rpgvital = col.GetStat<RPGAttribute>(ennemyPrefab.serialattribute [i].rpgtype);

						for (int j = 0; j < ennemyPrefab.serialattribute [i].linkers.Count; j++)
						{
							RPGStat rpg = col.GetStat (ennemyPrefab.serialattribute [i].linkers [j].targetlinker);
							if (rpg != null)
							{
								rpgvital.AddLinker (new RPGStatLinkerBasic (rpg, ennemyPrefab.serialattribute [i].linkers [j].coeflinker));
							}
						}
						break;
					default:
						break;
				}
			}
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
				if (ennemyPrefab.serialattribute[i].type == EntityObject.StatType.Vital)
					col.GetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype).SetCurrentValueToMax ();
		}

		SpellContainer _s = obj.GetComponent<SpellContainer>();
		if (_s)
		{
			//Clear array
			_s.spells = new SpellObject[ennemyPrefab.spells.Length];

			for (int i = 0; i < ennemyPrefab.spells.Length; i++)
			{
				_s.spells[i] = CreateSpellDatabase.GetSpell(ennemyPrefab.spells[i]);
			}
		}

		if (parent)
		{
			obj.transform.parent = parent;
		}
		NetworkServer.Spawn(obj);
	}

	/// <summary>
	/// Reapplies an entry's stats and spells to an object that already exists; it does not
	/// instantiate, reparent or call NetworkServer.Spawn.
	/// </summary>
	public static void LoadValue(GameObject obj, string name)
	{
		EntityObject ennemyPrefab = CreateEntityDatabase.GetEntity(name);
		if (ennemyPrefab == null)
			return;

		RPGStatCollection col = obj.GetComponent<RPGStatCollection>();
		if (col)
		{
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
						RPGAttribute ret = col.CreateOrGetStat<RPGAttribute> (ennemyPrefab.serialattribute [i].rpgtype);
						ret.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Modifiable:
						RPGStatModifiable retm = col.CreateOrGetStat<RPGStatModifiable> (ennemyPrefab.serialattribute [i].rpgtype);
						retm.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
					case EntityObject.StatType.Vital:
						RPGVital rets = col.CreateOrGetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype);
						rets.StatBaseValue = ennemyPrefab.serialattribute [i].value;
						break;
				}
			}

			//Link 
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
			{
				switch (ennemyPrefab.serialattribute[i].type)
				{
					case EntityObject.StatType.Attribute:
					case EntityObject.StatType.Vital:
						RPGAttribute rpgvital = col.GetStat<RPGAttribute>(ennemyPrefab.serialattribute [i].rpgtype);

						for (int j = 0; j < ennemyPrefab.serialattribute [i].linkers.Count; j++)
						{
							RPGStat rpg = col.GetStat (ennemyPrefab.serialattribute [i].linkers [j].targetlinker);
							if (rpg != null)
							{
								rpgvital.AddLinker (new RPGStatLinkerBasic (rpg, ennemyPrefab.serialattribute [i].linkers [j].coeflinker));
							}
						}
						break;
					default:
						break;
				}
			}
			for (int i = 0; i < ennemyPrefab.serialattribute.Count; i++)
				if (ennemyPrefab.serialattribute[i].type == EntityObject.StatType.Vital)
					col.GetStat<RPGVital> (ennemyPrefab.serialattribute [i].rpgtype).SetCurrentValueToMax ();
		}

		SpellContainer _s = obj.GetComponent<SpellContainer>();
		if (_s)
		{
			//Clear array
			_s.spells = new SpellObject[ennemyPrefab.spells.Length];

			for (int i = 0; i < ennemyPrefab.spells.Length; i++)
			{
				_s.spells[i] = CreateSpellDatabase.GetSpell(ennemyPrefab.spells[i]);
			}
		}
	}
}
