/*
 * Runs the pick-for-dealer scene: lays out a hand of cards, lets the local player pick one, has
 * each AI opponent draw a random card, and turns the ranks into a seating and deal order before
 * the main game level loads. Awake and Start read PlayerProperties and Dealer state to set up the
 * tutorial and difficulty toggles, player names, win coins and the card deck. They then either lay
 * the cards out at once or first play opponent reveal animations and voiced greetings. The scene
 * also autosaves the game on pause or quit, uploads saves to the cloud, and tears down the
 * persistent singletons when returning to the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// PlayerProperties.PlayerProp, Dealer.CardDealer, CardSoundFX.SoundFXPlayer,
/// MusicPlayer.musicPlayer and LevelManager.LM must already exist when this component starts. Start
/// and the methods it calls use them directly, and only Awake checks PP for null.
/// </summary>
public class DealerPicker : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so other objects can reach the scene's picker through this field only
    /// after this component has awoken. A later instance would replace the reference.
    /// </summary>
    public static DealerPicker CTDP;
	public GameObject LoadPanel;
	public GameObject DealButton1;
    public GameObject CardPos;
    public Toggle TutorialToggle;
    public Toggle DifficultyToggle;
    /// <summary>
    /// Filled by createCards and shuffled by Shuffle. Its first MAX_NUM_CARDS entries are laid out
    /// by DisplayCards. AI picks remove cards from it, so StackCards later moves only the cards
    /// still in the list.
    /// </summary>
    public List<GameObject> Deck;
    /// <summary>
    /// Number of full swap passes Shuffle makes over the deck. Start sets it to 2 before the deck
    /// is built.
    /// </summary>
    private int timesToShuffle;
	private PlayerProperties PP;
    /// <summary>
    /// Set true at the end of setPlayerOrder. After that, CloseInstructionBubble starts the game
    /// instead of laying the cards out again.
    /// </summary>
    public bool WinnerChoosen = false;
    public GameObject pickcardText;
    public GameObject CloudSave;
    /// <summary>
    /// Indexed by seat, so index 1 and 2 are the AI opponents' cards set by AI_PickedCard.
    /// </summary>
    public GameObject[] ChoosenCards = new GameObject[3];
    public int playerCard = -1;
    /// <summary>
    /// Holds each seat's picked card rank until setPlayerOrder reuses it to hold seat indices in
    /// deal order. For example, ranks [5, 11, 8] become [1, 2, 0].
    /// </summary>
    public int[] playersPickedCardID = new int[3];
    public int StartingDealer;
    public int SecondPlayer;
    public int ThirdPlayer;
    /// <summary>
    /// Only read here, in checkAllCardsPicked, where it is compared with
    /// PlayerProperties.PlayerProp.MAX_ALL_PLAYERS.
    /// </summary>
    public int allPicked;
    /// <summary>
    /// Bounds the shuffle and layout loops. Deck must therefore hold at least this many cards
    /// before Shuffle or DisplayCards runs, or the indexing throws.
    /// </summary>
    private int MAX_NUM_CARDS = 13;
    public static string PlayerOrder;
    [SerializeField] GameObject CommentBubble2;
    [SerializeField] GameObject CommentBubble3;
    [SerializeField] Text CommentBubbleText2;
    [SerializeField] Text CommentBubbleText3;
    public GameObject pickedCard1;
    public GameObject pickedCard2;
    public GameObject pickedCard3;
    public GameObject PlayerPanel1, PlayerPanel2, PlayerPanel3, PickerPanelImage;

    //MP panels
    public GameObject Player2Image, Player3Image, Player2, Player3;
    public GameObject Player2Chat, Player3Chat;

    /// <summary>
    /// Card with the highest rank seen so far in this pick. singlePlayerPicked seeds it with the
    /// local player's card, and CheckHighCard reads it, so it must be set before any AI pick.
    /// </summary>
    GameObject pickedHighCard;
    /// <summary>
    /// Marks that code, not the user, is about to change a toggle's isOn. The next ToggleTutorial
    /// or ToggleEasyMode call only clears this flag instead of acting. One flag serves both
    /// toggles.
    /// </summary>
    bool InitialToggles = false;

    /// <summary>
    /// Filled by loadDealerClips and indexed by PlayDealClip with a clip number.
    /// </summary>
    [SerializeField]
    AudioClip[] playerPos2Clips;

    [SerializeField]
    AudioClip[] playerPos3Clips;

    void Awake()
    {
        // The singleton is set first so that anything reached later in Awake or Start can already
        // use CTDP.
        CTDP = this;
        PP = PlayerProperties.PlayerProp;
        // Leaderboard opponents start hidden here and are revealed by the
        // Player2Choosen/Player3Choosen animation chain that initializeRoomOffline starts under
        // the same condition.
        if (PP != null && PP.isLeaderBoardGame && PP.GameInitiated)
        {
            HideOpponents();
        }
        // This reads GAMESPLAYED as it stood before Start, where checkForTourneyDealer recomputes
        // it from the win counts. The cloud save button is only shown when at least one game has
        // been played.
        if (Dealer.CardDealer.GAMESPLAYED > 0)
        {
            CloudSave.SetActive(true);
        }
        else
        {
            CloudSave.SetActive(false);
        }
    }
    // Use this for initialization
    void Start () {
        // Logs whether this client is the Photon master client; this has no effect on the scene's
        // flow.
        if(PhotonNetwork.isMasterClient)
        {
            Debug.Log("}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}I am Master ");
        }
        else
        {
            Debug.Log("Not master }}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}");
        }
		// Default seating is the identity order 0, 1, 2, which setPlayerOrder replaces once all
		// cards are picked.
		StartingDealer = 0;
        SecondPlayer = 1;
        ThirdPlayer = 2;
        // The deck starts empty and is filled by createCards inside initializeRoomOffline, so
        // Shuffle and DisplayCards must come after it.
        Deck = new List<GameObject>();
        timesToShuffle = 2;

        // Tutorial setup runs before the difficulty branches so that InitialToggles and the toggle
        // states it sets are in place first.
        SetUpTutorial();

        // Loaded custom and leaderboard games lock difficulty off. A normal load hides the toggle
        // below table level 2, and otherwise turns it on when the saved difficulty is easy.
        if (PP.LOAD_SAVED) {
			if(PP.loadType == LoadType.LOAD_CUSTOM)
			{
                //turn off the Difficulty Toggle for tournament and savedgame
                DifficultyToggle.interactable = false;
                InitialToggles = true;
                DifficultyToggle.isOn = false;
            }
			else if(PP.loadType == LoadType.LOAD_LEADERBOARD)
			{
                //turn off the Difficulty Toggle for tournament and savedgame
                DifficultyToggle.interactable = false;
                InitialToggles = true;
                DifficultyToggle.isOn = false;
            }
			else
			{ 
                Debug.Log("Loading Currtent Table level: " + PP.currentTableLevel);
                if (PP.currentTableLevel < 2)
                {
                    DifficultyToggle.gameObject.SetActive(false);
                }
                else if(PlayerProperties.GAME_DIFFICULTY == PlayerProperties.Difficulty.DIFFICULTY_EASY)
                {
                    InitialToggles = true;
                    DifficultyToggle.isOn = true;
                }
            }
        }
        else {
			//turn off the Difficulty Toggle for tournament mode
			if(!PP.isLeaderBoardGame && !PP.isCustomGame)
			{
                if (PP.currentTableLevel < 2)
                {
                    DifficultyToggle.gameObject.SetActive(false);
                }
                else if (PlayerProperties.GAME_DIFFICULTY == PlayerProperties.Difficulty.DIFFICULTY_EASY)
                {
                    InitialToggles = true;
                    DifficultyToggle.isOn = true;
                }
            }
			else
			{
				DifficultyToggle.interactable = false;
                InitialToggles = true;
                DifficultyToggle.isOn = false;
            }
		}

        // Builds, names and shuffles the deck and then starts the opening sequence. It runs before
        // checkForTourneyDealer because the coin display matches saved names against the Player2
        // and Player3 labels this call fills in.
        initializeRoomOffline();

        checkForTourneyDealer();

        // Load type is reset only after every branch above and placeTableCustomNames have read it.
        PP.ResetLoadType();

        // Whatever the branches above set, the difficulty toggle object ends this method hidden.
        // The isOn and interactable values they chose still stand.
        DifficultyToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses one of the four tutorial toggle helpers from the game type, the table level, whether
    /// that level is marked complete, and how many games have been played. Leaderboard and custom
    /// games always hide the toggle. Levels 0 and 1 drive TAKE_TUTORIAL and TUTORIAL_STAGE, while
    /// higher levels drive the story comments through PP.storyComments.
    /// </summary>
    void SetUpTutorial()
    {
        if(PP.isLeaderBoardGame || PP.isCustomGame)
        {
            TurnOffAndDisableTutorial();
            return;
        }

        //is level1 or level2
        if(PP.currentTableLevel <= 1)
        {
            //is level1
            if(PP.currentTableLevel == 0)
            {
                //player has not finished the tutorial yet
                if (PP.levelCompletes[0] == 0)
                {
                    //was just turned on so set it on 
                    if(PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_ONOWN)
                    {
                        TurnOnAndDisableTutorial(PlayerProperties.TUTORIAL_STAGE);
                    }
                    else if (Dealer.CardDealer.GAMESPLAYED == 0)
                    {
                        PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_DEAL;
                        TurnOnAndDisableTutorial(PlayerProperties.TUTORIAL_STAGE);
                    }
                    else
                    {
                        DisableTutorial();
                    }
                }//player has completed, allow to be turned off and on
                else
                {
                    if (Dealer.CardDealer.GAMESPLAYED == 0)
                    {
                        TurnOnAndEnableTutorial();
                    }
                    else
                    {
                        DisableTutorial();
                    }
                    
                }
            }
            else if (PP.currentTableLevel == 1) //is level2
            {
                //player has not finished the level2 tutorial yet
                if((int)PlayerProperties.TUTORIAL_STAGE < 9)
                {
                    PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL2;
                    if (PP.levelCompletes[1] == 0)
                    {
                        TurnOnAndDisableTutorial(PlayerProperties.TUTORIAL_STAGE);
                    }
                    else if (Dealer.CardDealer.GAMESPLAYED == 0)
                    {
                        TurnOffButEnableTutorial();
                    }
                    else
                    {
                        DisableTutorial();
                    }
                }
                else
                {
                    TurnOffAndDisableTutorial();
                }
            }
            else
            {
                TurnOffAndDisableTutorial();
            }
        }//is level3-8
        else
        {
            //player has not finished the tutorial yet
            if (PP.levelCompletes[PP.currentTableLevel] == 0)
            {
                //see if was set to off by the level select scene
                if(Dealer.CardDealer.CheckIfStoryCommentsComplete(-1))
                {
                    TurnOffAndDisableTutorial();
                }
                else
                {
                    TurnOnAndDisableTutorial(Tutorial.TutorialStage.NO_TUTORIAL);
                }
            }//player as completed tutorial
            else
            {
                //see if was set to off by the level select scene
                if (Dealer.CardDealer.CheckIfStoryCommentsComplete(-1))
                {
                    TurnOffAndDisableTutorial();
                }
                else
                {
                    TurnOffButEnableTutorial();
                }
            }
        }
    }

    /// <summary>
    /// Leaves the toggle usable but switched off. Above level 1 only story comments are cleared. At
    /// levels 0 and 1 the tutorial flag and stage are cleared instead.
    /// </summary>
    void TurnOffButEnableTutorial()
    {
        TutorialToggle.interactable = true;
        if (PP.currentTableLevel > 1)
        {
            PP.storyComments = false;
            PlayerProperties.TAKE_TUTORIAL = false;
        }
        else
        {
            PlayerProperties.TAKE_TUTORIAL = false;
            PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.NO_TUTORIAL;
        }
        // isOn is only changed when it differs, and InitialToggles is raised first so the
        // resulting ToggleTutorial call is skipped.
        if (TutorialToggle.isOn)
        {
            InitialToggles = true;
            TutorialToggle.isOn = false;
        }
    }

    /// <summary>
    /// Leaves the toggle usable and switched on, and turns the tutorial flag on. TUTORIAL_STAGE
    /// keeps whatever value it already had.
    /// </summary>
    void TurnOnAndEnableTutorial()
    {
        TutorialToggle.interactable = true;
        PlayerProperties.TAKE_TUTORIAL = true;
        if (!TutorialToggle.isOn)
        {
            InitialToggles = true;
            TutorialToggle.isOn = true;
        }
    }

    /// <summary>
    /// Locks the toggle and shows it off, but leaves TAKE_TUTORIAL and storyComments as they were.
    /// </summary>
    void DisableTutorial()
    {
        TutorialToggle.interactable = false;
        if(TutorialToggle.isOn)
        {
            InitialToggles = true;
            TutorialToggle.isOn = false;
        }
    }

    /// <summary>
    /// Locks and hides the toggle and clears the tutorial flag. Story comments are not touched
    /// here.
    /// </summary>
    void TurnOffAndDisableTutorial()
    {
        TutorialToggle.interactable = false;
        PlayerProperties.TAKE_TUTORIAL = false;
        if(TutorialToggle.isOn)
        {
            InitialToggles = true;
            TutorialToggle.isOn = false;
        }
        Debug.Log("TAKE_TUTORIAL is false:  " + PlayerProperties.TAKE_TUTORIAL);
        TutorialToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Locks the toggle in the on position. Above level 1 it enables story comments and keeps the
    /// tutorial flag off. At levels 0 and 1 it enables the tutorial at the given stage.
    /// </summary>
    void TurnOnAndDisableTutorial(Tutorial.TutorialStage stage)
    {
        if (PP.currentTableLevel > 1)
        {
            PP.storyComments = true;
            PlayerProperties.TAKE_TUTORIAL = false;
        }
        else
        {
            PlayerProperties.TAKE_TUTORIAL = true;
            PlayerProperties.TUTORIAL_STAGE = stage;
        }
        if (!TutorialToggle.isOn)
        {
            InitialToggles = true;
            TutorialToggle.isOn = true;
        }
    }

    /// <summary>
    /// Handler for the tutorial toggle. When InitialToggles is set, the call came from code
    /// changing isOn, so it only clears the flag. Otherwise it plays a click and copies the
    /// toggle's new state into story comments (levels above 1) or the tutorial flag (levels 0 and
    /// 1).
    /// </summary>
    public void ToggleTutorial()
    {
        if (!InitialToggles)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

            //story mode, set the storycomments or else set take tutorial
            if (PP.currentTableLevel > 1)
            {
                PlayerProperties.TAKE_TUTORIAL = false;
                PP.storyComments = TutorialToggle.isOn;
            }
            else
            {
                PlayerProperties.TAKE_TUTORIAL = TutorialToggle.isOn;

                PP.storyComments = false;

                // Turning the tutorial on picks the starting stage by level: level 1 gets the
                // level 2 stage, and level 0 starts at the deal stage.
                if(PlayerProperties.TAKE_TUTORIAL)
                {
                    if (PlayerProperties.PlayerProp.currentTableLevel == 1)
                    {
                        PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL2;
                    }
                    else if (PlayerProperties.PlayerProp.currentTableLevel == 0)
                    {
                        PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_DEAL;
                    }
                }
            }
        }
        else
        {
            InitialToggles = false;
        }
    }

    /// <summary>
    /// Handler for the difficulty toggle, with the same one-shot InitialToggles skip as
    /// ToggleTutorial. On selects easy; off selects normal.
    /// </summary>
    public void ToggleEasyMode()
    {
        if (!InitialToggles)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
            if (DifficultyToggle.isOn)
            {
                PlayerProperties.GAME_DIFFICULTY = PlayerProperties.Difficulty.DIFFICULTY_EASY;
                Debug.Log("*******************DifficultyToggle.isOn");
            }
            else
            {
                Debug.Log("DifficultyToggle.isOFF*******************");
                PlayerProperties.GAME_DIFFICULTY = PlayerProperties.Difficulty.DIFFICULTY_NORMAL;
            }
        }
        else
        {
            InitialToggles = false;
        }
    }

    /// <summary>
    /// Shows the same coin count on all three player panels.
    /// </summary>
    public void TestVictories(int count)
    {
        PlayerPanel1.transform.Find("Player1").GetComponent<WidgetDealerCoins>().showCoins(count);
        Player2.GetComponent<WidgetDealerCoins>().showCoins(count);
        Player3.GetComponent<WidgetDealerCoins>().showCoins(count);
    }
	
	/// <summary>
	/// Rebuilds Dealer.CardDealer.GAMESPLAYED as opponent one's wins plus opponent two's wins plus
	/// the local wins. For example, stored wins "2" and "1" with 3 local wins give 6. The win
	/// arrays are laid out as name, wins, name, wins, and each opponent label is matched by name to
	/// pick which count its coins show.
	/// </summary>
	void checkForTourneyDealer()
	{
		if(PP.isLeaderBoardGame)
		{
			// Leaderboard games take names and wins from PP.leaderBoardNameWins and the local
			// count from PP.leaderBoardVictoryTokens. Convert.ToInt32 throws if a stored win entry
			// is not numeric.
			Dealer.CardDealer.GAMESPLAYED = System.Convert.ToInt32(PP.leaderBoardNameWins[1]) +  System.Convert.ToInt32(PP.leaderBoardNameWins[3]) + PP.leaderBoardVictoryTokens;
			Debug.Log("PP.LeaderBoardGame**************************");
			if(PP.leaderBoardNameWins[0] == Player2.GetComponent<Text>().text)
				Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(PP.leaderBoardNameWins[1]));
			else if(PP.leaderBoardNameWins[2] == Player2.GetComponent<Text>().text)
				Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(PP.leaderBoardNameWins[3]));
			
			if(PP.leaderBoardNameWins[0] == Player3.GetComponent<Text>().text)
				Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(PP.leaderBoardNameWins[1]));
			else if(PP.leaderBoardNameWins[2] == Player3.GetComponent<Text>().text)
				Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(PP.leaderBoardNameWins[3]));
			
			PlayerPanel1.transform.Find("Player1").GetComponent<WidgetDealerCoins>().showCoins(PP.leaderBoardVictoryTokens);
		}
		else if(PP.loadType > 0) //saved game
		{
			Debug.Log("PP.savedTourney**************************");
			Dealer.CardDealer.GAMESPLAYED = System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]) +  System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]) + Dealer.CardDealer.GetPlayerWins;
			if(Dealer.CardDealer.playerNameWins[0] == Player2.GetComponent<Text>().text)
				Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]));
			else if(Dealer.CardDealer.playerNameWins[2] == Player2.GetComponent<Text>().text)
				Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]));
			if(Dealer.CardDealer.playerNameWins[0] == Player3.GetComponent<Text>().text)
                Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]));
			else if(Dealer.CardDealer.playerNameWins[2] == Player3.GetComponent<Text>().text)
                Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]));
		   
            PlayerPanel1.transform.Find("Player1").GetComponent<WidgetDealerCoins>().showCoins(Dealer.CardDealer.GetPlayerWins);
        }
        else 
		{
            Debug.Log("Getting tourney wins and such Dealer.CardDealer.GetPlayerWins: "+ Dealer.CardDealer.GetPlayerWins);
            Dealer.CardDealer.GAMESPLAYED = System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]) + System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]) + Dealer.CardDealer.GetPlayerWins;
            if (Dealer.CardDealer.playerNameWins[0] == Player2.GetComponent<Text>().text)
                Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]));
            else if (Dealer.CardDealer.playerNameWins[2] == Player2.GetComponent<Text>().text)
                Player2.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]));
            if (Dealer.CardDealer.playerNameWins[0] == Player3.GetComponent<Text>().text)
                Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[1]));
            else if (Dealer.CardDealer.playerNameWins[2] == Player3.GetComponent<Text>().text)
                Player3.GetComponent<WidgetDealerCoins>().showCoins(System.Convert.ToInt32(Dealer.CardDealer.playerNameWins[3]));
            PlayerPanel1.transform.Find("Player1").GetComponent<WidgetDealerCoins>().showCoins(Dealer.CardDealer.GetPlayerWins);
        }
    }

    /// <summary>
    /// Shows the loading panel, then asks the level manager to load the Cutthroat level.
    /// CloseInstructionBubble calls this once a dealer has been chosen.
    /// </summary>
    public void StartGameTutorial()
    {
        LoadPanel.SetActive(true);
        LevelManager.LM.ChoosePickerLoadLevel(LevelManager.CUTTHROAT);
    }

    public void StartGame()
    {
        LoadPanel.SetActive(true);
        LevelManager.LM.ChoosePickerLoadLevel(LevelManager.CUTTHROAT);
    }

    /// <summary>
    /// Starts the opening sequence. In the tutorial's pick-card stage it just opens the instruction
    /// bubble. When game or voice audio is muted it lays the cards out at once. Otherwise it lowers
    /// the music and plays player 2's greeting, and the coroutines then chain player 3's greeting
    /// and the card layout.
    /// </summary>
    void StartIntroductions()
    {
        if(PlayerProperties.TAKE_TUTORIAL && PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_PICKCARD)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
            CommentBubble3.SetActive(true);
            return;
        }
        else if(PlayerProperties.GAMEMUTED || PlayerProperties.VOICEMUTED)
        {
            DisplayCards();
            return;
        }

        // Music is lowered before the first clip; EndIntroductions raises it again after the last
        // one.
        VolumesDown();

        int player = 0;
        bool firstClip = false;
        Debug.Log("for player " + PP.PlayersName[1]);
        // Clips are loaded from Resources under a folder named after the opponent, and the clip's
        // name is logged right away. The clip must exist at that path.
        if (PP.PlayersName[1] == "Mico")
        {
            AudioClip player2Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[1] + "/Monkey_Greeting");
            Debug.Log("player2Greeting0" + player2Greeting0.name);
            player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player2Greeting0);
        }
        else if(PlayerProperties.PlayerProp.isCustomGame || PlayerProperties.PlayerProp.isLeaderBoardGame)
        {
            // A coin flip chooses variant 0 or 1 for player 2 and records it in firstClip so that
            // player 3 gets the other variant. Custom and leaderboard games use Greeting clips,
            // and story games use StartHand clips.
            if (UnityEngine.Random.value > .50)
            {
                firstClip = true;
                AudioClip player2Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[1] + "/Greeting0");
                Debug.Log("player2Greeting0" + player2Greeting0.name);
                player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player2Greeting0);
            }
            else
            {
                AudioClip player2Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[1] + "/Greeting1");
                Debug.Log("player2Greeting0" + player2Greeting0.name);
                player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player2Greeting0);
            }
        }
        else
        {
            if (UnityEngine.Random.value > .50)
            {
                firstClip = true;
                AudioClip player2Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[1] + "/StartHand0");
                Debug.Log("player2Greeting0" + player2Greeting0.name);
                player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player2Greeting0);
            }
            else
            {
                AudioClip player2Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[1] + "/StartHand1");
                Debug.Log("player2Greeting0" + player2Greeting0.name);
                player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player2Greeting0);
            }
        }
        Player2.GetComponent<PlayerName>().opponentIsTalking(true);
        Player2Chat.SetActive(true);

        // The value PlayGreeingClip returned identifies the playing clip for the polling
        // coroutine.
        StartCoroutine(IsSoundFXPlayerPlaying(player, firstClip));
    }

    /// <summary>
    /// Polls every 0.3 seconds until player 2's clip stops, then closes player 2's chat and starts
    /// player 3's greeting. If the sound player object has been destroyed meanwhile, the loop exits
    /// and nothing further is started, which ends the sequence without laying out cards.
    /// </summary>
    IEnumerator IsSoundFXPlayerPlaying(int player, bool firstClip)
    {
        while (CardSoundFX.SoundFXPlayer.IsSoundFXPlayerPlaying(player))
        {
            yield return new WaitForSeconds(.3f);
            if (CardSoundFX.SoundFXPlayer == null)
            {
                Debug.LogError("Avoided Crash CardSoundFX.SoundFXPlayer == null");
                break;
            }
        }

        if(CardSoundFX.SoundFXPlayer != null)
        {
            Player2.GetComponent<PlayerName>().opponentIsTalking(false);
            Player2Chat.SetActive(false);

            Debug.Log("for player " + PP.PlayersName[2]);
            if (PP.PlayersName[2] == "Mico")
            {
                AudioClip player3Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[2] + "/Monkey_Greeting");
                Debug.Log("player2Greeting0 " + player3Greeting0.name);
                player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player3Greeting0);
            }
            else if (PlayerProperties.PlayerProp.isCustomGame || PlayerProperties.PlayerProp.isLeaderBoardGame)
            {
                // Player 3 plays the opposite variant to player 2. For example, if player 2 played
                // Greeting0, firstClip is true and player 3 plays Greeting1.
                if (!firstClip)
                {
                    AudioClip player3Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[2] + "/Greeting0");
                    Debug.Log("player3Greeting0" + player3Greeting0.name);
                    player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player3Greeting0);
                }
                else
                {
                    AudioClip player3Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[2] + "/Greeting1");
                    Debug.Log("player3Greeting0" + player3Greeting0.name);
                    player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player3Greeting0);
                }
            }
            else
            {
                if (!firstClip)
                {
                    AudioClip player3Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[2] + "/StartHand0");
                    Debug.Log("player3Greeting0" + player3Greeting0.name);
                    player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player3Greeting0);
                }
                else
                {
                    AudioClip player3Greeting0 = Resources.Load<AudioClip>(PP.PlayersName[2] + "/StartHand1");
                    Debug.Log("player3Greeting0" + player3Greeting0.name);
                    player = CardSoundFX.SoundFXPlayer.PlayGreeingClip(player3Greeting0);
                }
            }
            Player3.GetComponent<PlayerName>().opponentIsTalking(true);
            Player3Chat.SetActive(true);
            StartCoroutine(EndIntroductions(player));
        }
    }

    /// <summary>
    /// Polls every 0.3 seconds until player 3's clip ends, then restores the music volume. It
    /// either opens the pick-card instruction bubble for the tutorial or stops player 3's talking
    /// state and lays the cards out.
    /// </summary>
    IEnumerator EndIntroductions(int player)
    {
        while (CardSoundFX.SoundFXPlayer.IsSoundFXPlayerPlaying(player))
        {
            yield return new WaitForSeconds(.3f);
            if (CardSoundFX.SoundFXPlayer == null)
            {
                break;
            }
        }
        if (CardSoundFX.SoundFXPlayer != null)
        {
            VolumesUp();

            Player3Chat.SetActive(false);
            if (PlayerProperties.TAKE_TUTORIAL && PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_PICKCARD)
            {
                CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
                CommentBubble3.SetActive(true);
            }
            else
            {
                Player3.GetComponent<PlayerName>().opponentIsTalking(false);
                DisplayCards();
            }
        }
    }

    /// <summary>
    /// Card picking is blocked while the instruction bubble on player 3 is visible.
    /// </summary>
    public bool ReadyToDrawCard()
    {
        if (CommentBubble3.activeSelf)
            return false;
        else
            return true;
    }
    
    /// <summary>
    /// Before a dealer is chosen, closing the bubble hides it and lays the cards out. After
    /// setPlayerOrder has set WinnerChoosen, closing it starts the game instead.
    /// </summary>
    public void CloseInstructionBubble()
    {
        if (!WinnerChoosen)
        {
            CommentBubble3.SetActive(false);
            Player3.GetComponent<PlayerName>().TurnOffTalking();
            DisplayCards();
        }
        else
        {
            StartGameTutorial();
        }
    }
    
    /// <summary>
    /// Puts the local player's own name in seat 0, then lets PlayerProperties fill the
    /// single-player table before the local name and avatar are shown on the first panel.
    /// </summary>
    void setupNames()
    {		
		string iName = PP.myName;
		PP.PlayersName[0] = iName;
		
		PP.setupTableSinglePlayer(true);
		PlayerPanel1.transform.Find("LocalPlayer/LocalPlayerName").GetComponent<PlayerName>().setPlayerName(iName, 1,true);
		PlayerPanel1.transform.Find("LocalPlayer/LocalPlayerName").GetComponent<PlayerName>().SetupPlayerAvatar(PlayerProperties.PlayerProp.myLogInInfo.avatarID, true);
	}
    
    /// <summary>
    /// Escape closes whichever comment bubble is open, checking player 2's bubble first. With no
    /// bubble open, Escape saves and quits to the start screen.
    /// </summary>
    void Update ()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
           if(CommentBubble2.activeSelf)
            {
                CloseInstructionBubble();
            }else if(CommentBubble3.activeSelf)
            {
                CloseInstructionBubble();
            } else {
                quitToStartScreen();
            }
        }
    }

    public void playerPicked()
	{
	}

	public void newPlayerJoined()
	{
	}
	public void deckShuffled()
	{
    }
    /// <summary>
    /// Builds the deck, fills in names by game type and shuffles. Once the game has been initiated,
    /// non-leaderboard single-player tutorial games play the greetings first and others lay the
    /// cards out directly. Leaderboard games run the opponent reveal animation, which ends in
    /// StartIntroductions.
    /// </summary>
    void initializeRoomOffline()
    {
        createCards();
        if (PP.isCustomGame || PP.isLeaderBoardGame)
        {
            placeTableCustomNames();
        }
        else
        {
            setupNames();
        }
        
        Shuffle();

        if (PlayerProperties.PlayerProp.GameInitiated)
        {
            if(!PP.isLeaderBoardGame)
            {
                if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL)
                {
                    StartIntroductions();
                }
                else
                {
                    DisplayCards();
                }
            }               
            else
            {
                LBChooseOpponents();
            }
        }
        else
        {
            DisplayCards();
        }
    }

    /// <summary>
    /// Hides both opponent portraits and makes their name labels transparent, so the labels keep
    /// their text for name matching while not showing.
    /// </summary>
    void HideOpponents()
    {
        Player2Image.SetActive(false);
        Player3Image.SetActive(false);
        Player2.GetComponent<Text>().color = Color.clear;
        Player3.GetComponent<Text>().color = Color.clear;
    }

    /// <summary>
    /// Moves both opponent panels to the centre, then starts the timed reveal chain.
    /// </summary>
    void LBChooseOpponents()
    {
        LBSetOpponentsInCenter();

        StartCoroutine(Player2Choosen());
    }

    void LBSetOpponentsInCenter()
    {
        PlayerPanel2.GetComponent<Animator>().SetTrigger("setInCenter");
        PlayerPanel3.GetComponent<Animator>().SetTrigger("setInCenter3");
    }

    /// <summary>
    /// Plays the flip sound, then after 2 seconds reveals player 2 and triggers its move animation
    /// before handing off to the player 3 step.
    /// </summary>
    IEnumerator Player2Choosen()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_OPPONENT_FLIP);

        yield return new WaitForSeconds(2);

        Player2Image.SetActive(true);
        Player2.GetComponent<Text>().color = Color.white;
        PlayerPanel2.GetComponent<Animator>().SetTrigger("player2Move");

        StartCoroutine(Player3Choosen());
    }

    /// <summary>
    /// One second after player 2, reveals player 3, hides the picker panel image and stops the flip
    /// sound. After one more second it starts the introductions.
    /// </summary>
    IEnumerator Player3Choosen()
    {
        yield return new WaitForSeconds(1);

        Player3Image.SetActive(true);
        PlayerPanel3.GetComponent<Animator>().SetTrigger("player3Move");
        Player3.GetComponent<Text>().color = Color.white;        
        PickerPanelImage.SetActive(false);

        CardSoundFX.SoundFXPlayer.StopOpponentFlip();

        yield return new WaitForSeconds(1);

        StartIntroductions();
    }

    /// <summary>
    /// Fills seat names for custom and leaderboard games. Saved leaderboard and custom loads copy
    /// opponent names from the name-and-wins arrays at indices 0 and 2 and then clear the load
    /// type. New games first move "You" into seat 0, then label Player2 and Player3 with the
    /// remaining names in order.
    /// </summary>
    public void placeTableCustomNames()
    {
		if(PP.loadType == LoadType.LOAD_LEADERBOARD)
		{
			//it is me.
			PP.PlayersName[0] = "You";
            
			Player2.GetComponent<PlayerName>().setPlayerName(PP.leaderBoardNameWins[0],-1,false);
			PP.PlayersName[1] = PP.leaderBoardNameWins[0];
            Player3.GetComponent<PlayerName>().setPlayerName(PP.leaderBoardNameWins[2], -1, false);
			PP.PlayersName[2] = PP.leaderBoardNameWins[2];
			
			// Clearing the load type here means checkForTourneyDealer, which runs later in Start,
			// no longer sees this game as loaded.
			PP.loadType = LoadType.NO_LOAD;
		}
		else if(PP.loadType == LoadType.LOAD_CUSTOM)
		{
			//the names are in the correct order
			PP.PlayersName[0] = "You";
            
			Player2.GetComponent<PlayerName>().setPlayerName(Dealer.CardDealer.playerNameWins[0],-1,false);
			PP.PlayersName[1] = Dealer.CardDealer.playerNameWins[0];
            Player3.GetComponent<PlayerName>().setPlayerName(Dealer.CardDealer.playerNameWins[2], -1, false);
			PP.PlayersName[2] = Dealer.CardDealer.playerNameWins[2];

			PP.loadType = LoadType.NO_LOAD;
		}
		else
		{
			//equalize the first player in the players list to be you
			if(PP.PlayersName[0] != "You")
			{
				for(int x = 0; x < Dealer.MAXPLAYERS; x++) 
				{
					if(PP.PlayersName[x] == "You")
					{
						//change the position of this player in the player array
						PP.PlayersName[x] = PP.PlayersName[0];
						PP.PlayersName[0] = "You";
						break;
					}
				}
			}
            
			// The first name that is not "You" goes on Player2 and every later one on Player3.
			bool firstAddPlayer = false;
            for (int x = 0; x < Dealer.MAXPLAYERS; x++) 
			{
				if(PP.PlayersName[x] != "You")
				{
					if(!firstAddPlayer)
					{
						Player2.GetComponent<PlayerName>().setPlayerName(PP.PlayersName[x], -1, false);
						firstAddPlayer = true;
					}
					else
					{
                        Player3.GetComponent<PlayerName>().setPlayerName(PP.PlayersName[x], -1, false);
                    }
				}
			}
		}
    }

    /// <summary>
    /// Swaps each of the first MAX_NUM_CARDS deck entries with an entry at a random index in that
    /// same range, repeated timesToShuffle times. Range's upper bound is exclusive, so indices run
    /// from 0 to 12.
    /// </summary>
    void Shuffle()
    {
        for (int i = 0; i < timesToShuffle; i++)
        {
            for (int x = 0; x < MAX_NUM_CARDS; x++)
            {
                int randomIndex = UnityEngine.Random.Range(0, MAX_NUM_CARDS);
                GameObject temp = Deck[x];
                Deck[x] = Deck[randomIndex];
                Deck[randomIndex] = temp;
            }
        }
    }

    /// <summary>
    /// Records the rank of the card at iValue for the given seat and checks it against the current
    /// high card. It then stores the card for that seat, removes it from the deck and animates it
    /// to that seat's pick position. Only seats 1 and 2 have a target position; for any other seat
    /// the card is recorded but stays in the deck.
    /// </summary>
    public void AI_PickedCard(int iPlayer, int iValue)
    {
        playersPickedCardID[iPlayer] = Deck[iValue].GetComponent<DealerPickerCard>().getRank();

        CheckHighCard(iPlayer, Deck[iValue]);

        ChoosenCards[iPlayer] = Deck[iValue];

        int iPlayer1 = 0;
        if (iPlayer == 1)
        {
            Debug.Log("Player: " + iPlayer1);
            // The pick slot is a UI element, so its screen position is converted to world space
            // and placed at z -1 for the card animation.
            Vector3 pos3 = (Camera.main.ScreenToWorldPoint(pickedCard2.transform.position));
            pos3 = new Vector3(pos3.x, pos3.y, -1);
            GameObject card = Deck[iValue];
            // The card is taken out of the deck before animating, so a later AI draw cannot pick
            // the same card.
            Deck.RemoveAt(iValue);
            Debug.Log("iValue: " + iValue);
            StartCoroutine(card.GetComponent<DealerPickerCard>().animateCard(pos3, true));
        }
        else if (iPlayer == 2)
        {
            Vector3 pos4 = (Camera.main.ScreenToWorldPoint(pickedCard3.transform.position));
            pos4 = new Vector3(pos4.x, pos4.y, -1);
            GameObject card = Deck[iValue];
            Deck.RemoveAt(iValue);
            StartCoroutine(card.GetComponent<DealerPickerCard>().animateCard(pos4, true));
            

            Debug.Log("Player: " + iPlayer1);
        }

        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PICK_CARD);
        Debug.Log("AI Player " + iPlayer + " Picked: " + getCardRankName(null, playersPickedCardID[iPlayer], 0));
    }

    /// <summary>
    /// Draws a uniformly random index in 0..Deck.Count-1, because Range's upper bound is exclusive.
    /// For that reason it must run after any earlier pick has already removed its card.
    /// </summary>
    public void AI_ChooseCard(int iPlayer)
    {
        int iVal = UnityEngine.Random.Range(0, Deck.Count);
        AI_PickedCard(iPlayer, iVal);

    }

    /// <summary>
    /// Waits half a second once if not every player is counted as picked, then works out the order
    /// either way.
    /// </summary>
    IEnumerator checkAllCardsPicked()
    {
        if (allPicked != PlayerProperties.PlayerProp.MAX_ALL_PLAYERS)
        {
            yield return new WaitForSeconds(.5f);
        }
        setPlayerOrder();
    }

    /// <summary>
    /// A card that beats the current high card's rank takes its place. The old leader is moved to
    /// sorting layer Card1 and the new one to Card3. Equal ranks keep the earlier card.
    /// </summary>
    void CheckHighCard( int playerID, GameObject pickedCard)
    {
        if(pickedCard == null)
        {
            Debug.LogError("pickedCard == null");
            return;
        }

        if (pickedCard.GetComponent<DealerPickerCard>().getRank() > pickedHighCard.GetComponent<DealerPickerCard>().getRank())
        {
            pickedHighCard.GetComponent<DealerPickerCard>().SetSortingLayer("Card1");
            pickedCard.GetComponent<DealerPickerCard>().SetSortingLayer("Card3");
            pickedHighCard = pickedCard;
        }
    }

    /// <summary>
    /// Works out the seating from the picked ranks. The highest rank deals and goes to name slot 0,
    /// the next highest goes to slot 1 and the lowest to slot 2. The method then records the local
    /// player's seat, picks the position where the deck stacks, shows a dealer speech bubble in
    /// single player, and highlights the winning card.
    /// </summary>
    public void setPlayerOrder()
    {
        int thisCard;
        int currentCard = -1;

        // The names are copied first because the loops below overwrite PP.PlayersName in place
        // while still reading the original order.
        string[] oldNames = new string[3];
        oldNames[0] = PP.PlayersName[0];
        oldNames[1] = PP.PlayersName[1];
        oldNames[2] = PP.PlayersName[2];

        // Only a strictly greater rank replaces the dealer, so on a tie the lower seat index
        // deals. For example, ranks [5, 11, 8] make seat 1 the dealer.
        for (int x = 0; x < playersPickedCardID.Length; x++)
        {
            thisCard = playersPickedCardID[x];
            if (thisCard > currentCard)
            {
                currentCard = thisCard;
                StartingDealer = x;
                PP.PlayersName[0] = oldNames[x];
            }
        }
        currentCard = -1;
        int lowCard = -1;
        // Ranks the two seats that are not dealing. Continuing [5, 11, 8]: seat 0 is taken first
        // as second player, then seat 2's 8 beats 5, so seat 2 becomes second and the earlier seat
        // 0 is pushed to third.
        for (int x = 0; x < playersPickedCardID.Length; x++)
        {
            if (x != StartingDealer)
            {
                thisCard = playersPickedCardID[x];
                if (thisCard > currentCard)
                {
                    currentCard = thisCard;
                    SecondPlayer = x;
                    PP.PlayersName[1] = oldNames[x];
                    if (lowCard != -1)
                    {
                        ThirdPlayer = lowCard;
                        PP.PlayersName[2] = oldNames[lowCard];
                    }
                    lowCard = x;
                }
                else
                {
                    ThirdPlayer = x;
                    PP.PlayersName[2] = oldNames[x];
                }
            }
        }

        // From here on, the array holds seat indices in deal order rather than ranks. The [5, 11,
        // 8] example becomes [1, 2, 0].
        playersPickedCardID[0] = StartingDealer;
        playersPickedCardID[1] = SecondPlayer;
        playersPickedCardID[2] = ThirdPlayer;
        
        PlayerProperties.PlayerProp.setPlayerOrder(playersPickedCardID);
        
        Vector3 player1pos = new Vector3(0, 0, 0);

        Debug.Log("PP.PlayersName[0]: " + PP.PlayersName[0]);
        Debug.Log("PP.PlayersName[1]: " + PP.PlayersName[1]);
        Debug.Log("PP.PlayersName[2]: " + PP.PlayersName[2]);
        // The deck stacks at the local pick slot when the local player deals; otherwise
        // DEALER_LOCALPLAYERID records which order slot holds the local player.
        if (PP.PlayersName[0] == PP.myName || PP.PlayersName[0] == "You")
        {
            player1pos = (Camera.main.ScreenToWorldPoint(pickedCard1.transform.position));
            Dealer.CardDealer.DEALER_LOCALPLAYERID = 0;
        }else if(PP.PlayersName[1] == PP.myName || PP.PlayersName[1] == "You")
        {
            Dealer.CardDealer.DEALER_LOCALPLAYERID = 1;
        }
        else
        {
            Dealer.CardDealer.DEALER_LOCALPLAYERID = 2;
        }

        // When the dealer is not the local name, the stack position is moved to whichever opponent
        // label shows the dealer's name.
        if (PP.PlayersName[0] != PP.myName)
        {
            if (Player2.GetComponent<Text>().text == PP.PlayersName[0])
            {
                player1pos = (Camera.main.ScreenToWorldPoint(pickedCard2.transform.position));
            }
            else if (Player3.GetComponent<Text>().text == PP.PlayersName[0])
            {
                player1pos = (Camera.main.ScreenToWorldPoint(pickedCard3.transform.position));
            }
        }

        if (PlayerProperties.SINGLE_PLAYER)
        {
            string textName = string.Empty;
            // When the dealer passes the test on this line, a random opponent speaks and the
            // bubble stays open until it is closed. When an opponent deals, that opponent speaks
            // and the bubble closes after 4 seconds.
            if (PP.PlayersName[0] == "You" || IsCoStarName(PP.PlayersName[0]))
            {
                if (getRandomTrueFalse())
                {
                    textName = SetWinningPlayerText(Player3.GetComponent<PlayerName>().GetPlayerName(), 3);
                    // Lines under 50 characters fit the bubble to its preferred width; longer
                    // lines leave the width unconstrained.
                    if (textName.Length < 50)
                    {
                        CommentBubble3.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    }
                    else
                    {
                        CommentBubble3.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                    CommentBubbleText3.text = textName;
                    CommentBubble3.SetActive(true);
                    Player3.GetComponent<PlayerName>().TurnOnTalking();
                }
                else
                {
                    textName = SetWinningPlayerText(Player2.GetComponent<PlayerName>().GetPlayerName(), 2);
                    if (textName.Length < 50)
                    {
                        CommentBubble2.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    }
                    else
                    {
                        CommentBubble2.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                    CommentBubbleText2.text = textName;
                    CommentBubble2.SetActive(true);
                    Player2.GetComponent<PlayerName>().TurnOnTalking();
                }
            }
            else
            {
                if (PP.PlayersName[0] == Player3.GetComponent<PlayerName>().GetPlayerName())
                {
                    textName = SetWinningPlayerText(Player3.GetComponent<PlayerName>().GetPlayerName(), 3);
                    if (textName.Length < 50)
                    {
                        CommentBubble3.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    }
                    else
                    {
                        CommentBubble3.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                    CommentBubbleText3.text = textName;
                    CommentBubble3.SetActive(true);
                    Player3.GetComponent<PlayerName>().TurnOnTalking();
                    Invoke("CloseTalkers", 4);
                }
                else
                {
                    textName = SetWinningPlayerText(Player2.GetComponent<PlayerName>().GetPlayerName(), 2);
                    if (textName.Length < 50)
                    {
                        CommentBubble2.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                    }
                    else
                    {
                        CommentBubble2.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                    CommentBubbleText2.text = textName;
                    CommentBubble2.SetActive(true);
                    Player2.GetComponent<PlayerName>().TurnOnTalking();
                    Invoke("CloseTalkers", 4);
                }
            }
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);
        }

        pickedHighCard.GetComponent<Animator>().SetTrigger("HighCard");

        WinnerChoosen = true;

        // The stack position's z is set to 0 before every remaining deck card is moved there, and
        // the Deal button is then shown.
        player1pos = new Vector3(player1pos.x, player1pos.y, 0);
        StackCards(player1pos);
        DealButton1.SetActive(true);
        Debug.Log("Best Player is: " + StartingDealer);
        Debug.Log("Second Player is: " + SecondPlayer);
        Debug.Log("Third Player is: " + ThirdPlayer);
    }

    /// <summary>
    /// Moves only the cards still in Deck, so cards removed by AI picks keep their pick positions.
    /// </summary>
    void StackCards(Vector3 stackPos)
    {
        for (int x = 0; x < Deck.Count; x++)
        {
            Deck[x].GetComponent<DealerPickerCard>().StackCardPos(stackPos);
        }
    }

    public void CloseTalkers()
    {
        CommentBubble2.SetActive(false);
        CommentBubble3.SetActive(false);
    }

    /// <summary>
    /// About even odds: true when Random.value is 0.5 or more.
    /// </summary>
    bool getRandomTrueFalse()
    {
        if (UnityEngine.Random.value >= .5)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns the line a named opponent says when the dealer is chosen. There are three cases: the
    /// local player dealing, the speaker being the dealer, and someone else dealing. In the last
    /// case a fixed partner pair can get a line that addresses the dealer by name. Unknown names
    /// log an error and fall back to a generic line.
    /// </summary>
    public string SetWinningPlayerText(string textName, int pos)
    {
        string setText = string.Empty;
        if (PP.PlayersName[0] == PP.myName)
        {
            if (textName == "Grandfather")
            {
                setText = "It's your shake, my child.";
            }
            else if (textName == "Mico")
            {
                setText = "Ohh, ohh, ahh, ahh!";
            }
            else if (textName == "Ragnus")
            {
                setText = "Ah, deal'em.";
            }
            else if (textName == "Gunder")
            {
                setText = "You like cow?";
            }
            else if (textName == "Akil")
            {
                setText = "Let us see what fate falls from your hands.";
            }
            else if (textName == "Humayra")
            {
                setText = "Let the cards fly as the sands!";
            }
            else if (textName == "Bat-Erdene")
            {
                setText = "Bring me no shame!";
            }
            else if (textName == "Ganbataar")
            {
                setText = "Deal me my cards...Now!";
            }
            else if (textName == "Icnoyotl")
            {
                setText = "Lay the cards, Master!";
            }
            else if (textName == "Zolin")
            {
                setText = "Deliver the sun, your deal.";
            }
            else if (textName == "Soke Rin")
            {
                setText = "Get on with it!";
            }
            else if (textName == "Ami")
            {
                setText = "It is your honor to deal.";
            }
            else if (textName == "Constantos")
            {
                setText = "Deal the cards while you can!";
            }
            else if (textName == "Mortimer")
            {
                setText = "You’ve prepared for this, my child.";
            }
            else
            {
                Debug.LogError("Didn't find Voice actor");
                setText = "You're the dealer!";
            }
        }
        else if (PP.PlayersName[0] == textName)
        {
            if (textName == "Grandfather")
            {
                setText = "Ahh, I'm the dealer!";
            }
            else if (textName == "Mico")
            {
                setText = "Ooh, ahh, ahh!";
            }
            else if (textName == "Ragnus")
            {
                setText = "This is how a Viking deals!";
            }
            else if (textName == "Gunder")
            {
                setText = "I like cows!";
            }
            else if (textName == "Akil")
            {
                setText = "Ah, ha! May the cards enrich us all!";
            }
            else if (textName == "Humayra")
            {
                setText = "These hands were made for dealing!";
            }
            else if (textName == "Bat-Erdene")
            {
                setText = "I’ll see how the cards fall!";
            }
            else if (textName == "Ganbataar")
            {
                setText = "Ugh, I hate dealing!";
            }
            else if (textName == "Icnoyotl")
            {
                setText = "I shall prepare this round!";
            }
            else if (textName == "Zolin")
            {
                setText = "I shall lay the cards swiftly and efficiently!";
            }
            else if (textName == "Ami")
            {
                setText = "Now, I control my fate!";
            }
            else if (textName == "Soke Rin")
            {
                setText = "It shall be my honor to deal!";
            }
            else if (textName == "Constantos")
            {
                setText = "My turn at this charade!";
            }
            else if (textName == "Mortimer")
            {
                setText = "Now, let me show you a real deal.";
            }
            else
            {
                Debug.LogError("Didn't find Voice actor");
                setText = "Who's shake?";
            }
        }
        else
        {
            // IsCostar is set for partner pairs here, but the method returns only the text.
            bool IsCostar = false;
            if (textName == "Grandfather")
            {
                if (PP.PlayersName[0] == "Mico")
                {
                    setText = "Mico, can you handle this?";
                    IsCostar = true;
                }
                else
                {
                    setText = "Ooo, ahh, oh!";
                }
            }
            else if (textName == "Gunder")
            {
                if (PP.PlayersName[0] == "Ragnus")
                {
                    setText = "Ragnus like cows!";
                    IsCostar = true;
                }
                else
                {
                    setText = "You like cow?";
                }
            }
            else if (textName == "Ragnus")
            {
                if (PP.PlayersName[0] == "Gunder")
                {
                    setText = "Deal me a winner, Gunder!";
                    IsCostar = true;
                }
                else
                {
                    setText = "Ah, deal'em.";
                }
            }
            else if (textName == "Akil")
            {
                if (PP.PlayersName[0] == "Humayra")
                {
                    setText = "Let the cards rest like the sands, Mistress.";
                    IsCostar = true;
                }
                else
                {
                    setText = "Let us see what fate falls from your hands.";
                }
            }
            else if (textName == "Humayra")
            {
                if (PP.PlayersName[0] == "Akil")
                {
                    setText = "Be good to me, Akil.";
                    IsCostar = true;
                }
                else
                {
                    setText = "Let the cards fly as the sands!";
                }
            }
            else if (textName == "Bat-Erdene")
            {
                if (PP.PlayersName[0] == "Ganbataar")
                {
                    setText = "Fix the path, Ganbataar.";
                    IsCostar = true;
                }
                else
                {
                    setText = "Bring me no shame!";
                }
            }
            else if (textName == "Ganbataar")
            {
                if (PP.PlayersName[0] == "Bat-Erdene")
                {
                    setText = "Hand me my deck, brother.";
                    IsCostar = true;
                }
                else
                {
                    setText = "Give me my cards!";
                }
            }
            else if (textName == "Icnoyotl")
            {
                if (PP.PlayersName[0] == "Zolin")
                {
                    setText = "Let the cards shine, Zolin!";
                    IsCostar = true;
                }
                else
                {
                    setText = "Lay the cards!";
                }
            }
            else if (textName == "Zolin")
            {
                if (PP.PlayersName[0] == "Icnoyotl")
                {
                    setText = "Show us the sunrise, Your Highness!";
                    IsCostar = true;
                }
                else
                {
                    setText = "Deliver the sun, your deal.";
                }
            }
            else if (textName == "Ami")
            {
                if (PP.PlayersName[0] == "Soke Rin")
                {
                    setText = "Deal them now, Ami!";
                    IsCostar = true;
                }
                else
                {
                    setText = "Get on with it!";
                }
            }
            else if (textName == "Soke Rin")
            {
                if (PP.PlayersName[0] == "Ami")
                {
                    setText = "Deal with honor, Soke!";
                    IsCostar = true;
                }
                else
                {
                    setText = "It is your honor to deal.";
                }
            }
            else if (textName == "Constantos")
            {
                if (PP.PlayersName[0] == "Mortimer")
                {
                    setText = "Get on with it, Mortimer!";
                    IsCostar = true;
                }
                else
                {
                    setText = "Deal the cards while you can!";
                }
            }
            else if (textName == "Mortimer")
            {
                if (PP.PlayersName[0] == "Constantos")
                {
                    setText = "Come on then, deal them!";
                    IsCostar = true;
                }
                else
                {
                    setText = "You’ve prepared for this, my child.";
                }
            }
            else
            {
                Debug.LogError("Didn't find Voice actor");
                setText = "Who's shake?";
            }
        }
        return setText;
    }

    /// <summary>
    /// True when textName is the fixed partner of whoever is in name slot 0 (the dealer). The pairs
    /// are Grandfather/Mico, Gunder/Ragnus, Humayra/Akil, Bat-Erdene/Ganbataar, Zolin/Icnoyotl and
    /// Soke Rin/Ami. For any other name it returns false.
    /// </summary>
    public bool IsCoStarName(string textName)
    {
        bool IsCostar = false;
        if (textName == "Grandfather")
        {
            if (PP.PlayersName[0] == "Mico")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Mico")
        {
            if (PP.PlayersName[0] == "Grandfather")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Gunder")
        {
            if (PP.PlayersName[0] == "Ragnus")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Ragnus")
        {
            if (PP.PlayersName[0] == "Gunder")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Humayra")
        {
            if (PP.PlayersName[0] == "Akil")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Akil")
        {
            if (PP.PlayersName[0] == "Humayra")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Bat-Erdene")
        {
            if (PP.PlayersName[0] == "Ganbataar")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Ganbataar")
        {
            if (PP.PlayersName[0] == "Bat-Erdene")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Zolin")
        {
            if (PP.PlayersName[0] == "Icnoyotl")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Icnoyotl")
        {
            if (PP.PlayersName[0] == "Zolin")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Soke Rin")
        {
            if (PP.PlayersName[0] == "Ami")
            {
                IsCostar = true;
            }
        }
        else if (textName == "Ami")
        {
            if (PP.PlayersName[0] == "Soke Rin")
            {
                IsCostar = true;
            }
        }
        return IsCostar;
    }

    /// <summary>
    /// Lays the cards out in a row centred on CardPos. The card spacing depends on the screen
    /// aspect ratio. Each card gets an idle position, a highlight position one unit lower and a
    /// falling z, and is then made visible.
    /// </summary>
    void DisplayCards()
    {
        pickcardText.SetActive(true);
        Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(CardPos.transform.position.x, CardPos.transform.position.y));

        float startX = newPos.x;

        float deviceAspect = (float) Screen.width / (float) Screen.height;

        float xSpread = 1.5f;
        // Spacing: below 1.4 (for example 4:3, 1.33) uses 1.23. Below 1.6 (for example 3:2) uses
        // 1.3. Wider screens such as 16:9 (1.78) use 1.5.
        if (deviceAspect < 1.4f)
        {
            xSpread = 1.23f;
        }
        else if(deviceAspect < 1.6)
        {
            xSpread = 1.3f;
        }
        // These two steps centre the row. With a spacing of 1.5, the first card sits 9 units left
        // of centre, because 13 × 1.5 / 2 = 9.75 and adding half a spacing (0.75) gives 9. The
        // last card then sits 9 units right of centre.
        startX -= ((float)MAX_NUM_CARDS * xSpread) / 2.0f;
        startX += xSpread / 2.0f;

        float startY = newPos.y;
        float startZ = -1;
        for (int x = 0; x < MAX_NUM_CARDS; x++)
        {
            GameObject card = Deck[x];
            Vector3 lastpos = new Vector3(startX, startY, startZ);

            card.GetComponent<DealerPickerCard>().Idle = lastpos;
            card.GetComponent<DealerPickerCard>().HighlightedLerp = new Vector3(lastpos.x, lastpos.y - 1, lastpos.z);
            card.GetComponent<Renderer>().enabled = true;
            card.GetComponent<DealerPickerCard>().placeCard = true;
            startX += xSpread;
            // Each later card's z is one lower, from -1 down to -13, giving the row a fixed depth
            // order.
            startZ -= 1;
        }

        Debug.Log("Displaying Cards: " + Time.time);
        
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PICK_DEAL);
    }

    /// <summary>
    /// Copies the tagged Card objects into a list and back into the same array, so the order
    /// returned is the order FindGameObjectsWithTag gave.
    /// </summary>
    public GameObject[] GetSortedCards()
    {
        GameObject[] cards;
        cards = GameObject.FindGameObjectsWithTag("Card");

        List<GameObject> myCards = new List<GameObject>();

        for (int i = 0; i < cards.Length; i++)
            myCards.Add(cards[i]);

        for (int i = 0; i < cards.Length; i++)
            cards[i] = myCards[i];

        return cards;
    }

    /// <summary>
    /// Applies the chosen deck art, then walks the tagged cards from index NUM_CARDS_IN_SUIT-1 down
    /// to 0. Each card is given an increasing first argument starting at 0 together with its own
    /// index, renamed to its rank name and appended to Deck. The first card added is therefore the
    /// one with the highest index.
    /// </summary>
    void createCards()
    {
        int iCards = 0;
        GameObject[] objSetCards = GetSortedCards();

        SetUpDeckOfCards();

        for (int i = Dealer.NUM_CARDS_IN_SUIT-1; i >= 0; i--)
        {
            objSetCards[i].GetComponent<DealerPickerCard>().SetUpInitialCard(iCards, i);
            objSetCards[i].name = objSetCards[i].GetComponent<DealerPickerCard>().getCardRankName();
            Deck.Add(objSetCards[i]);
            iCards++;
        }
        if (iCards > MAX_NUM_CARDS)
        {
            Debug.LogError("Number cards exceeds limit");
        }
    }

    /// <summary>
    /// Copies the card front, back and suit border art from a deck prefab under Resources/CardDecks
    /// onto the CardObjects scene object's CardModel. Story mode uses the chosen deck ID unless it
    /// is empty or "Default", and otherwise uses the story's deck unless that is empty or "none".
    /// Other modes use the chosen ID unless it is "Default". Any exception is logged, leaving the
    /// existing art in place.
    /// </summary>
    public void SetUpDeckOfCards()
    {
        if (PlayerProperties.PlayerProp.IsStoryMode())
        {
            try
            {
                GameObject SelectColors = GameObject.Find("CardObjects").gameObject;
                GameObject DeckOfCards = SelectColors;
                if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.DeckOfCardsID) && PlayerProperties.PlayerProp.DeckOfCardsID != "Default")
                {
                    DeckOfCards = Resources.Load<GameObject>("CardDecks/" + PlayerProperties.PlayerProp.DeckOfCardsID);

                    CardModel thisCardModel = SelectColors.GetComponent<CardModel>();
                    CardModel newCardModel = DeckOfCards.GetComponent<CardModel>();

                    SelectColors.GetComponent<CardModel>().cardFront = newCardModel.cardFront;
                    SelectColors.GetComponent<CardModel>().cardBack = newCardModel.cardBack;

                    // Borders are copied by the scene model's array length, so the prefab's
                    // SuitBorder array must be at least as long.
                    for (int x = 0; x < thisCardModel.SuitBorder.Length; x++)
                    {
                        thisCardModel.SuitBorder[x] = newCardModel.SuitBorder[x];
                    }
                }
                else
                {
                    string theDeck = PlayerProperties.PlayerProp.GetStoryCardDeck();
                    if (!string.IsNullOrEmpty(theDeck) && theDeck != "none")
                    {
                        DeckOfCards = Resources.Load<GameObject>("CardDecks/" + theDeck);

                        CardModel thisCardModel = SelectColors.GetComponent<CardModel>();
                        CardModel newCardModel = DeckOfCards.GetComponent<CardModel>();

                        SelectColors.GetComponent<CardModel>().cardFront = newCardModel.cardFront;
                        SelectColors.GetComponent<CardModel>().cardBack = newCardModel.cardBack;

                        for (int x = 0; x < thisCardModel.SuitBorder.Length; x++)
                        {
                            thisCardModel.SuitBorder[x] = newCardModel.SuitBorder[x];
                        }
                    }
                }
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }

        }else if(PlayerProperties.PlayerProp.DeckOfCardsID != "Default")
        {
            try
            {
                if (PlayerProperties.PlayerProp.DeckOfCardsID != "Default")
                {
                    GameObject SelectColors = GameObject.Find("CardObjects").gameObject;
                    GameObject DeckOfCards = SelectColors;

                    DeckOfCards = Resources.Load<GameObject>("CardDecks/" + PlayerProperties.PlayerProp.DeckOfCardsID);

                    CardModel thisCardModel = SelectColors.GetComponent<CardModel>();
                    CardModel newCardModel = DeckOfCards.GetComponent<CardModel>();

                    SelectColors.GetComponent<CardModel>().cardFront = newCardModel.cardFront;
                    SelectColors.GetComponent<CardModel>().cardBack = newCardModel.cardBack;

                    for (int x = 0; x < thisCardModel.SuitBorder.Length; x++)
                    {
                        thisCardModel.SuitBorder[x] = newCardModel.SuitBorder[x];
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    /// <summary>
    /// Called with the card the local player picked. That card seeds the high card before each AI
    /// seat, numbered from 1, draws a random card, and then the order check starts.
    /// </summary>
    public void singlePlayerPicked(int rank, GameObject pickedCard)
    {
        pickedHighCard = pickedCard;
        for (int i = 0; i < PlayerProperties.PlayerProp.NUM_AI_PLAYERS; i++)
        {
            AI_ChooseCard(i + 1);
        }

        StartCoroutine(checkAllCardsPicked());
    }

    //-1 values for PlayerCard card so can pass card into function
    public string getCardRankName(PlayerCard card, int iRank, int iSuit)
    {
        // A rank of -1 means the rank and suit are read from the given card; otherwise the card
        // argument is not used and may be null.
        if (iRank == -1)
        {
            iRank = card.getRank();
            iSuit = card.getSuit();
        }
        string cardName = string.Empty;
        // Ranks 0 to 12 map to 2 through Ace, and suits 0 to 3 to Spades, Hearts, Clubs and
        // Diamonds. For example, rank 9 with suit 1 gives "Jack_Hearts". An unknown rank logs an
        // error and leaves only the suit, such as "Spades".
        switch (iRank)
        {
            case 0:
                cardName = "2_";
                break;
            case 1:
                cardName = "3_";
                break;
            case 2:
                cardName = "4_";
                break;
            case 3:
                cardName = "5_";
                break;
            case 4:
                cardName = "6_";
                break;
            case 5:
                cardName = "7_";
                break;
            case 6:
                cardName = "8_";
                break;
            case 7:
                cardName = "9_";
                break;
            case 8:
                cardName = "10_";
                break;
            case 9:
                cardName = "Jack_";
                break;
            case 10:
                cardName = "Queen_";
                break;
            case 11:
                cardName = "King_";
                break;
            case 12:
                cardName = "Ace_";
                break;
            default:
                Debug.LogError("No Rank found");
                break;
        }
        switch (iSuit)
        {
            case 0:
                cardName += "Spades";
                break;
            case 1:
                cardName += "Hearts";
                break;
            case 2:
                cardName += "Clubs";
                break;
            case 3:
                cardName += "Diamonds";
                break;
            default:
                Debug.LogError("No Suit found");
                break;
        }
        return cardName;
    }

    /// <summary>
    /// Turns off auto-loading, autosaves together with the player stats, and then tears the scene
    /// down. The save must come first because DestroyObsoleteObjects destroys PlayerProperties,
    /// which the save reads.
    /// </summary>
    public void quitToStartScreen()
    {
        LoadPanel.SetActive(true);

		PP.MyAutoLoadGame = PlayerProperties.AutoLoadGame.NO_SAVE;

		SaveGameForDealer(true, false, string.Empty, true);
        DestroyObsoleteObjects();
    }

	/// <summary>
	/// Flags the return to the main menu, disconnects Photon and leaves offline mode, and destroys
	/// the network manager, music player, sound player and player properties objects. It then loads
	/// the start screen.
	/// </summary>
	public void DestroyObsoleteObjects()
	{
		PlayFabControls.PFC.ReturnToMain = true;
		
		PhotonNetwork.Disconnect();
		PhotonNetwork.offlineMode = false;
		Destroy(PhotonNetworkManager.PNM.gameObject);
		
		Destroy(MusicPlayer.musicPlayer.gameObject);
		Destroy(CardSoundFX.SoundFXPlayer.gameObject);
		Destroy(PlayerProperties.PlayerProp.gameObject);
		LoadPanel.SetActive(true);
		
		LevelManager.LM.LoadLevel(LevelManager.STARTSCREEN);
        Debug.Log("DestroyObject (CardSoundFX.SoundFXPlayer.gameObject); ");
	}

    void OnApplicatonPaused(bool pauseStatus)
    {
        if(pauseStatus)
        {
			if(File.Exists(Application.persistentDataPath + "/game.dat") || File.Exists(Application.persistentDataPath + "/stateinfo.dat"))
			{
				Debug.Log("Game is paued attempting to save");
				SaveGameForDealer(true, false, string.Empty, true);
			}
        }
    }

    /// <summary>
    /// Unity calls this with true when the app is paused. The game is autosaved only if an autosave
    /// file already exists: stateinfo.dat for leaderboard games and game.dat otherwise.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
			if(PlayerProperties.PlayerProp.isLeaderBoardGame)
			{
				if(File.Exists(Application.persistentDataPath + "/stateinfo.dat"))
				{					
					SaveGameForDealer(true, false, string.Empty, true);					
                    PP.SavePlayerInfo();
                }
			}
			else
			{
				if(File.Exists(Application.persistentDataPath + "/game.dat") )
				{					
					SaveGameForDealer(true, false, string.Empty, true);
					PP.SavePlayerInfo();
				}
			}
        }
    }

    /// <summary>
    /// Writes the current game state as a BinaryFormatter file. Nothing is written before the first
    /// game has been played. Autosaves go to a fixed file by game type. Named saves go under
    /// Multiplayer with the name unchanged, or to the data folder with ".dat" added, and an empty
    /// name logs an error and writes nothing. When savePlayerStats is true, the player info is
    /// saved afterwards.
    /// </summary>
    public void SaveGameForDealer(bool AutoSave, bool isMulti, string saveName, bool savePlayerStats = false, SaveGameType saveType = SaveGameType.SAVEGAME_TODEALER)
    {
        //isMulti changes file name
        //quit to main menu for multiplayer, saves to dealer to get user back into the game easily

        if (Dealer.CardDealer.GAMESPLAYED == 0)
        {
            return;
        }

        string tempSaveName = saveName;

        if (isMulti && !Directory.Exists(Application.persistentDataPath + "/Multiplayer"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Multiplayer");
        }

        //create getting ready to save object
        BinaryFormatter bf = new BinaryFormatter();
        FileStream saveFile;

        //determine if autosave or saving game
        if (AutoSave)
        {
            if(PlayerProperties.PlayerProp.isLeaderBoardGame)
            {
                saveName = "/stateinfo.dat";
            }
            else
            {
                if (isMulti)
                {
                    //set file for multi player                
                    saveName = "/Multiplayer/MultiPlayer_AutoSave.dat";
                    // A multiplayer autosave with no save type is recorded as a multiplayer
                    // autosave; every other call keeps the type it was given.
                    if (saveType == SaveGameType.SAVEGAME_NOTYPE)
                        saveType = SaveGameType.SAVEGAME_MULTI_AUTOSAVE;
                }
                else
                {
                    saveName = "/game.dat";
                }
            }

            saveFile = File.Create(Application.persistentDataPath + saveName);
            Debug.Log("Autosaved at: " + Application.persistentDataPath + saveName);
        }
        else
        {
            if (saveName != string.Empty)
            {
                if (isMulti)
                {
                    saveName = Application.persistentDataPath + "/Multiplayer/" + saveName;
                }
                else
                {
                    saveName = Application.persistentDataPath + "/" + saveName + ".dat";
                }

                saveFile = File.Create(saveName);

            }
            else
            {
                Debug.LogError("saveName == Nothing");
                return;
            }
        }

        //create the object that we will store and fill it with saved data
        saveGameData storeData = new saveGameData();

        storeData.versionFlag = 0;

        storeData.saveGameType = (int)saveType;

        storeData.gamesPlayed = Dealer.CardDealer.GAMESPLAYED;
        // The name-and-wins array is laid out as name, wins, name, wins, with the local wins last,
        // and each wins entry must parse as an int. The GUI positions used are 2 and 3 for the
        // opponents and 1 for the local player.
        storeData.playerData[0] = SetPlayerDataAtDealer(Dealer.CardDealer.playerNameWins[0], int.Parse(Dealer.CardDealer.playerNameWins[1]), 2);
        storeData.playerData[1] = SetPlayerDataAtDealer(Dealer.CardDealer.playerNameWins[2], int.Parse(Dealer.CardDealer.playerNameWins[3]), 3);
        storeData.playerData[2] = SetPlayerDataAtDealer(PlayerProperties.PlayerProp.myName, int.Parse(Dealer.CardDealer.playerNameWins[Dealer.CardDealer.playerNameWins.Length - 1]), 1);
        
        storeData.currentTableLevel = PP.currentTableLevel;

        // Single player stores the game's fixed human limit, while multiplayer stores the Photon
        // room size, so a room must exist on that path.
        if (PlayerProperties.SINGLE_PLAYER)
        {
            storeData.MAX_HUMAN_PLAYERS = InitialManager.MAX_HUMAN_PLAYERS;
        }
        else
        {
            storeData.MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
        }

        storeData.customGame = PP.isCustomGame;

        storeData.leaderBoardGame = PP.isLeaderBoardGame;
        storeData.leaderBoardGameType = (int)LeaderBoardUI.MyTourneyLevel;

        storeData.tutorialStage = (int)PlayerProperties.TUTORIAL_STAGE;

        // Named multiplayer saves use the save name as a numeric timestamp, so the name must be a
        // valid long; other saves stamp the current local time.
        if (isMulti && !AutoSave)
        {
            storeData.multiTimeStamp = System.Convert.ToInt64(tempSaveName);
            storeData.dateTimeSaved = tempSaveName;
        }
        else
        {
            storeData.dateTimeSaved = System.DateTime.Now.ToString();
        }

        storeData.customSavedInfo = new CustomGameSave();

        // Multiplayer and custom games also save the full rule set and the names of human seats,
        // in seat order.
        if (!PlayerProperties.SINGLE_PLAYER || PP.isCustomGame)
        {
            storeData.customSavedInfo.versionFlag = 0;

            storeData.customSavedInfo.atDealerPicker = false;
            storeData.customSavedInfo.WINNING_SCORE = Dealer.WINNING_SCORE;
            storeData.customSavedInfo.WINNING_HANDS = Dealer.WINNING_HANDS;
            storeData.customSavedInfo.BLIND_SIX_MIN = Dealer.BLIND_SIX_MIN;
            storeData.customSavedInfo.DOUBLIN_WINS = Dealer.DOUBLIN_WINS;
            storeData.customSavedInfo.MAX_BAGS = Dealer.MAX_BAGS;
            storeData.customSavedInfo.MAX_JACKS = Dealer.MAX_JACKS;
            storeData.customSavedInfo.BAGOUT_PENALTY = Dealer.BAGOUT_PENALTY;
            storeData.customSavedInfo.CATCH_BAG_PENALTY = Dealer.CATCH_BAG_PENALTY;
            storeData.customSavedInfo.CATCH_AWARD_MAX = Dealer.CATCH_AWARD_MAX;
            storeData.customSavedInfo.MAX_BLIND6 = Dealer.MAX_BLIND6;
            storeData.customSavedInfo.CATCH_AWARD_NAME0 = Dealer.CATCH_AWARD_NAME0;
            storeData.customSavedInfo.CATCH_AWARD_NAME1 = Dealer.CATCH_AWARD_NAME1;
            storeData.customSavedInfo.LOSE_BAG_NAME0 = Dealer.LOSE_BAG_NAME0;
            storeData.customSavedInfo.LOSE_BAG_AWARD = Dealer.LOSE_BAG_AWARD;
            storeData.customSavedInfo.BAGS_ADD_NEGATIVE_SCORE = Dealer.BAGS_ADD_NEGATIVE_SCORE;
            storeData.customSavedInfo.TABLE_TOP_TYPE = Dealer.TABLE_TOP_TYPE;

            if (PlayerProperties.SINGLE_PLAYER)
            {
                storeData.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
            }
            else if (PhotonNetwork.room != null)
            {
                storeData.customSavedInfo.HumanPlayerNames = new string[PhotonNetwork.room.MaxPlayers];
            }
            else
            {
                Debug.Log("PhotonNetwork.room != null");
                storeData.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
            }

            // Human names fill the array from the front; the array is sized by the human player
            // limit, so it must not be smaller than the number of human seats.
            int humanCount = 0;
            for (int i = 0; i < Dealer.MAXPLAYERS; ++i)
            {
                if (Dealer.CardDealer.gamePlayers[i].IsHuman)
                {
                    storeData.customSavedInfo.HumanPlayerNames[humanCount] = Dealer.CardDealer.gamePlayers[i].GetCutthroatName();
                    ++humanCount;
                }
            }
        }
        //convert the saved information to a control language to prepare writing to a file
        Debug.Log("*****Game Saved*****At: " + System.DateTime.UtcNow + " is Auto: " + AutoSave);
        bf.Serialize(saveFile, storeData);
        saveFile.Close();

		//save back to playfab
		if(savePlayerStats)
		{
			PP.SavePlayerInfo();
		}
    }

    /// <summary>
    /// Unregistered logins, where logInType is below 2, and logged-out players only get a help
    /// message. Otherwise the button is disabled and the loading panel shown while PlayFab uploads.
    /// A later DealerHelpText call with activateButton set is what enables the button again and
    /// hides the panel.
    /// </summary>
    public void UploadGameToCloud()
    {
        if(PP.myLogInInfo.logInType < 2)
        {
            //needs to be registered as a player
            CTDP.DealerHelpText("You need to register to upload your save.");
        }
        else if(PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            CloudSave.GetComponent<Button>().interactable = false;
            LoadPanel.SetActive(true);
            PlayFabControls.PFC.SaveGameToCloudAtDealer();
		}
        else
        {
            //needs to be logged in as a player
            CTDP.DealerHelpText("You need to be logged in to upload your save.");
        }
    }

    /// <summary>
    /// Puts a message in the pick-card text area. With activateButton set, it also enables the
    /// cloud save button again and hides the loading panel.
    /// </summary>
    public void DealerHelpText(string helpText, bool activateButton = false)
    {
        if(activateButton)
        {
            CloudSave.GetComponent<Button>().interactable = true;
            LoadPanel.SetActive(false);
        }
        pickcardText.SetActive(true);
        pickcardText.transform.Find("PickCardText").GetComponent<Text>().text = helpText;
    }
    
    /// <summary>
    /// Builds one player's save record. On table level 6 it also saves health for the local player
    /// (GUI position 1) and for Mortimer; all other players keep the record's default health.
    /// </summary>
    public savePlayerData SetPlayerDataAtDealer(string playerName, int wins, int guiPos)
    {
        savePlayerData temp = new savePlayerData();
        temp.TourneyWins = wins;
        temp.GuiPos = guiPos;
        temp.myName = playerName;

        if(PlayerProperties.PlayerProp.currentTableLevel == 6)
        {
            if(guiPos == 1)
            {
                temp.PlayerHealth = Dealer.CardDealer.LocalPlayerHealth;
            }
            else if(playerName == "Mortimer")
            {
                temp.PlayerHealth = Dealer.CardDealer.NextPlayerHealth;
            }
        }

        return temp;
    }
    
    /// <summary>
    /// Loads every clip under dealerclips/ for the named player into the position 2 array, or into
    /// the position 3 array for any other position. Each clip's audio data is loaded right away.
    /// </summary>
    void loadDealerClips(string playerName, int Pos)
    {
        if (Pos == 2)
        {
            playerPos2Clips = Resources.LoadAll<AudioClip>("dealerclips/" + playerName);
            for (int i = 0; i < playerPos2Clips.Length; i++)
            {
                playerPos2Clips[i].LoadAudioData();
            }
        }
        else
        {
            playerPos3Clips = Resources.LoadAll<AudioClip>("dealerclips/" + playerName);

            for (int i = 0; i < playerPos3Clips.Length; i++)
            {
                playerPos3Clips[i].LoadAudioData();
            }
        }
    }

    /// <summary>
    /// Does nothing when game or voice audio is muted. Otherwise it lowers the music, plays the
    /// chosen clip for that position, and schedules VolumesUp after the clip's length in seconds.
    /// </summary>
    void PlayDealClip(int pos, int cliptype)
    {
        if (PlayerProperties.GAMEMUTED || PlayerProperties.VOICEMUTED)
        {
            return;
        }
        VolumesDown();
        if (pos == 2)
        {
            CardSoundFX.SoundFXPlayer.PlaySingleClip(playerPos2Clips[cliptype]);
            Invoke("VolumesUp", playerPos2Clips[cliptype].length);
        }
        else
        {
            CardSoundFX.SoundFXPlayer.PlaySingleClip(playerPos3Clips[cliptype]);
            Invoke("VolumesUp", playerPos3Clips[cliptype].length);
        }
    }

    /// <summary>
    /// Drops the music volume to 0.07, with the flag set to true, while a voice plays.
    /// </summary>
    void VolumesDown()
    {
        MusicPlayer.musicPlayer.ChangeMusicVolume(.07f, true);
    }

    /// <summary>
    /// Restores the music to the player's saved volume setting.
    /// </summary>
    void VolumesUp()
    {
        MusicPlayer.musicPlayer.ChangeMusicVolume(PlayerProperties.MUSIC_VOLUME, false);
    }
}
