/*
 * At Start it disables every box, sphere, capsule and mesh collider on this object and its active
 * children that sits on layer 0. Colliders on other layers and other collider types stay enabled.
 */
using UnityEngine;

public class RetirCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		BoxCollider[] BoxCol = gameObject.GetComponentsInChildren<BoxCollider>();
		SphereCollider[] SphereCol = gameObject.GetComponentsInChildren<SphereCollider>();
		CapsuleCollider[] CapsCol = gameObject.GetComponentsInChildren<CapsuleCollider>();
		MeshCollider[] MeshCol = gameObject.GetComponentsInChildren<MeshCollider>();

		for( int i=0; i<BoxCol.Length; ++i)
		{
			if( BoxCol[i].gameObject.layer == 0)
			{
				BoxCol[i].enabled = false;
			}
		}
		for( int i=0; i<SphereCol.Length; ++i)
		{
			if( SphereCol[i].gameObject.layer == 0)
			{
				SphereCol[i].enabled = false;
			}
		}
		for( int i=0; i<CapsCol.Length; ++i)
		{
			if( CapsCol[i].gameObject.layer == 0)
			{
				CapsCol[i].enabled = false;
			}
		}
		for( int i=0; i<MeshCol.Length; ++i)
		{
			if( MeshCol[i].gameObject.layer == 0)
			{
				MeshCol[i].enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
