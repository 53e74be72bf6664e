/*
 * The usual experience curve: going up to level L takes 100 * (L - 1) experience, so level 2
 * takes 100, level 3 another 200, level 4 another 300.
 */
[System.Serializable]
public class RPGDefaultLevel : RPGEntityLevel
{
    public RPGDefaultLevel(int levelMax) : base(levelMax)
    {
    }

    protected override int GetExpRequiredForLevel(int level)
    {
        return 100 * (level - 1);
    }
}
