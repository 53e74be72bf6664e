/*
 * Shows the local player's gold from its CaracObjet, as the number plus " G", in this Text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldText : MonoBehaviour {
	[HideInInspector]
	public GameObject Player;
	// Use this for initialization
	void Start () {
		Player = Player_Network_Setup.PlayerLocal;
	}
	
	// Update is called once per frame
	void Update () {
		if (!Player) Player = Player_Network_Setup.PlayerLocal;
		if (Player) 
		{
			this.GetComponent<Text> ().text = Player.GetComponent<CaracObjet> ().Gold.ToString () + " G"; 
		}

	}
}
