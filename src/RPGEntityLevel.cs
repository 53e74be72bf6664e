/*
 * A level from 1 to a maximum, raised by experience. ModifyExp adds experience; each time it
 * reaches what the next level requires, that much is spent, the level goes up by one and
 * OnEntityLevelUp is raised. What a level requires is up to the subclass. At the maximum level
 * experience still adds up but the level stays.
 */
using System;

[Serializable]
public abstract class RPGEntityLevel
{
    private int m_iLevel = 1;
    private int m_iLevelMax;
    private int m_iExpCurrent;

    public event EventHandler<RPGLevelChangeEventArgs> OnEntityLevelUp;

    protected RPGEntityLevel(int levelMax)
    {
        m_iLevelMax = levelMax;
    }

    /// <summary>
    /// Experience needed to go from level - 1 to level.
    /// </summary>
    protected abstract int GetExpRequiredForLevel(int level);

    public void ModifyExp(int amount)
    {
        m_iExpCurrent += amount;
        while (m_iLevel < m_iLevelMax && m_iExpCurrent >= GetExpRequiredForLevel(m_iLevel + 1))
        {
            m_iExpCurrent -= GetExpRequiredForLevel(m_iLevel + 1);
            m_iLevel++;
            if (OnEntityLevelUp != null)
                OnEntityLevelUp(this, new RPGLevelChangeEventArgs(m_iLevel, m_iLevel - 1));
        }
    }
}
