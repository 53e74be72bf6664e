/*
 * Shows the system time as "HH : MM" in a Text component, rebuilding it only when the minute
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Horloge : MonoBehaviour
{
	private Text m_szHorloge;
	private int m_iMinute;

	// Use this for initialization
	void Start ()
	{

		m_szHorloge = GetComponent<Text>();	
		// Dividing by 10 and taking the remainder gives two digits with a leading zero, so 9:05
		// shows as "09 : 05".
		m_szHorloge.text =  	((System.DateTime.Now.Hour / 10).ToString() + 
		(System.DateTime.Now.Hour % 10).ToString() + 
		" : " + 
		(System.DateTime.Now.Minute / 10).ToString() +
		(System.DateTime.Now.Minute % 10).ToString());
		m_iMinute = System.DateTime.Now.Minute;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Comparing with the stored minute avoids rebuilding the string every frame.
		if (m_iMinute != System.DateTime.Now.Minute)
		{
			m_szHorloge.text =  ((System.DateTime.Now.Hour / 10).ToString() + 
		                 (System.DateTime.Now.Hour % 10).ToString() + 
		                 " : " + 
		                 (System.DateTime.Now.Minute / 10).ToString() +
		                 (System.DateTime.Now.Minute % 10).ToString());
			m_iMinute = System.DateTime.Now.Minute;
		}
	}
}
