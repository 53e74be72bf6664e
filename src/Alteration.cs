/*
 * A single timed effect. Update subtracts the frame time and returns false once time drops below
 * zero; for example, 0.05 s at 0.02 s frames ends on the third call.
 */
using UnityEngine;

public class Alteration{

	public Alteration(float _time, float _power, int _IDSpell, int Element)
	{
		time = _time;
		power = _power;
		ID_Spell = _IDSpell;
		_Element = Element;
	}
	public float    time { get; set;}
    public float    power { get; set; }
    int             ID_Spell;
    int             _Element;
    public int      IDSpell { get{ return ID_Spell; } }
    public int      Element { get{ return _Element; } }

    AlterationManager.AlterType type;
    public bool    Update()
    {
        time -= Time.deltaTime;
        if (time < 0)
            return false;
        return true;
    }
}
