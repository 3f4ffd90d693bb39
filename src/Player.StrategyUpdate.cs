/*
 * Re-plans a computer player's strategy and its bid-card marks as a trick-taking hand plays out.
 * AI_revaluateStrategyAfterAllPlay is the entry point. Depending on skill and the current
 * strategy, it calls the bid-chance check, the feed-tactic check and the set check, and any of
 * these may change the strategy through setStrategy. Each card in hand carries a player-bid mark
 * that the helpers move between unplayed cards: some mark the strongest trick-takers, others clear
 * the marks of the cards most able to avoid a trick, and several finish with checkTrashSuits once
 * marks have changed. The award-mod helpers score a card by comparing other players' score, plus
 * ten per bid trick, against the winning score.
 */
using UnityEngine;

public partial class Player : MonoBehaviour 
{
	/// <summary>
	/// Runs only for non-human players and branches on attributeSkill. At 4 or more, strategy is
	/// reworked only when AI_evaluateGetBidChance(true, 0) returns false, which happens only when
	/// fewer unplayed cards are bid-marked than getBidLeft(). At 2 or 3, it acts only once the bid
	/// is made, and below 2 nothing happens. The true path of the bid check may already have
	/// switched strategy itself.
	/// </summary>
	public void AI_revaluateStrategyAfterAllPlay()
	{
		if(!ishuman)
		{
			if(attributeSkill >= 4)
			{
                if (!AI_evaluateGetBidChance(true, 0))
				{
					Debug.Log("Getting new strategy perhaps.. AI_evaluateGetBidChance");
					// On the false path, AI_evaluateGetBidChance has not called setStrategy, so
					// myStrategy here is still the strategy from before the call.
					switch(myStrategy)
					{
					// Bag-out: each opponent still flagged for bagging is moved to the set list if
					// it could be set. Otherwise, if bagging it is no longer reachable, a fresh
					// strategy is picked, and this can happen once per such opponent in the same
					// loop.
					case Strategy.STRATEGY_BAG_OUT:
						foreach(Player gPlayer in tourneyOpponents)
						{
							if(AI_ShouldBagPlayer[gPlayer.getID()] == true)
							{
								if(AI_ShouldPotentialySetPlayer(gPlayer))
								{
									AI_ShouldBagPlayer[gPlayer.getID()] = false;
									AI_setShouldSetPlayer(gPlayer.ID, true);
								}
								else
								{
									if(!AI_ShouldPersueBagOut(gPlayer))
									{
										Debug.Log("Player Evaluating new strategy Strategy.AI_ShouldPersueBagOut "+name);
										AI_AssignNewStrategy();
									}
								}
							}
						}
						break;
					// No-bags: the feed tactic is tried first, and only if it does not apply are
					// opponents checked for setting, which may switch to take-all or crossfire.
					case Strategy.STRATEGY_NO_BAGS:
						if(!AI_revaluatePlayerTactics())
						{
							AI_ShouldPotentialySetPlayers();
						}
						break;
					// Only-bid falls back in three steps: the feed tactic, then set attempts, and
					// if neither applies the player moves to take-all and re-plans at once through
					// AI_revaluateStrategyAfterTrick.
					case Strategy.STRATEGY_ONLY_BID:
						if(!AI_revaluatePlayerTactics())
						{
							if(!AI_ShouldPotentialySetPlayers())
							{
								setStrategy(Strategy.STRATEGY_TAKE_ALL);
								Debug.Log("Player Evaluating new strategy Strategy.STRATEGY_TAKE_ALL "+name);
								AI_revaluateStrategyAfterTrick(Strategy.STRATEGY_TAKE_ALL);
							}
						}
						break;
					// Take-all and crossfire share this branch. When no opponent can be set, a new
					// strategy is picked if the own bid is already made, or if the current
					// strategy is crossfire; take-all with an unmade bid is kept.
					case Strategy.STRATEGY_TAKE_ALL:
					case Strategy.STRATEGY_CROSSFIRE:
						if(!AI_ShouldPotentialySetPlayers())
						{
							Debug.Log("!AI_ShouldPotentialySetPlayers Find new Strat "+name);
							if(hasMadeBid(true))
							{
								AI_AssignNewStrategy();
							}
							else
							{
								if(myStrategy == Strategy.STRATEGY_CROSSFIRE)
								{
									AI_AssignNewStrategy();
								}
							}
						}
						break;
					default:
						break;
					}
				}
			}
			else
			{
				// Skill 2 or 3: once the bid is made, take-all is re-planned from scratch with
				// AI_AssignStrategy, while only-bid is changed to no-bags and re-planned for that
				// strategy.
				if(attributeSkill >= 2)
				{
					if(hasMadeBid(true))
					{
						if(myStrategy == Strategy.STRATEGY_TAKE_ALL)
						{
							AI_AssignStrategy();
						}
						else if(myStrategy == Strategy.STRATEGY_ONLY_BID)
						{
							setStrategy(Strategy.STRATEGY_NO_BAGS);
							Debug.Log("Player Evaluating new strategy Strategy.STRATEGY_NO_BAGS "+name);
							AI_revaluateStrategyAfterTrick(Strategy.STRATEGY_NO_BAGS);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Returns false only when skill is at least 2, the bid is nonzero and not yet made, enough
    /// cards remain to reach it, and fewer unplayed cards are bid-marked than getBidLeft(); every
    /// other path returns true. With changeStrat set, it may switch to take-all when the estimated
    /// shortfall stays above one, or to no-bags when too few cards remain. Otherwise it may clear
    /// surplus bid marks late in the hand. bidCards is the starting count that the hand scan adds
    /// to.
    /// </summary>
    private bool AI_evaluateGetBidChance(bool changeStrat, int bidCards)
    {
        if (hasMadeBid(true))
            return true;

        // A zero bid returns true before any hand scan or strategy change.
        if (getBid() == 0)
            return true;

        if (attributeSkill < 2)
            return false;

        if (!hasMadeBid(true))
        {
            // bidLeft starts as the tricks still needed, e.g. bid 5 with 2 taken gives 3.
            // feedPlayer is true when fewer cards remain to play than that, e.g. 2 cards left
            // against 3 needed.
            int bidLeft = iBid - iTrickCount;
            bool feedPlayer = Game.CardGame.getCardsLeftToPlay() < bidLeft;
            if (!feedPlayer)
            {
                foreach (PlayerCard PC in hand)
                {
                    if (!PC.IsPlayed)
                    {
                        // Each unplayed card with a positive take-trick value lowers the shortfall
                        // by one, while bid-marked cards are counted separately for the check
                        // below; one card can count toward both.
                        if (AI_getTakeTrickValue(PC) > 0)
                        {
                            bidLeft--;
                        }
                        if (PC.isBid())
                        {
                            bidCards++;
                        }
                    }
                }
                if (bidCards < getBidLeft())
                {
                    Debug.Log(name + " does not think they can spare extra trick. bidCards: " + bidCards + " getBidLeft()" + getBidLeft() + " bidLeft: " + bidLeft);
                    return false;
                }

                // When the table's total bid leaves more than 2 of MAXCARDS_INHAND tricks
                // unclaimed, those spare tricks also come off the shortfall. For example, with 13
                // in hand and a total bid of 9, 4 are spare, so a shortfall of 5 drops to 1.
                if ((int)Dealer.MAXCARDS_INHAND - Game.CardGame.TOTAL_BID > 2)
                {
                    bidLeft -= (int)Dealer.MAXCARDS_INHAND - Game.CardGame.TOTAL_BID;
                }

                // A shortfall above one moves the player to take-all and returns at once. If
                // changeStrat is false, or the strategy is already take-all, control falls through
                // to the final return true.
                if (bidLeft > 1)
                {
                    if (changeStrat && myStrategy != Strategy.STRATEGY_TAKE_ALL)
                    {
                        setStrategy(Strategy.STRATEGY_TAKE_ALL);
                        Debug.Log("AI_evaluateGetBidChance set to Strategy.STRATEGY_TAKE_ALL");
                        return true;
                    }
                }
                else if (Game.CardGame.getCardsLeftToPlay() < 12 && GetNumBidCardsNotPlayed() > (iBid - iTrickCount + 1))
                {
                    // With fewer than 12 cards left to play, bid marks beyond the tricks still
                    // needed plus one are surplus. For example, 5 marked cards with bid 4 and 1
                    // trick taken gives 5 - (4 - 1 + 1) = 1 mark to clear.
                    int removeBidCount = GetNumBidCardsNotPlayed() - (iBid - iTrickCount + 1);
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<AI_evaluateGetBidChance Attempting lose " + removeBidCount + " tricks ");

                    // Each pass picks the unplayed bid card with the highest
                    // AI_shouldRemoveBidValue above a floor of minus twice MAXCARDS_INHAND and
                    // sets its player bid to 0. A pass that finds no card changes nothing.
                    for (int l = 0; l < removeBidCount; l++)
                    {
                        int value;
                        int iLowValue = (int)Dealer.MAXCARDS_INHAND * 2 * -1;
                        PlayerCard loseCard = null;
                        foreach (PlayerCard PC in hand)
                        {
                            if (!PC.isPlayed() && PC.isBid())
                            {
                                value = AI_shouldRemoveBidValue(PC);
                                if (value > iLowValue)
                                {
                                    iLowValue = value;
                                    loseCard = PC;
                                }
                            }
                        }
                        if (loseCard != null)
                        {
                            loseCard.setPlayerBid(0);
                            Debug.Log("AI_evaluateGetBidChance Trick was erased fPlayerBid for: " + loseCard.getCardRankName());
                        }
                    }
                }
            }
            else
            {
                // Too few cards remain to reach the bid, so with changeStrat set the player drops
                // to no-bags and returns true.
                if (changeStrat && myStrategy != Strategy.STRATEGY_NO_BAGS)
                {
                    setStrategy(Strategy.STRATEGY_NO_BAGS);
                    Debug.Log("AI_evaluateGetBidChance set to Strategy.STRATEGY_NO_BAGS because impossibleBid");
                    return true;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Counts unplayed cards in hand whose isBid is true; the surplus calculation above compares
    /// this count with the tricks still needed.
    /// </summary>
    private int GetNumBidCardsNotPlayed()
    {
        int numLeft = 0;
        for (int i = 0; i < hand.Length; i++)
        {
            if (hand[i].isPlayed() == false && hand[i].isBid())
            {
                numLeft++;
            }
        }
        return numLeft;
    }

	/// <summary>
	/// Checks the first two entries of tourneyOpponents in order, so the list must hold at least
	/// two players. The first one flagged for feeding that has made its bid, as seen through
	/// allowedCheats, loses its feed flag; the player then switches to take-all and true is
	/// returned.
	/// </summary>
	private bool AI_revaluatePlayerTactics()
	{
        if (AI_ShouldFeedPlayer[tourneyOpponents[0].ID] && tourneyOpponents[0].hasMadeBid(allowedCheats))
        {
            AI_ShouldFeedPlayer[tourneyOpponents[0].ID] = false;
            setStrategy(Strategy.STRATEGY_TAKE_ALL);
            return true;
        }
        if (AI_ShouldFeedPlayer[tourneyOpponents[1].ID] && tourneyOpponents[1].hasMadeBid(allowedCheats))
        {
            AI_ShouldFeedPlayer[tourneyOpponents[1].ID] = false;
            setStrategy(Strategy.STRATEGY_TAKE_ALL);
            return true;
        }
		return false;
	}
	
	
	/// <summary>
	/// Re-flags every opponent as set or not set from AI_ShouldPotentialySetPlayer, and remembers
	/// up to two that qualify along with their previous set flag. Two targets mean take-all and one
	/// means crossfire. A taunt plays only when the strategy actually changes and the target was
	/// not already flagged. Returns false with the strategy untouched when the bid is below 1 or
	/// nobody qualifies.
	/// </summary>
	private bool AI_ShouldPotentialySetPlayers()
	{
		if(iBid < 1)
			return false;
		int Pid = -1;
		int Pid1 = -1;
		bool fgt = false;
		bool fgt2 = false;
        // Kept so the taunt logic can tell a fresh switch from a repeated one after setStrategy
        // has run.
        Strategy origstrategy = myStrategy;

		foreach(Player gPlayer in tourneyOpponents)
		{
            if (AI_ShouldPotentialySetPlayer(gPlayer))
            {
                Debug.Log(this.myName + " AI_ShouldPotentialySetPlayer: " + gPlayer.GetCutthroatName());
                if (Pid == -1)
                {
                    // fgt and fgt2 hold each target's set flag from before this call overwrites
                    // it, so repeated calls for the same target stay silent.
                    fgt = AI_ShouldSetPlayer[gPlayer.getID()];
                    Pid = gPlayer.getID();
                }
                else if (Pid1 == -1)
                {
                    fgt2 = AI_ShouldSetPlayer[gPlayer.getID()];
                    Pid1 = gPlayer.getID();
                }
                AI_setShouldSetPlayer(gPlayer.ID, true);
            }
            else
            {
                AI_setShouldSetPlayer(gPlayer.ID, false);
            }
		}

		if(Pid != -1 && Pid1 != -1) //BOTH
		{
			setStrategy(Strategy.STRATEGY_TAKE_ALL);
            if(origstrategy != Strategy.STRATEGY_TAKE_ALL)
			{
                if (!fgt && !fgt2)
                {
                    Debug.Log("Taunt from: AI_ShouldPotentialySetPlayers0: " + this.name);
                    Game.CardGame.playAIComment(this.GuiPos, this.playerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, PlayerTaunts.FlagType.NO_FLAG, true, Dealer.dealer.gamePlayers[Pid].GuiPos, Dealer.dealer.gamePlayers[Pid1].GuiPos, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
                }
			}
			return true;
		}
		else if(Pid != -1)
		{
			setStrategy(Strategy.STRATEGY_CROSSFIRE);
			if(origstrategy != Strategy.STRATEGY_CROSSFIRE)
			{
                // With a human target whose other opponent is not also in crossfire, the taunt
                // goes through playAITauntRespond; otherwise a plain AI comment plays.
                if (Dealer.dealer.gamePlayers[Pid].IsHuman && getOtherOpponent(Pid).getStrategy() != Strategy.STRATEGY_CROSSFIRE)
                {
                    if (!fgt)
                    {
                        Debug.Log("Taunt from: AI_ShouldPotentialySetPlayers playAITauntRespond0: " + this.name);
                        Game.CardGame.playAITauntRespond(PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, this.GuiPos, this.playerVoice, true, false, Dealer.dealer.gamePlayers[Pid].GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
                    }
                }
                else
                {
                    if (!fgt)
                    {
                        Debug.Log("Taunt from: AI_ShouldPotentialySetPlayers2: " + this.name);
                        Game.CardGame.playAIComment(this.GuiPos, this.playerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, PlayerTaunts.FlagType.NO_FLAG, false, Dealer.dealer.gamePlayers[Pid].GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
                    }
                }
			}
			return true;
		}
		else if(Pid1 != -1)
		{
			setStrategy(Strategy.STRATEGY_CROSSFIRE);
            if (origstrategy != Strategy.STRATEGY_CROSSFIRE)
			{
                if (Dealer.dealer.gamePlayers[Pid1].IsHuman && getOtherOpponent(Pid1).getStrategy() != Strategy.STRATEGY_CROSSFIRE)
                {
                    if (!fgt2)
                    {
                        Debug.Log("Taunt from: AI_ShouldPotentialySetPlayers playAITauntRespond1: " + this.name);
                        Game.CardGame.playAITauntRespond(PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, this.GuiPos, this.playerVoice, true, false, Dealer.dealer.gamePlayers[Pid1].GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
                    }
                }
                else
                {
                    if (!fgt2)
                    {
                        Debug.Log("Taunt from: AI_ShouldPotentialySetPlayers4: " + this.name);
                        Game.CardGame.playAIComment(this.GuiPos, this.playerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, PlayerTaunts.FlagType.NO_FLAG, false, Dealer.dealer.gamePlayers[Pid1].GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
                    }
                }
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Bagging is pursued only when MAX_BAGS is 10 or less and the bags still needed, plus
	/// iNumAutoTricks, fit in the cards left to play. For example, MAX_BAGS 10 with 7 bags held and
	/// 2 auto tricks needs at least 5 cards left. An opponent already at or above MAX_BAGS gives
	/// false.
	/// </summary>
	private bool AI_ShouldPersueBagOut(Player player)
	{
		if((int)Dealer.MAX_BAGS > 10)
			return false;
		
		int iBag = (int)Dealer.MAX_BAGS - player.getBags();
		if(iBag > 0)
		{
			iBag += iNumAutoTricks;
			if(Game.CardGame.getCardsLeftToPlay() >= iBag)
				return true;
		}
		return false;
	}
	
    /// <summary>
    /// Called after a trick with this player's card and the winning card, and only non-human
    /// players with skill 2 or more act. Once the bid is made, only-bid re-trims its marks when the
    /// tricks left equal the auto tricks. Otherwise, a lost bid card passes its bid value to the
    /// strongest unmarked card. Under only-bid, a trick won by an unmarked card clears one mark,
    /// and a won catch-award card can move its award bid to another card. checkTrashSuits runs when
    /// a mark moved or the played card was bid.
    /// </summary>
    public virtual void AI_GetCardsForNewHigherBids(PlayerCard myCard, PlayerCard winningCard, bool spadeWasPlayed)
	{
        Debug.Log(this.name + " is AI_GetCardsForNewHigherBids");
		if(ishuman)
			return;
		
		if(attributeSkill < 2)
			return;
		
		if(hasMadeBid(true))
		{
            if (myStrategy == Strategy.STRATEGY_ONLY_BID && getBidLeft() == iNumAutoTricks)
            {
                AI_assignOnlyBidTricks(false);
            }
			return;
		}
		
		if(spadeWasPlayed)
		{
			// A spade in the trick makes setupAutoTricks run again before any marks are
			// reconsidered.
			setupAutoTricks();
		}
		
		// AI_SkipTimes for the played suit counts down, stopping at zero, whenever this player's
		// card matched the winning card's suit.
		if(myCard.getSuit() == winningCard.getSuit() && AI_SkipTimes[myCard.getSuit()] > 0)
		{
			AI_SkipTimes[myCard.getSuit()]--;
		}
		bool change = false;
		if(myCard != winningCard && myCard.IsBid && !hasMadeBid(true))
		{
            //Try to replace trick taken
            Debug.Log("Attempting to get new trick");
            int value;
			// The floor of -MAXCARDS_INHAND - 1 lets any value from -MAXCARDS_INHAND upward be
			// chosen; with strict greater-than, ties keep the first card found.
			int iHighValue = -(int)Dealer.MAXCARDS_INHAND - 1;
			float playerValue = myCard.getPlayerBidValue();
			PlayerCard newCard = null;
			foreach(PlayerCard PC in hand)
			{
				if(!PC.isPlayed() && !PC.IsBid)
				{
					value = AI_getTakeTrickValue(PC);
					Debug.Log("AI Evalute Card: "+PC.name+" Value: "+value);
                    if (value > iHighValue)
					{
						iHighValue = value;
                        newCard = PC;
                        change = true;
					}
				}
			}
            if (newCard != null)
            {
                // The replacement receives the played card's player bid value, and the played
                // card's own mark is left as it is.
                newCard.setPlayerBid(playerValue);
                Debug.Log("AI_GetCardsForNewHigherBids New Trick was Set: " + newCard.getCardRankName());
            }
		}
		else if(myCard == winningCard && !myCard.IsBid && myStrategy == Strategy.STRATEGY_ONLY_BID && !hasMadeBid(true))
		{
            Debug.Log("Attempting lose one trick");
            int value;
            int iLowValue = -(int)Dealer.MAXCARDS_INHAND - 1;
			PlayerCard loseCard = null;
			foreach(PlayerCard PC in hand)
			{
                if (!PC.isPlayed() && PC.isBid())
				{
                    // Picks the unplayed bid card with the highest AI_getAvoidTrickChance and
                    // clears its mark.
                    value = AI_getAvoidTrickChance(PC);
					if(value > iLowValue)
					{
						iLowValue = value;
						loseCard = PC;
                        change = true;
					}
				}
			}
            if (loseCard != null)
            {
                loseCard.setPlayerBid(0);
                Debug.Log("Trick was erased fPlayerBid for: " + loseCard.getCardRankName());
            }
		}
		
		// Runs when this player's winning card carried a catch award under only-bid and
		// hasCatchAward reports that the player now holds an award.
		if(myCard == winningCard && myCard.hasCatchAward() && myStrategy == Strategy.STRATEGY_ONLY_BID && hasCatchAward())
		{
			PlayerCard oldCard = null;
            //This checks to see if myCard is an award card.. If so I had the bid on the card and don't need to bother with
            //it.. This code checks if there is some other bid card that now has the award
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && PC.isBid() && PC.hasCatchAward())
                {
                    oldCard = PC;
                    break;
                }
            }
            PlayerCard newCard = null;
            //If we made it here that means that myCard was the card that made this card have the award
            if (oldCard != null)
            {
                //Find the best card to make the award card
                Debug.Log("Attempting change catch award trick");
                int value;
                // A candidate must be unplayed, award-free and unmarked, and its take-trick chance
                // must reach at least the played card's. Because the test is >=, a later card of
                // equal chance replaces an earlier one.
                int iHighValue = myCard.getTakeTrickChance();
                foreach (PlayerCard PC in hand)
                {
                    if (!PC.isPlayed() && !PC.hasCatchAward() && !PC.isBid())
                    {
                        value = PC.getTakeTrickChance();
                        if (value >= iHighValue)
                        {
                            iHighValue = value;
                            newCard = PC;
                            change = true;
                        }
                    }
                }
            }
            // Clears the mark on the first award bid card found and gives the played card's bid
            // value to the chosen card. Nothing moves when no candidate qualified.
            if (newCard != null)
            {
                if (oldCard != null)
                {
                    oldCard.setPlayerBid(0);
                    Debug.Log("Trick was erased fPlayerBid for: " + newCard.getCardRankName());
                }
                newCard.setPlayerBid(myCard.getPlayerBidValue());
                Debug.Log("New Trick added to replace an award trick: " + newCard.getCardRankName());
			}
		}
		
        // With one trick left to bid under only-bid, marks are trimmed to the single best card;
        // the trash check waits for the test below.
        if (myStrategy == Strategy.STRATEGY_ONLY_BID && getBidLeft() == 1)
        {
            AI_assignOnlyBidTricks(false);
        }

        if(change || myCard.IsBid)
        {
            checkTrashSuits();
        }
	}

	/// <summary>
	/// Clears loseBids marks, one per pass, each time from the unplayed bid card with the highest
	/// AI_getAvoidTrickChance. Counts outside 0 to 6 are logged as errors but still used, and a
	/// negative count runs no passes. checkTrashSuits runs only when at least one card was chosen.
	/// </summary>
	private void AI_LoseCardsForNewBid(int loseBids)
	{
		if( loseBids < 0 || loseBids > 6)
			Debug.LogError("loseBids < 0 || loseBids > 6");

        Debug.Log("AI_LoseCardsForNewBid:  loseBids: " + loseBids);
		int value;
		int iLowValue = -(int)Dealer.MAXCARDS_INHAND-1;
        bool change = false;
		PlayerCard loseCard = null;
        for (int l = 0; l < loseBids; l++)
        {
            // Reset each pass so the search starts fresh after the previous pick.
            iLowValue = -(int)Dealer.MAXCARDS_INHAND - 1;
            loseCard = null;
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && PC.isBid())
                {
                    value = AI_getAvoidTrickChance(PC);
                    if (value > iLowValue)
                    {
                        iLowValue = value;
                        loseCard = PC;
                        change = true;
                    }
                }
            }
            if (loseCard != null)
            {
                loseCard.setPlayerBid(0);
                Debug.Log("Trick was erased fPlayerBid for: " + loseCard.getCardRankName());
            }
        }

        if (change)
        {
            checkTrashSuits();
        }
	}

    //This function does NOT unset the bids!  Use with caution
	public void AI_GetCardsForNewHigherBids(int newBid)
	{
		// Marks newBid more cards: each pass takes the unplayed card without a player bid that has
		// the highest AI_getTakeTrickValue and gives it its own getBidValue. An error is logged
		// when the last pass found nothing, which includes a newBid of 0 since the loop then never
		// runs. checkTrashSuits always runs at the end.
		int value;
		int iHighValue = -(int)Dealer.MAXCARDS_INHAND-1;
		PlayerCard NewBidCard = null;
        for (int l = 0; l < newBid; l++)
        {
            iHighValue = -(int)Dealer.MAXCARDS_INHAND - 1;
            NewBidCard = null;
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && !PC.isPlayerBid())
                {
                    value = AI_getTakeTrickValue(PC);
                    if (value > iHighValue)
                    {
                        iHighValue = value;
                        NewBidCard = PC;
                    }
                }
            }
            if (NewBidCard != null)
            {
                NewBidCard.setPlayerBid(NewBidCard.getBidValue());
            }
        }

		if(NewBidCard == null)
			Debug.LogError("NewBidCard == null");
		checkTrashSuits();
	}
	


	
	/// <summary>
	/// Trims the bid marks to the unplayed bid card with the highest AI_getTakeTrickValue. For the
	/// two-for-forty bid type it keeps a second card as well: the other bid card with the highest
	/// getNotTakeTrickValue. Every other unplayed bid mark is set to 0, and when no unplayed card
	/// is marked nothing changes.
	/// </summary>
	protected void AI_assignOnlyBidTricks(bool checkTrash = true)
	{
        Debug.Log(name + " is AI_assignOnlyBidTricks checkTrash: " + checkTrash);
		
		// Starting at -10000 lets the first candidate win unless its value is lower still.
		int iHighValue = -10000;
		int iSecondValue = -10000;
		
		PlayerCard bestPC = null;
		PlayerCard bestPC2 = null;
		
		int value = 0;
		foreach(PlayerCard PC in hand)
		{
			if(!PC.isPlayed() && PC.IsBid)
			{
				value = AI_getTakeTrickValue(PC);
				if(value > iHighValue)
				{
				    iHighValue = value;
				    bestPC = PC;
				}
			}
		}

        if (myBidType == MyBidTypes.BIDTYPE_TWO_FOR_FORTY)
        {
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && PC.IsBid)
                {
                    value = PC.getNotTakeTrickValue();
                    if (bestPC != PC && value > iSecondValue)
                    {
                        iSecondValue = PC.getNotTakeTrickValue();
                        bestPC2 = PC;
                    }
                }
            }
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && PC.IsBid && bestPC != PC && bestPC2 != PC)
                {
                    PC.setPlayerBid(0);
                }
            }
        }
        else
        {
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && PC.IsBid && bestPC != PC)
                {
                    PC.setPlayerBid(0);
                }
            }
        }

        if(checkTrash)
		    checkTrashSuits();
	}
	
	/// <summary>
	/// Marks extraBids more cards through setNewTricks, which raises cardsWithBid by reference. One
	/// further card is marked, and extraBids raised by one, when the table's bids with this
	/// player's leave more than 3 tricks unclaimed and at least 2 marked cards exceed the bid. For
	/// example, 13 cards, total 6, myBid 3 and extraBids 1 leave 3, so no extra mark is added.
	/// </summary>
	private void AI_convertExtraBagsToBid(ref int extraBids, int myBid, int cardsWithBid)
	{
		Debug.Log("Before extraBids: "+extraBids+" cardsWithBid: "+cardsWithBid);
        setNewTricks(extraBids, myBid, ref cardsWithBid);
		Debug.Log("After extraBids: "+extraBids+" cardsWithBid: "+cardsWithBid);
		
		if((int)Dealer.MAXCARDS_INHAND - (Game.CardGame.TOTAL_BID + myBid + extraBids) > 3 && cardsWithBid - (myBid + extraBids) > 1)
		{
			setNewTricks(1, myBid + extraBids, ref cardsWithBid);
			extraBids += 1;
		}
		checkTrashSuits();
	}

    /// <summary>
    /// Each pass marks the unplayed, unmarked card with the highest getTakeTrickChance and adds one
    /// to cardsWithBid. A queen in a suit of two or fewer cards scores 0 here. The best value and
    /// card are reset after each successful pick.
    /// </summary>
    private void setNewTricks(int extraBids, int myBid, ref int cardsWithBid)
    {
        int value;
        int iHighValue = -(int)Dealer.MAXCARDS_INHAND - 1;
        PlayerCard NewBidCard = null;
        for (int l = 0; l < extraBids; l++)
        {
            foreach (PlayerCard PC in hand)
            {
                if (!PC.isPlayed() && !PC.isPlayerBid())
                {
                    value = PC.getTakeTrickChance();
                    if (PC.isKing())
                    {
                        //We always want King's length
                    }
                    else if (PC.isQueen())
                    {
                        //But earning a queens length is chancy
                        if (getMySuitCount(PC.getSuit()) <= 2)
                            value = 0;
                    }
                    if (value > iHighValue)
                    {
                        iHighValue = value;
                        NewBidCard = PC;
                    }
                }
            }
            if (NewBidCard != null)
            {
                NewBidCard.setPlayerBid(NewBidCard.getBidValue());
                Debug.Log("New Trick was Set: " + NewBidCard.getCardRankName());
                iHighValue = -(int)Dealer.MAXCARDS_INHAND - 1;
                NewBidCard = null;
                cardsWithBid += 1;
            }
        }
    }

	/// <summary>
	/// Returns a play adjustment tied to catch awards. It gives 0 for low skill or a card without
	/// an award, plus or minus MAXCARDS_INHAND to favour or avoid the play, and twice
	/// MAXCARDS_INHAND when this player is last to play, the card is not powerful and the player
	/// holds an award. Near-win checks through AI_CheckWinByAward come first, then rules by seat:
	/// lead, last or middle.
	/// </summary>
	private int AI_getPlayAwardMod(PlayerCard card, bool handCatchAward, bool isPowerful, bool forceTake)
	{
		
		if(attributeSkill < 2)
			return 0;
		
		if(handCatchAward == false)
		{
			if(card.hasCatchAward() == false)
				return 0;
		}
		else
		{
			if(card.hasCatchAward() == false)
				return 0;
		}
		
		// A card that is not forced and not bid-marked is ignored when the bid is 2 or less, the
		// strategy's numeric value is below 7 and no bids sit in its suit.
		if(forceTake == false && card.isBid() == false && getBid() <= 2 && (int)myStrategy < 7 && BidsInSuit[card.getSuit()] == 0)
			return 0;
		
		if(!isLeadPlayer())
		{
			PlayerCard firstCard = Game.CardGame.getLeadCard();
			Player firstPlayer = Dealer.dealer.gamePlayers[firstCard.getOwnerID()];
			
			// A non-leading player first checks whether the lead card's owner, or for a middle
			// seat the other player, could reach the winning score; a non-zero result decides.
			int awardMod = AI_CheckWinByAward(firstPlayer, firstCard);
			
			if(isLastPlayer())
			{
				if(awardMod != 0)
				{
					return awardMod;
				}
			}
			else if(isMidPlayer())
			{
				Player nextPlayer = getOtherPlayer(firstPlayer);

				awardMod = AI_CheckWinByAward(nextPlayer, firstCard);
				if(awardMod != 0)
				{
					return awardMod;
				}
			}
		}
		
		// Leading: a card that would lose the award, or is not the suit's high card, scores
		// -MAXCARDS_INHAND; the suit's high card scores +MAXCARDS_INHAND.
		if(isLeadPlayer()) //First player to play their card
		{
			if(willLoseAward(card, false))
				return -(int)Dealer.MAXCARDS_INHAND;
			
			if(!card.isHighCardOfSuit())
				return -(int)Dealer.MAXCARDS_INHAND;

			if(card.isHighCardOfSuit())
				return (int)Dealer.MAXCARDS_INHAND;
			
		}
		else if(isLastPlayer()) //Last player in turn order
		{
			// Last seat: the current winning card's owner is the player checked for a near win and
			// for feeding.
			PlayerCard winningCard = Game.CardGame.getHighCardPlayed();
			Player lastPlayer = Dealer.dealer.gamePlayers[winningCard.getOwnerID()];
			
			if(isPowerful && !hasCatchAward())
				return (int)Dealer.MAXCARDS_INHAND;
			
			int awardMod = AI_CheckWinByAward(lastPlayer, winningCard);
			if(awardMod != 0)
			{
				return awardMod;
			}
			
			if (AI_ShouldFeedPlayer[lastPlayer.ID] && !lastPlayer.hasCatchAward())
				return (int)Dealer.MAXCARDS_INHAND;
			
			if(!isPowerful && hasCatchAward())
				return (int)Dealer.MAXCARDS_INHAND*2;
			
			if(willLoseAward(card, getHandCatchAward() != 0))
				return -(int)Dealer.MAXCARDS_INHAND;
			
			if(!hasCatchAward())
				return -(int)Dealer.MAXCARDS_INHAND;
		}
		else //In-between First and Last player in turn order
		{
			// Middle seat: if the last player could still take the trick, the play is avoided
			// outright.
			if( AI_checkIfLastPlayerCouldTakeTrick(card.getSuit(), card.isHighCardOfSuit()))
				return -(int)Dealer.MAXCARDS_INHAND;
		
			PlayerCard highCard = Game.CardGame.getLeadCard();
			Player firstPlayer = null;
			Player nextPlayer = null;
			
			PlayerCard nextCard = null;
			if(highCard != null)
			{
				firstPlayer = Dealer.dealer.gamePlayers[highCard.getOwnerID()];
			}
			if(firstPlayer != null)
			{
				nextPlayer = getOtherPlayer(firstPlayer);
				// Scores are current score plus ten per bid trick, e.g. 200 with bid 4 gives 240.
				// When the lead player trails the other player or is being fed, the card is
				// favoured unless isHighCardCheckMine holds for the lead card and the lead player
				// has no award.
				int firstscore = firstPlayer.getPlayerScore() + (firstPlayer.getBid()*10);
				int nextScore = nextPlayer.getPlayerScore() + (nextPlayer.getBid()*10);
				
				int awardMod = AI_CheckWinByAward(firstPlayer, highCard);
				if(awardMod != 0)
				{
					return awardMod;
				}
                if(firstscore < nextScore || AI_ShouldFeedPlayer[firstPlayer.ID]) //Give feed to mid player
				{
					if(isHighCardCheckMine(highCard) && !firstPlayer.hasCatchAward())
					{
						return -(int)Dealer.MAXCARDS_INHAND;
					}
					else
					{
						return (int)Dealer.MAXCARDS_INHAND;
					}
				}
				else if(nextCard != null)
				{
					if(isHighCardCheckMine(nextCard) && !nextPlayer.hasCatchAward())
					{
						return -(int)Dealer.MAXCARDS_INHAND;
					}
					else
					{
						return (int)Dealer.MAXCARDS_INHAND;
					}
				}
				else
				{
					return -(int)Dealer.MAXCARDS_INHAND;
				}
			}
		}
		return 0;
	}

    /// <summary>
    /// Only acts near the end: with a hand limit set and more than 2 hands left it returns 0.
    /// Otherwise, if checkPlayer's score plus ten per bid trick, plus this card's award or the
    /// player's own award, reaches the winning score, it returns +MAXCARDS_INHAND when that player
    /// is fed and -MAXCARDS_INHAND when not. For example, 450 plus bid 4 gives 490, and an award of
    /// 10 reaches a winning score of 500.
    /// </summary>
    private int AI_CheckWinByAward(Player checkPlayer, PlayerCard checkCard)
    {
        int mod = 0;
        if (Dealer.WINNING_HANDS > 0)
        {
            int iHandsLeft = (int)Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            if (iHandsLeft > 2)
            {
                return mod;
            }
        }
        int iWinningScore = Game.CardGame.GetWinningScore();
        int checkScores = checkPlayer.getPlayerScore() + (checkPlayer.getBid() * 10);
        if (checkScores + checkCard.CatchAward >= iWinningScore)
        {
            if (AI_ShouldFeedPlayer[checkPlayer.ID])
            {
                mod = (int)Dealer.MAXCARDS_INHAND;
            }
            else
            {
                mod = -(int)Dealer.MAXCARDS_INHAND;
            }
        }
        else if (checkScores + checkPlayer.CatchAward >= iWinningScore)
        {
            if (AI_ShouldFeedPlayer[checkPlayer.ID])
            {
                mod = (int)Dealer.MAXCARDS_INHAND;
            }
            else
            {
                mod = -(int)Dealer.MAXCARDS_INHAND;
            }
        }
        return mod;
    }
	
	/// <summary>
	/// Simpler award adjustment without the skill, force and near-win checks: it returns 0 unless
	/// the card has an award and the bid is above 2. When last to play, it finds a player who is
	/// neither this one nor the winner, and avoids the play only if the winner trails that player
	/// or is fed and has no award; otherwise it favours the play. Earlier seats compare the lead
	/// player with the other player and use that player's played card when present.
	/// </summary>
	private int AI_getPlayAwardMod(PlayerCard card, bool handCatchAward)
	{
		if(handCatchAward == false)
		{
			if(card.hasCatchAward() == false)
			{
				return 0;
			}
		}
		else
		{
			if(card.hasCatchAward() == false)
			{
				return 0;
			}
		}
		
		if(getBid() <= 2)
		{
			return 0;
		}
		
		if(isLastPlayer())
		{
			PlayerCard winningCard = Game.CardGame.getHighCardPlayed();
			Player lastPlayer = Dealer.dealer.gamePlayers[winningCard.getOwnerID()];
			Player nextPlayer = null;
			// Takes the first game player that is neither this player nor the winning card's
			// owner.
			foreach(Player plyr in Dealer.dealer.gamePlayers)
			{
				if( plyr.getID() != this.ID && plyr.getID() != winningCard.getOwnerID()   )
				{
					nextPlayer = plyr;
					break;
				}
			}
			
			int lastscore = lastPlayer.getPlayerScore() + (lastPlayer.getBid()*10);
			int nextScore = nextPlayer.getPlayerScore() + (nextPlayer.getBid()*10);

			if(lastscore < nextScore || AI_ShouldFeedPlayer[lastPlayer.ID])
			{
				if(lastPlayer.hasCatchAward() == false)
				{
					return -(int)Dealer.MAXCARDS_INHAND;
				}
			}
			return (int)Dealer.MAXCARDS_INHAND;
		}
		
		PlayerCard firstCard = Game.CardGame.getLeadCard();
		Player firstPlayer = null;
		Player nextPlayer1 = null;
		
		PlayerCard nextCard = null;
		if(firstCard != null)
		{
			firstPlayer = Dealer.dealer.gamePlayers[firstCard.getOwnerID()];
		}
		if(firstPlayer != null)
		{
			foreach(Player plyr in Dealer.dealer.gamePlayers)
			{
				if( plyr.getID() != this.ID && plyr.getID() != firstCard.getOwnerID()   )
				{
					nextPlayer1 = plyr;
					nextCard = nextPlayer1.getCardPlayed();
					break;
				}
			}
			int firstscore = firstPlayer.getPlayerScore() + (firstPlayer.getBid()*10);
			int nextScore = nextPlayer1.getPlayerScore() + (nextPlayer1.getBid()*10);
            if (firstscore < nextScore || AI_ShouldFeedPlayer[firstPlayer.ID]) //Give feed to mid player
			{
				if(isHighCardCheckMine(firstCard) && !firstPlayer.hasCatchAward())
				{
					return -(int)Dealer.MAXCARDS_INHAND;
				}
				else
				{
					return (int)Dealer.MAXCARDS_INHAND;
				}
			}
			else if(nextCard != null)
			{
				if(isHighCardCheckMine(nextCard) && !nextPlayer1.hasCatchAward())
				{
					return -(int)Dealer.MAXCARDS_INHAND;
				}
				else
				{
					return (int)Dealer.MAXCARDS_INHAND;
				}
			}
		}
		return 0;
	}
	
	
	/// <summary>
	/// Before the bid is made, a card is held back when it carries a positive catch award or a
	/// negative looseBagAward while this player holds neither award.
	/// </summary>
	private bool AI_ShouldHoldCatchAward(PlayerCard card)
	{
		if(!hasMadeBid(true))
		{
		    if(card.CatchAward > 0 && CatchAward == 0 && this.looseBagAward == 0)
		    	return true;
		    if(card.looseBagAward < 0 && CatchAward == 0 && this.looseBagAward == 0)
		    	return true;
		}
		return false;
	}

    /// <summary>
    /// Starts from the lead card's getHighCount and subtracts each unplayed card in hand of the
    /// same suit with a higher rank; true when none are left unaccounted for. For example, a high
    /// count of 2 with two higher cards held gives 0, so true. A count of 0 or less is true at
    /// once.
    /// </summary>
    private bool isHighCardCheckMine(PlayerCard leadcard)
	{
        int iHigh = leadcard.getHighCount();
        if (iHigh > 0 && getMySuitCount(leadcard.getSuit()) > 0)
        {
            foreach (PlayerCard c in hand)
            {
                if (!c.isPlayed() && c.getSuit() == leadcard.getSuit() && c.getRank() > leadcard.getRank())
                {
                    iHigh--;
                }
            }
        }
        if (iHigh <= 0)
            return true;
        return false;
	}
	
	/// <summary>
	/// With allowedCheats, an unmarked played card counts as a potential bag. In every other case,
	/// the card counts only if it is not a potential bid.
	/// </summary>
	public void AI_checkForTakenPotentialBag()
	{
		if(allowedCheats && !pCardPlayed.isBid())
			iPotentialBagsTaken++;
		else if (!pCardPlayed.isPotentialBid())
			iPotentialBagsTaken++;
	}
	
    /// <summary>
    /// True when every tourney opponent has made its bid as seen through allowedCheats; an empty
    /// list gives true.
    /// </summary>
    private bool AI_hasAllOthersMadeBid()
    {
        foreach (Player gPlayer in tourneyOpponents)
        {
            if (!gPlayer.hasMadeBid(allowedCheats))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Checks all game players except this one by ID, with the given cheat flag, and gives false at
    /// the first one that has not made its bid.
    /// </summary>
    private bool AI_canPlayerBeSet(bool cheat = false)
    {
        foreach (Player gPlayer in Dealer.dealer.gamePlayers)
        {
            if (gPlayer.getID() != this.ID && !gPlayer.hasMadeBid(cheat))
            {
                return false;
            }
        }
        return true;
    }
	
	/// <summary>
	/// Returns the playable card with the lowest AI_getAvoidTrickClassChance2, with the first card
	/// found winning ties, or null when no card can be played.
	/// </summary>
	private PlayerCard AI_getBestAvoidTakeTrickCard()
	{
		PlayerCard bestLoseCard = null;

        float lowestOverallAvoid = 1000;
        float value;
        float[] SuitValue = new float[4] { 0, 0, 0, 0 };
        bool[] SuitHasAvoidException = new bool[4] { false, false, false, false };
		foreach(PlayerCard PC in hand)
		{
			if(canPlayCard(PC))
			{
				value = AI_getAvoidTrickClassChance2(PC);
                SuitValue[PC.getSuit()] += value;
                if(SuitHasAvoidException[PC.getSuit()] == false && PC.getLowCount() == 0 & !PC.isLastCardOfSuit())
                {
                    SuitHasAvoidException[PC.getSuit()] = true;
                }
                if (value < lowestOverallAvoid)
				{
					lowestOverallAvoid = value;
					bestLoseCard = PC;
				}
			}
		}
		for (int i = 0; i < (int)Dealer.NUM_SUITS; i++)
		{
			if (mySuitCount[i] > 0)
			{
				SuitValue[i] /= mySuitCount[i];
				if(SuitHasAvoidException[i])
					SuitValue[i] += 20;
                else
                    SuitValue[i] -= 20;
			}
			else
				SuitValue[i] = -1000;
		}
        Debug.Log("AI_getBestAvoidTakeTrickCard Spades: " + SuitValue[0] + " Hearts: "+SuitValue[1]+" Clubs: "+SuitValue[2]+" Diamonds: " + SuitValue[3] );
		return bestLoseCard;
	}

    /// <summary>
    /// Adds the current score and getMyBidValue(true) of the opponent at position ID in
    /// tourneyOpponents; ID is used as a list index here.
    /// </summary>
    private int GetOpponentsPotentialScore(int ID)
    {
        return (tourneyOpponents[ID].getPlayerScore() + tourneyOpponents[ID].getMyBidValue(true));
    }
}
