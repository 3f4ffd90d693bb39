/*
 * Fills in and runs the score summary panel shown between hands and at the end of a game or
 * tourney, for up to three seat positions. setAllPlayerValues is the entry point: it resets the
 * flags and black spots, records the end state in endOfTourney, routes each player to the per-seat
 * setter by GuiPos, then shows the panel. animateEndTourneyPanel, clickToClose and the
 * IsGameOver/IsTourneyOver checks read that same endOfTourney value later, so it must be set
 * before they run. The imagesSet flags are shared between SetupImages and the seat setters, so a
 * portrait pushed in through SetupImages is not replaced when a later summary is filled in. A
 * separate award panel under the same transform is filled from short award codes.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using static Game;
using static CardSoundFX;
using static PlayerTaunts;
using System;


public class Summary : MonoBehaviour {
	/// <summary>
	/// Indexed by column: 0 bid, 1 tricks, 2 bags this hand, 3 catch award or lost-bag award, 4 bag
	/// penalty, 5 hand total, 6 running score. The seat 2 and 3 arrays also use index 7 for the
	/// player's name.
	/// </summary>
	public Text[] Player1SumText;
	public Text[] Player2SumText;
	public Text[] Player3SumText;
	
	/// <summary>
	/// One bonus marker per seat, indexed 0, 1 and 2 for seats 1, 2 and 3.
	/// </summary>
	public GameObject[] BagBonusImages;
	
	/// <summary>
	/// The numeric order matters because the code compares members with &gt; : values above
	/// ENDGAME_SWASHBUCKLING mean a game ended, and values above ENDGAME_WIN mean the tourney
	/// ended.
	/// </summary>
	public enum EndGameType
	{
		NO_ENDGAME = -1,
		ENDGAME_SWASHBUCKLING = 0,
		ENDGAME_LOSE = 1,
		ENDGAME_WIN = 2,
		ENDGAME_LOSE_TOURNEY = 3,
		ENDGAME_WIN_TOURNEY = 4
	}
	/// <summary>
	/// Set on each setAllPlayerValues call and read by the seat setters, the close handler and the
	/// end-of-tourney animation.
	/// </summary>
	EndGameType endOfTourney; 
	
	public GameObject BlackSpot1;
	public GameObject Pos1Image;
	public GameObject FlagPlayer;
	public Text FlagPlayerText;
	
	public GameObject Pos2Image;
	public GameObject FlagSumChar2;
	public Text FlagSumChar2Text;
	public GameObject BlackSpot2;
	
	public GameObject Pos3Image;
	public GameObject FlagSumChar3;
	public Text FlagSumChar3Text;
	public GameObject BlackSpot3;

	/// <summary>
	/// Seat index is GuiPos minus 1; a true entry stops the seat setters from reloading that
	/// portrait.
	/// </summary>
	private bool[] imagesSet = new bool[Dealer.MAXPLAYERS];

	/// <summary>
	/// Index 0 is the diamonds gem and index 1 is the spades gem, so the inspector array needs at
	/// least two entries before any award panel is shown.
	/// </summary>
	[SerializeField]
	private Sprite[] gemSprites = new Sprite[0];

	void Awake()
	{
	}

	/// <summary>
	/// Leaving the default NO_ENDGAME means a normal hand summary. ENDGAME_SWASHBUCKLING only stops
	/// the cheer, while any real game end plays a cheer or a losing sound after the achievement
	/// check.
	/// </summary>
	public void setAllPlayerValues(EndGameType theEnd = EndGameType.NO_ENDGAME)
	{
		BlackSpot1.SetActive (false);
		BlackSpot2.SetActive (false);
		BlackSpot3.SetActive (false);
		FlagSumChar2.SetActive (false);
		FlagSumChar3.SetActive (false);
		FlagPlayer.SetActive (false);

		endOfTourney = theEnd;
		if (endOfTourney == EndGameType.ENDGAME_SWASHBUCKLING) { //turn off clapping we need to see the end 
			SoundFXPlayer.WinningCheer (false);
		}else if (endOfTourney > EndGameType.ENDGAME_SWASHBUCKLING) {
			// The first argument is true only for a tourney win; an ordinary win or loss passes
			// false.
			Game.CardGame.CheckGameEndAchievements((endOfTourney == EndGameType.ENDGAME_WIN_TOURNEY), Game.CardGame.WinningPlayer.getID());
			if (endOfTourney == EndGameType.ENDGAME_WIN_TOURNEY) { //last game
				SoundFXPlayer.WinningCheer (true);
			} else if (endOfTourney == EndGameType.ENDGAME_WIN) {
				SoundFXPlayer.WinningCheer (true);
			} else { //dont clap if losing game or tourney
				SoundFXPlayer.LosingSound ();
			}
		} 

		//set player sum
		foreach (Player thePlayer in Dealer.CardDealer.gamePlayers) {
			// GuiPos 1 is the local seat; any other value only logs an error and that player is
			// not shown.
			if(thePlayer.GuiPos == 1){ //local player
				setPlayer1Values(thePlayer);
			}else if(thePlayer.GuiPos == 2){
				setPlayer2Values(thePlayer);
			}else if(thePlayer.GuiPos == 3){
				setPlayer3Values(thePlayer);
			}else{
				Debug.LogError("Didnt find player Pos");
			}
		}

		// In a ranked multiplayer match that is still running, the timer is switched to its
		// summary state; clickToClose switches it back when only one player remains in the room.
		if (PhotonNetworkManager.PNM.IsMultiRankedMatch && !Game.CardGame.IsTourneyOver ()) {
			//this will hide the time on the timer
			PlayerVoices.SetTimerAtSummary (true);
		}
		// Activation comes after all values are written so the panel never appears half filled.
		this.gameObject.SetActive (true);
		SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_SUMMARY_OPEN);
	}

	/// <summary>
	/// Seat 1's tint and flag text depend on endOfTourney; in a plain hand summary the portrait is
	/// greyed and a black spot is shown if the player never made a final bid.
	/// </summary>
	void setPlayer1Values( Player player)
	{
		if (endOfTourney == EndGameType.ENDGAME_SWASHBUCKLING) {
			Pos1Image.GetComponent<Image> ().color = Color.white;	
		} else if (endOfTourney == EndGameType.ENDGAME_LOSE) {
			Pos1Image.GetComponent<Image> ().color = Color.grey;	
		} else if (endOfTourney == EndGameType.ENDGAME_WIN) {
			Pos1Image.GetComponent<Image> ().color = Color.white;	
			FlagPlayerText.text = "Winner";
		} else if (endOfTourney == EndGameType.ENDGAME_LOSE_TOURNEY) {
			Pos1Image.GetComponent<Image> ().color = Color.grey;	
		} else if (endOfTourney == EndGameType.ENDGAME_WIN_TOURNEY) {
			Pos1Image.GetComponent<Image> ().color = Color.white;	
			FlagPlayerText.text = "Tourney Winner";
		} else { //NO_ENDGAME
			Pos1Image.GetComponent<Image> ().color = Color.grey;
			if (!player.hasMadeBidFinal ()) {
				BlackSpot1.SetActive (true);
				SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_BLACKSPOT);
			}
		}

		Player1SumText [0].text = player.getMyBidString ();
		Player1SumText [1].text = player.getTricks ().ToString ();
		Player1SumText[3].text =player.CatchAward.ToString();
		int humanBagAward = 0;

		// Two scoring modes. Without negative bag scoring, a flat BAGOUT_PENALTY applies once the
		// total bags reach MAX_BAGS. Otherwise, for example, 2 bags this hand plus a lost-bag
		// award of 1 gives 3 times CATCH_BAG_PENALTY.
		if (!Dealer.BAGS_ADD_NEGATIVE_SCORE) {
			if (player.getBags () >= Dealer.MAX_BAGS) {
				humanBagAward += Dealer.BAGOUT_PENALTY;
			}
		} else {
			if ((player.GetBagsThisHand + player.looseBagAward) > 0) {
				humanBagAward += (player.GetBagsThisHand + player.looseBagAward) * Dealer.CATCH_BAG_PENALTY;
			}
		}
		Player1SumText [2].text = player.GetBagsThisHand.ToString ();
		// An all-jacks award turns on the bonus marker and keeps the catch award in column 3.
		if (player.awardCardName == "alljacks") {
			BagBonusImages [0].SetActive (true);
		} else {
		
			// The lost-bag award replaces the catch award in column 3 only when it is non-zero and
			// the player has bags, either in total or from this hand.
			if (player.looseBagAward != 0 && (player.getBags () > 0 || player.GetBagsThisHand > 0)) { //human got bags
		
				Player1SumText [3].text = player.looseBagAward.ToString (); 
				BagBonusImages [0].SetActive (true);
			} else {
				Player1SumText [2].text = player.GetBagsThisHand.ToString ();
				BagBonusImages [0].SetActive (false);			
			}
		}
		Player1SumText[4].text = humanBagAward.ToString();
		// The hand total is bid value plus catch award plus bag penalty, for example 50 + 10 + the
		// penalty. It is only shown once every card of the hand has been played; before that the
		// column shows a dash.
		int humanAward = player.getMyBidValue (false) + player.CatchAward + humanBagAward;
		if (Game.CardGame.Num_Cards_Played == Dealer.MAX_NUM_CARDS) {//only set total at hand end
			Player1SumText[5].text = humanAward.ToString();
		} else {
			Player1SumText[5].text = "-";
		}
		Player1SumText[6].text = player.getPlayerScore().ToString();

	}

	/// <summary>
	/// Once a winner exists, every seat other than the winner gets a black spot and a grey tint.
	/// With no winner, only a player without a final bid is marked.
	/// </summary>
	void setPlayer2Values( Player player)
	{
		if (Game.CardGame.WinningPlayer != null) {
			if (Game.CardGame.WinningPlayer.getID () != player.getID ()) {
				BlackSpot2.SetActive (true);
				Pos2Image.GetComponent<Image> ().color = Color.grey;
			} 
	
		} else if(!player.hasMadeBidFinal()){
			BlackSpot2.SetActive (true);
		}
		Player2SumText [7].text = player.GetCutthroatName ();
		Player2SumText [0].text = player.getMyBidString ();
		Player2SumText [1].text = player.getTricks ().ToString ();
		Player2SumText[3].text =player.CatchAward.ToString();
		int aiBagAward = 0;
		if (!Dealer.BAGS_ADD_NEGATIVE_SCORE) {
			if (player.getBags () >= Dealer.MAX_BAGS) {
				aiBagAward += Dealer.BAGOUT_PENALTY;
			}
		} else {
			if ((player.GetBagsThisHand + player.looseBagAward) > 0) {
				aiBagAward += (player.GetBagsThisHand + player.looseBagAward) * Dealer.CATCH_BAG_PENALTY;
			}
		}

		Player2SumText [2].text = player.GetBagsThisHand.ToString ();
		if (player.awardCardName == "alljacks") {
			BagBonusImages [1].SetActive (true);
		} else {
			if (player.looseBagAward != 0 && (player.getBags () > 0 || player.GetBagsThisHand > 0)) {
				Player2SumText [3].text = player.looseBagAward.ToString ();
				BagBonusImages [1].SetActive (true);
			} else {
				Player2SumText [2].text = player.GetBagsThisHand.ToString ();
				BagBonusImages [1].SetActive (false);
			}
		}
		Player2SumText[4].text = aiBagAward.ToString();
		int aiAward = player.getMyBidValue (false) + player.CatchAward + aiBagAward;
		if (Game.CardGame.Num_Cards_Played == Dealer.MAX_NUM_CARDS) {
			Player2SumText [5].text = aiAward.ToString ();
		} else {
			Player2SumText [5].text = "-";
		}
		Player2SumText [6].text = player.getPlayerScore ().ToString ();

		// The portrait is loaded only the first time: an avatar by name for computer players, or a
		// seat-based image for human players.
		if (!imagesSet[1]) {
			if (!player.IsHuman) {
				SetPlayerIcon (Pos2Image, player.GetCutthroatName());
			} else {
				setHumanPlayerIcon (Pos2Image, player.GuiPos);
			}
			imagesSet[1] = true;
		}
	}

	/// <summary>
	/// Same layout and scoring as seat 2, written to the seat 3 text array, bonus marker and
	/// portrait.
	/// </summary>
	void setPlayer3Values( Player player)
	{
		if (Game.CardGame.WinningPlayer != null) {
			if (Game.CardGame.WinningPlayer.getID () != player.getID ()) {
				BlackSpot3.SetActive (true);
				Pos3Image.GetComponent<Image> ().color = Color.grey;
			} 
	
		}  else if(!player.hasMadeBidFinal()){
			BlackSpot3.SetActive (true);
		}
		Player3SumText [7].text = player.GetCutthroatName ();
		Player3SumText [0].text = player.getMyBidString ();
		Player3SumText [1].text = player.getTricks ().ToString ();
		Player3SumText[3].text =player.CatchAward.ToString();
		int aiBagAward = 0;
		if (!Dealer.BAGS_ADD_NEGATIVE_SCORE) {
			if (player.getBags () >= Dealer.MAX_BAGS) {
				aiBagAward += Dealer.BAGOUT_PENALTY;
			}
		} else {
			if ((player.GetBagsThisHand + player.looseBagAward) > 0) {
				aiBagAward += (player.GetBagsThisHand + player.looseBagAward) * Dealer.CATCH_BAG_PENALTY;
			}
		}

		Player3SumText [2].text = player.GetBagsThisHand.ToString ();
		if (player.awardCardName == "alljacks") {
			BagBonusImages [2].SetActive (true);
		} else {
			if (player.looseBagAward != 0 && (player.getBags () > 0 || player.GetBagsThisHand > 0)) {
				
				Player3SumText [3].text = player.looseBagAward.ToString (); 
				BagBonusImages [2].SetActive (true);
			} else {
				Player3SumText [2].text = player.GetBagsThisHand.ToString ();
				BagBonusImages [2].SetActive (false);
			}
		}
		Player3SumText[4].text = aiBagAward.ToString();
		int aiAward = player.getMyBidValue (false) + player.CatchAward + aiBagAward;
		if (Game.CardGame.Num_Cards_Played == Dealer.MAX_NUM_CARDS) {
			Player3SumText[5].text = aiAward.ToString();
		} else {
			Player3SumText[5].text = "-";
		}
		Player3SumText[6].text = player.getPlayerScore().ToString();
		if (!imagesSet[2]) {
			if (!player.IsHuman) {
				SetPlayerIcon (Pos3Image, player.GetCutthroatName());
			} else {
				setHumanPlayerIcon (Pos3Image, player.GuiPos);
			}
			imagesSet[2] = true;
		}
	}

	/// <summary>
	/// True for ENDGAME_LOSE, ENDGAME_WIN, ENDGAME_LOSE_TOURNEY and ENDGAME_WIN_TOURNEY; false for
	/// NO_ENDGAME and ENDGAME_SWASHBUCKLING.
	/// </summary>
	bool IsGameOver{
		get{ return endOfTourney > 0; }
	}

	/// <summary>
	/// True only for ENDGAME_LOSE_TOURNEY and ENDGAME_WIN_TOURNEY.
	/// </summary>
	bool IsTourneyOver{
		get{ return endOfTourney > EndGameType.ENDGAME_WIN;}
	}

	/// <summary>
	/// Closing decides what comes next: after a finished game it moves to the next game or quits,
	/// and otherwise it resets for the next hand.
	/// </summary>
	public void clickToClose()
	{

		ButtonManager.BM.DisableStrikeColors ();
		//prevent early climbers from being dropped durring match screens
		if (PhotonNetworkManager.PNM.SelectedRankedTourneyType >= PhotonNetworkManager.RankedTourneyType.TYPE_ELITE) {
			Game.CardGame.timeOfLastPlay = Time.time;
		}

		// In single player, a storyboard that CheckShowStoryBoard reports as shown takes over, and
		// neither the dealer screen nor quitting is triggered here.
		if (IsGameOver) {
			closeSummary ();
			if (PlayerProperties.SINGLE_PLAYER) {
				if (!Game.CardGame.CheckShowStoryBoard ()) { //start tourney again
					if (!IsTourneyOver) {
						Game.CardGame.loadChooseDealer ();
					} else {
						Game.CardGame.QuitGameFinished ();
					}
				}
			} else {
				if (!IsTourneyOver) {
					SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_SUMMARY_CLOSE);
					Game.CardGame.NextMultiplayerGame ();
				} else {
					Game.CardGame.QuitGameFinished ();
				}
			}
		} else {
			// The swashbuckling case plays the panel's close animation instead of hiding it at
			// once; the reset for the next hand still follows straight away.
			if (endOfTourney == EndGameType.ENDGAME_SWASHBUCKLING) { //backsword swashbuckling
				gameObject.GetComponentInChildren<Animator> ().SetTrigger ("ClosePanel");
			} else {
				closeSummary ();
			}
			if (PlayerProperties.SINGLE_PLAYER) {
				Game.CardGame.clickResetForNextHand ();
			} else {
				PlayerProperties.SHOW_UNITY_AD = false;
				if (PhotonNetwork.room.PlayerCount == 1) { //hide the timer again
					//this will hide the time on the timer
					PlayerVoices.SetTimerAtSummary (false);
				}
				Game.CardGame.clickResetForNextHand ();
			}
		}
	}

	/// <summary>
	/// With a zero total, the fixed amount for the award code is shown, and the gem sprite is set
	/// along with it. A non-zero total is shown as is and leaves the gem sprite unchanged.
	/// </summary>
	public void ShowRewardPanelAtSummary(string awardtype, int awardBonus, int awardTotalAmount)
	{
		//find and setup text
		if (awardTotalAmount == 0) {
			transform.Find ("AwardPanel/Amount/Text").GetComponent<Text> ().text = GetAwardAmount (awardtype);
		} else {
			transform.Find ("AwardPanel/Amount/Text").GetComponent<Text> ().text = awardTotalAmount.ToString ();
		}
		transform.Find ("AwardPanel/Border/scrollbanner/AwardFooter").GetComponent<Text> ().text = GetAwardFooter(awardtype, awardBonus);
		//set active
		transform.Find ("AwardPanel").gameObject.SetActive (true);
	}
	/// <summary>
	/// Sets the gem icon as a side effect. The chapter and story awards return fixed amounts, while
	/// the ranked-match codes only set the diamonds gem and return an empty amount.
	/// </summary>
	string GetAwardAmount(string awardtype)
	{
		if (awardtype == "CC") {//chapter
			transform.Find ("AwardPanel/RewardGem").GetComponent<Image> ().sprite = SpadesGemImage;
			return 50.ToString ();
		} else if (awardtype == "CTM") { //campaign
			transform.Find ("AwardPanel/RewardGem").GetComponent<Image> ().sprite = SpadesGemImage;
			return 200.ToString ();
		} else if (awardtype == "RMW") { //match won
			transform.Find ("AwardPanel/RewardGem").GetComponent<Image> ().sprite = DiamondsGemImage;
			return string.Empty;
		} else if (awardtype == "RMS") { //monthly wins
			transform.Find ("AwardPanel/RewardGem").GetComponent<Image> ().sprite = DiamondsGemImage;
			return string.Empty;
		} else if (awardtype == "RMKO") { //KO win
			transform.Find ("AwardPanel/RewardGem").GetComponent<Image> ().sprite = DiamondsGemImage;
			return string.Empty;
		} else {
			Debug.LogError ("Did not find an award amount");
		}
		return string.Empty;

	}
	/// <summary>
	/// Both read gemSprites by fixed index; see the field for the order.
	/// </summary>
	Sprite SpadesGemImage{ get { return gemSprites [1];}}
	Sprite DiamondsGemImage{ get { return gemSprites [0];}}
	/// <summary>
	/// Builds the caption under the award amount. Ranked-match codes also show a forfeit message
	/// first when the game was won automatically during a pause.
	/// </summary>
	string GetAwardFooter(string awardtype, int awardBonus)
	{
		if (awardtype == "CC") {
			return "Award for Completing the Chapter";
		} else if (awardtype == "CTM") { //complete Tourney
			return "Award for Completing the Story";
		} else if (awardtype == "RMW") {//match won
			if (Game.CardGame.gamePausedAutoWin) {
				Tutorial.tutorialPanel.SetUpHelpBubble ("      You win by forfeit.");
			}
			return "Award for Winning the Match";
		} else if (awardtype == "RMS") { //monthly wins
			if (Game.CardGame.gamePausedAutoWin) {
				Tutorial.tutorialPanel.SetUpHelpBubble ("      You win by forfeit.");
			}
			// Every two straight wins adds 10 percent, capped at 100: a streak of 7 gives 7/2 = 3,
			// so 30 percent, and a streak of 25 gives 120, which is cut to 100.
			int consecBonus = Math.Min ((PlayerProperties.PlayerProp.myStats.streakWins / 2) * 10, 100);
			string award = "+" + consecBonus + "% Award for Consecutive Wins";
			return award;
		} else if (awardtype == "RMKO") { //KO win
			if (Game.CardGame.gamePausedAutoWin) {
				Tutorial.tutorialPanel.SetUpHelpBubble ("      You win by forfeit.");
			}
			string award = "+" + (PhotonNetworkManager.PNM.MultiWinAward) + "% Award for Knock Out";
			return award;
		} else if (awardtype == "RMKOS") { //KO and month win streak, (movingup)
			if (Game.CardGame.gamePausedAutoWin) {
				Tutorial.tutorialPanel.SetUpHelpBubble ("      You win by forfeit.");
			}
			int consecBonus = Math.Min ((PlayerProperties.PlayerProp.myStats.streakWins / 2) * 10, 100);
			// The knock-out bonus is added after the cap, so this total can go above 100.
			consecBonus += PhotonNetworkManager.PNM.MultiWinAward;
			string award = "+" + consecBonus + "% Award for Consecutive Wins and Knock Out";
			return award;
		} else {
			Debug.LogError ("Did not find an award footer");
		}
		return string.Empty;
	}

	public void ClickToCloseAwardPanel()
	{
		SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		transform.Find ("AwardPanel").gameObject.SetActive (false);	
	}

	/// <summary>
	/// Runs after setAllPlayerValues has set endOfTourney. When an opponent wins, the local seat
	/// gets a black spot and that opponent's flag reads "Tourney Winner" if their doublins equal
	/// DOUBLIN_WINS, and "Winner" otherwise.
	/// </summary>
	public void animateEndTourneyPanel()
	{
		if (endOfTourney == EndGameType.ENDGAME_SWASHBUCKLING) {
			SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_SWASHBUCKLING );
			Pos1Image.gameObject.GetComponentInChildren<Animator> ().SetTrigger("Bounce");
		}

		//set text and turn on required objects
		if (Game.CardGame.WinningPlayer != null) {
			if (Game.CardGame.WinningPlayer.GuiPos == 2) {
				BlackSpot1.SetActive (true);
				SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_BLACKSPOT);
				FlagSumChar2.SetActive (true);
				if (Game.CardGame.WinningPlayer.getDoublins () == Dealer.DOUBLIN_WINS) {
					FlagSumChar2Text.text = "Tourney Winner";
				} else {
					FlagSumChar2Text.text = "Winner";
				}
			} else if (Game.CardGame.WinningPlayer.GuiPos == 3) {
				BlackSpot1.SetActive (true);
				SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_BLACKSPOT);
				FlagSumChar3.SetActive (true);
				if (Game.CardGame.WinningPlayer.getDoublins () == Dealer.DOUBLIN_WINS) {
					FlagSumChar3Text.text = "Tourney Winner";
				} else {
					FlagSumChar3Text.text = "Winner";
				}
			} else if (Game.CardGame.WinningPlayer.GuiPos == 1) {
				// Only the flag is shown here; its text was already written in setPlayer1Values
				// from endOfTourney.
				FlagPlayer.SetActive (true);
			}
		}
	}

	public void closeSummary()
	{
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Picks a generic multiplayer portrait by seat: 2 gives Multi_1, 3 gives Multi_2, and any
	/// other value gives Multi_0.
	/// </summary>
	public void setHumanPlayerIcon(GameObject PosImage, int guiPos){

		if (guiPos == 2) {
			PosImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OpponentPanels/Multi_1");
		} else if (guiPos == 3) {
			PosImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OpponentPanels/Multi_2");
		} else { //pos 1
			PosImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OpponentPanels/Multi_0");
		}
	}

	/// <summary>
	/// Avatars are loaded from Resources by the player's name, except "Grandfather", which maps to
	/// a differently named asset; a name with no matching asset gives a null sprite.
	/// </summary>
	public void SetPlayerIcon(GameObject PosImage, string thisname){

		if (thisname == "Grandfather") {
			PosImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OpponentPanels/Avatars/Mortimer");
		} else {
			PosImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OpponentPanels/Avatars/" + thisname);
		}
	}

	/// <summary>
	/// Sets a seat portrait from outside and marks it in imagesSet, so later summaries keep this
	/// sprite instead of loading one by name.
	/// </summary>
	public void SetupImages(Sprite mySprite, int posID)
	{
		Debug.Log ("}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}SetupImages :" + mySprite.name + " posID: " + posID);
		if (posID == 2) {
			Pos2Image.GetComponent<Image> ().sprite = mySprite;
			imagesSet [1] = true;
		} else if (posID == 3) {
			Pos3Image.GetComponent<Image> ().sprite = mySprite;
			imagesSet [2] = true;
		} else if (posID == 1) {
			Pos1Image.GetComponent<Image> ().sprite = mySprite;
			imagesSet [0] = true;
		} else {
			Debug.LogError ("Did not find postion at SetupImages()");
		}
	}
}
