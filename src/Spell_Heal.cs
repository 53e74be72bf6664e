/*
 * Heals its caster to full on the first server update, attaches itself to the caster, and ends
 * after Duration seconds. Entities that enter it are pushed backward.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Spell_Heal : SpellsScript
{
    public float Duration;
    public int Heal;

    public override void EntityEnter(GameObject Target)
    {
        // The force of 5000 runs along the target's own backward direction, not away from the
        // caster.
        if(Target.GetComponent<Rigidbody>() != null)
            Target.GetComponent<Rigidbody>().AddForce(-Target.transform.forward * 5000,ForceMode.Force);
    }

    public override void EntityStay(GameObject Target)
    {

    }

    public override void EntityExit(GameObject Target)
    {
    }

    public override void SpellStart()
    {
        // SpellStart runs after the base setup, so this parenting replaces the base class's
        // parenting to the caster's parent.
        transform.parent = m_pTireur.transform;
        m_pTireur.GetComponent<CaracObjet>().SetMaxHealth();
        m_pTireur.GetComponent<PlayerSourceBehavior>().AllowPlay = true;
        m_pTireur.GetComponent<PlayerSourceBehavior>().Chrono = 0;
        m_pTireur.GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Spell;
    }
   
    public override void SpellUpdate()
    {

        // The Duration field itself is counted down, so it reaches zero as the spell runs.
        Duration -= Time.deltaTime;

        if(Duration <= 0)
        {
            TriggerEndSpell();
        }
    }

    public override void SpellEnd()
    {
       
    }
}
