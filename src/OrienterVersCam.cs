using UnityEngine;

public class OrienterVersCam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Matches the camera's rotation rather than looking at the camera, so the object stays
		// parallel to the screen.
		transform.rotation = Camera.main.transform.rotation;
	}
}
