using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the deck, the seats and the house rules of the table, and shuffles and deals. It lives
/// from the start screen on (DontDestroyOnLoad), because the lobby and the dealer picker keep the
/// tourney wins and the health duel here before the table scene is loaded; a copy that arrives
/// with a later scene removes itself. Deck and seats are gathered again for every table.
/// </summary>
public class Dealer : MonoBehaviour
{
    public static Dealer dealer;
    public static Dealer CardDealer;

    public enum SuitTypes { SUIT_SPADES, SUIT_HEARTS, SUIT_CLUBS, SUIT_DIAMONDS }
    public enum CardRanks { CARD_2, CARD_3, CARD_4, CARD_5, CARD_6, CARD_7, CARD_8, CARD_9, CARD_10, CARD_JACK, CARD_QUEEN, CARD_KING, CARD_ACE }

    public const int MAXPLAYERS = 3;
    public const int NUM_OPPONENTS = MAXPLAYERS - 1;
    public const int NUM_SUITS = 4;
    public const int NUM_CARDS_IN_SUIT = 13;
    public const int HIGHEST_CARD_RANK = NUM_CARDS_IN_SUIT - 1;
    public const int TRUMP_SUIT = (int)SuitTypes.SUIT_SPADES;
    public const int CLUBS = (int)SuitTypes.SUIT_CLUBS;
    // 52 cards less the 2 of clubs; the 3 seats hold 17 each.
    public const int MAX_NUM_CARDS = NUM_SUITS * NUM_CARDS_IN_SUIT - 1;
    public const int MAXCARDS_INHAND = MAX_NUM_CARDS / MAXPLAYERS;

    // Bid codes for the blind and moon bids, as Player.getMyBidCodeValue gives them. A bid of 14
    // or more (the moon's face value) is a moon bid.
    public const int BLIND_SIX = 66;
    public const int BLIND_NILL = 70;
    public const int SHOOT_MOON_BID = 14;

    public const int ZERO = 0;
    public const int ONE = 1;
    public const int TWO = 2;
    public const int FIVE = 5;
    public const int EIGHT = 8;
    public const int TEN = 10;
    public const int TEN_BAGS = 10;
    public const int BID6 = 6;

    // House rules; the lobby, the custom and tourney panels and the saves overwrite them. The
    // defaults are the quick match's.
    public static int WINNING_SCORE = 300;
    public static int WINNING_HANDS = 0;
    public static int DOUBLIN_WINS = 3;
    public static int MAX_BAGS = 5;
    public static int BAGOUT_PENALTY = -50;
    public static int CATCH_BAG_PENALTY = -10;
    public static bool BAGS_ADD_NEGATIVE_SCORE = false;
    public static int CATCH_AWARD_MAX = 10;
    public static string CATCH_AWARD_NAME0 = "Jack_Clubs";
    public static string CATCH_AWARD_NAME1 = "null";
    public static int LOSE_BAG_AWARD = -1;
    public static string LOSE_BAG_NAME0 = "null";
    public static int MAX_JACKS = 1;
    public static int MAX_BLIND6 = 1;
    public static int BLIND_SIX_MIN = 50;
    public static int TABLE_TOP_TYPE = 0;
    public static bool Remove2OfClubs = true;
    public static int StartingDealerID = 0;
    public static bool NEXTGAME = false;

    public PlayerCard[] Deck;
    public GameObject[] Players;
    public Player[] gamePlayers;
    public int DEALER_LOCALPLAYERID = 0;
    public int GAMESPLAYED = 0;

    // [0] and [2] the names of the opponents at GuiPos 2 and 3, [1] and [3] their tourney wins,
    // the last one the local player's wins.
    public string[] playerNameWins = new string[5];
    // [0] the local player's health, [1] Mortimer's, kept between the games of the table-6 duel.
    public int[] playerHealth = new int[2];

    public float XCARDSTART;
    public float YSPACING;
    public float CARDSPACING;
    public float WORLDWIDTH;
    public float WORLDMAXTEMP;

    // Where InitialManager spawns the computer seats.
    static readonly Vector3 SEAT_POSITION = new Vector3(20.3f, 8.62f, 0f);

