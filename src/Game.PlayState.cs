/*
 * Drives the turn flow of a trick-taking card game inside the Game component. startPlay rotates or
 * restores the dealer, picks the first bidder, plays greetings and opens bidding. checkNextPlayer
 * then advances NextPlayer after each card until a trick is full, when setNextLeadPlayer waits for
 * the table animations and resets the trick so its winner leads. Card-comparison helpers rank
 * cards by trump and lead suit. Other members award stored tokens at game start, style the award
 * pop-ups, track achievements and tear down persistent objects before loading the start screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{

	/// <summary>
	/// Walks seats in index order and returns the name of the first seat whose GuiPos equals posi;
	/// with aiOnly, human seats are skipped. When nothing matches it returns the text "none", not
	/// null, so callers must compare against that string.
	/// </summary>
	public string GetAIPlayerNameAtPos(int posi, bool aiOnly){

		for (int i = 0; i < Dealer.MAXPLAYERS; i++) {

			if (aiOnly) {
				//if you only want computer players
				if (dealer.gamePlayers [i].GuiPos == posi && (!dealer.gamePlayers [i].IsHuman)) {
					return dealer.gamePlayers[i].GetCutthroatName();
				} 
			} else {
				//if you don't care what type of player and just want a player at the location
				if (dealer.gamePlayers [i].GuiPos == posi) {
					return dealer.gamePlayers[i].GetCutthroatName();
				} 
			}
		}

		return "none";

	}

	/// <summary>
	/// Decides whether card beats the current high card of the trick. Same suit compares rank
	/// strictly, so an equal rank loses. Across suits, card wins only when both cards report
	/// isTrump and card ranks higher; every other case returns false.
	/// </summary>
	public bool isCardHighestCardPlayed(PlayerCard card)
	{

		// A null high card means the trick is empty, so the first card played always counts as
		// highest.
		if (getHighCardPlayed () == null) {
			//no cards yet played
			return true;
		}

		
		if (getHighCardPlayed ().getSuit () == card.getSuit ()) {
			//if the cards being played are the same suit then compare the ranks
			return (card.getRank () > getHighCardPlayed ().getRank ());
		}

		// cards are different suits the high card played needs to be trump to win
		if (card.isTrump () && getHighCardPlayed().isTrump()) {
			//if the cards being played are the same suit then compare the ranks
			return (card.getRank () > getHighCardPlayed ().getRank ());
		}

		return false;

	}


	/// <summary>
	/// suitCount is the shared tally per suit index; iChange may be negative. The same change is
	/// pushed into each player's AI copy so every player's view stays in step with the game's
	/// count.
	/// </summary>
	void changeSuitCount(int iSuit, int iChange)
	{
		suitCount[iSuit] += iChange;

		foreach (Player opplayer in dealer.gamePlayers) {
			opplayer.AI_changeGameSuitCount(iSuit, iChange);	
		}
	}

	bool isHandTrumped()
	{
		return bHandTrumped;
	}

	/// <summary>
	/// Marking a hand trumped also breaks spades, with the sound, if they were not already broke;
	/// clearing the flag leaves the broken state as it was.
	/// </summary>
	void setHandTrumped(bool bValue)
	{
		bHandTrumped = bValue;
		if (bValue) {
			if (!isSpadesBroke ()) {
				setSpadesBroke (true, true);
			}
		}
	}

	public int getSuitCount(int iSuit)
	{
		return suitCount[iSuit];
	}


	/// <summary>
	/// Coroutine started once per completed trick. It polls every 0.1s until all MAXPLAYERS card
	/// animations have finished, picks the trick winner, then waits in 0.2s steps until TricksTaken
	/// reaches MAXPLAYERS before any trick state is reset.
	/// </summary>
	IEnumerator setNextLeadPlayer()
	{

		//wait to have all cards to have been played. 
		while (CardPlayedAnimationCount != Dealer.MAXPLAYERS) {
			yield return new WaitForSeconds (.1f);
		}


		//find the player with the high card (Jack Operator)
		Player pLeadPlayer = getTrickWinner();

		// The winner is fixed before this wait, so it is decided from the cards still on the
		// table.
		var wait = new WaitForSeconds(.2f);

		while(TricksTaken != Dealer.MAXPLAYERS){
			yield return wait;
		}

		// Counters go back to zero and NextPlayer becomes the winner's ID, so the winner leads the
		// next trick.
		CardPlayedAnimationCount = 0;
		HandWinnerPos = -1;
		TricksTaken = 0;
		NextPlayer = pLeadPlayer.getID();
		bResetCardSprites = true;
		CardsPlayedThisTurn = 0;
		// Clearing the high card lets isCardHighestCardPlayed treat the first card of the next
		// trick as highest.
		setHighCardPlayed (null);
		setHandTrumped(false);


		// In multiplayer all human players are marked ready again; NextPlayerReady stays false
		// while the tutorial is paused.
		if (incrementNumCardsPlayed ()) {
			//returns true if we have no cards in our hand 
			if (!PlayerProperties.SINGLE_PLAYER) {
				M_PlayersReady = InitialManager.MAX_HUMAN_PLAYERS;
			}
			if (!tutorialPause) {
				NextPlayerReady = true;
			}
		}		


	}

	/// <summary>
	/// Applies stored token counts to each seat. Outside leaderboard games the human gets
	/// GetPlayerWins when nonzero and is bound to the TourneyCoins1 widget, and an AI whose name
	/// matches entry 0 or 2 of playerNameWins gets the count in entry 1 or 3. A positive count
	/// binds TourneyCoins2 for GuiPos 2, else TourneyCoins3. Leaderboard games read
	/// leaderBoardNameWins the same way and give the human leaderBoardVictoryTokens.
	/// Convert.ToInt32 throws on non-numeric text.
	/// </summary>
	void CheckForTourney()
	{

		for (int t = 0; t < Dealer.MAXPLAYERS; t++) {
			if (PP.isLeaderBoardGame==false) {
				Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Setting Up CheckForTourney");
				if (dealer.gamePlayers [t].IsHuman) {
					if (Dealer.CardDealer.GetPlayerWins != 0) {
						dealer.gamePlayers [t].changeDoublins (Dealer.CardDealer.GetPlayerWins);
						GameObject.Find ("TourneyCoins1").GetComponent<WidgetCoins>().setPlayerID (t);
					}

				} else if (dealer.gamePlayers [t].GetCutthroatName () == Dealer.CardDealer.playerNameWins [0]) {
					dealer.gamePlayers [t].changeDoublins (System.Convert.ToInt32 (Dealer.CardDealer.playerNameWins [1]));
					if (dealer.gamePlayers [t].getDoublins () > 0) {
						if (dealer.gamePlayers [t].GuiPos == 2) {
							GameObject.Find ("TourneyCoins2").GetComponent<WidgetCoins> ().setPlayerID (t);
						} else {
							GameObject.Find ("TourneyCoins3").GetComponent<WidgetCoins> ().setPlayerID (t);
						}
					} 
				} else if (dealer.gamePlayers [t].GetCutthroatName () == Dealer.CardDealer.playerNameWins [2]) {
					dealer.gamePlayers [t].changeDoublins (System.Convert.ToInt32 (Dealer.CardDealer.playerNameWins [3]));
					if (dealer.gamePlayers [t].getDoublins () > 0) {
						if (dealer.gamePlayers [t].GuiPos == 2) {
							GameObject.Find ("TourneyCoins2").GetComponent<WidgetCoins> ().setPlayerID (t);
						} else {
							GameObject.Find ("TourneyCoins3").GetComponent<WidgetCoins> ().setPlayerID (t);
						}
					} 
				}

			} else {
				if (dealer.gamePlayers [t].GetCutthroatName () == PP.leaderBoardNameWins [0]) {
					dealer.gamePlayers [t].changeDoublins (System.Convert.ToInt32 (PP.leaderBoardNameWins [1]));
				} else if (dealer.gamePlayers [t].GetCutthroatName () == PP.leaderBoardNameWins [2]) {
					dealer.gamePlayers [t].changeDoublins (System.Convert.ToInt32 (PP.leaderBoardNameWins [3]));
				}else if (dealer.gamePlayers [t].IsHuman) {
					dealer.gamePlayers [t].changeDoublins (PP.leaderBoardVictoryTokens);
				}
			}
		}
	}

	/// <summary>
	/// Starts the play.
	/// </summary>
	/// <param name="resetForNextHand">If set to <c>true</c> reset for next hand.</param>
	/// <param name="nextGame">If set to <c>true</c> will mean the game is completely new and resorts the deck</param>
	public void startPlay(bool resetForNextHand, bool nextGame = false) {
		// High-card owners are reset before anything below reads them.
		initialHighCardOwners ();
		ForcedGameStart = false;
		if (nextGame) {
			ButtonManager.BM.ShowWaitingForPlayers (false);
		}
	
		//may be relevant to get the intro give us a little fresh time for us to talk about bids. 
		if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL) {
			if (Tutorial.tutorialPanel != null) {
				Tutorial.tutorialPanel.SetUpTutorialSpeakers ();
			} 
		}


		// Tokens are applied only on a fresh single-player start: not a loaded save and not a
		// following hand.
		if (!PP.LOAD_SAVED && !resetForNextHand && PlayerProperties.SINGLE_PLAYER) {
			CheckForTourney ();
		}

		Debug.Log ("_____________________________-----------------------------startPlay ()");

		// A new game moves the starting dealer one seat on with wraparound, so the last seat
		// passes to seat 0, and the seat after the dealer bids first.
		if (nextGame == true) {
			Debug.Log (">>>>>>>>>>>>>>>> old Dealer: " + Dealer.StartingDealerID);

			int currDealer = Dealer.StartingDealerID + 1;
			if (currDealer == Dealer.MAXPLAYERS) {
				currDealer = 0;
			}


			Dealer.StartingDealerID = currDealer;

			Debug.Log (">>>>>>>>>>>>>>>> NEW Dealer: " + Dealer.StartingDealerID);
			setDealerID (currDealer);

			NextPlayer = DealerID + 1;
			if (NextPlayer == Dealer.MAXPLAYERS) {
				NextPlayer = 0;
			}
			NextPlayerToBid = NextPlayer;
		} else {
			// On the first start the stored dealer is restored; for a following hand DealerID is
			// kept as setNextDealer left it.
			if (!resetForNextHand) {
				int ID = Dealer.StartingDealerID;
				setDealerID (ID);
			}
			NextPlayer = DealerID + 1;
			if (NextPlayer == Dealer.MAXPLAYERS) {
				NextPlayer = 0;
			}
			NextPlayerToBid = NextPlayer;

			Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Initial Game Started");
		}

		// NextPlayerReady is set here only when TutorialStagesComplete returns true, whichever
		// value TAKE_TUTORIAL has; otherwise it keeps its prior value.
		if (!PlayerProperties.TAKE_TUTORIAL && TutorialStagesComplete ()) {
			Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<< Bids Starting : >>>>>>>>>>>>>>>>>>");
			NextPlayerReady = true;
		}else if (TutorialStagesComplete ()) {
			Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<TutorialStagesComplete Bids Starting : >>>>>>>>>>>>>>>>>>");
			NextPlayerReady = true;
		} 
		// Only one turn cue is used for a human first bidder, chosen in order: multiplayer timer,
		// play timer, then a flash at GuiPos - 1.
		if (NextPlayerReady) {
			if (dealer.gamePlayers [NextPlayerToBid].IsHuman) {
				if (playerComments.UseMultiPlayerTimer) {
					playerComments.SetMultiplayerBombTimer (true);
				}else if (playerComments.UsingPlayTimer) {
					playerComments.SetBombTimer (0f, true);
				}else if (playerComments.FlashOnTurn) {
					playerComments.IndicatePlayerTurn (dealer.gamePlayers [NextPlayerToBid].GuiPos - 1);
				}
			}
		}

		// The first hand of a game: multiplayer opens bidding for all clients and calls
		// PurchaseRankedMatch.
		if (!resetForNextHand) {

			if (!PlayerProperties.SINGLE_PLAYER) {
				RpcStartMultiPlayerBiddingBlinds ();

				PhotonNetworkManager.PNM.PurchaseRankedMatch ();

			} else {

				// With sound on, the first two AI seats in array order become the taunters, and
				// the human seat is stored as DEALER_LOCALPLAYERID. If the first AI is also the
				// first bidder, computerStart turns false and that AI greets first; otherwise the
				// order is swapped. Greetings play only in the first game and not in fast-bid
				// mode.
				if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
					int taunt1pos = -1;
					int taunt2pos = -1;
					int taunt1ID = -1;
					int taunt2ID = -1;
					bool computerStart = true;
					foreach (Player player in dealer.gamePlayers) {
						if (!player.IsHuman) {
							if (taunt1pos == -1) {
								taunt1pos = player.GuiPos;
								taunt1ID = player.PlayerVoice;
								if (NextPlayerToBid == player.getID ()) {
									computerStart = false;
								}
							} else if (taunt2pos == -1) {
								taunt2pos = player.GuiPos;
								taunt2ID = player.PlayerVoice;
							}
						} else {
							Dealer.CardDealer.DEALER_LOCALPLAYERID = player.getID ();
						}
					}
					//play taunt order if not a hurry up game
					if (PlayerProperties.FASTBID == false) {
						if (Dealer.CardDealer.GAMESPLAYED == 0) {
							if (computerStart == false) {
								playerComments.playStartNewGameGreetings (taunt1pos, taunt1ID, taunt2pos, taunt2ID);
							} else {
								playerComments.playStartNewGameGreetings (taunt2pos, taunt2ID, taunt1pos, taunt1ID);
							}
						}
					}
				} else {
				
					// With sound off, only the local human's seat needs recording, so the loop
					// stops at the first human.
					foreach (Player player in dealer.gamePlayers) {
						if (player.IsHuman) {
							Dealer.CardDealer.DEALER_LOCALPLAYERID = player.getID ();
							break;
						}
					}
				}

				// An unfinished tutorial hands control to the tutorial panel, straight away in
				// fast-bid mode or after the taunt voice ends. Otherwise bidding opens after 1s,
				// or after 3s in a first, unmuted, normal-speed game so the greetings can finish.
				if (!TutorialStagesComplete ()) {
					if (PlayerProperties.FASTBID) {
						Tutorial.tutorialPanel.StagedTutorialStartPlay ();
					} else {
						StartCoroutine (WaitForTaunter ());
					}
				}else if (PlayerProperties.FASTBID || Dealer.CardDealer.GAMESPLAYED > 0 || !PlayerProperties.SINGLE_PLAYER || PlayerProperties.GAMEMUTED == true || PlayerProperties.VOICEMUTED == true) {
					// Invoke finds the method by its name string, so renaming
					// StartSinglePlayerBiddingBlinds would silently stop this delayed call.
					Invoke ("StartSinglePlayerBiddingBlinds", 1f);
				} else {
					Invoke ("StartSinglePlayerBiddingBlinds", 3f);
				}
			}
		} else {
			//resetForNextHand
			if (!PlayerProperties.SINGLE_PLAYER) {
				Debug.Log ("*************************Next hand Start Bidding Multipyer: " + M_PlayersReady);
				RpcStartMultiPlayerBiddingBlinds ();
			} else {
				// A following single-player hand re-records the human seat, then either resumes
				// the tutorial or shows the bid menu at once and marks all human players ready.
				foreach (Player player in dealer.gamePlayers) {
					if (player.IsHuman) {
						Dealer.CardDealer.DEALER_LOCALPLAYERID = player.getID ();
						break;
					}
				}
				if (!TutorialStagesComplete ()) {
					Tutorial.tutorialPanel.StagedTutorialStartPlay ();
				}else {
					ShowPlayerBidMenu (true);
					M_PlayersReady = InitialManager.MAX_HUMAN_PLAYERS;
				}
			}
		}
		// The initiation flag is cleared on every call, for both a new game and a following hand.
		PlayerProperties.PlayerProp.GameInitiated = false;


		// Only the master client schedules the automatic human bid, again by method name, 3s
		// later.
		if (autoPlay) {
			Debug.Log ("*******************autoPlay*********************");
			if (PhotonNetwork.isMasterClient) {
				Invoke ("InvokeHumanAutoBid", 3f);
			}
		}

		// A debug session saves a named snapshot; otherwise only single-player games autosave at
		// game start and also store player info.
		if (DebugMe) {
			SaveGame (false, !PlayerProperties.SINGLE_PLAYER, "NewGameDebug", false, SaveGameType.SAVEGAME_NOTYPE);
		} else if(PlayerProperties.SINGLE_PLAYER) {
			SaveGame (true, !PlayerProperties.SINGLE_PLAYER, string.Empty, false, SaveGameType.SAVEGAME_GAMESTART);
			PP.SavePlayerInfo ();
		}


	} // end startPlay


	/// <summary>
	/// Polls every 0.3s until no taunt voice is playing, then starts the tutorial stage so speech
	/// does not overlap.
	/// </summary>
	IEnumerator WaitForTaunter()
	{
		var wait = new WaitForSeconds(.3f);
		while (PlayerTaunts.PlayerVoices.IsTaunterPlaying()) {
			yield return wait;
		}
		Tutorial.tutorialPanel.StagedTutorialStartPlay ();
	}

	/// <summary>
	/// Table level 0 starts bidding through the no-blind path; every other level uses the blinds
	/// path.
	/// </summary>
	public void TutorialStartBidding()
	{
		if (PP.currentTableLevel == 0) {
			StartSinglePlayerBiddingNoBlind ();
		}else {
			StartSinglePlayerBiddingBlinds ();
		}
	}

	/// <summary>
	/// Starts waitForMyBid for the seat stored in DEALER_LOCALPLAYERID, so startPlay must have
	/// recorded the human seat first.
	/// </summary>
	public void StartSinglePlayerBiddingNoBlind() {
		Debug.Log ("startSinglePlayer showing Bid menus");

		NextPlayerReady = true;
		StartCoroutine (waitForMyBid (Dealer.CardDealer.DEALER_LOCALPLAYERID));
	}

	public void StartSinglePlayerBiddingBlinds() {
		Debug.Log ("startSinglePlayer showing Bid menus");

		// While the tutorial is paused the bid menu still shows, but the turn is not released.
		if (!tutorialPause) {
			NextPlayerReady = true;
		}
		ShowPlayerBidMenu (true);
	}

	/// <summary>
	/// Shows the bid menu, and releases the turn automatically only when the first bidder is an AI
	/// and PlayersToBid equals MAXPLAYERS.
	/// </summary>
	public void RpcStartMultiPlayerBiddingBlinds() {
		ShowPlayerBidMenu (true);

		if ((dealer.gamePlayers [NextPlayerToBid].IsHuman == false) && (PlayersToBid == Dealer.MAXPLAYERS)) {
			NextPlayerReady = true;
		}
	}

	/// <summary>
	/// Advances the dealer one seat with wraparound and stores it as StartingDealerID, so a later
	/// startPlay restores this dealer.
	/// </summary>
	void setNextDealer() {
		DealerID++;

		if (DealerID == Dealer.MAXPLAYERS) {
			DealerID = 0;
		}
		Dealer.StartingDealerID = DealerID;
	}

	/// <summary>
	/// Called after each card is played. The count reaching MAXPLAYERS ends the trick and starts
	/// the lead-player coroutine; any smaller count passes the turn. A human card in single player
	/// triggers an autosave first, and waitForServer is cleared in every case.
	/// </summary>
	void checkNextPlayer(bool humanPlayed = false) {
		CardsPlayedThisTurn++;


		Debug.Log ("CardsPlayedThisTurn: " + CardsPlayedThisTurn);

		if ((humanPlayed) && (PlayerProperties.SINGLE_PLAYER)) {
			SaveGame (true, !PlayerProperties.SINGLE_PLAYER, string.Empty, false, SaveGameType.SAVEGAME_HUMANPLAYED);
		}

		if (CardsPlayedThisTurn == Dealer.MAXPLAYERS) {
			Debug.Log ("Gathering Cards From Table");
			StartCoroutine (setNextLeadPlayer ());


		} else {
			setNextCardPlayer ();
		}

		PhotonNetworkManager.PNM.waitForServer = false;
	}

	/// <summary>
	/// Moves NextPlayer on one seat with wraparound as a side effect, so each call advances the
	/// turn. The name returned is always that of the seat at dealer.DEALER_LOCALPLAYERID, whichever
	/// seat NextPlayer reaches.
	/// </summary>
	public string GetNextLeadPlayersName()
	{
		NextPlayer++;

		if (NextPlayer == Dealer.MAXPLAYERS) {
			NextPlayer = 0;
		}

		return dealer.gamePlayers [dealer.DEALER_LOCALPLAYERID].GetCutthroatName();
	}


	/// <summary>
	/// Passes the turn to the next seat with wraparound; the turn is released only when
	/// incrementNumCardsPlayed returns true and the tutorial is not paused.
	/// </summary>
	void setNextCardPlayer() {
		NextPlayer++;

		if (NextPlayer == Dealer.MAXPLAYERS) {
			NextPlayer = 0;
		}

		Debug.Log ("void setNextPlayer(){ Next Player: " + NextPlayer);

		//returns true if we have no cards in our hand 
		if (incrementNumCardsPlayed ()) {
			if (!tutorialPause) {
				NextPlayerReady = true;
			}
		}
	}


	/// <summary>
	/// A card's power is its rank, 0 for 2 up to 12 for A, or 0 when it cannot win. For example,
	/// with hearts led and no trump played, the 10 of hearts (rank 8) scores 8 while the K of clubs
	/// scores 0. Once the hand is trumped, only trump-suit cards keep their rank.
	/// </summary>
	int getCardPower(PlayerCard pCard){
		//A is high 12 rank
		int iRank =  pCard.getRank ();

		//if hand is trumped then return the rank of the trump card only.
		if (isHandTrumped() && pCard.getSuit () != Dealer.TRUMP_SUIT) {
			return 0;
		}

		if (pCard.getSuit() == Dealer.TRUMP_SUIT) {
			return iRank ; 
		}

		if (pCard.getSuit () == LEAD_SUIT) {
			return iRank; 
		}

		// its not a trump card and not a suite lead then its power is 0
		return 0;
	}


	/// <summary>
	/// Adds up each player's bags for this hand; gives 0 when no one took any.
	/// </summary>
	public int getBagsCaughtThisHand() {
		int thisBags = 0;
		foreach (Player player in dealer.gamePlayers) {
			thisBags = thisBags + player.GetBagsThisHand;
		}
		return thisBags;
	}

	/// <summary>
	/// A trump beats any non-trump and a non-trump never beats a trump; otherwise powers are
	/// compared strictly, so ties, and two off-suit cards that both score 0, return false.
	/// </summary>
	public bool isMorePowerful(PlayerCard pCard, PlayerCard comparecard) {
		if (comparecard == null) {
			//primarily used in game 2 player game to ask first player to take a card. No comparison is possible
			return false;
		}
		bool bCardIsTrump = pCard.isTrump ();
		bool bCompareIsTrump = comparecard.isTrump ();

		if (bCardIsTrump) {
			if (!bCompareIsTrump) {
				return true;
			}
		} else {
			if (bCompareIsTrump) {
				return false;
			}
		}
		return (getCardPower (pCard) > getCardPower (comparecard));
	}




	public PlayerCard getLeadCard() {
		return LeadCard;
	}

	//returns the owner of the current lead card (high card)
	public Player GetLeadPlayer() {
		if (LeadCard != null) {
			return dealer.gamePlayers [LeadCard.getOwnerID ()];
		}

		return null;
	}

	
	/// <summary>
	/// The sound plays only when spades were not yet broke and playSound is true; the flag is set
	/// to bSet either way.
	/// </summary>
	void setSpadesBroke(bool bSet, bool playSound = true) {


		if (!bSpadesBroke && playSound) {
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPADES_BROKE);
		}
		this.bSpadesBroke = bSet;
	}

	public bool isSpadesBroke() {
		return bSpadesBroke;
	}
		
	public int getLeadSuit() {
		return LEAD_SUIT;
	}

	private void setLeadSuit(int iSuit) {
		LEAD_SUIT = iSuit;
	}

	void setDealerID(int i) {
		DealerID = i;
	}


	/// <summary>
	/// Pos 1 to 3 selects a pop-up and any other value does nothing. The face takes the current
	/// deck's card front. "alljacks" gets the all-jacks border with black top and red bottom text;
	/// other awards use jackTreasures[iWay - 1] and one award colour for both texts.
	/// </summary>
	public void setPlayerBonus(int Pos, string awardName)
	{
		// set the intial GameMask colors
		if (Pos == 1) {

			// we will take the card front as from CDC
			awardPopUp1.GetComponent<Image>().sprite = CardDeckChooser.CDC.transform.Find("_cardObjects").GetComponent<CardModel>().cardFront;

			// For example, "Jack_Hearts" gives 1, which selects jackTreasures[0].
			int  iWay = GetAwardSuit (awardName);

			if (iWay == 4) {
				// all jacks award
				awardPopUp1.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.allJacks;
				awardPopUp1.transform.Find ("toptext").GetComponent<Text> ().color = Color.black;
				awardPopUp1.transform.Find ("bottomtext").GetComponent<Text> ().color = CardDeckChooser.CDC.cardRed;

			} else {
				awardPopUp1.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.jackTreasures[iWay-1];
				awardPopUp1.transform.Find ("toptext").GetComponent<Text> ().color = GetAwardColor(awardName);
				awardPopUp1.transform.Find ("bottomtext").GetComponent<Text> ().color = GetAwardColor(awardName);
			}
			

		}
		if (Pos == 2) {

			awardPopUp2.GetComponent<Image>().sprite = CardDeckChooser.CDC.transform.Find("_cardObjects").GetComponent<CardModel>().cardFront;

			int  iWay = GetAwardSuit (awardName);

			if (iWay == 4) {
				// all jacks award
				awardPopUp2.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.allJacks;
				awardPopUp2.transform.Find ("toptext").GetComponent<Text> ().color = Color.black;
				awardPopUp2.transform.Find ("bottomtext").GetComponent<Text> ().color = CardDeckChooser.CDC.cardRed;

			} else {
				awardPopUp2.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.jackTreasures[iWay-1];
				awardPopUp2.transform.Find ("toptext").GetComponent<Text> ().color = GetAwardColor(awardName);
				awardPopUp2.transform.Find ("bottomtext").GetComponent<Text> ().color = GetAwardColor(awardName);
			}				

		}
		if (Pos == 3) {

			awardPopUp3.GetComponent<Image>().sprite = CardDeckChooser.CDC.transform.Find("_cardObjects").GetComponent<CardModel>().cardFront;

			int  iWay = GetAwardSuit (awardName);

			if (iWay == 4) {
				// all jacks award
				awardPopUp3.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.allJacks;
				awardPopUp3.transform.Find ("toptext").GetComponent<Text> ().color = Color.black;
				awardPopUp3.transform.Find ("bottomtext").GetComponent<Text> ().color = CardDeckChooser.CDC.cardRed;

			} else {
				awardPopUp3.transform.Find("border").GetComponent<Image>().sprite = CardDeckChooser.CDC.jackTreasures[iWay-1];
				awardPopUp3.transform.Find ("toptext").GetComponent<Text> ().color = GetAwardColor(awardName);
				awardPopUp3.transform.Find ("bottomtext").GetComponent<Text> ().color = GetAwardColor(awardName);
			}				
		}
	}

	// scum of the earth but it gets the job done
	int GetAwardSuit(string cardname)
	{
		if (cardname == "Jack_Diamonds") {
			return 3;
		}
		if (cardname == "Jack_Clubs") {
			return 2;
		}
		if (cardname == "Jack_Hearts") {
			return 1;
		}
		if (cardname == "alljacks") {
			return 4;	
		}

		Debug.LogError ("Did not find spirte bonus");
			return 2;
		


	}

	/// <summary>
	/// Diamonds and hearts are red; clubs, "alljacks" and unknown names are black, and only unknown
	/// names log an error.
	/// </summary>
	Color GetAwardColor (string cardname) {
		if (cardname == "Jack_Diamonds") {
			return CardDeckChooser.CDC.cardRed;
		}
		if (cardname == "Jack_Clubs") {
			return CardDeckChooser.CDC.cardBlack;
		}
		if (cardname == "Jack_Hearts") {
			return CardDeckChooser.CDC.cardRed;
		}
		if (cardname == "alljacks") {
		}else{		
			Debug.LogError ("Did not find spirte bonus");
		}
		return CardDeckChooser.CDC.cardBlack;

	}



	/// <summary>
	/// Bags left over are hand size minus the total bid; with a 13-card hand and TOTAL_BID 10 this
	/// gives 3. An overbid table gives a negative result.
	/// </summary>
	public int getBagsThisGame()
	{
		return (Dealer.MAXCARDS_INHAND - TOTAL_BID);
	}

	/// <summary>
	/// Also subtracts the given bid; with 13 cards, TOTAL_BID 10 and playerBid 2 the result is 1.
	/// </summary>
	public int getPotentialBagsThisGame(int playerBid)
	{
		return (Dealer.MAXCARDS_INHAND - TOTAL_BID) - playerBid;
	}

	/// <summary>
	/// When an ad is shown the method returns without calling QuitGameFinished; the quit runs
	/// directly only when no ad plays.
	/// </summary>
	public void QuitGameFinishedCheckAds()
	{

		if (!PlayerProperties.ADS_REMOVED) {
			
			if (CT_UnityAds.UnityAds.ShowToMainMenuAd ()) {
				//true if ad was shown
				return;
			} 
		}
		QuitGameFinished ();
	}

	/// <summary>
	/// Player info and dealer data are saved before DestroyObsoleteObjects, because that call
	/// destroys the PlayerProperties object they come from.
	/// </summary>
	public void QuitGameFinished()
	{
		PP.SavePlayerInfo ();
		CheckToSaveForDealer ();
	
		DestroyObsoleteObjects ();

		ButtonManager.BM.ShowWaitingOnCallBack (true);
		LevelManager.LM.LoadLevel (LevelManager.STARTSCREEN);
	}

	// We failed to load and want out.
	public void QuitGameFailedToLoad(){		
		PP.MyAutoLoadGame = PlayerProperties.AutoLoadGame.NO_SAVE;
		DestroyObsoleteObjects ();
		ButtonManager.BM.ShowWaitingOnCallBack (true);
		LevelManager.LM.LoadLevel (LevelManager.STARTSCREEN);
	}

	/// <summary>
	/// An unfinished game is autosaved in single player only once a hand has begun, shown by
	/// HumansTurnReady or an open summary panel, then quits. A finished game saves player info and
	/// may show an ad before quitting.
	/// </summary>
	public void quitToMainMenuDisconnect(string sceneName)
	{
		Debug.Log ("New Level load: " + sceneName);

		if (!GameFinished) {

			//did at least 1 hand
			if (HumansTurnReady || SummaryPanel.activeSelf) {
				if (PlayerProperties.SINGLE_PLAYER) {
					SaveGame (true, !PlayerProperties.SINGLE_PLAYER, string.Empty, false, SaveGameType.SAVEGAME_QUITTOMAIN);
				}

			} 
			QuitGameFinished ();

		} else {
			PP.SavePlayerInfo ();
			if (!PlayerProperties.ADS_REMOVED) {

				if (CT_UnityAds.UnityAds.ShowToMainMenuAd ()) {
					
					return;
				} 
			}
			QuitGameFinished ();
		}

	} 

	/// <summary>
	/// Disables this Game component, disconnects from Photon with offline mode turned off, and
	/// destroys the music, sound, PlayerProperties and network manager objects. Those singletons
	/// must not be used after this call; ButtonManager and LevelManager are left alive for the
	/// scene load.
	/// </summary>
	public void DestroyObsoleteObjects()
	{
		PlayFabControls.PFC.ReturnToMain = true;
		gameObject.GetComponent<Game> ().enabled = false;
		PhotonNetworkManager.PNM.DisconnectFromPhoton ();
		PhotonNetwork.offlineMode = false;
		MusicPlayer.musicPlayer.UnloadAudioData ();
		Destroy (MusicPlayer.musicPlayer.gameObject);
		Destroy (CardSoundFX.SoundFXPlayer.gameObject);
		Destroy (PlayerProperties.PlayerProp.gameObject);
		Destroy (PhotonNetworkManager.PNM.gameObject);
		Debug.Log ("DestroyObsoleteObjects on Quit!!!!!!!!!!!!!!!!!!! ");

	}

	/// <summary>
	/// Removes networkinfo.dat from the persistent data folder if it exists; does nothing when it
	/// is absent.
	/// </summary>
	public void DeleteNetworkGameInfo()
	{
		string filePath = Application.persistentDataPath + "/networkinfo.dat";
		if (System.IO.File.Exists (filePath)) {
			System.IO.File.Delete (filePath);
		}
		
	}

	/// <summary>
	/// Maps rank 0 to 12 to card text, 0 giving "2" and 12 giving "A". Any other value logs an
	/// error and returns an empty string.
	/// </summary>
	public string getLastCardName(int iRank)
	{
		string sRank = string.Empty;
		switch (iRank) {
		case 0:
			sRank = "2";
			break;
		case 1:
			sRank = "3";
			break;
		case 2:
			sRank = "4";
			break;
		case 3:
			sRank = "5";
			break;
		case 4:
			sRank = "6";
			break;
		case 5:
			sRank = "7";
			break;
		case 6:
			sRank = "8";
			break;
		case 7:
			sRank = "9";
			break;
		case 8:
			sRank = "10";
			break;
		case 9:
			sRank = "J";
			break;
		case 10:
			sRank = "Q";
			break;
		case 11:
			sRank = "K";
			break;
		case 12:
			sRank = "A";
			break;
		default:
			Debug.LogError ("No Rank found");
			break;
		}

		return sRank;

	}

	/// <summary>
	/// Gives every AI seat other than losePlayerID the DOUBLIN_WINS total and makes it
	/// WinningPlayer. When several match, the last one in array order is kept; human seats are
	/// untouched.
	/// </summary>
	public void SetTourneyIsOver(int losePlayerID)
	{
		for (int i = 0; i < dealer.gamePlayers.Length; i++) {
			if (!dealer.gamePlayers [i].IsHuman && losePlayerID != dealer.gamePlayers[i].ID) {
				dealer.gamePlayers [i].SetDoublins = Dealer.DOUBLIN_WINS;
				WinningPlayer = dealer.gamePlayers [i];
			}
		}
	}

	/// <summary>
	/// True only when a winner is recorded and holds at least DOUBLIN_WINS tokens.
	/// </summary>
	public bool IsTourneyOver()
	{
		if (WinningPlayer != null) {
			if (WinningPlayer.getDoublins () >= Dealer.DOUBLIN_WINS) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares the name against AI seats only, so a human with the same name does not count.
	/// </summary>
	public bool IsNPCPlayerPlaying (string checkplayer)
	{
		for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
			if ((dealer.gamePlayers [i].IsHuman == false) && (dealer.gamePlayers [i].GetCutthroatName () == checkplayer)) {
				return true; 
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the first 10 single-player achievements. Each one is skipped when it is already
	/// unlocked or the game is not single player. It is also skipped at the end of a tournament if
	/// marked endOfTourney, and whenever it lacks endOfGame.
	/// </summary>
	public void CheckGameEndAchievements(bool endOfTourney, int winningPlayerID ) {

		for (int i = 0; i < 10; i++) {

			if (!PlayerProperties.PlayerProp.myAchievementArray [i] && PlayerProperties.SINGLE_PLAYER) {

				if (endOfTourney && CTAchievement.SinglePlayerAchievements [i].endOfTourney) {
					continue;
				} else if (!CTAchievement.SinglePlayerAchievements [i].endOfGame) {
					continue;
				} else {
					if (HandsPlayed == 0 && CTAchievement.SinglePlayerAchievements [i].winFirstHand != string.Empty) {
						if (IsNPCPlayerPlaying (CTAchievement.SinglePlayerAchievements [i].winFirstHand) && Dealer.CardDealer.DEALER_LOCALPLAYERID == winningPlayerID) {
							
						}
					} else if (CTAchievement.SinglePlayerAchievements [i].bagOutIntWin > 0) {
						if (Dealer.CardDealer.DEALER_LOCALPLAYERID == winningPlayerID &&
						    CTAchievement.SinglePlayerAchievements [i].level == PlayerProperties.PlayerProp.currentTableLevel &&
						    winningPlayerID == GetLocalHumanPlayer ().getID ()) {
							if (GetLocalHumanPlayer ().NumBagOuts > 0) {
							
								
							}
						}
					}
				}
					
			}

		}

	}

	/// <summary>
	/// Indexes by DEALER_LOCALPLAYERID, so the seat must already have been recorded by startPlay.
	/// </summary>
	Player GetLocalHumanPlayer() {
		return dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID];
	}

	/// <summary>
	/// Considers only locked single-player achievements that pass CheckAchievementsLevel and are
	/// flagged endOfHand, then tests the set-both-players or spree conditions.
	/// </summary>
	public void CheckEndHandAchievements() {

		for (int i = 0; i < 10; i++) {

			if (!PlayerProperties.PlayerProp.myAchievementArray [i] && PlayerProperties.SINGLE_PLAYER && CheckAchievementsLevel (i) &&
			    CTAchievement.SinglePlayerAchievements [i].endOfHand) {

				if (CTAchievement.SinglePlayerAchievements [i].setBothPlayers == true) {
					if (GetLocalHumanPlayer ().hasMadeBid (false) && GetLocalHumanPlayer ().setBothOpponents ()) {
						if (IsNPCPlayerPlaying (CTAchievement.SinglePlayerAchievements [i].setPlayer1) &&
						    IsNPCPlayerPlaying (CTAchievement.SinglePlayerAchievements [i].setPlayer2)) {
						
						}		
					}
				} else if (CTAchievement.SinglePlayerAchievements [i].swashBucklingSpree > 0) {
					if (GetLocalHumanPlayer ().NumSwashbucklingSpree >= CTAchievement.SinglePlayerAchievements [i].swashBucklingSpree) {
					
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts a bag-out on every call. While achievement 9 is locked and the count is within its
	/// goal, progress is reported as a percentage; for example 3 of a goal of 10 gives 30.0. The
	/// achievement is unlocked once the goal is reached.
	/// </summary>
	public void AddBagOutAchievement(){

		PlayerProperties.PlayerProp.BagOutCount++;

		if (!PlayerProperties.PlayerProp.myAchievementArray [9] && PlayerProperties.PlayerProp.BagOutCount <= CTAchievement.SinglePlayerAchievements [9].totalGoal) {
			// The cast to double keeps the division from truncating to 0 before scaling.
			double progress = ((double)PlayerProperties.PlayerProp.BagOutCount / CTAchievement.SinglePlayerAchievements [9].totalGoal) * 100;
		
			Debug.Log ("Increment CTAchievement.ID_BAG_OUT_COUNT_BRONZE: " + progress);
			SocialAPI.SocialMe.ReportAchievement ("ACHIEVEMENT_ID_PLACEHOLDER", 9, progress);

			if (PlayerProperties.PlayerProp.BagOutCount >= CTAchievement.SinglePlayerAchievements [9].totalGoal) {
				PlayerProperties.PlayerProp.myAchievementArray [9] = true;
			}
		}

	}
}
