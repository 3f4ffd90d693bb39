/// <summary>
/// The computer players' thresholds, compared with Player.attributeSkill (0-6) and
/// Player.attributeMemory (1-22).
/// </summary>
public static class Constants
{
    /// <summary>
    /// Skill 0-1 is a beginner, EASY (2) plays the basic sluffs, MEDIUM (3) starts counting on
    /// its bid, SMART_SLUF (4) plays the clever sluffs.
    /// </summary>
    public enum AI_SmartLevels
    {
        EASY = 2,
        MEDIUM = 3,
        SMART_SLUF = 4,
    }

    /// <summary>
    /// Memory below NORMAL forgets where cards went, NORMAL remembers about half the time, and
    /// ACCURATE (the top, 22) remembers every card.
    /// </summary>
    public enum AI_MemoryAbility
    {
        NORMAL = 6,
        ACCURATE = 22,
    }
}
