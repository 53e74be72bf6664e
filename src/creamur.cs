using UnityEngine;

public class creamur : MonoBehaviour {
	public GameObject Mur;
	static bool ifcreer;
	float ftime=5;

	

	// Use this for initialization
	void Start () {
		// Creates a copy of Mur at this position on x,z, with the height fixed at -49.5, using
		// this object's rotation and scale.
		GameObject Gameo = Instantiate (Mur) as GameObject;
		Gameo.transform.position = new Vector3(transform.position.x,-49.5f,transform.position.z);
		Gameo.transform.rotation=transform.rotation;
		Gameo.transform.localScale=transform.localScale;
		ifcreer=true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
