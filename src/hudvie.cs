/*
 * Shows the local player's health as a filled image, a "current / max" text and a tint that turns
 * redder as health drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class hudvie : MonoBehaviour
{
	public CaracObjet 	m_pPlayer;
	public Image m_pImageVie;
	public Text	 m_pTexteVie;
	// Use this for initialization
	void Start ()
	{
		m_pImageVie = GetComponent<Image>();
		m_pTexteVie = transform.FindChild ("ChiffreVie").GetComponent<Text>();
	}
	

	void InitPlayer()
	{
		if (Player_Network_Setup.PlayerLocal && !m_pPlayer) {
			m_pPlayer = Player_Network_Setup.PlayerLocal.GetComponent<CaracObjet>();
		}
	}		
	
	// Update is called once per frame
	void Update ()
	{
		InitPlayer();

		if (m_pImageVie && m_pPlayer) {
			float fRatio = ((float)(m_pPlayer.m_fVie) / (float)(m_pPlayer.m_fVieMax)); 
			m_pImageVie.fillAmount = fRatio;
			m_pTexteVie.text = m_pPlayer.m_fVie + " / " + m_pPlayer.m_fVieMax;
			// Green and blue are the ratio minus 0.1, clamped to 0..1; at 25% health the color is
			// (1, 0.15, 0.15), at 10% or less pure red.
			fRatio = Mathf.Clamp01(fRatio - 0.1f);
			m_pImageVie.color = new Color(1.0f,fRatio,fRatio);
		}
	}
}
