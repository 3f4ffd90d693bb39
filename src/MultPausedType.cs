/// <summary>
/// The point a multiplayer game was paused at while a player reconnects.
/// </summary>
public enum MultPausedType
{
    MULTIPAUSED_NOTYPE,
    MULTIPAUSED_BEFORE_AI_CARD,
    MULTIPAUSED_BEFORE_HUMAN_CARD,
    MULTIPAUSED_BEFORE_BID,
    MULTIPAUSED_AT_SUMMARY,
    MULTIPAUSED_WAITING_ON_HUMAN,
}
