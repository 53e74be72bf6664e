/*
 * Spawns Prefab the first time any collider leaves this trigger; IsUnique then blocks further
 * spawns.
 */
using UnityEngine;
public class TriggerInstantiatePrefab : MonoBehaviour {
public GameObject Prefab;
public bool IsUnique;
	// Use this for initialization
	void Awake ()
	{
	    IsUnique = false;
	}

    void OnTriggerExit()
    {
        if (!IsUnique)
        {
            IsUnique = true;
            Instantiate(Prefab);
        }
    }
}
