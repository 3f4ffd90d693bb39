using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using Facebook.Unity;

/* Main class for the game itself; has all of the logic used in conjunction with 
*  the players, cards and dealer. Regardless of the game type, SP or MP, this class
*  is instantiated into a GameObject called game
*/ 
public partial class Game : MonoBehaviour
{
	public const int PLAYER0 = 0; //the first seat
	public const int FIRST_TURN = 1; //the turn a hand starts on
	public int TOTAL_BID;  //total amount of tricks being bid
	public int DealerID;  //the dealer's ID in gamePlayers

	public int CardsPlayedThisTurn; //how many cards have beeen played so far
	public int LastPlayerID; //the last player's ID who played a card
	public int NextPlayer; //the next player's ID who needs to play a card
	public int Num_Cards_Played; //the total individual tricks that have been played
	public int NextPlayerToBid; //the next player who needs to bid
	public int PlayersToBid; //how many players still need to bid

	public int HandWinnerPos; //set attribute: the position of the winning player of a hand

	public int AllCardsSorted; //tracking attribute to know when the cards are done sorting
	public bool ForcedGameStart;//in the event a player isn't ready, forces the game to start

	public bool NextPlayerReady; //external reset AI 

	[SerializeField] bool bHandTrumped; //set attribute: tags if the hand is trumped

	[SerializeField] bool bResetCardSprites; //set attribute: tags when CL_ReSetBothSides() needs to be invoked

	[SerializeField] bool bSpadesBroke; //set attribute: flags if the current trick is spades
										// and the player can't follow suit. Setting this true
										// means suit != Spade == int[0]

	public bool CARD_ANIMATING;  //set attribute: flagged for when the next card can be played
								 // when these are animatins taking place. This value should prevent players 
								 // from animating so that way it happens sequentially

	public int SWASHBUCKLING;  //set attribute: this is set to zero when the table needs to be 
								// animated with the card throws. NO OTHER CARD ANIMATIONS

	[SerializeField] bool DEBUG_AI;

	public bool[,] baaCardsPlayed  = new bool[Dealer.NUM_SUITS,Dealer.NUM_CARDS_IN_SUIT]; //set bool: holds if cards have been played yet

	[SerializeField] int GameWinnerID = -1; //set int: handles the winner's ID

	[SerializeField] int[] suitCount      = new int[Dealer.NUM_SUITS]; //set int: handles when the last 2 suits are played, logic for ending the game

	[SerializeField] int[] iHighCards     = new int[Dealer.NUM_SUITS]; //set int: tracks the highest card in a suit, useful in some award calculations

	[SerializeField] int[] iHighCardOwner = new int[Dealer.NUM_SUITS]; //set int: tracks the owner of the highest card in a suit, this is also used in award
																	   // calculations, so if the player neccesary to win an award has the
																	   // highest card in a suit, then the award can be granted early

	[SerializeField] int[] iLastCardIDs; //set int: reoccuring array that is used to hold the reference of the last card that was played by a player

	[SerializeField] int[] iLastCardPlayerIDs; //set int: reoccuring array that is used to hold the player who played their last card

	public int LEAD_SUIT = -1; //the suit that was lead in the current trick

	public Sprite[] suitIcons = new Sprite[Dealer.NUM_SUITS]; //the Sprites for the suit of cards

	public int M_PlayersReady           = 0; //External to SaveGame(); //set attribute: counter of how many players are ready to proceed with a game
	public int M_ReadyForReset          = 0; //External to SaveGame(); //set attribute: counter of how many players are built and ready to reset for a new game

	public bool M_AllPlayersConnected = true;

	public int TricksTaken;  //set attribute: the total number of tricks played
	public int CardPlayedAnimationCount; //set attribute: the counter to tell when the players have played their cards and the plays have been animated so the right card's animation can start

	public int GameTurn = 1;

	public int HandsPlayed           = 0; //External to SaveGame(); //value to track the current games tricks // until the 10 is reached

	private PlayerCard LeadCard;     //PlayerCard attribute: once set, this Playercard represents the card that was the first played in the trick
	private PlayerCard HighCardPlayed;//PlayerCard attribute: once set, this Playercard represents the highest card played in the trick

