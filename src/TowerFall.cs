/*
 * Plays a tower collapse driven by the parent's Animator. A player who enters the trigger sets
 * Open. While the Chute state plays, the parent's destroytimer is turned on. Once the state passes
 * explosiontime, the children switch to physics, two box colliders are turned off, and smoke and
 * bridge prefabs are spawned.
 */
using UnityEngine;

public class TowerFall : MonoBehaviour {

	public float explosiontime;

	public GameObject smoke;

	public GameObject Pont;

	private bool alreadyplayed;



	// Use this for initialization
	void Start () {
		alreadyplayed = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		Animator anim = GetComponentInParent<Animator> ();
		GameObject[] parts = new GameObject[transform.childCount];

		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Chute")) {

            transform.parent.GetComponent<destroytimer>().enabled = true;

			// normalizedTime is the part of the state already played, so an explosiontime of 0.5
			// fires halfway through; alreadyplayed stops the burst from repeating once a child has
			// been released.
			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= explosiontime &!alreadyplayed) {

				for (int i = 0; i < parts.Length; i++) {
					
					parts[i]=transform.GetChild(i).gameObject;
					parts[i].GetComponent<Rigidbody>().isKinematic = false;

					alreadyplayed=true;

				}

				BoxCollider[] colliders;
				colliders = GetComponents<BoxCollider> ();
				// This object must carry at least two BoxColliders.
				colliders [0].enabled = false;
				colliders [1].enabled = false;
				GameObject smokeclone;
				smokeclone = Instantiate (smoke);
				GameObject pontclone;
				pontclone = Instantiate (Pont);
			}	
		}
	}

	void OnTriggerEnter(Collider _col)
	{
		// Only sets Open when it is not already set.
		if (_col.tag == "Player" && !GetComponentInParent<Animator> ().GetBool ("Open")) 
		{
			GetComponentInParent<Animator> ().SetBool ("Open", true);
		}
	}
}
