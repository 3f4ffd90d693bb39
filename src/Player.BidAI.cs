/*
 * Holds the AI-side bidding and strategy logic for a Player in a trick-taking card game, plus
 * name, award and targeting helpers that it relies on. SetPlayerInfos turns an AI player's name
 * into memory, skill and voice settings, and attributeSkill later gates award handling and
 * strategy levels. AI_makeBid and AI_makeBidFourPlayer grade every card suit by suit. They store
 * each card's share through setPlayerBid, fill TrashSuitCount and BidsInSuit, add the total onto
 * fBid and pass it to AI_getSetBidValue. The catch-award helpers and the help/target flags feed
 * the later play and strategy choices. The AI_Assign*Strategy methods choose a Strategy from bid
 * progress and bag counts.
 */
using System;
using static PlayerTaunts;
using UnityEngine;


public partial class Player : MonoBehaviour {
	
	/// <summary>
	/// Sets the trump chance in the same way as setTrumpChances. Both bid estimators read this
	/// value once at the start as their budget of low trumps that may still count as tricks.
	/// </summary>
	public void changeTrumpChances(float fChange) {
		fTrumpChances = fChange;
		Debug.Log("iNumNoTrickSpades changed to: " + iNumNoTrickSpades);
	}

	public float getTrumpChances() {
		return fTrumpChances;
	}

	public void setTrumpChances(float iSet) {
		fTrumpChances = iSet;
	}
	
	/// <summary>
	/// Builds the Unity object name from the display name, GUI seat and ID. For example, "Ami" at
	/// GuiPos 2 with ID 1 becomes "Ami(2)[1]".
	/// </summary>
	public void setName(string dataname) {
		myName = dataname;
		name = myName + "(" + GuiPos + ")[" + ID + "]";
	}

	public string PlayFabID {
		get { return playFabID; }
		set { playFabID = value; }
	}

	/// <summary>
	/// Only the empty string is swapped for "You". Any other value, null included, is returned as
	/// it is.
	/// </summary>
	public string GetCutthroatName()
	{
		if (myName == string.Empty)
		{
			return "You";
		}
		return myName;
	}
	
	public string GetShortCutthroatName()
	{
		return myName;
	}

	/// <summary>
	/// Rules are checked in order: the human in seat 1 is always "You", then an empty name is
	/// "You". After that, only human names longer than 16 characters are cut to 16 plus "..", so a
	/// 20-character name comes back as 18 characters. AI names are never shortened.
	/// </summary>
	public string getInitialName()
	{
		if (ishuman && GuiPos == 1)
		{
			return "You";
		}
		else if (myName == string.Empty)
		{
			return "You";
		}
		else if(ishuman && myName.Length > 16)
		{
			return myName.Substring(0,16) + "..";
		}
		
		return myName;
	}	
	
	/// <summary>
	/// Uses the same order as getInitialName but with an 8-character limit for the score card. A
	/// human name of 12 characters becomes its first 8 plus "..", which is 10 characters.
	/// </summary>
	public string getScoreCardName()
	{
		if (ishuman && GuiPos == 1)
		{
			return "You";
		}
		else if (myName == string.Empty)
		{
			return "You";
		}
		else if(ishuman && myName.Length > 8)
		{
			return myName.Substring(0,8) + "..";
		}
		
		return myName;
	}	

	/// <summary>
	/// Wraps catchAward. The award helpers below read it through this property and treat zero as
	/// holding no catch award.
	/// </summary>
	public int CatchAward
	{
		get
		{
		return this.catchAward;
		}
		set
		{
			this.catchAward = value;
		}
	}

	
	public bool IsSpectator
	{
		get
		{
		return this.spectator;
		}
		set
		{
			this.spectator = value;
		}
	}	
	
	/// <summary>
	/// Only seats 2 and 3 push the name to a ScoreKeeper label. Any other GuiPos leaves the score
	/// keeper untouched.
	/// </summary>
	public void setupGuiPosName() {
	    if (GuiPos == 2) {
	        ScoreKeeper.gameScoreKeeper.Player2Name.setPlayerName(myName, 2, IsHuman);
        } else if (GuiPos == 3) {
	        ScoreKeeper.gameScoreKeeper.Player3Name.setPlayerName(myName, 3, IsHuman);
        }
    }

	/// <summary>
	/// playerID is used directly as an index into gamePlayers, so it must be a valid seat index.
	/// Both the plain and the blind nil bid types count.
	/// </summary>
	private bool HasPlayerBidANil(int playerID)
	{
		return Dealer.dealer.gamePlayers[playerID].myBidType == MyBidTypes.BIDTYPE_NILL|| 
				Dealer.dealer.gamePlayers[playerID].myBidType == MyBidTypes.BIDTYPE_BLIND_NILL;
	}