	public Player LastPlayer; //ref_Player: reference to the last player in a trick, for clearing the last played trick
	public Player MidPlayer; //ref_Player: reference to the player who played in the middle of the last trick

	public bool GameFinished;  //set atrribute: bool so that the game can check when the game is ready to render a new game
	public bool GameSaved;  //set atrribute: bool so that the game can check when the game is ready to render a new game

	public bool AI_CHEATS;

	private PlayerTaunts playerComments;  //ref: needed for deactivation/reactivation of the Taunts for when problems come up

	public GameObject StoryBoardPanel;

	public GameObject SummaryPanel;

	private Dealer dealer;

	private PlayerProperties PP;

	private ScoreKeeper scorekeeper;

	public Player WinningPlayer;  //set atrribute: this is the player who won the game; the match
	public GameObject cardStopper;  //card throw speed
	public GameObject awardPopUp1;
	public GameObject awardPopUp2;
	public GameObject awardPopUp3;

	public GameObject bidpanel;
	public GameObject blindbidpanel;

	public GameObject[] lastCardImages = new GameObject[Dealer.MAXPLAYERS];

	public bool playerReconnecting;

	public MultPausedType pausedType = MultPausedType.MULTIPAUSED_NOTYPE;

	private bool SAVING;

	public bool gamePausedAutoWin;

	public bool pausedToConnectPlayers;

	public bool tutorialPause;

	public GameObject Player2Pos;

	public GameObject Player3Pos;

	public float timeOfLastPlay = -1f;

	public string lastRecievedRPC = string.Empty;

	public bool HumansTurnReady
	{
		get
		{
			// While anyone still has to bid, the turn is judged by the bidding order; after that,
			// by the play order.
			if (PlayersToBid > 0)
			{
				if (NextPlayerToBid == dealer.DEALER_LOCALPLAYERID)
					return true;
			}
			else
			{
				if (NextPlayer == dealer.DEALER_LOCALPLAYERID)
					return true;
			}

			return false;
		}
	}

	public static bool DebugMe = false;

	public bool autoPlay = false;

	private static Game game;

	public static Game CardGame
	{
		get
		{
			// Falls back to a scene search only when Awake has not set the instance yet, which is
			// why it logs an error if no Game exists.
			if (!game)
			{
				game = FindObjectOfType(typeof(Game)) as Game;

				if (!game)
				{
					Debug.LogError("There needs to be one active Game script on a GameObject in your scene.");
				}
			}

			return game;
		}
	}

	void Awake()
	{
		// Set in Awake so other scripts can reach CardGame from their own Start.
		game = this;
		autoPlay = false;

		if (!PlayerProperties.SINGLE_PLAYER)
		{
			//means this is MP and we've just loaded
			//########################################
			pausedToConnectPlayers = true; //DUMMY_PLAYER fix
			//########################################
		}

		// Sized to the maximum seat count so every seat has a slot for its last card.
		iLastCardIDs       = new int[Dealer.MAXPLAYERS];
		iLastCardPlayerIDs = new int[Dealer.MAXPLAYERS];
	}
	// Use this for initialization
	void Start()
	{
		DebugMe = PlayerProperties.PlayerProp.DEBUGMODE;

		if (DebugMe)
		{
			PlayerProperties.FASTBID = true;
		}

		NextPlayer     = -1;

		// A value of -1 means no hand winner has been set yet.
		HandWinnerPos  = -1; //set to 1 at game start; everything else means no



		Debug.Log("Game object HAS STARTED");

		PlayersToBid = Dealer.MAXPLAYERS;

		playerComments = PlayerTaunts.PlayerVoices;

		dealer = Dealer.dealer;

		PP = PlayerProperties.PlayerProp;

		scorekeeper = ScoreKeeper.gameScoreKeeper;

		// Ranks and suits are built only for a new game; a loaded game gets them from the save.
		if (!PP.LOAD_SAVED)
		{
			SetupRanksSuits();
		}

		Debug.Log("Dealer.StartingDealerID: " + Dealer.StartingDealerID);

		toggleLastCardImages(false);

		// A new queue each start, so quest text from an earlier scene is not shown again.
		StoryBoard.QUEST_STRINGS = new Queue<string>();
	}

