/*
 * Holds every character statistic in one flat float array, with named properties as views onto
 * fixed slots. The enums chain so each group starts where the previous one ended: Main covers 0 to
 * 11, Adventure 12 to 15, Offensive 16 to 19, and Defensive 20 upward. Within Defensive, the four
 * elemental resistances sit at 26 to 29, and the array length is 31. ResElem turns those
 * resistances into a damage multiplier for a bit mask of elements, which AlterationManager uses
 * for damage-over-time effects.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Stats : NetworkBehaviour
{
    public enum Main
    {
        Strength = 0,
        Constitution,
        Defense,
        Dexterity,
        Intelligence,
        Charisma,
        Wisdom,
        Willpower,
        Perception,
        Luck,
        Level,
        LevelProgress,
        MAX
    }
    public enum Adventure
    {
        /// <summary>
        /// Starting at Main.MAX (12) places the Adventure slots right after the Main ones in the
        /// shared array.
        /// </summary>
        GoldBonus = (int)Main.MAX,
        Itembonus,
        XpBonus,
        MouvSpeed,
        MAX
    }

    public enum Offensive
    {
        CritLuck = (int)Adventure.MAX,
        CritDmg,
        Dmg_FrtHand,
        Dmg_SndHand,
        MAX
    }

    public enum Defensive
    {
        Armor = (int)Offensive.MAX,
        Block,
        BlockAmount,
        Dodge,
        ResCrowdCtrl,
        ResPhysical,
        ResElemMin,
        /// <summary>
        /// ResElemMin is 26 and this is 30, one past the Wind slot at 29, so Defensive.MAX is 31.
        /// </summary>
        ResElemMax = ResElemMin + (int)Element.MAX,
        MAX
    }
    /// <summary>
    /// The order fixes both the resistance slot (26 + value) and the bit used by ResElem(int): Fire
    /// is bit 1, Water 2, Earth 4 and Wind 8.
    /// </summary>
    public enum Element
    {
        Fire = 0,
        Water,
        Earth,
        Wind,
        MAX
    }

    /// <summary>
    /// Sized by Defensive.MAX, the end of the enum chain, so all 31 slots exist and start at zero.
    /// </summary>
    protected  float[]      STATS = new float[((int)Defensive.MAX)];

    public  Stats() { }

    public float Level
    {
        get { return STATS[(int)Main.Level]; }
        set { STATS[(int)Main.Level] = value; }
    }

    /// <summary>
    /// Reads and writes the LevelProgress slot (11), not a separate field.
    /// </summary>
    public  float PCLevel
    {
        get { return STATS[(int)Main.LevelProgress]; }
        set { STATS[(int)Main.LevelProgress] = value; }
    }

    //Mains

    public float        Strength
    {
        get { return STATS[(int)Main.Strength]; }
        set { STATS[(int)Main.Strength] = value; }
    }

    public  float       Constitution
    {
        get { return STATS[(int)Main.Constitution]; }
        set { STATS[(int)Main.Constitution] = value; }
    }

    public  float       Defense
    {
        get { return STATS[(int)Main.Defense]; }
        set { STATS[(int)Main.Defense] = value; }
    }

    public  float       Dexterity
    {
        get { return STATS[(int)Main.Dexterity]; }
        set { STATS[(int)Main.Dexterity] = value; }
    }

    public  float       Intelligence
    {
        get { return STATS[(int)Main.Intelligence]; }
        set { STATS[(int)Main.Intelligence] = value; }
    }

    public  float       Charisma
    {
        get { return STATS[(int)Main.Charisma]; }
        set { STATS[(int)Main.Charisma] = value; }
    }

    public  float       Wisdom
    {
        get { return STATS[(int)Main.Wisdom]; }
        set { STATS[(int)Main.Wisdom] = value; }
    }

    /// <summary>
    /// AlterationManager reads this to scale non-damage alterations by 1 - Willpower.
    /// </summary>
    public  float       Willpower
    {
        get { return STATS[(int)Main.Willpower]; }
        set { STATS[(int)Main.Willpower] = value; }
    }

    public  float       Perception
    {
        get { return STATS[(int)Main.Perception]; }
        set { STATS[(int)Main.Perception] = value; }
    }

    public  float       Luck
    {
        get { return STATS[(int)Main.Luck]; }
        set { STATS[(int)Main.Luck] = value; }
    }

    //Adventure

    public  float       GoldBonus
    {
        get { return STATS[(int)Adventure.GoldBonus]; }
        set { STATS[(int)Adventure.GoldBonus] = value; }
    }

    public  float       Itembonus
    {
        get { return STATS[(int)Adventure.Itembonus]; }
        set { STATS[(int)Adventure.Itembonus] = value; }
    }

    public  float       XpBonus
    {
        get { return STATS[(int)Adventure.XpBonus]; }
        set { STATS[(int)Adventure.XpBonus] = value; }
    }

    /// <summary>
    /// Read by EntityBehavior each physics step as the base movement speed.
    /// </summary>
    public  float       MouvSpeed
    {
        get { return STATS[(int)Adventure.MouvSpeed]; }
        set { STATS[(int)Adventure.MouvSpeed] = value; }
    }

    //Offensive

    public  float       CritLuck
    {
        get { return STATS[(int)Offensive.CritLuck]; }
        set { STATS[(int)Offensive.CritLuck] = value; }
    }

    public  float       CritDmg
    {
        get { return STATS[(int)Offensive.CritDmg]; }
        set { STATS[(int)Offensive.CritDmg] = value; }
    }

    public  float       Dmg_FrtHand
    {
        get { return STATS[(int)Offensive.Dmg_FrtHand]; }
        set { STATS[(int)Offensive.Dmg_FrtHand] = value; }
    }

    public  float       Dmg_SndHand
    {
        get { return STATS[(int)Offensive.Dmg_SndHand]; }
        set { STATS[(int)Offensive.Dmg_SndHand] = value; }
    }

    //Defensive

    public  float       Armor
    {
        get { return STATS[(int)Defensive.Armor]; }
        set { STATS[(int)Defensive.Armor] = value; }
    }
    public  float       Block
    {
        get { return STATS[(int)Defensive.Block]; }
        set { STATS[(int)Defensive.Block] = value; }
    }
    public  float       BlockAmount
    {
        get { return STATS[(int)Defensive.BlockAmount]; }
        set { STATS[(int)Defensive.BlockAmount] = value; }
    }

    public  float       Dodge
    {
        get { return STATS[(int)Defensive.Dodge]; }
        set { STATS[(int)Defensive.Dodge] = value; }
    }

    public  float       ResCrowdCtrl
    {
        get { return STATS[(int)Defensive.ResCrowdCtrl]; }
        set { STATS[(int)Defensive.ResCrowdCtrl] = value; }
    }

    public float        ResElem(Element key)
    {
        // No range check here: key must be one of the four elements, with Wind reading slot 29.
        return STATS[(int)Defensive.ResElemMin + (int)key];
    }

    /// <summary>
    /// Averages 1 - resistance over the elements whose bits are set: mask 3 (Fire and Water) with
    /// resistances 0.2 and 0.6 gives (0.8 + 0.4) / 2 = 0.6.
    /// </summary>
    public float ResElem(int _Element)
    {
        float tmp = 0;
        int count = 0;
        int i = 0;
        int test = 1;
        while (i < (int)Element.MAX)
        {
            if ((_Element & test) == test)
            {
                count++;
                tmp += (1 - STATS[((int)Defensive.ResElemMin) + i]);
            }
            i++;
            // Bits above the fourth are never tested, because the loop stops at Element.MAX.
            test = test << 1;
        }
        // A mask with none of the four low bits set counts nothing and returns 1, leaving damage
        // unchanged.
        if (count > 0)
        {
            tmp = tmp / count;
            return tmp;
        }
        return 1;
    }

    public  float       ResPhysical
    {
        get { return STATS[(int)Defensive.ResPhysical]; }
        set { STATS[(int)Defensive.ResPhysical] = value; }
    }
}
