using UnityEngine;
using UnityEngine.UI;

public partial class Player : MonoBehaviour
{
    /// <summary>
    /// Checks to see if AI player should set lead players if they steal the high bid
    /// </summary>
    /// <returns></returns>
    private bool AI_shouldSetLeadPlayers()
    {
        if (myStrategy != Strategy.STRATEGY_BAG_OUT)
        {
            // Outside the bag-out strategy, the method gives up on setting once the bags taken
            // this game reach the room left before the first opponent hits the bag limit.
            if (Game.CardGame.getBagsThisGame() >= (Dealer.MAX_BAGS - tourneyOpponents[0].getBags()))
            {                
                return false;
            }
        }

        if (Dealer.WINNING_HANDS > 0)
        {
            // Only the last two hands of a fixed-length match are eligible. Earlier hands return
            // false here.
            int handsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            //this mean there is no bagging
            if (handsLeft > 2)
            {              
                return false;
            }
        }

        int iWinningPoint = Game.CardGame.GetWinningScore();
        bool AILeadPlayerDecided = false;
        
        if (Game.CardGame.GameTurn == 1 && myStrategy != Strategy.STRATEGY_BAG_OUT)
        {
            // Setting is only decided on the first turn of the hand. It compares score plus bid
            // for this player against each opponent's potential score.
            int iPlayerPotentialScore = getPlayerScore() + getMyBidValue(true);
            int iNextPlayerPotentialScore = GetOpponentsPotentialScore(0);
 
            // An opponent is marked for setting only when their potential score reaches the
            // winning score and also beats this player's potential score. Either opponent, or
            // both, can be marked.
            if (iNextPlayerPotentialScore >= iWinningPoint &&
                    iNextPlayerPotentialScore > iPlayerPotentialScore)
            {
                AI_setShouldSetPlayer(tourneyOpponents[0].ID, true);
                AILeadPlayerDecided = true;
            }

            iNextPlayerPotentialScore = GetOpponentsPotentialScore(1);           
            if (iNextPlayerPotentialScore >= iWinningPoint && 
                    iNextPlayerPotentialScore > iPlayerPotentialScore)
            {
                AI_setShouldSetPlayer(tourneyOpponents[1].ID, true);               
                AILeadPlayerDecided = true;
            }          
        }

        return AILeadPlayerDecided;
    }

    /// <summary>
    /// Checks to see if AI player should try to take all the remaining tricks
    /// </summary>
    /// <returns></returns>
    private bool AI_shouldTakeAll()
    {
        // A player with no bid or a nil bid never tries to take every trick.
        if(myBidType == MyBidTypes.BIDTYPE_NONE || myBidType == MyBidTypes.BIDTYPE_NILL)
            return false;      
        
        //Is AI shouldn't try to take all, should it try to set other play(can't be true with another of true statements)
        if (AI_shouldSetLeadPlayers())
        {
            // Returning true here also means the lead players have already been marked for setting
            // as a side effect.
            return true;
        }

        if (hasMadeBid(true))
        {
            if (AI_hasAllOthersMadeBid())
                return false;            
        }
        else
        {
            //If AI hasn't made bid try to take all remaining tricks if the number left is exact
            if (Game.CardGame.getCardsLeftToPlay() == getTricksLeft() + 1)
            {
                return true;
            }
            else if (Game.CardGame.getCardsLeftToPlay() < getTricksLeft())
            {
                return false;
            }
        }

        // This check only looks at the first two opponents in the tourney list.
        if (AI_ShouldSetPlayer[tourneyOpponents[0].getID()] || AI_ShouldSetPlayer[tourneyOpponents[1].getID()])
        {
            return true;
        }

        // Below skill 4, none of the rain-spades, large-bid or high-bid-opponent checks are used.
        if(attributeSkill < 4)
            return false;

        if(CouldAIRainSpades())
            return true;

        //If you can't bid trash and you are trying to make a large bid only take all if there aren't too many bags
        if (!hasMadeBid(true) && getBid() >= 7 && Game.CardGame.getBagsThisGame() < 3)
        {
            return true;
        }
        
        if(Game.CardGame.GameTurn == 1)
        {
            int value = -1;
            // The helper fills value with an opponent ID. It stays -1 when no opponent bid high.
            if(didOpponentBidHigh(ref value))
            {
                if(Game.CardGame.getBagsThisGame() > 3)
                {
                    return false;
                }

                // A player already holding many bags tolerates fewer new bags. At 8 or more it
                // tolerates 1, at 7 it tolerates 2.
                if(getBags() >= 8 && Game.CardGame.getBagsThisGame() > 1)
                {
                    return false;
                }

                if(getBags() >= 7 && Game.CardGame.getBagsThisGame() > 2)
                {
                    return false;
                }
            }
            else  if(Game.CardGame.TOTAL_BID < TAKE_ALL_BIDS+1)
            {
                return false;
            }

            // Marking the high-bidding opponent for setting does not change the result. This path
            // still returns false.
            if(value != -1)
            {   
                AI_setShouldSetPlayer(value, true);
            }
        }
        return false;
    }

    public void AI_SetUpAI(bool singlePlayer)
    {
        // Automatic tricks are only precomputed for skill 2 and above. Lower skills go straight to
        // bidding.
        if (attributeSkill >= 2)
        {
            setupAutoTricks();
        }

        AI_makeBid(false);
    }