	public void SetUpSummaryImages(Sprite imageSprite, int posID)
	{
		SummaryPanel.GetComponent<Summary>().SetupImages(imageSprite, posID);
	}

	public void CloseSummaryPanel()
	{
		if (SummaryPanel.activeSelf)
		{
			SummaryPanel.GetComponent<Summary>().clickToClose();
		}
	}

	//Takes EVERY Player who isn't at the Position and gets their bid value to calc TOTAL_BID
	//Then sends a call for an AI at position to play their smart hand
	public void Debug_AI_Bid(int Pos)
	{
		// TOTAL_BID is rebuilt from every other seat, so the AI at Pos bids against what the
		// others have already bid.
		TOTAL_BID = 0;

		Player getAISmart = null;

		foreach (Player player in dealer.gamePlayers)
		{
			if (player.GuiPos == Pos)
			{
				getAISmart = player;
			}
			else
			{
				TOTAL_BID += player.getBid();
			}

			if (player.IsHuman)
			{
				// Puts a human exactly their bid short of the winning score; with a winning score
				// of 500 and a bid of 4, the score becomes 496.
				player.setPlayerScore(Dealer.WINNING_SCORE - player.getMyBidValue(true)); //doing this guarantees a bag if needed

				if (player.getBags() == 0)
				{
					// Bags are set only when the human has none, so an existing count is kept.
					player.setBags(7); //enough bags we'll get one
				}
			}
			else
			{
				// AI seats sit 100 points below the winning score so they cannot win by accident
				// during the test.
				player.setPlayerScore(Dealer.WINNING_SCORE - 100); //let the AI have some wiggle room
			}
		}

		if (getAISmart != null)
		{
			// Clears both bid values before the AI recomputes, so it starts fresh.
			getAISmart.iBid = 0;

			getAISmart.setFloatBid(0);

			getAISmart.AI_SetUpAI(true);
		}

		scorekeeper.DisplayValues(true, -1);
	}

	public void DebugGame(int iValue)
	{
		ButtonManager.BM.SetUpConnectingPanel("This is a test...", 20, "test");
	}


	public void DebugToggleDebugMulti()
	{
		ButtonManager.BM.SetUpConnectingPanel("This is a test...", 20, "test");
	}

	//this is a function to reset a story accomplishment which is only completable
	//ONE time; the only story line that this is usefull for is the BEYOND story
	//where players must obtain 10 kills, rank 1 3 times, and rank 2 3 times
	public void DebugResetStory()
	{
		List<sideQuestPages> storyLine = GetChapterEvents();

		//clear the story queue
		StoryBoard.QUEST_STRINGS = new Queue<string>();

		string resetStoryEvent = string.Empty;

		// If more than one event matches, the last completed one in chapter order is the one
		// reset.
		for (int i = 0; i < storyLine.Count; i++)
		{
			PlayerProperties.StoryLevel eventLevel = (PlayerProperties.StoryLevel)Enum.Parse(typeof(PlayerProperties.StoryLevel), storyLine[i].StoryLevel);

			// Intro events are never reset.
			bool isIntro = (storyLine[i].PrereqQuest == "INTRO");

            if (eventLevel == (PlayerProperties.StoryLevel)PP.currentTableLevel && !isIntro)
            {
                if (PlayerProperties.PlayerProp.storyEventStates.ContainsKey(storyLine[i].EventID))
                {
                    if (PlayerProperties.PlayerProp.hasQuestCompleted(storyLine[i].EventID))
                    {
                        resetStoryEvent = storyLine[i].EventID;

                        Debug.Log("resetStoryEven: " + resetStoryEvent);
                    }
                }
            }
		}

		// Nothing changes when no completed event was found at the current table level.
		if (resetStoryEvent != string.Empty)
		{
			PlayerProperties.PlayerProp.storyEventStates[resetStoryEvent] = PlayerProperties.QuestState.QUEST_INCOMPLETE;

			CheckQuestsCompleted();

			StoryBoardPanel.GetComponent<StoryBoard>().ShouldShowStoryBoard();
		}
	}

