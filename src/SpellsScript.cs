/*
 * Serves as the base for networked spells that only the server drives. On the first Update, or on
 * the first hit if that comes sooner, a one-time setup binds the spell's stats to the caster,
 * applies the bonus alterations to the caster and spends mana; the subclass's SpellUpdate then
 * runs every frame. Trigger and collision contacts with valid targets go to the Entity hooks and
 * then to stat effects, which point collec at the target to deal damage, dots and alterations.
 * Fusion builds a new spell object from two spells by summing their stats and merging their
 * alteration lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

//Class which stands for 1 Spell;
public abstract class SpellsScript : NetworkBehaviour, ISPell
{

    [HideInInspector]
    public int Index;
    /// <summary>
    /// The caster; setup, the layer check and the stat bindings all read from it.
    /// </summary>
    public GameObject m_pTireur;
    //la position de la target
    public Vector3 PositionCible;
    [SerializeField]
    public float m_fRange;
    [SerializeField]
    public float m_fMinimalRange;
    [SerializeField]
    public float Dominance;
    [SerializeField]
    public LayerMask m_targetLayer;

    /// <summary>
    /// Makes InternalStart run its setup once, whether Update or a contact reaches it first.
    /// </summary>
    private bool isStart = false;

    [SerializeField]
    public RPGStatSpell spellStat;

    //les stats
    RPGStatCollection collec;
    /// <summary>
    /// Holds the caster's stats for each RPGStatTypeSpell value; every damage, dot and alteration
    /// helper passes it on.
    /// </summary>
    RPGStatModifiable[] ElemsAtt;
    public virtual void EntityEnter(GameObject _Target) { }
    public virtual void EntityStay(GameObject _Target) { }
    public virtual void EntityExit(GameObject _Target) { }
    public virtual void SpellStart() { }
    public virtual void SpellUpdate() { }
    public virtual void SpellEnd() { }

    [HideInInspector]
    public float CooldownTime
    {
        get { return spellStat.CoolDown; }
    }
    public int Cost
    {
        get { return spellStat._Cost.StatValue; }
    }

    /// <summary>
    /// Picks the base entry from the spell with the higher Dominance, or from this spell on a tie,
    /// then writes summed stats into it.
    /// </summary>
    public SpellObject Fusion(SpellsScript other)
    {
        SpellObject tempo;
        if (other.Dominance > Dominance)
        {
            tempo = CreateSpellDatabase.GetSpell(other.Index);

        }
        else
        {
            tempo = CreateSpellDatabase.GetSpell(this.Index);
        }

        // Loops over this spell's element count and indexes the other spell and the result with
        // it, so their element arrays must be at least as long.
        for (int i = 0; i < spellStat.Elements.Length; i++)
        {
            // Each element's base becomes the sum of both current values; for example 4 and 6 give
            // a base of 10.
            tempo.spellStat.Elements[i].StatBaseValue = spellStat.Elements[i].StatValue + other.spellStat.Elements[i].StatValue;
        }

        // Power is summed the same way.
        tempo.spellStat.power.StatBaseValue = spellStat.power.StatValue + other.spellStat.power.StatValue;

        // Alterations start from a copy of the other spell's set; ones on the same target are
        // stacked by adding duration and value into a new alteration, and the rest are appended.
        tempo.spellStat.Alterations = (RPGStatAlteration[])other.spellStat.Alterations.Clone();
        List<RPGStatAlteration> lstaddAlter = new List<RPGStatAlteration>();

        for (int i = 0; i < spellStat.Alterations.Length; i++)
        {
            // Looks for the first alteration in the result that has the same target as this
            // spell's alteration.
            RPGStatAlteration temp = Array.Find(tempo.spellStat.Alterations, x => x.target == spellStat.Alterations[i].target);
            if (temp != null)
            {
                // Array.Clone is shallow, so the matched slot is replaced with a new alteration
                // before it is changed; otherwise the other spell's own object would be altered.
                // For example, a duration of 2 and a value of 5 merged with a duration of 3 and a
                // value of 1 give 5 and 6.
                temp = tempo.spellStat.Alterations[Array.IndexOf(tempo.spellStat.Alterations, temp)] = new RPGStatAlteration { target = temp.target, Duration = temp.Duration, alterationvalue = new RPGStatModifiable(temp.alterationvalue.StatValue) };
                temp.Duration += spellStat.Alterations[i].Duration;
                temp.alterationvalue.StatBaseValue += spellStat.Alterations[i].alterationvalue.StatValue;
            }
            else
            {
                // Unmatched alterations are only checked against the result array, so two of this
                // spell's alterations on a target the other spell lacks are both appended, as
                // separate entries.
                lstaddAlter.Add(spellStat.Alterations[i]);
            }
        }

        // Grows the array once: the existing entries are copied first, then the queued alterations
        // are added in their original order.
        if (lstaddAlter.Count > 0)
        {
            RPGStatAlteration[] tempAlter = new RPGStatAlteration[tempo.spellStat.Alterations.Length + lstaddAlter.Count];

            for (int i = 0; i < tempo.spellStat.Alterations.Length; i++)
            {
                tempAlter[i] = tempo.spellStat.Alterations[i];
            }
            int k = 0;
            while (lstaddAlter.Count > 0)
            {
                tempAlter[tempo.spellStat.Alterations.Length + k] = lstaddAlter[0];
                lstaddAlter.RemoveAt(0);
                k++;
            }
            tempo.spellStat.Alterations = tempAlter;

        }

        // Bonus alterations are merged by the same rules as the alterations above.
        tempo.spellStat.Bonus = (RPGStatAlteration[])other.spellStat.Bonus.Clone();
        List<RPGStatAlteration> lstaddBonus = new List<RPGStatAlteration>();

        for (int i = 0; i < spellStat.Bonus.Length; i++)
        {
            RPGStatAlteration temp = Array.Find(tempo.spellStat.Bonus, x => x.target == spellStat.Bonus[i].target);
            if (temp != null)
            {
                temp = tempo.spellStat.Bonus[Array.IndexOf(tempo.spellStat.Bonus, temp)] = new RPGStatAlteration { target = temp.target, Duration = temp.Duration, alterationvalue = new RPGStatModifiable(temp.alterationvalue.StatValue) };
                temp.Duration += spellStat.Bonus[i].Duration;
                temp.alterationvalue.StatBaseValue += spellStat.Bonus[i].alterationvalue.StatValue;
            }
            else
            {
                lstaddBonus.Add(spellStat.Bonus[i]);
            }
        }

        if (lstaddBonus.Count > 0)
        {
            RPGStatAlteration[] tempBonus = new RPGStatAlteration[tempo.spellStat.Bonus.Length + lstaddBonus.Count];

            for (int i = 0; i < tempo.spellStat.Bonus.Length; i++)
            {
                tempBonus[i] = tempo.spellStat.Bonus[i];
            }
            int k = 0;
            while (lstaddBonus.Count > 0)
            {
                tempBonus[tempo.spellStat.Bonus.Length + k] = lstaddBonus[0];
                lstaddBonus.RemoveAt(0);
                k++;
            }
            tempo.spellStat.Bonus = tempBonus;

        }
        return tempo;
    }
    /// <summary>
    /// Runs the subclass's end hook before the object is destroyed across the network;
    /// NetworkServer.Destroy only works on the server.
    /// </summary>
    public virtual void TriggerEndSpell()
    {
        SpellEnd();
        NetworkServer.Destroy(gameObject);
    }

    protected void AddOrResetAlteration(RPGStatAlteration alter)
    {
        collec.AddOrResetAlteration(alter, ElemsAtt);
    }

    protected void ResetTimerAlteration(RPGStatAlteration alter)
    {
        collec.ResetTimerAlteration(alter, ElemsAtt);
    }

    protected void AddOrResetDot(RPGStatDot dot)
    {
        collec.AddOrResetDot(dot, ElemsAtt);
    }

    //remettre a 0 le dot si il existe deja sur la target
    protected void ResetTimerDot(RPGStatDot dot)
    {
        collec.ResetTimerDot(dot, ElemsAtt);
    }

    //infliger les damages
    protected void DealDamage(int value)
    {
        // Passes collec both as the collection to act on and as an argument; after a hit it refers
        // to the target.
        collec.DealDamage(value, ElemsAtt, collec);
    }

    /// <summary>
    /// Methode d'initialisation des valeurs du spell; NE PAS UTILISER;
    /// </summary>
    /// <param name="Shooter">Le gameobject a l'origine du spell;</param>
    /// <param name="Target">La target du spell;</param>
    /// <param name="Stats">Les stats (et descriptif) du spell (probablement a recuperer avec la database)</param>
    public void Init(GameObject Shooter, GameObject Target,RPGStatSpell Stats,float MinRange,float Range,LayerMask TargetLayer,float Dominance)
    {
        m_pTireur = Shooter;
        m_fRange = Range;
        spellStat = Stats;
        m_fMinimalRange = MinRange;
        m_targetLayer = TargetLayer;
        this.Dominance = Dominance;
    }


    /// <summary>
    /// Copies range, layer, dominance, stats and Index from the database entry; the other overload
    /// leaves Index unchanged.
    /// </summary>
    public void Init(GameObject Shooter, GameObject Target,SpellObject Prefab)
    {
        Index = Prefab.Index;
        m_pTireur = Shooter;
        m_fRange = Prefab.m_fRange;
        m_fMinimalRange = Prefab.minRange;
        m_targetLayer = Prefab.targetLayerMask;
        Dominance = Prefab.dominance;
        spellStat = Prefab.spellStat;
    }

    //Init non-modifiee
    private void InitOthers()
    {
        // Setup only happens on the server, and clients never bind stats.
        if (isServer)
        {
            // Parenting to the caster's parent makes the spell a sibling of the caster, so it does
            // not move with the caster unless SpellStart reparents it.
            transform.parent = m_pTireur.transform.parent;
            RPGStatCollection otherCollec = m_pTireur.GetComponent<RPGStatCollection>();

            if (otherCollec != null)
                spellStat.Init(otherCollec);

            //les stats
            collec = m_pTireur.GetComponent<RPGStatCollection>();
            RPGStatType[] lesParams = Enum.GetValues(typeof(RPGStatTypeSpell)) as RPGStatType[];
            ElemsAtt = new RPGStatModifiable[lesParams.Length];

            // Every entry stays null when the caster has no RPGStatCollection.
            for (int i = 0; i < lesParams.Length; i += 1)
                ElemsAtt[i] = otherCollec != null ? otherCollec.GetStat<RPGStatModifiable>(lesParams[i]) : null;

            // Here collec is still the caster's collection, so the bonus alterations land on the
            // caster.
            for (int i = 0; collec != null && i < spellStat.Bonus.Length; i++)
            {
                AddOrResetAlteration(spellStat.Bonus[i]);
            }
            // Mana is spent only when the caster has a stat collection.
            if (collec != null)
                collec.ConsumeMana(Cost);
        }
    }
    /// <summary>
    /// SpellUpdate runs only on the server, always after the one-time setup.
    /// </summary>
    private void Update()
    {
        if (isServer)
        {
            InternalStart();
            SpellUpdate();
        }
    }

    private void InternalStart()
    {
        if (!isStart)
        {
            //initialisation du scriptabtle object alterant les stats
            InitOthers();
            SpellStart();
            // The flag is set only after SpellStart returns, so the setup counts as done only once
            // the subclass start has also finished.
            isStart = true;
        }
    }

    bool IsCollision(GameObject other)
    {
        if (other == null)
            return false;
        // A valid target is not on the caster's layer and is in m_targetLayer; for example, with
        // layer 8 in the mask and the caster on 9, an object on layer 8 passes and one on 9 fails.
        return other.layer != m_pTireur.layer && (m_targetLayer & (1 << other.layer)) != 0;
    }

    void StatsEnter(GameObject other)
    {
        // Setup must run before collec is pointed at the target, or InitOthers would set it back
        // to the caster.
        InternalStart();
        // From here on collec refers to the target, and nothing sets it back to the caster.
        collec = other.GetComponent<RPGStatCollection>();
        if (collec)
        {
            // Power damage is dealt only on entry; stay callbacks apply just the dots and
            // alterations.
            DealDamage(spellStat.power.StatValue);

            for (int i = 0; i < spellStat.Dots.Length; i++)
                AddOrResetDot(spellStat.Dots[i]);
            for (int i = 0; i < spellStat.Alterations.Length; i++)
                AddOrResetAlteration(spellStat.Alterations[i]);
        }
    }

    void StatsStay(GameObject other)
    {
        collec = other.GetComponent<RPGStatCollection>();
        if (collec)
        {
            // Dots and alterations are sent through the AddOrReset helpers on every stay callback,
            // for as long as contact lasts.
            for (int i = 0; i < spellStat.Dots.Length; i++)
                AddOrResetDot(spellStat.Dots[i]);
            for (int i = 0; i < spellStat.Alterations.Length; i++)
                AddOrResetAlteration(spellStat.Alterations[i]);
        }
    }

    /// <summary>
    /// Trigger and collision callbacks take the same path; the exit callbacks only call EntityExit.
    /// </summary>
    void OnTriggerEnter(Collider _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityEnter(_col.gameObject);

            StatsEnter(_col.gameObject);
        }
    }
    void OnTriggerStay(Collider _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityStay(_col.gameObject);

            StatsStay(_col.gameObject);
        }
    }
    void OnTriggerExit(Collider _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityExit(_col.gameObject);
        }
    }


    void OnCollisionEnter(Collision _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityEnter(_col.gameObject);

            StatsEnter(_col.gameObject);
        }
    }
    void OnCollisionStay(Collision _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityStay(_col.gameObject);

            StatsStay(_col.gameObject);
        }
    }
    void OnCollisionExit(Collision _col)
    {
        if (isServer && IsCollision(_col.gameObject))
        {
            EntityExit(_col.gameObject);
        }
    }
}
