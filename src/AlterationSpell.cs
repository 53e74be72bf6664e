using UnityEngine;
using System.Collections.Generic;

public class AlterationSpell : MonoBehaviour {

	// Use this for initialization
	 
	[SerializeField]
	public string SpellName;
	[SerializeField]
	public List<RPGStat> Elements;
	/// <summary>
	/// Start makes an empty list only when none was set, so elements set in the Inspector stay.
	/// </summary>
	void Start () {
		if (Elements == null)
			Elements=new List<RPGStat>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