	IEnumerator debugGameIE(int iValue, PlayerTaunts.TauntType[] taunts)
	{
		for (int iI = 0; iI < taunts.Length; iI++)
		{
			// Waits for the current taunt to finish so comments do not overlap; it checks once a
			// second.
			while (playerComments.isPlaying())
				yield return new WaitForSeconds(1f);


			Debug.Log("Count is: " + iI);

			playerComments.AI_SpeakComment(iValue, 0, taunts[iI]);
		}
	}

	//runs SaveGame async for my utility
	public void DebugGameSave()
	{
		//THOSE ARE DEBUG ONLY
		if (PlayersToBid > 0)
		{
			return;
		}

		if (NextPlayerReady)
		{
			return;
		}


		SaveGame(true, !PlayerProperties.SINGLE_PLAYER, string.Empty); //since AI humans don't save on their own, we save for them so we don't have to exist AwaitForHumansReady()

		NextPlayerReady = false;

		// The AI only moves on by itself when the next seat is not human.
		if (!dealer.gamePlayers[NextPlayer].IsHuman)
		{
			StartCoroutine(AI_NextCard((float)0));
		}
	}
	
	//#############################DEBUG INCREMENTER BUTTON
	public void DebugButton(int player)
	{
		InitialManager.AllCardsSorted += 1;
	}

	public void DebugButton2(int player)
	{
		DealerDeal();
	}

	public void DebugButton3(int player)
	{
		RpcCloseLoadScreen();
	}
	//#############################DEBUG INCREMENTER BUTTON

	public void RpcCloseLoadScreen()
	{

	}

	public void DealerDeal()
	{
		Dealer.CardDealer.StartSuffleDeal(true);
	}

