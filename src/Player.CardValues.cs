/*
 * Scores cards in the computer player's hand for trick play in a spades-style game, where spades
 * are trump and the aims are making bids, avoiding bags, and setting, covering, feeding or bagging
 * other players. The public scoring methods return integer values for one card under a named play
 * style. Private helpers pick a PlayType and sometimes a suit for those goals. The skill level
 * (attributeSkill) decides which branches run, and the memory level (attributeMemory) decides how
 * reliably suit counts and out-of-suit facts are recalled. AI_changeGameSuitCount keeps
 * AI_gameSuitCount up to date, and every suit-count and out-of-suit check reads it. Some scorers
 * also write card.LowCardSkipped, a per-card marker that holds a card back only once for each
 * high-count value.
 */
#define LOG_ON
#define LTWO_ON
using System;
using System.Linq;
using UnityEngine;

public partial class Player : MonoBehaviour
{

    //================================================================
    //================================================================
    //================================================================
    //
    //                  Take Low  /  Sluff High
    //
    //================================================================
    //================================================================
    //================================================================
    public int AI_getTakeLowSluffHighValue(PlayerCard card, bool powerful, bool isBid, bool hasAwardValue, bool canGetMyBid, bool willTakeTrick)
    {
        // Scores a card for take-low / sluff-high play, split by seat. For the last player, a
        // skill of EASY or higher always returns from one of the blocks below, because every
        // branch of the EASY block returns. The default chance at the end of that path is
        // therefore reached only below EASY.
        int iTakeLowSluffHight = 0;

        if (isLastPlayer())
        {

            //If bid is made all even cards are good as they do not take trick
            //If we can only trick, check if most points, else throw low as we do not want to lose rounds to bid
            //threate cards that are low point cards and does not win rounds on its own
            if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF)
            {

                // An off-suit, non-powerful card gets its bag value only while the bid is still
                // reachable. When canGetMyBid is false it does not enter the else branch; it falls
                // through to the fixed EASY bands.
                if (card.isOffSuit(false, false) && !powerful) //If there is a chance we can get bid, scoop offsuit cards
                {
                    if (canGetMyBid)
                    {
                        return (int)AI_getTakeBagValue(card, powerful);
                    }
                }
                else
                {
                    // Skip times on the suit with no award at stake take priority over the
                    // bid-state checks, so such a card is scored by bag value even when the bid is
                    // already made.
                    if (hasSkipTimes(card.getSuit()) && !hasAwardValue)
                    {
                        return (int)AI_getTakeBagValue(card, powerful);
                    }

                    // Once the bid is made or still reachable, high cards are sluffed for cheap
                    // bags. Otherwise the card's take-low / sluff-low chance is used, with the
                    // last-player flag true and willTakeTrick passed through.
                    if (hasMadeBid(true) || canGetMyBid)
                    { //if I have made bid, sluff high cards = get cheap bags

                        return card.getTakeLowSluffHighChance(powerful, isBid, false);
                    }
                    else
                    {

                        return card.getTakeLowSluffLowChance(powerful, isBid, false, true, willTakeTrick);
                    }
                }
            }

            // SMART_SLUF is assumed to rank at or above EASY, so this block also runs for smart
            // players whose card was not scored above.
            if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY)
            {


                // Four fixed bands keep the cases apart. Powerful bid cards get FAVORED_SUIT_BONUS
                // minus chance and rank, powerful non-bid cards sit near -100, weak bid cards near
                // -200 and weak non-bid cards near 100. Example: a weak non-bid card with
                // take-trick chance 3 and rank 5 scores 108, and a weak bid card with the same
                // numbers scores -208.
                if (powerful)
                {
                    if (card.IsBid)
                    {
                        return FAVORED_SUIT_BONUS - card.getTakeTrickChance() - card.iRank;
                    }
                    else
                    {
                        return -100 + card.getTakeTrickChance() + card.iRank;
                    }
                }
                else
                {
                    if (card.IsBid)
                    {
                        return -200 - card.getTakeTrickChance() - card.iRank;
                    }
                    else
                    {
                        return 100 + card.getTakeTrickChance() + card.iRank;
                    }
                }
            }

