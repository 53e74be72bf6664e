using UnityEngine;

/// <summary>
/// Holds a caster and a target reference and has no behaviour of its own.
/// </summary>
public class spellimpact : MonoBehaviour {

	public GameObject m_pTireur;
	public GameObject m_pCible;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
