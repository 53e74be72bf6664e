using UnityEngine;
using System.Collections.Generic;

public class AlterationSpell : MonoBehaviour {

	// Use this for initialization
	 
	[SerializeField]
	public string SpellName;
	[SerializeField]
	public List<RPGStat> Elements;
	/// <summary>
	/// Start replaces the list with an empty one, so any elements set in the Inspector are
	/// discarded at startup.
	/// </summary>
	void Start () {
		Elements=new List<RPGStat>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
