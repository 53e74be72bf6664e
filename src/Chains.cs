/*
 * Polls the lever each frame and sets the Animator's Open flag once it is activated; nothing here
 * ever sets it back.
 */
using UnityEngine;

public class Chains : MonoBehaviour {
    public Levier levier;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(levier.Activated)
        {
            GetComponent<Animator>().SetBool("Open",true);
        }
	}
}
