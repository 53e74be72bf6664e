/*
 * Every stat a RPGStatCollection can hold. Health and Mana are vitals, MoveSpeed and AttSpeed are
 * percentages (100 = 1.0), and the four elements are the ones a spell can carry: an attacker's
 * element stat says the attack carries that element, a target's one resists it (in percent).
 */
public enum RPGStatType
{
    None = 0,
    Health = 1,
    Mana = 2,
    MoveSpeed = 3,
    AttSpeed = 4,

    Fire = 5,
    Water = 6,
    Earth = 7,
    Wind = 8,
}
