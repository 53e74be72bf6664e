/*
 * The stats of a character, by RPGStatType, as a component. Spells use it to hurt (damage reduced
 * by the target's element stats), to charge their mana cost, and to put timed alterations (a
 * modifier on one stat) and dots (damage over time) on it; Update runs those out.
 *
 * The element arrays the spells hand over (the attacker's element stats) follow the order of
 * RPGStatTypeSpell. An attack carries each element whose stat is above 0; against it, each
 * carried element lets through 1 - resistance / 100 of the damage, where the resistance is this
 * collection's stat of that element, and the elements carried are averaged. An attack with no
 * element is not reduced. Example: fire and water carried, fire resistance 20 and water 60: the
 * damage is multiplied by (0.8 + 0.4) / 2 = 0.6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RPGStatCollection : MonoBehaviour
{
    // Les stats des elements, dans l'ordre de RPGStatTypeSpell.
    private static readonly RPGStatType[] s_aElements = ElementTypes();

    private Dictionary<RPGStatType, RPGStat> m_StatDict = new Dictionary<RPGStatType, RPGStat>();

    // Une alteration en cours : le modificateur qu'elle a pose sur sa stat et le temps qu'il reste.
    private class AlterationEnCours
    {
        public RPGStatAlteration m_pSource;
        public RPGStatModifiable m_pStat;
        public RPGStatModTotalAdd m_pModifier;
        public float m_fTimeLeft;
    }

    // Un dot en cours : le temps qu'il reste, la part des degats qui passe et les degats pas encore infliges.
    private class DotEnCours
    {
        public RPGStatDot m_pSource;
        public float m_fTimeLeft;
        public float m_fElementFactor;
        public double m_dPending;
    }

    private List<AlterationEnCours> m_lAlterations = new List<AlterationEnCours>();
    private List<DotEnCours> m_lDots = new List<DotEnCours>();

    /// <summary>
    /// The stat of that type, or null when the collection does not hold it.
    /// </summary>
    public RPGStat GetStat(RPGStatType statType)
    {
        RPGStat stat;
        m_StatDict.TryGetValue(statType, out stat);
        return stat;
    }

    /// <summary>
    /// The stat of that type if it is a T, else null.
    /// </summary>
    public T GetStat<T>(RPGStatType statType) where T : RPGStat
    {
        return GetStat(statType) as T;
    }

    /// <summary>
    /// The stat of that type if it is already a T; otherwise a new T, named after the type, takes
    /// that type's place in the collection.
    /// </summary>
    public T CreateOrGetStat<T>(RPGStatType statType) where T : RPGStat, new()
    {
        T stat = GetStat<T>(statType);
        if (stat == null)
        {
            stat = new T();
            stat.StatName = statType.ToString();
            m_StatDict[statType] = stat;
        }
        return stat;
    }

    /// <summary>
    /// Takes value, reduced by target's element stats against the attack's elements, from target's
    /// current Health.
    /// </summary>
    public void DealDamage(int value, RPGStatModifiable[] elements, RPGStatCollection target)
    {
        target.LoseHealth((int)(value * target.ElementFactor(elements)));
    }

    public void ConsumeMana(int cost)
    {
        RPGVital mana = GetStat<RPGVital>(RPGStatType.Mana);
        if (mana != null)
            mana.StatCurrentValue -= cost;
    }

    /// <summary>
    /// Puts the alteration on its target stat for its Duration: its value, reduced by the elements
    /// like damage, is added to the stat's total. If it is already on, only its timer and value
    /// start again. A stat this collection does not hold, or that is not modifiable, is left alone.
    /// </summary>
    public void AddOrResetAlteration(RPGStatAlteration alter, RPGStatModifiable[] elements)
    {
        if (FindAlteration(alter) != null)
        {
            ResetTimerAlteration(alter, elements);
            return;
        }
        RPGStatModifiable stat = GetStat<RPGStatModifiable>(alter.target);
        if (stat == null)
            return;
        AlterationEnCours enCours = new AlterationEnCours();
        enCours.m_pSource = alter;
        enCours.m_pStat = stat;
        enCours.m_pModifier = new RPGStatModTotalAdd(0f);
        stat.AddModifier(enCours.m_pModifier);
        m_lAlterations.Add(enCours);
        ResetTimerAlteration(alter, elements);
    }

    /// <summary>
    /// Starts the timer of an alteration that is on again, with its value worked out anew; does
    /// nothing if it is not on.
    /// </summary>
    public void ResetTimerAlteration(RPGStatAlteration alter, RPGStatModifiable[] elements)
    {
        AlterationEnCours enCours = FindAlteration(alter);
        if (enCours == null)
            return;
        enCours.m_fTimeLeft = alter.Duration;
        enCours.m_pModifier.Value = alter.alterationvalue.StatValue * ElementFactor(elements);
        enCours.m_pStat.UpdateModifiers();
    }

    /// <summary>
    /// Puts the dot on this collection for its Duration: DamagePerSecond, reduced by the elements,
    /// is taken from Health as time passes. If it is already on, its timer starts again.
    /// </summary>
    public void AddOrResetDot(RPGStatDot dot, RPGStatModifiable[] elements)
    {
        if (FindDot(dot) == null)
        {
            DotEnCours enCours = new DotEnCours();
            enCours.m_pSource = dot;
            m_lDots.Add(enCours);
        }
        ResetTimerDot(dot, elements);
    }

    /// <summary>
    /// Starts the timer of a dot that is on again (the damage not yet taken is kept); does nothing
    /// if it is not on.
    /// </summary>
    public void ResetTimerDot(RPGStatDot dot, RPGStatModifiable[] elements)
    {
        DotEnCours enCours = FindDot(dot);
        if (enCours == null)
            return;
        enCours.m_fTimeLeft = dot.Duration;
        enCours.m_fElementFactor = ElementFactor(elements);
    }

    // Les dots font leurs degats, puis ce qui est fini est retire.
    private void Update()
    {
        for (int i = m_lDots.Count - 1; i >= 0; i--)
        {
            DotEnCours dot = m_lDots[i];
            dot.m_dPending += dot.m_pSource.DamagePerSecond * dot.m_fElementFactor * (double)Time.deltaTime;
            int damage = (int)dot.m_dPending;
            dot.m_dPending -= damage;
            LoseHealth(damage);
            dot.m_fTimeLeft -= Time.deltaTime;
            if (dot.m_fTimeLeft <= 0f)
                m_lDots.RemoveAt(i);
        }
        for (int i = m_lAlterations.Count - 1; i >= 0; i--)
        {
            AlterationEnCours alter = m_lAlterations[i];
            alter.m_fTimeLeft -= Time.deltaTime;
            if (alter.m_fTimeLeft <= 0f)
            {
                alter.m_pStat.RemoveModifier(alter.m_pModifier);
                m_lAlterations.RemoveAt(i);
            }
        }
    }

    private void LoseHealth(int damage)
    {
        RPGVital health = GetStat<RPGVital>(RPGStatType.Health);
        if (health != null)
            health.StatCurrentValue -= damage;
    }

    // Part de l'attaque qui passe les resistances elementaires de cette collection (voir en haut).
    private float ElementFactor(RPGStatModifiable[] elements)
    {
        float total = 0f;
        int count = 0;
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i] != null && elements[i].StatValue > 0)
            {
                RPGStat resistance = GetStat(s_aElements[i]);
                total += 1f - (resistance != null ? resistance.StatValue : 0) * 0.01f;
                count++;
            }
        }
        return count > 0 ? total / count : 1f;
    }

    private static RPGStatType[] ElementTypes()
    {
        List<RPGStatType> types = new List<RPGStatType>();
        foreach (RPGStatTypeSpell element in Enum.GetValues(typeof(RPGStatTypeSpell)))
            types.Add((RPGStatType)element);
        return types.ToArray();
    }

    private AlterationEnCours FindAlteration(RPGStatAlteration alter)
    {
        return m_lAlterations.Find(x => x.m_pSource == alter);
    }

    private DotEnCours FindDot(RPGStatDot dot)
    {
        return m_lDots.Find(x => x.m_pSource == dot);
    }
}
