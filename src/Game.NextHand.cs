/*
 * Handles the steps around each hand of a multi-seat bidding and trick-taking card game: finishing
 * a saved-game load, resetting state for the next hand or game, saving on pause or quit, and
 * driving turns and bids. On the master client, Update reads the NextPlayerReady flag. It clears
 * the flag and then starts one action: an AI card play, a human turn prompt, or the next bid. If a
 * player is reconnecting, it records a pause type instead. Bid handlers lower PlayersToBid and set
 * NextPlayerReady again, so the loop keeps going until bidding reaches zero and card play begins.
 * ResetForNextHand clears per-hand state and ends in finishReset, which rebuilds the suit tables,
 * picks the next dealer and starts play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static PlayerTaunts;

public partial class Game : MonoBehaviour {

	/// <summary>
	/// Runs after a saved game's state has been read back. It rebuilds play order, table names and
	/// card images, then either shows a summary or resumes the hand. savedType picks how play
	/// resumes: SAVEGAME_GAMESTART re-sorts the human hand, and SAVEGAME restarts the turn flow at
	/// the end.
	/// </summary>
	private void FinishLoadGame(SaveGameType savedType) {

		// A MAXPLAYERS of exactly 3 uses the non-partner play order; every other count loads the
		// partner order.
		if (Dealer.MAXPLAYERS == 3) {
			LoadGamePlayOrder ();
		} else {
			LoadGamePlayOrderPartner ();
		}
		if (DebugMe) {
			GetComponentInParent<debug> ().updateDebugStats ();

		}
		PP.setupTableNamesFromLoad ();

		// Last-card images only exist once at least one turn has passed.
		if (GameTurn > 1) {
			loadLastCardImages ();
		}
		if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL && Tutorial.tutorialPanel != null) {
			Tutorial.tutorialPanel.SetUpTutorialSpeakers ();
		}
		// A save taken with every card played but the game not marked finished reopens at the
		// summary. CheckForWinner(false) chooses between the hand summary and the end-of-game
		// summary.
		if (!GameFinished && Num_Cards_Played == Dealer.MAX_NUM_CARDS) {

			if (!CheckForWinner (false)) {
				showSummaryPanel (); 
			} else {
				showEndGameSummary ();
			}
			if (PP.isLeaderBoardGame) {
				ButtonManager.BM.OnLoadLBGameScoreList ();
			}

		} else {
			NextPlayerReady = true;

			Debug.Log("FinishLoadGame savedType: " + savedType);
			if (savedType == SaveGameType.SAVEGAME_GAMESTART) {
				
				// Only the first human seat found is sorted, because of the break. A null first
				// hand slot means its cards are located by tag; otherwise the stored hand is
				// sorted.
				for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
					if (dealer.gamePlayers [i].IsHuman) {
						if (dealer.gamePlayers [i].hand [0] == null) {
							dealer.gamePlayers [i].GameLoadSortCardsFindTags ();
							Debug.Log("GameLoadSortCardsWithTags savedType == SaveGameType.SAVEGAME_GAMESTART");
						} else {
							dealer.gamePlayers [i].GameLoadSortCards ();
							Debug.Log("GameLoadSortCards savedType == SaveGameType.SAVEGAME_GAMESTART");
						}
						break;
					}
				}
			}
			if (DebugMe) {
				for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
					if (!dealer.gamePlayers [i].IsHuman && dealer.gamePlayers [i].hand [0] != null) {
						dealer.gamePlayers [i].DebugGameLoadSortCards ();
					}
				}
			}
		
		}
			
		// Deck cards owned by the local player id get isHuman, so after a load they act as the
		// local player's cards.
		for (int i = 0; i < dealer.Deck.Length; i++) {
			if (dealer.Deck [i].OwnerID == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
				dealer.Deck [i].isHuman = true;
			}
		}
		PP.ResetLoadType ();
		PP.LOAD_MULTI_SAVED = false;
		// The turn animation is restarted only for an unfinished hand that is not a plain
		// SAVEGAME, since that type resumes through the branch below.
		if ( !GameFinished &&( Num_Cards_Played != Dealer.MAX_NUM_CARDS && savedType != SaveGameType.SAVEGAME) ) {
			Debug.Log("It is humans Turn to set the bombtimer right");
			SetNextPlayersTurnAnimation (true);
		} 
		InitialManager.AllPlayersConnected = 1;
		if (savedType == SaveGameType.SAVEGAME) {
			// With every seat already played into the trick, the next lead player is worked out,
			// and a multiplayer master first clears M_PlayersReady. Otherwise play passes to the
			// next card player within the trick.
			if (CardsPlayedThisTurn == Dealer.MAXPLAYERS) {
				if (PhotonNetwork.isMasterClient && !PlayerProperties.SINGLE_PLAYER) {
					M_PlayersReady = 0;
				}
				StartCoroutine (setNextLeadPlayer ());
			} else {
				setNextCardPlayer ();
			}
		}
		Debug.Log ("Finished Load Game: " + PlayerProperties.LB_BOMB_TIMER);
	}

	/// <summary>
	/// Clears per-hand counters, trick-tracking arrays and bid state, resets each player and
	/// redeals. It then goes on to ResetForNextGame if the game is finished, or finishReset
	/// otherwise; both paths end in finishReset.
	/// </summary>
	public void ResetForNextHand() {
			
		Debug.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%% Reseting for Next Hand %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
		ButtonManager.BM.ShowWaitingForPlayers (false);
		toggleLastCardImages (false);
		if (PlayerProperties.PlayerProp.isLeaderBoardGame) {
			PlayerProperties.PlayerProp.increaseLeaderBoardHands ();
		}
		PlayerProperties.PlayerProp.WATCHED_RECALL_AD = false;
		setRecallCount (0);
		CardSoundFX.SoundFXPlayer.stopPlayers ();
		MusicPlayer.musicPlayer.UnPauseMusic ();
		ButtonManager.BM.singlePlayerStrike (false);
		InitialManager.AllCardsSorted = 0;
		CardPlayedAnimationCount = 0;
		HandWinnerPos = -1;
		TricksTaken = 0;
	
		CardPlayedAnimationCount = 0;
		AllCardsSorted = 0;
		LEAD_SUIT = -1;
		CardsPlayedThisTurn = -0;
		LastPlayerID = PLAYER0;
		NextPlayer = -1;
		Num_Cards_Played = 0;
		GameTurn = FIRST_TURN;
		if (!PlayerProperties.SINGLE_PLAYER) {
			M_PlayersReady = 0;
		}
		PlayersToBid = Dealer.MAXPLAYERS;
		NextPlayerReady = false;
		bHandTrumped = false;
		bResetCardSprites = false;
		bSpadesBroke = false;
		SWASHBUCKLING = 0;
		LeadCard = null;
		HighCardPlayed = null;

		// Fresh arrays sized by suits and cards per suit; SetupRanksSuits fills them later in
		// finishReset.
		suitCount = new int[Dealer.NUM_SUITS];
		iHighCards = new int[Dealer.NUM_SUITS];
		baaCardsPlayed = new bool[Dealer.NUM_SUITS, Dealer.NUM_CARDS_IN_SUIT]; 
		iHighCardOwner = new int [Dealer.NUM_SUITS];
		for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
			iLastCardIDs [i] = -1;
		}

		TOTAL_BID = 0;
		// newgame must be read before GameWinnerID is cleared further down, so players are reset
		// knowing a winner was set in the previous hand.
		bool newgame = (GameWinnerID != -1);

		var shuffled1 = dealer.GetSortedPlayers(true);
		foreach (Player player in shuffled1)
		{
			player.ResetStartingValues(newgame);
		}
		GameWinnerID = -1;
		WinningPlayer = null;
		// Dealing comes after every player has been reset, so new cards go into cleared hands.
		dealer.ResetUpCardsAndDeal ();

		playerComments.resetForNextHand ();

		// GameFinished is still true at this point; only ResetForNextGame clears it.
		if (GameFinished) {
				ResetForNextGame ();

		} else {
			finishReset ();
		}

	}

	/// <summary>
	/// Clears game-level state on top of the per-hand reset: hands played, ad count, readiness
	/// counters, saved flag and GameFinished. It then runs finishReset.
	/// </summary>
	public void ResetForNextGame() {
		Debug.Log("%%%%%%%%%%$$$$$%%%%%%%%%%%%%%%%%%% Reseting for Next Game %%%%%%%%%%%%%%%%%%$$$$%%%%%%%%%%%%%%%%");
	
		M_PlayersReady = 0;
		M_ReadyForReset = 0;
		TricksTaken = 0;
		CardPlayedAnimationCount = 0;
		GameTurn = FIRST_TURN;
		HandsPlayed = 0;
		recallAdPlayed = 0;
		LeadCard = null;
		HighCardPlayed = null;
		LastPlayer = null;
		MidPlayer = null;
		M_AllPlayersConnected = true;
		GameSaved = false;
		AI_CHEATS = false;
		GameFinished = false;
		finishReset ();
	}

	/// <summary>
	/// Unity calls this with true when the application is paused, and pausing uses the same save
	/// path as quitting.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){

		if (pauseStatus) {
			Debug.Log ("Saving on Pause");
			SaveOnApplicationQuit ();
		} else {
			Debug.Log("No Longer Pausede");
		}
	}

	void OnApplicationQuit() {
		Debug.Log ("OnApplicationQuit");
		SaveOnApplicationQuit ();
	}

	/// <summary>
	/// Only single player saves anything; multiplayer returns at once. Game state is stored as
	/// SAVEGAME_PAUSED only when ReadyToSave holds. On the cutthroat or ChooseDealer scene, the
	/// auto-load kind is set from the game type. Player info is saved whenever debugging is off,
	/// even if the game state was not.
	/// </summary>
	void SaveOnApplicationQuit() {

		if (!PlayerProperties.SINGLE_PLAYER) {
			return;
		}
		bool multiSaving = false;
		if ( !DebugMe && !multiSaving && !GameFinished && !IsTourneyOver() &&  M_AllPlayersConnected && dealer.Players[0] != null) {

			if (ReadyToSave() && PlayerProperties.SINGLE_PLAYER) {
				SaveGame (true, !PlayerProperties.SINGLE_PLAYER, "", false, SaveGameType.SAVEGAME_PAUSED);
			} 

			if ((SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT || SceneManager.GetActiveScene ().name == "ChooseDealer")) {
				if (PP.isLeaderBoardGame) {
					PP.MyAutoLoadGame = PlayerProperties.AutoLoadGame.LOAD_LEADERBOARD;
				} else if (PP.isCustomGame) {
					PP.MyAutoLoadGame = PlayerProperties.AutoLoadGame.LOAD_CUSTOM;
				} else {
					PP.MyAutoLoadGame = PlayerProperties.AutoLoadGame.LOAD_STORY;
				}
			}
		}if (!DebugMe && !multiSaving) {
			PP.SavePlayerInfo ("");
			CheckToSaveForDealer ();
			Debug.Log ("SavePlayerInfo OnApplicationQuit Saved$$$$$$$$$$$$$$$$$$$$");
		}
	}

	/// <summary>
	/// A save point is valid only while the summary panel is shown or the human's turn is ready.
	/// </summary>
	public bool ReadyToSave () {
		return (SummaryPanel.activeSelf || HumansTurnReady);
	}

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects tagged "Card". With sort set, the list is
	/// ordered by ascending DeckID.
	/// </summary>
	public List<PlayerCard> GetSortedCards(bool sort)
	{
		
		GameObject[] cards =  GameObject.FindGameObjectsWithTag("Card");
	
		List<PlayerCard> playercards = new List<PlayerCard>();
		for (int key= 0; key < cards.Length; key++) {
			playercards.Add(cards[key].GetComponent<PlayerCard>());
		}

		if (sort) { playercards.Sort(delegate(PlayerCard card1, PlayerCard card2) {return card1.DeckID.CompareTo(card2.DeckID);}); }
		return playercards;
	}

	/// <summary>
	/// The human may act only when the turn is ready, all bids are in, no connection panel is open,
	/// and players are connected. The connection check is skipped when the multiplayer timer is in
	/// use.
	/// </summary>
	public bool readyForPlay() {
		if (!HumansTurnReady) {
			return false;
		}
		if (PlayersToBid > 0) {
			return false;
		}

		if (!playerComments.UseMultiPlayerTimer && !M_AllPlayersConnected) {
			return false;
		}
		if (ButtonManager.BM.IsConnectionPanelActive) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Ignored while reconnecting or for an AI seat. If the local NextPlayer has not yet caught up
	/// with the argument, WaitForNextPlayer finishes the job later. Otherwise it starts one turn
	/// indicator in priority order: bomb timer (deferred while a menu is open), multiplayer timer,
	/// or a turn flash.
	/// </summary>
	public  void RpcSetNextHumanPlayerReady(int nextPlayer) {

		if (PlayerProperties.PlayerProp.RECONNECTING) {
			return;
		}
		if (!dealer.gamePlayers[nextPlayer].IsHuman){
			return;
		}
		Debug.Log("==========================================   curenty NextPlayer: " + dealer.gamePlayers[NextPlayer].GetCutthroatName() + "(" +NextPlayer + ") newNextPlayer: " + dealer.gamePlayers[nextPlayer].GetCutthroatName() + "("  + nextPlayer +")");
		if (nextPlayer != NextPlayer) {
			Debug.LogError ("nextPlayer != NextPlayer");
			StartCoroutine(WaitForNextPlayer(nextPlayer));
			return;
		}

		if (playerComments.UsingPlayTimer && !ButtonManager.BM.isAnyMenuActive) {
			playerComments.SetBombTimer(0, false, false);
		} else if (playerComments.UsingPlayTimer && ButtonManager.BM.isAnyMenuActive) {
			StartCoroutine (WaitForMenuClosed());
		}else if(playerComments.UseMultiPlayerTimer) { 
			playerComments.SetMultiplayerBombTimer ();
		} else if (playerComments.FlashOnTurn) {
			playerComments.IndicatePlayerTurn(dealer.gamePlayers[nextPlayer].GuiPos-1);
		}
		NextPlayer = nextPlayer;
		DarkenUnPlayableCards ();
		Debug.Log ("RpcSetNextHumanPlayerReady: " + nextPlayer);
	}

	/// <summary>
	/// Checks every 0.1 s until NextPlayer equals the argument, then applies the same indicator
	/// choice as RpcSetNextHumanPlayerReady.
	/// </summary>
	IEnumerator WaitForNextPlayer(int nextPlayer){
		WaitForSeconds wait = new WaitForSeconds (0.1f);
		while (nextPlayer != NextPlayer) {
			yield return wait;
		}
		if (playerComments.UsingPlayTimer && !ButtonManager.BM.isAnyMenuActive) {
			playerComments.SetBombTimer(0, false, false);
		} else if (playerComments.UsingPlayTimer && ButtonManager.BM.isAnyMenuActive) {
			StartCoroutine ( WaitForMenuClosed());
		}else if(playerComments.UseMultiPlayerTimer) { 
			playerComments.SetMultiplayerBombTimer ();
		} else if (playerComments.FlashOnTurn) {
			playerComments.IndicatePlayerTurn(dealer.gamePlayers[nextPlayer].GuiPos-1);
		}
		NextPlayer = nextPlayer;
		DarkenUnPlayableCards ();
		Debug.Log ("WaitForNextPlayer RpcSetNextHumanPlayerReady: " + nextPlayer);
	}

	/// <summary>
	/// Holds the bomb timer start until no menu is active, checking every 0.1 s.
	/// </summary>
	IEnumerator WaitForMenuClosed() {
		WaitForSeconds wait = new WaitForSeconds (0.1f);
		while (ButtonManager.BM.isAnyMenuActive) {
			yield return wait;
		}
		playerComments.SetBombTimer(0, false, false);
	}
	/// <summary>
	/// Acts only in single player with highlighting enabled and a human to play. With no lead card
	/// and spades not broken, each card's setCardHighLight decides its look. Once spades are broken
	/// with no lead, every card is lightened. With a lead card, setCardHighLight decides again.
	/// </summary>
	public void DarkenUnPlayableCards() {
		if (PlayerProperties.SINGLE_PLAYER) {
			if (PlayerProperties.HIGHLIGHT_PLAYABLE) {
				if (dealer.gamePlayers[NextPlayer].IsHuman) {
					if (LeadCard == null) {
						if (!bSpadesBroke) {

							Debug.Log ("LeadCard == null DarkenUnPlayableCards<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<: " + NextPlayer);

							foreach (PlayerCard card in dealer.gamePlayers [NextPlayer].hand) {
								card.setCardHighLight ();
							}
						} else {
							Debug.Log("bSpadesBroke LeadCard == null DarkenUnPlayableCards<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<: " + NextPlayer);
							foreach (PlayerCard card in dealer.gamePlayers [NextPlayer].hand) {
								card.LightenCards ();
							}
						}
					} else {
						Debug.Log ("DarkenUnPlayableCards<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<: " + NextPlayer);

						foreach (PlayerCard card in dealer.gamePlayers [NextPlayer].hand) {
							card.setCardHighLight ();
						}
					}
				}
			}
			return;
		}
	}
		
	/// <summary>
	/// Lightens every card in the local player's hand.
	/// </summary>
	public void LightenCards() {
		foreach(PlayerCard card in dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].hand) {
			card.LightenCards();
		}
	}
	void Update() {
		// Escape closes the info panels only when no menu is open.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (!ButtonManager.BM.isAnyMenuActive) {
				ButtonManager.BM.toggleInfoPanels (false);
			}
		}
		// Stall watchdog for multiplayer hourly and five-minute tourneys; a timeOfLastPlay of -1
		// or below turns it off.
		if (!PlayerProperties.SINGLE_PLAYER && !PhotonNetworkManager.PNM.NeedResync && !PlayerProperties.PlayerProp.RECONNECTING 
			&& (PhotonNetworkManager.PNM.SelectedRankedTourneyType == PhotonNetworkManager.RankedTourneyType.TOURNEY_CASUAL_HOUR || PhotonNetworkManager.PNM.SelectedRankedTourneyType == PhotonNetworkManager.RankedTourneyType.TOURNEY_FIVE_MINUTE)
			&& timeOfLastPlay > -1F && !IsTourneyOver()) {

			// Example: last play at 100 s fires the check after 140 s. Resetting the stamp means
			// the next check comes no sooner than 180 s. Only the master tries to restart play.
			if (Time.time > timeOfLastPlay + 40) {
				timeOfLastPlay = Time.time;
				if (PhotonNetwork.isMasterClient) {
					Debug.LogError ("It has been to long since we've sent a message.. do we need to jump start?");
					JumpStartFromMasterSwitch();
				}else {
					Debug.LogError ("It has been to long since we've last heard froom Master");
				}
			}
		}

		// The turn driver is skipped during tutorial, auto-win or reconnect pauses, and runs only
		// on the master client.
		if (!tutorialPause && !gamePausedAutoWin && !pausedToConnectPlayers) {
			if (PhotonNetwork.isMasterClient) {
				if (NextPlayerReady && !SummaryPanel.activeSelf) {
					
					// Card play starts only when not saving and all bids are in. Clearing
					// NextPlayerReady first means each readiness causes one action. While a player
					// reconnects, the pause type is stored so play can resume from the same step.
					if (!SAVING && PlayersToBid == 0) {
						NextPlayerReady = false;
						if (!dealer.gamePlayers [NextPlayer].IsHuman && !DebugMe) {
							if (!playerReconnecting) {
								StartCoroutine (AI_NextCard (PlayerProperties.PLAYSPEED));
							} else {
								pausedToConnectPlayers = true;
								pausedType = MultPausedType.MULTIPAUSED_BEFORE_AI_CARD;
							}
						} else if (!PlayerProperties.SINGLE_PLAYER) {
							if (!playerReconnecting) {
								// A multiplayer human turn is announced after 1.6 s.
								Invoke ("InvokeRpcSetNextHumanPlayerReady", 1.6f);
							} else {
								pausedToConnectPlayers = true;
								pausedType = MultPausedType.MULTIPAUSED_BEFORE_HUMAN_CARD;
							}
							// Because && binds tighter than ||, a spectator seat always gets the 3
							// s automatic play, whatever autoPlay is.
							if (!PlayerProperties.SINGLE_PLAYER && autoPlay || dealer.gamePlayers [NextPlayer].IsSpectator) {
								Invoke ("MultiHumanPlaysBasic", 3F);
							}
						} else {
							RpcSetNextHumanPlayerReady (NextPlayer);
						}
					} else if (PlayersToBid > 0) {
						NextPlayerReady = false;
						if (PlayerProperties.SINGLE_PLAYER) {
							StartCoroutine (NextPlayerBid ());
							Debug.Log ("*******************StartCoroutine (NextPlayerBid (wait, true));*********************");
						} else if (!playerReconnecting) {
							if (!dealer.gamePlayers [NextPlayerToBid].IsHuman) {
								StartCoroutine (MultiNextAIPlayerBid ());
								Debug.Log ("*******************StartCoroutine (MultiNextAIPlayerBid (wait, true));*********************");
							}
						} else {
							pausedToConnectPlayers = true;
							 
							pausedType = MultPausedType.MULTIPAUSED_BEFORE_BID;
						}
					}
				
				} else if (playerReconnecting) {
					if (PhotonNetworkManager.PNM.IsMultiRankedMatch) {
						if (SummaryPanel.activeSelf) {
							if (PlayerProperties.LB_BOMB_TIMER - PhotonNetwork.time >= 5) {
								PlayerTaunts.PlayerVoices.checkPlayTimer = false;
								pausedToConnectPlayers = true;
							}
						} else if (PlayerProperties.LB_BOMB_TIMER > 0 && PlayerProperties.LB_BOMB_TIMER - PhotonNetwork.time >= 5){
							PlayerTaunts.PlayerVoices.checkPlayTimer = false;
							pausedToConnectPlayers = true;
						}
					} else if (PhotonNetworkManager.PNM.IsFriendlyMatch) {
						pausedToConnectPlayers = true;
						if (SummaryPanel.activeSelf) {
							pausedType = MultPausedType.MULTIPAUSED_AT_SUMMARY;
						} else if (PlayersToBid > 0) {
							pausedType = MultPausedType.MULTIPAUSED_WAITING_ON_HUMAN;
						} else if (Num_Cards_Played < Dealer.MAX_NUM_CARDS) {
							pausedType = MultPausedType.MULTIPAUSED_WAITING_ON_HUMAN;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Bid for a human seat under auto-play or spectating. The AI estimate is truncated, raised by
	/// one, and kept at least 3. Examples: 4.7 becomes 4 then 5; 1.2 becomes 1, then 2, then 3. It
	/// is sent to everyone through the server together with HandsPlayed.
	/// </summary>
	private void InvokeHumanAutoBid () {
		
		float humanBidScore = Dealer.dealer.gamePlayers [NextPlayerToBid].AI_makeBid (true);
		Debug.Log ("*******************CmdSetNextBidPlayerReady autoPlay********************* humanBidScore: " + humanBidScore);
		int bidscore = (int)humanBidScore;
		bidscore ++;
		bidscore = Math.Max (bidscore, 3);
		Debug.Log ("Autobid: " + bidscore + " NextPlayerToBid: " + NextPlayerToBid);

		PhotonNetworkManager.PV.RPC ("CmdSetNextBidPlayerReady", PhotonTargets.AllViaServer, bidscore, NextPlayerToBid, HandsPlayed);
		Debug.Log ("*******************CmdSetNextBidPlayerReady autoPlay*********************");
	
	}

	/// <summary>
	/// Refills the suit tables, refreshes the score display, and forces garbage collection when
	/// HandsPlayed is a multiple of 5, including 0. It then picks the next dealer and moves to ads
	/// in single player, or the delayed start on a multiplayer master.
	/// </summary>
	public void finishReset() {
		SetupRanksSuits ();
		scorekeeper.DisplayValues (true);
		if (HandsPlayed % 5 == 0) {
			GC.Collect();
			Debug.Log ("******************* COllecting Trash**********************");
		}
		setNextDealer ();
		if (PlayerProperties.SINGLE_PLAYER) {
			CheckForAds ();
		}else if (PhotonNetwork.isMasterClient) {
			CheckMultiGameFinished ();
		}
	}

	/// <summary>
	/// Ads are skipped during the tutorial before STORY1_FINISHED on a locked story level, and
	/// whenever ads are removed or play is multiplayer. When an ad does start, nothing more is
	/// called here; startPlay runs only if ShowForcedAd returns false.
	/// </summary>
	public void CheckForAds() {

		bool noAds = false;

		if (PlayerProperties.TAKE_TUTORIAL && PlayerProperties.SINGLE_PLAYER) {
			if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.STORY1_FINISHED 
				&& PP.currentTableLevel >= 0
				&& PP.levelCompletes[PP.currentTableLevel] == (int)PlayerProperties.STORYBOARD.STORYBOARD_LOCKED) {
				
				noAds = true;
			}

		} else if (PlayerProperties.ADS_REMOVED || !PlayerProperties.SINGLE_PLAYER) {
			noAds = true;
		}
		if (!noAds && PlayerProperties.SHOW_UNITY_AD) {
			Debug.Log ("Should show Unity Ad: " + PlayerProperties.SHOW_UNITY_AD);
			bool adPlaying = CT_UnityAds.UnityAds.ShowForcedAd ();
			if (!adPlaying) {
				if (PlayerProperties.SINGLE_PLAYER) {
					startPlay (true, false);
				}  else if (PhotonNetwork.isMasterClient) {
					CheckMultiGameFinished ();
				}
			}
		} else if (PlayerProperties.SINGLE_PLAYER) {
			startPlay (true, false);
		} else if (PhotonNetwork.isMasterClient) {
			CheckMultiGameFinished ();
		}
	}

	/// <summary>
	/// A finished game whose tourney is not over is reopened and passed on as a new game to the
	/// delayed start.
	/// </summary>
	public void CheckMultiGameFinished() {

		bool newgame = false; 
		if (GameFinished && !IsTourneyOver()) {
			GameFinished = false;
			newgame = true;
		}
		if (PhotonNetwork.isMasterClient) {
			StartCoroutine (WaitTostartNextHand(newgame));
		}
	}

	/// <summary>
	/// After 3 s, marks all human hands as sorted by setting MAX_HUMAN_PLAYERS, then has the master
	/// start the next hand.
	/// </summary>
	IEnumerator WaitTostartNextHand(bool newGame){
		yield return new WaitForSeconds (3);
		ForcedGameStart = false;
		AllCardsSorted = InitialManager.MAX_HUMAN_PLAYERS;
		Debug.Log ("IEnumerator StartPlay has run");
		PhotonNetworkManager.PNM.MasterStartNextHand (newGame);
	}

	/// <summary>
	/// Same 3 s delay, but AllCardsSorted goes to 0 and every client receives the start call with
	/// true.
	/// </summary>
	IEnumerator StartNextGame(){
		yield return new WaitForSeconds (3);
		ForcedGameStart = false;
		AllCardsSorted = 0;
		Debug.Log ("IEnumerator StartNextGame");
		PhotonNetworkManager.PV.RPC ("RpcFromMasterStartNextHand", PhotonTargets.AllViaServer, true);
	}

	/// <summary>
	/// Each suit starts with the highest rank as its high card and a full count. With
	/// Remove2OfClubs, suit index 2 holds one card fewer and its slot 0 is pre-marked as played; if
	/// a suit had 13 cards, its count would become 12.
	/// </summary>
	void SetupRanksSuits(){
		for (int j = 0; j < Dealer.NUM_SUITS; j++) {
			iHighCards [j] = Dealer.HIGHEST_CARD_RANK;
			suitCount [j] = Dealer.NUM_CARDS_IN_SUIT;
			if (j == 2 && Dealer.Remove2OfClubs) {
				suitCount [j]--;
			}
		}
		for (int suitKey = 0; suitKey < Dealer.NUM_SUITS; suitKey++) {

			for (int i = 0; i < Dealer.NUM_CARDS_IN_SUIT; i++) {
				baaCardsPlayed [suitKey, i] = false;
			}
		}
		if (Dealer.Remove2OfClubs) {
			baaCardsPlayed [2, 0] = true;
		}

	}

	public void clickNextPlayerTurn() {
		clickShowCards ();
	}

	/// <summary>
	/// Hides the blind-bid panel, shows the local player's cards, and waits for that seat's turn to
	/// bid.
	/// </summary>
	public void clickShowCards() {
		blindbidpanel.SetActive (false);
		dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].revealCards ();
		StartCoroutine (waitForMyBid (Dealer.CardDealer.DEALER_LOCALPLAYERID));
	} 

	/// <summary>
	/// Polls every 0.2 s until the seat is up. If a blind bid is possible, a spectator just reveals
	/// its cards while others see the blind panel. Otherwise the cards are revealed and the normal
	/// bid panel opens, with a sound on story level 0.
	/// </summary>
	IEnumerator waitForMyBlindBid(int playerID) {
		
		WaitForSeconds wait = new WaitForSeconds (0.2F);
		while (NextPlayerToBid != playerID) {
			yield return wait;
		}
		if (!PlayerProperties.SINGLE_PLAYER) {
			ButtonManager.BM.ShowWaitingForPlayers (false);
		}
		if (Dealer.dealer.gamePlayers [playerID].canBidBlindAny ()) {
			if (dealer.gamePlayers[playerID].IsSpectator) {
				dealer.Players [playerID].GetComponent<Player> ().revealCards ();
			} else {
				blindbidpanel.SetActive (true);
			}
		} else {
			dealer.Players [playerID].GetComponent<Player> ().revealCards ();
			if (!PP.isLeaderBoardGame && !PP.isCustomGame && PP.currentTableLevel == 0) {
				CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_STORYBOARD_OPEN);
			}
			bidpanel.SetActive (true);
		} 
	}
	/// <summary>
	/// In single player an unrevealed hand is shown first. It then polls every 0.2 s until
	/// NextPlayerToBid reaches this seat and opens the bid panel.
	/// </summary>
	IEnumerator waitForMyBid(int playerID) {
		if (!dealer.gamePlayers [playerID].isHandRevealed && PlayerProperties.SINGLE_PLAYER) {
			dealer.gamePlayers [playerID].revealCards ();
		}
		if (!PlayerProperties.SINGLE_PLAYER) {
			ButtonManager.BM.ShowWaitingForPlayers (false);
		}
		Debug.Log ("Is it my bid: " + NextPlayerToBid + " My id: " + playerID);
		WaitForSeconds wait = new WaitForSeconds (0.2F);
		while (NextPlayerToBid != playerID) {
			yield return wait;
		}
		Debug.Log ("It is now my bid: " + playerID);

	

		if (!PP.isLeaderBoardGame && !PP.isCustomGame && PP.currentTableLevel == 0) {
			CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_STORYBOARD_OPEN);
		}
		bidpanel.SetActive (true);

	}
	void DebugAIBId() {
		
	}
	/// <summary>
	/// The delay before the next bid is 0 for the first bidder and 1.5 s if the previous seat is
	/// human; otherwise it is the play speed. NextPlayerToBid - 1 is clamped at 0, so seat 0 checks
	/// itself.
	/// </summary>
	IEnumerator NextPlayerBid() {
		float wait = PlayerProperties.PLAYSPEED;
		if (PlayersToBid == Dealer.MAXPLAYERS) { wait = 0; } else {
			int last = System.Math.Max (NextPlayerToBid - 1, 0);
			if (dealer.gamePlayers [last].IsHuman) {
				wait = 1.5F;
			}
		}
		yield return new WaitForSeconds (wait);
		// An AI that has not bid bids directly in single player, but in multiplayer the RPC goes
		// out only for the first bid. A human with the play timer gets the bomb timer in bid mode.
		if (!dealer.gamePlayers [NextPlayerToBid].IsHuman && !dealer.gamePlayers[NextPlayerToBid].hasBidThisTurn()) {

			if (!PlayerProperties.SINGLE_PLAYER) {
				if (PlayersToBid == Dealer.MAXPLAYERS) {
					PhotonNetworkManager.PV.RPC ("RpcSetAIPlayersBid", PhotonTargets.AllViaServer, NextPlayerToBid, HandsPlayed);
				}
			} else {
				RpcSetAIPlayersBid (NextPlayerToBid);
			}


		} else if (playerComments.UsingPlayTimer && dealer.gamePlayers[NextPlayerToBid].IsHuman) {
			playerComments.SetBombTimer (0, true, false);
		}
	} 

	/// <summary>
	/// The master sends the AI bid to other clients, waits 1.5 s, then applies it locally.
	/// </summary>
	IEnumerator MultiNextAIPlayerBid() {
		float wait = PlayerProperties.PLAYSPEED;
		if (PlayersToBid == Dealer.MAXPLAYERS) { wait = 0; }
		yield return new WaitForSeconds (wait);
		PhotonNetworkManager.PV.RPC ("RpcSetAIPlayersBid", PhotonTargets.Others, NextPlayerToBid, HandsPlayed);
		yield return new WaitForSeconds (1.5F);
		RpcSetAIPlayersBid (NextPlayerToBid);
	}

	IEnumerator MultiplayerNextPlayerAIBid() {
		float wait = PlayerProperties.PLAYSPEED;
		if (PlayersToBid == Dealer.MAXPLAYERS) { wait = 0; }
		if (wait > 0) { 
			yield return new WaitForSeconds (wait);
		} 
		RpcSetAIPlayersBid (NextPlayerToBid);
	}

	/// <summary>
	/// Ignored while reconnecting. AI_SetUpAI produces the bid. Single player waits for the bid
	/// comments before moving on, while multiplayer moves on at once. pos is taken before the move
	/// so the display updates the bidder's seat.
	/// </summary>
	public void RpcSetAIPlayersBid(int bidder) {

		if (PlayerProperties.PlayerProp.RECONNECTING) {
			return;
		}
		dealer.gamePlayers[bidder].AI_SetUpAI (PlayerProperties.SINGLE_PLAYER);
		Debug.Log ("AI bid made for player: " + bidder);
		EndLastPlayerBidAnimation ();
		if (PlayerProperties.SINGLE_PLAYER) {
			StartCoroutine (setAIPlayersBid ());
		} else {
			int pos = dealer.gamePlayers [NextPlayerToBid].GuiPos;
			MultiChangeNextPlayerToBid ();
			scorekeeper.DisplayValues (false, pos);
		}
	}
	/// <summary>
	/// Waits until endPlayerBidCommentsFinished sets BidCommentsDone for the current bidder.
	/// </summary>
	IEnumerator setAIPlayersBid() {
		int pos = dealer.gamePlayers [NextPlayerToBid].GuiPos;
		WaitForSeconds wait = new WaitForSeconds (0.2F);
		while (!dealer.gamePlayers [NextPlayerToBid].BidCommentsDone) {
			yield return wait;
		}
		if (!PlayerProperties.SINGLE_PLAYER) {
			MultiChangeNextPlayerToBid ();
		} else {
			ChangeNextPlayerToBid ();
		}
		scorekeeper.DisplayValues (false, pos);
	}

	/// <summary>
	/// Sets NextPlayerReady so Update acts again, then counts one bid off. At zero, every AI seat
	/// gets its initial strategy and skip times, and NextPlayerToBid stays put. Otherwise the seat
	/// advances with wraparound: with 4 seats, 3 goes to 0.
	/// </summary>
	public void MultiChangeNextPlayerToBid() {
		NextPlayerReady = true;
		PlayersToBid--;
		if (PlayersToBid == 0) { 
			foreach (Player player in dealer.gamePlayers) {
				if (!player.IsHuman) {
					player.AI_AssignInitialStrategy ();
					player.AI_setupSkipTimes ();
				} 
			}

			if (DebugMe) {
				GetComponentInParent<debug> ().updateDebugStats ();

			}
			Debug.Log ("MASTER_SERVER public void RpcSetNextPlayerToBid(){ M_PlayersReady: " + M_PlayersReady);
		} else {

			NextPlayerToBid++;
			if (NextPlayerToBid == Dealer.MAXPLAYERS) {
				NextPlayerToBid = 0;
			} 

			if (dealer.gamePlayers [NextPlayerToBid].IsHuman) {
				if (playerComments.UseMultiPlayerTimer) {
					playerComments.SetMultiplayerBombTimer (true);

				} else if (playerComments.FlashOnTurn) {
					playerComments.IndicatePlayerTurn (dealer.gamePlayers [NextPlayerToBid].GuiPos - 1);
				}

				// Auto-play or spectator human seats are bid for by the master after 3 s through
				// InvokeHumanAutoBid.
				if (autoPlay || dealer.gamePlayers [NextPlayerToBid].IsSpectator) {
					Debug.Log ("*******************autoPlay*********************");
					if (PhotonNetwork.isMasterClient) {
						Invoke ("InvokeHumanAutoBid", 3F);
					}
				}
			} 
					
		}

	}
	/// <summary>
	/// Releases the wait loop in setAIPlayersBid for the current bidder.
	/// </summary>
	public void endPlayerBidCommentsFinished() {
		dealer.gamePlayers[NextPlayerToBid].BidCommentsDone = true;
	}
	/// <summary>
	/// The blind option is suppressed on story level 0. When blind bidding is allowed, the buttons
	/// are set up for the local seat; single player shows the panel now, while multiplayer waits
	/// for this seat's turn. Otherwise the hand is revealed and the normal bid wait starts.
	/// </summary>
	public void ShowPlayerBidMenu(bool showBlind = true) {
		if (!PlayerProperties.PlayerProp.isCustomGame && !PlayerProperties.PlayerProp.isLeaderBoardGame && PlayerProperties.PlayerProp.currentTableLevel == 0) {
			showBlind = false;
		}
		if (showBlind && dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].canBidBlindAny()) {

			BidBlindScript[] bidblindButtons = blindbidpanel.GetComponentsInChildren<BidBlindScript> ();
			foreach (BidBlindScript button in bidblindButtons) {
				button.setUpBlindButtons (Dealer.CardDealer.DEALER_LOCALPLAYERID);
			}
			if (PlayerProperties.SINGLE_PLAYER) {
				blindbidpanel.SetActive (true);
			} else {
				StartCoroutine(waitForMyBlindBid ( Dealer.CardDealer.DEALER_LOCALPLAYERID));
			}
		} else {

			if (!dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].isHandRevealed) {
				dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].GetComponent<Player>().revealCards ();
			}
			StartCoroutine (waitForMyBid (Dealer.CardDealer.DEALER_LOCALPLAYERID));
			blindbidpanel.SetActive (false);

		}

	}

	public void TutorialShowPlayerCards() {
		clickShowCards ();
	}

	public void DisableBlindBidPanel() {
		blindbidpanel.SetActive (false);
	}
}