    void Awake()
    {
        if (dealer != null && dealer != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        dealer = this;
        CardDealer = this;
        DontDestroyOnLoad(gameObject);
        Debug.Log("Dealer is Awake");
    }

    public int GetPlayerWins
    {
        get
        {
            return System.Convert.ToInt32(playerNameWins[playerNameWins.Length - 1]);
        }
    }

    public int LocalPlayerHealth
    {
        get { return playerHealth[0]; }
        set { playerHealth[0] = value; }
    }

    public int NextPlayerHealth
    {
        get { return playerHealth[1]; }
        set { playerHealth[1] = value; }
    }

    /// <summary>
    /// Seats the spawned players by ID. A new game also names them from PlayersName (indexed by
    /// seat) with each character's skill and table talk, brings back the duel health of a running
    /// table-6 tourney, sets up the deck and deals; the caller sorts the hands. A loaded game keeps
    /// its cards; sortHands lays out the hands of a save that holds no card positions.
    /// </summary>
    public void SetUpPlayersAndSuffle(bool loadedGame, bool sortHands)
    {
        setResolution();
        SeatPlayers();
        if (loadedGame)
        {
            if (sortHands)
            {
                foreach (Player seat in gamePlayers)
                {
                    seat.SortHandAfterMultiSendLoad();
                }
            }
            PlayerTaunts.PlayerVoices.SetUpTaunter();
            return;
        }
        foreach (Player seat in gamePlayers)
        {
            seat.setName(PlayerProperties.PlayerProp.PlayersName[seat.ID]);
            seat.setupGuiPosName();
            seat.SetPlayerInfos();
            if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 6 && GAMESPLAYED > 0 &&
                (seat.ID == DEALER_LOCALPLAYERID || seat.GetCutthroatName() == CharacterNames.Name1Level6))
            {
                seat.PlayerHealth = seat.ID == DEALER_LOCALPLAYERID ? LocalPlayerHealth : NextPlayerHealth;
                PlayerTaunts.PlayerVoices.ChangePlayerHealth(seat.GuiPos, seat.PlayerHealth / 100f, true, false);
            }
        }
        // The seats' talk: which are human (a name plate's tap) and the duel's health bars.
        PlayerTaunts.PlayerVoices.SetUpTaunter();
        if (PlayerProperties.SINGLE_PLAYER)
        {
            PlayerTaunts.PlayerVoices.SetUpSinglePlayerDialoque();
        }
        SetUpDeck(true);
        StartSuffleDeal(false);
    }

