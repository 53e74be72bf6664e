/*
 * Inspector-tunable character whose Start copies life, speed, defence and elemental affinities
 * into the inherited stat array. The inherited alteration recompute then runs each physics step.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EntityManager : AlterationManager
{
    [Range(100, 1000000)] public float    Life = 2000;
    [Range(1, 100)] public float    Speed = 5;
    [Range(1, 1000)] public float   Damage = 77;
    [Range(0, 1)] public float      Def = 0.5f;

    [Range(0, 1)] public float      FireAffinity = 0.5f;
    [Range(0, 1)] public float      WaterAffinity = 0.5f;
    [Range(0, 1)] public float      WindAffinity = 0.5f;
    [Range(0, 1)] public float      EarthAffinity = 0.5f;

	// Use this for initialization
	void Start () {
        Defense = Def;
        // AlterationManager scales non-damage alterations by 1 - Willpower, so here a power of 0.8
        // counts as 0.4.
        Willpower = .5f; //50% default resist alteration
        STATS[(int)Stats.Defensive.ResElemMin + (int)Stats.Element.Fire] = FireAffinity;
        STATS[(int)Stats.Defensive.ResElemMin + (int)Stats.Element.Water] = WaterAffinity;
        STATS[(int)Stats.Defensive.ResElemMin + (int)Stats.Element.Wind] = WindAffinity;
        STATS[(int)Stats.Defensive.ResElemMin + (int)Stats.Element.Earth] = EarthAffinity;

        Constitution = Life;
        MouvSpeed = Speed;
 
	}

    void FixedUpdate()
    {
        base.FixedUpdate();
    }
}
