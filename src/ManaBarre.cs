using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the mana bar images; does nothing each frame.
/// </summary>
public class ManaBarre : MonoBehaviour
{
	private SpellPlayer 	m_pPlayer;
	private SpellContainer 	m_pSpell;
	public Image m_pBarreMana;
	public Image m_pRechagreMana;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
