/*
 * Spell that sets the caster's m_fattack to m_fAttackSpeed on start, lifts itself 20 units, and
 * ends itself on its first update.
 */
using UnityEngine;

public class spelleffondrement : SpellsScript {

    public int m_iIgnoreLayer;
    public SpellsScript m_Rocher;

    public float m_fAttackSpeed = 1.5f;
    public int m_iNRocher = 8;

    public override void EntityEnter(GameObject _Target)
    {
        
    }
    public override void EntityStay(GameObject _Target)
    {

    }
    public override void EntityExit(GameObject _Target)
    {

    }

    public override void SpellStart()
    {
        m_pTireur.GetComponent<CaracObjet>().m_fattack = m_fAttackSpeed;
        //Debut du sort ici
        transform.position = new Vector3(transform.position.x, transform.position.y + 20.0f, transform.position.z);
    }

    public override void SpellUpdate()
    {
        // Runs m_iNRocher + 1 times, 9 with the default of 8, drawing x and z each in the range
        // minus to plus m_iNRocher.
        for(int i = m_iNRocher; i >= 0; i--)
        {
             Vector3 position = new Vector3(Random.Range(-(float)m_iNRocher, (float)m_iNRocher), 0.0f, Random.Range(-(float)m_iNRocher, (float)m_iNRocher));
        }
        TriggerEndSpell();
    }

    public override void SpellEnd()
    {

    }
}