    /// <summary>
    /// Shuffles the deck and deals it round the table, one card a seat, so each of the three
    /// seats gets MAXCARDS_INHAND cards. sortHands lays the new hands out.
    /// </summary>
    public void StartSuffleDeal(bool sortHands)
    {
        List<PlayerCard> cards = new List<PlayerCard>(Deck);
        for (int i = cards.Count - 1; i > 0; i--)
        {
            int pick = Random.Range(0, i + 1);
            PlayerCard temp = cards[i];
            cards[i] = cards[pick];
            cards[pick] = temp;
        }
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].setOwnerID(i % MAXPLAYERS);
        }
        if (sortHands)
        {
            foreach (Player seat in gamePlayers)
            {
                seat.GameStartSortCards();
            }
        }
        Debug.Log("Dealer dealt " + cards.Count + " cards to " + MAXPLAYERS + " seats");
    }

    /// <summary>
    /// Next hand: every card is taken back and set up again, then shuffled, dealt and sorted.
    /// </summary>
    public void ResetUpCardsAndDeal()
    {
        SetUpDeck(false);
        StartSuffleDeal(true);
    }

    /// <summary>
    /// Gathers the table's cards and seats before a save is read into them. A load at scene start
    /// has no seats yet, so the computer seats' prefab is spawned for each; the save then sets
    /// who is human.
    /// </summary>
    public void LoadGame()
    {
        SetUpDeck(true);
        for (int i = GetSortedPlayers(false).Count; i < MAXPLAYERS; i++)
        {
            GameObject seat = Instantiate(InitialManager.IM.CardPlayer, SEAT_POSITION, Quaternion.identity);
            seat.GetComponent<Player>().setReadyForPlay(SEAT_POSITION, i, false, "-1");
        }
        SeatPlayers();
        Debug.Log("Dealer LoadGame: " + Deck.Length + " cards, " + gamePlayers.Length + " seats");
    }

    public List<Player> GetSortedPlayers(bool sort)
    {
        List<Player> players = new List<Player>(FindObjectsOfType<Player>());
        if (sort)
        {
            players.Sort(delegate(Player player1, Player player2) { return player1.ID.CompareTo(player2.ID); });
        }
        return players;
    }

    /// <summary>
    /// The local hand is a centred row across 90% of the screen width, 10% up from the bottom.
    /// </summary>
    public void setResolution()
    {
        WORLDMAXTEMP = Screen.width;
        Vector3 left = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height * 0.1f));
        Vector3 right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.1f));
        WORLDWIDTH = (right.x - left.x) * 0.9f;
        CARDSPACING = WORLDWIDTH / MAXCARDS_INHAND;
        XCARDSTART = (left.x + right.x - CARDSPACING * (MAXCARDS_INHAND - 1)) / 2f;
        YSPACING = left.y;
        Debug.Log("setResolution XCARDSTART: " + XCARDSTART + " CARDSPACING: " + CARDSPACING + " YSPACING: " + YSPACING);
    }

    /// <summary>
    /// Called when a seat wins a game of the tourney. A leaderboard tourney keeps the same names and
    /// wins in the profile, where the lobby, the dealer picker and the next game read them.
    /// </summary>
    public void StorePlayerNameWins()
    {
        foreach (Player seat in gamePlayers)
        {
            if (seat.GuiPos == 1)
            {
                playerNameWins[playerNameWins.Length - 1] = seat.getDoublins().ToString();
            }
            else if (seat.GuiPos == 2)
            {
                playerNameWins[0] = seat.GetCutthroatName();
                playerNameWins[1] = seat.getDoublins().ToString();
            }
            else if (seat.GuiPos == 3)
            {
                playerNameWins[2] = seat.GetCutthroatName();
                playerNameWins[3] = seat.getDoublins().ToString();
            }
        }
        PlayerProperties profile = PlayerProperties.PlayerProp;
        if (profile.isLeaderBoardGame)
        {
            System.Array.Copy(playerNameWins, profile.leaderBoardNameWins, profile.leaderBoardNameWins.Length);
            profile.leaderBoardVictoryTokens = GetPlayerWins;
        }
    }

    public void SavePlayerHealth()
    {
        foreach (Player seat in gamePlayers)
        {
            if (seat.ID == DEALER_LOCALPLAYERID)
            {
                LocalPlayerHealth = seat.PlayerHealth;
            }
            else if (seat.GetCutthroatName() == CharacterNames.Name1Level6)
            {
                NextPlayerHealth = seat.PlayerHealth;
            }
        }
        Debug.Log("SavePlayerHealth: " + LocalPlayerHealth + " / " + NextPlayerHealth);
    }

    /// <summary>
    /// The story lines of a table are told before the first hand of a tourney's first game, and
    /// for chapters 5 and 6 again when their opening-comments stage is queued. handsPlayed is -1
    /// at the dealer picker.
    /// </summary>
    public bool CheckIfStoryCommentsComplete(int handsPlayed)
    {
        int level = PlayerProperties.PlayerProp.currentTableLevel;
        bool commentsWaiting = GAMESPLAYED == 0 ||
            (level == 5 && PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.OPENING_COMMENTS_0) ||
            (level == 6 && PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.OPENING_COMMENTS_1);
        return handsPlayed > 0 || !commentsWaiting;
    }

    /// <summary>
    /// Seats by ID, each at its place relative to the local seat: 1 for the local player, 2 for
    /// the next seat in play order (left), 3 for the one after (right).
    /// </summary>
    void SeatPlayers()
    {
        gamePlayers = GetSortedPlayers(true).ToArray();
        Players = new GameObject[gamePlayers.Length];
        for (int i = 0; i < gamePlayers.Length; i++)
        {
            Players[i] = gamePlayers[i].gameObject;
            gamePlayers[i].GuiPos = (gamePlayers[i].ID - DEALER_LOCALPLAYERID + MAXPLAYERS) % MAXPLAYERS + 1;
        }
    }

    /// <summary>
    /// Deck ids run in suit blocks diamonds, clubs, hearts, spades, each from 2 to ace, so the
    /// spades (trump) hold the top ids 38-50 and the 2 of clubs is left out. findCards takes the
    /// table's cards (tagged "Card"); otherwise the cards of the last hand are cleared of play.
    /// </summary>
    void SetUpDeck(bool findCards)
    {
        if (findCards)
        {
            GameObject[] cardObjects = GameObject.FindGameObjectsWithTag("Card");
            Deck = new PlayerCard[MAX_NUM_CARDS];
            for (int i = 0; i < MAX_NUM_CARDS; i++)
            {
                Deck[i] = cardObjects[i].GetComponent<PlayerCard>();
            }
        }
        int id = 0;
        for (int suit = NUM_SUITS - 1; suit >= 0; suit--)
        {
            for (int rank = (suit == CLUBS && Remove2OfClubs) ? ONE : ZERO; rank < NUM_CARDS_IN_SUIT; rank++)
            {
                PlayerCard card = Deck[id];
                card.IsPlayed = false;
                card.TrickTaken = false;
                card.Placed = false;
                card.Animate = true;
                card.AnimateRandom = false;
                card.bOutlast = false;
                card.fPlayerBid = 0;
                card.LowCardSkipped = 0;
                card.setisBid(false);
                card.setisCheapy(false);
                card.setAutoTrick(false);
                card.SetUpCard(id, suit, rank, card.getImage());
                card.resetCard();
                id++;
            }
        }
    }
}
