/*
 * Drives the alpha of a red overlay for the local player: a hit flash ramps up while m_fBloodTime
 * is positive, a warning ramps up while health is under 30%, and the two are summed.
 */
using UnityEngine;
using UnityEngine.UI;

// Animation rouge quand vie basse
public class AlerteVieBasse : MonoBehaviour
{
	public CaracObjet m_pCaracPlayer;
	public Image	  m_ImageVie;
	private float     m_fAlpha;
	private float     m_fAlphaWarning;

	// Use this for initialization
	void Start ()
	{
		m_ImageVie = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // The player reference is found lazily, so the overlay is left untouched until the local
	    // player exists.
	    if(m_pCaracPlayer == null)
		{
			if (Player_Network_Setup.PlayerLocal != null)
			{
				m_pCaracPlayer = Player_Network_Setup.PlayerLocal.GetComponent<CaracObjet>();
			}
		}
		else
		{
			float fRatio = ((float)(m_pCaracPlayer.m_fVie) / (float)(m_pCaracPlayer.m_fVieMax)); 
			if (m_pCaracPlayer.m_fBloodTime > 0)
			{
				m_fAlpha += Time.deltaTime;
				if (m_fAlpha >= 0.5f)
					m_fAlpha = 0.5f;
			}
			else
			{
				m_fAlpha -= Time.deltaTime * 0.5f;
				if (m_fAlpha < 0)
					m_fAlpha = 0.0f;
			}
			if (fRatio < 0.3f)
			{
				m_fAlphaWarning += Time.deltaTime;
				if (m_fAlphaWarning > 0.5f)
					m_fAlphaWarning = 0.5f;
			}
			else
			{
				m_fAlphaWarning -= Time.deltaTime * 0.5f;
				if (m_fAlphaWarning < 0)
					m_fAlphaWarning = 0.0f;
			}
			
			// Each term is capped at 0.5, so their sum stays at most 1; a term rises at 1 per
			// second (0.5 s to its cap) and falls at 0.5 per second (1 s to vanish).
			m_ImageVie.color = new Color(1.0f,1.0f,1.0f, m_fAlphaWarning + m_fAlpha);
		}
	}
}