	/// <summary>
	/// Human players keep whatever attributes they already have. For AI players the name picks
	/// memory and skill, with branches for the game mode, table level and difficulty. Multiplayer
	/// then overrides all of it.
	/// </summary>
	public void SetPlayerInfos()
	{
		if (ishuman)
		{
		    return;
		}

		// The easier values in the cases below apply only when this is true and GAME_DIFFICULTY is
		// 0. This happens in three-player games that are neither leaderboard nor custom games.
		bool isDifficultAI = false;
		if(Dealer.MAXPLAYERS == 3 && 
			!PlayerProperties.PlayerProp.isLeaderBoardGame && 
			!PlayerProperties.PlayerProp.isCustomGame)
		{
		    isDifficultAI = true;
		}

		// Names are matched exactly and are case-sensitive. An unlisted name only logs an error
		// and keeps the previous memory, skill and voice values.
		switch (myName)
		{
			case "Mico":
                playerVoice = 0;
				// Table level 6 gives this player the strongest settings, 22 memory and 6 skill.
				// Every other level gives the weakest, 1 memory and 0 skill. A skill of 0 leads
				// AI_AssignInitialStrategy to STRATEGY_LEVEL_0.
				if(PlayerProperties.PlayerProp.currentTableLevel != 6)
				{
					attributeMemory = 1;
					attributeSkill = 0;
				}
				else
				{
					attributeMemory = 22;
					attributeSkill = 6;
				}
			    break;
		    case "Grandfather":
			    if(PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
			        attributeMemory = 6;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 4;
				    attributeSkill = 1;
				}

		        playerVoice = 0;
                break;
		    case "Gunder":
				if(PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
			        attributeMemory = 6;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 4;
				    attributeSkill = 1;
				}
			    playerVoice = 0;
                break;
		    case "Ragnus":
				if(PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
			        attributeMemory = 6;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 4;
				    attributeSkill = 1;
				}
			    playerVoice = 0;
                break;
		    case "Akil":
				if(PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
			        attributeMemory = 6;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 4;
				    attributeSkill = 2;
				}
			    playerVoice = 0;
                break;
		    case "Humayra":
				// Both branches set 8 and 3, so the leaderboard flag makes no difference for this
				// name.
				if(PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
			        attributeMemory = 8;
				    attributeSkill = 3;
				}
				else
				{
			        attributeMemory = 8;
				    attributeSkill = 3;
				}
			    playerVoice = 0;
                break;
		    case "Bat-Erdene":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 9;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 16;
				    attributeSkill = 4;
				}

			    // Only this name turns on cheating, and only in single player. It sets both the
			    // player's own allowedCheats and the game-wide Game.CardGame.AI_CHEATS flag, and
			    // nothing here turns either off again.
			    if (PlayerProperties.SINGLE_PLAYER)
			    {
			        allowedCheats = true;
			        Game.CardGame.AI_CHEATS = true;
			    }

			    break;
		    case "Ganbataar":
				playerVoice = 0;
				// The table-level check comes first, so at level 6 this player gets 22 and 6 even
				// when the easier-difficulty condition also holds.
				if(PlayerProperties.PlayerProp.currentTableLevel == 6)
				{
					attributeMemory = 22;
				    attributeSkill = 6;
				}
				else if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 6;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 6;
				    attributeSkill = 3;
				}
			    break;
		    case "Zolin":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 9;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 13;
				    attributeSkill = 4;
				}
			    break;
		    case "Icnoyotl":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 13;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 16;
				    attributeSkill = 5;
				}
			    break;
		    case "Ami":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 13;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 19;
				    attributeSkill = 6;
				}
			    break;
		    case "Soke Rin":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 14;
				    attributeSkill = 3;
				}
				else
				{
			        attributeMemory = 22;
				    attributeSkill = 6;
				}
			    break;
		    case "Mortimer":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 13;
				    attributeSkill = 2;
				}
				else
				{
			        attributeMemory = 6;
				    attributeSkill = 4;
				}
			    break;
			case "Constantos":
				playerVoice = 0;
			    if (isDifficultAI && PlayerProperties.GAME_DIFFICULTY == 0)
				{
			        attributeMemory = 17;
				    attributeSkill = 6;
				}
				else
				{
			        attributeMemory = 22;
				    attributeSkill = 6;
				}
			    break;
		    default:
			    Debug.LogError("Did not find AI skill set for : " + myName);
				break;
        }

		// Voice lines are loaded here, before the multiplayer override below. The override changes
		// only memory and skill, so the voice chosen by name is kept.
		PlayerTaunts.PlayerVoices.LoadPlayerTextComments(playerVoice, GuiPos);

		// Outside single player every AI ends with memory 18 and skill 6, whatever its name or
		// table level.
		if (!PlayerProperties.SINGLE_PLAYER)
		{
            attributeMemory = 18;
            attributeSkill = 6;	
		}
	}

	/// <summary>
	/// For two-for-forty and one-for-fifty bids, a card that is not one of the bid cards always
	/// scores 0. Otherwise, handAwardValue true gives -MAXCARDS_INHAND. A card with a positive
	/// catch award or a negative bag award gives +MAXCARDS_INHAND if this player holds neither
	/// award, and -MAXCARDS_INHAND if it holds one. Every other case gives 0.
	/// </summary>
	private int getCatchAwardModifier(PlayerCard card, bool handAwardValue)
	{
        if (getMyBidType() == MyBidTypes.BIDTYPE_TWO_FOR_FORTY || getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
		{
			if (!card.isBid())
			{
                return 0;
            }
        }

		if (handAwardValue)
        {
            return Dealer.MAXCARDS_INHAND * (-1);
        }
		else if (card.CatchAward > 0 || card.looseBagAward < 0)
        {
			if (CatchAward == 0 && looseBagAward == 0)
            {
                return Dealer.MAXCARDS_INHAND;
            }
			else
            {
                return (Dealer.MAXCARDS_INHAND*(-1));
            }
        }
		else
        {
		    return 0;
        }
    }

	/// <summary>
	/// Returns true only when handAwardValue is false, the card has a positive CatchAward or a
	/// negative looseBagAward, and this player holds neither award. It does not check the bid type,
	/// unlike getCatchAwardModifier.
	/// </summary>
	private bool hasCatchAwardModifier(PlayerCard card, bool handAwardValue)
	{
		if (handAwardValue)
        {
            return false;
        }
		else if (card.CatchAward > 0)
        {
			if (CatchAward == 0 && looseBagAward == 0)
            {
                return true;
            }
        }
		else if (card.looseBagAward < 0)
        {
			if (CatchAward == 0 && looseBagAward == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when either award field is non-zero, whatever its sign.
    /// </summary>
    public bool hasCatchAward() {
        if (looseBagAward != 0) {
            return true;
        } else if (CatchAward != 0) {
            return true;
        } else {
            return false;
        }
    }

	/// <summary>
	/// True when the card carries any award, positive or negative, and either the hand already has
	/// an award value or this player already holds an award.
	/// </summary>
	private bool willLoseAward(PlayerCard card, bool hasAwardValue)
	{
		if (card.looseBagAward != 0 || card.CatchAward != 0)
		{
			if (hasAwardValue || looseBagAward != 0 || CatchAward != 0)
			{
				return true;
			}
		}

		return false;
    }

	/// <summary>
	/// Adds up the catch awards on cards already played by the other players. A card's
	/// looseBagAward is added only while the running total is still zero. Example: a first card
	/// with CatchAward 0 and looseBagAward -1 gives -1. A next card with CatchAward 2 gives 1, and
	/// its own bag award is then skipped.
	/// </summary>
	private int getHandCatchAward()
	{
		int HandAwardValue = 0;
		foreach(Player checkPlayer in Dealer.dealer.gamePlayers)
		{
			if (checkPlayer.getID() != ID && checkPlayer.getCardPlayed() != null)
			{
				HandAwardValue += checkPlayer.getCardPlayed().CatchAward;
                if (HandAwardValue == 0)
				{
                    HandAwardValue += checkPlayer.getCardPlayed().looseBagAward;
                }
			}
		}

		// A found award is reported only to a player who holds no award yet. Otherwise the result
		// is 0.
		if(HandAwardValue != 0 &&
					CatchAward == 0 && 
					looseBagAward == 0)
	    {
			return HandAwardValue;
		}
		else
		{
			return 0;	
		}
        	
	}

	/// <summary>
	/// Runs only when no scripted help scenario name is set, and it reads tourneyOpponents[0] and
	/// [1], so both must exist. Each opponent's score is projected as current score plus bid value.
	/// Example: 380 + 40 = 420, and 420 + 100 ≥ 500 puts that opponent within range of a 500
	/// winning score.
	/// </summary>
	private void setPlayerToHelp()
	{
		if(helpScenarioPlayerName == string.Empty)
		{
		    Player playerToHelp = null;
            Player playerToTarget = null;
		    int tmpOpp1Score = tourneyOpponents[0].PlayerScore + tourneyOpponents[0].getMyBidValue(true);
		    int tmpOpp2Score = tourneyOpponents[1].PlayerScore + tourneyOpponents[1].getMyBidValue(true);
		    int winningScore = Game.CardGame.GetWinningScore();
		    if(tmpOpp1Score + 100 >= winningScore)
		    {
		        if(tourneyOpponents[0].Doublins > tourneyOpponents[1].Doublins)
		        {
		            playerToHelp = tourneyOpponents[1];
		            playerToTarget = tourneyOpponents[0];
		        }
		    }

		    // This check runs after the first one, so when both opponents qualify, opponent 1
		    // becomes the target and overwrites the first choice.
		    if(tmpOpp2Score + 100 >= winningScore)
		    {
		        if(tourneyOpponents[1].Doublins > tourneyOpponents[0].Doublins)
		        {
		            playerToHelp = tourneyOpponents[0];
		            playerToTarget = tourneyOpponents[1];
		        }
		    }

		    // The helped player gets the feed and cover flags. The target gets the bag flag and,
		    // through AI_setShouldSetPlayer, the set flag. Flags already set stay set.
		    if (playerToHelp != null)
		    {
		        AI_ShouldFeedPlayer[playerToHelp.ID] = true;
		        AI_ShouldCoverPlayer[playerToHelp.ID] = true;

		        AI_ShouldBagPlayer[playerToTarget.ID] = true;
		        AI_setShouldSetPlayer(playerToTarget.ID, true);
				Debug.Log("setPlayerToHelp AI has set players to help and target");
			}
		}
	}

	
	/// <summary>
	/// Returns at the first opponent that qualifies and writes that opponent's ID through PlayerID.
	/// Opponents whose helpScenarioPlayerName equals this player's GetCutthroatName() are skipped.
	/// On false, PlayerID keeps the value it came in with.
	/// </summary>
	private bool didOpponentBidHigh(ref int PlayerID)
	{
		foreach (Player checkPlayer in tourneyOpponents)
		{
			if (GetCutthroatName() != checkPlayer.helpScenarioPlayerName)
			{
		        if(checkPlayer.getBid() >= 8)
		        {
		            PlayerID = checkPlayer.getID();
		            return true;
		        }
		        else if (checkPlayer.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_SIX 
						&& Game.CardGame.getBagsThisGame() <= 3)
		        {
		            PlayerID = checkPlayer.getID();
		            return true;
		        }
			}
		}

		return false;
	}

	/// <summary>
	/// Gives up at once if both opponents bid 0. Otherwise it needs more spades than twice the bags
	/// this game. It then counts, for suit indices 1 and up (index 0 is not counted), how many
	/// cards each suit is short of 3. Example: suit counts 1, 4 and 0 give 2 + 0 + 3 = 5. With 4
	/// bags this returns true and stores 5 in numTrumpTricks.
	/// </summary>
	private bool CouldAIRainSpades()
	{
		
		if (tourneyOpponents[0].getBid() == 0 && tourneyOpponents[1].getBid() == 0)
		{
			return false;
		}
		
		if (getMySuitCount(SPADES) > Game.CardGame.getBagsThisGame()*2)
		{
			int NumPossibleTricksWithSpades = 0;
			for (int i = 1; i < Dealer.NUM_SUITS; i++)
			{
				int differenceToFull = 3 - getMySuitCount(i);
				if (differenceToFull > 0)
				{
					NumPossibleTricksWithSpades += differenceToFull;
				}
			}
				
			Debug.Log("Player checking to see if can set other players: trumps: " + NumPossibleTricksWithSpades);
			
			if (NumPossibleTricksWithSpades >= Game.CardGame.getBagsThisGame())
			{
				numTrumpTricks = (byte)NumPossibleTricksWithSpades;
				return true;
			}
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Works only when a scenario name is set. The AI player with that name gets feed and cover
	/// flags, and every human gets the bag flag. Other AI players and this player itself are left
	/// alone.
	/// </summary>
	public void setScenarioHelpPlayer()
	{
		if (helpScenarioPlayerName != string.Empty)
		{	
		    foreach(Player checkPlayer in Dealer.dealer.gamePlayers)
		    {
		        if(checkPlayer != this)
		        {
					if (checkPlayer.IsHuman == false && checkPlayer.myName == helpScenarioPlayerName)
					{
						AI_ShouldFeedPlayer[checkPlayer.ID] = true;
						AI_ShouldCoverPlayer[checkPlayer.ID] = true;
						Debug.Log("Help Scenario player has been set");
					}
					else if(checkPlayer.IsHuman == true)
					{
						AI_ShouldBagPlayer[checkPlayer.ID] = true;
						Debug.Log("Target Scenario player has been set");
					}
		        }
		    }
		}
	}

         
    /// <summary>
    /// Grades each card of the hand by its getBidValue and the shape of its suit, stores each
    /// card's share through setPlayerBid, and adds the sum onto fBid, which this method does not
    /// reset. With humanBid true it skips the blind check, the tutorial limit and
    /// AI_getSetBidValue, and only returns the estimate.
    /// </summary>
    public float AI_makeBid(bool humanBid = false) {
        // Only the first hand slot is checked. On failure 0 is returned before any field or card
        // is changed.
        if (hand[0] == null) {
            Debug.LogError("hand[0] == null");
            return 0f;
        }
        bool wouldPlayerBidBlindNil = false;
        int iWinningScore = -1;
        if (humanBid == false)
        {
            int winningScore = Game.CardGame.GetWinningScore();

		    // Blind is chosen in two cases. The first is when this player is the last to bid and
		    // the table total is 7 to 9. The second is when the total is 4 or less and some other
		    // player is within 90 points of GetWinningScore(); this second rule applies whether or
		    // not the player bids last. Example: with a winning score of 500, an opponent on 410
		    // qualifies.
		    if(canBidBlind(MyBidTypes.BIDTYPE_BLIND_SIX))
		    {
		        if (Game.CardGame.PlayersToBid <= 1)
		        {
		            if (Game.CardGame.TOTAL_BID <= 9 && Game.CardGame.TOTAL_BID >= 7)
		            {
		                // Setting 6 here makes the second argument to AI_getSetBidValue true when
		                // the estimated bid ends below 6. When no blind case applies, -1 makes
		                // that argument false.
		                iWinningScore = 6;
						Debug.Log("Player is bidding Blind");
						wouldPlayerBidBlindNil = true;
		            }
		            else if(Game.CardGame.TOTAL_BID <= 4)
		            {
		                for(int i = 0; i < Dealer.MAXPLAYERS; i++)
		                {
		                    if (Dealer.dealer.gamePlayers[i].ID != ID)
		                    {
		                        if (Dealer.dealer.gamePlayers[i].getPlayerScore() + 90 >= winningScore)
		                        {
		                            wouldPlayerBidBlindNil = true;
		                            iWinningScore = 6;
									Debug.Log("Player is bidding Blind");
									break;
		                        }
		                    }
		                }
		            }
		        }
		        else
		        {
		            if (Game.CardGame.TOTAL_BID <= 4)
		            {
		                for (int i = 0; i < Dealer.MAXPLAYERS; i++)
		                {
		                    if (Dealer.dealer.gamePlayers[i].ID != ID)
		                    {
		                        if (Dealer.dealer.gamePlayers[i].getPlayerScore() + 90 >= winningScore)
		                        {
		                            wouldPlayerBidBlindNil = true;
		                            iWinningScore = 6;
									Debug.Log("Player is bidding Blind");
									break;
		                        }
		                    }
		                }
		            }
		        }
            }
        }
        
        PlayerCard testcard;

        float testBidValue = 0;

        int amountInSuit = 0;

        float CardTrumpChance = getTrumpChances();

        int numOfBids = 0;
        int bidsNoNilSpades = 0;

        // rank of the previous card, used for run checks
        int iLastCard = -1;

        // Reset for every AI_makeBid call, so the counts come from this hand only.
        // AI_makeBidFourPlayer reuses these arrays without allocating them.
        TrashSuitCount = new int[Dealer.NUM_SUITS];
        BidsInSuit = new int[Dealer.NUM_SUITS];

        for (int suit = 0; suit < Dealer.NUM_SUITS; suit++)
        {
            // Counts how many cards in the current suit have counted as tricks or run steps. Some
            // later checks compare it to exactly 2, and it is set to -1 when a trump breaks a run.
            bidsNoNilSpades = 0;

            amountInSuit = getMySuitCount(suit);

            // flag to tell if player has guranteed losers
            bool hasLoser = false;

            bool hasReader = false;

            bool hasBaddie = false;
                                
            // Every hand slot is read, so all MAXCARDS_INHAND slots must hold cards. Cards of the
            // current suit are graded in slot order, and iLastCard carries over from one suit to
            // the next.
            for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) // loop through cards in hand
            {
                if (suit == hand[i].getSuit())
                {
                    testcard = hand[i];
                    testBidValue = testcard.getBidValue();

                    int rank = testcard.getRank();
                    bool isCardTrump = testcard.isTrump();

                    // A card of value 1 or more is a sure winner in its suit. A non-trump loses
                    // value in a long suit: 7 cards gives 0.6, 8–9 cards give 0.3, and 10 or more
                    // give 0. At 8 cards and above the card also stops counting as a winner for
                    // later cards.
                    if (testBidValue >= 1)
                    {
                        hasReader = true;

                        if (isCardTrump)
                        {
                            // most trumps are likely to win a trick
                            // never should have to adjust the bid for this
                        }
                        else// non-trump
                        {
                            if (amountInSuit >= 7)
                            {
                                if (amountInSuit < 8)
                                {
                                    testBidValue = 0.6f;
                                }
                                else if (amountInSuit < 10)
                                {
                                    testBidValue = 0.3f;
                                    hasReader = false;
                                }
                                else
                                {
                                    hasReader = false;
                                    testBidValue = 0;
                                }
                            }
                        }

                        bidsNoNilSpades++;
                    }
                    else if (testBidValue > 0.6f)
                    {
                        hasBaddie = true;

                        if (isCardTrump && hasReader)
                        {
                            testBidValue = 1;
                        }
                        else if (amountInSuit > 5 && !isCardTrump)
                        {
                            if (amountInSuit <= 6)
                            {
								testBidValue = 2;
                            }
                            else
                            {
                                testBidValue = 0;
                            }
                        }
                        else if (amountInSuit == 1)
                        {
                            testBidValue = 0.1f;
                        }
                        else if (amountInSuit == 2)
                        {
                            if (!hasReader)
                            {
                                testBidValue -= 0.2f;
                            }
                        }

                        // A card exactly one rank below the previous card continues a run.
                        // Example: a 0.8 card in a doubleton with no winner drops to 0.6, and the
                        // run adds 0.2 to reach 0.8. A card at zero or less is raised to 0.2
                        // unless its suit has more than 7 cards.
                        if (rank + 1 == iLastCard)
                        {
							if (testBidValue > 0)
                            {
								testBidValue += 0.2f;
                            }
							else if(amountInSuit <= 7)
							{
								testBidValue = 0.2f;
							}
                            bidsNoNilSpades++;
                        }
                    }
                    else if (testBidValue > 0.2f)
                    {
                        // card not > 0.6

                        hasLoser = true;

                        if (hasReader && !hasBaddie)
                        {
                            changeCheapyChance(suit, 1);
                            testcard.setisCheapy(true);
                        }

                        if (isCardTrump && bidsNoNilSpades == 2)
                        {
                            bidsNoNilSpades++;
                            testBidValue = 1;
                        }

                        else if (!isCardTrump && amountInSuit > 5)
                        {
                            testBidValue = 0;
                        }
                        else if (amountInSuit < 3)
                        {
                            testBidValue = 0;
                            if(hasReader)
                            {
                                testBidValue += 0.1f;
                            }
                            else if(amountInSuit == 3)
                            {
                                testBidValue += 0.1f;
                            }
                        }
                        else if (amountInSuit >= 3)
                        {
                            testBidValue += 0.1f;
                            if (hasBaddie)
                            {
                                testBidValue += 0.1f;
                                if (hasReader)
                                {
                                    if (isCardTrump)
                                    {
                                        testBidValue = 1.0f;
                                    }
                                    else
                                    {
                                        testBidValue += 0.1f;
                                    }
                                }

                            }
                            else if (hasReader)
                            {
                                testBidValue += 0.1f;
                            }

                            if (amountInSuit == 3)
                            {
                                testBidValue += 0.1f;
                            }
                            else if (isCardTrump && amountInSuit >= 5)
                            {
                                testBidValue += 0.2f;
                            }

                            if (bidsNoNilSpades == 2)
                            {
                                bidsNoNilSpades++;

                            }

                            // Every middle trump graded here uses up one unit of the trump chance,
                            // so fewer later low trumps get the boost.
                            if(isCardTrump)
                            {
                               CardTrumpChance--;
                            }
                        }
                    }
                    else if (!isCardTrump && testBidValue > 0)
                    {
                        if (hasReader && testBidValue == 0.2f)
                        {
                            if (!hasBaddie || !hasLoser)
                            {
                                changeCheapyChance(suit, 1);
                                testcard.setisCheapy(true);
                            }
                        }

                        if (amountInSuit != 4)
                        {
                            testBidValue = 0;
                        }
                        if(attributeSkill >= 2 && hasLoser && testBidValue == 0 && testcard.hasCatchAward())
                        {
                            testBidValue = AI_AdjustBidForAwardCards(testcard);
                        }

                    }
                    else if(isCardTrump)
                    {
                        if (bidsNoNilSpades >= 1)
                        {
                            if (rank + 1 == iLastCard)
                            {
                                testBidValue = 1;
                                bidsNoNilSpades++;

								Debug.Log("Suit run: " + bidsNoNilSpades);

                            }
                            else
                            {
                                bidsNoNilSpades = -1;


                                // the last bid was a 1.0 but this isn't the same run
                                if (hasReader && testBidValue == 0.2f)
                                {
                                    if (!hasBaddie || !hasLoser)
                                    {
                                        changeCheapyChance(suit, 1);
                                        testcard.setisCheapy(true);
                                    }
                                }

                            }
                        }

                        // While trump chance stays above 0.5, a weak trump of 0.3 or less gains
                        // 0.3, or 0.8 if bOutlast is set, plus 0.1 when iNumNoTrickSpades is 2 or
                        // more, and uses up one unit. Example: 0.1 with chance 1.0 and bOutlast
                        // becomes 0.9. Once the chance is 0 or below, the trump is worth 0.
                        if (testBidValue < 0.6f)
                        {
                            if (testBidValue <= 0.3f && CardTrumpChance > 0.5f)
                            {

                                if (CardTrumpChance > 0.5f && testcard.bOutlast)
                                {
                                    testBidValue += 0.3f + 0.5f;
                                }
                                else
                                {
                                    testBidValue += 0.3f;
                                }

                                if (iNumNoTrickSpades >= 2)
                                {
                                    testBidValue += 0.1f;
                                }

                                CardTrumpChance--;
                            }
                            else if (CardTrumpChance <= 0)
                            {
                                testBidValue = 0;
                            }
                        }
                    }
                    // Values over 1 are cut to 1, so the 2 set for a 6-card suit and any added
                    // bonuses still count as at most one trick.
                    if (testBidValue > 1)
                    {
                        testBidValue = 1;
                    }

                    // The first card with a positive value sets the suit's trash count to -1, and
                    // the count then stays at -1. Example: cards graded 0, 0 and 0.5 give counts
                    // 1, 2 and then -1. Negative values change neither count.
                    if (testBidValue > 0)
                    {
                        TrashSuitCount[suit] = -1;
                        BidsInSuit[suit] += 1;

                        numOfBids++;
                    }
                    else if (testBidValue == 0)
                    {
                        // increase the number in the suit checking to see if we can cut a suit
                        if (TrashSuitCount[suit] >= 0)
                        {
                            TrashSuitCount[suit]++;
                        }
                    }

                    testcard.setPlayerBid(testBidValue);

                    fBid += testBidValue;


                    iLastCard = rank;
                }
            }
        }


        if (humanBid == false)
        {
            // In the early tutorial stages the bid is capped by position. The last bidder is
            // capped at MAXCARDS_INHAND - 2 - TOTAL_BID, the first at 5, and the others at
            // MAXCARDS_INHAND - 4 - TOTAL_BID. The floor of 2 comes after the cap, so it wins when
            // the cap is lower. For example, a cap of 1 still gives 2.
            if(PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL && (int)PlayerProperties.TUTORIAL_STAGE < (int)Tutorial.TutorialStage.TUTORIAL_STAGE_MENACE_BAG)
            {
			    float maxBidValue = 0;

			    if(isLastPlayerToBid())
			    {
				    maxBidValue = Dealer.MAXCARDS_INHAND - 2 - Game.CardGame.TOTAL_BID;
			    }
			    else if(isFirstPlayerToBid())
			    {
				    maxBidValue = 5;
			    }
			    else
			    {
				    maxBidValue = Dealer.MAXCARDS_INHAND - 4 - Game.CardGame.TOTAL_BID;
			    }

			    fBid = Math.Min(fBid, maxBidValue);
			    fBid = Math.Max(fBid, 2);
            }
        }

        if (humanBid == false) {
            AI_getSetBidValue(wouldPlayerBidBlindNil, (iWinningScore > fBid), fBid, numOfBids);
        }

        return fBid;
    }

    /// <summary>
    /// Follows AI_makeBid, with some differences. It uses Dealer.WINNING_SCORE and does not
    /// allocate TrashSuitCount or BidsInSuit. It zeroes middle non-trumps in suits of more than 3
    /// cards. It counts non-trumps worth at least 0.6 and trumps graded zero. At the end it sets
    /// iNumNoTrickSpades and raises fBid to at least PossibleBids + iNumAutoTricks.
    /// </summary>
    public float AI_makeBidFourPlayer(bool humanBid = false)
    {
        if (hand[0] == null)
        {
            Debug.LogError("hand[0] == null");
            return 0f;
        }

        bool wouldPlayerBidBlindNil = false;
        int iWinningScore = -1;

        if (humanBid == false)
        {
		    if(canBidBlind(MyBidTypes.BIDTYPE_BLIND_SIX))
		    {
		        if (Game.CardGame.PlayersToBid <= 1)
		        {
		            if (Game.CardGame.TOTAL_BID <= 9 && Game.CardGame.TOTAL_BID >= 7)
		            {
		                iWinningScore = 6;
						Debug.Log("Player is bidding Blind");
						wouldPlayerBidBlindNil = true;
		            }
		            else if(Game.CardGame.TOTAL_BID <= 4)
		            {
		                for(int i = 0; i < Dealer.MAXPLAYERS; i++)
		                {
		                    if (Dealer.dealer.gamePlayers[i].ID != ID)
		                    {
		                        // Unlike AI_makeBid, the 90-point closeness test uses the constant
		                        // Dealer.WINNING_SCORE rather than
		                        // Game.CardGame.GetWinningScore().
		                        if (Dealer.dealer.gamePlayers[i].getPlayerScore() + 90 >= Dealer.WINNING_SCORE)
		                        {
		                            wouldPlayerBidBlindNil = true;
		                            iWinningScore = 6;
									Debug.Log("Player is bidding Blind");
									break;
		                        }
		                    }
		                }
		            }
		        }
		        else
		        {
		            if (Game.CardGame.TOTAL_BID <= 4)
		            {
		                for (int i = 0; i < Dealer.MAXPLAYERS; i++)
		                {
		                    if (Dealer.dealer.gamePlayers[i].ID != ID)
		                    {
		                        if (Dealer.dealer.gamePlayers[i].getPlayerScore() + 90 >= Dealer.WINNING_SCORE)
		                        {
		                            wouldPlayerBidBlindNil = true;
		                            iWinningScore = 6;
									Debug.Log("Player is bidding Blind");
									break;
		                        }
		                    }
		                }
		            }
		        }
		    }
		}

        // overall flag to tell if player has guranteed losers
        bool AINewBidHasLoser = false;

        bool AINewBidHasReader = false;

        PlayerCard testcard;

        float testBidValue = 0;
        int amountInSuit = 0;
        float CardTrumpChance = getTrumpChances();

        int PossibleBids = 0;
        int totalNumOfBids = 0;
        int totalNumberOfNoneBidSpades = 0;
        int bidsNoNilSpades = 0;

        // run check
        int iRunCheck = -1;

        // TrashSuitCount and BidsInSuit are updated without being allocated or cleared here, so
        // they hold whatever earlier contents they had plus this hand's counts.
        for (int suit = 0; suit < Dealer.NUM_SUITS; suit++)
        {
            bidsNoNilSpades = 0;

            amountInSuit = getMySuitCount(suit);

            // flag to tell if player has guranteed losers
            AINewBidHasLoser = false;

            AINewBidHasReader = false;

            bool hasBaddie = false;

            for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) // loop through cards in hand
            {
                if (suit == hand[i].getSuit())
                {
                    testcard = hand[i];
                    testBidValue = testcard.getBidValue();

                    int testCardRank = testcard.getRank();
                    bool isCardTrump = testcard.isTrump();

                    if (testBidValue >= 1)
                    {
                        AINewBidHasReader = true;

                        if (isCardTrump)
                        {
                            // most trumps are likely to win a trick
                            // never should have to adjust the bid for this
                        }
                        else// non-trump
                        {
                            if (amountInSuit >= 7)
                            {
                                if (amountInSuit < 8)
                                {
                                    testBidValue = 0.6f;
                                }
                                else if (amountInSuit < 10)
                                {
                                    testBidValue = 0.3f;
                                    AINewBidHasReader = false;
                                }
                                else
                                {
                                    AINewBidHasReader = false;
                                    testBidValue = 0;
                                }
                            }
                        }

                        bidsNoNilSpades++;
                    }
                    else if (testBidValue > 0.6f)
                    {
                        hasBaddie = true;

                        if (isCardTrump && AINewBidHasReader)
                        {
                            testBidValue = 1;
                        }
                        else if (amountInSuit > 5 && !isCardTrump)
                        {
                            if (amountInSuit <= 6)
                            {
                                testBidValue = 2;
                            }
                            else
                            {
                                testBidValue = 0;
                            }
                        }
                        else if (amountInSuit == 1)
                        {
                            testBidValue = 0.1f;
                        }
                        else if (amountInSuit == 2)
                        {
                            if (!AINewBidHasReader)
                            {
                                testBidValue -= 0.2f;
                            }
                        }

                        if (testCardRank + 1 == iRunCheck)
                        {
                            if (testBidValue > 0)
                            {
                                testBidValue += 0.2f;
                            }
                            else if (amountInSuit <= 7)
                            {
                                testBidValue = 0.2f;
                            }
                            bidsNoNilSpades++;
                        }
                    }
                    else if (testBidValue > 0.2f)
                    {
                        // card not > 0.6

                        AINewBidHasLoser = true;

                        if (AINewBidHasReader && !hasBaddie)
                        {
                            changeCheapyChance(suit, 1);
                            testcard.setisCheapy(true);
                        }

                        if (isCardTrump && bidsNoNilSpades == 2)
                        {
                            bidsNoNilSpades++;
                            testBidValue = 1;
                        }
                        else if (!isCardTrump && amountInSuit > 3)
                        {
                            testBidValue = 0;
                        }
                        else if (amountInSuit < 3)
                        {
                            testBidValue = 0;
                            if (AINewBidHasReader)
                            {
                                testBidValue = 0.1f;
                            }
                            else if (amountInSuit == 3)
                            {
                                testBidValue = 0.1f;
                            }
                        }
                        else if (amountInSuit == 3)
                        {
                            testBidValue += 0.1f;
                            if (hasBaddie)
                            {
                                testBidValue += 0.1f;
                                if (AINewBidHasReader)
                                {
                                    if (isCardTrump)
                                    {
                                        testBidValue = 1.0f;
                                    }
                                    else
                                    {
                                        testBidValue += 0.1f;
                                    }
                                }

                            }
                            else if (AINewBidHasReader)
                            {
                                testBidValue += 0.1f;
                            }

                            if (amountInSuit == 3)
                            {
                                testBidValue += 0.1f;
                            }
                            else if (isCardTrump && amountInSuit >= 5)
                            {
                                testBidValue += 0.2f;
                            }

                            if (bidsNoNilSpades == 2)
                            {
                                bidsNoNilSpades++;

                            }

                            if (isCardTrump)
                            {
                                CardTrumpChance--;
                            }
                        }
                    }
                    else if (!isCardTrump && testBidValue > 0)
                    {
                        if (AINewBidHasReader && testBidValue == 0.2f)
                        {
                            if (!hasBaddie || !AINewBidHasLoser)
                            {
                                changeCheapyChance(suit, 1);
                                testcard.setisCheapy(true);
                            }
                        }

                        // Unlike AI_makeBid, a weak non-trump is always zeroed, with no exception
                        // for 4-card suits. Only the award-card adjustment can restore a value.
                        testBidValue = 0;
                        if (attributeSkill >= 2 && AINewBidHasLoser)
                        {
                            if(testcard.hasCatchAward())
                            {
                                testBidValue = AI_AdjustBidForAwardCards(testcard);
                            }                            
                        }

                    }
                    else if (isCardTrump)
                    {
                        if (bidsNoNilSpades >= 1)
                        {
                            if (testCardRank + 1 == iRunCheck)
                            {
                                testBidValue = 1;
                                bidsNoNilSpades++;
                                Debug.Log("Suit run: " + bidsNoNilSpades);
                            }
                            else
                            {
                                bidsNoNilSpades = -1;

                                // the last bid was a 1.0 but this isn't the same run
                                if (AINewBidHasReader && testBidValue == 0.2f)
                                {
                                    if (!hasBaddie || !AINewBidHasLoser)
                                    {
                                        changeCheapyChance(suit, 1);
                                        testcard.setisCheapy(true);
                                    }
                                }
                            }
                        }

                        if (testBidValue < 0.6f)
                        {
                            if (testBidValue <= 0.3f && CardTrumpChance > 0.5f)
                            {

                                if (CardTrumpChance > 0.5f && testcard.bOutlast)
                                {
                                    testBidValue += 0.3f + 0.5f;
                                }
                                else
                                {
                                    testBidValue += 0.3f;
                                }

                                // iNumNoTrickSpades is reassigned only after this loop, so this
                                // test reads the value held when the call starts.
                                if (iNumNoTrickSpades >= 2)
                                {
                                    testBidValue += 0.1f;
                                }

                                CardTrumpChance--;
                            }
                            else if (CardTrumpChance <= 0)
                            {
                                testBidValue = 0;
                            }
                        }
                    }

                    // finalize the card value, make sure its not above 1
                    if (testBidValue > 1)
                    {
                        testBidValue = 1;
                    }


                    // record some data
                    if (testBidValue > 0)
                    {
                        TrashSuitCount[suit] = -1;

                        // count the suits
                        BidsInSuit[suit] += 1;

                        totalNumOfBids++;
                    }
                    else if (testBidValue == 0 && TrashSuitCount[suit] >= 0)
                    {
                        TrashSuitCount[suit]++;
                    }

                    // Only non-trumps worth at least 0.6 count toward PossibleBids. Trumps that
                    // end at exactly zero are counted for the spade tally after the loop.
                    if (!isCardTrump && testBidValue >= 0.6f)
                    {
                        PossibleBids++;
                    }
                    else if (isCardTrump && testBidValue == 0.0f)
                    {
                        totalNumberOfNoneBidSpades++;
                    }

                    testcard.setPlayerBid(testBidValue);

                    fBid += testBidValue;

                    iRunCheck = testCardRank; // last card used for run check

                }
            }
        }


        // Spades held minus trumps graded zero. The result is kept in iNumNoTrickSpades for the
        // next estimate's weak-trump bonus.
        iNumNoTrickSpades = getMySuitCount(SPADES) - totalNumberOfNoneBidSpades;

        // Ensures the bid is at least the number of strong non-trumps plus the automatic tricks.
        // Example: fBid 2.4 with 2 strong non-trumps and 1 auto trick rises to 3.
        if (fBid < PossibleBids + iNumAutoTricks)
        {
            fBid = PossibleBids + iNumAutoTricks;
            Debug.Log("fBid = numNoneBidSpades + iNumAutoTricks;");
        }

        if (humanBid == false)
        {
            if(PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL && (int)PlayerProperties.TUTORIAL_STAGE < (int)Tutorial.TutorialStage.TUTORIAL_STAGE_MENACE_BAG)
            {
                float maxBidValue = 0;

                if(isLastPlayerToBid())
				{
                    maxBidValue = Dealer.MAXCARDS_INHAND - 2 - Game.CardGame.TOTAL_BID;
                }
                else if(isFirstPlayerToBid())
                {
                    maxBidValue = 5;
                }
                else
                {
                    maxBidValue = Dealer.MAXCARDS_INHAND - 4 - Game.CardGame.TOTAL_BID;
                }

                fBid = Math.Min(fBid, maxBidValue);
                fBid = Math.Max(fBid, 2);
            }

            AI_getSetBidValue(wouldPlayerBidBlindNil, (iWinningScore > fBid), fBid, totalNumOfBids);
        }
        
        return fBid;
    }
	
	/// <summary>
	/// Records the bid and adds it to the table's TOTAL_BID. Each call adds again, so this must run
	/// once per bid. The taunt comes first, and only in single player with fast bidding off and
	/// subtitles on. Nil, unknown and blind six bids get an exclamation and a bid of 0 gets an
	/// average-hand line. Otherwise bids of 3 or less are bad, 6 or more are good, and 4–5 are
	/// average. AI_speakBid is always called.
	/// </summary>
	private void AI_speakBidComment(int getBid)
	{
		iBid = getBid;

		Game.CardGame.TOTAL_BID += iBid;

		BidCommentsDone = false;

		PlayerTaunts.PlayerVoices.waitToFinishBidCommemts = true;
		if (PlayerProperties.SINGLE_PLAYER && !PlayerProperties.FASTBID && PlayerProperties.SUBTITLESON)
		{
			bool playBadHandCommentFlag = false;
			if (myBidType == MyBidTypes.BIDTYPE_NILL || 
				myBidType == MyBidTypes.BIDTYPE_UNKNOWN || 
				myBidType == MyBidTypes.BIDTYPE_BLIND_SIX) 
			{
				playBadHandCommentFlag = true;

				Game.CardGame.playAIComment(GuiPos, playerVoice, TauntType.TAUNTTYPE_BID_EXCLAMATION, false, FlagType.NO_FLAG); 
			}
			else if(iBid == 0)
			{
				playBadHandCommentFlag = true;
				Game.CardGame.playAIComment(GuiPos, playerVoice, TauntType.TAUNTTYPE_AVERAGEHAND, false, FlagType.NO_FLAG);
			}

			if (!playBadHandCommentFlag)
			{
				if(iBid <= 3)
				{
					Game.CardGame.playAIComment(GuiPos, playerVoice, TauntType.TAUNTTYPE_BADHAND, false, FlagType.NO_FLAG);
				}
				else if (iBid >= 6)
				{
					Game.CardGame.playAIComment(GuiPos, playerVoice, TauntType.TAUNTTYPE_GOODHAND, false, FlagType.FLAG_FROM_AI);
				}
				else
				{
					Game.CardGame.playAIComment(GuiPos, playerVoice, TauntType.TAUNTTYPE_AVERAGEHAND, false, FlagType.NO_FLAG);
				}
			}
		}

		Game.CardGame.AI_speakBid(iBid, GuiPos, playerVoice, myBidType);

	}

	

	/// <summary>
	/// Checks are made in priority order, and taking all wins over everything else. When every
	/// other player has made their bid, this player goes to no bags if it has made its own.
	/// Otherwise it goes to only-bid unless it is already in bag-out. A made bid with others still
	/// short also gives no bags unless the player is in bag-out.
	/// </summary>
	public void AI_AssignStrategy()
	{
		if (AI_shouldTakeAll())
		{
			setStrategy(Player.Strategy.STRATEGY_TAKE_ALL);		
		}
		else if(AI_hasAllOthersMadeBid())
		{
			if(hasMadeBid(true))
			{
				setStrategy(Player.Strategy.STRATEGY_NO_BAGS);
			}
			else if(myStrategy != Player.Strategy.STRATEGY_BAG_OUT)
			{
				setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
			}
		}
		else if (hasMadeBid(true) && myStrategy != Player.Strategy.STRATEGY_BAG_OUT)
		{
			setStrategy(Player.Strategy.STRATEGY_NO_BAGS);

		}
		else
		{
			// Once 3 or more bags have been taken this game, AI_ShouldPotentialyBagPlayers runs
			// first. myStrategy is read after that call, so a bag-out strategy present at that
			// point is kept.
			if(Game.CardGame.getBagsThisGame() >= 3)
			{
				AI_ShouldPotentialyBagPlayers();
			}

            if (myStrategy != Strategy.STRATEGY_BAG_OUT)
			{
                setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
			}
        }
	}

    /// <summary>
    /// Skill sets the level first: skill 0 or less gives level 0, and skill 1 gives level 1.
    /// Neither gets any bid-based handling. Skilled players in barley blind six first set the lead
    /// players and then take all. One-for-fifty and two-for-forty bids mark their only-bid tricks
    /// before going to only-bid. The remaining steps match AI_AssignStrategy.
    /// </summary>
    public void AI_AssignInitialStrategy()
    {
        if (attributeSkill <= 0)
        {
            setStrategy(Player.Strategy.STRATEGY_LEVEL_0);
        }
        else if (attributeSkill < 2)
        {
            setStrategy(Player.Strategy.STRATEGY_LEVEL_1);
        }
        else if (myStrategy == Strategy.STRATEGY_BARLEY_BLIND_SIX)
        {
            AI_shouldSetLeadPlayers();
            setStrategy(Player.Strategy.STRATEGY_TAKE_ALL);
        }
		else if(myBidType == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY && myStrategy != Player.Strategy.STRATEGY_BAG_OUT)
		{
			AI_assignOnlyBidTricks(true);
            setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
		}
		else if(myBidType == MyBidTypes.BIDTYPE_TWO_FOR_FORTY && myStrategy != Player.Strategy.STRATEGY_BAG_OUT)
		{
			AI_assignOnlyBidTricks(true);
            setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
		}
		else if (AI_shouldTakeAll())
        {
            setStrategy(Player.Strategy.STRATEGY_TAKE_ALL);
        }
        else if (hasMadeBid(true) && myStrategy != Player.Strategy.STRATEGY_BAG_OUT)
        {
            setStrategy(Player.Strategy.STRATEGY_NO_BAGS);
        }
        else
        {
            if(Game.CardGame.getBagsThisGame() >= 3)
            {
                AI_ShouldPotentialyBagPlayers();
            }

            if (myStrategy != Strategy.STRATEGY_BAG_OUT)
            {
                setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
            }
        }
    }

    /// <summary>
    /// Only players with skill 2 or more are reassigned, between no bags once their bid is made and
    /// only bid otherwise. Bag-out is not kept here. Lower-skill players keep their current
    /// strategy.
    /// </summary>
    public void AI_AssignNewStrategy()
    {
        if (attributeSkill >= 2)
        {
            if (hasMadeBid(true))
            {
                setStrategy(Player.Strategy.STRATEGY_NO_BAGS);
            }
            else
            {
                setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
            }
        }
    }

	/// <summary>
	/// Only the no-bags strategy has an effect. It zeroes the stored bid of every card not yet
	/// played, so the remaining cards are no longer counted as tricks to win. Any other strategy
	/// leaves the hand unchanged.
	/// </summary>
	private void AI_revaluateStrategyAfterTrick(Strategy strat)
	{
		foreach(PlayerCard cardToCheck in hand)
		{
			if(strat == Player.Strategy.STRATEGY_NO_BAGS)
			{
				if(cardToCheck.isPlayed() == false)
				{
					cardToCheck.setPlayerBid(0);
				}
			}
		}
	}
}
