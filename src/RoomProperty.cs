/// <summary>
/// Short string constants used as keys for room properties in network games. They cover the
/// game-started flag, scoring and bag limits, the save name, the next player, the table top, the
/// deck, the skill level, the timer and ranked-play options.
/// </summary>
public class RoomProperty
{
	public const string GAME_STARTED = "GS";
	public const string WINNING_SCORE = "WS";
	public const string DOUBLIN_WINS = "DW";
	public const string MAX_HANDS_PLAYED = "HP";

	public const string CATCH_AWARD_NAME0 = "JC";
	public const string CATCH_AWARD_NAME1 = "JD";

	public const string MAX_BAGS = "MB";
	public const string LOSE_BAG_NAME0 = "LB";
	public const string BAGS_ADD_NEGATIVE_SCORE = "NB";
	public const string MAX_BLIND6 = "B6";
	public const string SAVE_NAME = "SN";
	public const string NEXT_PLAYER_ID = "NP";

    public const string TABLETOP = "TT";
	public const string DECKOFCARDS = "DC";
	public const string TABLE_SKILL_LEVEL = "SL";

    public const string USE_MULTI_TIMER = "UT";

	//--network playOptions
	public const string RANKED_PLAY_TYPE = "RP";
	public const string PLAYER_ORDER_ID = "OI";
}