    public void AI_setInitialPlayerTactics(bool isSinglePlayer)
    {
        if (isSinglePlayer)
        {
            setScenarioHelpPlayer();
        }            
    }
    #region Automatic Card choice
    /// <summary>
    /// Checks to see if player can take the trick based on the highcard played
    /// </summary>
    /// <param name="card"></param>
    /// <param name="highcard"></param>
    /// <returns></returns>
    private bool AI_canTakeTrick(PlayerCard card, PlayerCard highcard)
    {
        if (highcard != null)
        {
            // A card that cannot beat the current high card can never take the trick.
            if (!Game.CardGame.isMorePowerful(card, highcard))
            {
                return false;
            }

            // As a middle player, when the last player could still win in the led suit, only the
            // top remaining trump counts as a sure take.
            if (isMidPlayer() && AI_checkIfLastPlayerCouldTakeTrick(highcard.getSuit()))
            {
                if (card.isTrump() && card.isHighCardOfSuit())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            // On lead, a card that would empty this player's low cards in its suit is only played
            // as a taker when this player holds the last spade.
            if (card.noLowSuitLeft())
            {
                //if player will be completely out of suit, only play if card is the highest trump left
                if (!AI_hasLastOfSuit(SPADES))
                {
                    return false;
                }
            }
            else if (!card.isHighCardOfSuit())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns if the AI player should take trick anyway
    /// </summary>
    /// <param name="card"></param>
    /// <param name="powerful"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    private bool AI_ShouldTakeTrickAnyway(PlayerCard card, bool powerful, bool hasAwardValue)
    {
        //if card isn't powerful it shouldn't be considered because even if others are covered, it won't take trick anyway
        if (!powerful)
        {
            return false;
        }

        if (AI_checkCoverPlayer(Game.CardGame.getHighCardPlayed()))
        {
            return true;
        }

        if (AI_isAwardWorthTaking(card, hasAwardValue))
        {
            return true;
        }

        return false;
    }

    #region Last Player Logic for Play Type
    /// <summary>
    /// Returns the playtype that an AI player should use based off the strategy and previous actions if it is the last player in trick
    /// </summary>
    /// <param name="takeAward"></param>
    /// <param name="canGetMyBid"></param>
    /// <param name="canTakeTrick"></param>
    /// <param name="canLoseLead"></param>
    /// <returns></returns>
    private PlayType AI_getLastPlayType(bool takeAward, bool canGetMyBid, bool canTakeTrick, bool canLoseLead)
    {
        PlayType playtype = PlayType.NO_PLAYTYPE;

        // Last-player checks run in a fixed priority: feed, then set, then cover, then bag. Each
        // later check runs only while no play type has been chosen yet.
        AI_checkFeedPlayer(ref playtype, Game.CardGame.GetHighCardPlayed);

        if (playtype == PlayType.NO_PLAYTYPE)
            AI_checkSetPlayer(ref playtype, Game.CardGame.getHighCardPlayedOwnerID());

        //Check to see if AI player is the second last player and can help out a mid player
        if (playtype == PlayType.NO_PLAYTYPE)
            AI_checkCoverPlayer(ref playtype, Game.CardGame.GetHighCardPlayed);

        if (playtype == PlayType.NO_PLAYTYPE)
            AI_checkBagPlayer(ref playtype, Game.CardGame.GetHighCardPlayed, canGetMyBid);
            
        if (playtype == PlayType.NO_PLAYTYPE)
        {
            if (myStrategy == Strategy.STRATEGY_BAG_OUT)
            {
                playtype = PlayType.PLAYTYPE_SLUFF_HIGHEST;
            }
            else if (myStrategy == Strategy.STRATEGY_NO_BAGS)
            {
                if (takeAward)
                {
                    playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH;
                }
                else
                {
                    playtype = PlayType.PLAYTYPE_SLUFF_HIGHEST;
                }
            }
            else if (myStrategy == Strategy.STRATEGY_ONLY_BID)
            {
                if (canGetMyBid)
                {
                    if (canTakeTrick)
                    {
                        if (attributeSkill >= 3)
                        {
                            // With one trick left and the lead safe to lose, this play resets the
                            // per-suit skip and cheap-play counters.
                            if (getTricksLeft() == 1 && canLoseLead)
                            {
                                playtype = PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
                                Debug.Log("Attempting a Take High Lose Lead");

                                // This loop bounds on the skip array length while also indexing
                                // the cheap-chance array, so both arrays must be at least that
                                // long.
                                for (int x = 0; x < AI_SkipTimes.Length; x++)
                                {
                                    AI_SkipTimes[x] = 0;
                                    aiCheapyChance[x] = 0;
                                }
                            }
                            else if (getTricksLeft() == 2)
                            {
                                playtype = PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
                            }
                        }

                        if (playtype == PlayType.NO_PLAYTYPE)
                        {
                            playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH;
                        }
                    }
                    else
                    {
                        playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH;
                    }
                }
                else
                {
                    playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
                }
            }
            else
            {
                playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
            }
        }
        Debug.Log("AI_getLastPlayType: " + playtype.ToString());
        return playtype;
    }
    #endregion

    #region Mid Player Logic for Play Type
    /// <summary>
    /// Returns the playtype that an AI player should use based off the strategy and previous actions if it is the Mid player in trick
    /// </summary>
    /// <param name="takeAward"></param>
    /// <param name="canGetMyBid"></param>
    /// <param name="canTakeTrick"></param>
    /// <returns></returns>
    private PlayType AI_getMidPlayType(bool takeAward, bool canGetMyBid, bool canTakeTrick)
    {
        PlayType playtype = PlayType.NO_PLAYTYPE;
        // Each middle-player check looks at the current high-card owner first. It falls back to
        // the last player only when that check returns false.
        if (!AI_checkFeedPlayer(ref playtype, Game.CardGame.GetHighCardPlayed))
        {
            AI_checkFeedLastPlayer(ref playtype, Game.CardGame.LastPlayerID);
        }

        if (playtype == PlayType.NO_PLAYTYPE)
        {
            //If AI player is MidPlayer, check to see if AI player should set Last Player
            if (!AI_checkSetPlayer(ref playtype, Game.CardGame.getHighCardPlayedOwnerID()))
            {
                AI_checkSetLastPlayer(ref playtype, Game.CardGame.LastPlayerID);
            }
        }            

        if (playtype == PlayType.NO_PLAYTYPE)
        {
            //Check to see MidPlayer should help out the Last player
            if (!AI_checkCoverPlayer(ref playtype, Game.CardGame.GetHighCardPlayed))
            {
                AI_checkCoverPlayer(ref playtype, Game.CardGame.LastPlayerID, false, false);
            }
        }

        if (playtype == PlayType.NO_PLAYTYPE)
        {
            if (!AI_checkBagPlayer(ref playtype, Game.CardGame.GetHighCardPlayed, canGetMyBid))
            {
                AI_checkBagLastPlayer(ref playtype, Game.CardGame.LastPlayerID, canGetMyBid);
            }
        }
            
        if (playtype == PlayType.NO_PLAYTYPE)
        {
            if (myStrategy == Strategy.STRATEGY_BAG_OUT)
            {
                playtype = PlayType.PLAYTYPE_SLUFF_HIGHEST;
            }
            else if (myStrategy == Strategy.STRATEGY_NO_BAGS)
            {
                if (takeAward)
                {
                    playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
                }
                else
                {
                    // if the player has made their bid, they'd be ok with a bag
                    if (hasMadeBid(true))
                    {
                        playtype = PlayType.PLAYTYPE_SLUFF_HIGHEST;
                    }
                    else
                    {
                        playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH;
                    }
                }
            }
            else if (myStrategy == Strategy.STRATEGY_ONLY_BID)
            {
                if (canGetMyBid)
                {
                    // A middle player takes high only when at most two bid tricks remain.
                    if (canTakeTrick && getBidLeft() <= 2)
                    {
                        playtype = PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
                    }
                    else if (getBidLeft() <= 2)
                    {
                        playtype = PlayType.PLAYTYPE_SLUFF_HIGHEST;
                    }
                    else
                    {
                        playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH;
                    }
                }
                else
                {
                    playtype = PlayType.PLAYTYPE_MID_TAKE_LOW_SLUFF_LOW;
                }
            }
            else
            {
                playtype = PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
            }
        }
        return playtype;
    }
    #endregion

    #region Lead Player Logic for Play Type
    /// <summary>
    /// Leading Player's Logic for AI
    /// </summary>
    /// <param name="favoredSuit"></param>
    /// <param name="takeAward"></param>
    /// <param name="canGetMyBid"></param>
    /// <param name="canLoseLead"></param>
    /// <param name="canPlayBidCards"></param>
    /// <returns></returns>
    private PlayType AI_getLeadPlayType(ref int favoredSuit, bool takeAward, bool canGetMyBid, bool canLoseLead, bool canPlayBidCards, bool hashighLead = false)
    {       
        PlayType playtype = PlayType.NO_PLAYTYPE;

        //check if any players should be fed first
        foreach (Player p in tourneyOpponents)
        {
            playtype = AI_checkFeedPlayer(ref favoredSuit, p.getID());
            if (playtype != PlayType.NO_PLAYTYPE)
            {
                break;
            }
        }

        //if no players should be fed, then check if AI player should crossfire
        if (canGetMyBid && playtype == PlayType.NO_PLAYTYPE)
            foreach (Player p in tourneyOpponents)
            {
                playtype = AI_checkSetPlayer(ref favoredSuit, p.getID());
                if (playtype != PlayType.NO_PLAYTYPE)
                {
                    break;
                }
            }


        if (playtype == PlayType.NO_PLAYTYPE)
            foreach (Player p in tourneyOpponents)
            {
                playtype = AI_checkCoverPlayer(ref favoredSuit, p.getID()); 
                if (playtype != PlayType.NO_PLAYTYPE)
                {
                    break;
                }
            }
          
        if (canGetMyBid && playtype == PlayType.NO_PLAYTYPE)
            foreach (Player p in tourneyOpponents)
            {
                playtype = AI_checkBagPlayerOnLead(ref favoredSuit, p.getID());
                if (playtype != PlayType.NO_PLAYTYPE)
                {
                    break;
                }
            }

        if (playtype == PlayType.NO_PLAYTYPE)
        {
            // STRATEGY_BAG_OUT
            if (myStrategy == Strategy.STRATEGY_BAG_OUT)
            {
                // A favored suit already chosen by the feed, set, cover or bag checks is kept. -1
                // means no suit has been chosen yet.
                if (favoredSuit == -1)
                {
                    favoredSuit = AI_getBestLeadSuit(myStrategy, false);
                }
                playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
            }
            // STRATEGY_NO_BAGS
            else if (myStrategy == Strategy.STRATEGY_NO_BAGS)
            {
                if (favoredSuit == -1)
                {
                    favoredSuit = AI_getBestLeadSuit(myStrategy, false);
                }
                if (takeAward)
                {
                    playtype = PlayType.PLAYTYPE_HIGH_CARDS;
                }
                else
                {
                    playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
                }
            }
            // STRATEGY_ONLY_BID
            else if (myStrategy == Strategy.STRATEGY_ONLY_BID)
            {
                // if the lead player can't play bid cards... this can occur when the leading player has bid Nil
                if (!canPlayBidCards && canGetMyBid)
                {
                    Debug.Log(">>>>>>>>>>>>>>>Player attempting to lose lead<<<<<<<<<<<<<<<<");
                    playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
                }
                else if (canLoseLead && getTricksLeft() == 1)
                {
                    if (hashighLead)
                    {
                        playtype = PlayType.PLAYTYPE_HIGH_BID_CARDS;
                        // Counters are cleared per suit here, whereas the last-player path clears
                        // them over the skip array length.
                        for (int x = 0; x < Dealer.NUM_SUITS; x++)
                        {
                            AI_SkipTimes[x] = 0;
                            aiCheapyChance[x] = 0;
                        }
                    }
                    else
                    {
                        Debug.Log(">>>>>>>>>>>>>>>Player attempting to lose lead<<<<<<<<<<<<<<<<");
                        playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
                    }
                }
                else if (iBid <= 2 && canGetMyBid)
                {
                    if (favoredSuit == -1)
                    {
                        favoredSuit = AI_getBestLeadSuit(myStrategy, false);
                    }
                    playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
                }
                else if (Game.CardGame.getBagsThisGame() >= 2)
                {
                    if (canGetMyBid)
                    {
                        if (favoredSuit == -1)
                        {
                            favoredSuit = AI_getBestLeadSuit(myStrategy, true);
                        }
                        playtype = PlayType.PLAYTYPE_LEAD_BID_ONLY;
                    }
                    else
                    {
                        // trump is true when every trump still unplayed in the game is in this
                        // hand.
                        bool trump = AI_getGameSuitCount(Dealer.TRUMP_SUIT) - mySuitCount[Dealer.TRUMP_SUIT] == 0;
                        // Spades are forced only when other players still hold trumps and this
                        // player has no trash suit to lead.
                        if (!trump && !hasTrashSuit())
                        {
                            playtype = PlayType.PLAYTYPE_FORCE_SPADE_LEAD;
                            Debug.Log("Can't get bid, forceing spades");
                        }
                        else
                        {
                            playtype = PlayType.PLAYTYPE_HIGH_BID_CARDS;
                        }
                    }
                }
                else
                {
                    if (favoredSuit == -1)
                    {
                        favoredSuit = AI_getBestLeadSuit(myStrategy, false);
                    }
                    if (!canGetMyBid)
                    {
                        playtype = PlayType.PLAYTYPE_BEST_TAKE_TRICK;
                    }
                    else
                    {
                        playtype = PlayType.PLAYTYPE_HIGH_BID_CARDS;
                    }
                }
            }
            else
            {
                if (favoredSuit == -1)
                {
                    favoredSuit = AI_getBestLeadSuit(myStrategy, false);
                }

                if (!canGetMyBid)
                {
                    // Spades are forced only while this player holds trumps but not only trumps
                    // among its remaining cards.
                    if (getMySuitCount(Dealer.TRUMP_SUIT) > 0 && getMySuitCount(Dealer.TRUMP_SUIT) != Game.CardGame.getCardsLeftToPlay())
                    {
                        playtype = PlayType.PLAYTYPE_FORCE_SPADE_LEAD;
                    }
                    else
                    {
                        playtype = PlayType.PLAYTYPE_BEST_TAKE_TRICK;
                    }
                }
                else if (!hashighLead && !hasMadeBid(true))
                {
                    Debug.Log(">>>>>>>>>>>>>>> !canPlayBidCards && !hasMadeBid(true) Player attempting to lose lead<<<<<<<<<<<<<<<<");
                    playtype = PlayType.PLAYTYPE_HIGH_NON_BID_CARDS;
                }
                else
                {
                    playtype = PlayType.PLAYTYPE_HIGH_BID_CARDS;
                }
            }
        }

        Debug.Log("AI_getLeadPlayType: " + playtype);
        return playtype;
    }

    /// <summary>
    /// Checks to see if AI player can give a bag to a number of other players
    /// </summary>
    /// <param name="Suit"></param>
    /// <param name="playerID"></param>
    /// <returns></returns>
    private PlayType AI_checkBagPlayerOnLead(ref int Suit, int playerID)
    {
        PlayType playtype = PlayType.NO_PLAYTYPE;
        if (AI_ShouldBagPlayer[playerID])
        {
            // Every suit is checked without breaking, so the last qualifying suit wins. That is
            // the highest index this player holds and the target is not out of.
            for (int x = 0; x < Dealer.NUM_SUITS; x++)
            {
                if (hasSuitCount(x) && !AI_checkIfPlayerOutOfSuit(playerID, x))
                {
                    Suit = x;
                    playtype = PlayType.PLAYTYPE_SLUFF_LOWEST;
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkBagPlayer: PLAYTYPE_SLUFF_LOWEST");
                }
            }
        }
        return playtype;
    }
    #endregion





    /// <summary>
    /// Should the AI take the trick or loss the trick
    /// </summary>
    /// <param name="card"></param>
    /// <param name="powerful"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    private bool AI_ShouldTakeTrick(PlayerCard card, bool powerful, bool hasAwardValue)
    {
        //if card isn't powerful it shouldn't be considered because even if others are covered, it won't take trick anyway
        if (!powerful)
        {
            return false;
        }

        // Skipping because of the award is checked before taking the award, so a skip overrides an
        // award worth taking.
        if (AI_ShouldSkipCauseAward(card, hasAwardValue))
        {
            return false;
        }

        if (AI_isAwardWorthTaking(card, hasAwardValue))
        {
            return true;
        }

        //if card is not a bid and the strategy is ONLY BID, don't take the trick since it may cause over/under
        if (!card.isBid() && myStrategy == Strategy.STRATEGY_ONLY_BID)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the ID of the player in trouble
    /// </summary>
    /// <returns></returns>
    private int AI_getCrossFireTargetID()
    {
        // This returns the first game player marked for setting. When none is marked it logs an
        // error and returns -1.
        foreach (Player p in Dealer.dealer.gamePlayers)
        {
            if (AI_ShouldSetPlayer[p.getID()])
            {
                return p.getID();
            }
        }
            
        Debug.LogError("Crossfire target was not found");
        return -1;
    }    

    #region Last Player Helpers
    /// <summary>
    /// Gets the average card value that the player should play in the suit
    /// </summary>
    /// <param name="suit"></param>
    /// <returns></returns>
    private int AI_getSuitNoBagScoreAverage(int suit, PlayerCard checkCard)
    {
        // -100 marks a suit with no usable cards. The check card itself is excluded from the
        // average.
        if (getMySuitCount(suit) == 0)
        {
            return -100;
        }

        int score = 0;
        int cardCount = 0;
        foreach (PlayerCard pc in hand)
        {
            if (pc != checkCard && !pc.isPlayed() && suit == pc.getSuit())
            {
                score += pc.getNotTakeTrickChanceAverage();
                cardCount++;
            }            
        }

        if (cardCount != 0)
        {
            Debug.Log("AI_getSuitNoBagScoreAverage <<<<<<<< score / count: " + score / cardCount);
            // Integer division truncates the average. For example, a score of 5 over 2 cards gives
            // 2.
            return score / cardCount;
        }
        else
        {
            return -100;
        }
    }

    /// <summary>
    /// Checks to see when the player should use powerful cards to bag the trick
    /// </summary>
    /// <param name="card"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    private bool AI_isAwardWorthTaking(PlayerCard card, bool hasAwardValue)
    {
        if (!Game.CardGame.isMorePowerful(card, Game.CardGame.getHighCardPlayed()))
        {
            return false;
        }

        // A bid card that beats the high card is always worth taking. A non-bid card needs a
        // positive catch award, and then must be the high card of its suit, be played by the last
        // player, or have teammates averaging at least 2.
        if (!card.isBid())
        {
            //card must be more powerful and give an award
            if (getCatchAwardModifier(card, hasAwardValue) > 0)
            {
                if (card.isHighCardOfSuit())
                {
                    return true;
                }
                else if (bLastPlayer)
                {
                    return true;
                }
                else if (AI_getSuitNoBagScoreAverage(card.getSuit(), card) >= 2)
                {
                    return true;
                }
            }
        }
        else
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Checks if AI player should use trash cards to make other players lose
    /// </summary>
    /// <param name="iSuit"></param>
    /// <returns></returns>
    private bool AI_shouldCrossFireNoSuit(int iSuit)
    {
        //shouldn't happen because when GetAvoidTrickChance is called it is set to low. 
        //will note failsafe not to happen
        if (iSuit == SPADES)
            return false;

        //If last player has no more cards from this suit
        if(AI_ShouldFeedPlayer[Game.CardGame.LastPlayer.getID()] && AI_checkIfPlayerOutOfSuit(Game.CardGame.LastPlayer.getID(), iSuit))
        {
            return true;
        }

        if (AI_ShouldSetPlayer[Game.CardGame.MidPlayer.getID()] && AI_checkIfPlayerOutOfSuit(Game.CardGame.MidPlayer.getID(), iSuit))
        {
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Gets the avoid Trick value for the suit
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    private int AI_getAvoidTrickChance(PlayerCard card)
    {
        //Get Average of nottaketrickchance to see how the many my worse cards are
        int result = card.getNotTakeTrickChanceAverage();

        //This is because this is already evaluated
        result += getMySuitCount(card.getSuit()) - 1;

        return result;
    }

    /// <summary>
    /// Calculates the chance an ai player should play the current card if they need to avoid taking the trick
    /// </summary>
    /// <param name="checkCard"></param>
    /// <returns></returns>
    private int AI_getAvoidTrickClassChance(PlayerCard checkCard)
    {
        // A trump reached by the lead player keeps -1000, which puts it below every non-trump
        // score.
        int chance = -1000; // so spades won't be the selected suit

        //get this at the beginning, because if card is auto trick we don't need the rest of the chances;
        if (checkCard.isAutoTrick())
        {
            return -300;
        }

        bool leadPlayer = isLeadPlayer();

        if (!checkCard.isTrump())
        {
            if (leadPlayer)
            {
                if (AI_thereIsPlayerAllSpades())
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: AI_thereIsPlayerAllSpades");
                    // When any player holds only spades, non-trump cards return the favored-suit
                    // bonus so they rank above all remaining cards.
                    return FAVORED_SUIT_BONUS;//needs to be as high as all remaining cards to make sure not to be selected
                }
            }
            else if (!isLastPlayer() && AI_lastPlayerIsAllSpades())
            {
                UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: AI_lastPlayerIsAllSpades");
                return FAVORED_SUIT_BONUS;
            }

            if (checkCard.isLastCardOfSuit())
            {
                if (leadPlayer)
                {
                    return -200;
                }

                // The last card of a suit scores lower when following than when leading: -400
                // versus -200.
                return -400;//this is a better card to dump than a trump card
            }
            else if (checkCard.isLowestCard())
            {
                return 100;
            }
        }

        if (!leadPlayer)
        {
            int lowCoverCards = 0;
            int classCount = 0;

            int classValue = checkCard.getNotTakeTrickChanceAverage();

            foreach (PlayerCard checkcard in hand)
            {
                if (!checkcard.isPlayed() && checkcard.getSuit() == checkCard.getSuit())
                {
                    if (checkcard.getHighCount() == checkCard.getHighCount())
                    {
                        classCount++;
                    }

                    if (checkcard.getHighCount() > checkCard.getHighCount())
                    {
                        lowCoverCards++;
                    }
                }
            }

            // A negative class value is added to the cover count. A non-negative value replaces
            // it.
            if(classValue < 0)
                lowCoverCards = classValue + lowCoverCards;
            else
                lowCoverCards = classValue;

            // Example: class value 2 and class count 3 gives (2 + 3 - 1) * 10 = 40.
            chance = (lowCoverCards + classCount - 1) * 10;

            UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: " + chance + " coverCards: " + lowCoverCards + " classCount: " + classCount);
        }

        return chance;
    }

    /// <summary>
    /// Calculates the chance that the player should play the card if they need to avoid taking the trick
    /// </summary>
    /// <param name="checkCard"></param>
    /// <returns></returns>
    private float AI_getAvoidTrickClassChance2(PlayerCard checkCard)
    {
        float chance = 0;

        //get this at the beginning, because if card is auto trick we don't need the rest of the chances;
        if (checkCard.isAutoTrick())
        {
            return -300;
        }

        bool leadPlayer = isLeadPlayer();

        if (!checkCard.isTrump())
        {
            if (leadPlayer)
            {
                if (AI_thereIsPlayerAllSpades())
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: AI_thereIsPlayerAllSpades");
                    return 200;//needs to be as high as all remaining cards to make sure not to be selected
                }
            }
            else if (!isLastPlayer() && AI_lastPlayerIsAllSpades())
            {
                UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: AI_lastPlayerIsAllSpades");
                return 200;
            }
            

            if (checkCard.isLastCardOfSuit())
            {
                if (leadPlayer)
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: isLastCardOfSuit -200");
                    return -200;
                }
                else
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: isLastCardOfSuit -400");
                    return -400;//this is a better card to dump than a trump card
                }
            }
            else if (checkCard.isLowestCard())
            {
                UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: isLowestCard 100");
                return 100;
            }
        }

        if (!leadPlayer)
        {
            int lowCoverCards = 0;
            int classCount = 0;
            foreach (PlayerCard checkcard in hand)
            {
                if (!checkcard.isPlayed() && checkcard.getSuit() == checkCard.getSuit() && checkcard.getHighCount() > checkCard.getHighCount())
                {
                    lowCoverCards++;
                }
            }

            float lowCardValue = 0;

            // With at most one low card, or no more low cards than covers, the chance is fixed at
            // 100.
            if (checkCard.getLowCount() > lowCoverCards && checkCard.getLowCount() > 1)
            {
                // Example: low count 4 with 1 cover gives 3 / 4 * 85 = 63.75.
                chance = (float)(checkCard.getLowCount() - lowCoverCards)/(float)(checkCard.getLowCount()) * 85.0f;
                lowCardValue = (checkCard.getLowCount() - lowCoverCards) / 2.0f;//the more low cards, the better discarding
            }
            else
            {
                chance = 100;
            }
            
            UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: " + chance + " coverCards: " + lowCoverCards + " classCount: " + classCount + " lowCardValue: " + lowCardValue);
        }

        return chance;
    }

    /// <summary>
    /// gets the value of the bag value for that card, if cards are offsuit then the first choice is which to get rid of first
    /// 
    /// if cards aren't offsuit, then the method will be based off taking the bag
    ///
    /// </summary>
    /// <param name="checkCard"></param>
    /// <param name="isPowerful"></param>
    /// <returns></returns>
    private float AI_getTakeBagValue(PlayerCard checkCard, bool isPowerful)
    {
        float chance = 0;

        if (checkCard.isBid())
        {
            // Bid cards score from -1000 downward, so a higher-ranked bid card scores lower and is
            // discarded later. The Ace of a suit ends up below the Two.
            return -1000 - checkCard.getRank();
        }

        if (checkCard.isAutoTrick())
        {
            // Auto-trick cards score near -4000, below bid cards, so they are kept even longer
            // than cards counted toward the bid.
            return -4000 - checkCard.getRank();
        }

        //Value it low coming from the start
        if (isPowerful)
        {
            // A powerful card that would win the current trick scores near -6000, the lowest value
            // here. A higher rank pulls it slightly up, so among winning cards the highest is shed
            // first.
            return -6000 + checkCard.getRank();
        }

        bool leadPlayer = isLeadPlayer();
        if (!checkCard.isTrump())
        {
            if (leadPlayer)
            {
                if (AI_thereIsPlayerAllSpades())
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getTakeBagValue value: AI_thereIsPlayerAllSpades");
                    // When some player holds only spades, a non-trump card scores 100 plus its
                    // rank, so higher off-suit cards are preferred for discarding.
                    return 100 + checkCard.iRank;
                }
            }
            else if (!isLastPlayer() && AI_lastPlayerIsAllSpades())
            {
                UnityEngine.Debug.Log(checkCard + " AI_getTakeBagValue value: AI_lastPlayerIsAllSpades");
                return 100 + checkCard.iRank;
            }

            if (checkCard.isLastCardOfSuit())
            {
                if (leadPlayer)
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getTakeBagValue value: isLastCardOfSuit leadPlayer");
                    return FAVORED_SUIT_BONUS + checkCard.iRank;
                }
                else
                {
                    UnityEngine.Debug.Log(checkCard + " AI_getTakeBagValue value: isLastCardOfSuit");

                    //This is because Nill doesn't increment bags this hands and if you sluff off the last suit
                    //then you may take a bag. But if the trump is the last suit you still need to trump and pass the loss
                    if (HasBidNil && GetBagsThisHand == 0)
                    {
                        // After a nil bid with no bags taken this hand, the last card of a suit is
                        // held back at -500 plus rank. Keeping it avoids voiding the suit and
                        // later being forced to take a trick.
                        return -500 + checkCard.iRank;
                    }

                    return FAVORED_SUIT_BONUS + checkCard.iRank;
                }
            }
            else if (checkCard.isLowestCard())
            {
                if (HasBidNil && GetBagsThisHand == 0)
                {
                    return -500 + checkCard.iRank;
                }

                return checkCard.iRank;
            }
        }

        // The class-based score below only applies when the suit has at least two cards. A single
        // card, or an empty suit, takes the early returns in the else branch.
        if (getMySuitCount(checkCard.GetSuit) > 1)
        {
            chance = checkCard.getTakeBagChance(false);

            int lowCoverCards = 0;
            int classCount = 0;
            foreach (PlayerCard checkcard in hand)
            {
                // Only lower-ranked cards in the same suit with a greater high count are counted
                // as covers for this card.
                if (!checkcard.isPlayed() && checkcard.GetSuit == checkCard.GetSuit && checkcard.iRank < checkCard.iRank && checkcard.getHighCount() > checkCard.getHighCount())
                {
                    lowCoverCards++;
                }
            }

            if (checkCard.getLowCount() > lowCoverCards && checkCard.getLowCount() > 1)
            {
                // Example: low count 4, 1 cover, 3 cards in the suit gives (4 - 1) + 100 - 30 = 73
                // before the rank is added. Longer suits lower the score.
                chance = (checkCard.getLowCount() - lowCoverCards) + 100 - (getMySuitCount(checkCard.GetSuit) * 10);
            }
            else if (checkCard.getLowCount() > lowCoverCards)
            {
                chance = (checkCard.getLowCount() - lowCoverCards) + 50;
            }

            if (checkCard.IsTrump)
            {
                // A trump card gets a bonus of the maximum hand size, which makes it rank above
                // otherwise equal off-suit cards.
                chance += Dealer.MAXCARDS_INHAND;
            }

            chance += checkCard.iRank;

            Debug.Log(checkCard.name + ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> AI_getTakeBagValue value: " + chance + " coverCards: " + lowCoverCards + " classCount: " + classCount);
        }
        else
        {
            if (getMySuitCount(checkCard.GetSuit) == 1 && checkCard.getLowCount() > 0)
            {
                // A singleton with low cards still outstanding scores 2000 plus its rank, the
                // highest value outside the early returns, so it is the first card chosen to shed.
                return 2000 + checkCard.iRank;
            }
            else
            {
                chance = -1000 + checkCard.iRank;

                if (checkCard.isTrump())
                {
                    // A lone trump with no low cards outstanding adds 100 plus its rank on top of
                    // -1000 + iRank. The rank is counted twice here.
                    chance += 100 + checkCard.getRank();
                }

                return chance;
            }
        }

        // The result is scaled by 10 unless it equals the -1000 sentinel. In that case the method
        // returns 0.
        if (chance != -1000)
        {
            return chance * 10;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Gets the bag value
    /// </summary>
    /// <param name="checkCard"></param>
    /// <returns></returns>
    public float AI_getTestTakeBagValue(PlayerCard checkCard)
    {
        float chance = 0;

        int lowCoverCards = 0;
        int classCount = 0;
        foreach (PlayerCard checkcard in hand)
        {
            if (!checkcard.isPlayed() && checkcard.getSuit() == checkCard.getSuit() && checkcard.getHighCount() > checkCard.getHighCount())
            {
                lowCoverCards++;
            }       
        }

        if (checkCard.getLowCount() > lowCoverCards && checkCard.getLowCount() > 1)
        {
            // Example: low count 5 with 1 cover gives 2.0, returned as 200. Fewer than two low
            // cards returns 0.
            chance = (checkCard.getLowCount() - lowCoverCards) / 2f;
        }
        else
        {
            chance = -1000;
        }
            
        UnityEngine.Debug.Log(checkCard + " AI_getAvoidTrickClassChance value: " + chance + " coverCards: " + lowCoverCards + " classCount: " + classCount);

        if (chance != -1000)
        {
            return chance * 100;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Default function for calling sluff low
    /// </summary>
    /// <param name="card"></param>
    /// <param name="powerful"></param>
    /// <param name="isBid"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    public int AI_getSluffLowChance(PlayerCard card, bool powerful, bool isBid, bool hasAwardValue)
    {
        int Chance = card.getSluffLowestChance(powerful, isBid);
        return Chance;
    }

    /// <summary>
    /// Gets the chance that a player should lead with this card to help other points
    /// </summary>
    /// <param name="card"></param>
    /// <param name="powerful"></param>
    /// <param name="isBid"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    public int AI_getLeadBidOnlyValue(PlayerCard card, bool powerful, bool isBid, bool hasAwardValue, bool shouldLeadBagger)
    {
        // At skill 4 and above, when leading toward a bagger, a suit worth bailing on returns the
        // 1000 maximum. Otherwise the bag value is used.
        if (attributeSkill >= 4 && shouldLeadBagger)
        {
            if (AI_shouldBailOnSuit(card))
            {
                return 1000; //max
            }
            else
            {
                return (int)AI_getTakeBagValue(card, powerful);
            }
        }

        int Chance = card.getTakeHighValue(isBid, true, false, false, false);
        return Chance;
    }

    /// <summary>
    /// Gets the chance an ai should sluff high while mid player, there are slight strategic differences in this check though that
    /// should be taken into account.
    /// </summary>
    /// <param name="card"></param>
    /// <param name="isPowerful"></param>
    /// <param name="isBid"></param>
    /// <param name="hasAwardValue"></param>
    /// <returns></returns>
    public int AI_getSluffHighValueMidPlayer(PlayerCard card, bool isPowerful, bool isBid, bool hasAwardValue)
    {
        int Chance = 0;

        if (attributeSkill >= 3)
        {
            // An off-suit card, or one of the last two cards left to play, is scored by bag value.
            if (card.isOffSuit(true, true) || Game.CardGame.getCardsLeftToPlay() == 2)
            {
                return (int)AI_getTakeBagValue(card, isPowerful);
            }
            else if (isPowerful)
            {
                if (isBid)
                {
                    // When the last player could trump, a middle player prefers the lowest
                    // powerful bid card. Otherwise it prefers the highest.
                    if (isMidPlayer() && AI_checkIfLastPlayerCouldTrumpTrick())
                    {
                        return -100 - card.getRank();
                    }
                    else
                    {
                        return -100 + card.getRank();
                    }
                }
                else if (HasBidNil)
                {
                    if (isMidPlayer())
                    {
                        return -6000 - card.getRank();
                    }
                    else
                    {
                        return -6000 + card.getRank();
                    }

                }
                else
                {
                    if (isMidPlayer())
                    {
                        // A middle player's winning card in the led suit, or a card that would
                        // trump, is pushed to about -6000 so it is rarely chosen.
                        if (card.GetSuit == Game.CardGame.LEAD_SUIT)
                        {
                            return -6000 - card.getRank();
                        }
                        else if (wouldBeTrumping(card))
                        {
                            return -6000 - card.getRank();
                        }
                        else
                        {
                            return card.getSluffHighestChance(isPowerful, isBid, isMidPlayer()) + card.iRank;
                        }
                    }
                    else
                    {
                        return -100 + card.getRank();
                    }
                }
            }
            else if (isMidPlayer())
            {
                if (card.isOffSuit(true, true))
                {
                    return (int)AI_getTakeBagValue(card, false);
                }
                else
                {
                    return 1000 + card.iRank;
                }
            }
            else
            {
                if (card.isOffSuit(true, true))
                {
                    return (int)AI_getTakeBagValue(card, false);
                }

                if (card.IsTrump)
                {
                    return (int)AI_getTakeBagValue(card, false);
                }
            }            
        }

        // At skill 2 and above with the bid made, powerful cards score near -200. Others are
        // scored by low-minus-high count plus rank.
        if (attributeSkill >= 2 && hasMadeBid(true))
        {
            if (isPowerful)
            {
                if (isMidPlayer())
                {
                    return -200 - card.iRank;
                }
                else
                {
                    return -200 + card.iRank;
                }
            }
            else
            {
                return card.getLowMinusHigh() + card.iRank;
            }
        }

        Chance = card.getSluffHighestChance(isPowerful, isBid, isMidPlayer());

        return Chance;
    }
    #endregion
}