            iTakeLowSluffHight = card.getTakeLowSluffHighChance(powerful, isBid, false);
        }
        else
        {

            // The result of AI_checkIfLastPlayerCouldTakeTrick for this suit is used both to
            // trigger the skip rule below and as the trump flag for the card's default chance at
            // the end.
            bool suitHasBeenTrumped = AI_checkIfLastPlayerCouldTakeTrick(card.GetSuit);

            if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF)
            {

                // As on the last-player path, an off-suit weak card with no reachable bid skips
                // the other smart rules and drops to the default chance.
                if (card.isOffSuit(false, false) && !powerful)// If there is a chance we can get bid, scoop off-suit cards
                {
                    if (canGetMyBid)
                    {
                        return (int)AI_getTakeBagValue(card, false);
                    }
                }

                // isLastPlayer has to be false as else we cannot throw low as we do not want matching cards for last player in suit, unless offsuit

                else if (powerful && card.isBid() && suitHasBeenTrumped && !card.isHighCardOfSuit()) // increases risk, but decreases reward based on what has been played so far
                {
                    // LowCardSkipped remembers the high count at which this card was last held
                    // back. The first time a high count is seen, the card stores it (as a byte)
                    // and returns -500. A later call with the same high count plays the card
                    // through AI_getTakeTrickChanceSuit. Example: with high count 2 and
                    // LowCardSkipped 0, the card is marked 2 and skipped; the next call, still at
                    // 2, plays it.
                    if (card.LowCardSkipped != card.getHighCount())
                    {
                        card.LowCardSkipped = (byte)card.getHighCount();
                        Debug.Log(card.getCardRankName() + " is Being skipped as it is not high card");
                        return -500;

                    }
                    else
                    {

                        Debug.Log(card.getCardRankName() + " is Being played as we have skipped enough AI_getTakeLowSluffHighValue");

                        return AI_getTakeTrickChanceSuit(card, powerful);
                    }

                }
                else if (card.isBid())
                {
                    // Any other bid card uses the card's take-low / sluff-low chance with the
                    // trump, last-player and take-trick flags all false.
                    return card.getTakeLowSluffLowChance(powerful, isBid, false, false, false);
                }
                else if (hasSkipTimes(card.GetSuit) && !hasAwardValue) // If you want to keep trying standard bid on opponents (except award cards)
                {
                    Debug.Log(card.getCardRankName() + " is hasSkipTimes");
                    // Non-bid cards in a suit with skip times and no award value keep the bag
                    // value, so standard bid pressure on opponents continues.
                    return (int)AI_getTakeBagValue(card, powerful);
                }
            }



            // Default for the lead and mid seats: the card's own take-low / sluff-high chance,
            // with the last-player-could-take flag passed as the trump argument.
            iTakeLowSluffHight = card.getTakeLowSluffHighChance(powerful, isBid, suitHasBeenTrumped);
        }

        return iTakeLowSluffHight;
    }

    //================================================================
    //================================================================
    //================================================================
    //
    //                  Take High  /  Sluff Low
    //
    //================================================================
    //================================================================
    //================================================================

    public int AI_getTakeHighSluffLowChance(PlayerCard card, bool powerful, bool canTakeTrick = false)
    {


        // Every rule below that needs to know whether the last player could take the trick in this
        // suit reads it from iCouldSluff.
        bool iCouldSluff = AI_checkIfLastPlayerCouldTakeTrick(card.GetSuit);


        // Only a smart mid player with an argumentative or stronger strategy reaches this rule.
        // When powerful, set on the last player, and that player could take the trick, the score
        // is 300 minus the card's high count. Example: high count 1 gives 299 and high count 4
        // gives 296.
        if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF && isMidPlayer() && myStrategy >= Player.Strategy.STRATEGY_AGRUMENTATIVE)
        {

            if (powerful && AI_ShouldSetPlayer[Game.CardGame.LastPlayerID] && iCouldSluff)
            {
                return 300 - card.getHighCount();
            }
        }

        // Used when the last player cannot take the trick and the hand is powerful. Bid cards
        // score FAVORED_SUIT_BONUS plus chance and rank. Non-bid cards sit near -100: mid players
        // subtract high-minus-low and rank, so lower cards rank higher, while other seats add
        // them, so higher cards rank higher.
        if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY && !iCouldSluff && powerful)
        {
            if (card.IsBid)
            {
                return FAVORED_SUIT_BONUS + card.getTakeTrickChance() + card.iRank;
            }
            else if (isMidPlayer())
            {

                return -100 - card.getHighMinusLow() - card.iRank;
            }
            else
            {
                return -100 + card.getHighMinusLow() + card.iRank;
            }

        }



        // Fallback for every other case: the card's take-high value for this power state, raised
        // by its rank.
        return card.getTakeHighValue(powerful) + card.iRank;
    }

    //================================================================
    //================================================================
    //================================================================
    //
    //                  Take Low  /  Sluff Low
    //
    //================================================================
    //================================================================
    //================================================================
    public int AI_getTakeLowSluffLowChance(PlayerCard card, bool powerful, bool isBid, bool hasAwardValue, bool canGetBid = false, bool canTakeTrick = false)
    {
        // Scores a card for take-low / sluff-low play. Below SMART_SLUF only the card's own chance
        // counts. From SMART_SLUF up, the method chooses a base chance by seat and then, for
        // argumentative or stronger strategies, adjusts it or replaces it with skip, sluff or
        // dead-card values.
        int iTakeLowConservative = 0;

        // Whether the last player could take the trick in this suit is fetched once here. Every
        // chance call and the mid-player skip rule below reuse it.
        bool iCouldSluffLowBid = AI_checkIfLastPlayerCouldTakeTrick(card.getSuit());

        if (attributeSkill < (int)Constants.AI_SmartLevels.SMART_SLUF)
        {
            // As last player the trump-related argument is forced to false; in other seats the
            // last-player-could-take result is passed through.
            if (isLastPlayer())
            {
                iTakeLowConservative = card.getTakeLowSluffLowChance(powerful, isBid, false, isLastPlayer(), willTakeTrick);
            }
            else
            {
                iTakeLowConservative = card.getTakeLowSluffLowChance(powerful, isBid, iCouldSluffLowBid, isLastPlayer(), willTakeTrick);
            }
        }
        else
        {
            //------------------------------------------------------------------------------
            // Smart AI playing
            //------------------------------------------------------------------------------

            bool offSuit = card.isOffSuit(false, false);

            // AI_ShouldSluffCard lets this through only for a non-powerful player who is not the
            // lead, is below the argumentative strategy, has a reachable bid, and is not setting
            // the current high-card owner. The matching card then scores by bag value.
            if (offSuit && AI_ShouldSluffCard(canGetBid, powerful))
            {
                Debug.Log("AI_ShouldSluffCard(canGetBid)");
                return (int)AI_getTakeBagValue(card, powerful);
            }

            if (this.isMidPlayer())
            {
                // Mid players start from the card's mid-specific chance, and the other seats from
                // the general one, both with the same arguments.
                iTakeLowConservative = card.getMidTakeLowSluffLowChance(powerful, isBid, iCouldSluffLowBid, isLastPlayer(), willTakeTrick);
            }
            else
            {
                iTakeLowConservative = card.getTakeLowSluffLowChance(powerful, isBid, iCouldSluffLowBid, isLastPlayer(), willTakeTrick);
            }

            if (myStrategy >= Player.Strategy.STRATEGY_AGRUMENTATIVE)
            {
                //------------------------------------------------------------------------------
                // MID PLAYER PLAYING 
                //------------------------------------------------------------------------------
                if (this.isMidPlayer())
                {
                    // A +100 bonus goes to cards that are off-suit, not bid cards and trump, all
                    // three at once.
                    if (offSuit && !card.isBid() && card.isTrump()) // mid player sluffs usless cards to stop trump from last player
                    {
                        iTakeLowConservative += 100;

                    }
                    // This is the mid-seat form of the skip marker. It overwrites the score with
                    // -200 plus rank and carries on instead of returning, and marking needs
                    // card.isBid() as well as the isBid argument. If the high count already
                    // matches, or card.isBid() is false, the card returns
                    // AI_getTakeTrickChanceSuit.
                    if (powerful && isBid && iCouldSluffLowBid && !card.isHighCardOfSuit())
                    {
                        if (card.LowCardSkipped != card.getHighCount() && card.isBid()) // played them to put out high bids
                        {
                            card.LowCardSkipped = (byte)card.getHighCount();
                            iTakeLowConservative = -200 + card.getRank();
                            Debug.Log(card.getCardRankName() + " is Being skipped as it is not high card");

                        }
                        else
                        {
                            Debug.Log(card.getCardRankName() + " is Being played as we have skipped enough");

                            return AI_getTakeTrickChanceSuit(card, powerful);


                        }
                    }
                    else if (powerful && isBid && card.isHighCardOfSuit())
                    {
                        iTakeLowConservative += 400; // sluff card eg. we know team will be set on this hand so set them out, or mid player is less 
                                                     // likely to be covered
                    }
                    else if (canGetBid)
                    {
                        // Only reached when no powerful bid rule matched; the dead-card bonus is
                        // added when the bid is still reachable.
                        iTakeLowConservative += AI_shouldSluffDeadCards(card);
                    }

                }
                //------------------------------------------------------------------------------
                // OTHER PLAYERS PLAYING
                //------------------------------------------------------------------------------
                else if (powerful && canGetBid)
                {
                    // The cases below form an else-if chain, so a powerful player with a reachable
                    // bid never gets the trump penalty or the trash-suit bonus, even for trump or
                    // trash cards.
                    if (offSuit && !card.isBid()) // if stragy AGRESSIVE, Take All etc  - don't play bid
                    {

                        iTakeLowConservative += 100;
                    }

                }
                else if (card.isTrump())
                {
                    // Trump cards not covered by the case above lose MAXCARDS_INHAND, which marks
                    // them as useless trump to shed.
                    iTakeLowConservative -= Dealer.MAXCARDS_INHAND; // sluff useless trump

                }
                else if (canGetBid)
                {
                    iTakeLowConservative += AI_shouldSluffDeadCards(card);

                }
                else if (!canTakeTrick && isTrashSuit(card.getSuit())) // sluff trash when powerful if cannot take trick
                {
                    // A trash-suit card gets +100 only if none of the earlier branches matched and
                    // the caller says no trick can be taken.
                    iTakeLowConservative += 100;
                }

            }
        }
        return iTakeLowConservative;
    }

    /// <summary>
    /// Returns -500 to push for setting the mid player, or 0. It never acts before turn 6 or once
    /// the other player (communist) has made its bid. When the high-card player (white) is not
    /// being set but communist is, it returns -500 unless white is being covered and holds more
    /// than 2 bags. Example: white covered with 3 bags gives 0, with 2 bags gives -500.
    /// </summary>
    private int AI_checkSetMidPlayer()
    {
        if (Game.CardGame.GameTurn < 6)
        {
            return 0;
        }

        Player white = Game.CardGame.getHighCardPlayer();
        Player communist = getOtherPlayer(white);

        if (communist.hasMadeBid(false))
        {
            return 0;
        }

        if (white != null && !AI_checkSetPlayer(white.getID()) && AI_checkSetPlayer(communist.getID()))
        {
            if (AI_ShouldCoverPlayer[white.getID()])
            {
                if (white.getBags() <= 2)
                {

                    Debug.Log("Attempting to set mid player");
                    return -500;
                }
            }
            else
            {
                Debug.Log("Attempting to set mid player");
                return -500;
            }
        }

        return 0;

    }

    /// <summary>
    /// Uses the same white/communist pairing. When white is not being set, communist is, and
    /// communist is not known to be out of this card's suit, the bonus is the card's high count
    /// times 100 (high count 3 gives 300); otherwise it is 0.
    /// </summary>
    private int AI_shouldSluffDeadCards(PlayerCard card)
    {

        Player white = Game.CardGame.getHighCardPlayer();
        Player communist = getOtherPlayer(white);

        if (white != null && !AI_checkSetPlayer(white.getID()) && AI_checkSetPlayer(communist.getID())
        && !AI_IsOutOfSuit(communist.getID(), card.getSuit()))
        {
            return card.getHighCount() * 100;
        }

        return 0;

    }

    /// <summary>
    /// Scores a card for take-high play. Smart players test several suit cases in order and return
    /// the first that matches; all other cards use the card's take-high value. usefulCards is true
    /// only for argumentative or stronger strategies, and it also blocks the trash-suit shortcut.
    /// </summary>
    private int AI_getTakeHighValue(PlayerCard card, bool isBid, bool takeWithBid, bool shouldRunThem = false)
    {
        int takeHigh = 0;


        bool usefulCards = false;


        //AI agression
        //if the player is aggressive, they will tend to guide the RunThem! Routine.  
        //RunThem! is a total agression routine whereb you try to get runs of cards in
        //a
        //non-trump suit to win more tricks without regard to bid
        if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF)
        {

            if (myStrategy >= Player.Strategy.STRATEGY_AGRUMENTATIVE)
            {

                if (shouldRunThem)
                {
                    Debug.Log(name + " thinks they can RUM THEM!");
                    // An auto-trick card scores a flat 300 while running. Other cards keep going
                    // through the suit checks below.
                    if (card.isAutoTrick())
                    {
                        return 300;
                    }
                }


                usefulCards = true;
            }



            // A singleton in my hand, in a suit with more than one card still counted in the game,
            // scores FAVORED_SUIT_BONUS plus rank.
            if (mySuitCount[card.GetSuit] == 1 && Game.CardGame.getSuitCount(card.GetSuit) > 1)
            {
                return FAVORED_SUIT_BONUS + card.getRank();

            }
            if (AI_SkipTimes[card.getSuit()] > 0)
            {
                // With skip times on the suit, rank is subtracted so lower cards score higher; the
                // cheapy case below adds rank instead, so higher cards score higher.
                return -200 - card.getRank();

            }

            if (hasCheapyChance(card.getSuit()))
            {
                return -200 + card.getRank();
            }

            if (!usefulCards && isTrashSuit(card.getSuit()))
            {
                return card.getNotTakeTrickValue();
            }

        }
        takeHigh = card.getTakeHighValue(isBid, takeWithBid, usefulCards, shouldRunThem, false);

        return takeHigh;
    }

    public int AI_getNotTakeTrickChanceSuit(PlayerCard card, bool powerful)
    {
        // AI_getGameSuitCount is never below my own count, so equality means that, as far as this
        // player remembers, no card of the suit is held elsewhere. Such cards score
        // MAXCARDS_INHAND from EASY upward.
        if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY && AI_getGameSuitCount(card.getSuit()) == getMySuitCount(card.getSuit()))
        {
            return Dealer.MAXCARDS_INHAND; // sluff some shit
        }


        // Otherwise the card's own not-take chance for the given power state decides.
        return card.getNotTakeTrickChancePower(powerful);
    }

    private bool AI_shouldBailOnSuit(PlayerCard card)
    {

        // Bail only on a non-bid singleton of its suit whose low count is at least 2.
        if (!card.isBid() && mySuitCount[card.getSuit()] == 1 && card.getLowCount() >= 2)
        {
            return true;
        }

        return false;
    }



    public int AI_getTakeTrickChanceSuit(PlayerCard card, bool isPowerful)
    {
        if (AI_getGameSuitCount(card.getSuit()) == getMySuitCount(card.getSuit()))
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }
        else if (!isPowerful && card.isBid())
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }

        return card.getTakeTrickChance();
    }


    public int AI_getNotTakeTrickChanceSuit(PlayerCard card)
    {
        // Starts from the card's not-take value. The checks that follow can lower it by
        // MAX_NUM_CARDS or overwrite it outright.
        int iValue = card.getNotTakeTrickValue();


        if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF)
        {

            if (card.isPlayerOnlySuit())
            {
                // A suit only this player holds loses MAX_NUM_CARDS. For a non-trump card, the
                // spade checks below may then overwrite that with MAX_NUM_CARDS.
                iValue -= Dealer.MAX_NUM_CARDS;
            }

            if (!card.isTrump())
            {
                // A non-trump card is pushed to MAX_NUM_CARDS when an opponent holds only spades.
                // It is also pushed there when every card still to play is a spade held by others
                // and some other player is out of spades. Example: 5 spades counted, 2 in my hand,
                // so 3 outstanding; with exactly 3 cards left to play and a player out of spades,
                // the value becomes MAX_NUM_CARDS.
                if (AI_thereIsPlayerAllSpades())
                {
                    Debug.Log("AI_thereIsPlayerAllSpades so value = Dealer.MAXCARDS_INHAND;");
                    iValue = Dealer.MAX_NUM_CARDS;
                }
                else
                {
                    int spadesNotInHand = AI_getGameSuitCount(SPADES) - getMySuitCount(SPADES);
                    if (spadesNotInHand > 0 && spadesNotInHand == Game.CardGame.getCardsLeftToPlay() && AI_thereIsPlayerOutOfSpades())
                    {
                        iValue = Dealer.MAX_NUM_CARDS;

                        Debug.Log("AI_thereIsPlayerOutOfSpades so value = Dealer.MAX_NUM_CARDS;");
                    }
                }

            }
            else if (isMidPlayer() && Game.CardGame.getLeadSuit() != SPADES && !AI_checkIfPlayerOutOfSuit(Game.CardGame.LastPlayerID, Game.CardGame.getLeadSuit()))
            {
                // A trump card held by the mid player, when the lead is not spades and the last
                // player is not believed out of the lead suit, scores FAVORED_SUIT_BONUS plus
                // rank, so higher spades rank higher.
                iValue = FAVORED_SUIT_BONUS + card.iRank; // mid player to sluff highest spade
                Debug.Log("Last player must follow suit so sluff highest spade");

            }

        }
        else if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY && AI_getGameSuitCount(card.getSuit()) == getMySuitCount(card.getSuit()))
        {
            // EASY players only lower the value when they hold every remaining card of the suit.
            iValue -= Dealer.MAX_NUM_CARDS;
        }






        return iValue;
    }

    public int AI_GetPotentialBagsLeft()
    {
        // Bags still possible this game: the game's bag total minus bags already caught this hand.
        // It can be zero or negative if more have been caught.
        return Game.CardGame.getBagsThisGame() - Game.CardGame.getBagsCaughtThisHand();
    }

    public int AI_getNotTakeTrickValue(PlayerCard card)
    {

        // Same scoring as the two-parameter AI_getNotTakeTrickChanceSuit, except that trump cards
        // get no mid-player adjustment here.
        int iValue = card.getNotTakeTrickValue();


        if (attributeSkill >= (int)Constants.AI_SmartLevels.SMART_SLUF)
        {

            if (card.isPlayerOnlySuit())
            {
                iValue -= Dealer.MAX_NUM_CARDS;
            }

            if (!card.isTrump())
            {
                if (AI_thereIsPlayerAllSpades())
                {
                    Debug.Log("AI_thereIsPlayerAllSpades so value = Dealer.MAXCARDS_INHAND;");
                    iValue = Dealer.MAX_NUM_CARDS;
                }
                else
                {
                    int spadesNotInHand = AI_getGameSuitCount(SPADES) - getMySuitCount(SPADES);
                    if (spadesNotInHand > 0 && spadesNotInHand == Game.CardGame.getCardsLeftToPlay() && AI_thereIsPlayerOutOfSpades())
                    {
                        iValue = Dealer.MAX_NUM_CARDS;

                        Debug.Log("AI_thereIsPlayerOutOfSpades so value = Dealer.MAX_NUM_CARDS;");
                    }
                }

            }
        }
        else if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY && AI_getGameSuitCount(card.getSuit()) == getMySuitCount(card.getSuit()))
        {
            iValue -= Dealer.MAX_NUM_CARDS;
        }

        return iValue;
    }



    private int AI_getPotentialSluffCardBonus(PlayerCard card, bool potentialBidGreater)
    {

        // A bid card when the potential bid is not greater scores -MAXCARDS_INHAND at once.
        // Otherwise the card's take-trick chance is the base.
        if (card.isBid() && !potentialBidGreater)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }

        int value = card.getTakeTrickChance();

        // When the card could be sluffed, MAXCARDS_INHAND is added for each tourney opponent who
        // has not yet made its bid; two such opponents add twice MAXCARDS_INHAND.
        if (AI_couldSluffCard(card))
        {
            foreach (Player p in tourneyOpponents)
            {
                if (!p.hasMadeBid(false))
                {
                    value += Dealer.MAXCARDS_INHAND;
                }
            }
        }
        return value;

    }

    private bool AI_thereIsPlayerAllSpades()
    {
        // Holding all remaining spades rules out any opponent being all spades. Otherwise any
        // tourney opponent flagged in AI_isAllSpades makes this true.
        if (AI_getGameSuitCount(SPADES) == getMySuitCount(SPADES))
        {
            return false; // I have all, so no player one will too
        }
        for (int i = 0; i < tourneyOpponents.Length; i++)
        {
            if (AI_isAllSpades[tourneyOpponents[i].getID()])
            {
                return true;
            }
        }
        return false;
    }
    private bool AI_bothOpponentsAllSpades()
    {
        if (AI_getGameSuitCount(SPADES) == getMySuitCount(SPADES))
        {
            return false; // I have all, so no player one will too
        }
        // Counts tourney opponents flagged all spades; the result is true only when the count
        // equals Dealer.NUM_OPPONENTS.
        int sum = 0;
        for (int i = 0; i < tourneyOpponents.Length; i++)
        {
            if (AI_isAllSpades[tourneyOpponents[i].getID()])
            {
                sum++;
            }
        }
        return sum == Dealer.NUM_OPPONENTS;
    }

    private bool AI_lastPlayerIsAllSpades()
    {
        if (AI_getGameSuitCount(SPADES) == getMySuitCount(SPADES))
        {
            return false; // I have all, so no player one will too
        }
        // Checks every game player other than this one, and is true only for one flagged all
        // spades who is also the last player.
        for (int i = 0; i < Dealer.dealer.gamePlayers.Length; i++)
        {
            if (Dealer.dealer.gamePlayers[i].getID() != ID && AI_isAllSpades[Dealer.dealer.gamePlayers[i].getID()]
                && Dealer.dealer.gamePlayers[i].isLastPlayer())
            {
                return true;
            }
        }
        return false;
    }

    private bool AI_thereIsPlayerOutOfSpades()
    {
        // This reads AI_IsOutOfSuit directly, without the memory roll in
        // AI_checkIfPlayerOutOfSuit, so any other player recorded out of spades makes it true.
        if (AI_getGameSuitCount(SPADES) == getMySuitCount(SPADES))
        {
            return true; // I hold all remaining spades, so no player can trump
        }
        for (int i = 0; i < Dealer.dealer.gamePlayers.Length; i++)
        {
            if (Dealer.dealer.gamePlayers[i].getID() != ID && AI_IsOutOfSuit(Dealer.dealer.gamePlayers[i].getID(), SPADES))
            {
                return true;
            }
        }
        return false;
    }

    //================================================================
    //================================================================
    //================================================================
    //
    //                  Util
    //
    //================================================================
    //================================================================
    //================================================================

    public int AI_shouldRemoveBidValue(PlayerCard card)
    {
        // From EASY up, holding every remaining card of the suit scores MAXCARDS_INHAND. Otherwise
        // the value is AI_getNotTakeTrickValue, raised by MAXCARDS_INHAND when keeping the card
        // would lose an award. Below EASY only the card's own not-take value counts.
        if (attributeSkill >= (int)Constants.AI_SmartLevels.EASY)
        {
            if (AI_getGameSuitCount(card.getSuit()) == getMySuitCount(card.getSuit()))
            {
                return Dealer.MAXCARDS_INHAND;
            }
            int value = AI_getNotTakeTrickValue(card);

            if (willLoseAward(card, false))
            {
                value += Dealer.MAXCARDS_INHAND;
            }
            return value;
        }

        return card.getNotTakeTrickValue();
    }


    //================================================================
    //================================================================
    //================================================================
    //
    //                  Feed / Set / Bag / Cover
    //
    //================================================================
    //================================================================
    //================================================================
    private bool AI_checkFeedPlayer(ref Player.PlayType playType, PlayerCard card)
    {
        // The ref play-type checks below only write playType when they return true; on false the
        // caller's value is left as it was. This one sets PLAYTYPE_SLUFF_HIGHEST whatever
        // fBidValue is, when the card's owner is to be fed, has not made its bid, and the suit has
        // skip times.
        if (AI_ShouldFeedPlayer[card.getOwnerID()]
            && !Dealer.dealer.gamePlayers[card.getOwnerID()].hasMadeBid(allowedCheats)
            && AI_SkipTimes[card.getSuit()] > 0)
        {

            if (card.fBidValue > 0)
            {
                playType = Player.PlayType.PLAYTYPE_SLUFF_HIGHEST;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkFeedPlayer: PLAYTYPE_SLUFF_HIGHEST 1");
                return true;
            }
            else
            {

                playType = Player.PlayType.PLAYTYPE_SLUFF_HIGHEST;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkFeedPlayer: PLAYTYPE_SLUFF_HIGHEST 2");
                return true;
            }
        }
        return false;
    }
    //--------
    private bool AI_checkFeedLastPlayer(ref Player.PlayType playType, int lastPlayerID)
    {
        // Same feeding test for the last player, using the lead suit's skip times, and it also
        // needs the last player to be able to take the trick.
        if (AI_ShouldFeedPlayer[lastPlayerID]
            && !Dealer.dealer.gamePlayers[lastPlayerID].hasMadeBid(allowedCheats)
            && AI_SkipTimes[Game.CardGame.LEAD_SUIT] > 0
            && AI_checkIfLastPlayerCouldTakeTrick())
        {
            playType = Player.PlayType.PLAYTYPE_SLUFF_HIGHEST;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkFeedPlayer: PLAYTYPE_SLUFF_HIGHEST 1");
            return true;

        }
        return false;
    }

    //--------
    //--------
    private bool AI_checkSetPlayer(ref Player.PlayType playType, int playerID)
    {
        // Setting a player who has not made its bid selects take-low / sluff-low.
        if (AI_ShouldSetPlayer[playerID] && !Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats))
        {
            playType = Player.PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkSetPlayer: PLAYTYPE_TAKE_LOW_SLUFF_LOW");
            return true;
        }
        return false;
    }
    //--------
    private bool AI_checkSetLastPlayer(ref Player.PlayType playType, int playerID)
    {
        // Setting the last player selects take-high / sluff-low instead, and only if that player
        // could take the trick.
        if (AI_ShouldSetPlayer[playerID] && !Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats)
            && AI_checkIfLastPlayerCouldTakeTrick())
        {
            playType = Player.PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkSetLastPlayer: PLAYTYPE_TAKE_HIGH_SLUFF_LOW");
            return true;
        }
        return false;
    }
    //--------------
    private bool AI_checkCoverPlayer(ref Player.PlayType playType, PlayerCard card)
    {
        // Covering the card's owner is chosen only after that owner has made its bid.
        if (AI_ShouldCoverPlayer[card.getOwnerID()] && Dealer.dealer.gamePlayers[card.getOwnerID()].hasMadeBid(allowedCheats))
        {
            playType = Player.PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkCoverPlayer: PLAYTYPE_TAKE_HIGH_SLUFF_LOW");
            return true;
        }
        return false;
    }

    //--------------
    private bool AI_checkCoverPlayer(ref Player.PlayType playType, int playerID, bool hasHishLead = false, bool canPlayBidCards = false)
    {
        // Covering a player who has made its bid: if that player holds only spades and the lead is
        // not the trump suit, take high. Otherwise take low only if the last player could trump.
        // If neither applies it returns false and playType is unchanged.
        if (AI_ShouldCoverPlayer[playerID] && Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats))
        {
            if (AI_isPlayerAllSpades(playerID) && Game.CardGame.getLeadSuit() != Dealer.TRUMP_SUIT)
            {
                playType = Player.PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkCoverLastPlayer: PLAYTYPE_HIGH_CARDS");
                return true;
            }
            else if (AI_checkIfLastPlayerCouldTrumpTrick())
            {

                playType = Player.PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkCoverLastPlayer: PLAYTYPE_TAKE_LOW_SLUFF_LOW");
                return true;

            }
        }
        return false;
    }
    public bool AI_checkIfLastPlayerCouldTrumpTrick()
    {

        // Only ACCURATE memory can answer true; lower memory levels, and the last player asking
        // about itself, always get false.
        if (Game.CardGame.LastPlayerID == ID)
        {
            return false;
        }


        if (attributeMemory >= (int)Constants.AI_MemoryAbility.ACCURATE)
        {
            int leadSuit = Game.CardGame.getLeadSuit();
            int playerID = Game.CardGame.LastPlayerID;
            int cardsNotInHand = AI_getGameSuitCount(leadSuit) - mySuitCount[leadSuit];

            // lastPlayerTrumpedSuit is whether the last player is out of suit 0. For a non-zero
            // lead suit, the result is true when no lead-suit cards remain outside my hand or the
            // last player is out of the lead suit, in both cases only if that player is not out of
            // suit 0. When suit 0 is led, the result is true while the last player is not out of
            // it.
            bool lastPlayerTrumpedSuit = AI_checkIfPlayerOutOfSuit(playerID, 0);

            if (leadSuit != 0)
            {
                if (cardsNotInHand == 0 && !lastPlayerTrumpedSuit)
                {
                    return true;
                }
                else if (AI_checkIfPlayerOutOfSuit(playerID, leadSuit) && !lastPlayerTrumpedSuit)
                {
                    return true;
                }
            }
            else if (!AI_checkIfPlayerOutOfSuit(playerID, 0))
            {
                return true;
            }


        }


        return false;
    }

    //--------
    //--------
    private bool AI_checkCoverLastPlayer(ref Player.PlayType playType, int playerID)
    {
        // Same cover logic as the player-ID overload above, but it compares the lead with SPADES
        // and asks AI_checkIfLastPlayerCouldTakeTrick instead of the trump check.
        if (AI_ShouldCoverPlayer[playerID] && Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats))
        {
            if (AI_isPlayerAllSpades(playerID) && Game.CardGame.getLeadSuit() != SPADES)
            {
                playType = Player.PlayType.PLAYTYPE_TAKE_HIGH_SLUFF_LOW;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkCoverLastPlayer: PLAYTYPE_HIGH_CARDS");
                return true;
            }
            else if (AI_checkIfLastPlayerCouldTakeTrick())
            {

                playType = Player.PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkCoverLastPlayer: PLAYTYPE_TAKE_LOW_SLUFF_LOW");
                return true;

            }
        }
        return false;
    }

    //-------------------

    private bool AI_checkBagPlayer(ref Player.PlayType playType, PlayerCard card, bool canGetMyBid)
    {
        // Bagging the card's owner needs only the bag flag and a reachable bid of my own; that
        // player's bid state is not checked here.
        if (AI_ShouldBagPlayer[card.getOwnerID()] && canGetMyBid)
        {
            playType = Player.PlayType.PLAYTYPE_SLUFF_HIGHEST;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkBagPlayer: PLAYTYPE_SLUFF_HIGHEST 1");
            return true;
        }
        return false;
    }
    //-------------------

    private bool AI_checkBagLastPlayer(ref Player.PlayType playType, int lastPlayerID, bool canGetMyBid)
    {
        // The last-player bag version also needs the last player to be able to take the trick.
        if (AI_ShouldBagPlayer[lastPlayerID] && canGetMyBid && AI_checkIfLastPlayerCouldTakeTrick())
        {
            playType = Player.PlayType.PLAYTYPE_SLUFF_HIGHEST;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkBagLastPlayer: PLAYTYPE_SLUFF_HIGHEST 1");
            return true;
        }
        return false;
    }
    //-------------------

    private Player.PlayType AI_checkFeedPlayer(ref int Suit, int playerID)
    {
        Player.PlayType playType = Player.PlayType.NO_PLAYTYPE;

        if (AI_ShouldFeedPlayer[playerID] && !Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats))
        {

            for (int j = 0; j < Dealer.NUM_SUITS; j++)
            {
                if (hasSuitCount(j))
                {
                    if (AI_checkIfPlayerOutOfSuit(playerID, j) && !AI_checkIfPlayerOutOfSuit(playerID, SPADES))
                    {
                        Suit = j;
                        playType = Player.PlayType.PLAYTYPE_HIGH_NON_BID_CARDS;
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkFeedPlayer: PLAYTYPE_HIGH_NON_BID_CARDS");

                    }
                    else if (isTrashSuit(j) ||
                         hasSkipTimes(j))
                    {

                        if (!AI_checkIfPlayerOutOfSuit(playerID, j))
                        {
                            Suit = j;
                            playType = Player.PlayType.PLAYTYPE_SLUFF_LOWEST;
                            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkFeedPlayer: PLAYTYPE_SLUFF_LOWEST");
                        }
                    }
                }
            }
        }

        return playType;
    }
    //-------------------
    private Player.PlayType AI_checkCoverPlayer(ref int Suit, int playerID)
    {
        Player.PlayType playType = Player.PlayType.NO_PLAYTYPE;
        bool playerIsAllSpades = AI_isPlayerAllSpades(playerID);


        if (AI_ShouldCoverPlayer[playerID] && Dealer.dealer.gamePlayers[playerID].hasMadeBid(allowedCheats))
        {
            for (int j = 0; j < Dealer.NUM_SUITS; j++)
            {
                if (hasSuitCount(j))
                {
                    if (AI_checkIfPlayerOutOfSuit(playerID, j) && !playerIsAllSpades)
                    {
                        Suit = j;
                        playType = Player.PlayType.PLAYTYPE_HIGH_BID_CARDS;
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_ShouldCoverPlayer: PLAYTYPE_HIGH_BID_CARDS");

                    }
                    else
                    {

                        playType = Player.PlayType.PLAYTYPE_HIGH_CARDS;
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_ShouldCoverPlayer: PLAYTYPE_HIGH_CARDS");
                    }
                }
            }
        }

        return playType;
    }

    //-------------------
    private Player.PlayType AI_checkSetPlayer(ref int favSuit, int playerID)
    {
        Player.PlayType playType = Player.PlayType.NO_PLAYTYPE;

        if (AI_ShouldSetPlayer[playerID])
        {
            for (int j = 0; j < Dealer.NUM_SUITS; j++)
            {
                if (hasSuitCount(j))
                {
                    bool trashOrSkip = isTrashSuit(j) || hasSkipTimes(j);

                    if (j != SPADES)
                    {
                        // A trash or skip suit that the player is out of, while also out of
                        // spades, selects sluff-lowest. Every other held non-spade suit selects
                        // high cards, moving favSuit only under the conditions below.
                        if (trashOrSkip && AI_checkIfPlayerOutOfSuit(playerID, j) && AI_checkIfPlayerOutOfSuit(playerID, SPADES))
                        {
                            favSuit = j;
                            playType = Player.PlayType.PLAYTYPE_SLUFF_LOWEST;
                            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkSetPlayer: PLAYTYPE_SLUFF_LOWEST favSuit: " + favSuit);

                        }
                        else
                        {
                            // favSuit moves to this suit when the player is more than one trick
                            // short and can be made to trump (out of this suit, not out of
                            // spades), or whenever the player can still follow it.
                            if (AI_getTrickDeficit(Dealer.dealer.gamePlayers[playerID], allowedCheats) > 1 &&
                            AI_checkIfPlayerOutOfSuit(playerID, j) && !AI_checkIfPlayerOutOfSuit(playerID, SPADES))
                            {
                                favSuit = j;
                            }
                            else if (!AI_checkIfPlayerOutOfSuit(playerID, j))
                            {
                                favSuit = j;
                            }



                            Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkSetPlayer: PLAYTYPE_HIGH_CARDS favSuit: " + favSuit);
                            playType = Player.PlayType.PLAYTYPE_HIGH_CARDS;
                        }
                    }
                }
            }
        }

        return playType;
    }
    //-------------------
    private Player.PlayType AI_checkBagPlayer(ref int Suit, int playerID)
    {
        Player.PlayType playType = Player.PlayType.NO_PLAYTYPE;

        if (AI_ShouldBagPlayer[playerID])
        {

            for (int j = 0; j < Dealer.NUM_SUITS; j++)
            {
                // The last held suit, in index order, that the bagged player can still follow
                // becomes Suit with sluff-lowest.
                if (hasSuitCount(j) && !AI_checkIfPlayerOutOfSuit(playerID, j))
                {
                    Suit = j;
                    playType = Player.PlayType.PLAYTYPE_SLUFF_LOWEST;
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>AI_checkBagPlayer: PLAYTYPE_SLUFF_LOWEST");
                }
            }
        }

        return playType;
    }


    //-------------------
    private bool AI_checkFeedPlayer(PlayerCard card)
    {
        // A plain yes/no form of the feed test: the card's owner is to be fed, the card carries
        // bid value, and its suit has skip times.
        if (AI_ShouldFeedPlayer[card.getOwnerID()] && card.fBidValue > 0 && AI_SkipTimes[card.getSuit()] > 0)
        {
            return true;
        }

        return false;
    }
    private bool AI_checkSetPlayer(int playerID)
    {
        // These yes/no forms pass false to hasMadeBid, where the ref forms pass allowedCheats.
        if (AI_ShouldSetPlayer[playerID] && !Dealer.dealer.gamePlayers[playerID].hasMadeBid(false))
        {
            return true;
        }

        return false;
    }
    private bool AI_checkCoverPlayer(PlayerCard card)
    {

        if (AI_ShouldCoverPlayer[card.getOwnerID()] && Dealer.dealer.gamePlayers[card.getOwnerID()].hasMadeBid(false))
        {
            return true;
        }

        return false;
    }

    private bool AI_checkBagPlayer(PlayerCard card, bool canGetMyBid)
    {
        // Needs a reachable bid. If the owner is to be bagged, both the owner and this player must
        // already have made their bids. Otherwise a greater potential bid is enough, unless the
        // strategy is take-all.
        if (canGetMyBid)
        {
            if (AI_ShouldBagPlayer[card.getOwnerID()])
            {
                if (Dealer.dealer.gamePlayers[card.getOwnerID()].hasMadeBid(allowedCheats) && hasMadeBid(true))
                {
                    return true;
                }
            }
            else if (isPotentialBidGreater() && myStrategy != Player.Strategy.STRATEGY_TAKE_ALL)
            {
                return true;
            }
        }

        return false;
    }

    private bool AI_ShouldCutthroat(int suit)
    {
        if (AI_ShouldSetPlayer[Game.CardGame.MidPlayer.getID()] && !AI_checkIfPlayerOutOfSuit(Game.CardGame.MidPlayer.getID(), suit)
        && mySuitCount[suit] > 1 && Game.CardGame.isHighCardOwner(suit, ID))
        {
            foreach (PlayerCard card in Dealer.dealer.Deck)
            {
                if (card.getSuit() == suit && !card.isPlayed()
                && card.getOwnerID() != ID
                && card.getBidValue() > 0.2f)
                {
                    return true;
                }
            }
        }

        return false;
    }



    private bool AI_ShouldSluffCard(bool canMakeBid, bool powerful)
    {
        // Each guard rules out one case in turn: powerful, unreachable bid, leading, an
        // argumentative or stronger strategy, or setting the current high-card owner. Only when
        // none applies is sluffing allowed.
        if (powerful)
        {
            return false;
        }

        if (!canMakeBid)
        {
            return false;
        }
        if (isLeadPlayer())
        {
            return false;
        }

        if (myStrategy >= Player.Strategy.STRATEGY_AGRUMENTATIVE)
        {
            return false; // handled elsewhere
        }

        if (AI_ShouldSetPlayer[Game.CardGame.getHighCardPlayedOwnerID()])
        {

            return false;
        }

        return true;

    }

    public bool AI_canGetMyBid(int highNoneSpadeCards, bool canTakeTrick)
    {
        // Below MEDIUM skill the bid is never judged reachable, and a player who has already made
        // the bid always gets true.
        if (attributeSkill < (int)Constants.AI_SmartLevels.MEDIUM)
        {
            return false;
        }

        if (!hasMadeBid(true))
        {
            // remainder keeps the starting number of tricks still needed, since myBidsLeft is
            // reduced in the loop below.
            int myBidsLeft = iBid - iTrickCount;

            int remainder = myBidsLeft;

            int bidCardsCount = 0;
            if (myBidsLeft == 1 && canTakeTrick)
            {

                return true;
            }
            else if (iNumAutoTricks + highNoneSpadeCards >= myBidsLeft)
            {
                return true;
            }
            else
            {
                // Unplayed bid cards are counted, and myBidsLeft drops once for every hand card
                // whose take-trick value is at least 2, played or not.
                foreach (PlayerCard c in hand)
                {
                    if (c.isBid() && !c.isPlayed())
                    {
                        bidCardsCount++;
                    }

                    if (AI_getTakeTrickValue(c) >= 2)
                    {
                        myBidsLeft--;
                    }
                }
                // With 2 or fewer bags left to give, fewer unplayed bid cards than tricks still
                // needed means false.
                if ((Game.CardGame.getBagsThisGame() - Game.CardGame.getBagsCaughtThisHand()) <= 2)
                {

                    if (bidCardsCount < remainder )// highest bid card may be out there
                    {
                        return false;
                    }
                }

                // Example: bid 4 with 1 trick taken leaves 3; 1 auto trick plus 1 high card is not
                // enough; 2 strong cards leave 1, so false; 3 strong cards leave 0, so true unless
                // the bag rule above already returned false.
                if (myBidsLeft > 0)
                {
                    Debug.Log("AI_canGetMyBid bids left to get: " + myBidsLeft);
                    return false;

                }
                else
                {
                    Debug.Log("AI_canGetMyBid so bag this player");
                }

            }
        }
        return true;
    }


    //================================================================
    //================================================================
    //================================================================
    //
    //                  Game Suits
    //
    //================================================================
    //================================================================
    //================================================================

    public int AI_getGameSuitCount(int suit)
    {
        // Never reports fewer cards of a suit than this player holds. Example: a remembered count
        // of 2 while holding 3 gives 3.
        return AI_gameSuitCount[suit] < getMySuitCount(suit) ?
            getMySuitCount(suit) :
            AI_gameSuitCount[suit];
    }

    /// <summary>
    /// Based on the 'Attribute of Memory' changs the knowledge of what cards have been played
    /// 
    /// Eg. Perfected Memory - following suit player had 3 cards, but i had 1, so it drops it by 3 total
    /// Eg. Young memory - following suit player had 3 cards, but i had 1, so it drops it by 1 total
    /// </summary>
    /// <param name="suit"></param>
    /// <param name="value"></param>
    public void AI_changeGameSuitCount(int suit, int value)
    {
        // ACCURATE memory always applies the change. NORMAL applies it on about half the calls,
        // and lower levels never do.
        if (attributeMemory >= (int)Constants.AI_MemoryAbility.ACCURATE)
        {
            AI_gameSuitCount[suit] += value;
        }
        else if (attributeMemory >= ((int)Constants.AI_MemoryAbility.NORMAL) && UnityEngine.Random.value > 0.5f)
        {
            AI_gameSuitCount[suit] += value;
        }
        else
        {
            // its random where the card went. so if following suit, don't count card 
        }

        // A negative count is only logged; it is kept as it is.
        if (AI_gameSuitCount[suit] < 0)
        {
            Debug.LogError("AI_gameSuitCount [suit] < 0");
        }

    }

    /// <summary>
    /// Based on the 'Attribute of Memory' and random chance determine if the player was out of suit when they were supposed to follow suit
    /// </summary>
    /// <param name="iPlayer"></param>
    /// <param name="iSuit"></param>
    /// <returns></returns>
    public bool AI_checkIfPlayerOutOfSuit(int iPlayer, int iSuit)
    {
        // With ACCURATE memory, a suit with no cards outside my hand counts as out for everyone;
        // otherwise the recorded out-of-suit state is used.
        if (attributeMemory >= (int)Constants.AI_MemoryAbility.ACCURATE)
        {
            int cardsNotInHand = AI_getGameSuitCount(iSuit)
             - mySuitCount[iSuit];

            if (cardsNotInHand == 0)
            {
                return true;
            }

            return AI_IsOutOfSuit(iPlayer, iSuit);
        }
        else
        {
            // Below ACCURATE, about half the calls use the recorded state, about a quarter answer
            // true regardless, and the remaining quarter fall through to false.
            if (UnityEngine.Random.value > 0.5f)
            {
                return AI_IsOutOfSuit(iPlayer, iSuit);
            }
            else if (UnityEngine.Random.value > 0.5f)
            {
                return true;
            }

        }
        return false;
    }

}
