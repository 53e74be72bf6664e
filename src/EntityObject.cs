/*
 * Describes one entity type for the entity database: its name, index, description, prefab, layer
 * mask, stat entries and an int array of spells. Each stat entry holds an RPG stat type and a base
 * value, plus links to other stats with a coefficient that defaults to 1.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class EntityObject
{
    public enum StatType { Attribute, Modifiable, Vital }

    [System.Serializable]
    public class SerializedAttrib
    {
        public StatType type;
        public RPGStatType rpgtype;
        public int value;
        public List<SerialLinkers> linkers;

        public SerializedAttrib()
        {
            type = StatType.Attribute;
            rpgtype = RPGStatType.None;
            value = 0;
            linkers = new List<SerialLinkers>();
        }
        /// <summary>
        /// Health and Mana become Vital and every other stat type becomes Attribute; Modifiable is
        /// never chosen here.
        /// </summary>
        public SerializedAttrib(RPGStatType rpg,int value = 0)
        {
            rpgtype = rpg;
            if (rpg != RPGStatType.Health && rpg != RPGStatType.Mana)
            {
                type = StatType.Attribute;
            }
            else
            {
                type = StatType.Vital;
            }
            this.value = value;
            linkers = new List<SerialLinkers>();
        }
    }
    [System.Serializable]
    public class SerialLinkers
    {
        public RPGStatType targetlinker;
        public float coeflinker=1;
    }
    [SerializeField]
    public string name;
    [SerializeField]
    int index;
    [SerializeField]
    public string description;
    [SerializeField]
    public GameObject Prefab;
    [SerializeField]
    public int LayerMask;
   
    [SerializeField]
    public List<SerializedAttrib> serialattribute = new List<SerializedAttrib>();
    [SerializeField]
    public int[] spells=new int[0];
   


    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index=value;
        }
    }


    /// <summary>
    /// Index is left at 0 here; EntityDatabase.Add assigns the real one.
    /// </summary>
    public EntityObject(string name,GameObject prefab,int mask)
    {
        this.name = name;
        Prefab = prefab;
        LayerMask = mask;
    }
}
