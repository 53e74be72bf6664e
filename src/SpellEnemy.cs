/*
 * Lets the local player read the enemy spell list held by the SpellManager object.
 */
using UnityEngine;
using UnityEngine.Networking;


public class SpellEnemy : NetworkBehaviour
{
    GameObject globalmng;
    SpellManager spellmng;

    public SpellsScript[] EnemySpells;

    static int SpellIndex = 0;
    float timer;

    void Start()
    {
        if (isLocalPlayer)
        {
            // Start must find the tagged object, or Update has no manager to read.
            globalmng = GameObject.FindGameObjectWithTag("SpellManager");
        }
    }

    void Update()
    {
        if (isLocalPlayer)
        {
            spellmng = globalmng.GetComponent<SpellManager>();
            EnemySpells = new SpellsScript[globalmng.GetComponent<SpellManager>().nbSortsEnemies];

            // The field now refers to the manager's own array, so later changes there are seen
            // here.
            EnemySpells = globalmng.GetComponent<SpellManager>().enmySpells;
        }
    }
}
