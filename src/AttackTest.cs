/*
 * When Space is pressed, asks EnemyManager1 for the enemy lists around this object's x/z position.
 * It then walks the first four lists through m_pIANext and tests each enemy against a distance
 * threshold.
 */
using UnityEngine;

public class AttackTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space))
		{
			EnemyManager1.getList(transform.position.x, transform.position.z);
			
			for (int k = 0; k < 4; ++k)
			{	
				CaracObjet tmp = EnemyManager1.m_pListFound[k];
				while (tmp != null)
				{
					float distX = transform.position.x-tmp.transform.position.x;
					float distZ = transform.position.z-tmp.transform.position.z;
					// The test uses squared distance, so 6.0 means a radius of about 2.45 units on
					// the x/z plane.
					if (distX * distX + distZ * distZ <= 6.0f)
					{
					}
					tmp = tmp.m_pIANext;
				}
			}
		}
	}
}
