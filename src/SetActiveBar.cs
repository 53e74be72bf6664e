using UnityEngine;

//Si perso full vie ou null vie, on cache
public class SetActiveBar : MonoBehaviour
{
	private CaracObjet carac;
	public GameObject Bar1;
	public GameObject Bar2;

	// Use this for initialization
	void Start ()
	{
		carac = GetComponentInParent<CaracObjet>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Hidden at full health and at zero or below; shown only while damaged but alive.
		if (carac.m_fVie >= carac.m_fVieMax || carac.m_fVie <= 0) {
			Bar1.SetActive(false);
			Bar2.SetActive(false);
		}
		else {
			Bar1.SetActive(true);
			Bar2.SetActive(true);
		}
	}
	
}
