using UnityEngine;
using UnityEngine.Networking;

public class SpellManager : NetworkBehaviour
{
    // Array that contains spells' prefabs.
    public Transform[] Spells;
    // Contains the spell chosen by the player.
    public SpellsScript[] ChosenSpells;
    // Array that contains the enemies' spell.
    public SpellsScript[] enmySpells;
    // Number of spell selected by player.
    public int nbSorts;
    // Number of spells for enemies.
    public int nbSortsEnemies;

    // Use this for initialization
    void Start()
    {
        // Initialize the chosenSpells array.
        ChosenSpells = new SpellsScript[nbSorts];
        // Initialize the enemiesSpells array.
        enmySpells = new SpellsScript[nbSortsEnemies];
        // Copy the script components from Spell prefabs list to the chosenSpells array.
        for (int i = 0; i < nbSorts; i++)
        {
            ChosenSpells[i] = Spells[i].GetComponent<SpellsScript>();
        }

        // Copy the script components from Spell prefabs list to the enmySpells array.
        for (int i = 0; i < nbSortsEnemies; i++)
        {
            //However, the spells for enemies are stored after the spells selected by players in the Spells array.
            enmySpells[i] = Spells[i + nbSorts].GetComponent<SpellsScript>(); ;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
