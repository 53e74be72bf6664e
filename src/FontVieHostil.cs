using UnityEngine;
using UnityEngine.UI;

public class FontVieHostil : MonoBehaviour
{
	public Transform m_pBarreVie;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.rotation = m_pBarreVie.rotation;
		// Sits 0.1 units behind the health bar, facing the same way, so it draws as the bar's
		// background.
		transform.position = m_pBarreVie.position - m_pBarreVie.forward * 0.1f;
	}
}