	public void SaveGameForDealer(bool AutoSave, bool isMulti, string saveName, bool savePlayerStats = false, SaveGameType saveType = SaveGameType.SAVEGAME_TODEALER)
	{
		bool jt = false;

		if (jt)
		{
			return;
		}

		string timestamp = saveName;

		if (isMulti)
		{
			if (!Directory.Exists(Application.persistentDataPath + "/Multiplayer"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Multiplayer");
			}
		}

		BinaryFormatter gameData = new BinaryFormatter();

		//CHECKS IF AUTOSAVE, IF NOT SETS THE SAVE NAME
		//CHECKS IF LEADERBOARD, FOR RUNTIME DATA RECOVERY IN-CASE CRASH
		//also checks if multi and if so will use a seperate directory
		FileStream saveFile;

		if (AutoSave)
		{
			if (PlayerProperties.PlayerProp.isLeaderBoardGame)
			{
				saveName = "/stateinfo.dat";
			}
			else if (isMulti)
			{
				saveName = "/Multiplayer/MultiPlayer_AutoSave.dat";

				if (saveType == SaveGameType.SAVEGAME_NOTYPE)
				{
					saveType = SaveGameType.SAVEGAME_MULTI_AUTOSAVE;
				}
			}
			else 
			{
				saveName = "/game.dat";
			}   

			saveFile = File.Create(Application.persistentDataPath + saveName);

			Debug.Log("Autosaved at: " + Application.persistentDataPath + saveName);
		}
		//else sets the fileName to the person selected saveName
		else if (saveName != string.Empty)
		{
			if (isMulti)
			{
				// Multiplayer names are used as given, with no .dat extension, unlike single
				// player names.
				saveName = Application.persistentDataPath + "/Multiplayer/" + saveName;
			}
			else
			{
				saveName = Application.persistentDataPath + "/" + saveName + ".dat"; //save games require .dat appended
			}

			saveFile = File.Create(saveName);

		}
		else
		{
			Debug.LogError("saveName == Nothing");

			return;
		}

		saveGameData data = new saveGameData();

		//Define and save a version number!
		//Use this to correct errors in the older formatted saved games
		data.versionFlag = 0;
		data.saveGameType = (int)saveType;

		data.gamesPlayed = Dealer.CardDealer.GAMESPLAYED;

		//SAVE TO CORRECT PLAYER POSITION

		int i = 0;
		foreach (Player player in dealer.gamePlayers)
		{
			data.playerData[i] = player.getPlayerSaveData();
			i++;
		}

		data.currentTableLevel = PP.currentTableLevel;

		if (PlayerProperties.SINGLE_PLAYER)
		{
			data.MAX_HUMAN_PLAYERS = InitialManager.MAX_HUMAN_PLAYERS;
		}
		else
		{
			data.MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
		}

		data.customGame = PP.isCustomGame;

		data.leaderBoardGame = PP.isLeaderBoardGame;

		data.leaderBoardGameType = (int)LeaderBoardUI.MyTourneyLevel;

		data.tutorialStage = (int)PlayerProperties.TUTORIAL_STAGE;

        if (isMulti && !AutoSave)
        {
            // Same rule as the full save: a manual multiplayer name has to be numeric, or
            // Convert.ToInt64 throws after File.Create has already made the file.
            data.multiTimeStamp = Convert.ToInt64(timestamp);
            data.dateTimeSaved = timestamp;
        }
		else
        {
            data.dateTimeSaved = System.DateTime.Now.ToString();
        }

		data.customSavedInfo = new CustomGameSave();

		if (!PlayerProperties.SINGLE_PLAYER || PP.isCustomGame)
		{
			data.customSavedInfo.versionFlag = 0;

			data.customSavedInfo.atDealerPicker = false;

			data.customSavedInfo.WINNING_SCORE        = Dealer.WINNING_SCORE;
			data.customSavedInfo.WINNING_HANDS        = Dealer.WINNING_HANDS;
			data.customSavedInfo.BLIND_SIX_MIN        = Dealer.BLIND_SIX_MIN;
			data.customSavedInfo.DOUBLIN_WINS         = Dealer.DOUBLIN_WINS;
			data.customSavedInfo.MAX_BAGS             = Dealer.MAX_BAGS;
			data.customSavedInfo.MAX_JACKS            = Dealer.MAX_JACKS;
			data.customSavedInfo.BAGOUT_PENALTY       = Dealer.BAGOUT_PENALTY;
			data.customSavedInfo.CATCH_BAG_PENALTY    = Dealer.CATCH_BAG_PENALTY;
			data.customSavedInfo.CATCH_AWARD_MAX      = Dealer.CATCH_AWARD_MAX;
			data.customSavedInfo.MAX_BLIND6           = Dealer.MAX_BLIND6;
			data.customSavedInfo.CATCH_AWARD_NAME0    = Dealer.CATCH_AWARD_NAME0;
			data.customSavedInfo.CATCH_AWARD_NAME1    = Dealer.CATCH_AWARD_NAME1;
			data.customSavedInfo.LOSE_BAG_NAME0       = Dealer.LOSE_BAG_NAME0;
			data.customSavedInfo.LOSE_BAG_AWARD       = Dealer.LOSE_BAG_AWARD;
			data.customSavedInfo.BAGS_ADD_NEGATIVE_SCORE = Dealer.BAGS_ADD_NEGATIVE_SCORE;
			data.customSavedInfo.TABLE_TOP_TYPE          = Dealer.TABLE_TOP_TYPE;

			if (PlayerProperties.SINGLE_PLAYER)
			{
				data.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
			}
			else
			{
			    if (PhotonNetwork.room != null)
                    data.customSavedInfo.HumanPlayerNames = new string[PhotonNetwork.room.MaxPlayers];
			    else
			    {
			        Debug.Log("PhotonNetwork.room != null");
                    data.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
                }
			}

			int iHI = 0;
			for (int i2 = 0; i2 < Dealer.MAXPLAYERS; i2++)
			{
				//add custom named players

				if (Dealer.CardDealer.gamePlayers[i2].IsHuman)
				{
					// Human names are packed in seat order, so the array length must be at least
					// the number of human seats.
					data.customSavedInfo.HumanPlayerNames[iHI] = Dealer.CardDealer.gamePlayers[i2].GetCutthroatName();
					iHI += 1;
				}
			}
		}

		Debug.Log("*****Game Saved*****At: " + System.DateTime.UtcNow + " is Auto: " + AutoSave);

		gameData.Serialize(saveFile, data);
		saveFile.Close();

		//added for posterity to allow for player progression save

		if (savePlayerStats)
		{
			PP.SavePlayerInfo();
		}
	}

	//saves the clients copy of the game data to large free file
	//creates his entry into the scoreboard
	//in future, can be extended for AI attribution to scoreboard
	//add accolades to the client
	public void SaveGame(bool AutoSave, bool isMulti, string saveName, bool savePlayerStats = false, SaveGameType saveType = SaveGameType.SAVEGAME_NOTYPE)
	{
		if (M_PlayersReady > InitialManager.MAX_HUMAN_PLAYERS)
		{
			// Skips the save once more players report ready than there are human seats, so a stray
			// extra ready signal cannot write a file.
			Debug.Log("Skipping Save K**^(*&&^*(^#&*(&#$#(&$(#&$&#$&#&$(#&$*(#&*($&#($&(*#$&*(#&$(*&#$*&#$&*#&*(#");
			return;
		}

		bool kf = false;

		if (kf)
		{
			return;
		}

		SAVING = true;

		string timestamp = saveName;

		//check if the Multiplayer Directory exists in the persistentDataPath
		//if so saves the games locally just like P2P standards
		if (isMulti)
		{
			if (!Directory.Exists(Application.persistentDataPath + "/Multiplayer"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Multiplayer");
			}
		}

		BinaryFormatter gameData = new BinaryFormatter();

		//CHECKS IF AUTOSAVE, IF NOT SETS THE SAVE NAME
		//CHECKS IF LEADERBOARD, FOR RUNTIME DATA RECOVERY IN-CASE CRASH
		//also checks if multi and if so will use a seperate directory
		FileStream saveFile;

		if (AutoSave)
		{
			if (!DebugMe)
			{
				if (PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
					// Leaderboard games always use one fixed state file, so each autosave
					// overwrites the last one for crash recovery.
					saveName = "/stateinfo.dat";
				}
				else if (isMulti)
				{
					saveName = "/Multiplayer/MultiPlayer_AutoSave.dat";

					// An autosave of unspecified type is tagged as a multiplayer autosave, but an
					// explicit type is kept.
					if (saveType == SaveGameType.SAVEGAME_NOTYPE)
					{
						saveType = SaveGameType.SAVEGAME_MULTI_AUTOSAVE;
					}
				}
				else
				{
					saveName = "/game.dat";
				}
			}
			else
			{
				
				if (PlayerProperties.PlayerProp.isLeaderBoardGame)
				{
					saveName = "/stateinfo.dat";
				}
				else
				{
					if (!PlayerProperties.SINGLE_PLAYER)
					{
						saveName = "/Multiplayer/MultiPlayer_AutoSave.dat";
					}
					else
					{
						saveName = "/game.dat";
					}
				}
				
			}

            saveFile = File.Create(Application.persistentDataPath + saveName);

			Debug.Log("Autosaved at: " + Application.persistentDataPath + saveName);
		}
		//else sets the fileName to the person selected saveName
		else if(saveName != string.Empty)
		{
			if (DebugMe)
			{
				// In debug mode every manual multiplayer save goes to one of two fixed test files,
				// chosen by whether this client is master, and the given name is ignored.
				if (!PlayerProperties.SINGLE_PLAYER)
				{
					if (PhotonNetwork.isMasterClient)
					{
						saveName = Application.persistentDataPath + "/Multiplayer/test_M.dat";
					}
					else
					{
						saveName = Application.persistentDataPath + "/Multiplayer/test.dat";
					}
				}
				else
				{
					saveName = Application.persistentDataPath + "/" + saveName + ".dat"; //save games require .dat appended
				}
			}
			else
			{
				if (isMulti)
				{
					// Multiplayer save names get no .dat extension; single player names do.
					saveName = Application.persistentDataPath + "/Multiplayer/" + saveName;
				}
				else
				{
					saveName = Application.persistentDataPath + "/" + saveName + ".dat"; //save games require .dat appended
				}
			}


			saveFile = File.Create(saveName);

		}
		else
		{
			Debug.LogError("saveName == Nothing");

			return;
		}

		saveGameData data = new saveGameData();

		//Define and save a version number!
		//Use this to correct errors in the older formatted saved games
		data.versionFlag  = 0;
		data.saveGameType = (int)saveType;
		
		data.TOTAL_BID = TOTAL_BID;
				
		data.LEAD_SUIT   = LEAD_SUIT;

		data.DealerID    = DealerID;
		data.GameWinnerID     = GameWinnerID;

		data.CardsPlayedThisTurn   = CardsPlayedThisTurn;
		data.LastPlayerID = LastPlayerID;
		
		data.NextPlayer       = NextPlayer;
		data.Num_Cards_Played = Num_Cards_Played;
		data.NextPlayerToBid  = NextPlayerToBid;
		data.PlayersToBid     = PlayersToBid;

		data.HandWinnerPos = HandWinnerPos;

		data.AllCardsSorted   = AllCardsSorted;

		if (WinningPlayer != null)
		{
			data.WinningPlayerID = WinningPlayer.getID();
		}
		else
		{
			data.WinningPlayerID = -1;
		}

		data.M_PlayersReady  = M_PlayersReady;
		data.M_ReadyForReset = M_ReadyForReset;

		data.TricksTaken = TricksTaken;
		data.TricksAnimated = CardPlayedAnimationCount;

		data.GameTurn    = GameTurn;
		data.handsPlayed = HandsPlayed;

		data.gamesPlayed = Dealer.CardDealer.GAMESPLAYED;

		data.recallAdPlayed = recallAdPlayed;

		data.NextPlayerReady = NextPlayerReady;
		// Stores the derived flag as it reads at save time, not the fields it is computed from.
		data.TurnReady       = HumansTurnReady;

		data.bHandTrumped = bHandTrumped;
		data.bResetCardSprites = bResetCardSprites;
		data.bSpadesBroke = bSpadesBroke;

		data.CARD_ANIMATING = CARD_ANIMATING;
		data.SWASHBUCKLING   = SWASHBUCKLING;

		data.DEBUG_AI  = DEBUG_AI;

		data.GameFinished    = GameFinished;

		//set int attr.
		data.suitCount           = suitCount;
		data.iHighCards          = iHighCards;
		data.iHighCardOwner      = iHighCardOwner;
		data.iLastCardIDs        = iLastCardIDs;


		//PLAYER CARD ATTR. DEFINED BY ID NUMBER ONLY
		if (LeadCard != null)
		{
			// Cards are saved by deck ID only, and -1 stands for no card yet, such as before the
			// first card of a trick.
			data.LeadCardID = LeadCard.getDeckID;
		}
		else
		{
			data.LeadCardID = -1;
		}
		if (HighCardPlayed != null)
		{
			data.HighCardPlayedID = HighCardPlayed.getDeckID;
		}
		else
		{
			data.HighCardPlayedID = -1;
		}

		//SAVE TO CORRECT PLAYER POSITION

		int i = 0;
		foreach (Player player in dealer.gamePlayers)
		{
			// playerData slots follow the order of gamePlayers, so loading puts each record back
			// into the same seat index.
			data.playerData[i] = player.getPlayerSaveData();
			i++;
		}

		i = 0;
		foreach (PlayerCard card in dealer.Deck)
		{
			// cardData follows the Deck order, so the deck has to be in the same order when the
			// save is read back.
			data.cardData[i] = card.SaveCardData();
			i++;
		}

		data.currentTableLevel = PP.currentTableLevel;

		data.PlayerPos1 = scorekeeper.playerPos1;
		data.PlayerPos2 = scorekeeper.playerPos2;
		data.PlayerPos3 = scorekeeper.playerPos3;

		if (PlayerProperties.SINGLE_PLAYER)
		{
			data.MAX_HUMAN_PLAYERS = InitialManager.MAX_HUMAN_PLAYERS;
		}
		else
		{
			data.MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
		}

		data.customGame = PP.isCustomGame;

		data.leaderBoardGame = PP.isLeaderBoardGame;

		data.leaderBoardGameType = (int)LeaderBoardUI.MyTourneyLevel;

		data.tutorialStage = (int)PlayerProperties.TUTORIAL_STAGE;

		if (playerComments.UsingPlayTimer && PlayerProperties.LB_BOMB_TIMER > 0)
		{
			// While the play timer runs, this stores the time left rather than the deadline. For
			// example, a deadline of 300 at Time.time 120 saves 180, because Time.time starts over
			// on the next launch.
			data.bombtimer = PlayerProperties.LB_BOMB_TIMER - Time.time;
		}
		else
		{
			data.bombtimer = PlayerProperties.LB_BOMB_TIMER;
		}

        if (isMulti && !AutoSave)
        {
            // Precondition: a manual multiplayer save name must be all digits, because
            // Convert.ToInt64 throws a FormatException on anything else, and that happens after
            // the file has been created.
            data.multiTimeStamp = Convert.ToInt64(timestamp);
            data.dateTimeSaved = timestamp;
        }
        else
        {
            data.dateTimeSaved = System.DateTime.Now.ToString();
        }

		data.customSavedInfo = new CustomGameSave();

		if (!PlayerProperties.SINGLE_PLAYER || PP.isCustomGame)
		{
			data.customSavedInfo.versionFlag = 0;

			data.customSavedInfo.atDealerPicker = false;

			data.customSavedInfo.WINNING_SCORE        = Dealer.WINNING_SCORE;
			data.customSavedInfo.WINNING_HANDS        = Dealer.WINNING_HANDS;
			data.customSavedInfo.BLIND_SIX_MIN        = Dealer.BLIND_SIX_MIN;
			data.customSavedInfo.DOUBLIN_WINS         = Dealer.DOUBLIN_WINS;
			data.customSavedInfo.MAX_BAGS             = Dealer.MAX_BAGS;
			data.customSavedInfo.MAX_JACKS            = Dealer.MAX_JACKS;
			data.customSavedInfo.BAGOUT_PENALTY       = Dealer.BAGOUT_PENALTY;
			data.customSavedInfo.CATCH_BAG_PENALTY    = Dealer.CATCH_BAG_PENALTY;
			data.customSavedInfo.CATCH_AWARD_MAX      = Dealer.CATCH_AWARD_MAX;
			data.customSavedInfo.MAX_BLIND6           = Dealer.MAX_BLIND6;
			data.customSavedInfo.CATCH_AWARD_NAME0    = Dealer.CATCH_AWARD_NAME0;
			data.customSavedInfo.CATCH_AWARD_NAME1    = Dealer.CATCH_AWARD_NAME1;
			data.customSavedInfo.LOSE_BAG_NAME0       = Dealer.LOSE_BAG_NAME0;
			data.customSavedInfo.LOSE_BAG_AWARD       = Dealer.LOSE_BAG_AWARD;
			data.customSavedInfo.BAGS_ADD_NEGATIVE_SCORE = Dealer.BAGS_ADD_NEGATIVE_SCORE;
			data.customSavedInfo.TABLE_TOP_TYPE          = Dealer.TABLE_TOP_TYPE;

			if (PlayerProperties.SINGLE_PLAYER)
			{
				data.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
			}
			else
			{
			    if (PhotonNetwork.room != null)
                    data.customSavedInfo.HumanPlayerNames = new string[PhotonNetwork.room.MaxPlayers];
			    else
			    {
			        Debug.Log("PhotonNetwork.room != null");

                    data.customSavedInfo.HumanPlayerNames = new string[InitialManager.MAX_HUMAN_PLAYERS];
                }
			}

			int iHI = 0;
			for (int i2 = 0; i2 < Dealer.MAXPLAYERS; i2++)
			{
				//add custom named players

				if (Dealer.CardDealer.gamePlayers[i2].IsHuman)
				{
					// Names are packed into the array in seat order, skipping AI seats. Two humans
					// in seats 0 and 2 give entries 0 and 1, and the array must have at least as
					// many slots as there are humans.
					data.customSavedInfo.HumanPlayerNames[iHI] = Dealer.CardDealer.gamePlayers[i2].GetCutthroatName();
					iHI += 1;
				}
			}
		}

		Debug.Log("*****Game Saved*****At: " + System.DateTime.UtcNow + " is Auto: " + AutoSave);

		gameData.Serialize(saveFile, data);
		saveFile.Close();

		//added for posterity to allow for player progression save

		if (savePlayerStats)
		{
			PP.SavePlayerInfo();
		}

		// Cleared only on the normal path; the returns above leave it as it was.
		SAVING = false;
	}
} //end class Game
