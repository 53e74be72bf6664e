using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Volley spell: its fields are tuned in the inspector, and every spell hook is left empty.
/// </summary>
public class SpellVoleeCailloux : SpellsScript
{
    //J'ai ajoute des stats pour pouvoir les gerer directement dans unity
    public float TempsDeCharge; //Le temps que va mettre le spell pour finalement partir.
    public int nbCaillouxBase; //Le nombre de cailloux minimum que le spell envoit
    public int nbCailloux; //Le nombre de cailloux a l'instant T
    [HideInInspector]
    public int IncrementCaillou; //The number one is managing the cailloux count. This depend on the time you're charging your spell
    public int CaillouxMax; //The maximum number of cailloux you can have.
    public float Angle; //The number of degree between 2 cailloux;
    public float PuissanceBase;
    public float Puissance;
    [HideInInspector]
    public float IncrementPuissanceParSeconde;
    public float PuissanceMax;
    public float Duration;
    public int Damages;
    public string DealsDamagesOn;
    public GameObject CaillouPrefab;
    float mytimer;
    bool islaunched;
    bool MustCD;
    GameObject[] Cailloux;

    public override void EntityEnter(GameObject Target)
    {
    }

    public override void EntityStay(GameObject Target)
    {
    }

    public override void EntityExit(GameObject Target)
    {
    }

    public override void SpellStart()
    {
        
    }

    public override void SpellUpdate()
    {
    }

    public override void SpellEnd()
    {
    }
}
