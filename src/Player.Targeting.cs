/*
 * Decides, for the AI, how to play and whom to target against the two opponents in
 * tourneyOpponents. It judges whether the last player to act could win the current trick, scores
 * single cards for taking, ducking or forcing spades, and decides which opponents to set, bag or
 * help. Most checks compare the count AI_getGameSuitCount gives for a suit, minus this player's
 * own count, with per-player void flags from AI_checkIfPlayerOutOfSuit or AI_IsOutOfSuit. The
 * attributeSkill and attributeMemory values limit how much of this reasoning runs, and several
 * checks fall back to a coin flip from AI_getRandomTrueFalse. Targeting results go into the arrays
 * AI_ShouldSetPlayer and AI_ShouldBagPlayer, which are indexed by player ID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Player : MonoBehaviour
{
    /// <summary>
    /// Estimates whether the player in Game.CardGame.LastPlayerID could beat a card of suit mySuit,
    /// where highCard marks that card as high. Only an AI with attributeMemory of at least 22
    /// reasons about this; any other AI gets false. On a non-spade lead the answer is true when
    /// nobody else holds the lead suit, or the last player is void in it, and in either case still
    /// holds spades. It is also true when the last player can follow and this card is neither a
    /// spade nor high. On a spade lead it is true when the last player still has spades and the
    /// card is not high.
    /// </summary>
    public bool AI_checkIfLastPlayerCouldTakeTrick(int mySuit, bool highCard)
    {
        if (attributeMemory >= 22)
        {
            int suit = Game.CardGame.getLeadSuit();
            int playerID = Game.CardGame.LastPlayerID;
            // Cards of the lead suit held by other players: the game count for the suit minus this
            // player's own count. Zero means nobody else can follow suit.
            int OtherPlayersHandCount = AI_getGameSuitCount(suit) - mySuitCount[suit];
            // checkForWin is true when the last player is out of spades. A void in the lead suit
            // lets them win only while this is false.
            bool checkForWin = AI_checkIfPlayerOutOfSuit(playerID, SPADES);

            if (suit != SPADES)
            {
                if ((OtherPlayersHandCount == 0) && !checkForWin)
                {
                    return true;
                }
                else if (AI_checkIfPlayerOutOfSuit(playerID, suit))
                {
                    if (!checkForWin)
                    {
                        return true;
                    }
                }
                else if ((mySuit != SPADES) && !highCard)
                {
                    // The last player can still follow suit, so a non-spade card that is not high
                    // is treated as beatable.
                    return true;
                }
            }
            else if (!AI_checkIfPlayerOutOfSuit(playerID, SPADES) && !highCard)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same test as the two-argument overload with the card treated as not high. The
    /// difference is that it first returns false whenever isLastPlayer() holds, because nobody
    /// plays after this player then.
    /// </summary>
    public bool AI_checkIfLastPlayerCouldTakeTrick(int mySuit)
    {
        if (isLastPlayer())
        {
            return false;
        }
        int suit = Game.CardGame.getLeadSuit();
        int playerID = Game.CardGame.LastPlayerID;
        if (attributeMemory >= 22)
        {
            int OtherPlayersHandCount = AI_getGameSuitCount(suit) - mySuitCount[suit];
            bool checkForWin = AI_checkIfPlayerOutOfSuit(playerID, SPADES);

            if (suit != SPADES)
            {
                if ((OtherPlayersHandCount == 0) && !checkForWin)
                {
                    return true;
                }
                else if (AI_checkIfPlayerOutOfSuit(playerID, suit))
                {
                    if (!checkForWin)
                    {
                        return true;
                    }
                }
                else if (mySuit != SPADES)
                {
                    return true;
                }
            }
            else if (!AI_checkIfPlayerOutOfSuit(playerID, SPADES))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds a bonus of Dealer.MAXCARDS_INHAND for a non-trump card that passes isHighCardOfSuit.
    /// Every other card gets 0.
    /// </summary>
    private int AI_addBleedSpadesBonus(PlayerCard card)
    {

        if (!card.isTrump() && card.isHighCardOfSuit())
        {
            return Dealer.MAXCARDS_INHAND;
        }
        return 0;
    }

    /// <summary>
    /// Variant with no card context. On a non-spade lead it counts only the void cases (nobody else
    /// holds the suit, or the last player is out of it), and each of them needs the last player to
    /// still hold spades. It never assumes that a card following suit is beatable. On a spade lead
    /// it is true while the last player is not known to be out of spades.
    /// </summary>
    public bool AI_checkIfLastPlayerCouldTakeTrick()
    {

        if (attributeMemory >= 22)
        {
            int suit = Game.CardGame.getLeadSuit();
            int playerID = Game.CardGame.LastPlayerID;
            int OtherPlayersHandCount = AI_getGameSuitCount(suit) - mySuitCount[suit];
            bool checkForWin = AI_checkIfPlayerOutOfSuit(playerID, SPADES);

            if (suit != SPADES)
            {
                if ((OtherPlayersHandCount == 0) && !checkForWin)
                {
                    return true;
                }
                else if (AI_checkIfPlayerOutOfSuit(playerID, suit) && !checkForWin)
                {
                    return true;
                }
            }
            else if (!AI_checkIfPlayerOutOfSuit(playerID, SPADES))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks a void in iSuit on this player's own AI_OutOfSuit flags. AI_IsOutOfSuit, called by
    /// other players, reads these flags directly.
    /// </summary>
    public void setIsOutOfSuit(int iSuit)
    {
        AI_OutOfSuit[iSuit] = true;
    }

    public bool isOutOfSuit(int suit)
    {
        return AI_OutOfSuit[suit];
    }

    /// <summary>
    /// Gives exact knowledge of another player's voids only at attributeSkill 4 or above, or when
    /// allowedCheats is set. A weaker AI gets an independent coin flip on each call, so two calls
    /// for the same player and suit can disagree.
    /// </summary>
    public bool AI_IsOutOfSuit(int playerID, int iSuit)
    {
        if ((attributeSkill >= 4) || allowedCheats)
        {
            return Dealer.dealer.gamePlayers[playerID].AI_OutOfSuit[iSuit];
        }
        return AI_getRandomTrueFalse();
    }

    /// <summary>
    /// Scores how good it is to take a trick with card. Higher values favour taking,
    /// Dealer.MAXCARDS_INHAND marks a sure take, and its negative marks a card an opponent could
    /// trump. Played cards score 0 and auto-trick cards score the maximum. The later cases use the
    /// card's HighLow pair, getLowMinusHigh and getBidValue, together with what is known about the
    /// opponents' voids and remaining spades.
    /// </summary>
    public int AI_getTakeTrickValue(PlayerCard card)
    {
        Player opponent1 = tourneyOpponents[0];
        Player opponent2 = tourneyOpponents[1];
        if (card.isPlayed())
        {
            //bad case
            return 0;
        }
        if (card.isAutoTrick())
        {
            return Dealer.MAXCARDS_INHAND;
        }
        if (card.canHighTakeLow())
        {
            // The great case needs at least two cards of this suit outside this hand, with neither
            // opponent known to be void in it. More than two scores the maximum; exactly two
            // scores the HighLow spread, for example 5 - 2 = 3.
            int LowCardSuitTotal = AI_getGameSuitCount(card.getSuit()) - mySuitCount[card.getSuit()];
            //1a Great case
            if (LowCardSuitTotal > 1 &&
                !AI_checkIfPlayerOutOfSuit(opponent1.getID(), card.getSuit())
                && !AI_checkIfPlayerOutOfSuit(opponent2.getID(), card.getSuit()))
            {
                if (LowCardSuitTotal > 2)
                {
                    return Dealer.MAXCARDS_INHAND;
                }
                else
                {
                    return (card.HighLow[1] - card.HighLow[0]);
                }
            }
        }
        else if (card.HighLow[1] == 0)
        {
            // A card with HighLow[1] of zero is judged only on spades: it scores the maximum when
            // no other player holds spades or when both opponents are out of them, and the
            // negative maximum otherwise.
            bool runOflastXSpades = AI_getGameSuitCount(SPADES) - mySuitCount[SPADES] == 0;
            if (runOflastXSpades ||
                (AI_checkIfPlayerOutOfSuit(opponent1.getID(), SPADES) &&
                   AI_checkIfPlayerOutOfSuit(opponent2.getID(), SPADES)))
            {
                return Dealer.MAXCARDS_INHAND;
            }
            else
            {
                return -Dealer.MAXCARDS_INHAND;
            }
        }
        //2 Good Case
        //4 Is abutt two less bags. Bags Remaining less than 3
        int bagCheck = 2;
        // bagCheck is the margin getLowMinusHigh must reach. It is 2 normally and rises to 4 when
        // two or fewer bags remain, for example 10 bags this game with 8 caught this hand leaves
        // 2, so the threshold becomes 4.
        if ((Game.CardGame.getBagsThisGame() - Game.CardGame.getBagsCaughtThisHand()) <= 2)
        {
            bagCheck = 4;
        }
        if (card.getLowMinusHigh() >= bagCheck)
        {
            Debug.Log(card.getCardRankName() + " card.getLowMinusHigh(): " + card.getLowMinusHigh() + " bagCheck: " + bagCheck);
            bool runOfSpades = AI_getGameSuitCount(SPADES) - mySuitCount[SPADES] == 0;
            // A card that passes the margin still scores the negative maximum when an opponent is
            // out of its suit but holds spades and could trump it. This check is skipped when no
            // other player holds spades.
            if (!runOfSpades)
            {
                if (AI_checkIfPlayerOutOfSuit(opponent1.getID(), card.getSuit()) && !AI_checkIfPlayerOutOfSuit(opponent1.getID(), SPADES))
                {
                    return -Dealer.MAXCARDS_INHAND;
                }
                if (AI_checkIfPlayerOutOfSuit(opponent2.getID(), card.getSuit()) && !AI_checkIfPlayerOutOfSuit(opponent2.getID(), SPADES))
                {                    
                    return -Dealer.MAXCARDS_INHAND;
                }
            }
            return card.getLowMinusHigh();
        }
        //3 Bad Case
        bool runOfSpadesFalse = AI_getGameSuitCount(SPADES) - mySuitCount[SPADES] == 0;
        // No other player holds spades, so the card cannot be trumped and scores its HighLow
        // spread.
        if (runOfSpadesFalse)
        {
            return (card.HighLow[1] - card.HighLow[0]);
        }
        // A weak bid card, with a bid value under 0.6, scores a neutral 0.
        if (card.getBidValue() < 0.6f)
        {
            return 0;
        }
        else
        {
            // A card with HighLow[1] above 1 keeps its spread unless an opponent could trump it.
            // Any other card scores the negative maximum.
            if (card.HighLow[1] > 1)
            {
                if (!runOfSpadesFalse)
                {
                    if (AI_checkIfPlayerOutOfSuit(opponent1.getID(), card.getSuit()) && !AI_checkIfPlayerOutOfSuit(opponent1.getID(), SPADES))
                    {
                        return -Dealer.MAXCARDS_INHAND;
                    }
                    if (AI_checkIfPlayerOutOfSuit(opponent2.getID(), card.getSuit()) && !AI_checkIfPlayerOutOfSuit(opponent2.getID(), SPADES))
                    {
                        return -Dealer.MAXCARDS_INHAND;
                    }
                }
                return (card.HighLow[1] - card.HighLow[0]);
            }
            else
            {
                return -Dealer.MAXCARDS_INHAND;
            }
        }
    }

    /// <summary>
    /// True when an opponent's score plus bid value is ahead of this player's and
    /// couldPlayerWinSoon reports that this opponent could win soon. Both opponents are checked,
    /// and either one is enough.
    /// </summary>
    private bool AI_isBagsWorthTakingToSet()
    {
        int playerGameScore = PlayerScore + getMyBidValue(true);
        int opponentScore1 = tourneyOpponents[0].PlayerScore + tourneyOpponents[0].getMyBidValue(true);
        int opponentScore2 = tourneyOpponents[1].PlayerScore + tourneyOpponents[1].getMyBidValue(true);
        bool winningBagsRequired = false;
        if (playerGameScore < opponentScore1)
        {
            if (couldPlayerWinSoon(tourneyOpponents[0]))
            {
                winningBagsRequired = true;
            }
        }
        if (playerGameScore < opponentScore2)
        {
            if (couldPlayerWinSoon(tourneyOpponents[1]))
            {
                winningBagsRequired = true;
            }
        }

        return winningBagsRequired;
    }
    private bool AI_isBagsWorthTakingToSetPlayer(Player checkPlayer)
    {
        // checkPlayer's tricks plus the bags they are expected to take. For example 3 tricks plus
        // 2 expected bags against a bid of 5 reaches the bid, so the set is judged out of reach
        // and the method returns false.
        int potentialTricks = checkPlayer.getTricks() + checkPlayer.AI_getPotentialBagsTaken();
        Debug.Log(this.name + " potentialTricks: " + potentialTricks);
        if (potentialTricks >= checkPlayer.getBid())
        {
            return false;
        }
        int playerGameScore = PlayerScore + getMyBidValue(true);
        int checkScore = checkPlayer.PlayerScore + checkPlayer.getMyBidValue(true);
        // If checkPlayer is already out of reach, the set is attempted only when checkPlayer leads
        // on score plus bid value and couldPlayerWinSoon also holds.
        if (playerGameScore < checkScore)
        {
            if (!couldPlayerWinSoon(checkPlayer))
            {
                return false;

            }
        }


        return true;
    }

    /// <summary>
    /// At skill 4 or above the card counts as safe to discard when AI_getNotTakeTrickChanceSuit
    /// returns Dealer.MAX_NUM_CARDS for it. It also counts as safe when any other player is not
    /// known to be void in its suit. Lower skill, or no match, falls through to a coin flip.
    /// </summary>
    public bool AI_couldSluffCard(PlayerCard card)
    {
        if (attributeSkill >= 4)
        {
            if (AI_getNotTakeTrickChanceSuit(card) == Dealer.MAX_NUM_CARDS)
            {
                return true;
            }
            foreach (Player player in Dealer.dealer.gamePlayers)
            {
                if ((player != this) && !AI_checkIfPlayerOutOfSuit(player.getID(), card.getSuit()))
                {
                    return true;
                }

            }

        }
        return AI_getRandomTrueFalse();
    }

    private bool AI_getRandomTrueFalse()
    {
        // Random.value lies in [0, 1], so a result of 0.5 or above gives true, which is an even
        // chance.
        float num = UnityEngine.Random.value;
        if (num >= 0.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Flags opponents to set, and sometimes to bag, near the end of a game. Skill below 2 does
    /// nothing. With a fixed number of hands (WINNING_HANDS above 0) it acts only once two or fewer
    /// hands remain. This method only ever sets flags to true and never clears them.
    /// </summary>
    private void AI_checkForTargetPlayer(Player Opponent1, Player Opponent2)
    {

        if (attributeSkill < 2)
        {
            return;
        }
        //We are close to the end target this player
        if (Dealer.WINNING_HANDS > 0)
        {
            // For example WINNING_HANDS 10 with 8 hands played leaves 2, so targeting continues;
            // with 7 played, 3 remain and the method returns.
            int HandsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            if (HandsLeft > 2)
            {
                return;
            }
        }
        int highScore = Game.CardGame.GetWinningScore();
        bool bFoundTarget = false;

        int opponent1Score = Opponent1.PlayerScore + Opponent1.getMyBidValue(true);
        int opponent2Score = Opponent2.PlayerScore + Opponent2.getMyBidValue(true);

        bool AllowOpponent1Set = true;
        bool AllowOpponent2Set = true;
        // With allowedCheats set, the opponent named helpScenarioPlayerName is never targeted.
        if (allowedCheats)
        {
            AllowOpponent1Set = Opponent1.GetCutthroatName() != helpScenarioPlayerName;
            AllowOpponent2Set = Opponent2.GetCutthroatName() != helpScenarioPlayerName;
        }
        if (AllowOpponent1Set)
        {
            // An opponent within 100 of the winning score is targeted for a set, and also for
            // bagging when they hold more than 7 bags. For example, a winning score of 500 and an
            // opponent score plus bid of 410 gives 510 ≥ 500.
            if (opponent1Score + 100 >= highScore)
            {
                if (Opponent1.iBags > 7)
                {
                    AI_ShouldBagPlayer[Opponent1.ID] = true;
                }
                AI_setShouldSetPlayer(Opponent1.ID, true);
                bFoundTarget = true;
                Debug.Log("AI_checkForTargetPlayer AI has set players to target Opponent1: " + Opponent1.GetCutthroatName());
            }
        }
        if (AllowOpponent2Set)
        {
            if (opponent2Score + 100 >= highScore)
            {
                if (Opponent2.iBags > 7)
                {
                    AI_ShouldBagPlayer[Opponent2.ID] = true;
                }
                AI_setShouldSetPlayer(Opponent2.ID, true);
                bFoundTarget = true;
                Debug.Log("AI_checkForTargetPlayer AI has set players to target Opponent2: " + Opponent2.GetCutthroatName());
            }
        }

        // With no opponent close to winning, the opponent with more Doublins is targeted for both
        // a set and bagging. Equal Doublins targets neither.
        if (!bFoundTarget)
        {
            if (AllowOpponent1Set)
            {
                if (Opponent1.Doublins > Opponent2.Doublins)
                {
                    AI_ShouldBagPlayer[Opponent1.ID] = true;
                    AI_setShouldSetPlayer(Opponent1.ID, true);
                    Debug.Log("AI_checkForTargetPlayer AI has set players to target Opponent1.Doublins: " + Opponent1.GetCutthroatName());
                }
            }
            if (AllowOpponent2Set)
            {
                if (Opponent2.Doublins > Opponent1.Doublins)
                {
                    AI_ShouldBagPlayer[Opponent2.ID] = true;
                    AI_setShouldSetPlayer(Opponent2.ID, true);
                    Debug.Log("AI_checkForTargetPlayer AI has set players to target Opponent2.Doublins: " + Opponent2.GetCutthroatName());
                }
            }
        }
    }

    /// <summary>
    /// AI_isAllSpades is indexed by player ID, and this method and the setter after it are its only
    /// accessors here.
    /// </summary>
    public bool AI_isPlayerAllSpades(int player)
    {
        return AI_isAllSpades[player];
    }

    public void AI_setPlayerAllSpades(int player, bool value)
    {
        AI_isAllSpades[player] = value;
    }

    private void AI_setShouldSetPlayer(int playerID, bool value)
    {
        AI_ShouldSetPlayer[playerID] = value;
    }

    /// <summary>
    /// Never helps at skill below 2. Otherwise, when AI_hasLowChanceToWin holds, it calls
    /// setPlayerToHelp and returns true.
    /// </summary>
    private bool AI_checkForHelpPLayer()
    {
        if (attributeSkill < 2)
        {
            return false;
        }
        if (AI_hasLowChanceToWin())
        {
            setPlayerToHelp();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Judges this player out of contention near the end of a game, using the same hands-left gate
    /// as AI_checkForTargetPlayer. Scores here add iBid instead of getMyBidValue.
    /// </summary>
    private bool AI_hasLowChanceToWin()
    {
        //We are close to the end target this player
        if (Dealer.WINNING_HANDS > 0)
        {
            int HandsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            if (HandsLeft > 2)
            {
                return false;
            }
        }
        int highScore = Game.CardGame.GetWinningScore();

        int playerScore = PlayerScore + iBid;
        int opponent1Score = tourneyOpponents[0].PlayerScore + tourneyOpponents[0].iBid;
        int opponent2Score = tourneyOpponents[1].PlayerScore + tourneyOpponents[1].iBid;

        // The opponents must be within 100 of each other, and a tie counts. For example 420 and
        // 380 qualify because 380 + 100 ≥ 420.
        bool opponentsHasLead = false;
        if (opponent1Score == opponent2Score)
        {
            opponentsHasLead = true;
        }
        else if (opponent1Score > opponent2Score)
        {
            if ((opponent2Score + 100) >= opponent1Score)
            {
                opponentsHasLead = true;
            }
        }
        else if (opponent2Score > opponent1Score)
        {
            if ((opponent1Score + 100) >= opponent2Score)
            {
                opponentsHasLead = true;
            }
        }

        if (opponentsHasLead)
        {
            // For example, with a winning score of 500, opponents at 420 and 380 and this player
            // at 250: 420 + 100 ≥ 500 and 420 ≥ 250 + 150, so the result is true.
            if ((opponent1Score + 100 >= highScore) && (opponent1Score >= playerScore + 150))
            {
                Debug.Log("AI_hasLowChanceToWin");
                return true;
            }
            if ((opponent2Score + 100 >= highScore) && (opponent2Score >= playerScore + 150))
            {
                Debug.Log("AI_hasLowChanceToWin");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Above skill 2, and only when AI_evaluateGetBidChance(false, -1) holds, it recomputes
    /// AI_ShouldBagPlayer for each opponent, setting or clearing the flag. Otherwise the existing
    /// flags stay as they are.
    /// </summary>
    private bool AI_ShouldPotentialyBagPlayers()
    {
        if (attributeSkill > 2 && AI_evaluateGetBidChance(false, -1))
        {
            foreach (Player player in tourneyOpponents)
            {
                if (AI_ShouldPotentialyBagPlayer(player))
                {
                    AI_ShouldBagPlayer[player.getID()] = true;
                    Debug.Log(this.myName + " AI_ShouldPotentialyBagPlayer: " + player.GetComponent<Player>().GetCutthroatName());
                }
                else
                {
                    AI_ShouldBagPlayer[player.getID()] = false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True only when the value from AI_getTwoFortySuitValue(false) is strictly greater than
    /// getTwoFortyStratValue(); equal values give false.
    /// </summary>
    private bool AI_shouldBidTwoForty()
    {

        float stratValue = AI_getTwoFortySuitValue(false);
        if (stratValue > getTwoFortyStratValue())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bonus for discarding a card that carries a catch award. It is 0 when
    /// getPotentialBidGreaterValue exceeds 1, and the negative maximum when willLoseAward says the
    /// award would be lost. Otherwise, for a card with hasCatchAward and a zero getMySuitCount for
    /// its suit, each other player adds MAXCARDS_INHAND for not having made their bid and adds it
    /// again for lacking a catch award.
    /// </summary>
    private int AI_getPotentialAwardSluffBonus(PlayerCard card)
    {
        if (getPotentialBidGreaterValue() > 1)
        {
            return 0;
        }

        int AwardModifier = 0;
        if (!willLoseAward(card, false))
        {
            if (card.hasCatchAward())
            {
                if (getMySuitCount(card.getSuit()) > 0)
                {
                    return AwardModifier;
                }
                foreach (Player player in Dealer.dealer.gamePlayers)
                {
                    if (player.getID() != this.ID)
                    {
                        if (!player.hasMadeBid(false))
                        {
                            AwardModifier += Dealer.MAXCARDS_INHAND;
                        }
                        if (!player.hasCatchAward())
                        {
                            AwardModifier += Dealer.MAXCARDS_INHAND;
                        }
                    }
                }
            }
        }
        else
        {
            AwardModifier = Dealer.MAXCARDS_INHAND * -1;
        }
        return AwardModifier;
    }

    /// <summary>
    /// At skill 4 and above, true when playing card would lose an award and AI_SkipTimes for its
    /// suit is already positive. Lower skill never skips.
    /// </summary>
    private bool AI_ShouldSkipCauseAward(PlayerCard card, bool hasAwardValue)
    {
        if (attributeSkill < 4)
        {
            return false;
        }
        if (willLoseAward(card, hasAwardValue))
        {
            if (AI_SkipTimes[card.getSuit()] > 0)
            {
                Debug.Log("sKIPPING should not be called more than once: "
                    + ScoreKeeper.gameScoreKeeper.getCardRankName(card, -1, -1));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Bags expected from this player plus those expected from the player that getOtherPlayer
    /// returns for opponent.
    /// </summary>
    private int AI_getTotalPotentialBagsTaken(Player opponent)
    {
        return AI_getPotentialBagsTaken() + getOtherPlayer(opponent).AI_getPotentialBagsTaken();
    }
    /// <summary>
    /// For example 10 bags this game minus (3 + 2) expected leaves 5. The result can go negative
    /// when more bags are expected than remain.
    /// </summary>
    private int AI_getTotalPotentialRemainingBags(Player opponent)
    {
        return Game.CardGame.getBagsThisGame() - AI_getTotalPotentialBagsTaken(opponent);
    }

    /// <summary>
    /// True when this player is flagged to cover or to feed any of the Dealer.MAXPLAYERS seats.
    /// AI_ShouldPotentialySetPlayer uses this to keep setting open despite a bid of 2 or less.
    /// </summary>
    private bool AI_ShouldAlterLowBidStratgy()
    {
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            if (AI_ShouldCoverPlayer[i] || AI_ShouldFeedPlayer[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether to play to set opponent this hand. Several checks come first, each of which
    /// rejects: the opponent being this player, an opponent who has made the bid, a bid of 2 or
    /// less without cover or feed duties, the helped player, a covered opponent, and one that
    /// couldPlayerWin rejects. After that, bag limits, a spade-run shortcut and trick counts
    /// decide.
    /// </summary>
    private bool AI_ShouldPotentialySetPlayer(Player opponent)
    {
        if (opponent.ID == this.ID)
        {
            return false;
        }
        if (opponent.hasMadeBid(allowedCheats))
        {
            return false;
        }
        if ((getBid() <= 2) && !AI_ShouldAlterLowBidStratgy())
        {
            return false;
        }
        if ((allowedCheats) && helpScenarioPlayerName == opponent.GetCutthroatName())
        {
            //Don't Set Players we are helping
            return false;
        }
        if (AI_ShouldCoverPlayer[opponent.ID])
        {
            return false;
        }


        if (!couldPlayerWin(opponent))
        {
            return false;
        }
        // Bags still available this game after those caught this hand, for example 10 - 7 = 3.
        int BagsRemaining = Game.CardGame.getBagsThisGame() - Game.CardGame.getBagsCaughtThisHand();


        // Above skill 3, AI_isBagsWorthTakingToSetPlayer is consulted once more than 1 bag
        // remains. Skill 2 or 3 tolerates up to 2 remaining bags before consulting it, and lower
        // skill skips the check.
        if (attributeSkill > 3)
        {
            //If after taking all the tricks the bags are gone and it
            //won't create a better position tihe AI shouldn't try to win the hand
            if (BagsRemaining > 1)
            {
                if (!AI_isBagsWorthTakingToSetPlayer(opponent))
                {
                    Debug.Log("Way to many bags left, let's not try to set anyone: " + BagsRemaining);
                    return false;
                }
            }
        }
        else if (attributeSkill > 1)
        {
            if (BagsRemaining > 2)
            {
                if (!AI_isBagsWorthTakingToSetPlayer(opponent))
                {
                    Debug.Log("Way to many bags left, let's not try to set anyone: " + BagsRemaining);
                    return false;
                }
            }
        }

        // With allowedCheats set, the deficit also subtracts this player's own iNumAutoTricks.
        int trickDeficite = AI_getTrickDeficit(opponent, allowedCheats);
        // If the AI only has spades left, there are enough trickes to defend a strong bid and the cards aren't out
        // the AI might should just clean up and lead with high barrels
        int cardsToPlay = Game.CardGame.getCardsLeftToPlay();
        // When every card left to play here is a spade and AI_IsOutOfSuit (possibly a coin flip at
        // low skill) says the other player holds none, the decision rests on spades alone.
        if ((getMySuitCount(SPADES) == cardsToPlay) && AI_IsOutOfSuit(getOtherPlayer(opponent).getID(), SPADES))
        {
            int opponentSpadeCount = AI_getGameSuitCount(SPADES) - getMySuitCount(SPADES);
            foreach (PlayerCard card in hand)
            {
                if (!card.isPlayed())
                {
                    // Each unplayed spade with getHighCount() of zero cancels one spade held by
                    // others. For example 3 outstanding spades cancelled by 3 such spades leaves
                    // 0, so the set is attempted.
                    if ((card.getSuit() == SPADES) && (card.getHighCount() == 0))
                    {
                        opponentSpadeCount--;
                    }
                }

            }
            if (opponentSpadeCount <= 0)
            {
                Debug.Log("Opponennt doesn't have enough high spades to last, take them out");
                return true;
            }
            else
            {
                Debug.Log("Oppoment has to many high spades, let them be");
                return false;
            }

        }

        // For example 1 bag left, 5 spades of which 2 are counted as trump tricks, and a deficit
        // of 2: 5 - 2 = 3 > 2, so the AI tries to set.
        if ((BagsRemaining <= 1) && (getMySuitCount(SPADES) - numTrumpTricks) > trickDeficite)
        {
            Debug.Log("bagsRemaining <= 1 Trying to rain Spades numTrumpTricks: " + numTrumpTricks + " trickDeficet: " + trickDeficite + " bagsRemaining: " + BagsRemaining);
            return true;
        }

        // With more than 6 cards to play, more than 2 remaining bags blocks the set. The only
        // exception is exactly 3 bags against an opponent bid of 7 or more.
        if (cardsToPlay > 6)
        {
            if (BagsRemaining > 2)
            {
                if (BagsRemaining == 3)
                {
                    if (opponent.getBid() < 7)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        // MAXCARDS_INHAND minus the table's total bid and the bags caught this hand. For example,
        // a total bid one short of MAXCARDS_INHAND with no bags caught leaves 1, which passes.
        int handsLeft = Dealer.MAXCARDS_INHAND - Game.CardGame.TOTAL_BID - Game.CardGame.getBagsCaughtThisHand();
        if (handsLeft > 2)
        {
            return false;
        }

        // A deficit larger than the cards left means opponent cannot reach the bid anyway, so no
        // effort is spent.
        if (trickDeficite > cardsToPlay)
        {
            Debug.Log("Player is set, start sluffing: " + opponent.GetCutthroatName());
            return false;
        }

        // The set is attempted only when the count of cards this player can take reaches every
        // card left to play.
        int myTakeValue = AI_getPotentialSetPlayerValue(opponent);
        Debug.Log("Myname: " + myName + " myTakeValue: " + myTakeValue + " Opponent: " + opponent.GetCutthroatName() + " opponentTakeValue: " + cardsToPlay);
        if (myTakeValue >= cardsToPlay)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Decides whether to feed extra tricks to opponent. It refuses for this player itself, when
    /// this player bid nil, for the helped player, and when this player bid 6 or more without
    /// making it yet. It also refuses when 1 or fewer bags remain, for a covered opponent, for an
    /// opponent at Dealer.MAX_BAGS, for an opponent who bid more than 2, and for one who already
    /// took bags this hand.
    /// </summary>
    private bool AI_ShouldPotentialyBagPlayer(Player opponent)
    {
        if (opponent.ID == this.ID)
        {
            return false;
        }
        if (HasPlayerBidANil(this.ID))
        {
            return false;
        }
        if (helpScenarioPlayerName != string.Empty && helpScenarioPlayerName == opponent.GetCutthroatName())
        {
            //Don't Set Players we are helping
            return false;
        }
        if (getBid() >= 6 && !hasMadeBid(true))
        {
            return false;
        }
        if ((Game.CardGame.getBagsThisGame() - Game.CardGame.getBagsCaughtThisHand()) <= 1)
        {
            return false;
        }
        if (AI_ShouldCoverPlayer[opponent.ID])
        {
            return false;
        }
        if (opponent.getBags() >= Dealer.MAX_BAGS)
        {
            //if this player has maxed out the board, let him die with all those bags
            return false;
        }
        if (opponent.getBid() > 2)
        {
            return false;
        }
        if (opponent.GetBagsThisHand > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Scores a card for a lead that draws out spades. A spade scores its
    /// getNotTakeTrickChanceAverage. Any other card scores its take chance, boosted by
    /// FAVORED_SUIT_BONUS when no other player holds its suit, or by 100 when an opponent is void
    /// in the suit but not in spades. Only in those two cases does a bid value of at least 0.6 add
    /// a further twice MAXCARDS_INHAND.
    /// </summary>
    private int AI_getForceSpadesValue(PlayerCard card)
    {

        if (card.getSuit() == SPADES)
        {
            return card.getNotTakeTrickChanceAverage();
        }
        int AIAutoTrickValue = 0;
        if (card.getBidValue() >= 0.6f)
        {
            AIAutoTrickValue = Dealer.MAXCARDS_INHAND * 2;
        }

        int LowCardSuitTotal = AI_getGameSuitCount(card.getSuit()) - mySuitCount[card.getSuit()];
        if (LowCardSuitTotal <= 0)
        {
            return (FAVORED_SUIT_BONUS + AIAutoTrickValue + card.getTakeTrickChance());
        }
        if (AI_checkIfPlayerOutOfSuit(tourneyOpponents[0].getID(), card.getSuit())
            && !AI_checkIfPlayerOutOfSuit(tourneyOpponents[0].getID(), SPADES))
        {
            return (100 + AIAutoTrickValue + card.getTakeTrickChance());
        }
        if (AI_checkIfPlayerOutOfSuit(tourneyOpponents[1].getID(), card.getSuit())
            && !AI_checkIfPlayerOutOfSuit(tourneyOpponents[1].getID(), SPADES))
        {
            return (100 + AIAutoTrickValue + card.getTakeTrickChance());
        }

        return card.getTakeTrickChance();
    }

    /// <summary>
    /// Counts the unplayed cards in hand likely to win a trick against opponent, or returns 100
    /// when this player can run the remaining spades. A non-trump counts when opponent can follow
    /// suit and its take chance is positive, or when opponent is void in both its suit and spades.
    /// A trump counts when opponent is out of spades or its take chance is positive.
    /// </summary>
    private int AI_getPotentialSetPlayerValue(Player opponent)
    {
        int takeValue = 0;

        int LowCardSuitTotal = AI_getGameSuitCount(SPADES) - mySuitCount[SPADES];
        Player otherPlayer = getOtherOpponent(opponent);
        int IAintgoTAKEthisONE = 0;
        // Unless the other opponent is known to be out of spades, one of their spades is reserved
        // as one this player will not take.
        if (!AI_checkIfPlayerOutOfSuit(otherPlayer.getID(), SPADES))
        {
            IAintgoTAKEthisONE++;
        }
        LowCardSuitTotal -= IAintgoTAKEthisONE;

        // A run is possible only when this player holds at least as many spades as the others hold
        // minus the reserved one. For example 4 held against 5 outstanding less 1 = 4 qualifies.
        bool checkForRunSpades = mySuitCount[SPADES] >= (AI_getGameSuitCount(SPADES) - mySuitCount[SPADES] - IAintgoTAKEthisONE);
        foreach (PlayerCard card in hand)
        {
            if (!card.isPlayed())
            {
                if (checkForRunSpades)
                {
                    if (card.isTrump())
                    {
                        // Each high trump cancels one outstanding spade. Once none remain
                        // uncovered, 100 signals that the rest can be run.
                        if (card.isHighCardOfSuit())
                        {
                            LowCardSuitTotal--;
                        }
                        //if I got the rest of the suit, take them all
                        if (LowCardSuitTotal <= 0)
                        {
                            Debug.Log("AI attempting to run them to set: " + opponent.GetCutthroatName());
                            return 100;
                        }
                    }
                    else if ((!card.isHighCardOfSuit()) && (!AI_checkIfPlayerOutOfSuit(opponent.ID, card.getSuit())))
                    {
                        //Can't check for run without a high card lead, and all the trump
                        checkForRunSpades = false;

                    }
                }

                if (!card.isTrump())
                {
                    if (!(AI_checkIfPlayerOutOfSuit(opponent.ID, card.getSuit())))
                    {
                        if (card.getTakeTrickChance() > 0)
                        {
                            takeValue++;
                        }
                    }
                    else
                    {
                        if (AI_checkIfPlayerOutOfSuit(opponent.ID, SPADES))
                        {
                            takeValue++;
                        }
                    }

                }
                else
                {
                    if (AI_checkIfPlayerOutOfSuit(opponent.ID, SPADES))
                    {
                        takeValue++;
                    }
                    else if (card.getTakeTrickChance() > 0)
                    {
                        takeValue++;
                    }
                }
            }
        }
        return takeValue;
    }

    /// <summary>
    /// Decides whether to run spades and high cards. It refuses without any auto trick or high
    /// non-spade card, and while a helped player (with allowedCheats set) has not yet made the bid.
    /// It also refuses when an opponent who has not made the bid needs more tricks than the cards
    /// left after this player's auto tricks.
    /// </summary>
    private bool AI_souldRunThem(int highNoneSpadeCards)
    {
        //If the AI doesn't have atleast one high card, then why are we doing this
        if (iNumAutoTricks == 0 && highNoneSpadeCards == 0)
        {
            return false;
        }
        if (allowedCheats)
        {
            if (tourneyOpponents[0].GetCutthroatName() == helpScenarioPlayerName)
            {
                if (!tourneyOpponents[0].hasMadeBid(allowedCheats))
                {
                    return false;
                }
            }
            if (tourneyOpponents[1].GetCutthroatName() == helpScenarioPlayerName)
            {
                if (!tourneyOpponents[1].hasMadeBid(allowedCheats))
                {
                    return false;
                }
            }
        }
        //Should never go over the cards left to play or are to much of a risk
        int opponent1BidLeft = tourneyOpponents[0].getBidLeft();
        int opponent2BidLeft = tourneyOpponents[1].getBidLeft();

        bool playerMadeBidsAreSafe = true;
        // Spades held by others, stored as a float so that the per-opponent share below keeps its
        // fraction.
        float SpadesLeft = AI_getGameSuitCount(Dealer.TRUMP_SUIT) - mySuitCount[Dealer.TRUMP_SUIT];
        if (!tourneyOpponents[0].hasMadeBid(allowedCheats))
        {
            // For example 6 cards left minus 3 auto tricks leaves 3, so an opponent who needs 4
            // more makes the run unsafe.
            if (Game.CardGame.getCardsLeftToPlay() - iNumAutoTricks < opponent1BidLeft)
            {
                playerMadeBidsAreSafe = false;
            }
        }

        // The second opponent is checked only while the first opponent's result is safe.
        if (playerMadeBidsAreSafe && !tourneyOpponents[1].hasMadeBid(allowedCheats))
        {
            if (Game.CardGame.getCardsLeftToPlay() - iNumAutoTricks < opponent2BidLeft)
            {
                playerMadeBidsAreSafe = false;
            }
            else
            {
                playerMadeBidsAreSafe = true;
            }
        }


        if (!playerMadeBidsAreSafe)
        {
            return false;
        }

        // This player still needs every remaining trick, for example 4 tricks with 4 cards left,
        // so it must run.
        if (getBidLeft() == Game.CardGame.getCardsLeftToPlay())
        {
            return true;
        }

        float spadesAccountedFor = 0;
        bool isSpadeRun = false;

        // When others hold more spades than this player, count the opponents not known to be out
        // of spades. Otherwise a run needs the auto tricks to cover every outstanding spade, and
        // the cards left after auto tricks and high non-spade cards to cover both opponents'
        // remaining bids.
        if (SpadesLeft > mySuitCount[Dealer.TRUMP_SUIT])
        {
            for (int i = 0; i < tourneyOpponents.Length; i++)
            {
                if (!(AI_checkIfPlayerOutOfSuit(tourneyOpponents[i].getID(), Dealer.TRUMP_SUIT)))
                {
                    spadesAccountedFor++;
                }
            }

        }
        else
        {
            if (iNumAutoTricks >= SpadesLeft)
            {
                if ((Game.CardGame.getCardsLeftToPlay() - (iNumAutoTricks + highNoneSpadeCards) >= (tourneyOpponents[0].getBidLeft() + tourneyOpponents[1].getBidLeft())))
                {
                    isSpadeRun = true;
                }
            }
        }
        if (!isSpadeRun)
        {
            if (spadesAccountedFor > 0)
            {
                // Average outstanding spades per opponent holding them, for example 5 spades over
                // 2 holders gives 2.5.
                spadesAccountedFor = SpadesLeft / spadesAccountedFor;

                if (iNumAutoTricks > 0)
                {
                    // With auto tricks, the run needs them to cover that average, or the spades
                    // beyond the auto tricks to cover what is left of it. For example an average
                    // of 2.5, 2 auto tricks and 4 spades gives 2 ≥ 0.5.
                    if ((iNumAutoTricks >= spadesAccountedFor) ||
                        (getMySuitCount(Dealer.TRUMP_SUIT) - iNumAutoTricks >= (spadesAccountedFor - iNumAutoTricks)))
                    {
                        if ((Game.CardGame.getCardsLeftToPlay() - (iNumAutoTricks + highNoneSpadeCards) >= (tourneyOpponents[0].getBidLeft() + tourneyOpponents[1].getBidLeft())))
                        {
                            Debug.Log("Should i be running them?");
                            isSpadeRun = true;
                        }
                    }
                }
            }
            else if ((Game.CardGame.getCardsLeftToPlay() - (iNumAutoTricks + highNoneSpadeCards) >= (tourneyOpponents[0].getBidLeft() + tourneyOpponents[1].getBidLeft())))
            {
                // Reached when no opponent is counted as holding spades, or when the auto-trick
                // test above failed. Only the cards-against-bids test applies here.
                isSpadeRun = true;
            }
        }

        Debug.Log("Runtme value = " + (Game.CardGame.getCardsLeftToPlay() - (iNumAutoTricks + highNoneSpadeCards)) + " highNoneSpadeCards: " + highNoneSpadeCards);
        return isSpadeRun;
    }


    /// <summary>
    /// The card's rank lowered by the award modifier from AI_getPlayAwardMod.
    /// </summary>
    private int AI_getCardValueByRankNegAward(PlayerCard card, bool hasAwardValue)
    {
        int takeValue = card.getRank();
        takeValue -= AI_getPlayAwardMod(card, hasAwardValue);

        return takeValue;
    }

    /// <summary>
    /// The card's getTakeTrickChanceBid raised by the award modifier.
    /// </summary>
    private int AI_getCardValueByTakePosAward(PlayerCard card, bool hasAwardValue)
    {
        int takeValue = card.getTakeTrickChanceBid();
        takeValue += AI_getPlayAwardMod(card, hasAwardValue);

        return takeValue;
    }

    /// <summary>
    /// For a powerful play the award modifier is subtracted from the take chance. Otherwise it is
    /// added, and a bid card gains a further MAXCARDS_INHAND.
    /// </summary>
    private int AI_getCardValueByTakePowNegAward(PlayerCard card, bool hasAwardValue, bool powerful)
    {
        int takeValue = card.getTakeTrickChance();

        if (powerful)
        {
            takeValue -= AI_getPlayAwardMod(card, hasAwardValue);
        }
        else
        {
            takeValue += AI_getPlayAwardMod(card, hasAwardValue);
            if (card.isBid())
            {
                //We need to get rid of our bid cards, but prefer you don't lead with them
                takeValue += Dealer.MAXCARDS_INHAND;
            }
        }

        return takeValue;
    }

    /// <summary>
    /// Uses the same suit evaluation as the other bid checks but with nil scoring, and bids nil
    /// only when it strictly exceeds getNillStratValue().
    /// </summary>
    private bool AI_shouldBidNill()
    {
        Debug.Log("Testing if should bid nil");
        float stratValue = AI_getTwoFortySuitValue(true);
        if (stratValue > getNillStratValue())
        {
            return true;
        }
        return false;
    }

    private bool AI_shouldBidOneFifty()
    {
        // True only when the value from AI_getTwoFortySuitValue(false) is strictly greater than
        // getOneFigtyStratValue().
        float stratValue = AI_getTwoFortySuitValue(false);
        if (stratValue > getOneFigtyStratValue())
        {
            return true;
        }
        return false;
    }

    private bool AI_LowLevelRandomPlayHigh()
    {
        // True exactly when hasMadeBid(false) holds.
        if (hasMadeBid(false) && UnityEngine.Random.value > 0.2f)
        {
            return true;
        }

        return hasMadeBid(false);
    }

    /// <summary>
    /// Returns iPotentialBagsTaken cast to byte, which keeps only its low 8 bits.
    /// </summary>
    byte AI_getPotentialBagsTaken()
    {
        return (byte)iPotentialBagsTaken;
    }

    /// <summary>
    /// Average take chance of this player's unplayed cards in suit, using integer division by
    /// mySuitCount. For example chances of 30, 50 and 70 over 3 cards give 50. It returns -1000
    /// when mySuitCount for the suit is zero.
    /// </summary>
    private int AI_getSuitPowerAverage(int suit)
    {
        if (mySuitCount[suit] > 0)
        {
            int value = 0;
            foreach (PlayerCard card in hand)
            {
                if (!card.isPlayed())
                {
                    if (card.getSuit() == suit)
                    {
                        value += card.getTakeTrickChance();
                    }
                }
            }
            return value / mySuitCount[suit];
        }
        return -1000;
    }

    /// <summary>
    /// Sum of getLowCount over unplayed cards in suit. It returns -1000 when mySuitCount for the
    /// suit is zero.
    /// </summary>
    private int AI_getSuitHighCardTotal(int suit)
    {
        if (mySuitCount[suit] > 0)
        {
            int value = 0;
            foreach (PlayerCard card in hand)
            {
                if (!card.isPlayed())
                {
                    if (card.getSuit() == suit)
                    {
                        value += card.getLowCount();
                    }
                }
            }
            return value;
        }
        return -1000;
    }

    /// <summary>
    /// Return the average high card ranking of your hand. Ignore played cards.
    /// </summary>
    /// <returns></returns>
    private float AI_getHandHighCardAverage()
    {
        int totalValues = 0;
        int totalCards = 0;
        foreach (PlayerCard card in hand)
        {
            if (!card.isPlayed())
            {
                totalValues += card.getHighCount();
                totalCards++;
            }
        }

        // A hand with every card played returns 0 and avoids a division by zero. For example, high
        // counts of 0, 2 and 4 average to 2.0.
        if (totalCards > 0)
        {
            return (float)totalValues / (float)totalCards;
        }
        return 0;
    }

    /// <summary>
    /// Return the average high card ranking of the non-spade cards in your hand. Ignore played cards.
    /// </summary>
    /// <returns></returns>
    private float AI_getHandNoneSpadeHighCardAverage()
    {
        int totalValues = 0;
        int totalCards = 0;
        foreach (PlayerCard card in hand)
        {
            if (!card.isPlayed())
            {
                if (!card.IsTrump)
                {
                    totalValues += card.getHighCount();
                    totalCards++;
                }
            }
        }

        // Cards with IsTrump are left out, so a hand of only spades, or with nothing left, returns
        // 0.
        if (totalCards > 0)
        {
            return (float)totalValues / (float)totalCards;
        }
        return 0;
    }

    /// <summary>
    /// Finds the first card in hand of awardCard's suit with rank 10, whether played or not, clears
    /// its bid with setPlayerBid(0) and returns the bid value it held. If no such card exists, it
    /// logs an error and returns 0.
    /// </summary>
    private float AI_AdjustBidForAwardCards(PlayerCard awardCard)
    {
        foreach (PlayerCard card in hand)
        {
            if (card.getSuit() == awardCard.getSuit() && card.getRank() == 10)
            {
                float dump = card.getBidValue();
                card.setPlayerBid(0);
                return dump;
            }
        }
        Debug.LogError("AI_AdjustBidForAwardCards did not find card");

        return 0;
    }

    /// <summary>
    /// Tricks player still needs: bid minus tricks taken, less this player's own iNumAutoTricks
    /// when checkAutoTricks is set. For example a bid of 5, 2 tricks and 1 auto trick gives 2. A
    /// negative result means the bid is already passed.
    /// </summary>
    private int AI_getTrickDeficit(Player player, bool checkAutoTricks = false)
    {
        return checkAutoTricks ? player.getBid() - player.getTricks() - iNumAutoTricks : player.getBid() - player.getTricks();
    }

    /// <summary>
    /// True when this player holds every card of suit counted by AI_getGameSuitCount, including
    /// when both counts are zero.
    /// </summary>
    private bool AI_hasLastOfSuit(int suit)
    {
        return AI_getGameSuitCount(suit) == mySuitCount[suit];
    }

    /// <summary>
    /// Requires this player to hold at least as many spades as everyone else combined. Each
    /// unplayed card passing isHighCardOfSuit then offsets one outstanding spade. The test runs
    /// after every card in hand, so with no outstanding spades it returns true at the first card.
    /// </summary>
    private bool AI_CanRunThem()
    {
        //if i have most or all of the tricks, all the trump and can get that lead, run try to set them
        bool isSpadeRun = mySuitCount[SPADES] >= (AI_getGameSuitCount(SPADES) - mySuitCount[SPADES]);
        if (isSpadeRun)
        {
            int countHighSpadesOut = AI_getGameSuitCount(SPADES) - mySuitCount[SPADES];
            foreach (PlayerCard card in hand)
            {
                if (!card.isPlayed())
                {
                    if (card.isHighCardOfSuit())
                    {
                        countHighSpadesOut--;
                    }
                }
                if (countHighSpadesOut <= 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether to bag the opponent, based on the opponent's bags and bid and on your own bid.
    /// </summary>
    /// <param name="opponent">The person you with to bag.</param>
    /// <param name="mybid">The bid you have made</param>
    /// <returns></returns>
    bool ShouldBagPlayer(Player opponent, int mybid)
    {
        // An opponent with more than 7 bags is bagged whenever their bid is 6 or less, whatever
        // mybid is. With 6 or 7 bags the bid limit is 4 when mybid exceeds 8 and 5 otherwise. An
        // opponent with fewer than 6 bags is never bagged.
        int opponentBags = opponent.getBags();
        //chances are you will Still die
        if (opponentBags > 7)
        {
            if (mybid > 6)
            {
                if (opponent.getBid() <= 6)
                {
                    return true;
                }
            }
            else
            {
                if (opponent.getBid() <= 6)
                {
                    return true;
                }
            }
        }
        else if (opponentBags > 5)
        {
            if (mybid > 8)
            {
                if (opponent.getBid() <= 4)
                {
                    return true;
                }
            }
            else
            {
                if (opponent.getBid() <= 5)
                {
                    return true;
                }

            }
        }
        return false;
    }
}
