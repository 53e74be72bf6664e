/*
 * At start it keeps the direct children tagged MainInventory and EquipmentSystem, and a later
 * child with the same tag overwrites an earlier one. Every frame it searches all Player-tagged
 * objects for a PlayerInventory component, so players that appear later are found too.
 */
using UnityEngine;

public class AutoLinkPlayer : MonoBehaviour {
    GameObject inventory;
    GameObject equipment;
	// Use this for initialization
	void Start () {
        foreach (Transform obj in this.transform)
        {
            if (obj.tag == "MainInventory")
            {
                inventory=obj.gameObject;
            }
            else if (obj.tag == "EquipmentSystem")
            {
                equipment= obj.gameObject;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] players=GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject play in players)
        {
            PlayerInventory inv = play.GetComponent<PlayerInventory>();
            if (inv)
            {

            }
        }
	}
}
