/*
 * Shared constants for reward amounts, bonus caps, and the short codes and bundle names that
 * identify reward types. The class has no state or behaviour. As C# consts, the values are
 * compiled into each caller.
 */
using UnityEngine;

public class CutthroatAwards  {
	
	public const int AMOUNT_PAID_DAILY_REWARD = 2000;

	public const int AMOUNT_COMPLETE_STORY_MODE = 200;
	public const int AMOUNT_COMPLETE_LEVEL = 50;
	public const int KNOCK_OUT_MAX_BONUS = 50;
	public const int KNOCK_BACK_BONUS = 20;
	public const int STREAK_BONUS = 10;
	public const int KNOCK_OUT_MAX = 5;

	public const int SPADES_PER_XP_LEVEL = 10;


	public const string REWARDTYPE_COMPLETE_CHAPTER = "CC";
	public const string REWARDTYPE_COMPLETE_STORY_MODE = "CTM";
	public const string REWARDTYPE_MULTIPLAYER_3_WINS = "M3W";
	public const string REWARDTYPE_RANKED_MATCH_WIN = "RMW";
	public const string REWARDTYPE_RANKED_MATCH_STREAK = "RMS";
	public const string REWARDTYPE_RANKED_MATCH_KNOCKOUT = "RMKO";
	public const string REWARDTYPE_RANKED_MATCH_KNOCKOUT_STREAK = "RMKOS";
	
	public const string REWARDBUNDLES_COMPLETE_MULTI_DAILY = "reward_Daily_Ranked";

	public const string AD_REWARDS_TICKET = "reward_Watched_Ad";

}
