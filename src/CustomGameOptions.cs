/*
 * Drives the custom-game setup screen: sliders and toggles write scoring rules straight into
 * Dealer's static settings as the player changes them. Opponent pickers keep two chosen AI
 * characters, as an index shared by OpponentList, OpponentButtons and getOpponentName, plus their
 * names. openCustomGame first offers to resume a saved game, otherwise it shows these options.
 * StartCustomGame, or setupTableRandomCustomGame with shuffled opponents, then re-reads the
 * controls into Dealer and passes the two names on. StartCustomGame also switches PlayerProperties
 * into single-player custom mode with two AI players and asks the lobby to load ChooseDealer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

using UnityEngine.SceneManagement;

public class CustomGameOptions : MonoBehaviour {

	[SerializeField]
	private Text WinningScore; 
	[SerializeField]
	private Slider WinningScoreSlider; 
	[SerializeField]
	private Text TourneyWins; 
	[SerializeField]
	private Slider TourneyWinsSlider; 
	[SerializeField]
	private Text BagsText; 
	[SerializeField]
	private Slider TourneyBagsSlider;
	[SerializeField]
	private Text Blind6Text; 
	[SerializeField]
	private Slider Blind6Slider; 
	[SerializeField]
	private GameObject OpponentsPanel;
	[SerializeField]
	private GameObject WaitingPanel;
	[SerializeField]
	private GameObject LoadSaveCustom;
	[SerializeField]
	private Text LoadSaveCustomText; 
	[SerializeField]
	private GameObject CustomGamePanel;
	[SerializeField]
	private GameObject LeaderBoardPanel;
	[SerializeField]
	private Button StartGame;
	[SerializeField]
	private Image Opponent1;
	/// <summary>
	/// The default names are those of indices 0 and 1 in getOpponentName, matching the initial
	/// Opponent1ID (0) and Opponent2ID (1).
	/// </summary>
	private string Opponent1Name = "Mico";
	private string Opponent2Name = "Grandfather";
	[SerializeField]
	private Image Opponent2;
	[SerializeField]
	private Sprite[] OpponentList;
	[SerializeField]
	private Toggle BagToggle;
	[SerializeField]
	private Toggle JackClubs;
	[SerializeField]
	private Toggle JackDiamonds;
	[SerializeField]
	private Toggle JackHearts;
	[SerializeField]
	private GameObject[] OpponentButtons;

	/// <summary>
	/// Which slot (1 or 2) the picker panel is filling; setOpponent1 and setOpponent2 set it.
	/// </summary>
	private int setOpponent;
	private int Opponent1ID;
	private int Opponent2ID = 1;
	/// <summary>
	/// Index of the other slot's character, which SetRandomOpponent leaves out of its draw.
	/// </summary>
	private int potentialRandom;

	/// <summary>
	/// Start stays locked only when custom games are neither unlocked nor purchased and the
	/// single-player level is below 1.
	/// </summary>
	void OnEnable(){
		if (!PlayerProperties.CUSTOMGAMEUNLOCKED && !PlayerProperties.CUSTOMGAMEPURCHASED){
			if ((int)PlayerProperties.SINGLE_PLAYER_LEVEL < 1){
				StartGame.interactable = false;
			}else {
				StartGame.interactable = true;
			}
		}else {
			StartGame.interactable = true;
		}
	}

	/// <summary>
	/// Slider steps are hundreds: a slider value of 5 shows "500", which setupTableCustomGame later
	/// parses into Dealer.WINNING_SCORE.
	/// </summary>
	public void changeWinningScore(){
		WinningScore.text = (WinningScoreSlider.value * 100f).ToString();
	}
	
	public void changeTourneyWins(){
		TourneyWins.text = TourneyWinsSlider.value.ToString();
	}
		
	/// <summary>
	/// Three-step bag rule: 0 means no bag-out (cap of 1000, no penalty), 1 means -50 at 5 bags,
	/// and any higher value means -100 at 10 bags.
	/// </summary>
	public void changeTourneyBags(){
		if ((int)TourneyBagsSlider.value == 0){
			Dealer.MAX_BAGS = 1000;
			Dealer.BAGOUT_PENALTY = 0;
			BagsText.text = "No Bags";
		}else if ((int)TourneyBagsSlider.value == 1){
			Dealer.MAX_BAGS = 5;
			Dealer.BAGOUT_PENALTY = -50;
			BagsText.text = Dealer.MAX_BAGS.ToString();
		}else{
			Dealer.MAX_BAGS = 10;
			Dealer.BAGOUT_PENALTY = -100;
			BagsText.text = Dealer.MAX_BAGS.ToString();
		}
		
		Debug.Log("Dealer.MAX_BAGS: " + Dealer.MAX_BAGS);
	}
	
		
	/// <summary>
	/// The slider and Dealer swap two codes: slider -1 stores MAX_BLIND6 0, shown as ∞, and slider
	/// 0 stores -1, shown as None. Any other value is stored as is, e.g. 3 stores 3.
	/// </summary>
	public void changeBlind6(){
		if ((int)Blind6Slider.value == -1){
			Dealer.MAX_BLIND6 = 0;
			Blind6Text.text = "∞";
		}else if ((int)Blind6Slider.value == 0){
			Dealer.MAX_BLIND6 = -1;
			Blind6Text.text = "None";
		}else {
			Dealer.MAX_BLIND6 = (int)Blind6Slider.value;
			Blind6Text.text = Dealer.MAX_BLIND6.ToString();
		}
		
		Debug.Log("Dealer.MAX_BLIND6: " + Dealer.MAX_BLIND6);
	}

	/// <summary>
	/// Before the picker opens, the other slot's character button is disabled and this slot's
	/// current one re-enabled, so the panel offers no way to pick the same character for both
	/// slots. leaveDisabled keeps CustomPlayerUnlock.OnEnable from flagging a level-gated disabled
	/// button as random-allowed. The panel is toggled, so a second call closes it.
	/// </summary>
	public void toggleOpponentsPanel(int Opponent){
		if (Opponent == 1){
			OpponentButtons[Opponent2ID].GetComponent<Button>().interactable = false;
			OpponentButtons[Opponent2ID].GetComponent<CustomPlayerUnlock>().leaveDisabled = true;
			SetDisabledColor(Opponent2ID);
			
			OpponentButtons[Opponent1ID].GetComponent<Button>().interactable = true;
			OpponentButtons[Opponent1ID].GetComponent<CustomPlayerUnlock>().leaveDisabled = false;
			potentialRandom = Opponent2ID;
		}else {
			OpponentButtons[Opponent2ID].GetComponent<Button>().interactable = true;
			OpponentButtons[Opponent2ID].GetComponent<CustomPlayerUnlock>().leaveDisabled = false;

			OpponentButtons[Opponent1ID].GetComponent<Button>().interactable = false;
			OpponentButtons[Opponent1ID].GetComponent<CustomPlayerUnlock>().leaveDisabled = true;
			SetDisabledColor(Opponent1ID);
			potentialRandom = Opponent1ID;
		}
		OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
	}
	
	/// <summary>
	/// Greys a disabled button only once; the disableColorChanged flag on CustomPlayerUnlock stops
	/// the colour being re-applied.
	/// </summary>
	private void SetDisabledColor(int oppID){
		if (!OpponentButtons[oppID].GetComponent<CustomPlayerUnlock>().disableColorChanged){
			ColorBlock cb = OpponentButtons[oppID].GetComponent<Button>().colors;
			cb.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
			OpponentButtons[oppID].GetComponent<Button>().colors = cb;
			OpponentButtons[oppID].GetComponent<CustomPlayerUnlock>().disableColorChanged = true;
		}
	}
	
	public void setOpponent1(){
		setOpponent = 1;
		toggleOpponentsPanel(setOpponent);
	}
	
	public void setOpponent2(){
		setOpponent = 2;
		toggleOpponentsPanel(setOpponent);
	}
	
	/// <summary>
	/// A character button calls this with its index. setOpponent picks the slot, so setOpponent1 or
	/// setOpponent2 has to run first; the initial value 0 falls through to slot 2.
	/// </summary>
	public void setOpponents(int character){
		if (setOpponent == 1){
			Opponent1.sprite = OpponentList[character];
			Opponent1ID = character;
			Opponent1Name = getOpponentName(character);
		}else {
			Opponent2.sprite = OpponentList[character];
			Opponent2ID = character;
			Opponent2Name = getOpponentName(character);
		}
		OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
		
	}
	
	/// <summary>
	/// Works in two passes: the first counts eligible buttons (interactable, random-allowed and not
	/// the other slot's character) to size the array, and the second fills it with their indices.
	/// One of them is then picked uniformly. E.g. with eligible indices {0,3,5}, Random.Range(0,3)
	/// returning 2 selects character 5.
	/// </summary>
	public void SetRandomOpponent(){
		int cCount = 0;
		for (int i = 0; i < OpponentButtons.Length; i++){
			if (OpponentButtons[i].GetComponent<Button>().interactable && OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed && potentialRandom != i){
				cCount++;
			}
		}
		
		int[] ids = new int[cCount];
		
		int thisVID = 0;
		for (int i = 0; i < OpponentButtons.Length; i++){
			if (OpponentButtons[i].GetComponent<Button>().interactable && OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed && potentialRandom != i){
				ids[thisVID] = i;
				thisVID++;
			}
		}
		thisVID = UnityEngine.Random.Range(0, ids.Length); 
		thisVID = ids[thisVID];
		
		if (setOpponent == 1){
			Opponent1.sprite = OpponentList[thisVID];
			Opponent1ID = thisVID;
			Opponent1Name = getOpponentName(thisVID);
		}else {
			Opponent2.sprite = OpponentList[thisVID];
			Opponent2ID = thisVID;
			Opponent2Name = getOpponentName(thisVID); 
		}
		OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
	}
	
	/// <summary>
	/// Draws two distinct opponents from every random-allowed button, whether or not it is
	/// interactable, using a Fisher-Yates shuffle. Each position i is swapped with a random
	/// position from i to the end, and the first two entries are taken. At least two random-allowed
	/// characters are required. Only the names change; sprites and IDs stay as they were.
	/// </summary>
	public void SetRandomOpponents(){
		int cCount = 0;
		for (int i = 0; i < OpponentButtons.Length; i++){
			if (OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed){
				cCount++;
			}
		}
		
		int[] ids = new int[cCount];
		
		int thisID = 0;
		for (int i = 0; i < OpponentButtons.Length; i++){
			if (OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed){
				ids[thisID] = i;
				thisID++;
			}
		}
		
		for (int i = 0; i < ids.Length; i++)
		{
			int temp = ids[i];
			int randomIndex = UnityEngine.Random.Range(i, ids.Length);
			ids[i] = ids[randomIndex];
			ids[randomIndex] = temp;
		}

		Opponent1Name = getOpponentName(ids[0]);
		Opponent2Name = getOpponentName(ids[1]);

		OpponentsPanel.SetActive(false);
		CustomGamePanel.SetActive(false);
	}
	
	/// <summary>
	/// Maps a character index to its name. An unknown index logs an error and returns an empty
	/// string.
	/// </summary>
	private string getOpponentName(int character){
		string retValue = string.Empty;
		switch (character){
			case 0: 
				retValue = "Mico";
				break;
			case 1: 
				retValue = "Grandfather";
				break;
			case 2: 
				retValue = "Gunder";
				break;
			case 3: 
				retValue = "Ragnus";
				break;
			case 4: 
				retValue = "Akil";
				break;
			case 5:
				retValue = "Humayra";
				break;
			case 6: 
				retValue = "Ganbataar";
				break;
			case 7: 
				retValue = "Zolin";
				break;
			case 8: 
				retValue = "Icnoyotl";
				break;
			case 9: 
				retValue = "Bat-Erdene";
				break;
			case 10: 
				retValue = "Ami";
				break;
			case 11: 
				retValue = "Soke Rin";
				break;
			default:
				Debug.LogError("DIdnt find name");
				break;
		}
		
		return retValue;
	}
	
	
	/// <summary>
	/// When a saved game file exists, the lobby is asked to describe it, and a non-empty result
	/// shows the resume prompt with that text. An exception instead calls
	/// DeleteStoryCustomGame(true) and opens the options; an empty result, or no file, opens the
	/// options as well.
	/// </summary>
	public void openCustomGame(){
		if (File.Exists(Application.persistentDataPath + "/game.dat")){
			string oldNames = string.Empty;
			try {
				oldNames = CTLobbyManager.LM.SetLoadScreenText();
			}catch (System.Exception x){
				Debug.Log("openCustomGame: " + x);
				oldNames = string.Empty;
				PlayerProperties.PlayerProp.DeleteStoryCustomGame(true);
				openCustomOptions();
			}
			
			if (oldNames != string.Empty){
				CustomGamePanel.SetActive(true);
				LeaderBoardPanel.SetActive(false);
				
				LoadSaveCustomText.text = oldNames;
				LoadSaveCustom.SetActive(true);
			}else {
				openCustomOptions();
			}
		}else {
			openCustomOptions();
		}
	}
	
	public void closeCustomOptions(){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the resume prompt, if it is showing, so it does not stay over the options.
	/// </summary>
	public void openCustomOptions(){
		if (LoadSaveCustom.activeSelf){
			LoadSaveCustom.SetActive(false);
		}
		gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Any existing saved game is first removed through DeleteStoryCustomGame(false). The
	/// single-player flags and table rules are then set before GameInitiated is raised and
	/// ChooseDealer loads.
	/// </summary>
	public void StartCustomGame(){
		if (File.Exists(Application.persistentDataPath + "/game.dat")){
			PlayerProperties.PlayerProp.DeleteStoryCustomGame(false);
		}
		setupCustomSinglePlayer();
		setupTableCustomGame();
		
		PlayerProperties.PlayerProp.GameInitiated = true;
		
		CTLobbyManager.LM.LoadMainMenuCorutine ("ChooseDealer");
	}
	
	/// <summary>
	/// Prepares the lobby through SetUpPhotonForSinglePlayer and marks the session as a
	/// single-player custom game against two AI players.
	/// </summary>
	private void setupCustomSinglePlayer(){
		CTLobbyManager.LM.SetUpPhotonForSinglePlayer();
		PlayerProperties.SINGLE_PLAYER = true;
		PlayerProperties.PlayerProp.NUM_AI_PLAYERS = 2;
		
		PlayerProperties.PlayerProp.isCustomGame = true;
	}
	
	/// <summary>
	/// With per-bag negative scoring on, the bag-out cap is lifted (1000, no penalty) and the
	/// slider is locked. Turning it off reapplies the slider's current step, using the same mapping
	/// as changeTourneyBags.
	/// </summary>
	public void toggleBagPenalty(){
		Dealer.BAGS_ADD_NEGATIVE_SCORE = BagToggle.isOn;
		
		if (Dealer.BAGS_ADD_NEGATIVE_SCORE){
			TourneyBagsSlider.interactable = false;
			Dealer.MAX_BAGS = 1000;
			Dealer.BAGOUT_PENALTY = 0;
			BagsText.text = "-10/Bag";
		}else {
			TourneyBagsSlider.interactable = true;
			if ((int)TourneyBagsSlider.value == 0){
				Dealer.MAX_BAGS = 1000;
				Dealer.BAGOUT_PENALTY = 0;
				BagsText.text = "No Bags";
			}else if ((int)TourneyBagsSlider.value == 1){
				Dealer.MAX_BAGS = 5;
				Dealer.BAGOUT_PENALTY = -50;
				BagsText.text = Dealer.MAX_BAGS.ToString();
			}else{
				Dealer.MAX_BAGS = 10;
				Dealer.BAGOUT_PENALTY = -100;
				BagsText.text = Dealer.MAX_BAGS.ToString();
			}
		}
		
		Debug.Log("Dealer.BAGS_ADD_NEGATIVE_SCORE: " + BagToggle.isOn);
		
	}
	
	/// <summary>
	/// The string "null", not a null reference, marks a jack rule as off; CustomRulesPanel checks
	/// for it. MAX_JACKS moves by one on each toggle event.
	/// </summary>
	public void toggleJackHearts(){
		if (JackHearts.isOn){
			Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
			Dealer.LOSE_BAG_AWARD = -1;
			Dealer.MAX_JACKS = Dealer.MAX_JACKS + 1;
		}else {
			Dealer.LOSE_BAG_NAME0 = "null";
			Dealer.LOSE_BAG_AWARD = 0;
			Dealer.MAX_JACKS = Dealer.MAX_JACKS - 1;
		}
			
		Debug.Log("toggleJackHearts: " + Dealer.LOSE_BAG_NAME0 + " Dealer.MAX_JACKS: " + Dealer.MAX_JACKS);
	}
	
	/// <summary>
	/// Clubs and Diamonds share CATCH_AWARD_MAX: it is 10 while either is on, and it is reset to 0
	/// only when turning one off leaves the other off too.
	/// </summary>
	public void toggleJackClubs(){
		if (JackClubs.isOn){
			Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
			Dealer.CATCH_AWARD_MAX = 10;
			Dealer.MAX_JACKS = Dealer.MAX_JACKS + 1;
		}else {
			Dealer.CATCH_AWARD_NAME0 = "null";
			if (!JackDiamonds.isOn){
				Dealer.CATCH_AWARD_MAX = 0;
			}
			Dealer.MAX_JACKS = Dealer.MAX_JACKS - 1;
		}
		
		Debug.Log("toggleJackClubs: " + Dealer.CATCH_AWARD_NAME0 + " Dealer.MAX_JACKS: " + Dealer.MAX_JACKS);
	}
	
	public void toggleJackDiamonds(){
		
		if (JackDiamonds.isOn){
			Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
			Dealer.CATCH_AWARD_MAX = 10;
			Dealer.MAX_JACKS = Dealer.MAX_JACKS + 1;
		}else {
			Dealer.CATCH_AWARD_NAME1 = "null";
			if (!JackClubs.isOn){
				Dealer.CATCH_AWARD_MAX = 0;
			}
			Dealer.MAX_JACKS = Dealer.MAX_JACKS - 1;
		}
		
		Debug.Log("toggleJackDiamonds: " + Dealer.CATCH_AWARD_NAME1 + " Dealer.MAX_JACKS: " + Dealer.MAX_JACKS);
	}
	
	/// <summary>
	/// The bag rule is derived again from the current controls, so Dealer matches the screen even
	/// if no slider event fired. int.Parse relies on the change handlers having written whole
	/// numbers into both texts.
	/// </summary>
	public void setupTableCustomGame(){
		Dealer.WINNING_SCORE = int.Parse(WinningScore.text);
		Dealer.DOUBLIN_WINS = int.Parse(TourneyWins.text);
		if	(Dealer.BAGS_ADD_NEGATIVE_SCORE || (int)TourneyBagsSlider.value == 0){
			Dealer.MAX_BAGS = 1000;
			Dealer.BAGOUT_PENALTY = 0;
		}else if ((int)TourneyBagsSlider.value == 1){
			Dealer.MAX_BAGS = 5;
			Dealer.BAGOUT_PENALTY = -50;
		}else {
			Dealer.MAX_BAGS = 10;
			Dealer.BAGOUT_PENALTY = -100;
		}
		
		PlayerProperties.PlayerProp.currentTableLevel = -1;
	
		PlayerProperties.PlayerProp.setupTableCustomNames(Opponent1Name, Opponent2Name);
	
	}
	
	/// <summary>
	/// Uses the same rule setup as setupTableCustomGame, but SetRandomOpponents draws both
	/// opponents and also closes the picker and custom panels.
	/// </summary>
	public void setupTableRandomCustomGame(){
		Dealer.WINNING_SCORE = int.Parse(WinningScore.text);
		Dealer.DOUBLIN_WINS = int.Parse(TourneyWins.text);
		if	(Dealer.BAGS_ADD_NEGATIVE_SCORE || (int)TourneyBagsSlider.value == 0){
			Dealer.MAX_BAGS = 1000;
			Dealer.BAGOUT_PENALTY = 0;
		}else if ((int)TourneyBagsSlider.value == 1){
			Dealer.MAX_BAGS = 5;
			Dealer.BAGOUT_PENALTY = -50;
		}else {
			Dealer.MAX_BAGS = 10;
			Dealer.BAGOUT_PENALTY = -100;
		}

		PlayerProperties.PlayerProp.currentTableLevel = -1;

		SetRandomOpponents();

		PlayerProperties.PlayerProp.setupTableCustomNames(Opponent1Name, Opponent2Name);
	}
	
}
