/*
 * Runs the main-menu lobby: it routes new, resumed, cloud, named and leaderboard single-player
 * games into the next scene, and drives the story-board pages shown before a story level. Resume
 * paths read the binary save "game.dat" in the persistent data folder and copy opponent names,
 * wins and table state into the shared Dealer.CardDealer and PlayerProperties.PlayerProp objects
 * before any scene switch. Each start path follows the same order: show the sign-in overlay,
 * switch Photon to offline with a local room, set PlayerProperties.PlayerProp.loadType, then load
 * the scene through LoadFromMainMenu. The story board rewires its Back, Forward and Skip button
 * listeners on every page, so each click moves to the page or action chosen when the page was
 * built.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Events;
using Lexic;

/// <summary>
/// Lobby controller reached through the static LM field, with panel and story-board references
/// assigned in the Unity inspector.
/// </summary>
public class CTLobbyManager : MonoBehaviour {
	/// <summary>
	/// Page the story board's Back button returns to, set to pageNum minus one by continueStory; -1
	/// marks the first page, where Back closes the board.
	/// </summary>
	public static int STORYBOARD_PAGE = -1;
	/// <summary>
	/// Level index whose story board was last opened by setupStoryBoard.
	/// </summary>
	public static int STORYBOARD_LEVEL = -1;

	/// <summary>
	/// Resume prompt panel, shown by openSingleplayer with the text built by SetLoadScreenText.
	/// </summary>
	[SerializeField] private GameObject Load_Save;
	[SerializeField] private Text Load_Save_Text;
	
	public GameObject multisaveContentPanel;
	public GameObject SaveGamePanel;
	public GameObject LevelSelectPanel;

	[SerializeField]private GameObject loadGamePanel;

	[SerializeField]private GameObject loadGameScrollPanel;
	[SerializeField]private GameObject multiloadContentPanel;
	[SerializeField]private GameObject loadRoomContentPanel;
	
	[SerializeField]private InputField loadGameName;
	[SerializeField]private InputField loadGameRoomName;
	[SerializeField]private GameObject CreateLoadGame;

	[SerializeField] private GameObject SinglePlayerPanels;
	
	
	public Text DebugText;
	public GameObject StoryBoard;
	public Image StoryImage;
	public Image TopImage;
	public Sprite[] StorySprites;

	
	public Text StoryText;
	public Text LevelRulesText;
	public Text LevelRulesTextLarge;

	/// <summary>
	/// Kept in fields so each page can replace the button listeners with a delegate that captures
	/// that page's number and level.
	/// </summary>
	UnityAction storyBoardForward;
	UnityAction storyBoardBack;
	UnityAction storyBoardSkip;

	public Button ForwardButton;
	public Button BackButton;
	public Button SkipButton;

	/// <summary>
	/// Screen position of the rules text, captured once in Start.
	/// </summary>
	public Vector3 rulesPos;

	public GameObject DebugTools;
	
	/// <summary>
	/// Scene load that LoadFromMainMenu holds back until it reaches 0.9 progress.
	/// </summary>
	AsyncOperation ao;
	// Singleton instance
	public static CTLobbyManager LM;
	
	/// <summary>
	/// Registers this instance as LM; a later instance would replace it. Combined system and
	/// graphics memory, in megabytes, picks the quality level and frame cap: 1024 + 256 = 1280 is
	/// above 1256 but within 1500, so quality level 1 at 30 fps. Above 1500 the current settings
	/// stay unchanged.
	/// </summary>
	void Awake(){
		LM = this;
		Debug.Log("CTLobbyManager: " + LM.name);
		if (SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize <= 1256) {
			QualitySettings.SetQualityLevel (0); 
			Application.targetFrameRate = 25;
		}else if(SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize <= 1500) {
			QualitySettings.SetQualityLevel (1); 
			Application.targetFrameRate = 30;
		}
	}

	private void Start(){
		Debug.Log ("Date and Time: " + System.DateTime.UtcNow);
		rulesPos = LevelRulesText.rectTransform.position;
	}

	/// <summary>
	/// Logs every listed name longer than eight characters, so "Apprentice" (10) is listed and
	/// "Defender" or "Sentinel" (8) is not.
	/// </summary>
	public void DebugCheckNameLengths(){
		List<string> temp = new List<string>{"Brave","Battler","Blade","Cadet","Champ","Dagger","Fighter","Guard","Defender",
			"Hero","Legion","Merc","Forward","Officer","Daring","Fearless","Valiant","Stout","Warden","Bouncer","Sentinel",
			"Ward","Shield","Sentry","Gallant","Rogue","Rascal","Soldier","Trooper","Daring","Sword","Scout","Warrior","Diamond",
		"Spade","Club","Heart","Apprentice","Archer","Arrow","Axe","Blade","Card","Jungle","Steppe","Stone","Storm","Striker",
		"Eagle","Ace","Trump","Deuce","Earl","Duke","Knight","Shark","Bear","Wolf","Joker", "Jack" , "",	"Mamba", "Croc", 
		"Gator", "Lion", "Cheetah", "Blaze", "Blitz", "Jackel", "Leopard", "Ninja", "Puma", "Trader", "Shadow"};
		string output = string.Empty;
		foreach(string temp2 in temp){
			if(temp2.Length > 8){
				output+= temp2+ ", ";
			}
		}
		Debug.Log ("Names with length 8: "+output);
	}

	/// <summary>
	/// Appends a new line to the on-screen debug text, so earlier messages remain.
	/// </summary>
	public void SetDebugText(string setString){
		DebugText.text += "\n"+setString;
	}
	



	/// <summary>
	/// Closing the panel destroys every generated entry under multiloadContentPanel, so the next
	/// opening starts with an empty list.
	/// </summary>
	public void toggleLoadGamePanel(){
		loadGamePanel.SetActive ( !loadGamePanel.activeSelf);
		if (!loadGamePanel.activeSelf) {
			removeButtons(multiloadContentPanel.transform);
		}
	}

	private void toggleLoadGamePanelFinish(){
		loadGamePanel.SetActive ( !loadGamePanel.activeSelf);
		if (!loadGamePanel.activeSelf) {
			removeButtons(multiloadContentPanel.transform);
		}			
	}

	/// <summary>
	/// Marks the session as single player with two AI opponents, then opens an offline Photon room
	/// so networked game code can run without a server.
	/// </summary>
	private void setupSinglePlayer(){
		PlayerProperties.SINGLE_PLAYER = true;
		PlayerProperties.PlayerProp.NUM_AI_PLAYERS = 2;
		SetUpPhotonForSinglePlayer ();
	}

	public void ToggleSinglePlayerModes(){
		SinglePlayerPanels.SetActive (!SinglePlayerPanels.activeSelf);
		
	}

	/// <summary>
	/// With a save present, the player is offered the resume prompt; if building its text throws,
	/// the save is deleted and level select opens. Without a save, a player who has not completed
	/// level 0 sees the level 0 story board first, unless DEBUG_ALL_LEVELS is set.
	/// </summary>
	public void openSingleplayer(){
		if(File.Exists(Application.persistentDataPath + "/game.dat")){
			string loadScreenText = string.Empty;
			try{
				loadScreenText = SetLoadScreenText();
			}catch(System.Exception e){
				Debug.LogError("openCustomGame: "+e.Message);
				loadScreenText = string.Empty;
				LevelSelectPanel.SetActive(true);
				PlayerProperties.PlayerProp.DeleteStoryCustomGame(true);
			}
			if(!string.IsNullOrEmpty(loadScreenText)){
				Load_Save_Text.text = loadScreenText;
				Load_Save.SetActive(true);
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);			
			}
			else{
				LevelSelectPanel.SetActive(true);
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);	
				PlayerProperties.PlayerProp.DeleteStoryCustomGame(true);
			}
		}else{
			if(PlayerProperties.PlayerProp.levelCompletes[0] == 0 && PlayerProperties.PlayerProp.DEBUG_ALL_LEVELS == false){
				setupStoryBoard(0);
			}else{
				LevelSelectPanel.SetActive(true);
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);	
			}
		}
	}

	public void LoadGameFromCloudSave(){
		PlayFabControls.PFC.GetSaveGameFromCloud ();
	}

	/// <summary>
	/// Cloud save that resumes at the dealer-choice scene as an ordinary LOAD_GAME.
	/// </summary>
	public void LoadFromCloudSaveToDealer(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		setupSinglePlayer ();
		PlayerProperties.PlayerProp.loadType = LoadType.LOAD_GAME;
		StartCoroutine (LoadFromMainMenu ("ChooseDealer"));
	}

	/// <summary>
	/// Cloud save that goes straight to the game table with loadType LOAD_CLOUD.
	/// </summary>
	public void LoadFromCloudSave(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		setupSinglePlayer ();
		PlayerProperties.PlayerProp.loadType = LoadType.LOAD_CLOUD;		
		StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));
	}
	
	/// <summary>
	/// Reads the save to learn custom versus story mode and the saved table level, restores the
	/// tutorial stage and fills playerNameWins, then builds the prompt from those names and wins.
	/// Story saves whose table level equals SINGLE_PLAYER_LEVEL and is below 7 get the
	/// advance-the-story line: level 3 saved at table 3 shows it, while level 7 or a mismatch shows
	/// the progress-lost warning. If the file is absent, the text is built as a story save at table
	/// 0 with whatever names playerNameWins already holds.
	/// </summary>
	public string SetLoadScreenText(){
		string loadScreenText = string.Empty;
		bool isCustomGame = false;
		int loadTableLevel = 0;
		
		if(File.Exists(Application.persistentDataPath + "/game.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/game.dat", FileMode.Open);
			// A read or cast failure here throws out of this method; openSingleplayer catches it
			// and discards the save.
			saveGameData data = (saveGameData)bf.Deserialize(file);	
			isCustomGame = data.customGame;
			loadTableLevel = data.currentTableLevel;				
			PlayerProperties.TUTORIAL_STAGE = (Tutorial.TutorialStage)data.tutorialStage;			
			SetUpDealerPlayerNamesWins(data);				
			file.Close();

		}
		if(!isCustomGame){
			loadScreenText = "Resume previous Story Mode tourney?\n";
		}else{
			loadScreenText = "Resume previous Custom tourney?\n";
		}
		// Index 0 and 2 hold the two opponents' names, and 1 and 3 their tourney wins, as filled
		// by SetUpDealerPlayerNamesWins.
		loadScreenText += "♠VS " ;
		loadScreenText += Dealer.CardDealer.playerNameWins[0] + " and " + Dealer.CardDealer.playerNameWins[2] + "\n";
		loadScreenText +=  "\nWins:  You: " + Dealer.CardDealer.GetPlayerWins + "  " +Dealer.CardDealer.playerNameWins[0] +": "
			+ Dealer.CardDealer.playerNameWins[1] + "  " + Dealer.CardDealer.playerNameWins[2] +": "+ Dealer.CardDealer.playerNameWins[3] ;	
		if(!isCustomGame){
			if( (int)PlayerProperties.SINGLE_PLAYER_LEVEL == loadTableLevel && 
				   (int)PlayerProperties.SINGLE_PLAYER_LEVEL < 7){
				loadScreenText +=  "\n\n♦Complete the tourney to advance the story♦" ;	
			}else{
				loadScreenText += "\n\n♦If not, your progress will be lost♦";				
			}
		}else{
			loadScreenText += "\n\n♦If not, your progress will be lost♦";
		}
		Debug.Log(loadScreenText);
		return loadScreenText;
	}
	
	/// <summary>
	/// Returns the deserialized save, or null when no save file exists.
	/// </summary>
	private saveGameData GetSinglePlayerSaveData(){
		if(File.Exists(Application.persistentDataPath + "/game.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/game.dat", FileMode.Open);
			saveGameData data = (saveGameData)bf.Deserialize(file);				
			file.Close();
			return data;
		}
		return null;
	}
	
	
	/// <summary>
	/// Called from the resume prompt when the player declines: stored names and wins are cleared,
	/// and a first-time player is sent to the level 0 story board instead of level select.
	/// </summary>
	public void openLevelSelect(){
		ResetDealerPlayerNamesWins();
		Load_Save.SetActive(false);
		if(PlayerProperties.PlayerProp.levelCompletes[0] == 0 && PlayerProperties.PlayerProp.DEBUG_ALL_LEVELS == false){
			setupStoryBoard(0);
		}else{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);	
			LevelSelectPanel.SetActive (true);
		}
	}
	
	/// <summary>
	/// Starts a fresh story level: any existing save is deleted, player names for the level are
	/// loaded, and the tutorial restarts at the deal stage before the dealer-choice scene loads.
	/// </summary>
	public void startStoryMode(int level){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		if(File.Exists(Application.persistentDataPath + "/game.dat"))
			PlayerProperties.PlayerProp.DeleteStoryCustomGame(false);
		setupSinglePlayer ();
		PlayerProperties.PlayerProp.LoadPlayerNameLevel (level);
		PlayerProperties.PlayerProp.GameInitiated = true;
		PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_DEAL;
		Debug.Log ("loadSinglePlayerLevel: " + level);
		StartCoroutine (LoadFromMainMenu ("ChooseDealer"));
	}	
	
	/// <summary>
	/// Sets the static Dealer rule values and two custom table names for an AI demo game; nothing
	/// here loads a scene.
	/// </summary>
	public void SetupAIDemo(){		
		Dealer.WINNING_SCORE = 300;
		Dealer.DOUBLIN_WINS = 1;
		Dealer.MAX_BAGS = 5;
		Dealer.BAGOUT_PENALTY = -50;
		Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";			
		Dealer.CATCH_AWARD_MAX = 10;
		Dealer.MAX_JACKS = 1;
		PlayerProperties.PlayerProp.isCustomGame = true;		
		PlayerProperties.PlayerProp.setupTableCustomNames ("Tumbles", "Sammy");
	}
	
	/// <summary>
	/// Rebuilds the five-slot playerNameWins from the save file: the GuiPos 1 player's wins go to
	/// the last slot, GuiPos 2 fills name and wins at 0 and 1, and GuiPos 3 at 2 and 3. Other
	/// positions are ignored.
	/// </summary>
	private bool SetUpDealerPlayerNamesWins(){
		saveGameData data = GetSinglePlayerSaveData ();
		if(data != null){
			Dealer.CardDealer.playerNameWins = new string[5];
			for (int i = 0; i < data.playerData.Length; i++) {
				if(data.playerData[i].GuiPos == 1){
					Dealer.CardDealer.playerNameWins[Dealer.CardDealer.playerNameWins.Length -1] = data.playerData[i].TourneyWins.ToString();
				}else if(data.playerData[i].GuiPos == 2){
					Dealer.CardDealer.playerNameWins[0] = data.playerData[i].myName;
					Dealer.CardDealer.playerNameWins[1] = data.playerData[i].TourneyWins.ToString();
				}else if(data.playerData[i].GuiPos == 3){
					Dealer.CardDealer.playerNameWins[2] = data.playerData[i].myName;
					Dealer.CardDealer.playerNameWins[3] = data.playerData[i].TourneyWins.ToString();
				}
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same slot layout as the file-reading overload, but it uses the given data and also restores
	/// the current table level and games played. At table level 6 it fills playerHealth, using the
	/// GuiPos 1 player for slot 0 and the player named "Mortimer" for slot 1. Returns false and
	/// changes nothing when data is null.
	/// </summary>
	private bool SetUpDealerPlayerNamesWins(saveGameData data){
		if(data != null){
			PlayerProperties.PlayerProp.currentTableLevel = data.currentTableLevel;
			Dealer.CardDealer.playerNameWins = new string[5];
			for (int i = 0; i < data.playerData.Length; i++) {
				if(data.playerData[i].GuiPos == 1){
					Dealer.CardDealer.playerNameWins[Dealer.CardDealer.playerNameWins.Length -1] = data.playerData[i].TourneyWins.ToString();
				}
				else if(data.playerData[i].GuiPos == 2){
					Dealer.CardDealer.playerNameWins[0] = data.playerData[i].myName;
					Debug.Log("Dealer.CardDealer.playerNameWins [0]: " + data.playerData[i].myName);
					Dealer.CardDealer.playerNameWins[1] = data.playerData[i].TourneyWins.ToString();
				}
				else if(data.playerData[i].GuiPos == 3){
					Dealer.CardDealer.playerNameWins[2]  = data.playerData[i].myName;
					Dealer.CardDealer.playerNameWins[3] = data.playerData[i].TourneyWins.ToString();
					Debug.Log("Dealer.CardDealer.playerNameWins [2]: " + data.playerData[i].myName);
				}
			}
			Debug.Log ("data.currentTableLevel: " + data.currentTableLevel + " data.saveGameType: " + data.saveGameType);
			if(data.currentTableLevel == 6){
				Dealer.CardDealer.playerHealth = new int[2];
				for (int i = 0; i < data.playerData.Length; i++) {
					if(data.playerData[i].GuiPos == 1){
						Dealer.CardDealer.playerHealth [0] = data.playerData[i].PlayerHealth;
					}
					else if(data.playerData[i].myName == "Mortimer" ){		
						Dealer.CardDealer.playerHealth [1] = data.playerData[i].PlayerHealth;						
					}
					Debug.Log("SetUpDealerPlayerNamesWins: " + data.playerData[i].PlayerHealth);					
				}
			}
			Dealer.CardDealer.GAMESPLAYED = data.gamesPlayed;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A fresh empty array, so the resume prompt's names and wins are not carried into a new game.
	/// </summary>
	public void ResetDealerPlayerNamesWins(){
		Dealer.CardDealer.playerNameWins = new string[5];
	}

	/// <summary>
	/// Does nothing when no save exists. A save whose saveGameType is 9 has names and wins restored
	/// and loads the dealer-choice scene, switching to LOAD_CUSTOM for custom saves; any other type
	/// loads the game table directly as LOAD_GAME.
	/// </summary>
	public void loadSinglePlayer(){
		saveGameData data = GetSinglePlayerSaveData ();
		if (data != null) {
			bool isStoryMode = data.saveGameType == 9;
			if(isStoryMode)
				SetUpDealerPlayerNamesWins(data);
			LobbyButtons.LB.ToggleSocialSignIn (true);
			setupSinglePlayer ();
			PlayerProperties.PlayerProp.loadType = LoadType.LOAD_GAME;
			
			
			if(!isStoryMode ){
				StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));	
			}else{	
				if(data.customGame){
					PlayerProperties.PlayerProp.loadType = LoadType.LOAD_CUSTOM;
					PlayerProperties.PlayerProp.isCustomGame = true;
				}
				StartCoroutine (LoadFromMainMenu ("ChooseDealer"));				
			}
		}
	}
	
	/// <summary>
	/// Loads the fixed debug save file straight into the game table.
	/// </summary>
	public void loadDebugSinglePlayer(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		setupSinglePlayer ();
		PlayerProperties.PlayerProp.LOAD_SAVE_FILE = "NewGameDebug.dat";
		PlayerProperties.PlayerProp.loadType = LoadType.LOAD_GAME;		
		StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));
	}


	public void StartUpMultiPlayer(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));
	}

	/// <summary>
	/// Loads a save chosen by file name; LOAD_SAVE_FILE and loadType must be set before the scene
	/// loads so the next scene can read them.
	/// </summary>
	public void loadSinglePlayer(string loadName){
		PlayerProperties.PlayerProp.LOAD_SAVE_FILE = loadName;	
		PlayerProperties.PlayerProp.loadType = LoadType.LOAD_NAMED;
		LobbyButtons.LB.ToggleSocialSignIn (true);
		setupSinglePlayer ();	
		StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));
		Debug.Log ("Loading Saved Game: " + PlayerProperties.PlayerProp.LOAD_SAVE_FILE);
	}

	public void LoadMainMenuCorutine(string loadScene){
		StartCoroutine (LoadFromMainMenu (loadScene));
	}	
	/// <summary>
	/// While activation is held off, Unity stops the async load at 0.9 progress and isDone stays
	/// false. The loop releases activation once progress reaches 0.9, then keeps yielding one frame
	/// at a time until the scene has switched.
	/// </summary>
	private IEnumerator LoadFromMainMenu(string loadScene){
		ao = SceneManager.LoadSceneAsync (loadScene);
		ao.allowSceneActivation = false;
		while (!ao.isDone) {
			if(ao.progress == 0.9f){
				ao.allowSceneActivation = true;
			}
			yield return null;
		}

	}

	/// <summary>
	/// Turning on offline mode before CreateRoom lets Photon create the room locally rather than on
	/// a server.
	/// </summary>
	public void SetUpPhotonForSinglePlayer (){
		PlayerProperties.PlayerProp.RECONNECTING = false;
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom ("SinglePlayer");
	}

	/// <summary>
	/// Deletes the first file in the persistent data folder whose name matches exactly. The list
	/// button is destroyed whether or not a match was found.
	/// </summary>
	public void deleteSingleSave(string savename, GameObject button){
		Debug.Log ("Looking For: " + savename);
		DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
		FileInfo[] info = dir.GetFiles("*.*");
		for(int i = 0; i < info.Length; i++){
			if(info[i].Name == savename){
				File.Delete(Application.persistentDataPath + "/" + info[i].Name);
				Debug.Log ("FIle was found and deleted: " + Application.persistentDataPath + "/" + info[i].Name);
				break;
			}
		}
		Destroy (button);
	}

	public void clickJoinRoom(){
	}

	/// <summary>
	/// Unity destroys the children at the end of the frame, so they still appear in the hierarchy
	/// until then.
	/// </summary>
	private void removeButtons(Transform trans){
		foreach (Transform child in trans) {
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Page layout comes from the CT_Story_Board_Book entry at index iLevel. A StoryImages[0] other
	/// than "NONE" means the page uses a per-page image list; otherwise spriteLocation and
	/// topSpriteLocation, when not "NONE", give the main and top images. With more than one story
	/// text, Forward goes to continueStory page 1 and Skip is shown; with a single text, the table
	/// rules are shown at once and Forward starts the level.
	/// </summary>
	public void setupStoryBoard(int iLevel){		
		STORYBOARD_LEVEL = iLevel;
		STORYBOARD_PAGE = -1;
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_STORYBOARD_OPEN);

		storyBoardBook sb = storyBoardBook.Load("CT_Story_Board_Book");

		bool isStoryImages = false;
		bool isTopImage = false;
		bool isStoryImagesTop = sb.StoryBoardPages[iLevel].StoryImages[0] != "NONE";
		if(isStoryImagesTop){ ///First image is the top image array location
			isStoryImages = true;
		}else if(sb.StoryBoardPages[iLevel].spriteLocation != "NONE"){
			StoryImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].spriteLocation);
			isStoryImages = true;
			if(sb.StoryBoardPages[iLevel].topSpriteLocation != "NONE"){			
				TopImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].topSpriteLocation);
				isTopImage = true;
			}
		}else if(sb.StoryBoardPages[iLevel].topSpriteLocation != "NONE"){
			TopImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].topSpriteLocation);
			isTopImage = true;
		}
	


		StoryText.text = sb.StoryBoardPages[iLevel].StoryTexts[0];

		// Multi-page story: only the story image is shown, and the rules stay hidden until the
		// last page.
		if(sb.StoryBoardPages[iLevel].StoryTexts.Length > 1){//if there are more pages to story
			toggleSkipButton(true, iLevel); //have option to skip if desired

			if(isStoryImagesTop){				
				TopImage.gameObject.SetActive(false);
				StoryImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].StoryImages[0]);
				StoryImage.gameObject.SetActive(true);					
			}else{
				StoryImage.gameObject.SetActive(isStoryImages);
				TopImage.gameObject.SetActive(false);
			}
			LevelRulesText.gameObject.SetActive(false);
			LevelRulesTextLarge.gameObject.SetActive(false);
			
			storyBoardBack = delegate{closeStoryBoard();};			
			BackButton.onClick.RemoveAllListeners();
			BackButton.onClick.AddListener (storyBoardBack);
			
			storyBoardForward = delegate{continueStory(1, iLevel);};
			ForwardButton.image.sprite = StorySprites[8];
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener (storyBoardForward);
		}else{///If not more story load the table rules
			toggleSkipButton(false, iLevel);
			if(isStoryImagesTop){				
				TopImage.gameObject.SetActive(true);
				TopImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].StoryImages[0]);
				StoryImage.gameObject.SetActive(false);
			}else{
				StoryImage.gameObject.SetActive(false);
				TopImage.gameObject.SetActive(isTopImage);				
			}
			
			if(!isTopImage){
				LevelRulesTextLarge.text = PlayerProperties.PlayerProp.getTableRulesString(iLevel);
				LevelRulesTextLarge.gameObject.SetActive(true);
				LevelRulesText.gameObject.SetActive(false);
			}else{
				LevelRulesTextLarge.gameObject.SetActive(false);
				LevelRulesText.text = PlayerProperties.PlayerProp.getTableRulesString(iLevel);
				LevelRulesText.gameObject.SetActive(true);
			}

			storyBoardBack = delegate{closeStoryBoard();};			
			BackButton.onClick.RemoveAllListeners();
			BackButton.onClick.AddListener (storyBoardBack);
			
			storyBoardForward = delegate{startStoryMode(iLevel);};
			ForwardButton.image.sprite = StorySprites[9];
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener (storyBoardForward);
		}
		StoryBoard.SetActive (true);
	}
	/// <summary>
	/// Shows StoryTexts[pageNum]; if pages remain after it, the story image is shown and Forward
	/// goes to the next page. Otherwise this is the last page: the rules are shown and Forward
	/// starts the level. With three texts, page 0 is shown by setupStoryBoard, page 1 here has 2
	/// &gt; 1 and continues, and page 2 has 2 &gt; 2 false, so the rules and start action appear.
	/// </summary>
	public void continueStory(int pageNum, int iLevel){
		storyBoardBook sb = storyBoardBook.Load("CT_Story_Board_Book");
		StoryText.text = sb.StoryBoardPages[iLevel].StoryTexts[pageNum];

		bool isStoryImagesTop = sb.StoryBoardPages[iLevel].StoryImages[0] != "NONE";
		
		if(sb.StoryBoardPages[iLevel].StoryTexts.Length-1 > pageNum){
			if(isStoryImagesTop){
				StoryImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].StoryImages[pageNum]);
				StoryImage.gameObject.SetActive(true);
				TopImage.gameObject.SetActive(false);
				LevelRulesText.gameObject.SetActive(false);
				LevelRulesTextLarge.gameObject.SetActive(false);
			}else{			
				StoryImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].spriteLocation);
				StoryImage.gameObject.SetActive(true);
				TopImage.gameObject.SetActive(false);
				LevelRulesText.gameObject.SetActive(false);
				LevelRulesTextLarge.gameObject.SetActive(false);
			}
			
			// Back from page 1 or later returns to the previous page; from page 0 it closes the
			// board.
			if(pageNum > 0){
				STORYBOARD_PAGE = pageNum -1;
				storyBoardBack = delegate{continueStory(pageNum-1,iLevel);};			
			}else{
				STORYBOARD_PAGE = -1;
				storyBoardBack = delegate{closeStoryBoard();};
			}
			BackButton.onClick.RemoveAllListeners();
			BackButton.onClick.AddListener (storyBoardBack);
			
			storyBoardForward = delegate{continueStory(pageNum+1,iLevel);};
			ForwardButton.image.sprite = StorySprites[8];
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener (storyBoardForward);

			toggleSkipButton(true, iLevel);
		}else{///Next page then deal
			// On the last page the top image comes from StoryImages[pageNum] when that index
			// exists and is not "SKIP", otherwise from topSpriteLocation; with neither, the large
			// rules text is used.
			bool isTopImage = false;
			if(isStoryImagesTop){
				if(pageNum < sb.StoryBoardPages[iLevel].StoryImages.Length && 
				   sb.StoryBoardPages[iLevel].StoryImages[pageNum] != "SKIP"){
					TopImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].StoryImages[pageNum]);
					isTopImage = true;
				}				
			}else if(sb.StoryBoardPages[iLevel].topSpriteLocation != "NONE"){
				TopImage.sprite = Resources.Load<Sprite>(sb.StoryBoardPages[iLevel].topSpriteLocation);
				isTopImage = true;
			}


			if(!isTopImage){
				LevelRulesTextLarge.text = PlayerProperties.PlayerProp.getTableRulesString(iLevel);
				LevelRulesTextLarge.gameObject.SetActive(true);
				LevelRulesText.gameObject.SetActive(false);
			}else{
				LevelRulesTextLarge.gameObject.SetActive(false);
				LevelRulesText.text = PlayerProperties.PlayerProp.getTableRulesString(iLevel);
				LevelRulesText.gameObject.SetActive(true);
			}
			TopImage.gameObject.SetActive(isTopImage);
			StoryImage.gameObject.SetActive(false);
			
			if(pageNum >= 0){
				STORYBOARD_PAGE = pageNum -1;
				storyBoardBack = delegate{continueStory(pageNum-1,iLevel);};			
			}else{
				STORYBOARD_PAGE = -1;
				storyBoardBack = delegate{closeStoryBoard();};
			}
			BackButton.onClick.RemoveAllListeners();
			BackButton.onClick.AddListener (storyBoardBack);
			
			storyBoardForward = delegate{startStoryMode(iLevel);};
			ForwardButton.image.sprite = StorySprites[9];
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener (storyBoardForward);

			toggleSkipButton(false, iLevel);
		}
	}
	
	/// <summary>
	/// When shown, Skip starts the given level at once, passing over the remaining story pages.
	/// </summary>
	private void toggleSkipButton(bool toggle, int ilevel){
		if(toggle){
			SkipButton.gameObject.SetActive(true);
			storyBoardSkip = delegate{startStoryMode(ilevel);};
			SkipButton.onClick.RemoveAllListeners();
			SkipButton.onClick.AddListener (storyBoardSkip);
		}else{
			SkipButton.gameObject.SetActive(false);
		}
	}
	
	public void closeStoryBoard(){
		StoryBoard.SetActive (false);
	}
	public void closeLevelSelect(){
		LevelSelectPanel.SetActive (false);
	}

	public void ToggleDebug(){
		DebugTools.SetActive (!DebugTools.activeSelf);
	}

	public void loadLeaderBoardGame(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
		setupSinglePlayer ();
		PlayerProperties.PlayerProp.loadType = LoadType.LOAD_LEADERBOARD;
		PlayerProperties.PlayerProp.isLeaderBoardGame = true;
		if(!PlayerProperties.PlayerProp.LBSave.atDealerPicker)
			StartCoroutine (LoadFromMainMenu (LevelManager.CUTTHROAT));
		else
			StartCoroutine (LoadFromMainMenu ("ChooseDealer"));//Dealer Picker
	}

	public void CloseLoadingPanel(){
		LobbyButtons.LB.ToggleSocialSignIn (false);
	}

	public void ShowWaitingPanel(){
		LobbyButtons.LB.ToggleSocialSignIn (true);
	}

	/// <summary>
	/// Takes the next name from the NameGenerator on this object. With randomDigit, it appends a
	/// number from 1 to 9999, since the upper bound of the integer Random.Range is exclusive.
	/// Drawing 69, 666 or 6969 rerolls the number from 70 to 665.
	/// </summary>
	public string GetRandomGeneratorName(bool randomDigit){		
		NameGenerator namegen = base.gameObject.GetComponent<NameGenerator> ();
		string name = namegen.GetNextRandomName ();
		if (randomDigit) {
			int number = Random.Range (1, 10000);
			if (number == 69 || number == 666 || number == 6969) {
				number = Random.Range (70, 666);
			}
			name += number;
		}
		return name;
	}

	/// <summary>
	/// Logs dialogue entries 0, 4, 6 and the last entry for every character. Each character needs
	/// at least seven entries, or index 6 throws.
	/// </summary>
	public void DebugDialogue(){
		CharacterDialogueXML charDialogue = CharacterDialogueXML.Load("CharacterDialogueXML");
		for(int i =0; i < charDialogue.CharatersDialogueArray.Length; i++){
			string name = charDialogue.CharatersDialogueArray[i].CTName;

			string dialogue = charDialogue.CharatersDialogueArray[i].Dialogue[0];
			Debug.Log("Dialogue for: " + name + " AverageHand: " + dialogue);

			dialogue = charDialogue.CharatersDialogueArray[i].Dialogue[4];
			Debug.Log("Dialogue for: " + name + " BadHand: " + dialogue);

			dialogue = charDialogue.CharatersDialogueArray[i].Dialogue[6];
			Debug.Log("Dialogue for: " + name + " TauntGreet: " + dialogue);

			dialogue = charDialogue.CharatersDialogueArray[i].Dialogue[charDialogue.CharatersDialogueArray[i].Dialogue.Length-1];
			Debug.Log("Dialogue for: " + name + " YouDeal: " + dialogue);
		}
	}

}
