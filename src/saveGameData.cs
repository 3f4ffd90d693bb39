/*
 * Holds a snapshot of a card game's state as plain fields: bidding and trick counters, turn and
 * player positions, and per-suit tracking arrays. It also carries per-player and per-card records
 * plus leaderboard, tutorial, timer and custom-game settings. The class is marked
 * [System.Serializable] so it can be written and read as a whole, for example with the
 * BinaryFormatter imported here. It has no methods and only carries data.
 */
using System.Collections.Generic;                                   // Used for the List Class
using UnityEngine;                                                  // Used for general Unity-related stuffs
using System;                                                       // Used for generic classes like the Exception class
using System.IO;                                                    // Used for saving and loading savegames
using System.Runtime.Serialization.Formatters.Binary;               // Used for serializing and deserializing objects

[System.Serializable]
public class saveGameData
{
	public int versionFlag;
	public int saveGameType;

	public int TOTAL_BID;
	public int LEAD_SUIT;
	public int DealerID;
	public int GameWinnerID;
	public int CardsPlayedThisTurn;
	public int LastPlayerID;
	public int NextPlayer;
	public int Num_Cards_Played;
	public int NextPlayerToBid;
	public int PlayersToBid;
	public int HandWinnerPos;
	public int AllCardsSorted;
	public int potientialBags;
	public int M_PlayersReady;
	public int M_ReadyForReset;
	public int TricksTaken;
	public int TricksAnimated;

	public int GameTurn;
	public int handsPlayed;
	public int gamesPlayed;
    public int recallAdPlayed;

    public bool NextPlayerReady;
	public bool TurnReady;
	public bool bHandTrumped;
	public bool bResetCardSprites;
	public bool bSpadesBroke;
	public bool NextBidReady;
	public bool CARD_ANIMATING;
	public int SWASHBUCKLING;
	public bool Init;
	public bool DEBUG_AI;
	public bool GameFinished;

	/// <summary>
	/// Fixed at three entries, while playerData below is sized by Dealer.MAXPLAYERS.
	/// </summary>
	public int[] aiPlayerPlayedCardID = new int[3];
	/// <summary>
	/// These four arrays are sized by Dealer.NUM_SUITS, one slot per suit, and start zero-filled.
	/// </summary>
	public int[] suitCount = new int[Dealer.NUM_SUITS];
	public int[] iHighCards = new int[Dealer.NUM_SUITS];
	public int[] iHighCardsDeckID = new int[Dealer.NUM_SUITS];
	public int[] iHighCardOwner  = new int[Dealer.NUM_SUITS];
	/// <summary>
	/// Each of the three slots starts at -1 instead of the default 0, so an unset entry differs
	/// from a stored 0.
	/// </summary>
	public int[] iLastCardIDs = new int[3]{ -1, -1, -1 };
	public int LeadCardID;
	public int HighCardPlayedID;
	public int WinningPlayerID;
	public int currentTableLevel;

	/// <summary>
	/// Sized from Dealer constants so the snapshot lines up with the dealer's player count and deck
	/// size.
	/// </summary>
	public savePlayerData[] playerData = new savePlayerData[Dealer.MAXPLAYERS];
	public saveCardData[] cardData = new saveCardData[Dealer.MAX_NUM_CARDS];
	public int PlayerPos1;
	public int PlayerPos2;
	public int PlayerPos3;

	public int MAX_HUMAN_PLAYERS;
	public bool leaderBoardGame;
    public int leaderBoardGameType;
    public int tutorialStage;

	public float bombtimer;
    public bool customGame;
    public long multiTimeStamp;
	/// <summary>
	/// The save time is kept as a string, not as a DateTime value.
	/// </summary>
	public string dateTimeSaved;

	/// <summary>
	/// Extra settings for custom games, stored as a nested object alongside the customGame flag.
	/// </summary>
	public CustomGameSave customSavedInfo;


}
