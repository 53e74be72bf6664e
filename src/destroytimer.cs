/*
 * Destroys its GameObject after m_fTimer seconds, 2 by default.
 */
using UnityEngine;

public class destroytimer : MonoBehaviour {
	public float m_fTimer = 2f;
	
	void Start () {
	
	}
	
	void Update () 
	{
		m_fTimer -= Time.deltaTime;
		if( m_fTimer <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
