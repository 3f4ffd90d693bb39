/// <summary>
/// How the next table is loaded. NO_LOAD must stay the lowest value: any value above it means a
/// saved game is resumed (PlayerProperties.LOAD_SAVED).
/// </summary>
public enum LoadType
{
    NO_LOAD = 0,
    LOAD_GAME,
    LOAD_NAMED,
    LOAD_CLOUD,
    LOAD_CUSTOM,
    LOAD_LEADERBOARD,
    LOAD_MULTI,
}
