/*
 * Creates a navigator from the Navigator prefab at Start and links its NavSimul to this transform,
 * placing it at y -49.5 under the player's x and z.
 */
using UnityEngine;
using UnityEngine.UI;


public class IAPlayer : MonoBehaviour {
	public GameObject Navigator;
	GameObject m_navigator;

	NavSimul m_NavSimul;

	// Use this for initialization
	void Start () {
		m_navigator = Instantiate (Navigator) as GameObject;
		m_navigator.GetComponent<NavSimul>().m_pCible = GetComponent<Transform>();
		m_navigator.GetComponent<NavSimul>().m_Nav = m_navigator.GetComponent<NavSimul>().GetComponent<NavMeshAgent>();
		m_NavSimul = m_navigator.GetComponent<NavSimul>();
		m_navigator.transform.position = new Vector3(transform.position.x,-49.5f,transform.position.z);
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
