using UnityEngine;

/// <summary>
/// One entry of the spell database: the spell's prefab and the values a SpellsScript takes from
/// it in Init (ranges, target layers, dominance for Fusion, stats), with its HUD icon.
/// </summary>
[System.Serializable]
public class SpellObject
{
    [SerializeField]
    public string name;
    [SerializeField]
    int index;
    [SerializeField]
    public GameObject Prefab;
    [SerializeField]
    public Sprite Icon;
    [SerializeField]
    public float m_fRange;
    [SerializeField]
    public float minRange;
    [SerializeField]
    public LayerMask targetLayerMask;
    [SerializeField]
    public float dominance;
    [SerializeField]
    public RPGStatSpell spellStat;

    /// <summary>
    /// Set by the database's Add.
    /// </summary>
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }
}
