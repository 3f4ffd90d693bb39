using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine.Advertisements;

public class PlayerProperties : MonoBehaviour
{
    /// <summary>
    /// Static so any script can read them through the class; every flag from here down to
    /// DOUBLE_TAP is copied into the save data by SavePlayerInfo.
    /// </summary>
    static public bool ADS_REMOVED;
    static public bool CUSTOMGAMEUNLOCKED;
    static public bool CUSTOMGAMEPURCHASED;
    static public bool CONTINUESTORY;
    static public bool GRANDFATHER;
    static public bool SHOW_UNITY_AD;
    static public bool GAMEMUTED;
    static public bool MUSICMUTED;
    static public bool EFFECTSMUTED;
    static public bool EXTRA_BUTTONS_OFF;
    static public bool FASTBID;
    static public bool FASTPLAY;
    static public bool DOUBLE_TAP;
    /// <summary>
    /// While a leaderboard game runs in the CUTTHROAT scene and this is positive, SavePlayerInfo
    /// treats it as a Time.time value and saves the seconds left; e.g. 130 at Time.time 100 saves
    /// 30. ResetLeaderBoardGame and DeletLeaderBoardGame set it to 0.
    /// </summary>
    static public float LB_BOMB_TIMER;
    static public byte AI_CHATTER_LEVEL;
    /// <summary>
    /// Story progress and first-completion rewards only apply while this is true;
    /// ResetLeaderBoardGame sets it to true.
    /// </summary>
    static public bool SINGLE_PLAYER;
    /// <summary>
    /// Number of non-INTRO quest pages, raised to at least NUM_STORY_LEVELS (7); it sizes
    /// debugQuestStates and the saved cardQuestStates array.
    /// </summary>
    static public int QUEST_SIZE;
    /// <summary>
    /// Changed by setQuestState when two specific chapter events complete, and by
    /// LoadPlayerNameLevel when a table is picked.
    /// </summary>
    static public Tutorial.TutorialStage TUTORIAL_STAGE;

    public bool storyComments;
    /// <summary>
    /// Reset to 2 by Awake and by ResetLeaderBoardGame.
    /// </summary>
    public int NUM_AI_PLAYERS;
    /// <summary>
    /// levelCompletes gets FREELEVELSMAX + 1 = 8 slots; ChangeStoryLevelCompletes counts custom and
    /// leaderboard games in the last slot, and CheckForEndGameRewards treats level FREELEVELSMAX -
    /// 1 = 6 as the final chapter.
    /// </summary>
    public const int FREELEVELSMAX = 7;
    public bool LOAD_MULTI_SAVED;
    public bool RECONNECTING;
    public bool WATCHED_RECALL_AD;
    public bool DEBUGMULTIPLAYER;
    public bool DEBUGMODE;
    public bool DEBUG_ALL_LEVELS;
    public string myName;
    public const int myNameMin = 2;
    /// <summary>
    /// Highest chapter the player has unlocked; the value NUM_STORY_LEVELS means every chapter is
    /// done, and ChangePlayerStoryLevel never moves it past that.
    /// </summary>
    public static StoryLevel SINGLE_PLAYER_LEVEL;
    /// <summary>
    /// Awake gives three seats with the local player in seat 0; setupTableCustomPartnerNames swaps
    /// in a four-seat array.
    /// </summary>
    public string[] PlayersName;
    public string LOAD_SAVE_FILE;
    /// <summary>
    /// LOAD_SAVED is true for any value above LoadType.NO_LOAD; ResetLoadType puts it back.
    /// </summary>
    public LoadType loadType;
    /// <summary>
    /// Saved as an int in lastGameTypePlayed; OnApplicationQuit sets it to NO_SAVE before saving.
    /// </summary>
    public AutoLoadGame MyAutoLoadGame;
    public bool isCustomGame;
    public bool isLeaderBoardGame;
    public bool winRequired;
    /// <summary>
    /// Completion counts per story level, saved as levelAttempts; LoadPlayerInfo replaces a null or
    /// empty saved array with 8 zeros.
    /// </summary>
    public int[] levelCompletes;
    public bool GameInitiated;
    public int[] PlayerOrder;
    public bool skipAuthentication;
    /// <summary>
    /// Read back by LoadPlayerInfo and zeroed by ResetLeaderBoardGame and DeletLeaderBoardGame.
    /// </summary>
    public int leaderBoardVictoryTokens;
    public LeaderBoardSave LBSave;

    /// <summary>
    /// Label prefixes for lines of the hand breakdown text built by TallySwashScore and
    /// TallyXPEarned.
    /// </summary>
    const string SUPER_CUT_IT_CLOSE = "Super Cut It: ";
    const string TAKE_THE_KNAVE = "Take The Knave: ";
    const string DOUBLE_TREASURE = "Treasure Me: ";
    const string LOW_BAGS = "Low Bags: ";
    const string MANY_BAGS = "Many Bags: ";
    /// <summary>
    /// Hands played in the current leaderboard game; resetLeaderBoardHands starts it at 1,
    /// AddLBHandScore only grows handLBScores once it is above 1, and getLeaderBoardHandsAverag
    /// divides by it.
    /// </summary>
    public int leaderBoardHands;
    /// <summary>
    /// One score per hand of the current leaderboard game, in play order; set hands store 0.
    /// </summary>
    public long[] handLBScores;
    /// <summary>
    /// One slot per expected game of the tourney, where -1 marks an empty slot that
    /// AddLeaderBoardGameScore may fill and the averages skip.
    /// </summary>
    public long[] gameLBScores;
    /// <summary>
    /// Copied from Dealer.DOUBLIN_WINS by SetUpLeaderBoardItems and saved as leaderBoardWins.
    /// </summary>
    public int MAX_LEADERBOARD_WINS;
    public long leaderBoardHighScore;
    /// <summary>
    /// Ten achievement flags; Awake, resetPlayerInfo and Debug_ResetStats each create a fresh
    /// all-false array.
    /// </summary>
    public bool[] myAchievementArray;
    public bool paidDailyStarted;
    /// <summary>
    /// Quest state per story event, keyed by EventID from the quest book; built by
    /// InitiateQuestStates before the save is read.
    /// </summary>
    public Dictionary<string,QuestState> storyEventStates;

    /// <summary>
    /// Shown in the inspector; holds the same states by index, and setLevelQuests and
    /// SetDebugQuestStates pair index i with the i-th key of storyEventStates.
    /// </summary>
    [SerializeField]
    private QuestState[] debugQuestStates;

    /// <summary>
    /// Cached instance returned by PlayerProp; SetUpLeaderBoardItems also reads MAX_ALL_PLAYERS
    /// through it.
    /// </summary>
    private static PlayerProperties playerProp;
    /// <summary>
    /// Static defaults applied when the class is first used; LoadPlayerInfo overwrites them when a
    /// save exists, except VOICEMUTED, which it sets back to true instead of reading it.
    /// </summary>
    static public bool HIGHLIGHT_PLAYABLE=true;
    static public bool RATETHEAPP=true;
    static public bool VOICEMUTED=true;
    static public bool SUBTITLESON = true;
    static public float  PLAYSPEED= 1;
    static public float MUSIC_VOLUME= 0.3f;
    static public Difficulty GAME_DIFFICULTY=Difficulty.DIFFICULTY_NORMAL;
    static public bool TAKE_TUTORIAL=true;
    /// <summary>
    /// Chooses which text asset branch the Get...Text methods take; resetPlayerInfo sets it back to
    /// "English".
    /// </summary>
    public string SYSTEM_LANGUAGE = "English";

    public string favRoomName = string.Empty;

    /// <summary>
    /// Story chapter of the table being played, or -1 before one is chosen; setupTableSinglePlayer
    /// and getTableRulesString log an error for values outside 0 to 6.
    /// </summary>
    public int currentTableLevel = -1;
    public int savedTourney = -1;

    /// <summary>
    /// NUM_STORY_LEVELS (7) serves both as the chapter count that sizes StoryBoard.victoryCounts
    /// and as the "all chapters done" value of SINGLE_PLAYER_LEVEL.
    /// </summary>
    public enum StoryLevel
    {
        NO_STORY_LEVEL = -1,
        CHAPTER_0 = 0,
        CHAPTER_1,
        CHAPTER_2,
        CHAPTER_3,
        CHAPTER_4,
        CHAPTER_5,
        CHAPTER_6,
        NUM_STORY_LEVELS
    }

    /// <summary>
    /// Saved as an int in gameDifficulty and cast back on load.
    /// </summary>
    public enum Difficulty
    {
        DIFFICULTY_EASY = 0,
        DIFFICULTY_NORMAL
    }

    /// <summary>
    /// Saved as an int, so reordering the members changes what older save files mean.
    /// </summary>
    public enum AutoLoadGame
    {
        NO_SAVE,
        LOAD_STORY,
        LOAD_CUSTOM,
        LOAD_LEADERBOARD
    }

    /// <summary>
    /// CheckLeaderboardScores turns LB_CUT_IT_CLOSE into a pending CutItClose of 0 and
    /// LB_G_CUT_IT_CLOSE into 1; other values have no effect there.
    /// </summary>
    public enum LeaderBoardAwards
    {
        NO_AWARD=-1,
        LB_CUT_IT_CLOSE,
        LB_G_CUT_IT_CLOSE,
        LB_SWASH_SPREE
    }

    /// <summary>
    /// Stored as ints in cardQuestStates, so the numbering (-1 up to 7) must stay stable. The
    /// _RESET states come from resetLevelQuests when a chapter is replayed: they keep the earlier
    /// outcome visible while canDoQuest allows the quest again.
    /// </summary>
    [System.Serializable]
    public enum QuestState
    {
        QUEST_UNCHANGED=-1,
        QUEST_INCOMPLETE,
        QUEST_COMPLETE,
        QUEST_COMPLETE_LOST,
        QUEST_MISSED,
        QUEST_FAILED,
        QUEST_COMPLETE_RESET,
        QUEST_COMPLETE_LOST_RESET,
        QUEST_FAILED_RESET
    }
    public enum AttributeSkill { SKILL_1, SKILL_2, SKILL_3, SKILL_4, SKILL_5, SKILL_6, SKILL_7 }
    public enum STORYBOARD { STORYBOARD_LOCKED }
    /// <summary>
    /// Seat count for cutthroat tables; sizes PlayerOrder in Awake and is part of the gameLBScores
    /// length in SetUpLeaderBoardItems.
    /// </summary>
    public int MAX_ALL_PLAYERS=3;


    /// <summary>
    /// Bonuses waiting to be counted in the next leaderboard hand; ResetLBScoreInfo clears most of
    /// them after each tally.
    /// </summary>
    public LBScoreInfo lbScoreInfo = new LBScoreInfo();

    /// <summary>
    /// Exactly four entries are read back from the save by LoadPlayerInfo.
    /// </summary>
    public string[] leaderBoardNameWins = new string[4];
    /// <summary>
    /// First-in, first-out queue without duplicates; GetTopOfflineAchievement and
    /// RemoveTopOfflineAchievement work on index 0.
    /// </summary>
    [SerializeField]
    private List<string> offlineAchievements = new List<string>();
    /// <summary>
    /// Flat list of pairs: a leaderboard name followed by its score as a string, so even indices
    /// are names and odd indices are scores.
    /// </summary>
    public List<string> offlineTourneyScores = new List<string>();

    public CTPlayerStats myStats = new CTPlayerStats ();
    /// <summary>
    /// logInType -1 is set by resetPlayerInfo, 0 means no login chosen, 1 and 2 count as a PlayFab
    /// account, and 2 as a registered one.
    /// </summary>
    public StoredLogInInfo myLogInInfo = new StoredLogInInfo();
    /// <summary>
    /// Item IDs without duplicates, filled by AddItemToInventory and cleared by
    /// ResetUserPlayFabData; it is not saved to playerInfo.dat.
    /// </summary>
    private List<string> playFabInventory = new List<string>();

    /// <summary>
    /// Compared with the deck names of GetStoryCardDeck by GetTableTopBasedOnCardDeck; any other
    /// value maps to chapter 0.
    /// </summary>
    public string  DeckOfCardsID = "Default";

