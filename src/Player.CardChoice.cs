/*
 * Picks the card a player plays in a trick-taking card game and updates this player's per-hand
 * tracking once a card is chosen. AI_getBestCardPlayType handles two forced cases first. Otherwise
 * it scans the playable cards for situation flags and picks a PlayType from the strategy level and
 * seat position. It then scores every playable card with that play type's value function, adds
 * award and favored-suit bonuses, and keeps the top score, falling back to the lowest card if
 * nothing was chosen. SetPlayedCardValues then adjusts counters such as BidsInSuit, cheapy chances
 * and out-of-suit marks. The remaining members are helper predicates and skill-indexed lookup
 * tables used by the AI elsewhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class Player : MonoBehaviour {

    // Returns the best card for the AI player to play
    public PlayerCard AI_getBestCardPlayType() {

        // Debug-only logging of the hand's high-card averages; the values are not used by the
        // selection below.
        if (Game.DebugMe) {
            float fhmArgsAverage = AI_getHandHighCardAverage();
            float fhmArgsNonSpadeAverage = AI_getHandNoneSpadeHighCardAverage();
            Debug.Log("<<<<<>>>>>>>>>>>>>>>>>>>>>>  highCardAverage: " + fhmArgsAverage + " noneSpadeHCardAverage: " + fhmArgsNonSpadeAverage);
        }

        // If have to play the last card, return the correct card
        if (isLastCard()) {
            // The forced paths below return immediately, so they skip both the scoring and the
            // SetPlayedCardValues bookkeeping at the end of the method. If no card passes
            // canPlayCard here, control falls through to the normal scoring.
            Debug.Log("Player Played last card: " + ID);

            // Play first available card
            for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) {
                if (canPlayCard(hand[i], false)) {
                    return hand[i];
                }
            }
        }
        // Get Last card of suit
        else if (Game.CardGame.LEAD_SUIT != -1 && getMySuitCount(Game.CardGame.LEAD_SUIT) == 1) {

            // Reached when a lead suit is set (LEAD_SUIT is -1 before any card is led) and this
            // player holds exactly one card of it. It returns the first card that canPlayCard
            // accepts, scanning hand slots in order.
            for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) {
                if (canPlayCard(hand[i], false)) {
                    Debug.Log("Last card in suit : " + ScoreKeeper.gameScoreKeeper.getCardRankName(hand[i], -1, -1));
                    return hand[i];
                }
            }
        }

        // Stays null until a play-type branch picks a card; the failsafe near the end relies on
        // null meaning "nothing chosen".
        PlayerCard pBestCard = null;

        Debug.Log("@@@@@@@@@@@@@@@@@@@@------->>>>>>>> AI Player getBestCardPlayType " + name + " Getting Card to Play @@@@@@@@@@@@@@@@@@@");

        // Get initial values
        PlayerCard pHighestCardPlayed = Game.CardGame.getHighCardPlayed();

        // Holds only the legal cards, in hand order. Every scoring loop and the random pick draw
        // from this list, so hand order decides which card wins a tie.
        List<PlayerCard> playCards = new List<PlayerCard>();

        PlayType playType = PlayType.NO_PLAYTYPE;
        bool isAwardAvailableOnTable = false;

        // A catch award already on the table is detected only for skill 2 and up; lower skills
        // always treat the table as award-free.
        if (attributeSkill >= 2) {
            isAwardAvailableOnTable = getHandCatchAward() != 0;
        }
       
        // These flags are filled only when attributeSkill >= 2. Below that they keep their
        // starting values, so allCardsOverHighCard stays true and every other flag stays false.
        bool canTakeImportantAward = false;
        bool canTakeTrick = false;
        bool hasTrashSuitCard = false;
        bool allCardsOverHighCard = true;
        bool hasNoTakeSuitCard = false;
        bool canLeadHighTake = false;
        bool hasBidCard = false;
        // Counts playable non-trump cards for which canHighTakeLow() is true; it is later passed
        // to AI_souldRunThem.
        int iHighTakeCount = 0;

        // Reset before every choice; checkWillTakeTrick can only set it to true, so it latches for
        // the rest of this call once any best-so-far card is expected to win.
        willTakeTrick = false;

        // A single pass collects all situation flags. Each flag is set once and never cleared,
        // except allCardsOverHighCard, which only goes from true to false.
        foreach (PlayerCard pCard in hand) {
            if (canPlayCard(pCard, false)) {

                if (attributeSkill >= 2) {

                    if (!hasBidCard && pCard.isBid()) {
                        hasBidCard = true;
                    }

                    if (!hasNoTakeSuitCard && AI_getNotTakeTrickChanceSuit(pCard) > 0) {
                        hasNoTakeSuitCard = true;
                    }

                    // Only meaningful when leading (no high card on the table yet). It records
                    // that at least one playable card canHighTakeLow().
                    if (pHighestCardPlayed == null && !canLeadHighTake && pCard.canHighTakeLow()) {
                        canLeadHighTake = true;
                    }

                    if (!pCard.IsTrump && pCard.canHighTakeLow()) {
                        iHighTakeCount++;
                    }

                    // Set playType values
                    if (!canTakeImportantAward) {
                        // AI_isAwardWorthTaking is called only when an award exists on the table
                        // or on the card itself; the outer test stops further checks after the
                        // first worthwhile card.
                        if (isAwardAvailableOnTable || pCard.hasCatchAward()) {
                            if (AI_isAwardWorthTaking(pCard, isAwardAvailableOnTable)) {
                                canTakeImportantAward = true;
                            }
                        }
                    }

                    // True only if a card is already winning and every playable card either
                    // follows that card's suit without being lower, or is a spade. Example: high
                    // card is a 9 of the lead suit and the hand can play a 10 of that suit and a
                    // spade, so the flag stays true; a playable 8 of that suit, or any other suit,
                    // clears it. When leading, it is cleared at once.
                    if (allCardsOverHighCard) {
                        if (pHighestCardPlayed != null) {
                            if (pCard.getSuit() == pHighestCardPlayed.getSuit()) {
                                if (pCard.getRank() < pHighestCardPlayed.getRank()) {
                                    allCardsOverHighCard = false;
                                }
                            }
                            else if (pCard.getSuit() != SPADES) {
                                allCardsOverHighCard = false;
                            }
                        }
                        else {
                            allCardsOverHighCard = false;
                        }
                    }

                    // isTrashSuit is checked per playable card; the flag later adds a 300
                    // preference in PLAYTYPE_HIGH_CARDS.
                    if (!hasTrashSuitCard && isTrashSuit(pCard.getSuit())) {
                        hasTrashSuitCard = true;
                    }

                    // When following, AI_canTakeTrick compares the card against the current
                    // winner. When leading, canHighTakeLow() stands in for "can win".
                    if (!canTakeTrick) {
                        if (pHighestCardPlayed != null) {
                            if (AI_canTakeTrick(pCard, pHighestCardPlayed)) {
                                canTakeTrick = true;
                            }
                        }
                        else if (pCard.canHighTakeLow()) {
                            canTakeTrick = true;
                        }
                    }
                }

                playCards.Add(pCard);
            }
        }

        // Stays -1 unless AI_getLeadPlayType (through ref) or the TAKE_LOW_SLUFF_HIGH branch sets
        // it. At -1 no card's suit matches, so FAVORED_SUIT_BONUS is never added.
        int iFavoredSuit = -1;

        bool canGetBid = false;
        // Bid evaluation is skipped below skill 2, leaving canGetBid false for the seat-based play
        // type choice.
        if (attributeSkill >= 2) {
            canGetBid = AI_evaluateGetBidChance(true, 0);
        }
        Debug.Log("The AI thinks it can get its bid: " + canGetBid);

        // The strategy levels 0 and 1 override seat position. Only higher strategies choose
        // between the lead, last-seat and middle-seat play type functions.
        if (myStrategy == Strategy.STRATEGY_LEVEL_0) {
            playType = PlayType.PLAYTYPE_RANDOM;
        }
        else if (myStrategy == Strategy.STRATEGY_LEVEL_1) {
            playType = PlayType.PLAYTYPE_LEVEL_1;
        }
        else if (isLeadPlayer()) {
            playType = AI_getLeadPlayType(ref iFavoredSuit, canTakeImportantAward, canGetBid, hasNoTakeSuitCard, hasBidCard, canLeadHighTake);
        }
        else if (isLastPlayer()) { 
            playType = AI_getLastPlayType(canTakeImportantAward, canGetBid, canTakeTrick, hasNoTakeSuitCard);
        }
        else {
            playType = AI_getMidPlayType(canTakeImportantAward, canGetBid, canTakeTrick);
        }

        // Called with the chosen play type after willTakeTrick was reset, and before any scoring
        // loop runs.
        getTakeTrick(playType);

        if (playType == PlayType.NO_PLAYTYPE) {
            Debug.LogError("playType == PlayType.NO_PLAYTYPE");
        }

        //Hack For Random Bots
        if (playType == PlayType.PLAYTYPE_RANDOM) {
            // Range with integer arguments excludes the upper bound, so any index from 0 to
            // Count-1 can be picked. An empty list would make Count 0 and the indexer would throw.
            int iRandomCard = UnityEngine.Random.Range(0, playCards.Count);
            pBestCard = playCards[iRandomCard];

            Debug.Log("PLAYTYPE_RANDOM Card: " + pBestCard.getCardRankName());
        }

        // ======= START LEVEL 1 BOTS ========
        else if (playType == PlayType.PLAYTYPE_LEVEL_1) {
            // Every scoring branch starts from -10000 so that the first card always beats it, as
            // long as its score is above that.
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {

                // The base score is the card rank; the adjustments below depend on seat and on
                // whether the bid is already made.
                int iValue = pCard.getRank();

                // If lead player
                if (isLeadPlayer()) {

                    if (!hasMadeBid(true)) {
                        if (pCard.isHighCardOfSuit()) {
                            // While leading without the bid made, high cards of a suit and bid
                            // cards each gain HIGHEST_CARD_RANK, pushing them ahead of plain
                            // cards.
                            iValue += Dealer.HIGHEST_CARD_RANK;
                        }

                        // Add value for bid cards
                        if (pCard.isBid()) {
                            iValue += Dealer.HIGHEST_CARD_RANK;
                        }

                        // Make it less likely trump will be played
                        if (pCard.isTrump()) {
                            // Integer division: a trump of rank 9 that is neither high nor bid
                            // scores 9 / 3 = 3, so it usually loses to plain cards.
                            iValue /= 3;
                        }
                    }
                    else {
                        // Once the bid is made, the lead prefers cards whose not-take-trick value
                        // is high, and trump is pushed down by MAXCARDS_INHAND.
                        iValue += pCard.getNotTakeTrickValue();

                        if (pCard.isTrump()) {
                            iValue -= Dealer.MAXCARDS_INHAND;
                        }
                    }
                }
                else if (pCard.getSuit() == Game.CardGame.LEAD_SUIT) {
                    // Following the lead suit before the bid is made: a bid card's rank is halved
                    // and a random amount is added, with Range(1, HIGHEST_CARD_RANK) excluding the
                    // upper bound.
                    if (!hasMadeBid(true)) {
                        if (pCard.isBid()) {
                            iValue /= 2;
                            iValue += UnityEngine.Random.Range(1, Dealer.HIGHEST_CARD_RANK);
                        }
                    }
                    else if (getMyBidCodeValue() <= 2) {
                        // With the bid made and a bid code value of 2 or less, the rank is
                        // replaced entirely by the not-take-trick value.
                        iValue = pCard.getNotTakeTrickValue();
                    }
                }
                else if (!hasMadeBid(true)) {
                    // Off-suit and bid still needed: trump is boosted so that the bot trumps in.
                    if (pCard.isTrump()) {
                        iValue += Dealer.HIGHEST_CARD_RANK;
                    }
                }
                else {
                    // Off-suit with the bid already made: bid cards and trump are each pushed down
                    // by HIGHEST_CARD_RANK; a card that is both loses twice that.
                    if (pCard.isBid()) {
                        iValue -= Dealer.HIGHEST_CARD_RANK;
                    }

                    if (pCard.isTrump()) {
                        iValue -= Dealer.HIGHEST_CARD_RANK;
                    }
                }

                // Strict greater-than means the earliest card in playCards keeps a tie.
                if (iValue > iActValue) {
                    pBestCard = pCard;
                    iActValue = iValue;
                    Debug.Log("PLAYTYPE_LEVEL_1 Card: " + pBestCard.getCardRankName() + " with a value of: " + iValue);
                }
            }
        }
        // ======= END LEVEL 1 BOTS ========

        else if (playType == PlayType.PLAYTYPE_LEAD_BID_ONLY) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_LEAD_BID_ONLY");
            pBestCard = null; // to deal with playEmptyCard
            int iActValue = -10000;

            // Never set to true in this method; it is only passed through to
            // AI_getLeadBidOnlyValue and logged.
            bool shouldLeadBagger = false;

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                // Computed against the current table winner. When leading, pHighestCardPlayed is
                // null, and isMorePowerful handles that case.
                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // bNotOverrideBid is true for bid cards, for strategies at or above
                // STRATEGY_SUPERHUMAN, or when the award bonus equals exactly MAXCARDS_INHAND; the
                // same test repeats in most branches below.
                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // Use the fucntion for debugging purposes
                iValue = AI_getLeadBidOnlyValue(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable, shouldLeadBagger);

                // For cards that can be taken care of with 1 trick
                // then let's try to take the trick with high cards
                if (pCard.isBid() && BidsInSuit[pCard.getSuit()] == 1 && getMySuitCount(pCard.getSuit()) == 3) {
                    // A bid card in a suit with one bid card left, when this player holds three
                    // cards of that suit, gains MAXCARDS_INHAND.
                    iValue += Dealer.MAXCARDS_INHAND;
                }

                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                // The favored-suit bonus is withheld whenever some playable card could lead and
                // take high.
                if (!canLeadHighTake) {
                    if (iFavoredSuit == pCard.getSuit()) {
                        iValue += FAVORED_SUIT_BONUS;
                    }
                }

                Debug.Log("AI_getSluffLowChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit: " + iFavoredSuit + " shouldLeadBagger: " + shouldLeadBagger);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_SLUFF_LOWEST) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_SLUFF_LOWEST");
            pBestCard = null; // to deal with playEmptyCard
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // Use the fucntion for debugging purposes
                iValue = AI_getSluffLowChance(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable);

                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }

                Debug.Log("AI_getSluffLowChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit: " + iFavoredSuit + " shouldLeadBagger: ");
                // Greater-or-equal here, unlike most branches, so on a tie the later card in
                // playCards wins.
                if (iValue >= iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_SLUFF_HIGHEST) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_SLUFF_HIGHEST");
            pBestCard = null; // to deal with playEmptyCard
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // Same scoring shape as the branches around it: value function, plus award bonus,
                // plus favored-suit bonus, with a running maximum.
                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // Use this function for debugging
                iValue = AI_getSluffHighValueMidPlayer(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable);
                
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }

                Debug.Log("AI_getSluffHighChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus);
                // Strict comparison, so the first of several equal scores is kept.
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_TAKE_LOW_SLUFF_HIGH");
            pBestCard = null; // to deal with playEmptyCard
            int iActValue = -10000;

            // Only the lead player with STRATEGY_ONLY_BID picks a favored suit here, overriding
            // whatever AI_getLeadPlayType set.
            if (isLeadPlayer() && myStrategy == Strategy.STRATEGY_ONLY_BID) {
                iFavoredSuit = AI_getBestLeadSuit(myStrategy, false);
            }

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // Set isAwardAvailableOnTable to true if a card has a special award, so that no points are wasted in the hand
                if (isAwardAvailableOnTable == false && iAwardBonus > 0) {
                    // Once any card earns a positive award bonus, the flag stays true for the
                    // later cards in this loop; earlier cards were scored with the old value.
                    isAwardAvailableOnTable = true;
                }

                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // willTakeTrick passed here reflects the best card found so far in this loop,
                // because checkWillTakeTrick below may have set it on an earlier iteration.
                iValue = AI_getTakeLowSluffHighValue(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable, canGetBid, willTakeTrick);

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }


                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                Debug.Log("AI_getTakeLowSluffHighChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " total: " + (iValue+iAwardBonus));
                // Strict greater-than keeps the first card among ties.
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }
        else if (playType == PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_TAKE_HIGH_SLUFF_LOW");
            pBestCard = null;
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // Use this function for debugging purposes
                iValue = AI_getTakeHighSluffLowChance(pCard, pbIsMorePowerful, canTakeTrick);
                // This branch has no bNotOverrideBid, and its value function gets canTakeTrick
                // rather than the award flag.
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }

                Debug.Log("AI_getTakeLowSluffLowChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus);
                // Greater-or-equal lets a later card in playCards replace an equal-scoring earlier
                // one.
                if (iValue >= iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_TAKE_LOW_SLUFF_LOW");
            pBestCard = null;
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // Set isAwardAvailableOnTable to true if a card has a special award, so that no points are wasted in the hand
                if (isAwardAvailableOnTable == false && iAwardBonus > 0) {
                    isAwardAvailableOnTable = true;
                }

                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // The last argument is fixed to false; the MID variant below calls the same
                // function with the same arguments.
                iValue = AI_getTakeLowSluffLowChance(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable, canGetBid, false);

                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }

                Debug.Log("AI_getTakeLowSluffLowChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit:" + iFavoredSuit + " canGetBid:" + canGetBid);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_MID_TAKE_LOW_SLUFF_LOW) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_MID_TAKE_LOW_SLUFF_LOW");
            pBestCard = null; // To deal with PlayEmptyCard
            int iActValue = -10000;

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                // Set isAwardAvailableOnTable to true if a card has a special award, so that no points are wasted in the hand
                if (isAwardAvailableOnTable == false && iAwardBonus > 0) {
                    isAwardAvailableOnTable = true;
                }

                // Important to check for this because a card has to be taken
                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // The scoring is identical to PLAYTYPE_TAKE_LOW_SLUFF_LOW; only the play type
                // label and log text differ.
                iValue = AI_getTakeLowSluffLowChance(pCard, pbIsMorePowerful, bNotOverrideBid, isAwardAvailableOnTable, canGetBid, false);

                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (iFavoredSuit == pCard.getSuit()) {
                    iValue += FAVORED_SUIT_BONUS;
                }

                Debug.Log("AI_getTakeLowSluffLowChance pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit:" + iFavoredSuit + " canGetBid:" + canGetBid);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_HIGH_BID_CARDS) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_HIGH_BID_CARDS");
            pBestCard = null;
            int iActValue = -10000;

            // Only the lead player asks AI_souldRunThem; when following, shouldRunThem stays false
            // and the favored-suit bonus always applies.
            bool shouldRunThem = false;
            if (isLeadPlayer()) {
                shouldRunThem = AI_souldRunThem(iHighTakeCount);
            }

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);

                // A singleton card that is the high card of its suit, with AI_gameSuitCount for
                // that suit above 1, is taken at once. The break skips scoring, award bonuses and
                // checkWillTakeTrick for it.
                if (getMySuitCount(pCard.getSuit()) == 1 && pCard.isHighCardOfSuit() && AI_gameSuitCount[pCard.getSuit()] > 1) {
                    pBestCard = pCard;
                    break;
                }

                // The award modifier is computed as if the card is more powerful (true), whatever
                // isMorePowerful returned.
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, true, allCardsOverHighCard);

                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                // The third argument true distinguishes this branch from
                // PLAYTYPE_HIGH_NON_BID_CARDS, which passes false.
                iValue = AI_getTakeHighValue(pCard, bNotOverrideBid, true, shouldRunThem);
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                // When running high cards, the favored-suit bonus is skipped so that suit
                // preference does not change the run order.
                if (!shouldRunThem) {

                    if (iFavoredSuit == pCard.getSuit()) {
                        iValue += FAVORED_SUIT_BONUS;
                    }
                }
                Debug.Log("AI_getTakeHighChance BidCards pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit: " + iFavoredSuit + " shouldRunThem: " + shouldRunThem);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_HIGH_NON_BID_CARDS) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_HIGH_NON_BID_CARDS");
            pBestCard = null;
            int iActValue = -10000;

            // Unlike PLAYTYPE_HIGH_BID_CARDS, this asks AI_souldRunThem regardless of seat.
            bool shouldRunThem = AI_souldRunThem(iHighTakeCount);

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);

                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, pbIsMorePowerful, allCardsOverHighCard);

                bool bNotOverrideBid = pCard.isBid() || myStrategy >= Strategy.STRATEGY_SUPERHUMAN || iAwardBonus == Dealer.MAXCARDS_INHAND;

                iValue = AI_getTakeHighValue(pCard, bNotOverrideBid, false, shouldRunThem);
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (!shouldRunThem) {
                    if (iFavoredSuit == pCard.getSuit()) {
                        iValue += FAVORED_SUIT_BONUS;
                    }
                }

                Debug.Log("AI_getTakeHighChance Non-Bid pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_HIGH_CARDS) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_HIGH_CARDS");
            pBestCard = null;
            int iActValue = -10000;

            bool shouldRunThem = AI_souldRunThem(iHighTakeCount);

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);

                // The award modifier is told the card is not more powerful (false), and
                // bNotOverrideBid is replaced by a fixed true in the value call.
                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, false, allCardsOverHighCard);

                iValue = AI_getTakeHighValue(pCard, true, true, shouldRunThem);
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                if (!shouldRunThem) {
                    // Prefer getting rid of trash suits
                    if (hasTrashSuitCard && isTrashSuit(pCard.getSuit())) {
                        // A flat 300 is added for cards of a trash suit, applied only when not
                        // running high cards.
                        iValue += 300;
                    }

                    if (iFavoredSuit == pCard.getSuit()) {
                        iValue += FAVORED_SUIT_BONUS;
                    }
                }
                Debug.Log("AI_getTakeHighChance BidCards pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit:" + iFavoredSuit + " shouldRunThem: " + shouldRunThem);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }
        else if (playType == PlayType.PLAYTYPE_BEST_TAKE_TRICK) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_BEST_TAKE_TRICK");
            pBestCard = null;
            int iActValue = -10000;
            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);

                int iAwardBonus = AI_getPlayAwardMod(pCard, isAwardAvailableOnTable, false, allCardsOverHighCard);

                // The run flag is the inverse of canGetBid: when the bid looks out of reach,
                // AI_getTakeHighValue is asked to run high cards.
                iValue = AI_getTakeHighValue(pCard, true, true, !canGetBid);
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                Debug.Log("AI_getTakeHighChance BidCards pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " canGetMyBid: " + canGetBid);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        else if (playType == PlayType.PLAYTYPE_FORCE_SPADE_LEAD) {
            Debug.Log("<<<<<<<<<<<<<< PLAYTYPE_FORCE_SPADE_LEAD");
            pBestCard = null;
            int iActValue = -10000;

            foreach (PlayerCard pCard in playCards) {
                int iValue = 0;

                bool pbIsMorePowerful = Game.CardGame.isMorePowerful(pCard, pHighestCardPlayed);

                // Here the award bonus is MAXCARDS_INHAND for any card that has a catch award,
                // instead of going through AI_getPlayAwardMod.
                int iAwardBonus = 0;
                if (pCard.hasCatchAward()) {
                    iAwardBonus = Dealer.MAXCARDS_INHAND;
                }

                iValue = AI_getForceSpadesValue(pCard);// ad-hoc code seemed most logical here
                if (iAwardBonus != 0) {
                    iValue = iValue + iAwardBonus;
                }

                Debug.Log("AI_getTakeHighChance BidCards pBestCard:" + pCard + " Value: " + iValue + " awardBonus: " + iAwardBonus + " favoredSuit: " + iFavoredSuit);
                if (iValue > iActValue) {
                    iActValue = iValue;
                    pBestCard = pCard;
                    checkWillTakeTrick(pBestCard, pbIsMorePowerful);
                }
            }
        }

        // Only logs; execution continues, and with an empty list pBestCard stays null.
        if (playCards.Count == 0) {
            Debug.LogError("playCards.Count == 0");
        }

        // This is a failsafe in case the algorithm fails to find a card to play
        if (pBestCard == null) {
            Debug.LogError("Did not find a card to play");

            // The failsafe picks the lowest-ranked legal card, with trump pushed up by
            // HIGHEST_CARD_RANK so non-trump goes first. Using <= means the last card among equals
            // wins. Example: a 3 of clubs and a 3 of diamonds both score 3, so the diamond, if
            // later in playCards, is chosen.
            int iLowestValue = Dealer.HIGHEST_CARD_RANK * 2;
            foreach (PlayerCard pCard in playCards) {
                if (canPlayCard(pCard, false)) {
                    int value = pCard.getRank();

                    if (pCard.isTrump()) {
                        value += Dealer.HIGHEST_CARD_RANK;
                    }

                    if (value <= iLowestValue) {
                        pBestCard = pCard;
                        iLowestValue = value;
                        Debug.Log("Failed to Find Card: " + ScoreKeeper.gameScoreKeeper.getCardRankName(pBestCard, -1, -1));
                    }
                }
            }
        }

        // Bookkeeping runs only for cards chosen through scoring or the failsafe, never for the
        // two forced returns above.
        SetPlayedCardValues(pBestCard);

        return pBestCard;
    }

    /// <summary>
    /// Picks a card for a human player using fixed heuristics: legality uses canPlayCard with true,
    /// and some branches add randomness. Each legal card gets a score and the highest strictly
    /// wins. The result is null when no card is legal.
    /// </summary>
    public PlayerCard GetHumanBasicCardToPlay() {
        int iBestValue = -10000;
        List<PlayerCard> playCards = new List<PlayerCard>();
        PlayerCard pBestCard = null;
        foreach (PlayerCard pCard in hand) {
            if (canPlayCard(pCard, true)) {
                playCards.Add(pCard);
            }
        }

        // Play to His Strengths
        foreach (PlayerCard pCard in playCards) {

            // Starts from getRank(), but many branches below overwrite the value entirely using
            // the iRank field.
            int iValue = pCard.getRank();

            // Play a Smart Game
            if (isLeadPlayer()) {       // do this first

                // Leading without the bid made: a high card of its suit adds its rank plus
                // HIGHEST_CARD_RANK; non-high cards of rank 10 and up are driven far down.
                // Example: rank 11 non-high gives -100 - 11 = -111.
                if (!hasMadeBid(true)) {    // do these second

                    // High Block

                    if (pCard.isHighCardOfSuit()) {
                        iValue += pCard.iRank;
                        iValue += Dealer.HIGHEST_CARD_RANK;
                    }
                    else if (pCard.iRank >= 10) {
                        iValue = -100 - pCard.iRank; // increased
                    }
                    else {
                        // Low non-high cards are scored by the not-take-trick value minus rank, so
                        // lower ranks score higher.
                        iValue = pCard.getNotTakeTrickValue() - pCard.iRank;
                    }

                    // Make it less likely trump will be played
                    if (pCard.isTrump() && UnityEngine.Random.value > 0.2) {
                        // Random.value > 0.2 holds about 80% of the time. Then a trump's score is
                        // integer-divided by 3 and its rank added back.
                        iValue = iValue / 3 + pCard.iRank;
                    }
                }
                else {
                    // With the bid made, the lead adds not-take-trick value minus rank to the base
                    // rank; trump loses MAXCARDS_INHAND minus its rank.
                    iValue += pCard.getNotTakeTrickValue() - pCard.iRank;

                    if (pCard.isTrump()) {
                        iValue -= (Dealer.MAXCARDS_INHAND - pCard.iRank);
                    }
                }
            }
            else {
                if (pCard.getSuit() == Game.CardGame.LEAD_SUIT) {

                    if (!hasMadeBid(true)) {

                        // When following suit without the bid made, a card that beats the current
                        // winner scores 200+rank (rank 10 and up) or 100+rank, so it is strongly
                        // preferred.
                        if (Game.CardGame.isMorePowerful(pCard, Game.CardGame.getHighCardPlayed())) {
                            // Protect Points

                            if (pCard.iRank >= 10) {
                                iValue = (200 + pCard.iRank);
                            }
                            else {
                                iValue = 100 + pCard.iRank;
                            }

                        }
                        else {
                            // Save High Cards
                            if (pCard.iRank >= 9) {
                                // A card that cannot win scores -100-rank at rank 9 or more; below
                                // that it scores 100-rank, so the lowest loser comes first.
                                // Example: rank 4 scores 96 and rank 7 scores 93.
                                iValue = (-100 - pCard.iRank);
                            }
                            else {
                                iValue = (100 - pCard.iRank);
                            }

                        }
                    }
                    else if (getMyBidCodeValue() <= 2) {
                        // With the bid made and a bid code value of 2 or less, the score becomes
                        // the not-take-trick value minus rank. Otherwise it stays at rank.
                        iValue = pCard.getNotTakeTrickValue() - pCard.iRank;
                    }
                }
                else {
                    // Off-suit without the bid made: a trump's score becomes 2*rank +
                    // HIGHEST_CARD_RANK - rank, which equals rank + HIGHEST_CARD_RANK; any other
                    // card becomes -HIGHEST_CARD_RANK - rank.
                    if (!hasMadeBid(true)) {
                        if (pCard.isTrump()) {
                            iValue = iValue + Dealer.HIGHEST_CARD_RANK - pCard.iRank;
                        }
                        else {
                            iValue = -Dealer.HIGHEST_CARD_RANK - pCard.iRank;
                        }
                    }
                    else {
                        // Off-suit with the bid made, cards of rank 10 and up are pushed furthest
                        // down (-200 - rank). Lower-ranked trump gets a random -100 or -500
                        // penalty, each at about even odds.
                        if (pCard.iRank >= 10) {
                            iValue = -200 - pCard.iRank;
                        }
                        else if (pCard.isTrump()) {
                            // Sometimes Good Players Play Trump Cards Early On
                            // This Helps Us Combat this. 
                            if (UnityEngine.Random.value > 0.5) {
                                iValue = -100 - pCard.iRank;
                            }
                            else {
                                iValue = -500 - pCard.iRank;
                            }
                        }
                    }
                }
            }

            // Strict greater-than: with -10000 as the start, the first legal card is always taken
            // unless its score is at or below that.
            if (iValue > iBestValue) {
                pBestCard = pCard;
                iBestValue = iValue;
                Debug.Log("GetHumanBasicCardToPlay Card: " + pBestCard.getCardRankName() + " with a value of: " + iValue);
            }
        }

        if (pBestCard == null) {
            Debug.LogError("pBestCard == null");
        }

        return pBestCard;
    }

    #region Function Data Manipulation Code

    /// <summary>
    /// Updates this player's per-hand tracking for the card about to be played; it dereferences
    /// pBestCard without a null check.
    /// </summary>
    public void SetPlayedCardValues(PlayerCard pBestCard) {
        int iPlayedSuit = pBestCard.getSuit();

        // Handle Cheapy Code
        if (pBestCard.isCheapy()) {
            // Playing the cheapy card itself lowers that suit's cheapy chance by one.
            changeCheapyChance(iPlayedSuit, -1);

            Debug.Log("Cheapy card played, new cheap chance is: " + getCheapyChance(iPlayedSuit));
        }
        else if (pBestCard.isHighCardOfSuit() && hasCheapyChance(iPlayedSuit)) {

            // Special case where the highest card is not really the cheapy
            bool hasCheapyInHand = false;

            // When the played card is high in a suit that still has a cheapy chance, the chance
            // drops only if no other unplayed card of that suit in hand is also a high card of its
            // suit.
            foreach (PlayerCard pCard in hand) {
                if (!pCard.isPlayed() && pBestCard != pCard && pCard.getSuit() == iPlayedSuit && pCard.isHighCardOfSuit()) {
                    hasCheapyInHand = true;
                    break;
                }
            }

            if (!hasCheapyInHand) {
                changeCheapyChance(iPlayedSuit, -1);
            }

        }
        // ===================

        // If it's the AutoTrick then the AI does not have to worry about it anymore
        if (pBestCard.isAutoTrickSet()) {
            // A card marked as an auto trick is removed from the auto-trick tracking, with the
            // delta of -1 and false passed to changeAutoTricks.
            changeAutoTricks(pBestCard, -1, false);
        }

        // Trash-suit tracking is decreased for the played suit on every call.
        DecreaseTrashSuits(iPlayedSuit);

        // Non-bid trump lowers iNumNoTrickSpades; a bid trump lowers BidsInSuit instead, through
        // the next check.
        if (pBestCard.isTrump() && !pBestCard.isBid()) {
            iNumNoTrickSpades--;
        }

        if (pBestCard.isBid()) {
            BidsInSuit[iPlayedSuit]--;
        }

        // Not following the led suit while a lead card exists marks this player as out of that
        // suit, once only.
        if (Game.CardGame.getLeadCard() != null
            && iPlayedSuit != Game.CardGame.LEAD_SUIT) {

            if (!isOutOfSuit(Game.CardGame.LEAD_SUIT)) {
                setIsOutOfSuit(Game.CardGame.LEAD_SUIT);
            }
        }
    }

    #endregion

    #region AI Functions

    /// <summary>
    /// True when unplayed bid or auto-trick cards outnumber the tricks still needed. Example: iBid
    /// 4, iTrickCount 2 and three such cards give 3 &gt; 2, so the result is true.
    /// </summary>
    private bool isPotentialBidGreater() {
        int iTotal = 0;
        foreach (PlayerCard pCard in hand) {
            if (!pCard.isPlayed()) {
                if (pCard.isBid() || pCard.isAutoTrick()) {
                    iTotal++;
                }
            }
        }
        // The remaining need is not clamped, so after overtricks it goes negative and any count of
        // zero or more returns true.
        return iTotal > (iBid - iTrickCount);
    }

    /// <summary>
    /// Counts unplayed bid cards only; unlike isPotentialBidGreater, auto-trick cards are not
    /// counted.
    /// </summary>
    private int getPotentialBidGreaterValue() {
        int total = 0;
        foreach (PlayerCard pCard in hand) {
            if (!pCard.isPlayed() && pCard.isBid()) {
                total++;
            }
        }
        return total;
    }

    //Sets willTakeTrick to keep track of the natural takes when it can cause a loss
    private void checkWillTakeTrick(PlayerCard card, bool isPowerful) {
        // Only ever sets the flag to true. An auto-trick card sets it in any seat; otherwise it
        // needs a non-lead seat and a card more powerful than the table winner.
        if (card.isAutoTrick()) {
            willTakeTrick = true;
        }
        else if (isLeadPlayer() == false) {
            if (isPowerful) {
                willTakeTrick = true;
            }
        }
    }



    #region low suit code

    /// <summary>
    /// Tricks still needed after subtracting tricks taken and expected auto tricks. Example: bid 5,
    /// 2 taken, 1 auto gives 2. The result can be negative.
    /// </summary>
    private int getMyTrickDeficit() {
        return getBid() - getTricks() - iNumAutoTricks;
    }

    /// <summary>
    /// Averages getHighCount over unplayed cards of the same suit that rank below checkCard.
    /// Example: lower cards counting 2 and 4 give 3.0. With no lower cards it returns 0 instead of
    /// dividing by zero.
    /// </summary>
    private float getCoverCardsAverage(PlayerCard checkCard) {
        float fTotal = 0f;
        float divideBy = 0f;

        foreach (PlayerCard pCard in hand) {
            if (!pCard.isPlayed()
                && checkCard.getSuit() == pCard.getSuit()
                && checkCard.getRank() > pCard.getRank()) {
                fTotal += pCard.getHighCount();
                divideBy++;
            }
        }
        return divideBy > 0f ? fTotal / divideBy : 0f;
    }

    /// <summary>
    /// Thin wrapper that returns the card's own not-take-trick value unchanged.
    /// </summary>
    private int getNotTakeTrickChance(PlayerCard pCard) {
        return pCard.getNotTakeTrickValue();
    }
    #endregion
    #endregion

    #region AI Strategy

    /// <summary>
    /// Maps attributeSkill 0 to 6 onto a threshold that rises with skill; skills 0 and 1 share the
    /// lowest value.
    /// </summary>
    private float getNillStratValue() {
        float bidValue = 2f; //The default value

        switch (attributeSkill) {
            case 0:
            case 1:
                bidValue = 2f;
                break;
            case 2:
                bidValue = 2.3f;
                break;
            case 3:
                bidValue = 2.5f;
                break;
            case 4:
                bidValue = 2.9f;
                break;
            case 5:
                bidValue = 3.9f;
                break;
            case 6:
                bidValue = 5f;
                break;
            default:
                // Any skill outside 0 to 6 logs an error and keeps the 2.0 default.
                Debug.LogError("Did not find attributeStrategy");
                break;
        }
        Debug.Log("getNillStratValue: " + bidValue);
        return bidValue;
    }

    /// <summary>
    /// Same skill-indexed shape as getNillStratValue with its own values (1.5 up to 3.8); values
    /// outside 0 to 6 keep 1.5.
    /// </summary>
    private float getOneFigtyStratValue() {
        float bidValue = 1.5f; //The default value

        switch (attributeSkill) {
            case 0:
            case 1:
                bidValue = 1.5f;
                break;
            case 2:
                bidValue = 1.8f;
                break;
            case 3:
                bidValue = 2f;
                break;
            case 4:
                bidValue = 2.5f;
                break;
            case 5:
                bidValue = 3.5f;
                break;
            case 6:
                bidValue = 3.8f;
                break;
            default:
                Debug.LogError("Did not find attributeStrategy");
                break;
        }
        return bidValue;
    }

    /// <summary>
    /// True only if neither of the first two tourneyOpponents entries has made a bid, checked with
    /// hasMadeBid(false). The array must hold at least two players.
    /// </summary>
    public bool setBothOpponents() {
        if (!tourneyOpponents[0].hasMadeBid(false) && !tourneyOpponents[1].hasMadeBid(false)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Skill table ranging from 1.0 to 3.5; skills 0 and 1 share 1.0, and unknown skills fall back
    /// to 1.0 after logging.
    /// </summary>
    private float getTwoFortyStratValue() {
        float bidValue = 1f; //The default value

        switch (attributeSkill) {
            case 0:
            case 1:
                bidValue = 1f;
                break;
            case 2:
                bidValue = 1.4f;
                break;
            case 3:
                bidValue = 1.8f;
                break;
            case 4:
                bidValue = 2.4f;
                break;
            case 5:
                bidValue = 2.8f;
                break;
            case 6:
                bidValue = 3.5f;
                break;
            default:
                Debug.LogError("Did not find attributeStrategy");
                break;
        }
        return bidValue;
    }

    /// <summary>
    /// Skill table whose low skills (0 and 1) return a negative value; unknown skills log and
    /// return 0.
    /// </summary>
    private float getSuitLowBidValue() {
        float bidValue = 0f; //The default value

        switch (attributeSkill) {
            case 0:
            case 1:
                bidValue = -.5f;
                break;
            case 2:
                bidValue = 0f;
                break;
            case 3:
                bidValue = 1.2f;
                break;
            case 4:
                bidValue = 1.5f;
                break;
            case 5:
                bidValue = 2.1f;
                break;
            case 6:
                bidValue = 2.5f;
                break;
            default:
                Debug.LogError("Did not find attributeStrategy for getSuitLowBidValue");
                break;
        }
        return bidValue;
    }

    /// <summary>
    /// Averages, over suits, the mean not-take-trick chance of each suit's cards, and returns -100
    /// as soon as the running total drops below AI_getSuitLowBidValue. When skipBid is false, bid
    /// cards count toward the suit size but add nothing to the mean, beyond a trump penalty.
    /// </summary>
    private float AI_getTwoFortySuitValue(bool skipBid = false) {
        float total = 0;
        float suitChance = 0;
        int suitCardCount = 0;
        int suitGameCount = 0;

        // Suit is equal to 0 at this point
        int suit = 0;

        // The suit counter steps by one whenever a card's suit differs from it. The tally
        // therefore matches getMySuitCount(suit) only when hand is grouped by suit in ascending
        // order, with consecutive suit numbers.
        foreach (PlayerCard pCard in hand) {

            // When counting through playercards, it will go through the suits in order
            if (pCard.getSuit() != suit) {
                suit++;
            }

            // Default pass on bidded cards
            if (!skipBid && pCard.isBid()) {
                // Here the count is raised before the trump test, so the 0.5 penalty starts with
                // the fourth card of the suit.
                suitCardCount++;
                if (pCard.IsTrump && suitCardCount > 3) {
                    suitChance -= .5f;
                }
                Debug.Log("card.bIsTrump && suitCardCount > 3: " + pCard.name + " suitChance: " + suitChance);
            }
            else {
                // This test runs before the increment, so for non-bid trump the 1.0 penalty starts
                // only with the fifth card.
                if (pCard.IsTrump && suitCardCount > 3) {
                    suitChance -= 1f;
                }

                suitChance += pCard.getNotTakeTrickChanceAverage();
                suitCardCount++;
                suitGameCount++;
                Debug.Log("Not take trick average: " + pCard.name + " High - Low: " + pCard.getNotTakeTrickChanceAverage() + " suitChance total: " + suitChance);
            }

            // A suit closes only when every card of it has been counted; bid cards count
            // toward suitCardCount but not suitGameCount, so the mean covers only non-bid cards.
            if (suitCardCount == getMySuitCount(suit)) {
                // Math.Max guards a suit made only of bid cards: the suit then adds suitChance
                // divided by 1, not a division by zero.
                total += suitChance / Math.Max(suitGameCount, 1);
                // The threshold is checked against the running total across suits, not against
                // this suit's mean alone.
                if (total < AI_getSuitLowBidValue()) {
                    Debug.Log("@@@@@@@@@@@@@@@@@Suit: " + suit + " Want bid because of totalchance: " + total + " @@@@@@@@@@@@@");
                    return -100f;
                }
                Debug.Log(">>>>>>>>>>>>>>>No Bag Average in : " + pCard.getCardSuitName() + " = " + suitChance / suitCardCount + " Total: " + total + "<<<<<<<<<<<<<<<<");
                suitChance = 0f;
                suitCardCount = 0;
                suitGameCount = 0;
            }


        }

        // Divides by the number of suits walked. Example: suit means 0.6 then 0.4 give total 1.0
        // with suit = 1, so the result is 1.0 / 2 = 0.5.
        total /= suit + 1;

        Debug.Log("@@@@@@@@@@@@@@@@@Total getTwoFortySuitValue totalChance / (suit + 1);: " + total + " @@@@@@@@@@@@@");
        return total;

    }

    #endregion
}
