/*
 * Keeps one spell slot's icon and cooldown overlay in step with the local player's spells, the
 * slot chosen by m_iNumeroSort. The components come from Player_Network_Setup.PlayerLocal, or else
 * from a search of objects tagged Player for one whose SpellPlayer is the local player.
 */
using UnityEngine;
using UnityEngine.UI;

public class hudIconeSpell : MonoBehaviour
{
	public SpellPlayer		 m_pPlayer;
	public SpellContainer 	m_pSpell;
	public Image m_IconSpell;
	public Image m_pRechagreImage;
	public float m_fRechargeMax ;
	public int   m_iNumeroSort;
	// Use this for initialization
	void Start ()
	{
		m_IconSpell = GetComponent<Image>();
		// The cooldown overlay is the child named "cooldown".
		m_pRechagreImage = transform.FindChild("cooldown").GetComponent<Image>();
	}

	void GetPlayer()
		{
			if (Player_Network_Setup.PlayerLocal){
				if(!m_pPlayer){
					m_pPlayer= Player_Network_Setup.PlayerLocal.GetComponent<SpellPlayer>();
				}
				if(!m_pSpell){
					m_pSpell= Player_Network_Setup.PlayerLocal.GetComponent<SpellContainer>();
				}
			}
		}		
		
	
	// Update is called once per frame
	void Update ()
	{
		GetPlayer();

		if (m_pSpell == null)
		{
			// Fallback used while PlayerLocal has not yet given a SpellContainer.
			GameObject[] Go1 = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < Go1.Length; i++)
			{
				SpellPlayer SpellPlayerTemp = Go1[i].GetComponent<SpellPlayer>();
				
				if (SpellPlayerTemp && SpellPlayerTemp.isLocalPlayer)
				{
					m_pPlayer = Go1[i].GetComponent<SpellPlayer>();
					m_pSpell  = Go1[i].GetComponent<SpellContainer>();	

					// A slot number past the spell count leaves the icon unchanged.
					if (m_iNumeroSort < m_pSpell.spells.Length)
					{
						m_IconSpell.sprite = m_pSpell.spells[m_iNumeroSort].Icon;
						m_fRechargeMax     = m_pSpell.spells[m_iNumeroSort].spellStat.CoolDown;
					}
				}
			}
		}
		if (m_pSpell != null && m_iNumeroSort < m_pSpell.spells.Length)
		{
			m_IconSpell.sprite = m_pSpell.spells[m_iNumeroSort].Icon;
			m_fRechargeMax     = m_pSpell.spells[m_iNumeroSort].spellStat.CoolDown;
			// Fill is remaining cooldown over the spell's cooldown; 3 of 6 seconds gives 0.5.
			m_pRechagreImage.fillAmount = m_pPlayer.m_fCooldown[m_iNumeroSort] / m_fRechargeMax;
		}

	}
}