    /// <summary>
    /// Given to every BinaryFormatter that reads playerInfo.dat. Its BindToType throws for any type
    /// name it is asked about, so the file has to contain a bare string (the JSON), and any
    /// serialized object type makes Deserialize throw SerializationException.
    /// </summary>
    sealed class StringOnlyBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            throw new System.Runtime.Serialization.SerializationException ("Unexpected type in save file: " + typeName);
        }
    }

    /// <summary>
    /// Lazy lookup: Unity's bool test treats a destroyed object as false, so the cache is searched
    /// again with FindObjectOfType, which gives null when no PlayerProperties exists in the loaded
    /// scenes.
    /// </summary>
    public static PlayerProperties PlayerProp
    {
        get {
            if(!playerProp)
            {
                Debug.Log ("!playerProp so finding it !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                playerProp = FindObjectOfType(typeof(PlayerProperties)) as PlayerProperties;
            }

            return playerProp;
        }
    }

    /// <summary>
    /// Order matters: quest tables and default arrays are built before LoadPlayerInfo, because the
    /// loader writes into storyEventStates and debugQuestStates by key and index and replaces the
    /// defaults only for fields it finds.
    /// </summary>
    void Awake ()
    {
        Debug.Log ("Playerproperties awake");
        SHOW_UNITY_AD = false;
        DOUBLE_TAP = true;
        HIGHLIGHT_PLAYABLE = true;
        // Keeps this object alive across scene loads, so its state lasts for the whole session.
        DontDestroyOnLoad (this.gameObject);

        NUM_AI_PLAYERS = 2;
        LOAD_SAVE_FILE = string.Empty;
        PlayersName = new string[3];

        // Must run before LoadPlayerInfo; it also fills StoryBoard.victoryCounts, which
        // setupTableSinglePlayer reads later.
        InitiateQuestStates ();

        PlayerOrder = new int[MAX_ALL_PLAYERS];
        levelCompletes = new int[FREELEVELSMAX + 1];

        LBSave = new LeaderBoardSave ();
        LBSave.atDealerPicker = false;
        myAchievementArray = new bool[10];
        RECONNECTING = false;
        SINGLE_PLAYER_LEVEL = StoryLevel.CHAPTER_0;

        // Any exception while loading, from a corrupt file, a type the binder rejects, or a
        // missing array, falls through to a full reset.
        try
        {
            LoadPlayerInfo ();
            Debug.Log ("LoadPlayerInfo loaded just fine har harharhharh harhahrhar ");
        }
        catch(System.Exception e)
        {
            Debug.LogError ("LoadPlayerInfo failed to load: "+ e.Message + " what: "+e.StackTrace);
            // With reset true this runs resetPlayerInfo, which deletes playerInfo.dat, then shows
            // the terms-of-use prompt.
            SetInitialPlayerProperties (true);
            DeleteStoryCustomGame (false);
            // Passing false clears the in-memory leaderboard fields as well as removing
            // stateinfo.dat.
            DeletLeaderBoardGame (false);
        }

        // Runs on both the loaded and the reset path.
        InitializePlayerPrefs ();
    }

    public bool LOAD_SAVED
    {
        get{
            return loadType > LoadType.NO_LOAD;
        }
    }

    public void ResetLoadType()
    {
        loadType = LoadType.NO_LOAD;
    }

    /// <summary>
    /// Writes a default only when the key is missing, so a value the player already changed is
    /// kept.
    /// </summary>
    void InitializePlayerPrefs()
    {
        if(!PlayerPrefs.HasKey ("AUTOCHAT"))
        {
            PlayerPrefs.SetInt ("AUTOCHAT", 1);
        }

        if(!PlayerPrefs.HasKey ("MYSTATUS"))
        {
            PlayerPrefs.SetString ("MYSTATUS", "Online");
        }
    }

    /// <summary>
    /// Probes the file by opening it; the finally block closes any stream that was opened. Both the
    /// IOException path and the normal path return true, so the delete callers go ahead in every
    /// case that does not throw some other exception.
    /// </summary>
    bool IsFileinUseCloseIt(string file)
    {
        System.IO.FileStream stream = null;
        try {
            stream = File.Open(file, FileMode.Open);
        } catch (IOException) {
            if (stream != null)
            {
                stream.Close ();
                Debug.Log ( file +" was open and we closed it");
            }
            else
            {
                Debug.Log ( file +" was open and we did not close");
            }
            return true;
        }finally {
            if (stream != null)
            {
                stream.Close ();
                Debug.Log ( file +" opended go ahead and close it");
            }
            else
            {
                Debug.Log ( file +" opened and we did not close");
            }
        }

        return true;
    }

    /// <summary>
    /// Runs resetPlayerInfo first when asked, then starts the coroutine that shows the terms of
    /// use.
    /// </summary>
    public void SetInitialPlayerProperties (bool reset=false)
    {
        if (reset)
            resetPlayerInfo ();

        StartCoroutine (ShowWelcomeMessage ());
    }

    /// <summary>
    /// Checks every 0.2 seconds until HelpBubbles.HB is non-null, with no time limit, then shows
    /// the terms-of-use bubble once.
    /// </summary>
    IEnumerator ShowWelcomeMessage()
    {
        WaitForSeconds wait = new WaitForSeconds (0.2f);
        while(HelpBubbles.HB == null)
        {
            yield return wait;
        }
        HelpBubbles.HB.ShowAgreeTermsOfUse ();
    }

    /// <summary>
    /// Index-based lookup in debugQuestStates; an index of QUEST_SIZE or more throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool isQuestCompleted(int quest)
    {
        return (debugQuestStates [quest] == QuestState.QUEST_COMPLETE);
    }

    /// <summary>
    /// Splits the quest book in two: pages whose PrereqQuest is "INTRO" are chapter headers that
    /// give each StoryLevel its victory count, and every other page becomes a quest, counted in
    /// QUEST_SIZE. E.g. 20 quest pages give QUEST_SIZE 20, while 3 are raised to 7.
    /// </summary>
    void InitiateQuestStates()
    {
        QUEST_SIZE = 0;
        StoryBoard.victoryCounts = new int[(int)StoryLevel.NUM_STORY_LEVELS];
        sideQuestBook cardQuestCollection = sideQuestBook.Load("CT_Story_Events");
        storyEventStates = new Dictionary<string, QuestState>();
        for (int i = 0; i < cardQuestCollection.SideQuestPages.Length; i++)
        {
            if (cardQuestCollection.SideQuestPages[i].PrereqQuest != "INTRO") {
                // Dictionary.Add throws ArgumentException if two pages share an EventID.
                storyEventStates.Add (cardQuestCollection.SideQuestPages[i].EventID, QuestState.QUEST_INCOMPLETE);
                QUEST_SIZE++;
            } else {
                // Enum.Parse throws for a StoryLevel name that is not an enum member, and the name
                // NUM_STORY_LEVELS would index past the 7-slot array.
                StoryLevel questLevel = (StoryLevel) System.Enum.Parse (typeof(StoryLevel), cardQuestCollection.SideQuestPages[i].StoryLevel);
                int level = (int) questLevel;
                StoryBoard.victoryCounts [level] = cardQuestCollection.SideQuestPages[i].iVictoryCount;
                Debug.Log ("StoryBoard.victoryCounts [(int)questLevel] :"+questLevel+" : "+StoryBoard.victoryCounts [level]);
            }
        }

        if (QUEST_SIZE < (int)StoryLevel.NUM_STORY_LEVELS)
            QUEST_SIZE = (int)StoryLevel.NUM_STORY_LEVELS;

        // A new array holds default(QuestState), value 0, which is QUEST_INCOMPLETE, so no
        // explicit fill is needed here.
        debugQuestStates = new QuestState[QUEST_SIZE];
        Debug.Log ("InitiateQuestStates QUEST_SIZE : " + QUEST_SIZE + " cardQuestCollection.SideQuestPages.Length: " + cardQuestCollection.SideQuestPages.Length);

        if (storyEventStates == null) {
            Debug.LogError ("storyEventStates == null");
        } else if (storyEventStates.Count == 0) {
            Debug.LogError ("storyEventStates.Count == 0");
        }
    }

    public bool isQuestFailed(int quest)
    {
        return (debugQuestStates [quest] == QuestState.QUEST_FAILED);
    }
    public void setQuestState(int quest, QuestState questState)
    {
        debugQuestStates [quest] = questState;
    }
    /// <summary>
    /// A quest can be played when it was never decided or when resetLevelQuests has reset it; a
    /// missing key logs an error and returns false.
    /// </summary>
    public bool canDoQuest(string quest)
    {
        if(storyEventStates.ContainsKey( quest))
        {
            if(storyEventStates[quest] ==  QuestState.QUEST_INCOMPLETE)
                return true;
            else if (storyEventStates[quest] ==  QuestState.QUEST_COMPLETE_RESET)
                return true;
            else if (storyEventStates[quest] ==  QuestState.QUEST_COMPLETE_LOST_RESET)
                return true;
            else if (storyEventStates[quest] ==  QuestState.QUEST_FAILED_RESET)
                return true;
        }
        else
        {
            Debug.LogError ("canDoQuest storyEventStates.ContainsKey (quest): " + quest);
        }
        return false;
    }
    /// <summary>
    /// A completion counts as a success here even when the game was lost, but the _RESET states do
    /// not count, unlike in isQuestCompletedSuccessfulReRead.
    /// </summary>
    public bool isQuestCompletedSuccessful(string quest)
    {
        if (storyEventStates.ContainsKey (quest)) {
            if (storyEventStates [quest] == QuestState.QUEST_COMPLETE)
                return true;
            else if (storyEventStates [quest] == QuestState.QUEST_COMPLETE_LOST)
                return true;
        } else {
            Debug.LogError ("isQuestCompletedSuccessful storyEventStates.ContainsKey (quest): " + quest );
        }
        return false;
    }

    /// <summary>
    /// Same as isQuestCompletedSuccessful, but a quest whose completion was reset for a replay
    /// still counts.
    /// </summary>
    public bool isQuestCompletedSuccessfulReRead(string quest)
    {
        if (storyEventStates.ContainsKey (quest)) {
            if (storyEventStates [quest] == QuestState.QUEST_COMPLETE || storyEventStates[quest] == QuestState.QUEST_COMPLETE_RESET )
                return true;
            else if (storyEventStates [quest] == QuestState.QUEST_COMPLETE_LOST || storyEventStates[quest] == QuestState.QUEST_COMPLETE_LOST_RESET)
                return true;
        } else {
            Debug.LogError ("isQuestCompletedSuccessful storyEventStates.ContainsKey (quest): " + quest );
        }
        return false;
    }
    /// <summary>
    /// True for any finished outcome, failures included, reset or not; an unknown key returns false
    /// without logging.
    /// </summary>
    public bool hasQuestCompleted(string quest)
    {
        if(storyEventStates.ContainsKey( quest))
        {
            if (storyEventStates[quest] ==  QuestState.QUEST_COMPLETE || storyEventStates[quest] == QuestState.QUEST_COMPLETE_RESET)
                return true;
            else if (storyEventStates[quest] ==  QuestState.QUEST_COMPLETE_LOST || storyEventStates[quest] == QuestState.QUEST_COMPLETE_LOST_RESET)
                return true;
            else if (storyEventStates[quest] ==  QuestState.QUEST_FAILED || storyEventStates[quest] == QuestState.QUEST_FAILED_RESET)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Only completions in a won game count, reset or not; QUEST_COMPLETE_LOST gives false.
    /// </summary>
    public bool WonTheGameChapter(string quest)
    {
        if (storyEventStates.ContainsKey (quest)) {
            if (storyEventStates [quest] == QuestState.QUEST_COMPLETE || storyEventStates [quest] == QuestState.QUEST_COMPLETE_RESET)
                return true;
        } else {
            Debug.LogError ("WonTheGameChapter storyEventStates.ContainsKey (quest): " + quest );
        }
        return false;
    }
    /// <summary>
    /// Besides storing the state, completing either of two chapter events moves the tutorial stage
    /// on; an unknown key changes nothing and logs an error.
    /// </summary>
    public void setQuestState(string quest, QuestState questState)
    {
        if (storyEventStates.ContainsKey (quest)) {
            storyEventStates [quest] = questState;

            if(questState == QuestState.QUEST_COMPLETE)
            {
                if(quest =="CHAPTER_5_EVENT_2")
                {

                    TUTORIAL_STAGE = Tutorial.TutorialStage.OPENING_COMMENTS_0;
                }
                else if(quest =="CHAPTER_6_EVENT_2")
                {
                    TUTORIAL_STAGE = Tutorial.TutorialStage.OPENING_COMMENTS_1;
                }
            }
            Debug.Log ("setQuestState storyEventStates.ContainsKey (quest): " + quest + " questState: " + questState.ToString());
        } else {
            Debug.LogError ("setQuestState storyEventStates.ContainsKey (quest): " + quest);
        }
    }

    public bool HasCompleted(int quest)
    {
        if (debugQuestStates [quest] == QuestState.QUEST_COMPLETE)
            return true;
        return false;
    }

    /// <summary>
    /// Rebuilds storyEventStates from debugQuestStates by pairing the i-th key in the dictionary's
    /// enumeration order with index i; debugQuestStates needs at least as many entries as the
    /// dictionary has keys.
    /// </summary>
    public void setLevelQuests()
    {
        int i = 0;
        Dictionary<string,QuestState> temp = new Dictionary<string, QuestState> ();
        string outMess = string.Empty;
        foreach(string quest in storyEventStates.Keys)
        {
            temp.Add (quest, debugQuestStates[i]);
            if (debugQuestStates [i] == QuestState.QUEST_COMPLETE) {
                outMess = quest;
                // Logs the old dictionary state, since the rebuilt dictionary is only swapped in
                // after the loop.
                Debug.Log ("storyEventStates: " + quest + " state: " + storyEventStates [quest].ToString ());
            }

            i++;
        }
        storyEventStates = temp;
        if(storyEventStates.ContainsKey(outMess))
            Debug.Log ("storyEventStates: " + storyEventStates[outMess]);
       
    }

    /// <summary>
    /// GameObject.Find returns null when no "DebugToggleText" object exists, and the GetComponent
    /// call then throws.
    /// </summary>
    public void ToggleDebug()
    {
        DEBUGMODE = !DEBUGMODE;

        if (DEBUGMODE) {
            GameObject.Find ("DebugToggleText").GetComponent<Text> ().text = "Debug Toggle: ON";
        } else {
            GameObject.Find ("DebugToggleText").GetComponent<Text> ().text = "Debug Toggle: Off";
        }
    }

    public void ToggleAllLevels()
    {
        DEBUG_ALL_LEVELS = !DEBUG_ALL_LEVELS;
    }
    /// <summary>
    /// Takes the value as given, with no range check.
    /// </summary>
    public void changeMaxAIPlayers(int iChange)
    {
            NUM_AI_PLAYERS = iChange;
    }

    public void toggleLoadMultiSave()
    {

        // Only logs; it changes no state.
        Debug.LogError ("This was used");
    }

    /// <summary>
    /// Stored inside myStats, so the value is saved and loaded with the rest of the stats.
    /// </summary>
    public int BagOutCount
    {
        get{return myStats.bagOutCount;}
        set{myStats.bagOutCount = value;}
    }

    public int SwashBucklingCount
    {
        get{return myStats.swashbucklingCount;}
        set{myStats.swashbucklingCount = value;}
    }

    public void IncreaseWatchAdAchievement()
    {
        myStats.recallsUsed++;
    }

    /// <summary>
    /// Saves only when the start screen is showing; the exception is caught so quitting continues
    /// even when the write fails.
    /// </summary>
    void OnApplicationQuit()
    {
        if(LevelManager.LM.IsAtStartScreen)
        {
            MyAutoLoadGame = AutoLoadGame.NO_SAVE;
            try
            {
                SavePlayerInfo ();
            }
            catch(System.Exception e)
            {
                Debug.LogError ("Failed to save player data: "+e.Message);
            }
        }
    }

    /// <summary>
    /// Saves when the app is paused on the start screen; unlike the quit path there is no try/catch
    /// here.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            if(LevelManager.LM.IsAtStartScreen)
            {
                SavePlayerInfo ();
            }
        }
    }

	/// <summary>
	/// Copies the settings into a playerInfo object, turns it into JSON with JsonUtility, and has
	/// BinaryFormatter write that string to persistentDataPath/playerInfo.dat, replacing the old
	/// file. LoadPlayerInfo, PP_SaveLBScoreInfo and getPlayerLevel all expect this exact wrapping.
	/// </summary>
	public void SavePlayerInfo (string passedName="")
    {
        Debug.Log ("Playerinfo is being saved");
        string file = "/playerInfo.dat";
        bool singleton = false;

        if (singleton)
            return;

        // An empty argument keeps the current name.
        if(passedName != string.Empty)
        {
            myName = passedName;
        }
        playerInfo data = new playerInfo ();

        data.versionflag = (short)PlayFabDataTypes.VERSION_NUMBER;
        data.myName = myName;
        data.favRoomName = favRoomName;
        data.lastGameTypePlayed = (int)MyAutoLoadGame;
        data.singlePlayerLevel = (int)SINGLE_PLAYER_LEVEL;
        data.playSpeed = PLAYSPEED;
        data.musicVolume = MUSIC_VOLUME;
        data.highlightPlayable = HIGHLIGHT_PLAYABLE;
        data.gameMuted = GAMEMUTED;
        data.voiceMuted = VOICEMUTED;
        data.effectsMuted = EFFECTSMUTED;
        data.musicMuted = MUSICMUTED;
        data.fastBid = FASTBID;
        data.fastPlay = FASTPLAY;
        // SUBTITLESON goes into turnoffSubtitles and LoadPlayerInfo reads it back into
        // SUBTITLESON, so the value round-trips unchanged whatever the field name says.
        data.turnoffSubtitles= SUBTITLESON;
        // EXTRA_BUTTONS_OFF is stored under simpleGUI and read back from it.
        data.simpleGUI=EXTRA_BUTTONS_OFF;
        data.doubleTap=DOUBLE_TAP;
        data.adsRemoved = ADS_REMOVED;
        data.customGameUnlocked=CUSTOMGAMEUNLOCKED;
        data.customGamePurchased=CUSTOMGAMEPURCHASED;
        data.continueStory=CONTINUESTORY;
        data.grandfather=GRANDFATHER;
        data.rateTheApp=RATETHEAPP;
        data.systemLanguage=SYSTEM_LANGUAGE;
        // Only a running leaderboard game in the CUTTHROAT scene stores remaining time; otherwise
        // the raw value is kept.
        if (isLeaderBoardGame && SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT && LB_BOMB_TIMER > 0)
        {
            data.lb_bombTimer = (LB_BOMB_TIMER - Time.time);
        }
        else
        {
            data.lb_bombTimer = LB_BOMB_TIMER;
        }
        data.shouldShowUnityAd=SHOW_UNITY_AD;
        data.AI_Chatter_level=AI_CHATTER_LEVEL;
        data.achievementArray = myAchievementArray;
        // Left unset when the queue is empty; LoadPlayerInfo checks for null before copying.
        if(offlineAchievements.Count > 0)
        {
            data.offlineAchievements = new string[offlineAchievements.Count];
            for(int i=0;i<offlineAchievements.Count;i++)
            {
                data.offlineAchievements[i] = offlineAchievements[i];
            }
        }
        if(offlineTourneyScores.Count > 0)
        {
            data.offlineTourneyScores = new string[offlineTourneyScores.Count];
            for(int i=0;i<offlineTourneyScores.Count;i++)
            {
                data.offlineTourneyScores[i] = offlineTourneyScores[i];
            }
        }
        data.myStats = myStats;
        data.gameDifficulty = (int)GAME_DIFFICULTY;

        data.skipAuthentication = skipAuthentication;
        data.levelAttempts = levelCompletes;

        // Saves a copy of the pending bonuses rather than the live object.
        data.lbScoreInfo = SaveLBScoreInfo ();
        data.handLBScores = handLBScores;
        data.leaderboardHands = leaderBoardHands;
        data.gameLBScores = gameLBScores;
        data.leaderBoardWins = MAX_LEADERBOARD_WINS;
        data.leaderBoardHighScore = leaderBoardHighScore;
        data.storedLogIn = myLogInInfo;
        // One int per quest slot, taken from debugQuestStates; LoadPlayerInfo only uses them by
        // index when the count still equals QUEST_SIZE.
        data.cardQuestStates = new int[QUEST_SIZE];
        for (int i = 0; i < QUEST_SIZE; i++) {
            data.cardQuestStates [i] = (int)debugQuestStates [i];
        }

        data.storyEventStates = storyEventStates;

        string json = JsonUtility.ToJson (data);

        BinaryFormatter bf = new BinaryFormatter ();
        FileStream fs = File.Create (Application.persistentDataPath + file);
        bf.Serialize (fs, json);
        fs.Close ();
    }

    /// <summary>
    /// Rewrites only the lbScoreInfo part of the save, and only in the CUTTHROAT scene: it reads
    /// the whole file, swaps in a fresh copy of the bonuses and writes it back. The file must
    /// already exist, since FileMode.Open throws otherwise.
    /// </summary>
    public void PP_SaveLBScoreInfo()
    {
        if (SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT) {
            BinaryFormatter bf = new BinaryFormatter ();
            bf.Binder = new StringOnlyBinder ();
            FileStream fs = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);

           #pragma warning disable 618
            // Warning 618 (use of an obsolete member) is silenced around the BinaryFormatter
            // calls.
            playerInfo data = JsonUtility.FromJson<playerInfo> ((string) bf.Deserialize (fs));

            data.lbScoreInfo = SaveLBScoreInfo ();
           #pragma warning restore 618

            // After reading, the position is at the end; SetLength(0) truncates the file and moves
            // the position back to 0, so the new JSON overwrites the old instead of being
            // appended.
            fs.SetLength (0);
            bf.Serialize (fs, JsonUtility.ToJson (data));

            fs.Close ();
        }
    }

    /// <summary>
    /// With no save file it only shows the terms of use. Otherwise it reads the JSON, copies each
    /// field into the static and instance state, restores quest states, and may start a PlayFab
    /// login. Exceptions reach Awake, which then resets everything.
    /// </summary>
    public void LoadPlayerInfo ()
    {
        string file = "/playerInfo.dat";
        if (File.Exists(Application.persistentDataPath + file))
        {
            Debug.Log (Application.persistentDataPath + file);
            BinaryFormatter bf = new BinaryFormatter ();
            bf.Binder = new StringOnlyBinder ();
            FileStream fs = File.Open(Application.persistentDataPath + file, FileMode.Open);
            #pragma warning disable 618
            // The StringOnlyBinder makes this throw unless the payload is a plain string.
            string json =(string) bf.Deserialize (fs);

            playerInfo data = JsonUtility.FromJson<playerInfo>(json); 


            Debug.Log ("playerInfo data info loaded");
            fs.Close ();
            SUBTITLESON = data.turnoffSubtitles;
            GAME_DIFFICULTY=(Difficulty)data.gameDifficulty;
            RATETHEAPP = data.rateTheApp;
            SYSTEM_LANGUAGE = data.systemLanguage;
            myName = data.myName;
            // A null name is not equal to string.Empty, so only an empty name becomes "You".
            if (myName == string.Empty)
                myName = "You";
            favRoomName = data.favRoomName;
            SINGLE_PLAYER_LEVEL = (StoryLevel)data.singlePlayerLevel;
            
            Debug.Log ("My Name is Currently set to: "+myName+" data.versionflag: "+data.versionflag + " SYSTEM_LANGUAGE: "+ SYSTEM_LANGUAGE + " favRoomName: "+favRoomName +"\n SINGLE_PLAYER_LEVEL: "+SINGLE_PLAYER_LEVEL.ToString());
            PLAYSPEED = data.playSpeed;
            MUSIC_VOLUME = data.musicVolume;
            GAMEMUTED = data.gameMuted;
            MUSICMUTED = data.musicMuted;
            // Voice is always restored as muted, whatever was saved.
            VOICEMUTED=true;
            EFFECTSMUTED = data.effectsMuted;
            HIGHLIGHT_PLAYABLE = data.highlightPlayable;
            FASTBID = data.fastBid;
            DOUBLE_TAP = data.doubleTap;
            DOUBLE_TAP = data.doubleTap;
            FASTPLAY = data.fastPlay;
            EXTRA_BUTTONS_OFF = data.simpleGUI;
            ADS_REMOVED=data.adsRemoved;
            CUSTOMGAMEUNLOCKED=data.customGameUnlocked;
            CUSTOMGAMEPURCHASED=data.customGamePurchased;
            CONTINUESTORY=data.continueStory;
            AI_CHATTER_LEVEL=data.AI_Chatter_level;
            TAKE_TUTORIAL = data.takeTutorial;
            skipAuthentication = data.skipAuthentication;
            LBSave = data.lbsave;
            levelCompletes = data.levelAttempts;
            // A null or empty array would break the index writes in ChangeStoryLevelCompletes, so
            // it is replaced with 8 zeros.
            if (levelCompletes == null) {
                Debug.Log ("22222222222222222222222222222222222222222  levelCompletes.Length == 0");
                levelCompletes = new int[FREELEVELSMAX + 1];
            } else if (levelCompletes.Length == 0) {
                Debug.Log ("levelCompletes.Length == 0  levelCompletes.Length == 0");
                levelCompletes = new int[FREELEVELSMAX + 1];
            }
            LB_BOMB_TIMER = data.lb_bombTimer;
            // The saved array must have at least four entries, or IndexOutOfRangeException ends
            // the load through Awake's catch.
            leaderBoardNameWins[0] = data.leaderBoardNameWins [0];
            leaderBoardNameWins[1] = data.leaderBoardNameWins [1];
            leaderBoardNameWins[2] = data.leaderBoardNameWins [2];
            leaderBoardNameWins[3] = data.leaderBoardNameWins [3];
            leaderBoardVictoryTokens = data.leaderBoardVictoryTokens;
            myAchievementArray = data.achievementArray;
            
            // Entries are appended to the lists as they stand, after any already queued.
            if(data.offlineAchievements != null && data.offlineAchievements.Length > 0)
            {
                for(int i=0;i<data.offlineAchievements.Length;i++)
                {
                    offlineAchievements.Add (data.offlineAchievements[i]);
                }
            }

            if(data.offlineTourneyScores != null && data.offlineTourneyScores.Length > 0)
            {
                for(int i=0;i<data.offlineTourneyScores.Length;i++)
                {
                    offlineTourneyScores.Add (data.offlineTourneyScores[i]);
                }
            }
            myStats = data.myStats;
            // Copies the fields into the existing lbScoreInfo instead of replacing the object.
            LoadLBScoreInfo (data.lbScoreInfo);
            handLBScores = data.handLBScores;
            leaderBoardHands = data.leaderboardHands; 
            gameLBScores = data.gameLBScores;
            MAX_LEADERBOARD_WINS = data.leaderBoardWins;
            leaderBoardHighScore = data.leaderBoardHighScore;
            Debug.Log ("QUEST_SIZE: "+QUEST_SIZE +" data.cardQuestStates.Length: " +data.cardQuestStates.Length);
            // When the saved count matches the current quest book, index states are copied
            // directly and a saved dictionary then replaces storyEventStates.
            if (QUEST_SIZE == data.cardQuestStates.Length) {
                for (int i = 0; i < QUEST_SIZE; i++) {
                    debugQuestStates [i] = (QuestState)data.cardQuestStates [i];
                }

                if (data.storyEventStates != null) {
                    storyEventStates = data.storyEventStates;
                    Debug.Log ("Story Events setup correctly");
                } 
                if (storyEventStates == null)
                    Debug.LogError ("storyEventStates == null");

                if (data.storyEventStates != null) {
                    debugQuestStates = new QuestState[QUEST_SIZE];
                    int debugIterate = 0;
                    foreach (string quest in data.storyEventStates.Keys) {
                        if (storyEventStates.ContainsKey (quest)) {
                            storyEventStates [quest] = data.storyEventStates [quest];
                            debugQuestStates [debugIterate] = storyEventStates [quest];
                            Debug.Log ("Setting the quest: " + quest + " to Value: " + data.storyEventStates [quest]);
                        }
                    }
                }
            } else {
                // When the quest book size has changed, index states all restart as incomplete,
                // and only events that still exist in the new book keep their saved dictionary
                // state; saved events that are gone are dropped.
                debugQuestStates = new QuestState[QUEST_SIZE];
                for(int i=0;i<QUEST_SIZE;i++)
                {
                    debugQuestStates [i] =QuestState.QUEST_INCOMPLETE;
                }
                if (data.storyEventStates != null) {
                    foreach (string quest in data.storyEventStates.Keys) {
                        if (storyEventStates.ContainsKey (quest)) {
                            storyEventStates [quest] = data.storyEventStates [quest];
                            Debug.Log ("Setting the quest: " + quest + " to Value: " + data.storyEventStates [quest]);
                        }
                    }
                }
            }
            // A custom avatar updates the lobby sprite; empty and "Default" IDs leave it as it is.
            if (!string.IsNullOrEmpty (data.storedLogIn.avatarID) && data.storedLogIn.avatarID != "Default") {
                MultiLobbyButtons.MLB.SetupPlayerSprite (CTInventory.GameInventory.GetInventorySprite(data.storedLogIn.avatarID));
            }
            myLogInInfo = data.storedLogIn;
            if (string.IsNullOrEmpty (myLogInInfo.avatarID)) {
                myLogInInfo.avatarID = "Default";
            }
           
            // Automatic login only runs when PlayFab login is enabled, not yet logged in, and the
            // saved type is -1 or higher. Types 1 and 2 log in; 0 and higher unknown types reset
            // the player; -1 resets and then records 0.
            if(!PlayFabControls.TurnOff_PLAYFAB_LOGIN && !PlayFabControls.PFC.IsPlayFabLoggedIn  && data.storedLogIn.logInType > -2)
            {
                if (data.storedLogIn.logInType > -1) {
                    Debug.Log ("Checking Playfab Logins: " + data.storedLogIn.logInType);
                    if (data.storedLogIn.logInType == 1 || data.storedLogIn.logInType == 2) {
                        PlayFabControls.PFC.DefaultPlayFabLogIn ();
                        Debug.Log ("PlayFabControls.PFC.DefaultPlayFabLogIn ();");
                    } else {
                        // Resets the player, which deletes playerInfo.dat even though its fields
                        // were just loaded into memory.
                        SetInitialPlayerProperties (true);
                        Debug.Log ("No login type found");
                    }
                } else {
                    SetInitialPlayerProperties (true);
                    Debug.Log ("No login type selected");
                    myLogInInfo.logInType = 0;
                }
            }
        }
        else
        {
            Debug.Log ("Load my player info SetInitialPlayerProperties");
            SetInitialPlayerProperties (false);
        }

    }

    /// <summary>
    /// Fills debugQuestStates from the dictionary in key enumeration order; the array must be at
    /// least as long as the dictionary has keys.
    /// </summary>
    public void SetDebugQuestStates()
    {
        int debugIterate = 0;
        foreach (string quest in storyEventStates.Keys) {
            if (storyEventStates.ContainsKey (quest)) {
                debugQuestStates [debugIterate] = storyEventStates [quest];
                debugIterate++;
            }
        }
    }

    public bool HasPlayFabAccount
    {
        get{
            return myLogInInfo.logInType == 1 || myLogInInfo.logInType == 2;
        }
    }

    public bool IsResgisteredPlayFabAccount
    {
        get{
            return myLogInInfo.logInType == 2;
        }
    }

    /// <summary>
    /// Drops the first six characters and parses the rest as an int, e.g. "abcdef12" gives 12. A
    /// shorter string (negative length), a non-numeric tail or null throws inside the try, and the
    /// method logs and returns 0.
    /// </summary>
    public int GetAvatarIDFromString(string avatarString)
    {
        int temp = 0;
        try{
            int avatarSize = avatarString.Length - 6;
            string testString = avatarString.Substring (6, avatarSize);
            temp = Convert.ToInt32 (testString);
        }
        catch(System.Exception e)
        {
            Debug.LogError ("avatarString: "+avatarString + " Failed to get avatar Id Int: " + e.Message);
        }
        return temp;
    }

    public void SetPlayersName(string myname)
    {
        myName = myname;
    }

    /// <summary>
    /// Wipes story progress, purchases and the name, deletes the game saves and playerInfo.dat, and
    /// rebuilds the quest tables; of myStats only multiPlayerXP is cleared.
    /// </summary>
    public void resetPlayerInfo()
    {
        myAchievementArray = new bool[10];

        if (File.Exists (Application.persistentDataPath + "/game.dat")) {
            DeleteStoryCustomGame ();
        }

        if (File.Exists (Application.persistentDataPath + "/stateinfo.dat")) {
            DeletLeaderBoardGame ();
        }
        SINGLE_PLAYER_LEVEL = StoryLevel.CHAPTER_0;
        ADS_REMOVED=false;
        CUSTOMGAMEUNLOCKED=false;
        CUSTOMGAMEPURCHASED=false;
        CONTINUESTORY=false;
        GRANDFATHER=false;
        TAKE_TUTORIAL=true;
        RATETHEAPP=true;
        myStats.multiPlayerXP = 0;

        myName = "You";
        SYSTEM_LANGUAGE = "English";

        // Rebuilds storyEventStates and debugQuestStates from the quest book, so every quest
        // restarts as incomplete.
        InitiateQuestStates ();

        // -1 makes the next LoadPlayerInfo treat the player as having no login choice.
        myLogInInfo.logInType = -1;
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
            File.Delete(Application.persistentDataPath + "/playerInfo.dat");
        }
    }

    public void Debug_ResetStats()
    {
        myStats = new CTPlayerStats ();
        SwashBucklingCount = 0;
        myAchievementArray = new bool[10];
    }

    /// <summary>
    /// Works on currentTableLevel, which LoadPlayerNameLevel sets just before calling. For each
    /// event of that chapter, a completed, lost or failed result moves to its _RESET form and
    /// anything else becomes incomplete; e.g. a COMPLETE event becomes COMPLETE_RESET, so
    /// canDoQuest allows it again while hasQuestCompleted stays true.
    /// </summary>
    public void resetLevelQuests(int level=0)
    {
        List<sideQuestPages> eventList = GetChapterEvents();

        for(int i=0;i<eventList.Count;i++)
        {
            StoryLevel sLevel = (StoryLevel) System.Enum.Parse (typeof(StoryLevel), eventList[i].StoryLevel);
            if ((int)sLevel == currentTableLevel) {
                if (storyEventStates.ContainsKey (eventList [i].EventID)) {
                    if (storyEventStates [eventList [i].EventID] == QuestState.QUEST_COMPLETE)
                        storyEventStates [eventList [i].EventID] = QuestState.QUEST_COMPLETE_RESET;
                    else if (storyEventStates [eventList [i].EventID] == QuestState.QUEST_COMPLETE_LOST)
                        storyEventStates [eventList [i].EventID] = QuestState.QUEST_COMPLETE_LOST_RESET;
                    else if (storyEventStates [eventList [i].EventID] == QuestState.QUEST_FAILED)
                        storyEventStates [eventList [i].EventID] = QuestState.QUEST_FAILED_RESET;
                    else
                        storyEventStates [eventList [i].EventID] = QuestState.QUEST_INCOMPLETE;
                } else
                    Debug.LogError ("resetLevelQuests: " + eventList [i].EventID);
            }
        }
    }

    /// <summary>
    /// Loads the quest book again on each call and returns the non-INTRO pages in book order.
    /// </summary>
    public List<sideQuestPages> GetChapterEvents()
    {
        sideQuestBook cardQuestCollection = sideQuestBook.Load("CT_Story_Events");
        List<sideQuestPages> myEventList = new List<sideQuestPages> ();

        for (int i = 0; i < cardQuestCollection.SideQuestPages.Length; i++)
        {
            if (cardQuestCollection.SideQuestPages [i].PrereqQuest != "INTRO") {
                myEventList.Add (cardQuestCollection.SideQuestPages [i]);
            }
        }
        return myEventList;
    }

    /// <summary>
    /// Reads only the saved story level without changing any state; returns 0 when no save file
    /// exists.
    /// </summary>
    public int getPlayerLevel()
    {
        Debug.Log (Application.persistentDataPath);


            if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
                BinaryFormatter bf = new BinaryFormatter ();
                bf.Binder = new StringOnlyBinder ();
                FileStream fs = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
               #pragma warning disable 618
                string json = (string)bf.Deserialize (fs);
                fs.Close ();
                playerInfo data = JsonUtility.FromJson<playerInfo> (json);

                return data.singlePlayerLevel;
            } else {
                return 0;
            }
        

    }

    /// <summary>
    /// Level 1 turns the tutorial off once level 1 has been completed, and otherwise leaves it as
    /// it was. Level 0 starts the tutorial at the deal stage only if level 0 was never completed
    /// and the current stage comes before TUTORIALSTAGE_NO_TUTORIAL. Every other level turns it
    /// off.
    /// </summary>
    public void LoadPlayerNameLevel(int level)
    {

        if (level == 1) {
            if (levelCompletes [1] != 0) {
                TAKE_TUTORIAL = false;
            }
        } else if (level == 0) {
            if (levelCompletes [0] == 0 && TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_NO_TUTORIAL) {
                TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_DEAL;
                TAKE_TUTORIAL = true;
            } else {
                TAKE_TUTORIAL = false;
            }
        } else {
            TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_NO_TUTORIAL;
            TAKE_TUTORIAL = false;
        }

        // Has to be set before resetLevelQuests, which reads it.
        currentTableLevel = level;
        resetLevelQuests (level);
    }

    /// <summary>
    /// Copies the first MAX_ALL_PLAYERS entries; both arrays need at least that many or the copy
    /// throws.
    /// </summary>
    public void setPlayerOrder(int[] array)
    {
        for(int i=0;i<MAX_ALL_PLAYERS;i++)
        {
            PlayerOrder [i] = array [i];
        }
    }

    /// <summary>
    /// Replaces the order with four seats in the order 0 to 3.
    /// </summary>
    public void setPartnerPlayOrder()
    {
        PlayerOrder = new int[4];
        PlayerOrder [0] = 0;
        PlayerOrder [1] = 1;
        PlayerOrder [2] = 2;
        PlayerOrder [3] = 3;
    }
    public void setMultiPlayOrder()
    {
        PlayerOrder = new int[3];
        PlayerOrder [0] = 0;
        PlayerOrder [1] = 1;
        PlayerOrder [2] = 2;
    }

    /// <summary>
    /// Writes the chapter's rules into Dealer's static fields and, if asked, the opponent names.
    /// WINNING_HANDS is zeroed first, so only chapters 4 and 6, which set a hand limit and a
    /// WINNING_SCORE of 0, end on hands; the rest end on score.
    /// </summary>
    public void setupTableSinglePlayer(bool  setNames)
    {
        Dealer.WINNING_HANDS = 0;
        switch (currentTableLevel) {
        case (int)StoryLevel.CHAPTER_0:
            if (setNames) {
                PlayersName [1] = "Mico";
                PlayersName [2] = "Grandfather";
            }
            // Chapter 0 is the only table where a win is not required to move on.
            Dealer.WINNING_SCORE = 100;
            // Tourney length comes from the chapter header page read in InitiateQuestStates.
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 0;
            Dealer.CATCH_AWARD_NAME0 = "null";
            Dealer.CATCH_AWARD_NAME1 = "null";
            Dealer.MAX_BAGS = 5;
            Dealer.BAGOUT_PENALTY = -50;
            Dealer.LOSE_BAG_NAME0 = "null";
            Dealer.LOSE_BAG_AWARD = 0;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
            Dealer.MAX_BLIND6 = 0;
            Dealer.MAX_JACKS = 0;
            winRequired = false;
                break;
        case (int)StoryLevel.CHAPTER_1:
            if (setNames) {
                PlayersName [1] = "Gunder";
                PlayersName [2] = "Ragnus";
            }
            winRequired = true;
            Dealer.WINNING_SCORE = 200;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "null";
            Dealer.MAX_BAGS = 5;
            Dealer.BAGOUT_PENALTY = -50;
            Dealer.LOSE_BAG_NAME0 = "null";
            Dealer.LOSE_BAG_AWARD = 0;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
            Dealer.MAX_BLIND6 = 0;
            Dealer.MAX_JACKS = 1;
                break;
        case (int)StoryLevel.CHAPTER_2:
            if (setNames) {
                PlayersName [1] = "Akil";
                PlayersName [2] = "Humayra";
            }
            winRequired = true;
            Dealer.WINNING_SCORE = 300;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
            Dealer.MAX_BAGS = 5;
            Dealer.BAGOUT_PENALTY = -50;
            Dealer.LOSE_BAG_NAME0 = "null";
            Dealer.LOSE_BAG_AWARD = 0;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
            Dealer.MAX_BLIND6 = 0;
            Dealer.MAX_JACKS = 2;
                break;
        case (int)StoryLevel.CHAPTER_3:
            if (setNames) {
                PlayersName [1] = "Ganbataar";
                PlayersName [2] = "Bat-Erdene";
            }
            winRequired = true;
            Dealer.WINNING_SCORE = 300;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
            // Chapter 3 has no bag limit or bag-out penalty; instead BAGS_ADD_NEGATIVE_SCORE is
            // on.
            Dealer.MAX_BAGS = 0;
            Dealer.BAGOUT_PENALTY = 0;
            Dealer.LOSE_BAG_NAME0 = "null";
            Dealer.LOSE_BAG_AWARD = 0;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = true;
            Dealer.MAX_BLIND6 = 1;
            Dealer.MAX_JACKS = 2;
                break;
        case (int)StoryLevel.CHAPTER_4:
            if (setNames) {
                PlayersName [1] = "Zolin";
                PlayersName [2] = "Icnoyotl";
            }
            winRequired = true;
            Dealer.WINNING_SCORE = 0;
            Dealer.WINNING_HANDS = 7;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "null";
            Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
            Dealer.LOSE_BAG_AWARD = -1;
            Dealer.MAX_BAGS = 5;
            Dealer.BAGOUT_PENALTY = -50;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
            Dealer.MAX_BLIND6 = 1;
            Dealer.MAX_JACKS = 2;
                break;
        case (int)StoryLevel.CHAPTER_5:
            winRequired = true;
            if (setNames) {
                PlayersName [1] = "Ami";
                PlayersName [2] = "Soke Rin";
            }
            Dealer.WINNING_SCORE = 500;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
            Dealer.MAX_BAGS = 10;
            Dealer.BAGOUT_PENALTY = -100;
            Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
            Dealer.LOSE_BAG_AWARD = -1;
            Dealer.MAX_JACKS = 3;
            Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
            Dealer.MAX_BLIND6 = 0;
                break;
        case (int)StoryLevel.CHAPTER_6:
            winRequired = true;
            if (setNames) {
                PlayersName [1] = "Mortimer";
                PlayersName [2] = "Constantos";
            }
            Dealer.WINNING_SCORE = 0;
            Dealer.WINNING_HANDS = 6;
            Dealer.DOUBLIN_WINS = StoryBoard.victoryCounts[currentTableLevel];
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_NAME1 = "null";
            Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
            Dealer.LOSE_BAG_AWARD = -1;
                Dealer.MAX_BAGS = 5;
                Dealer.BAGOUT_PENALTY = -50;
                Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
                Dealer.MAX_BLIND6 = 1;
                Dealer.MAX_JACKS = 2;
                break;
        default:
            // An unknown level leaves the earlier Dealer values and winRequired in place, apart
            // from WINNING_HANDS, which is already 0.
            Debug.LogError ("DIdnt find table");
            break;
        }

        // GameObject.Find returns null when "Player2" or "Player3" is missing, and the call then
        // throws.
        if (setNames) {
            GameObject.Find ("Player2").GetComponent<PlayerName> ().setPlayerName (PlayersName [1], -1, false);
            GameObject.Find ("Player3").GetComponent<PlayerName> ().setPlayerName (PlayersName [2], -1, false);
        }
    }

    /// <summary>
    /// Maps either opponent's name back to that chapter; an unmatched name leaves currentTableLevel
    /// unchanged.
    /// </summary>
    public void SetCurrentLevelFromNames(string storyName)
    {
        if (storyName == "Mico" || storyName == "Grandfather") {
            currentTableLevel = 0;
        } else if (storyName == "Gunder" || storyName == "Ragnus") {
            currentTableLevel = 1;
        }else if (storyName == "Akil" || storyName == "Humayra") {
            currentTableLevel = (int)StoryLevel.CHAPTER_2;
        }else if (storyName == "Ganbataar" || storyName == "Bat-Erdene") {
            currentTableLevel = (int)StoryLevel.CHAPTER_3;
        }else if (storyName == "Zolin" || storyName == "Icnoyotl") {
            currentTableLevel = (int)StoryLevel.CHAPTER_4;
        }else if (storyName == "Ami" || storyName == "Soke Rin") {
            currentTableLevel = (int)StoryLevel.CHAPTER_5;
        }else if (storyName == "Mortimer" || storyName == "Constantos") {
            currentTableLevel = (int)StoryLevel.CHAPTER_6;
        }
    }

    /// <summary>
    /// Text summary of the same table rules that setupTableSinglePlayer applies, so both have to be
    /// changed together; an unknown level returns only the header.
    /// </summary>
    public string getTableRulesString(int tableLevel)
    {
        string rulesString = "Table Rules\n\n";
        switch (tableLevel) {
        case (int)StoryLevel.CHAPTER_0:
            rulesString += "Max Bags: 5\nBag Out: -50\nWinning Score: 100\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel];
            break;
        case (int)StoryLevel.CHAPTER_1:
            rulesString += "Jack of Clubs: +10\nMax Bags: 5\nBag Out: -50\nBlind 6: ∞\nWinning Score: 200\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel];
            break;
        case (int)StoryLevel.CHAPTER_2:
            rulesString += "Jack of Diamonds: +10\nJack of Clubs: +10\nTwo Jacks: +0\nMax Bags: 5\nBag Out: -50\nBlind 6: 1\nWinning Score: 300\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel];
            break;
        case (int)StoryLevel.CHAPTER_3:
            rulesString += "Jack of Diamonds: +10\nJack of Clubs: +10\nTwo Jacks: +0\nEach Bag -10\nBlind 6: 1\nWinning Score: 300\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel];
            break;
        case (int)StoryLevel.CHAPTER_4:
            rulesString += "Jack of Clubs: +10\nJack of Hearts: -1 Bag\nTwo Jacks: +0\nMax Bags: 5\nBag Out: -50\nBlind 6: 1\nMax Hands: 7\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel];
            break;
        case (int)StoryLevel.CHAPTER_5:
                rulesString += "Jack of Hearts: -1 Bag\nJack of Diamonds: +10\nJack of Clubs: +10\nTwo Jacks: +0\nThree Jacks: +20 & -1 Bag\n\nMax Bags: 10\nBag Out: -100\nBlind 6: ∞\n\nWinning Score: 500\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel] + "\nBid Time: 30 secs\nPlay Time: 20 secs";
                break;
        case (int)StoryLevel.CHAPTER_6:
                rulesString += "Jack of Diamonds: +10\nJack of Clubs: +10\nTwo Jacks: +0\n\nMax Bags: 5\nBag Out: -50\nBlind 6: 1\nMax Hands: 6\nTourney Wins: "+ StoryBoard.victoryCounts [tableLevel] + "\nLife Points: 10";
                break;
        default:
            Debug.LogError ("DIdnt find table");
            break;
        }
        return rulesString;
    }

    /// <summary>
    /// Needs Dealer.dealer to have at least three players and PlayersName at least three slots.
    /// </summary>
    public void setupTableNamesFromLoad()
    {
        PlayersName [0] = Dealer.dealer.gamePlayers [0].GetCutthroatName (); 
        PlayersName [1] = Dealer.dealer.gamePlayers [1].GetCutthroatName ();
        PlayersName [2] = Dealer.dealer.gamePlayers [2].GetCutthroatName ();

    }

    public void setupTableCustomNames( string customName1, string customName2)
    {
        PlayersName [0] = "You";
        PlayersName [1] = customName1;
        PlayersName [2] = customName2;
    }

    /// <summary>
    /// Replaces the array, so any earlier seat names are dropped.
    /// </summary>
    public void setupTableCustomPartnerNames(string customName1, string customName2, string customName3)
    {
        PlayersName = new string[4];
        PlayersName [0] = "You";
        PlayersName [1] = customName1;
        PlayersName [2] = customName2;
        PlayersName [3] = customName3;

        

    }

    /// <summary>
    /// Seats 0 and 1 are left empty and only seat 2 gets a name.
    /// </summary>
    public void setupTableCustomCutthroatMultiplayerNames(string customName1)
    {
        PlayersName = new string[3];
        PlayersName [0] = string.Empty;
        PlayersName [1] = string.Empty;
        PlayersName [2] = customName1;
    }

    public void setupTableCustomCutthroatNOAIMultiplayerNames()
    {
        PlayersName = new string[3];
        PlayersName [0] = string.Empty;
        PlayersName [1] = string.Empty;
        PlayersName [2] = "Humayra";
    }

    /// <summary>
    /// Moves the unlocked level forward only in story mode, when the new level is above the current
    /// maximum and not every chapter is done yet. E.g. finishing table 6 with SINGLE_PLAYER_LEVEL 6
    /// and iChange 1 gives 7, which posts the final-level analytics event and stores
    /// NUM_STORY_LEVELS; replaying table 2 at level 5 changes nothing.
    /// </summary>
    public void ChangePlayerStoryLevel(int iChange)
    {
        if (SINGLE_PLAYER && !isCustomGame && !isLeaderBoardGame && (currentTableLevel + iChange) > (int)SINGLE_PLAYER_LEVEL && SINGLE_PLAYER_LEVEL != StoryLevel.NUM_STORY_LEVELS) {
            SocialAPI.SocialMe.ReportLevelAchievement (currentTableLevel);

            int checkLevel = currentTableLevel + iChange;

            if (checkLevel == (int)StoryLevel.NUM_STORY_LEVELS) {
                CtAnalytics.CTA.PostCompletedFinalLevel ();
            }

            LevelManager.LM.ShowLevelSelect = true;
            Debug.Log ("++++++++++++++++++++++++++++++++++++++++++ checkLevel: "+ checkLevel);
            // Math.Min keeps the level at NUM_STORY_LEVELS or below.
            SINGLE_PLAYER_LEVEL = (StoryLevel)Math.Min (checkLevel, (int)StoryLevel.NUM_STORY_LEVELS );
        }
    }

    /// <summary>
    /// Cycles through 0 to 7 and back to 0, saves, and shows the new value.
    /// </summary>
    public void DebugPlayerLevel()
    {
        if((int)SINGLE_PLAYER_LEVEL < (int)StoryLevel.NUM_STORY_LEVELS)
            SINGLE_PLAYER_LEVEL = SINGLE_PLAYER_LEVEL+1;
        else 
            SINGLE_PLAYER_LEVEL = StoryLevel.CHAPTER_0;

        SavePlayerInfo ();
        GameObject.Find ("DebugText").GetComponent<Text> ().text = "Player level = " + SINGLE_PLAYER_LEVEL;
    }

    public void linkFaceBook()
    {
        // Opens a fixed web page in the system browser.
        Application.OpenURL("https://social.example/card-table");
    }

    /// <summary>
    /// While the game is muted, nothing changes and the log shows the old value.
    /// </summary>
    public void toggleMusicVolume()
    {
        if(!GAMEMUTED)
        {
            MUSICMUTED = !MUSICMUTED;
            MusicPlayer.musicPlayer.toggleSilenceMusic(MUSICMUTED);
        }
        Debug.Log ("toggleMusicVolume toggeled: "+ MUSICMUTED);
    }
    public void togglEffectsVolume()
    {
        if(!GAMEMUTED)
        {
            EFFECTSMUTED = !EFFECTSMUTED;
            MusicPlayer.musicPlayer.toggleSilenceAmbience(EFFECTSMUTED);
        }
        Debug.Log ("togglEffectsVolume toggeled: "+ EFFECTSMUTED);
    }

    public void togglVoiceVolume()
    {
        if(!GAMEMUTED)
        {
            VOICEMUTED = !VOICEMUTED;
            PlayerTaunts.PlayerVoices.toggleVoices(VOICEMUTED);
        }
        Debug.Log ("togglVoiceVolume toggeled: "+ VOICEMUTED);
    }

    /// <summary>
    /// Takes the vertical screen centre (integer division, e.g. 1080 gives 540), subtracts half the
    /// text's rect height (e.g. 100 gives 490), and converts that point to world space with x and z
    /// at 0.
    /// </summary>
    public float getScreenToWorldTextCenterY(Text obj)
    {
        float yCord =(Screen.height/2);
        Vector3 convert = new Vector3( 0,  yCord- (obj.rectTransform.sizeDelta.y*0.5f)   ,0);
        return Camera.main.ScreenToWorldPoint (convert).y;
    }

    /// <summary>
    /// Unlike getScreenToWorldTextCenterY, the half height is subtracted after the conversion, so
    /// objHeight is in world units.
    /// </summary>
    public float getScreenToWorldCenterOfObjecet(float objHeight)
    {
        Vector3 convert = new Vector3( 0,  (Screen.height/2) ,0);
        convert = Camera.main.ScreenToWorldPoint (convert);
        convert = new Vector3( convert.x,  convert.y- (objHeight*0.5f)   ,convert.z);
        return convert.y;
    }

    /// <summary>
    /// Story games advance the unlocked level when the tourney is over and either no win is
    /// required or the local player won, then count the completion and pick a reward on the first
    /// win. E.g. winning level 2 for the first time takes levelCompletes[2] from 0 to 1 and returns
    /// "CC". Custom and leaderboard games only count in the last slot.
    /// </summary>
    public string ChangeStoryLevelCompletes(int currentLevel)
    {
        if (currentLevel < 0 || currentLevel > levelCompletes.Length) {
            Debug.LogError ("currentLevel < 0 || currentLevel > levelCompletes.Length");
            return string.Empty;
        }
        string rewardType = string.Empty;
        if (!isCustomGame && !isLeaderBoardGame) {
            if (Game.CardGame.WinningPlayer != null && Game.CardGame.IsTourneyOver ()) {
                if (!winRequired) {
                    ChangePlayerStoryLevel (1);
                } else if (Game.CardGame.WinningPlayer.getID () == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                    ChangePlayerStoryLevel (1);
                }
            }
           // Counted for every finished game at this level, won or not; a first win only earns a
           // reward if the count reaches exactly 1 on that game.
           levelCompletes [currentLevel]++;
            if (Game.CardGame.WinningPlayer.getID () == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                rewardType = CheckForEndGameRewards (currentLevel, levelCompletes [currentLevel] == 1);
            }

            // Progress is pushed to PlayFab after every story game, with an empty reward type when
            // nothing was earned.
            PlayFabControls.PFC.UpdatePlayerStoryAndLevelCompletes (rewardType);
            Debug.Log ("@@@@@+++ levelCompletes [currentLevel]: " + levelCompletes [currentLevel] + " rewardType: " + rewardType);
        } else {
            levelCompletes [levelCompletes.Length - 1]++;
            PlayFabControls.PFC.UpdatePlayerStoryAndLevelCompletes (string.Empty);
        }
        return rewardType;
    }

    /// <summary>
    /// Only the first completion of a level in single player earns a reward: level 6 gives "CTM",
    /// and any other level in range gives "CC". Levels outside 0 to 7 log an error and give an
    /// empty string.
    /// </summary>
    public string CheckForEndGameRewards(int currentLevel, bool firstComplete)
    {
        if (currentLevel < 0 || currentLevel > FREELEVELSMAX) {
            Debug.LogError ("currentLevel < 0 || ---");
            return string.Empty;
        }

        if (SINGLE_PLAYER && firstComplete) {
            if (currentLevel == FREELEVELSMAX - 1) {
                return "CTM";
            } else {
                return "CC";
            }
        }

        return string.Empty;
    }

    public bool IsStoryMode()
    {
        if (isLeaderBoardGame) {
            return false;
        }
        if (isCustomGame) {
            return false;
        }
        if (!SINGLE_PLAYER) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sizes the tourney's game score slots as wins times seats minus 2; e.g. DOUBLIN_WINS 3 gives
    /// 3 × 3 - 2 = 7 slots, and 0 gives a negative size, on which the allocation throws
    /// OverflowException.
    /// </summary>
    public void SetUpLeaderBoardItems()
    {
        MAX_LEADERBOARD_WINS = Dealer.DOUBLIN_WINS;
        lbScoreInfo = new LBScoreInfo ();
        int length = MAX_LEADERBOARD_WINS * playerProp.MAX_ALL_PLAYERS - 2;
        gameLBScores = new long[length];
        for (int i = 0; i < gameLBScores.Length; i++) {
            gameLBScores [i] = -1;
        }
        leaderBoardHighScore = 0;

        resetLeaderBoardHands();
    }

    /// <summary>
    /// Integer average over the filled slots only; e.g. {300, 450, -1} gives 750 / 2 = 375. With no
    /// filled slot it logs and returns 0.
    /// </summary>
    public long GetAverageLBGameScore()
    {
        if (gameLBScores.Length > 0) {
            long runningScore = 0;
            int divideBy = 0;
            for (int i = 0; i < gameLBScores.Length; i++) {
                if (gameLBScores [i] > -1) {
                    runningScore = runningScore + gameLBScores [i];
                    Debug.Log ("Leaderboard average: " + runningScore);
                    divideBy++;
                }
            }
            if (divideBy > 0) {
                Debug.Log ("Leaderboard Average scores: " + runningScore/ divideBy);
                return runningScore / divideBy;
            }
        }
        Debug.LogError ("GetAverageLeaderBoardScore gameLBScores.Length > 0");
        return 0;
    }

    /// <summary>
    /// Same averaging over hand scores; set hands stored as 0 are counted and pull the average
    /// down.
    /// </summary>
    public long GetAverageLBHandScore()
    {
        if (handLBScores.Length > 0) {
            long runningScore = 0;
            int divideBy = 0;
            for (int i = 0; i < handLBScores.Length; i++) {
                if (handLBScores [i] > -1) {
                    runningScore = runningScore + handLBScores [i];
                    Debug.Log ("Leaderboard average: " + runningScore);
                    divideBy++;
                }
            }
            if (divideBy > 0) {
                Debug.Log ("Leaderboard Average scores: " + runningScore/ divideBy);
                return runningScore / divideBy;
            }
        }
        Debug.LogError ("GetAverageLeaderBoardScore gameLBScores.Length > 0");
        return 0;
    }

    /// <summary>
    /// array refers to gameLBScores itself, so the sort and reverse leave gameLBScores in
    /// descending order with the -1 slots at the end; Math.Max turns an all-empty result into 0.
    /// </summary>
    public long GetBestLeaderBoardScore()
    {
        if (gameLBScores.Length > 0) {
            long[] array = gameLBScores;
            Array.Sort (array);
            Array.Reverse (array);

            leaderBoardHighScore = Math.Max (array [0], 0);
            Debug.Log ("GetBestLeaderBoardScore: " + leaderBoardHighScore);
            return leaderBoardHighScore;
        } else {
            Debug.LogError ("GetBestLeaderBoardScore gameLBScores.Length > 0");
        }
        return 0;
    }

    /// <summary>
    /// Numbers each filled slot by its index before GetBestLeaderBoardScore reorders the array; if
    /// slot 0 is empty, the text starts with a line break.
    /// </summary>
    public string getLBTourneyScoreList()
    {
        string inString = string.Empty;
        for(int i=0;i<gameLBScores.Length;i++)
        {
            if (gameLBScores [i] > -1) {
                if (i == 0) {
                    inString += (i + 1).ToString () + ". " + gameLBScores [i].ToString ("N0") ;
                } else {
                    inString += "\n" + (i + 1).ToString () + ". " + gameLBScores [i].ToString ("N0");
                }
            }
        }

        if (inString == string.Empty)
            return "No scores yet";
        inString = inString + "\n\nBest: "+GetBestLeaderBoardScore().ToString ("N0");
        inString = inString + "\nAverage: "+GetAverageLBGameScore().ToString ("N0");
        return inString;
    }

    /// <summary>
    /// Lists each hand score by its hand number, followed only by the average.
    /// </summary>
    public string getLBHandScoreList()
    {
        string inString = string.Empty;
        for(int i=0;i<handLBScores.Length;i++)
        {
            if(handLBScores[i] > -1)
            {
                if (i == 0) {
                    inString += (i + 1).ToString () + ". " + handLBScores [i].ToString ("N0");
                } else {
                    inString += "\n" + (i + 1).ToString () + ". " + handLBScores [i].ToString ("N0");
                }
            }
        }
        if (inString == string.Empty)
            return "No scores this game.";
        
        inString = inString + "\n\nAverage: "+GetAverageLBHandScore().ToString ("N0");
        return inString;
    }

    /// <summary>
    /// Fills the first empty slot; when every slot is used, the score is dropped without notice.
    /// </summary>
    public void AddLeaderBoardGameScore(long score)
    {
        for(int i=0;i<gameLBScores.Length;i++)
        {
            if(gameLBScores[i] == -1)
            {
                Debug.Log ("AddLeaderBoardGameScore: "+score);
                gameLBScores [i] = score;
                break;
            }
        }
    }

    /// <summary>
    /// Prepares a fresh leaderboard game in single-player mode with two AI players.
    /// </summary>
    public void ResetLeaderBoardGame()
    {
        LB_BOMB_TIMER = 0;
        SINGLE_PLAYER = true;

        NUM_AI_PLAYERS = 2;
        
        LBSave.atDealerPicker = false;

        isLeaderBoardGame = true;
        leaderBoardNameWins =  new string[4];
        leaderBoardVictoryTokens = 0;
    }

    /// <summary>
    /// With fileOnly true the in-memory leaderboard fields are kept and only stateinfo.dat is
    /// removed.
    /// </summary>
    public void DeletLeaderBoardGame(bool fileOnly = false)
    {
        if (!fileOnly) {
            LB_BOMB_TIMER = 0;
            LBSave.atDealerPicker = false;

            leaderBoardNameWins = new string[4];
            leaderBoardVictoryTokens = 0;
        }
        if (File.Exists (Application.persistentDataPath + "/stateinfo.dat")) {
            if (IsFileinUseCloseIt (Application.persistentDataPath + "/stateinfo.dat")) {
                File.Delete (Application.persistentDataPath + "/stateinfo.dat");
            }
        }
        Debug.Log ("DeletLeaderBoardGame");
    }

    public void DeleteMultiPlayerAutoSave()
    {
        string directory = "/Multiplayer/MultiPlayer_AutoSave.dat";
        if (File.Exists (Application.persistentDataPath + directory)) {
            if (IsFileinUseCloseIt (Application.persistentDataPath + directory)) {
                File.Delete (Application.persistentDataPath + directory);
            }
        }
    }

    /// <summary>
    /// Removes the saved story or custom game file if it exists.
    /// </summary>
    public void DeleteStoryCustomGame(bool fileOnly = false)
    {
        if(File.Exists (Application.persistentDataPath + "/game.dat"))
        {
            if (IsFileinUseCloseIt (Application.persistentDataPath + "/game.dat")) {
                File.Delete (Application.persistentDataPath + "/game.dat");
            }
        }
        Debug.Log ("DeleteStoryCustomGame");
    }

    public void increaseLeaderBoardHands()
    {
        leaderBoardHands++;
    }

    /// <summary>
    /// Starts at hand 1 with a one-slot array, so the first AddLBHandScore writes slot 0; the spree
    /// count restarts too.
    /// </summary>
    public void resetLeaderBoardHands()
    {
        leaderBoardHands = 1;
        handLBScores = new long[1];
        lbScoreInfo.swashSpree = 0;
    }

    /// <summary>
    /// Divides the total of all hand scores by leaderBoardHands, or by one fewer with loadgame;
    /// e.g. {1000, 2000, 0} over 3 hands gives 1000, and with loadgame 3000 / 2 = 1500. When
    /// loadgame leaves fewer than one hand, the first score is returned as is.
    /// </summary>
    public long getLeaderBoardHandsAverag(bool loadgame = false)
    {
        if (leaderBoardHands > 0) {
            if (!loadgame) {
                long totalScores = 0;
                for (int i = 0; i < handLBScores.Length; i++) {
                    totalScores += handLBScores [i];
                }
                return totalScores / leaderBoardHands;
            } else {

                int loadHands = leaderBoardHands - 1;
                if (loadHands >= 1) {
                    long totalScores = 0;
                    for (int i = 0; i < handLBScores.Length; i++) {
                        totalScores += handLBScores [i];
                    }
                    return totalScores / loadHands;
                } else
                    return handLBScores [0];
            }
        } else
            Debug.LogError ("leaderBoardHands > 0");
        return 0;
    }

    /// <summary>
    /// The most recent hand's score, or 0 for an empty array.
    /// </summary>
    public long GetLBLastHandScore()
    {
        if (handLBScores.Length > 0) {
            return handLBScores [handLBScores.Length - 1];
        }
        return 0;
    }

    public long GetCurrentScore()
    {
        if (handLBScores.Length > 0) {
            return handLBScores [handLBScores.Length - 1];
        }
        return 0;
    }

    /// <summary>
    /// Builds one leaderboard hand score: a 500 base plus bid, win and jack bonuses, then
    /// multipliers for Cut It Close, bags, spree and tourney level, then timer and sweep bonuses.
    /// E.g. a made Nil with nothing else pending gives 500 + 2000 = 2500, and the first spree
    /// doubles it to 5000. The breakdown goes to ScoreKeeper and the score to handLBScores; at game
    /// over the game's hand average is returned instead.
    /// </summary>
    public long TallySwashScore(Player player, bool playerSet = false, bool madeSwash = false, bool wonGame = false, bool wonTourney = false, bool gameOver = false)
    {
        string TourneyBonusText = string.Empty;
        float Tourney_Bonus_Time = 0;
        long runningScore = 0;
        string Stats_Text = string.Empty; 
        long tempScore = 0;
        // Marking winTourney on a lost final game blocks the sweep bonus later in this call.
        if (gameOver && !wonGame && !lbScoreInfo.winTourney) {
            lbScoreInfo.winTourney = true;
        }
        if (!playerSet) {

            // Tourney level decides an extra fraction used below, only for made swashes: 50% for
            // captains, 25% for buccaneers.
            if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_CAPTAINS) {
                Tourney_Bonus_Time = 0.5f;
                TourneyBonusText = "Tourney Bonus\n\tCaptain: ";
            } else if(LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_BUCCANEERS) {
                Tourney_Bonus_Time = 0.25f;
                TourneyBonusText = "Tourney Bonus\n\tBuccaneer: ";
            }
            runningScore += (long)(500);
            Stats_Text += "Made Bid: " + 500 + "\n";

            if (madeSwash == true) {
                if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY) {
                    runningScore += (long) (1500);
                    Stats_Text += "1F: " + 1500 + "\n";
                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY) {
                    runningScore += (long) (1000);
                    Stats_Text += "2F: " + 1000 + "\n";


                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_NILL) {
                    runningScore += (long) (2000);
                    Stats_Text += "Nil: " + 2000 + "\n";


                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_BLIND_NILL) {
                    runningScore += (long) (2500);
                    Stats_Text += "Blind Nil: " + 2500 + "\n";


                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_BLIND_SIX) {
                    runningScore += (long) (800);
                    Stats_Text += "Blind 6: " + 800 + "\n";


                } else {   
                    runningScore += (long) (500);
                    Stats_Text += "Bid Bonus: " + 500 + "\n";
                }

            }

            if (wonTourney == true) {
                runningScore += (long)(1000);
                Stats_Text += "Win Tourney: " + 1000 + "\n";
            } else if (wonGame == true) {
                runningScore += (long)(500);

                Stats_Text += "Win Game: " + 500 + "\n";
            }


            // Catching a jack or a bag-removing award pays 250 on one-jack tables and 500 on
            // tables with two or more; tables with MAX_JACKS 0 pay nothing.
            if (player.catchAward > 0 || player.looseBagAward < 0) {
                if (Dealer.MAX_JACKS == 1) {
                    runningScore += (long) (250);

                    Stats_Text += TAKE_THE_KNAVE + 250 + "\n";
                } else if (Dealer.MAX_JACKS >= 2) {
                    runningScore += (long) (500);

                    Stats_Text += "Treasure Ho: " + 500 + "\n";
                }
            }

            if (lbScoreInfo.CutItClose == 0) {
                
                // A pending CutItClose of 0 doubles the running score and 1 triples it (e.g. 1000
                // becomes 2000 or 3000); -1, set by ResetLBScoreInfo, adds nothing.
                tempScore=(long)(runningScore * 1f);
                runningScore += tempScore;
                Stats_Text += "Cut It Close: " + tempScore + "\n";
                myStats.cutItClose++;

            } else if (lbScoreInfo.CutItClose == 1) {
                tempScore=(long)(runningScore * 2f);
                runningScore += tempScore;
                Stats_Text += "Jolly Roger: " + tempScore + "\n";
                myStats.jollyRoger++;
            }
                
            Debug.Log ("TallySwashScore: " + runningScore);

            if (madeSwash) {
                tempScore=0;
                // Bags this game decide the bonus: exactly 1 adds 50%, 6 or more adds 100%, 4 or 5
                // add 50% and raise the same allBonesMate counter, and 0, 2 or 3 add nothing.
                if (Game.CardGame.getBagsThisGame () == 1) {
                    tempScore=(long)(runningScore * 0.5f);
                    runningScore += tempScore;
                    Stats_Text += "Ole Nessy's Help: " + tempScore + "\n";
                    myStats.oleNessysHelp++;
                } else if (Game.CardGame.getBagsThisGame () >= 6) {
                    tempScore=(long)(runningScore * 1f);
                    runningScore += tempScore;
                    Stats_Text += "All Bones, Mate: " + tempScore + "\n";
                    myStats.allBonesMate++;
                } else {
                    if(Game.CardGame.getBagsThisGame () >= 4)
                    {
                        tempScore=(long)(runningScore * 0.5f);
                        runningScore+= tempScore;
                        Stats_Text += "Barnacles: " + tempScore + "\n";
                        myStats.allBonesMate++;

                    }
                }
            }


            if (madeSwash) {
                tempScore=0;
                // The first swash in a row adds 100%; later ones add (1 + min(0.2 × spree, 1))
                // times the running score, e.g. the third in a row adds 160% (1000 becomes 2600),
                // capped at 200% from the fifth on.
                lbScoreInfo.swashSpree++;
                float modSpreeMod = Math.Min (lbScoreInfo.swashSpree * 0.2f, 1f);

                if (lbScoreInfo.swashSpree > 1) {
                    tempScore=(long)(runningScore * (1f + modSpreeMod));
                    Debug.Log ("TallySwashScore madeSwash  lbScoreInfo.swashSpree > 1 tempScore: " + tempScore);
                    Stats_Text += "Swashbuckling(" + lbScoreInfo.swashSpree + ")\n\tBonus: " + tempScore + "\n";
                } else {
                    
                    tempScore=(long)(runningScore * 1f);
                    Debug.Log ("TallySwashScore madeSwash tempScore: " + tempScore);
                    Stats_Text += "Swashbuckling\n\tBonus: " + tempScore + "\n";
                }
                runningScore += tempScore;
                Debug.Log ("TallySwashScore madeSwash score after Swash: " + runningScore);
            } else {
                // Any hand without a swash breaks the spree.
                lbScoreInfo.swashSpree = 0;
            }

            if (madeSwash) {
                tempScore=0;    
                if (Tourney_Bonus_Time != 0) {
                    tempScore = (long)(runningScore * Tourney_Bonus_Time);
                    runningScore += tempScore;
                    Stats_Text += TourneyBonusText + tempScore + "\n";
                }
            }

            if (lbScoreInfo.timerBonus > 0) {

                tempScore = (long)lbScoreInfo.timerBonus;
                float timerPercent = 1;
                string tBT = "Time Bonus: ";
                if (madeSwash) {
                    // Thresholds scale with cards per hand: 49, 48.5 and 48 times MAXCARDS_INHAND
                    // give triple, double and single time bonus (with 10 cards: 490, 485, 480).
                    // Below 48 the bonus is still added once under the plain label, and without a
                    // swash it is always added once.
                    if (lbScoreInfo.timerBonus >= (49 * Dealer.MAXCARDS_INHAND)) {
                        tBT = "Time Bonus\n\tLegendary: ";    
                        timerPercent = 3;
                        myStats.timerLegendary++;
                    } else if (lbScoreInfo.timerBonus >= (48.5 * Dealer.MAXCARDS_INHAND)) {
                        timerPercent = 2;
                        tBT = "Time Bonus\n\tRover: ";    
                        myStats.timerRover++;
                    } else if (lbScoreInfo.timerBonus >= (48 * Dealer.MAXCARDS_INHAND)) {
                        timerPercent = 1;
                        tBT = "Time Bonus\n\tFreebooter: ";    
                        myStats.timerFreebooter++;
                    }
                    tempScore = (long)(tempScore * timerPercent);
                    runningScore += tempScore;
                } else {
                    runningScore += tempScore;
                }
                Stats_Text += tBT + tempScore + "\n";
                Debug.Log ("TallySwashScore After percebnt bonus: "+runningScore+" tempScore: "+tempScore +" lbScoreInfo.timerBonus: "+lbScoreInfo.timerBonus);
                lbScoreInfo.timerBonus = 0;
            }

            // Winning the tourney with no lost game in a multi-game tourney doubles the hand
            // total.
            if (wonTourney && Dealer.DOUBLIN_WINS > 1 && !lbScoreInfo.winTourney) {
                Stats_Text += "\nSweep Bonus: "+ ((int)runningScore).ToString("N0")+ "\n";

                lbScoreInfo.handString = Stats_Text;
                runningScore += runningScore;
            }
            // The (int) cast only affects the displayed total, not the stored long score.
            Stats_Text += "\nHand Total: "+ ((int)runningScore).ToString("N0");
            lbScoreInfo.handString = Stats_Text;
            Debug.Log ("TallySwashScore After percebnt bonus: "+runningScore);
        } else {
            lbScoreInfo.swashSpree = 0;
            Stats_Text = "No Score\nYou were set, mate!";
        }
        // Both paths show their text and record a hand score, which is 0 for a set hand.
        ScoreKeeper.gameScoreKeeper.SetLBHandScoreText (Stats_Text);
        AddLBHandScore (runningScore);

        // At game over the spree is cleared too, and this hand's score is already included in the
        // average stored as the game score.
        if (gameOver) {
            ResetLBScoreInfo (true);
            AddLeaderBoardGameScore (getLeaderBoardHandsAverag ());
            return getLeaderBoardHandsAverag ();
        }
        // Between hands the spree is kept so it can carry over to the next hand.
        ResetLBScoreInfo ();
        return runningScore;
    }

    public void AddSetScore()
    {
        AddLBHandScore (0);
    }

    /// <summary>
    /// Grows the array by one once more than one hand has been played, and otherwise overwrites
    /// slot 0; e.g. at hand 1 it becomes [s0], and after increaseLeaderBoardHands to 2 it becomes
    /// [s0, s1].
    /// </summary>
    void AddLBHandScore(long score)
    {
        if (leaderBoardHands > 1) {
            long[] tempArray = new long[handLBScores.Length + 1];
            for (int i = 0; i < handLBScores.Length; i++) {
                tempArray [i] = handLBScores [i];
            }
            tempArray [tempArray.Length - 1] = score;
            handLBScores = tempArray;
        } else {
            handLBScores [0] = score;
        }
    }

    /// <summary>
    /// Only human players in leaderboard games set a pending Cut It Close level, which the next
    /// TallySwashScore or TallyXPEarned reads.
    /// </summary>
    public void CheckLeaderboardScores(int playerID, LeaderBoardAwards lbAward)
    {
        if (!isLeaderBoardGame) {
            return;
        }
        if (!Dealer.dealer.gamePlayers [playerID].IsHuman) {
            return;
        }

        switch (lbAward) {
            case LeaderBoardAwards.LB_CUT_IT_CLOSE:
                lbScoreInfo.CutItClose = 0;
            Debug.Log ("Awarding Cut it close award");
                break;
            case LeaderBoardAwards.LB_G_CUT_IT_CLOSE:
                lbScoreInfo.CutItClose = 1;
            Debug.Log ("Awarding Golden Cut it close award");
                break;
        }
    }

    /// <summary>
    /// Adds up over the hand; TallySwashScore clears it after using it.
    /// </summary>
    public void ChangeTimerBonus(float change)
    {
        lbScoreInfo.timerBonus = lbScoreInfo.timerBonus + change;
        Debug.Log ("<<<<<<<<<<<<<<<< lbScoreInfo.timerBonus: " + lbScoreInfo.timerBonus + " change: " + change + " Game Turn: " + Game.CardGame.GameTurn);
    }

    public void ResetTimerBonus()
    {
        lbScoreInfo.timerBonus = 0;
    }

    /// <summary>
    /// winTourney is not touched here; the spree is only cleared when noSkipReset is true.
    /// </summary>
    public void ResetLBScoreInfo(bool noSkipReset = false)
    {
        if (noSkipReset) {
            lbScoreInfo.swashSpree = 0;
        }
        lbScoreInfo.handString = string.Empty;
        lbScoreInfo.CutItClose = -1;
        lbScoreInfo.timerBonus = 0;
        lbScoreInfo.winGame = false;
        lbScoreInfo.oneBagLeftBonus = false;
        lbScoreInfo.fourBagLeftBonus = false;
        lbScoreInfo.CatchJack = false;
        lbScoreInfo.TwoCatchJacks = false;
    }

    /// <summary>
    /// Returns a separate copy, so later changes to the live bonuses do not change the object
    /// handed to the save.
    /// </summary>
    LBScoreInfo SaveLBScoreInfo()
    {
        LBScoreInfo lbScoreTemp = new LBScoreInfo ();

        lbScoreTemp.swashSpree = lbScoreInfo.swashSpree;
        lbScoreTemp.handString = lbScoreInfo.handString;
        lbScoreTemp.CutItClose = lbScoreInfo.CutItClose;
        lbScoreTemp.timerBonus = lbScoreInfo.timerBonus;
        lbScoreTemp.winGame = lbScoreInfo.winGame;
        lbScoreTemp.winTourney = lbScoreInfo.winTourney;
        lbScoreTemp.oneBagLeftBonus = lbScoreInfo.oneBagLeftBonus;
        lbScoreTemp.fourBagLeftBonus = lbScoreInfo.fourBagLeftBonus;
        lbScoreTemp.CatchJack = lbScoreInfo.CatchJack;
        lbScoreTemp.TwoCatchJacks = lbScoreInfo.TwoCatchJacks;

        return lbScoreTemp;
    }

    /// <summary>
    /// Copies field by field into the live instance, so other references to lbScoreInfo stay valid.
    /// </summary>
    void LoadLBScoreInfo(LBScoreInfo lbInfo)
    {
        lbScoreInfo.handString = lbInfo.handString;
        lbScoreInfo.swashSpree = lbInfo.swashSpree;
        lbScoreInfo.CutItClose = lbInfo.CutItClose;
        lbScoreInfo.timerBonus = lbInfo.timerBonus;
        lbScoreInfo.winGame = lbInfo.winGame;
        lbScoreInfo.winTourney = lbInfo.winTourney;
        lbScoreInfo.oneBagLeftBonus = lbInfo.oneBagLeftBonus;
        lbScoreInfo.fourBagLeftBonus = lbInfo.fourBagLeftBonus;
        lbScoreInfo.CatchJack = lbInfo.CatchJack;
        lbScoreInfo.TwoCatchJacks = lbInfo.TwoCatchJacks;
    }

    /// <summary>
    /// Experience version of the hand tally, with flat additions and no multipliers. E.g. a made
    /// Nil in a won game on the first spree hand gives 30 + 20 + 10 = 60. Unlike TallySwashScore it
    /// does not record a hand score or call ResetLBScoreInfo, so pending Cut It Close and timer
    /// values remain set.
    /// </summary>
    public long TallyXPEarned(Player player, bool playerSet = false, bool madeSwash = false, bool wonGame = false, bool wonTourney = false, bool gameOver = false)
    {
        int XP = 0;
        string XPString = string.Empty;
        // Marking winTourney on a lost final game blocks the sweep doubling further down.
        if (gameOver && !wonGame && !lbScoreInfo.winTourney) {
            lbScoreInfo.winTourney = true;
        }
        if (!playerSet) {
            if (madeSwash) {
                XPString += "Made Bid: ";
                if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY) {
                    XP += 30;
                    XPString += "\n\t1F: " + 30 + "\n";
                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY) {
                    XP += 20;
                    XPString += "\n\t2F: " + 20 + "\n";
                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_NILL) {
                    XP += 30;
                    XPString += "\n\tNil: " + 30 + "\n";
                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_BLIND_NILL) {
                    XP += 50;
                    XPString += "\n\tBlind Nil: " + 50 + "\n";
                } else if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_BLIND_SIX) {
                    XP += 20;
                    XPString += "\n\tBlind 6: " + 20 + "\n";
                } else {
                    XPString = XPString + 10 + "\n";
                    XP += 10;
                }
            } else { 
                // A bid made without a swash earns 20 for Blind 6 and 10 for anything else.
                XPString += "Made Bid: ";

                if (player.getMyBidType () == Player.MyBidTypes.BIDTYPE_BLIND_SIX) {
                    XP += 20;
                    XPString += "\n\tBlind 6: " + 20 + "\n";
                } else {
                    XPString = XPString + 10 + "\n";
                    XP += 10;
                }
            }

            // A tourney win earns 30 instead of the 20 for a game win.
            if (wonTourney) {
                XP += 30;
                XPString += "Win Tourney: " + 30 + "\n";
            } else if (wonGame) {
                XP += 20;
                XPString += "Win Game: " + 20 + "\n";
            }
            if (player.catchAward > 0 || player.looseBagAward < 0) {
                if (Dealer.MAX_JACKS == 1) {
                    XP += 5;
                    XPString += TAKE_THE_KNAVE + 5 + "\n";
                } else if (Dealer.MAX_JACKS >= 2) {
                    XP += 5;
                    XPString += DOUBLE_TREASURE + 5 + "\n";
                }
            }
            // A pending CutItClose of 1 adds 50 experience, more than the plain award.
            if (lbScoreInfo.CutItClose == 0) {
                XP += 10;
                XPString += "Cut It Close: " + 10 + "\n";
            } else if (lbScoreInfo.CutItClose == 1) {
                XP += 50;
                XPString += SUPER_CUT_IT_CLOSE + 50 + "\n";
            }

            Debug.Log ("TallySwashScore: " + XP);

            if (madeSwash) {
                // Exactly 1 bag or 4 and more earn 10 each; 0, 2 and 3 earn nothing.
                if (Game.CardGame.getBagsThisGame () == 1) {
                    XP += 10;
                    XPString += LOW_BAGS + 10 + "\n";
                } else if (Game.CardGame.getBagsThisGame () >= 4) {
                    XP += 10;
                    XPString += MANY_BAGS + 10 + "\n";
                }
            }


            if (madeSwash) {
                // Spree experience is 10 per hand in the row, capped at 10 hands; e.g. the fourth
                // in a row earns 40, and any later hand at most 100.
                lbScoreInfo.swashSpree++;
                int swash =Math.Min(lbScoreInfo.swashSpree,10);
                swash = 10 * swash;
                
                XP += swash;
                XPString += "Finesse Spree\n\tBonus: "+swash+"\n";
            } else {
                lbScoreInfo.swashSpree = 0;
            }

            // A sweep doubles everything earned this hand.
            if (wonTourney && Dealer.DOUBLIN_WINS > 1 && !lbScoreInfo.winTourney) {
                XPString += "\nSweep Bonus: " + XP.ToString ("N0") + "\n";

                lbScoreInfo.handString = XPString;
                XP += XP;
            }
            XPString += "\nHand Total: " + XP.ToString ("N0");
            lbScoreInfo.handString = XPString;
            Debug.Log ("TallySwashScore After percebnt bonus: " + XP);
        } else {
            lbScoreInfo.swashSpree = 0;
            XPString = "No scores when set!";
        }
        ScoreKeeper.gameScoreKeeper.SetLBHandScoreText (XPString);

        // Experience is stored and sent to PlayFab only in ranked multiplayer matches and only
        // when positive.
        if (PhotonNetworkManager.PNM.IsMultiRankedMatch && XP > 0) {
            myStats.multiPlayerXP += XP;
            PlayFabControls.PFC.UpdatePlayerStatistic (XP, "XP");
        }

        return XP;
    }

    public void ShowWinByForfiet()
    {
        string Stats_Text = "You have won by forfiet!";
        ScoreKeeper.gameScoreKeeper.SetLBHandScoreText (Stats_Text);

    }

    /// <summary>
    /// Builds the stats panel text from myStats in a fixed order.
    /// </summary>
    public string GetStatsText()
    {
        string displayStats = "\nPlayer Stats\n";


        displayStats = displayStats + "\nDiamonds: " + myStats.playCurrency;
        displayStats = displayStats + "\nSpades: " + myStats.vanityCurrency + "\n";
        displayStats = displayStats + "\nTourney Wins: " + myStats.tourneyWins;
        displayStats = displayStats + "\nGame Wins: " + myStats.gameWins;
        displayStats = displayStats + "\nScored Finesse: " + myStats.swashbucklingCount;
        displayStats = displayStats + "\nJacks Captured: " + myStats.jacksCaptured;
        displayStats = displayStats + "\nBag Outs: " + myStats.bagOutCount;
        displayStats += "\n\nSuccessful Bid Stats\n";

        displayStats = displayStats + "\n1 for 50: " + myStats.oneFor50;
        displayStats = displayStats + "\n2 for 40: " + myStats.twoFor40;
        displayStats = displayStats + "\nNil: " + myStats.nilBid;
        displayStats = displayStats + "\nBlind Nil: " + myStats.blindNil;
        displayStats = displayStats + "\nBlind 6: " + myStats.blind6;
        displayStats = displayStats + "\nShoot The Moon: " + myStats.shootMoon;
        displayStats += "\n\nMultiplayer Stats\n";
        displayStats = displayStats + "\nFinesse Points: " + myStats.multiPlayerXP;
        displayStats = displayStats + "\nCut it Close: " + myStats.cutItClose;
        displayStats = displayStats + "\nSuper Cut It: " + myStats.jollyRoger;
        displayStats = displayStats + "\nLow Bags: " + myStats.oleNessysHelp;
        displayStats = displayStats + "\nMany Bags: " + myStats.allBonesMate;

        return displayStats;
    }

    public bool PlayerAuthenticated()
    {
       return  Social.localUser.authenticated;
    }

    /// <summary>
    /// Queues an achievement ID once; a repeat is ignored, so the queue keeps first-come order
    /// without duplicates.
    /// </summary>
    public void AddOfflineAchievement(string achiev)
    {
        if(offlineAchievements.Count > 0)
        {
            bool found = false;
            for(int i=0;i<offlineAchievements.Count;i++)
            {
                if(offlineAchievements[i] == achiev)
                {
                    found = true;
                    break;
                }
            }
            if(!found)
            {
                offlineAchievements.Add (achiev);
            }
        }
        else
        {
            offlineAchievements.Add (achiev);
        }
    }

    public bool HasOfflineAchievement()
    {
        return offlineAchievements.Count > 0;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException on an empty queue, so HasOfflineAchievement should be
    /// checked first.
    /// </summary>
    public string GetTopOfflineAchievement()
    {
        return offlineAchievements[0];
    }

    public void RemoveTopOfflineAchievement()
    {
        offlineAchievements.RemoveAt (0);
    }

    /// <summary>
    /// Looks for an existing pair with the same leaderboard name; if its stored score is higher
    /// than the new one, nothing is added. Otherwise the new score goes into the list as a name and
    /// score pair.
    /// </summary>
    public void AddOfflineTourneyScores(string leaderboard, long score)
    {
        bool newScore = true;
        for(int i=0;i<offlineTourneyScores.Count;i++)
        {
            if(offlineTourneyScores[i] == leaderboard)
            {
                // The score sits right after its name, at i + 1.
                long OfllineScore = Convert.ToInt64 (offlineTourneyScores [i + 1]);
                if(OfllineScore > score)
                {
                    Debug.Log ("Score: "+score+" OfflineScore: "+OfllineScore);
                    newScore = false;
                    break;
                }
                else
                {
                    offlineTourneyScores [i + 1] = score.ToString ();
                }
            }
        }
        if(newScore)
        {
            offlineTourneyScores.Add (leaderboard);
            offlineTourneyScores.Add (score.ToString());
        }
    }

    /// <summary>
    /// Takes the first name and score pair off the list and reports it. Convert.ToInt32 throws
    /// OverflowException for scores beyond the int range, an unknown leaderboard name is removed
    /// without being reported, and an empty list throws.
    /// </summary>
    public void ReportOfflineTourneyScores()
    {
        string leaderboard = offlineTourneyScores [0];
        int score = Convert.ToInt32 (offlineTourneyScores [1]);
        offlineTourneyScores.RemoveAt (0);
        offlineTourneyScores.RemoveAt (0);

        if (leaderboard == LeaderBoardUI.CaptainsLBBest) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.CaptainsLBBest, false);
        } else if (leaderboard == LeaderBoardUI.CaptainsLBAverage) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.CaptainsLBAverage, false);
        } else if (leaderboard == LeaderBoardUI.BuccaneerLBBest) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.BuccaneerLBBest, false);
        } else if (leaderboard == LeaderBoardUI.BuccaneerLBAverage) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.BuccaneerLBAverage, false);
        } else if (leaderboard == LeaderBoardUI.SwabLBBest) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.SwabLBBest, false);
        } else if (leaderboard == LeaderBoardUI.SwabLBAverage) {
            LeaderBoardUI.LB.ReportScore (score, LeaderBoardUI.SwabLBAverage, false);
        }
    }

    public bool HasOfflineTourneyScores()
    {
        return offlineTourneyScores.Count > 0;
    }

    public string GetTopOfflineTourneyTable()
    {
        return offlineTourneyScores [0];
    }

    public long GetTopOfflineTourneyScore()
    {
        return Convert.ToInt64 (offlineTourneyScores [1]);
    }

    /// <summary>
    /// Deletes the three save files only; the fields in memory keep their values until something
    /// reloads or resets them.
    /// </summary>
    public void ErasePreviousUser()
    {
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
            File.Delete(Application.persistentDataPath + "/playerInfo.dat");
        }

        if (File.Exists (Application.persistentDataPath + "/game.dat")) {
            File.Delete(Application.persistentDataPath + "/game.dat");
        }

        if (File.Exists (Application.persistentDataPath + "/stateinfo.dat")) {
            File.Delete(Application.persistentDataPath + "/stateinfo.dat");
        }
    }

    /// <summary>
    /// Resources.Load gives null when the asset is missing, and reading asset.text then throws
    /// NullReferenceException.
    /// </summary>
    public string GetRulesText()
    {
                TextAsset asset;
                if (SYSTEM_LANGUAGE == "English") {
                    asset = (TextAsset)Resources.Load ("RulesE", typeof(TextAsset));
                } else {
                    asset = (TextAsset)Resources.Load ("RulesE", typeof(TextAsset));
                }


                return asset.text;
    }

    public string GetCreditsText()
    {
                TextAsset asset;
                if (SYSTEM_LANGUAGE == "English") {
                    asset = (TextAsset)Resources.Load ("CreditsE", typeof(TextAsset));
                } else if (SYSTEM_LANGUAGE == "ChineseSimplified") {
                    asset = (TextAsset)Resources.Load ("CreditsE", typeof(TextAsset));
                } else {
                    asset = (TextAsset)Resources.Load ("CreditsE", typeof(TextAsset));
                }


                return asset.text;
    }

    /// <summary>
    /// The guide starts with the product name and version, followed by the asset text.
    /// </summary>
    public string GetGuideText()
    {
                TextAsset asset;
                if (SYSTEM_LANGUAGE == "English") {
                    asset = (TextAsset)Resources.Load ("GuideE", typeof(TextAsset));
                } else if (SYSTEM_LANGUAGE == "ChineseSimplified") {
                    asset = (TextAsset)Resources.Load ("GuideE", typeof(TextAsset));
                } else {
                    asset = (TextAsset)Resources.Load ("GuideE", typeof(TextAsset));
                }

        string Guide = "\nWelcome to "+ Application.productName+" V. "+Application.version+"\n";
        Guide += asset.text;
                return Guide;
    }

    public string GetLBRulesText()
    {
                TextAsset asset;
                if (SYSTEM_LANGUAGE == "English") {
                    asset = (TextAsset)Resources.Load ("LBRulesE", typeof(TextAsset));
                } else {
                    asset = (TextAsset)Resources.Load ("LBRulesE", typeof(TextAsset));
                }


                return asset.text;
    }



    /// <summary>
    /// Chapter 0 and any other unlisted level give "none".
    /// </summary>
    public string GetStoryCardDeck()
    {

        string cardDeckFile = string.Empty;
        switch (currentTableLevel) {
        case (int)StoryLevel.CHAPTER_1:    //vikings
            cardDeckFile = "VikingDeck0";
            break;
        case (int)StoryLevel.CHAPTER_2:    //arabian
            cardDeckFile = "ArabianDeck0";
            break;
        case (int)StoryLevel.CHAPTER_3:     // mongol
            cardDeckFile = "MongolDeck0";
            break;
        case (int)StoryLevel.CHAPTER_4:     // aztec
            cardDeckFile = "AztecDeck0";
            break;
        case (int)StoryLevel.CHAPTER_5:     // ninja
            cardDeckFile = "NinjaDeck0";
            break;
        case (int)StoryLevel.CHAPTER_6:   //pirates
            cardDeckFile = "PirateDeck0";
            break;
        default:
            cardDeckFile = "none";
            break;
        }
        return cardDeckFile;
    }

    /// <summary>
    /// The lobby display is only refreshed while the start screen is showing.
    /// </summary>
    public void UpdateVanityCurrency()
    {
        if (LevelManager.LM.IsAtStartScreen) {
            MultiLobbyButtons.MLB.UpdateVanityCurrency();
        }
    }
    public void UpdatePlayCurrency()
    {
        if (LevelManager.LM.IsAtStartScreen) {
            MultiLobbyButtons.MLB.UpdatePlayCurrency ();
        }
    }

    /// <summary>
    /// Adds the item once; a repeat is ignored.
    /// </summary>
    public void AddItemToInventory(string item)
    {
        if(!playFabInventory.Contains(item))
        {
            playFabInventory.Add (item);
        }
    }

    public void ResetUserPlayFabData()
    {
        playFabInventory = new List<string> ();
    }

    /// <summary>
    /// Empty and null IDs are logged but still looked up, which gives false unless such an entry
    /// was added.
    /// </summary>
    public bool HasItemInInventory(string item)
    {
        if (string.IsNullOrEmpty (item)) {
            Debug.LogError ("String.IsNullOrEmpty");
        }
        return playFabInventory.Contains (item);
    }

    public bool HasRewardTicket
    {
        get{ return myStats.adsTickets > 0; }
    }

    /// <summary>
    /// The setter clamps at 0; e.g. 1 ticket minus 3 stores 0.
    /// </summary>
    public int AdsRewardTickets
    {
        get{
            return myStats.adsTickets;
        }
        set{
            myStats.adsTickets = value;
            if(myStats.adsTickets < 0)
                myStats.adsTickets = 0;
        }
    }
    /// <summary>
    /// Reverse of GetStoryCardDeck: maps a chapter deck name back to its chapter, and any other ID
    /// to chapter 0.
    /// </summary>
    public int GetTableTopBasedOnCardDeck()
    {
        int cardDeckTop=(int) StoryLevel.CHAPTER_0;
        if (DeckOfCardsID == "VikingDeck0") {
            cardDeckTop = 1;
        } else if (DeckOfCardsID == "ArabianDeck0") {
            cardDeckTop = (int) StoryLevel.CHAPTER_2;
        } else if (DeckOfCardsID == "MongolDeck0") {
            cardDeckTop = (int) StoryLevel.CHAPTER_3;
        } else if (DeckOfCardsID == "AztecDeck0") {
            cardDeckTop = (int) StoryLevel.CHAPTER_4;
        } else if (DeckOfCardsID == "NinjaDeck0") {
            cardDeckTop = (int) StoryLevel.CHAPTER_5;
        } else if (DeckOfCardsID == "PirateDeck0") {
            cardDeckTop = (int) StoryLevel.CHAPTER_6;
        }
        return cardDeckTop;
    }
}
