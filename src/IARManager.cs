/*
 * Defines constant keys and limits for PlayFab currencies, catalogs, statistics, player data and
 * settings, along with small data holders for a purchase, a user and UUID pair, and per-level
 * completion counts. The holders only store values through their constructors or public fields and
 * have no other behavior.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PlayFabDataTypes
{
	//PlayFab settings
	public const string TITLE_ID = "YOUR_PLAYFAB_TITLE_ID";

	//PlayFab CurrencyType and CatalogType
	public const string PLAY_CURRENCY = "PC";
	public const string VANITY_CURRENCY = "VC";
	public const string REAL_MONEY_CURRENCY = "RM";
	public const string MULTI_WINS_AWARD_TICKET = "MW";
	public const string ADS_AWARD_TICKET = "AT";

	public const string PLAY_CURRENCY_CATALOG = "PlayCurrencyCatalog";
	public const string VANITY_CURRENCY_CATALOG = "VanityCurrencyCatalog";

	//PlayFab Statistics
	public const string ITEM_RANKED_LONGGAME = "LongGame";
	public const string ITEM_RANKED_SHORTGAME = "ShortGame";
	public const string ITEM_FRIENDLY_SHORT = "FS";

	public const string DAILY_PAID_START_TIME = "DPT";
	public const string DAILY_PAID_GAMES_WON_COUNT = "DPC";
	public const int DAILY_MAX_WINS = 3;

	public const string STAT_XP = "XP";
	public const string STAT_STREAK_WINS = "SW";
	public const string STAT_LEVEL_COMPLETES = "LC";


	//PlayFab PlayerData
	public const string DEFAULT = "Default";
	public const string DEALER_CLOUDSAVE = "PC123";
	public const string SAVEGAME0 = "UserSaveGame0";
	public const string PI_STORY_EVENT_STATES = "SES";
	public const string PLAYER_INFOS = "PI";
	public const string FORWARD_KEYCHAIN = "FKC";


	//Settings
	public const int MAXLOGIN = 3;
	public const bool CHECK_DAILY = true;
    /// <summary>
    /// Unlike the consts above, this is a static field, so code can change it at runtime and each
    /// use reads the current value instead of a compile-time copy.
    /// </summary>
    public static int VERSION_NUMBER = 8 ;
}

public class PurchaseData
{
	public string itemName;
	public string itemID;
	public int amount;
	public string itemType;
	public int price;

	/// <summary>
	/// Parameters come in the order name, id, amount, price, type, so price precedes type even
	/// though the fields list type first.
	/// </summary>
	public PurchaseData(string iName, string iID, int i, int p, string t)
	{
		this.itemName = iName;
		this.itemID = iID;
		this.amount = i;
		this.itemType = t;
		this.price = p;
	}
	/// <summary>
	/// Leaves itemName null, so any reader of itemName must handle a missing name.
	/// </summary>
	public PurchaseData(string iID, int i, int p, string t)
	{
		this.itemID = iID;
		this.amount = i;
		this.itemType = t;
		this.price = p;
	}
}

public class IosUUID
{
	public string userId;
	public string uuid;
}

/// <summary>
/// Marked serializable so Unity's serializer can write the public array field.
/// </summary>
[System.Serializable]
public class CTPlayerToJsonStats
{
    public int[] levelCompletes;

    public CTPlayerToJsonStats(int[] levelComp)
    {
        // Keeps the caller's array reference, so later changes to that array show through this
        // object.
        this.levelCompletes = levelComp;
    }
}
