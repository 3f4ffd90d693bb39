/*
 * Holds one seat's state in a spades-style trick-taking game, along with the AI logic that scores
 * which suit to lead. Awake allocates the per-player arrays. setReadyForPlay assigns the seat and
 * resets the AI's suit tracking. ResetStartingValues clears per-hand state between hands, and
 * keeps score and bags unless a win or the bag rule wipes them. canPlayCard decides whether a card
 * may be played now, and the lead-suit scoring routines call it for every card in hand, so its
 * turn, sync and follow-suit rules also limit which suits the AI considers. getPlayerSaveData and
 * LoadPlayerData copy the same fields to and from a savePlayerData record, and loading then
 * rebuilds the hand-derived data.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
    #region VARIABLES
    /// <summary>
    /// These four per-hand counters are zeroed by ResetStartingValues and copied to and from the
    /// save record.
    /// </summary>
    public int iNumAutoTricks;
    public int iNumNoTrickSpades;
    public int catchAward;
    public int looseBagAward;
    [SerializeField]
    private int iTrickCount;
    [SerializeField]
    private int iBagsThisHand;
    [SerializeField]
    private short numTrumpTricks;
    [SerializeField]
    private int iNumBlind6;
    [SerializeField]
    private short iPotentialBagsTaken;
    public string awardCardName = string.Empty;
    /// <summary>
    /// -1 means no bid yet; ResetStartingValues restores it each hand, and the ONLY_BID and
    /// TAKE_ALL lead scoring only grant the trash-suit bonus when it is above 2.
    /// </summary>
    public int iBid = -1;
    [SerializeField]
    private float fBid;
    [SerializeField]
    private float fTrumpChances;
    [SerializeField]
    private int[] mySuitCount = new int[Dealer.NUM_SUITS];
    [SerializeField]
    private int[] aiCheapyChance = new int[Dealer.NUM_SUITS];
    [SerializeField]
    private int[] TrashSuitCount = new int[Dealer.NUM_SUITS];
    [SerializeField]
    private int[] AI_SkipTimes = new int[4];
    [SerializeField]
    private int[] BidsInSuit = new int[4];
    [SerializeField]
    private bool HandOver;
    public bool bLastPlayer;
    public bool isHandRevealed;
    public int ID = -1;
    public int GuiPos;
    public int iBags;
    public int PlayerScore;
    [SerializeField]
    private int playerHealth;
    [SerializeField]
    private int numBagOuts;
    [SerializeField]
    private int numSwashbucklingSpree;
    [SerializeField]
    private int Doublins;
    public bool TookTrick;
    [SerializeField]
    private bool ishuman;
    public bool willTakeTrick;
    [SerializeField]
    private string myName;
    /// <summary>
    /// Saved as the card's deck ID, or -1 when no card is set; loading looks the card back up in
    /// Dealer.dealer.Deck.
    /// </summary>
    private PlayerCard pCardPlayed;
    /// <summary>
    /// Stored seat position; LoadPlayerData also moves the transform to it, setReadyForPlay only
    /// stores it.
    /// </summary>
    private Vector3 playerPos;
    public bool BidCommentsDone = true;
    public MyBidTypes myBidType = MyBidTypes.BIDTYPE_NOBID;
    public Strategy myStrategy = Strategy.NO_STRATEGY;

    public int attributeMemory;
    public int attributeSkill;

    public PlayerCard[] hand;
    private int playerVoice;
    public Player[] tourneyOpponents;
    [SerializeField]
    private int partnerID;

    private bool allowedCheats = false;

    [SerializeField]
    private bool[] AI_ShouldFeedPlayer;
    [SerializeField]
    private bool[] AI_ShouldBagPlayer;
    [SerializeField]
    private bool[] AI_ShouldCoverPlayer;
    [SerializeField]
    private bool[] AI_ShouldSetPlayer;
    /// <summary>
    /// Suit index that canPlayCard treats as spades when comparing against the lead suit and when
    /// looking for other suits in hand.
    /// </summary>
    private int SPADES = 0;
    private int TAKE_ALL_BIDS = 15;
    /// <summary>
    /// Added to or subtracted from suit scores in the ONLY_BID and TAKE_ALL lead scoring to push a
    /// suit up or down the ranking.
    /// </summary>
    private const int FAVORED_SUIT_BONUS = 200;

    /// <summary>
    /// Cards of each suit still counted as in the game, starting at NUM_CARDS_IN_SUIT and one lower
    /// for clubs when the two of clubs is removed. When a suit's entry equals mySuitCount, this
    /// player holds every remaining card of that suit.
    /// </summary>
    public int[] AI_gameSuitCount = new int[Dealer.NUM_SUITS];
    public bool[] AI_OutOfSuit = new bool[Dealer.NUM_SUITS];
    /// <summary>
    /// Indexed by player ID; AI_AllOpponentsAllSpades counts the opponents flagged here.
    /// </summary>
    public bool[] AI_isAllSpades = new bool[Dealer.MAXPLAYERS];
    /// <summary>
    /// Set true at the end of LoadPlayerData; nothing shown here clears it.
    /// </summary>
    public bool onLoad;
    [SerializeField]
    private string helpScenarioPlayerName = string.Empty;
    [SerializeField]
    private string playFabID = string.Empty;
    [SerializeField]
    private bool spectator = false;
    #endregion
    #region INIT TOURNEY
    public Player()
    {

    }
    /// <summary>
    /// Resets only the AI suit tracking, the all-spades flags and the bid type, a subset of what
    /// ResetStartingValues clears. It leaves mySuitCount, the AI_Should arrays and myStrategy
    /// untouched.
    /// </summary>
    private void SetInitialValues()
    {
        allowedCheats = false;
        for (int i = 0; i < Dealer.MAXPLAYERS; ++i)
        {
            AI_isAllSpades[i] = false;
        }
        for (int i = 0; i < Dealer.NUM_SUITS; ++i)
        {
            TrashSuitCount[i] = 0;
            AI_OutOfSuit[i] = false;
            AI_gameSuitCount[i] = Dealer.NUM_CARDS_IN_SUIT;
            if (i == Dealer.CLUBS && Dealer.Remove2OfClubs)
            {
                AI_gameSuitCount[i] -= 1;
            }
        }
        myBidType = MyBidTypes.BIDTYPE_NOBID;
    }
    #endregion
    #region GETS/SETS
    public int PlayerHealth
    {
        get
        {
            return playerHealth;
        }
        set
        {
            playerHealth = value;
        }
    }
    public int GetNumBlind6
    {
        get
        {
            return iNumBlind6;
        }
        set
        {
            iNumBlind6 = value;
        }
    }
    public short GetNumTrumpTricks
    {
        get
        {
            return numTrumpTricks;
        }
        set
        {
            numTrumpTricks = value;
        }
    }
    public float FBid
    {
        get
        {
            return fBid;
        }
        set
        {
            fBid = value;
        }
    }
    public short GetPotentialBagsTaken
    {
        get
        {
            return iPotentialBagsTaken;
        }
        set
        {
            iPotentialBagsTaken = value;
        }
    }
    public int NumBagOuts
    {
        get
        {
            return numBagOuts;
        }
        set
        {
            numBagOuts = value;
        }
    }
    public int NumSwashbucklingSpree
    {
        get
        {
            return numSwashbucklingSpree;
        }
        set
        {
            numSwashbucklingSpree = value;
        }
    }
    /// <summary>
    /// These array properties hand out and replace the live arrays, so a caller's changes through
    /// them alter this player's state directly.
    /// </summary>
    public int[] MySuitCount
    {
        get
        {
            return mySuitCount;
        }
        set
        {
            mySuitCount = value;
        }
    }
    public int[] GetTrashSuitCount
    {
        get
        {
            return TrashSuitCount;
        }
        set
        {
            TrashSuitCount = value;
        }
    }
    public int[] Get_AI_SkipTimes
    {
        get
        {
            return AI_SkipTimes;
        }
        set
        {
            AI_SkipTimes = value;
        }
    }
    public bool[] Get_AI_ShouldFeedPlayer
    {
        get
        {
            return AI_ShouldFeedPlayer;
        }
        set
        {
            AI_ShouldFeedPlayer = value;
        }
    }
    public bool[] Get_AI_ShouldBagPlayer
    {
        get
        {
            return AI_ShouldBagPlayer;
        }
        set
        {
            AI_ShouldBagPlayer = value;
        }
    }
    public bool[] Get_AI_ShouldCoverPlayer
    {
        get
        {
            return AI_ShouldCoverPlayer;
        }
        set
        {
            AI_ShouldCoverPlayer = value;
        }
    }
    public bool[] Get_AI_ShouldSetPlayer
    {
        get
        {
            return AI_ShouldSetPlayer;
        }
        set
        {
            AI_ShouldSetPlayer = value;
        }
    }
    #endregion
    /// <summary>
    /// Fills tourneyOpponents with every game player whose ID differs from this one, in gamePlayers
    /// order. The array is filled only when MAXPLAYERS is 3, where the two other seats fit the two
    /// slots Awake allocates. Otherwise the array is left as it was, and the log line runs in both
    /// cases.
    /// </summary>
    public void setupOpponents()
    {
        byte idx = 0;
        if (Dealer.MAXPLAYERS == 3)
        {
            foreach (Player P in Dealer.dealer.gamePlayers)
            {
                if (P.getID() != ID)
                {
                    tourneyOpponents[idx] = P;
                    idx++;
                }
            }
        }
        Debug.Log("All opponents setup for: " + GetCutthroatName());
    }
    /// <summary>
    /// Counts unplayed hand cards flagged isBid into BidsInSuit by suit. The counts are added onto
    /// whatever BidsInSuit already holds; this method does not zero them first.
    /// </summary>
    public void setupBidsInSuits()
    {
        foreach (PlayerCard card in hand)
        {
            if (!card.isPlayed())
            {
                if (card.isBid())
                {
                    BidsInSuit[card.getSuit()]++;
                }
            }
        }
    }
    #region PLAYER_SAVE_DATA
    /// <summary>
    /// Builds a save record from the current fields. LoadPlayerData reads back the same set of
    /// fields, so a field added to one method needs adding to the other.
    /// </summary>
    public savePlayerData getPlayerSaveData()
    {
        savePlayerData c = new savePlayerData();
        c.versionFlag = 2;
        c.iNumAutoTricks = iNumAutoTricks;
        c.iNumNoTrickSpades = iNumNoTrickSpades;
        c.catchAward = catchAward;
        c.looseBagAward = looseBagAward;
        c.awardCardName = awardCardName;
        c.iBid = iBid;
        c.iTrickCount = iTrickCount;
        c.iBagsThisHand = iBagsThisHand;
        c.iNumBlind6 = iNumBlind6;
        // Narrowing casts: in C#'s default unchecked context, a short outside 0–255 wraps when
        // stored as a byte.
        c.numTrumpTricks = (byte)numTrumpTricks;
        c.iPotentialBagsTaken = (byte)iPotentialBagsTaken;
        c.fBid = fBid;
        c.fTrumpChances = fTrumpChances;
        c.numBagOuts = numBagOuts;
        c.numSwashbucklingSpree = numSwashbucklingSpree;
        c.bLastPlayer = bLastPlayer;
        c.HandRevealed = isHandRevealed;
        // Arrays are reference types, so the record shares these arrays with the player rather
        // than holding snapshots; later changes to the player show up in an unsaved record.
        c.mySuitCount = mySuitCount;
        c.aiCheapyChance = aiCheapyChance;
        c.TrashSuitCount = TrashSuitCount;
        c.AI_SkipTimes = AI_SkipTimes;
        c.AI_gameSuitCount = AI_gameSuitCount;
        c.AI_OutOfSuit = AI_OutOfSuit;
        c.AI_isAllSpades = AI_isAllSpades;
        c.GuiPos = GuiPos;
        c.iBags = iBags;
        c.PlayerScore = PlayerScore;
        c.PlayerHealth = playerHealth;
        c.TourneyWins = Doublins;
        c.ID = ID;
        c.TookTrick = TookTrick;
        c.isHuman = ishuman;
        c.myName = myName;
        // -1 stands for no played card; LoadPlayerData skips the deck lookup on that value.
        if (pCardPlayed != null)
        {
            c.pCardPlayedID = pCardPlayed.getDeckID;
        }
        else
        {
            c.pCardPlayedID = -1;
        }
        c.PositionX = playerPos.x;
        c.PositionY = playerPos.y;
        c.PositionZ = playerPos.z;
        // Enums are stored as their int values and cast back on load, so reordering MyBidTypes or
        // Strategy changes what old saves decode to.
        c.myBidType = (int)myBidType;
        c.myStrategy = (int)myStrategy;
        c.AI_ShouldFeedPlayer = AI_ShouldFeedPlayer;
        c.AI_ShouldBagPlayer = AI_ShouldBagPlayer;
        c.AI_ShouldCoverPlayer = AI_ShouldCoverPlayer;
        c.AI_ShouldSetPlayer = AI_ShouldSetPlayer;

        return c;
    }

    /// <summary>
    /// Restores the fields written by getPlayerSaveData, moves the transform to the saved position,
    /// then rebuilds the derived data from the hand.
    /// </summary>
    public void LoadPlayerData(savePlayerData data)
    {
        iNumAutoTricks = data.iNumAutoTricks;
        iNumNoTrickSpades = data.iNumNoTrickSpades;
        catchAward = data.catchAward;
        looseBagAward = data.looseBagAward;
        awardCardName = data.awardCardName;
        iBid = data.iBid;
        iTrickCount = data.iTrickCount;
        iBagsThisHand = data.iBagsThisHand;
        iNumBlind6 = data.iNumBlind6;
        // The byte fields widen back to short without loss.
        numTrumpTricks = data.numTrumpTricks;
        iPotentialBagsTaken = data.iPotentialBagsTaken;
        fBid = data.fBid;
        fTrumpChances = data.fTrumpChances;
        numBagOuts = data.numBagOuts;
        numSwashbucklingSpree = data.numSwashbucklingSpree;
        bLastPlayer = data.bLastPlayer;
        isHandRevealed = data.HandRevealed;
        // The loaded arrays replace the ones allocated in Awake, so their lengths come from the
        // record.
        mySuitCount = data.mySuitCount;
        aiCheapyChance = data.aiCheapyChance;
        TrashSuitCount = data.TrashSuitCount;
        AI_SkipTimes = data.AI_SkipTimes;
        AI_gameSuitCount = data.AI_gameSuitCount;
        AI_OutOfSuit = data.AI_OutOfSuit;
        AI_isAllSpades = data.AI_isAllSpades;
        GuiPos = data.GuiPos;
        iBags = data.iBags;
        PlayerScore = data.PlayerScore;
        playerHealth = data.PlayerHealth;
        Doublins = data.TourneyWins;
        ID = data.ID;
        TookTrick = data.TookTrick;
        ishuman = data.isHuman;
        // Goes through setName rather than assigning myName, so whatever else setName does also
        // runs on load.
        setName(data.myName);
        // When the saved ID is -1, pCardPlayed keeps whatever value it had before the load.
        if (data.pCardPlayedID != -1)
        {
            pCardPlayed = Dealer.dealer.Deck[data.pCardPlayedID];
        }
        playerPos = new Vector3(data.PositionX, data.PositionY, data.PositionZ);
        this.transform.position = playerPos;
        myBidType = (MyBidTypes)data.myBidType;
        myStrategy = (Strategy)data.myStrategy;
        AI_ShouldFeedPlayer = data.AI_ShouldFeedPlayer;
        AI_ShouldBagPlayer = data.AI_ShouldBagPlayer;
        AI_ShouldCoverPlayer = data.AI_ShouldCoverPlayer;
        AI_ShouldSetPlayer = data.AI_ShouldSetPlayer;

        // setupBidsInSuits walks hand, so it runs after the hand-sorting step. onLoad is set last,
        // after the rebuild calls.
        onLoadHandSortByIDs();
        setupBidsInSuits();
        SetPlayerInfos();
        onLoad = true;
        Debug.Log("iTrickCount: " + iTrickCount + " iBid: " + iBid);
        Debug.Log("ID: " + ID + " Position: " + playerPos);
    }
    #endregion
    #region NEW_GAME
    /// <summary>
    /// Prepares the player for a new hand: clears bids, trick counts, strategy, the played card,
    /// the AI's suit tracking and the AI_Should flags. Score, bags and blind-six count are wiped
    /// only when bWin is true. Otherwise bags are cleared only under the bag rules, and score is
    /// kept. playerHealth, numBagOuts, AI_SkipTimes and BidsInSuit are not touched here.
    /// </summary>
    public void ResetStartingValues(bool bWin)
    {
        myBidType = MyBidTypes.BIDTYPE_NOBID;
        myStrategy = Strategy.NO_STRATEGY;
        pCardPlayed = null;
        iTrickCount = 0;
        iNumAutoTricks = 0;
        iNumNoTrickSpades = 0;
        numTrumpTricks = 0;
        iBagsThisHand = 0;
        iPotentialBagsTaken = 0;
        iBid = -1;
        catchAward = 0;
        looseBagAward = 0;
        awardCardName = string.Empty;
        fBid = -1;
        fTrumpChances = 0;
        isHandRevealed = false;
        bLastPlayer = false;
        // Array.Clear zeroes in place, so anyone holding these arrays (such as a save record from
        // getPlayerSaveData) sees the cleared values.
        System.Array.Clear(mySuitCount, 0, mySuitCount.Length);
        System.Array.Clear(aiCheapyChance, 0, aiCheapyChance.Length);
        System.Array.Clear(AI_ShouldSetPlayer, 0, AI_ShouldSetPlayer.Length);
        System.Array.Clear(AI_ShouldBagPlayer, 0, AI_ShouldBagPlayer.Length);
        System.Array.Clear(AI_ShouldFeedPlayer, 0, AI_ShouldFeedPlayer.Length);
        System.Array.Clear(AI_ShouldCoverPlayer, 0, AI_ShouldCoverPlayer.Length);
        // Same suit-count reset as SetInitialValues: full suits, with clubs one lower when the two
        // of clubs is removed.
        for (int i = 0; i < Dealer.NUM_SUITS; ++i)
        {
            TrashSuitCount[i] = 0;
            AI_OutOfSuit[i] = false;
            AI_gameSuitCount[i] = Dealer.NUM_CARDS_IN_SUIT;
            if (i == Dealer.CLUBS && Dealer.Remove2OfClubs)
            {
                AI_gameSuitCount[i] -= 1;
            }
        }
        for (int i = 0; i < Dealer.MAXPLAYERS; ++i)
        {
            AI_isAllSpades[i] = false;
        }
        // A win starts the player from zero score, bags and blind-six count.
        if (bWin)
        {
            iBags = 0;
            PlayerScore = 0;
            iNumBlind6 = 0;
        }
        else if (iBags >= Dealer.MAX_BAGS || Dealer.BAGS_ADD_NEGATIVE_SCORE)
        {
            // Reached without a win when bags have hit MAX_BAGS or when
            // Dealer.BAGS_ADD_NEGATIVE_SCORE is set; in the latter case bags are cleared every
            // hand, whatever their count.
            iBags = 0;
        }
    }
    /// <summary>
    /// Assigns seat position, ID, human flag and network ID, then runs SetInitialValues and sets
    /// health to 100. The transform is not moved here; only playerPos is stored.
    /// </summary>
    public void setReadyForPlay(Vector3 Pos, int id, bool human, string netID)
    {
        playerPos = Pos;
        ID = id;
        ishuman = human;
        playFabID = netID;
        SetInitialValues();
        playerHealth = 100;
    }
    #endregion
    #region INIT
    /// <summary>
    /// Unity calls Awake when the component loads, so the arrays allocated here exist before the
    /// reset and save methods use them.
    /// </summary>
    void Awake()
    {
        myBidType = MyBidTypes.BIDTYPE_NOBID;
        myStrategy = Strategy.NO_STRATEGY;
        // Both branches allocate two opponent slots.
        if (Dealer.MAXPLAYERS == 4)
        {
            tourneyOpponents = new Player[2];
        }
        else
            tourneyOpponents = new Player[2];
        AI_ShouldFeedPlayer = new bool[Dealer.MAXPLAYERS];
        AI_ShouldBagPlayer = new bool[Dealer.MAXPLAYERS];
        AI_ShouldCoverPlayer = new bool[Dealer.MAXPLAYERS];
        AI_ShouldSetPlayer = new bool[Dealer.MAXPLAYERS];
        // Fixed-size hand of MAXCARDS_INHAND slots; the scoring loops iterate every slot and call
        // methods on each card.
        hand = new PlayerCard[Dealer.MAXCARDS_INHAND];
    }
    #endregion
    #region CAN_PLAY_CARD
    /// <summary>
    /// Returns true only if it is this player's turn, the card is unplayed and it meets the
    /// follow-suit and spades-broken rules. Example: hearts led, this player holds two hearts and
    /// picks a spade, so the trump check finds hearts in hand and returns false. With no hearts in
    /// hand, the same spade is allowed.
    /// </summary>
    public bool canPlayCard(PlayerCard pCard, bool isRandom = false)
    {
        // isRandom skips only the human check below; the sync, turn and suit rules still apply.
        if (!isRandom)
        {
            // A human seat accepts plays only when it is the local player's seat on this device.
            if (ishuman)
            {
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID != this.ID)
                {
                    return false;
                }
            }
        }
        // In multiplayer, nothing may be played while a resync is needed or the client is
        // reconnecting.
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            if (PhotonNetworkManager.PNM.NeedResync ||
                PlayerProperties.PlayerProp.RECONNECTING)
            {
                return false;
            }
        }
        if (Game.CardGame.NextPlayer != this.ID)
            return false;
        if (pCard.isPlayed())
            return false;
        // -1 means no card has been led in this trick, so this player is leading.
        int iLeadSuit = Game.CardGame.getLeadSuit();
        int mySpades = 0;
        if (iLeadSuit != -1)
        {
            // Despite its name, mySpades holds the count of the lead suit in hand.
            mySpades = getMySuitCount(iLeadSuit);
            // A trump card on a non-spade lead is refused only while the player still holds the
            // lead suit. For any other card, including a trump on a spade lead, the card's suit
            // must match the lead whenever the lead suit is held.
            if (pCard.isTrump() &&  iLeadSuit != SPADES)
            {
                if (mySpades != 0)
                {
                    return false;//have lead suit to follow
                }
            }
            else if (pCard.getSuit() != iLeadSuit &&
                mySpades > 0)
            {
                return false; //have lead suit to follow
            }
        }
        else//no lead suit
        {
            // Leading a trump is refused while spades are unbroken, unless every non-spade suit
            // count is zero.
            if (pCard.isTrump())
            {
                if (!Game.CardGame.isSpadesBroke())
                {
                    bool hasOtherSuit = false;
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        if (i != SPADES)
                        {
                            if (mySuitCount[i] > 0)
                            {
                                hasOtherSuit = true;
                                break;
                            }
                        }
                    }
                    if (hasOtherSuit)
                    {
                        return false; //can't play trump if not broke
                    }
                }
            }
        }
        return true;   
    }
    #endregion
    #region PLAYER_ACTIONS
    #region WINNING_PLAYS
    /// <summary>
    /// Scores each suit from the playable cards in hand and returns the chosen suit index, or -1
    /// when a held lead suit must be followed or no suit gets scored. A value of 1000 marks a suit
    /// with no scored cards. The NO_BAGS and BAG_OUT branch also excludes suits it never cleared.
    /// The survivors are multiplied by the number held in that suit, and the highest total wins.
    /// getWorst changes the pick only under TAKE_ALL.
    /// </summary>
    private int AI_getBestLeadSuit(Strategy myStrat, bool getWorst)
    {
        // When a lead suit exists and is held, the card must follow it, so there is no suit choice
        // to make.
        if (Game.CardGame.LEAD_SUIT != -1 && getMySuitCount(Game.CardGame.LEAD_SUIT) > 0)
        {
            return -1;
        }
        int iTmpBestSuit = -1;
        switch (myStrat)
        {
            case Strategy.STRATEGY_NO_BAGS:
            case Strategy.STRATEGY_BAG_OUT:
                {
                    int lowestValue = 0;
                    int tmpValue = 0;
                    bool bSuitSet = false;
                    int[] suitValues = { 1000, 1000, 1000, 1000 };
                    bool[] bSuitNoCard = { true, true, true, true };
                    foreach (PlayerCard card in hand)
                    {
                        if (canPlayCard(card))
                        {
                            if (suitValues[card.getSuit()] == 1000)
                            {
                                suitValues[card.getSuit()] = 0;
                            }
                            // Each playable card's AI_getNotTakeTrickChanceSuit value is summed
                            // into its suit's score.
                            int bags = AI_getNotTakeTrickChanceSuit(card);
                            // A suit is cleared for leading once it shows a card with a high
                            // count. A low non-trump card clears it when every opponent is flagged
                            // all-spades. It also clears when this player holds all remaining
                            // cards of the suit and some player is flagged all-spades.
                            if (bSuitNoCard[card.getSuit()])
                            {
                                if (card.getHighCount() > 0)
                                {
                                    bSuitNoCard[card.getSuit()] = false;
                                }
                                else
                                {//not high card
                                    if (!card.isTrump() && AI_AllOpponentsAllSpades())// card is suit and all the opponents are all spades then I will win that suit
                                    {
                                        bSuitNoCard[card.getSuit()] = false;
                                    }
                                    else
                                    {
                                        if (getMySuitCount(card.getSuit()) == AI_getGameSuitCount(card.getSuit()))
                                        {
                                            if (AI_thereIsPlayerAllSpades())
                                            {//if someone is trumping it then highCard isn't really high right?
                                                bSuitNoCard[card.getSuit()] = false;
                                            }
                                        }
                                    }
                                }
                            }
                            suitValues[card.getSuit()] += bags;
                        }
                    }
                    // Suits never cleared are pushed back to 1000, which drops them from the pick.
                    // Example: hearts with playable cards worth 30 and 20 sums to 50; with two
                    // hearts held that becomes 100. Clubs with one card worth 70 becomes 70, so
                    // hearts is chosen.
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        if (suitValues[i] != 1000)
                        {
                            if (bSuitNoCard[i])
                            {
                                suitValues[i] = 1000;
                            }
                            else
                            {
                                int mySpades = getMySuitCount(i);
                                suitValues[i] *= mySpades;
                            }
                        }
                    }
                    Debug.Log("suitValues Spades: " + suitValues[0] + " suitValues Hearts: " + suitValues[1] + " suitValues Clubs: " + suitValues[2] + " suitValues Diamonds: " + suitValues[3]);
                    // Keeps the largest score. The comparison is strict, so on a tie the lower
                    // suit index wins.
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        lowestValue = suitValues[i];
                        if (lowestValue != 1000)
                        {
                            if (!bSuitSet)
                            {
                                iTmpBestSuit = i;
                                tmpValue = lowestValue;
                                bSuitSet = true;
                                Debug.Log("!suitSet getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                            }
                            else
                            {
                                if (lowestValue > tmpValue)//takes the suit I would be most likely to bag out on
                                {
                                    iTmpBestSuit = i;
                                    tmpValue = lowestValue;
                                    Debug.Log("getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                                }
                            }
                        }
                    }
                }
                break;
            // Sums getLoseTrickChance over playable cards per suit, multiplies by the count held,
            // then shifts the scores by FAVORED_SUIT_BONUS before taking the highest. getWorst is
            // ignored here.
            case Strategy.STRATEGY_ONLY_BID:
                {
                    int lowestValue = 0;
                    int tmpValue = 0;
                    bool bSuitSet = false;
                    int[] suitValues = { 1000, 1000, 1000, 1000 };
                    bool[] bSuitHighCard = { true, true, true, true };
                    // hasTrashSuit is evaluated once per call; when it is true, none of the bonus
                    // subtractions below are applied.
                    bool bPotentialBagsTaken = hasTrashSuit();//if I hit my bid and I have a trash suit then I have potential bags taken
                    foreach (PlayerCard card in hand)
                    {
                        if (canPlayCard(card))
                        {
                            if (suitValues[card.getSuit()] == 1000)
                            {
                                suitValues[card.getSuit()] = 0;
                            }
                            // The flag stays true only if no playable card in the suit reports
                            // isHighCardOfSuit.
                            if (bSuitHighCard[card.getSuit()])
                            {
                                if (card.isHighCardOfSuit())
                                {
                                    bSuitHighCard[card.getSuit()] = false;
                                }
                            }
                            int loseTrickChance = card.getLoseTrickChance();
                            suitValues[card.getSuit()] += loseTrickChance;
                        }
                    }
                    Debug.Log("getBestLeadSuit Spades: " + suitValues[0] + " Hearts: " + suitValues[1] + " Clubs: " + suitValues[2] + " Diamonds: " + suitValues[3]);
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        // Example: a suit summing 40 with three cards held scores 120. If it is a
                        // trash suit and iBid is 4, it becomes 320. If hasTrashSuit is false and
                        // the suit has no high card, it becomes -80 instead.
                        if (suitValues[i] != 1000)
                        {
                            int mySpades = getMySuitCount(i);
                            suitValues[i] *= mySpades;
                            if ((isTrashSuit(i) && iBid > 2))
                            {
                                suitValues[i] += FAVORED_SUIT_BONUS;
                            }
                            // Without a trash suit, a suit loses the bonus once: for lacking a
                            // high card, else for a cheapy chance, else for any skip time.
                            if (bPotentialBagsTaken == false)
                            {
                                if (bSuitHighCard[i])
                                {
                                    suitValues[i] -= FAVORED_SUIT_BONUS;
                                }
                                else
                                {
                                    if (hasCheapyChance(i))
                                    {
                                        suitValues[i] -= FAVORED_SUIT_BONUS;
                                    }
                                    else
                                    {
                                        if (Get_AI_SkipTimes[i] > 0)
                                        {
                                            suitValues[i] -= FAVORED_SUIT_BONUS;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    Debug.Log("getBestLeadSuit Spades: " + suitValues[0] + " Hearts: " + suitValues[1] + " Clubs: " + suitValues[2] + " Diamonds: " + suitValues[3]);
                    // Same highest-score selection as the other branches, with lower suit indexes
                    // winning ties.
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        lowestValue = suitValues[i];
                        if (lowestValue != 1000)
                        {
                            if (!bSuitSet)
                            {
                                iTmpBestSuit = i;
                                tmpValue = lowestValue;
                                bSuitSet = true;
                            }
                            else
                            {
                                if (lowestValue > tmpValue)//takes the suit I would be most likely to bag out on
                                {
                                    iTmpBestSuit = i;
                                    tmpValue = lowestValue;
                                    Debug.Log("getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                                }
                            }
                        }
                    }
                }
                break;
            // Scores suits the same way as ONLY_BID; the only difference is that getWorst is
            // honoured when choosing.
            case Strategy.STRATEGY_TAKE_ALL:
                {
                    int lowestValue = 0;
                    int tmpValue = 0;
                    bool bSuitSet = false;
                    int[] suitValues = { 1000, 1000, 1000, 1000 };
                    bool[] bSuitHighCard = { true, true, true, true }; //we don't bother leading suit with high card
                    bool bPotentialBagsTaken = hasTrashSuit();//there can't be any bags taken unless we have a trash suit
                    foreach (PlayerCard card in hand)
                    {
                        if (canPlayCard(card))
                        {
                            if (suitValues[card.getSuit()] == 1000)
                            {
                                suitValues[card.getSuit()] = 0;
                            }
                            if (bSuitHighCard[card.getSuit()])
                            {
                                if (card.isHighCardOfSuit())
                                {
                                    bSuitHighCard[card.getSuit()] = false;
                                }
                            }
                            int loseTrickChance = card.getLoseTrickChance();//how likeley is it I will lose the trick leading with this card(lower is better)
                            suitValues[card.getSuit()] += loseTrickChance;
                        }
                    }
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        if (suitValues[i] != 1000)
                        {
                            int mySpades = getMySuitCount(i);//How many do we actually have in this suit
                            suitValues[i] *= mySpades;
                            if ((isTrashSuit(i) && iBid > 2))//Adding bonus if I have a trash suit, probably means I can do other things
                            {
                                suitValues[i] += FAVORED_SUIT_BONUS;
                            }
                            if (!bPotentialBagsTaken)
                            {
                                if (bSuitHighCard[i])//I have the high card in the suit
                                {
                                    suitValues[i] -= FAVORED_SUIT_BONUS;
                                }
                                else//I don't so let's see if I can cheap it.
                                {
                                    if (hasCheapyChance(i))//Does the suit have a card higher than one of mine missing from my hand?
                                    {//so lead a card that will win until the guy with the cheap card comes too lucky to him
                                        suitValues[i] -= FAVORED_SUIT_BONUS;
                                    }
                                    else
                                    {
                                        if (Get_AI_SkipTimes[i] > 0)
                                        {
                                            suitValues[i] -= FAVORED_SUIT_BONUS; //These bonuses are cockeyed, but it seems to work out better to avoid low bags than to win more tricks
                                        }
                                    }
                                }
                            }
                        }
                    }
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        lowestValue = suitValues[i];
                        if (lowestValue != 1000)
                        {
                            if (!bSuitSet)
                            {
                                iTmpBestSuit = i;
                                tmpValue = lowestValue;
                                bSuitSet = true;
                                Debug.Log("!suitSet getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                            }
                            else
                            {
                                // With getWorst set, the loop keeps the smallest score instead of
                                // the largest.
                                if (getWorst)
                                {
                                    if (lowestValue < tmpValue)//just used for evolution trainer to look at values
                                    {
                                        iTmpBestSuit = i;
                                        tmpValue = lowestValue;
                                        Debug.Log("getWorst getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                                    }
                                }
                                else
                                {
                                    if (lowestValue > tmpValue)//takes the suit I would be most likely to bag out on
                                    {
                                        iTmpBestSuit = i;
                                        tmpValue = lowestValue;
                                        Debug.Log("getBestLeadSuit " + iTmpBestSuit + " value: " + tmpValue);
                                    }
                                }
                                
                            }
                        }
                    }
                }
                break;
            // These strategies pick no suit here, so the method returns -1.
            case Strategy.STRATEGY_LEVEL_0:
            case Strategy.STRATEGY_BARLEY_BLIND_SIX:
            case Strategy.STRATEGY_CROSSFIRE:
                break;
            default:
                Debug.LogError("Didn't find strategy");
                break;
        }
        return iTmpBestSuit;
    }
    /// <summary>
    /// Returns true only when every tourneyOpponents entry is flagged all-spades and that count
    /// equals NUM_OPPONENTS. It returns false at once when this player holds every remaining trump.
    /// </summary>
    private bool AI_AllOpponentsAllSpades()
    {
        if(AI_getGameSuitCount(Dealer.TRUMP_SUIT) == getMySuitCount(Dealer.TRUMP_SUIT))
        {//I have the highest spade
            return false;
        }
        int count = 0;
        // Calls getID on each slot, so every slot must hold a player; setupOpponents fills them
        // only when MAXPLAYERS is 3.
        foreach(Player op in tourneyOpponents)
        {
            if (AI_isAllSpades[op.getID()])
            {
                count++;
            }
        }
        return (count == Dealer.NUM_OPPONENTS);
    }
    /// <summary>
    /// Among suits holding bid-flagged cards (BidsInSuit above 0), sums
    /// getNotTakeTrickChanceAverage for each playable card and returns the suit with the highest
    /// total, or -1. STRATEGY_LEVEL_0 is not listed in this switch, so it reaches the default
    /// branch and logs both errors.
    /// </summary>
    private int getWorstLeadBidSuit(Strategy myStrat)
    {
        int iTmpBestSuit = -1;
        switch (myStrat)
        {
            case Strategy.STRATEGY_NO_BAGS:
            case Strategy.STRATEGY_BAG_OUT:
            case Strategy.STRATEGY_ONLY_BID:
            {
                    float highestValue = 0;
                    float tmpValue = 0;
                    bool bSuitSet = false;
                    // 100 marks a suit with no scored card; such suits are skipped when picking.
                    float[] suitValues = { 100, 100, 100, 100 };
                    foreach (PlayerCard card in hand)
                    {
                        if (canPlayCard(card))
                        {
                            if(BidsInSuit[card.getSuit()] > 0)
                            {
                                if (suitValues[card.getSuit()] == 100)
                                {
                                    suitValues[card.getSuit()] = 0;
                                }
                                float bagChance = card.getNotTakeTrickChanceAverage();
                                Debug.Log(">>>>>>>>>>>>>bagChance " + ScoreKeeper.gameScoreKeeper.getCardRankName(card, -1, -1) + " bagChance: " + bagChance);
                                suitValues[card.getSuit()] += bagChance;
                            }
                        }
                    }
                    // Keeps the largest total, with a strict comparison, so the earlier suit wins
                    // a tie. Example: spades totalling 0.6 and hearts 0.9 gives hearts.
                    for (int i = 0; i < Dealer.NUM_SUITS; ++i)
                    {
                        highestValue = suitValues[i];
                        if (highestValue != 100)
                        {
                            if (!bSuitSet)
                            {
                                iTmpBestSuit = i;
                                tmpValue = highestValue;
                                bSuitSet = true;
                                Debug.Log(">>>>>>>>>>>>>getWorstLeadBidSuit " + iTmpBestSuit + " value: " + tmpValue);
                            }
                            else
                            {
                                if (highestValue > tmpValue)//take the suit I would be most likely to bag out on
                                {
                                    iTmpBestSuit = i;
                                    tmpValue = highestValue;
                                    Debug.Log(">>>>>>>>>>>>>>getWorstLeadBidSuit " + iTmpBestSuit + " value: " + tmpValue);
                                }
                            }
                        }
                    }
                }
                break;
            case Strategy.STRATEGY_BARLEY_BLIND_SIX:
            case Strategy.STRATEGY_TAKE_ALL:
            case Strategy.STRATEGY_CROSSFIRE:
                break;
            default:
                Debug.LogError("Didn't find strategy");
                break;
        }
        // Logged whenever no suit qualifies, including the strategies that deliberately score
        // nothing.
        if(iTmpBestSuit == -1)
        {
            Debug.LogError("BestSuit == -1");
        }
        return iTmpBestSuit;
    }
    #endregion
    #endregion
}
