/*
 * Holds one player's card-game state as plain public fields in a [Serializable] class with no
 * methods: the bid, suit tallies, tricks, bags, score, AI tracking flags and world position.
 */
using System;
using UnityEngine;
[Serializable]
public class savePlayerData {
	public int versionFlag;
	 /// <summary>
	 /// Starts at -1 rather than 0, as do ID, myBidType and teamID.
	 /// </summary>
	 public int iBid = -1;
	 /// <summary>
	 /// Sized by Dealer.NUM_SUITS, like the other per-suit arrays, while AI_isAllSpades is sized by
	 /// Dealer.MAXPLAYERS.
	 /// </summary>
	 public int[] mySuitCount = new int[Dealer.NUM_SUITS];
	public int iNumAutoTricks;
	public int iNumNoTrickSpades;
	public int catchAward;
	public int looseBagAward;
	public string awardCardName;
	public int iTrickCount;
	public int iBags;
	public int[] aiCheapyChance = new int[Dealer.NUM_SUITS];
	public int iBagsThisHand;
	public int numBagOuts;
	public int numSwashbucklingSpree;
	public int PlayerScore;
	public int PlayerHealth;
	public int TourneyWins;
	public int ID = -1;
	public int myBidType = -1;
	public int teamID = -1;
	public byte numTrumpTricks;
	public int iNumBlind6;
	public int[] TrashSuitCount = new int[Dealer.NUM_SUITS];
	/// <summary>
	/// Fixed at four entries instead of being sized by a Dealer constant.
	/// </summary>
	public int[] AI_SkipTimes = new int[4];
	public int[] AI_gameSuitCount = new int[Dealer.NUM_SUITS];
	public byte iPotentialBagsTaken;
	public float fBid;
	public float fTrumpChances;
	public bool bLastPlayer;
	public bool HandRevealed;
	public bool[] abByPassSuit = new bool[Dealer.NUM_SUITS];
	public bool[] AI_OutOfSuit = new bool[Dealer.NUM_SUITS];
	public bool[] AI_isAllSpades = new bool[Dealer.MAXPLAYERS];
	public int GuiPos;
	public int NetworkID;
	public bool TookTrick;
	public bool Initialized;
	public bool isHuman;
	public string myName;
	public int pCardPlayedID;
	/// <summary>
	/// The position is kept as three separate floats, one per axis.
	/// </summary>
	public float PositionX;
	public float PositionY;
	public float PositionZ;
	public int myStrategy;
	/// <summary>
	/// These four arrays have no initializer, so they stay null until assigned.
	/// </summary>
	public bool[] AI_ShouldFeedPlayer;
	public bool[] AI_ShouldBagPlayer;
	public bool[] AI_ShouldCoverPlayer;
	public bool[] AI_ShouldSetPlayer;
}
