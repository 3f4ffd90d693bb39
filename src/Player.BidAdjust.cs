/*
 * Holds the bid-adjusting AI and team-bid checks of the partial Player class, the bid, play and
 * strategy enums, and a serializable card record. AI_ShouldAlterBid first applies skill,
 * can-still-win and late-game gates. It then scans tourneyOpponents for the one with the highest
 * potential score who could win this hand, and tries AI_ShouldBidToTie, then
 * AI_ShouldBagOutPlayer, falling back to setting that player. The chosen plan writes the new bid
 * back through the ref parameter, sets a Strategy, and marks AI_ShouldSetPlayer or
 * AI_ShouldBagPlayer by player ID while clearing the other opponent's flag. The team helpers reach
 * the partner through Dealer.dealer.gamePlayers[partnerID].
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Player : MonoBehaviour
{
    /// <summary>
    /// Counting starts from BIDTYPE_NOBID at -1, so BIDTYPE_BLIND_NILL is 0 and NUM_MYBIDTYPES is
    /// 7, the number of real bid types. The members after it have explicit values, so they do not
    /// shift that count.
    /// </summary>
    public enum MyBidTypes
    {
        BIDTYPE_NOBID = -1,
        BIDTYPE_BLIND_NILL,
        BIDTYPE_BLIND_SIX,
        BIDTYPE_FACE_VALUE,
        BIDTYPE_NILL,
        BIDTYPE_ONE_FOR_FIFTY,
        BIDTYPE_TWO_FOR_FORTY,
        BIDTYPE_SHOOT_MOON,
        NUM_MYBIDTYPES,
        /// <summary>
        /// These share values with earlier members: BIDTYPE_SPADES equals BIDTYPE_BLIND_NILL (0),
        /// and UNKNOWN and NONE equal NOBID (-1). Comparisons cannot tell them apart, and ToString
        /// may print either name.
        /// </summary>
        NUM_NILL_BIDTYPES = 2,
        BIDTYPE_SPADES = BIDTYPE_BLIND_NILL,
        BIDTYPE_UNKNOWN = BIDTYPE_NOBID,
        BIDTYPE_NONE = BIDTYPE_NOBID
    };

    /// <summary>
    /// NO_PLAYTYPE is -1, so PLAYTYPE_SLUFF_HIGHEST is 0 and each later play type counts up from
    /// there.
    /// </summary>
    public enum PlayType
    {
        NO_PLAYTYPE = -1,
        PLAYTYPE_SLUFF_HIGHEST,
        PLAYTYPE_SLUFF_LOWEST,
        PLAYTYPE_TAKE_LOW_SLUFF_HIGH,
        PLAYTYPE_TAKE_LOW_SLUFF_LOW,
        PLAYTYPE_TAKE_HIGH_SLUFF_LOW,
        PLAYTYPE_HIGH_BID_CARDS,
        PLAYTYPE_HIGH_NON_BID_CARDS,
        PLAYTYPE_HIGH_CARDS,
        PLAYTYPE_MID_TAKE_LOW_SLUFF_LOW,
        PLAYTYPE_FORCE_SPADE_LEAD,
        PLAYTYPE_BEST_TAKE_TRICK,
        PLAYTYPE_LEAD_BID_ONLY,
        PLAYTYPE_RANDOM,
        PLAYTYPE_LEVEL_1
    }

    /// <summary>
    /// NO_STRATEGY is explicitly 0, so a Strategy field that is never assigned reads as
    /// NO_STRATEGY.
    /// </summary>
    public enum Strategy
    {
        NO_STRATEGY = 0,
        STRATEGY_LEVEL_0,
        STRATEGY_LEVEL_1,
        STRATEGY_NO_BAGS,
        STRATEGY_BAG_OUT,
        STRATEGY_ONLY_BID,
        STRATEGY_BARLEY_BLIND_SIX,
        STRATEGY_TAKE_ALL,
        STRATEGY_CROSSFIRE,
        STRATEGY_SUPERHUMAN,
        STRATEGY_AGRUMENTATIVE
    }

    /// <summary>
    /// Exposes the SKILL_2 enum member as an int constant, for places that compare against the raw
    /// integer skill value.
    /// </summary>
    public static class AttributeTypes { public const int PLAYER_SKILL_2 = (int)PlayerProperties.AttributeSkill.SKILL_2; }

    /// <summary>
    /// Returns true to aim for bagging the opponent. The branch depends on bidding state: all
    /// players bid (PlayersToBid == 0), both this player and the opponent bid, or otherwise.
    /// Nil-style opponent bids (blind nil, nil, 1-for-50, 2-for-40) give true and shoot-moon gives
    /// false.
    /// </summary>
    bool AI_ShouldBagOutPlayer(Player opponent, int mybid)
    {
        // A positive WINNING_HANDS caps the game by hand count. With 10 hands and 7 played, 3
        // remain and this returns false, so bagging is only considered in the last two hands.
        if (Dealer.WINNING_HANDS > 0)
        {
            int handsRemaining = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            if (handsRemaining > 2)
            {
                // Too soon in the game to attempt bagging
                return false;
            }
        }

        int winningScore = Game.CardGame.GetWinningScore();
        if (Game.CardGame.PlayersToBid == 0)
        {
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_NILL)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_NILL)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_TWO_FOR_FORTY)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_SHOOT_MOON)
            {
                return false;
            }

            // targetBags is how many more bags the opponent must take. With negative-score bags,
            // score 265 against 250 gives 15, then 15 / 10 + 1 = 2; a score below the winning
            // score leaves the difference negative and unchanged. Otherwise, with MAX_BAGS 10 and
            // 7 bags, it is 3.
            int targetBags = 10;
            if (Dealer.BAGS_ADD_NEGATIVE_SCORE)
            {
                targetBags = opponent.getPlayerScore() - winningScore;
                if (targetBags >= 0)
                {
                    targetBags = (targetBags / 10) + 1;
                }
            }
            else
            {
                targetBags = Dealer.MAX_BAGS - opponent.getBags();
            }
            Debug.Log("targetBags: " + targetBags + ">>> Game.CardGame.getPotentialBagsThisGame (mybid): " + Game.CardGame.getPotentialBagsThisGame(mybid));
            // If the bags still possible this game exceed what the opponent needs, bagging can
            // succeed outright. Otherwise ShouldBagPlayer decides.
            if (targetBags < Game.CardGame.getPotentialBagsThisGame(mybid))
            {
                return true;
            }
            if (ShouldBagPlayer(opponent, mybid))
            {
                return true;
            }
        }
        else if (opponent.hasBidThisTurn() && this.hasBidThisTurn())
        {
            // This player's own nil-style bid is checked before the opponent's bid type, so it
            // returns true even against a shoot-moon opponent.
            if (getMyBidType() == MyBidTypes.BIDTYPE_BLIND_NILL)
            {
                return true;
            }
            if (getMyBidType() == MyBidTypes.BIDTYPE_NILL)
            {
                return true;
            }
            if (getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
            {
                return true;
            }
            if (getMyBidType() == MyBidTypes.BIDTYPE_TWO_FOR_FORTY)
            {
                return true;
            }

            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_NILL)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_NILL)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_TWO_FOR_FORTY)
            {
                return true;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_SHOOT_MOON)
            {
                return false;
            }
            if (ShouldBagPlayer(opponent, mybid))
            {
                return true;
            }
        }
        else
        {
            // Any bid below 3 returns true, so the three tests act as one mybid < 3 check.
            if (mybid < 1)  // can't win without a bid
            {
                return true;
            }
            if (mybid < 2)  // not enough bid to win
            {
                return true;
            }
            if (mybid < 3)   // not enough bid to be a threat to their bag out plan
            {
                return true;
            }
            if (opponent.hasBidThisTurn())
            {
                if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_NILL)
                {
                    return true;
                }
                if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_NILL)
                {
                    return true;
                }
                if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
                {
                    return true;
                }
                if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_TWO_FOR_FORTY)
                {
                    return true;
                }
                if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_SHOOT_MOON)
                {
                    return false;
                }
                if (ShouldBagPlayer(opponent, mybid))
                {
                    return true;
                }
            }
            // Bag count decides when nothing earlier returned. For example, 6 bags with mybid 4
            // gives true, while 6 bags with mybid 6 falls through to false.
            if (opponent.getBags() > 7)
            {
                return true;
            }
            if (opponent.getBags() > 5 && mybid < 6)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns how much to change this player's bid to tie the opponent; 0 means no change. The
    /// opponent must have bid, and anything but face value or 2-for-40 returns 0.
    /// </summary>
    int AI_ShouldBidToTie(Player opponent, int opponentScore, int myBid)
    {
        if (opponent.hasBidThisTurn())
        {
            // if they don't have realistic chamce of ties
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_NILL)
            {
                return 0;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_NILL)
            {
                return 0;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_BLIND_SIX)
            {
                return 0;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_SHOOT_MOON)
            {
                return 0;
            }
            if (opponent.getMyBidType() == MyBidTypes.BIDTYPE_ONE_FOR_FIFTY)
            {
                return 0;
            }
            int scoreDelta = opponentScore - GetMyPotentialScore();
            // if 2 away and already bidding 3, give up on 2for40 strat, it's too inflexible.
            if (scoreDelta == 10 && myBid == 3)
            {
                Debug.Log("AI_ShouldBidToTie droppign 1 bid to gor for a 2For40: " + scoreDelta);
                return -1;
            }
            // A delta from 1 to 9 passes this test but still gives 0 after integer division, so no
            // adjustment is made.
            if (scoreDelta > 0 && scoreDelta <= 20)
            {
                Debug.Log("AI_ShouldBidToTie: " + scoreDelta);
                // Integer division gives the tricks needed to tie, at ten points a trick. Example:
                // a delta of 20 gives +2 and a delta of 15 gives +1. A delta of zero or below
                // gives 0, which the caller reads as no tie.
                return scoreDelta / 10;
            }
        }
        return 0;
    }

    /// <summary>
    /// Decides whether to change this player's rounded bid to tie, bag or set an opponent. It
    /// writes any new bid back through checkMyBid and returns true whenever a plan was chosen and a
    /// strategy set. Skill below 3 or no chance of winning returns false at once.
    /// </summary>
    bool AI_ShouldAlterBid(ref float checkMyBid)
    {
        if (attributeSkill < 3)
        {
            return false;
        }
        if (!CanIStillWin())
        {
            return false;
        }
        // Rounds the float bid before use, so 3.6 is treated as 4.
        int myBid = (int)Mathf.Round(checkMyBid);
        bool bHaveTakeableOpponents = false;
        // This first pass only checks whether any opponent could win; it stops at the first match.
        foreach (Player checkMe in tourneyOpponents)
        {
            if (couldPlayerWinThisHand(checkMe, myBid))
            {
                bHaveTakeableOpponents = true;
                break;
            }
        }
        if (!bHaveTakeableOpponents)
        {
            return false;
        }
        if (Dealer.WINNING_HANDS > 0)
        {
            int handsRemaining = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
            if (handsRemaining > 2)
            {
                // Too soon in the game to attempt altering my bid.
                return false;
            }
        }

        int maxPotentialScore = 0;
        int mostPotentialScore = 0;
        Player bestChoiceOpponent = null;
        int bidAdjustment = 0;
        bool bBidUp = false;
        bool bSetPlayer = false;
        bool bBagPlayer = false;

        foreach (Player checkMe in tourneyOpponents)
        {
            // While allowedCheats is on, the opponent named helpScenarioPlayerName is left out of
            // the choice.
            if (allowedCheats && (checkMe.GetCutthroatName() == helpScenarioPlayerName))
            {
                continue;
            }
            maxPotentialScore = checkMe.GetPotentialScore(myBid);
            // mostPotentialScore starts at 0 and the test is strict, so an opponent whose
            // potential score is 0 or below is never chosen, and on equal scores the earlier
            // opponent is kept. Each new pick resets all three flags, so only the final pick's
            // plan runs.
            if (maxPotentialScore > mostPotentialScore &&
                couldPlayerWinThisHand(checkMe, myBid))
            {
                // The tie check is tried first, then bagging, and setting the player is the
                // fallback.
                int tieDelta = AI_ShouldBidToTie(checkMe, maxPotentialScore, myBid);
                if (tieDelta != 0)
                {
                    bidAdjustment = myBid + tieDelta;
                    bestChoiceOpponent = checkMe;
                    mostPotentialScore = maxPotentialScore;
                    bBidUp = true;
                    bSetPlayer = false;
                    bBagPlayer = false;
                }
                else if (AI_ShouldBagOutPlayer(checkMe, myBid))
                {
                    bestChoiceOpponent = checkMe;
                    mostPotentialScore = maxPotentialScore;
                    bBidUp = false;
                    bSetPlayer = false;
                    bBagPlayer = true;
                }
                else
                {   
                    bestChoiceOpponent = checkMe;
                    mostPotentialScore = maxPotentialScore;
                    bBidUp = false;
                    bSetPlayer = true;
                    bBagPlayer = false;
                }
            }
        }

        if (bestChoiceOpponent != null)
        {
            if (bBidUp)
            {
                // Only a positive change draws extra cards through AI_GetCardsForNewHigherBids.
                // The -1 from the tie check lowers the bid with no card call.
                if (bidAdjustment - myBid > 0)
                {
                    AI_GetCardsForNewHigherBids(bidAdjustment - myBid);
                }
                checkMyBid = (float)bidAdjustment;
                // For example, a new bid of 2 with 5 bags gives STRATEGY_TAKE_ALL, while a bid of
                // 1, or 8 or more bags, gives STRATEGY_ONLY_BID.
                if (checkMyBid >= 2 && getBags() < 8)
                {
                    setStrategy(Player.Strategy.STRATEGY_TAKE_ALL);
                }
                else
                {
                    setStrategy(Player.Strategy.STRATEGY_ONLY_BID);
                }
                Debug.Log("AI Attempting to attemptTie player: " + bestChoiceOpponent.GetCutthroatName() + " myBid: " + myBid + " checkMyBid: " + checkMyBid);
                return true;
            }
            if (bSetPlayer)
            {
                setStrategy(Player.Strategy.STRATEGY_TAKE_ALL);
                // Flags are indexed by player ID. The chosen opponent is marked and the player
                // returned by getOtherOpponent is cleared.
                AI_ShouldSetPlayer[bestChoiceOpponent.getID()] = true;
                AI_ShouldSetPlayer[getOtherOpponent(bestChoiceOpponent).getID()] = false;
                Debug.Log("AI Attempting to set player: " + bestChoiceOpponent.GetCutthroatName() + " myBid: " + myBid);
                return true;
            }
            else if (bBagPlayer)
            {
                // This works from mostPotentialScore, the opponent's potential score this hand,
                // not the current score used in AI_ShouldBagOutPlayer. The MAX_BAGS path also adds
                // 1, so 10 max and 7 bags gives 4.
                int targetBags = 10;
                if (Dealer.BAGS_ADD_NEGATIVE_SCORE)
                {
                    int winningScore = Game.CardGame.GetWinningScore();
                    targetBags = mostPotentialScore - winningScore;
                    if (targetBags >= 0)
                    {
                        targetBags = (targetBags / 10) + 1;
                    }
                    Debug.Log("Check to Bag player BAGS_ADD_NEGATIVE_SCORE: " + bestChoiceOpponent.GetCutthroatName() + " myBid: " + myBid + " targetBags: " + targetBags);
                }
                else
                {
                    targetBags = Dealer.MAX_BAGS - (bestChoiceOpponent.getBags()) + 1;
                    Debug.Log("Check to Bag player: " + bestChoiceOpponent.GetCutthroatName() + ">>>> myBid: " + myBid + " targetBags: " + targetBags);
                }
                // Once bidding is complete, a shortfall in possible bags is covered by lowering
                // this player's bid, but only if the bid stays above zero. For example, target 4
                // with 1 possible leaves 3, so bid 5 becomes 2 and three cards are dropped, while
                // bid 3 stays unchanged.
                if (Game.CardGame.PlayersToBid == 0)
                {
                    if (targetBags > Game.CardGame.getPotentialBagsThisGame(myBid))
                    {
                        targetBags -= Game.CardGame.getPotentialBagsThisGame(myBid);
                        if (myBid - targetBags > 0)
                        {
                            myBid = myBid - targetBags;
                            AI_LoseCardsForNewBid(targetBags);
                            Debug.Log("Game.CardGame.PlayersToBid == 0:  myBid: " + myBid + " targetBags: " + targetBags);
                        }
                    }
                }
                else if (targetBags <= 3)  // too hard to bag with 3 cards.
                {
                    targetBags = targetBags - 1; // the chance of taking the bid is worth the increase to bag him out, plus maybe it accidentally bags him out. :)

                    // For example, target 3 becomes 2, so bid 4 drops to 2. Target 1 becomes 0, so
                    // the bid is unchanged though AI_LoseCardsForNewBid is still called with 0.
                    if (myBid - targetBags > 0)
                    {
                        myBid = myBid - targetBags;
                        AI_LoseCardsForNewBid(targetBags);
                    }
                }

                // Flags and the bag-out strategy are set even when no bid reduction applied.
                AI_ShouldBagPlayer[bestChoiceOpponent.getID()] = true;
                AI_ShouldBagPlayer[getOtherOpponent(bestChoiceOpponent).getID()] = false;
                setStrategy(Player.Strategy.STRATEGY_BAG_OUT);
                checkMyBid = (float)myBid;
                Debug.Log("AI Attempting to Bag player: " + bestChoiceOpponent.GetCutthroatName() + " myBid: " + myBid + " checkMyBid: " + checkMyBid);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when enough opponent bid remains to make leading toward bags worthwhile. This
    /// needs skill 3 or more, this player's bid not yet made counting auto tricks, a bid above 2,
    /// and more than one trick still needed.
    /// </summary>
    bool AI_shouldLeadBagger()
    {
        if (attributeSkill < 3)
        {
            return false;
        }
        if (hasMadeBid(true))
        {
            return false;
        }
        if (iBid <= 2 || this.getBidLeft() == 1)
        {
            return false;
        }
        // baggerValue adds each unmade opponent's remaining bid as a percentage of totalBagsLeft.
        // With TOTAL_BID 13 and iBid 4, one opponent needing 3 gives 33.3, below 35, so false.
        // Another opponent needing 1 more raises it to 44.4, so true.
        float totalBagsLeft = Game.CardGame.TOTAL_BID - iBid;
        float baggerValue = 0;
        foreach (Player checkMe in tourneyOpponents)
        {
            if (!checkMe.hasMadeBid(allowedCheats))
            {
                baggerValue += ((checkMe.getBid() - checkMe.getTricks()) * 100) / totalBagsLeft;
            }
        }
        Debug.Log("AI_shouldPlayBagger baggerValue: " + baggerValue + " totalBidsLeft: " + totalBagsLeft);
        if (baggerValue < 35)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns two slots, each -1 unless that opponent can no longer make its bid, in which case it
    /// holds the opponent's GuiPos. Slot i follows tourneyOpponents[i], so that array must hold at
    /// most two entries.
    /// </summary>
    public int[] AI_getSetPlayerPos()
    {
        int[] setPositions = new int[] { -1, -1 };

        for (int i = 0; i < tourneyOpponents.Length; i++)
        {
            if (!tourneyOpponents[i].hasMadeBid(false))
            {
                // Cards left minus this player's auto tricks is what the opponent can still win.
                // For example, 5 left and 1 auto trick leaves 4, so an opponent needing 5 more is
                // flagged.
                if (Game.CardGame.getCardsLeftToPlay() - iNumAutoTricks < tourneyOpponents[i].getBidLeft())
                {
                    setPositions[i] = tourneyOpponents[i].GuiPos;
                }
            }
        }
        return setPositions;
    }
    /// <summary>
    /// Ids 2, 3 and 4 get fixed coordinates and any other id, including 1, keeps the default (5.7,
    /// 0.7). An id below 1 logs an error but still gets the default.
    /// </summary>
    public void SetGuiVectorPos(int posId)
    {
        if (posId < 1)
        {
            Debug.LogError("id < 1");
        }
        float xPos = 5.7f;
        float yPos = 0.7f;

        if (posId == 2)
        {
            xPos = 2.3f;
            yPos = 8.2f;
        }
        else if (posId == 3)
        {
            xPos = 20.7f;
            yPos = 8.62f;
        }
        else if (posId == 4)
        {
            xPos = 5.7f;
            yPos = 10f;
        }

        Vector3 guiLoc = new Vector3(xPos, yPos, 0);
        playerPos = guiLoc;
    }
    /// <summary>
    /// The range check only logs, and execution continues to the array access.
    /// </summary>
    public int GetTeamBid()
    {
        if (partnerID < 0 || partnerID >= Dealer.dealer.gamePlayers.Length)
        {
            Debug.LogError("GetTeamBid() error");
        }
        int bid = getBid() + Dealer.dealer.gamePlayers[partnerID].getBid();
        return bid;
    }
    /// <summary>
    /// The team has made its bid when combined tricks reach combined bids; 3 + 2 tricks against 4 +
    /// 2 bid is false. partnerID is not range-checked here.
    /// </summary>
    public bool HasTeamMadeBid()
    {
        return getTricks() + Dealer.dealer.gamePlayers[partnerID].getTricks() >= getBid() + Dealer.dealer.gamePlayers[partnerID].getBid();
    }
    /// <summary>
    /// When bCheckAutoTricks is true, the partner's iNumAutoTricks count as tricks already taken.
    /// </summary>
    bool HasPartnerMadeBid(bool bCheckAutoTricks)
    {
        if (bCheckAutoTricks)
        {
            return Dealer.dealer.gamePlayers[partnerID].getTricks() + Dealer.dealer.gamePlayers[partnerID].iNumAutoTricks >= Dealer.dealer.gamePlayers[partnerID].getBid();
        }
        else
        {
            return Dealer.dealer.gamePlayers[partnerID].getTricks() >= Dealer.dealer.gamePlayers[partnerID].getBid();
        }
    }
    public bool ShouldCoverPartner()
    {
        if (HasPartnerMadeBid(false))
        {
            return false;
        }
        return false;
    }
}

/// <summary>
/// The Serializable attribute lets Unity's serializer and inspector handle the public fields of
/// this plain card record.
/// </summary>
[System.Serializable]
public class saveCardData
{
    public int versionFlag;
    /// <summary>
    /// Both arrays start with two zeroed elements.
    /// </summary>
    public int[] HighLow = new int[2];
    public int[] ActualHighLow = new int[2];
    public int OwnerID;
    public int captorID;
    public int DeckID;
    public int memoryRank;
    public float fPlayerBid;
    public bool bPlayed;
    public bool bisBid;
    public bool bCheapy;
    public bool bOutlast;
    public bool bAutoTrick;
    public bool bFaceUp;
    public bool bSorted;
    public bool Placed;
    public bool Animate;
    public bool TrickTaken;
    public bool AnimateRandom;
    public bool isRendered;
    public string layerName;
    public float startPosX;
    public float startPosY;
    public float startPosZ;
    public float rotPosZ;
    public float fBidValue;
    public bool cardSet;
    public bool bIsTrump;
    public int Suit;
    public int SUIT;
    public int ID;
    public int iRank;
    /// <summary>
    /// Stored as a byte, so it holds 0 to 255.
    /// </summary>
    public byte lowCardSkipped;
    public int catchAward;
    public int looseBagAward;
}
