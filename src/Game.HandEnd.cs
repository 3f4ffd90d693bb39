/*
 * Runs the end of each trick and each hand at the card table. incrementNumCardsPlayed counts every
 * played card and forces spades broken near the end of the deck. On the last card it scores the
 * hand through CheckForWinner, which picks a winner or a tie, updates the swashbuckling streak,
 * health bars and leaderboard or XP tallies, and queues the AI closing taunts. Depending on
 * tutorial stage and mode, the flow then waits for those taunts and shows the hand or game
 * summary, which saves or deletes game state. clickResetForNextHand leads to ResetForNextHand,
 * with the Photon master client counting ready players in M_ReadyForReset first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using static PlayerProperties;
using System.IO;
using static CardSoundFX;
using static PlayerTaunts;
public partial class Game : MonoBehaviour {

	/// <summary>
	/// Plays a two-voice exchange: the AI at Pos1 speaks Comment and another AI seat answers with a
	/// reply type chosen from Comment; nothing plays when no answering AI is found.
	/// </summary>
	public void playAITauntRespond(PlayerTaunts.TauntType Comment, int Pos1, int Voice1, bool endOfHand, bool setTimer = false, int tauntPos1 = -1, int tauntPos2 = -1, PlayerTaunts.TauntFXType tauntFX = TauntFXType.NO_TAUNT_FX)
	{
		// With endOfHand set, the exchange is dropped once the hand has run out of turns, so it
		// does not overlap the closing comments.
		if (endOfHand && isEndOfHand ()) {
			return;
		}
		int Pos2 = 0;
		int Voice2 = 0;
		PlayerTaunts.TauntType Respond = Comment;
		// A taunt aimed at a pair of seats (both tauntPos values given) draws an upset reply, and
		// an untargeted taunt draws agreement. Comment types not listed here are answered with the
		// same type.
		if (Comment == PlayerTaunts.TauntType.TAUNTTYPE_TAUNT) {
			if (tauntPos1 != -1 && tauntPos2 != -1) {
				Respond = PlayerTaunts.TauntType.TAUNTTYPE_UPSET;
			} else {
				Respond = PlayerTaunts.TauntType.TAUNTTYPE_RESPOND_AGREE;
			}
		} else if (Comment == PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB) {
			// A bag jab is reversed: the speaker voices upset and the responder delivers the jab.
			Comment = PlayerTaunts.TauntType.TAUNTTYPE_UPSET;
			Respond = PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB;
		} else if (Comment == PlayerTaunts.TauntType.TAUNTTYPE_UPSET) {
			Respond = PlayerTaunts.TauntType.TAUNTTYPE_TAUNT;
		} else if (Comment == PlayerTaunts.TauntType.TAUNTTYPE_RETORT) {
			Respond = PlayerTaunts.TauntType.TAUNTTYPE_TAUNT;
		}
			
		bool hasRespondBot = false;
		// Takes the first AI in gamePlayers order whose GuiPos differs from the speaker's, so with
		// two AIs the other one answers.
		foreach(Player bot in dealer.gamePlayers)
		{
			if(bot.IsHuman == false && bot.GuiPos != Pos1)
			{
				if (Comment == PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB && bot.getBags () >= Dealer.MAX_BAGS) {
					continue;
				}
				hasRespondBot = true;
				Pos2 = bot.GuiPos;
				Voice2 = bot.PlayerVoice;
				break;
			}
		}
		if(hasRespondBot)
			playerComments.playAITaunts(Pos1, Voice1, Comment,Pos2, Voice2,Respond, false, setTimer,tauntPos1,tauntPos2, tauntFX);
	}

	/// <summary>
	/// A single AI remark with no reply, also muted once the hand is over.
	/// </summary>
	private void tableTalk(int GuiPos, int PlayerVoice, PlayerTaunts.TauntType comment, bool setTimer, PlayerTaunts.FlagType flag)
	{
		if(isEndOfHand())
			return;
		playerComments.AI_SpeakComment (GuiPos, PlayerVoice, comment, setTimer, flag);
	}

	private bool isEndOfHand()
	{
		// True once GameTurn has reached or passed Dealer.MAXCARDS_INHAND.
		if (GameTurn >= Dealer.MAXCARDS_INHAND)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Called once per played card. Returns true while the hand continues. Returns false after the
	/// card that completes the deck, once scoring, tutorial steps and the summary flow have been
	/// started.
	/// </summary>
	private bool incrementNumCardsPlayed()
	{
		Num_Cards_Played++;
		// Spades are forced broken once the count reaches the deck size minus one suit; with, say,
		// 52 and 13, that happens from the 39th card on.
		if(isSpadesBroke() == false && Num_Cards_Played >= (Dealer.MAX_NUM_CARDS - Dealer.NUM_CARDS_IN_SUIT))
		{
			setSpadesBroke(true, false);
		}

		if(Num_Cards_Played == Dealer.MAX_NUM_CARDS)
		{
			// Clears the ready counter so the reset handshake in routineReadyForReset starts from
			// zero for the next hand.
			M_ReadyForReset = 0;
			HandsPlayed++;

			scorekeeper.UpdateWinningHands ();
			CheckEndHandAchievements ();
			// With its default arguments, CheckForWinner tallies this hand into every player's
			// score and also queues the AI closing taunts.
			if (!CheckForWinner ())
			{
				Debug.Log ("There was not a winner");
				// A tutorial step that shows its own panel sets NotATutorialWinner so the normal
				// summary is not queued as well. Each step is gated by a Tutorial flag or stage.
				bool NotATutorialWinner = false;
				if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL) {
					if (PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL0_BID) {
						if (!Tutorial.FirstHandOver) {
							Tutorial.tutorialPanel.StagedTutorialFirstHand ();
							NotATutorialWinner = true;
						} 
					} else if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_WINNER) {
						if (!Tutorial.ThirdHand) {
							Tutorial.tutorialPanel.StagedTutorialThirdHand ();
							NotATutorialWinner = true;
						}
					} else if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL0_FINISHED) {
						if (!Tutorial.ThirdHand && CheckForGameTiedEndOfHand ()) {
							Tutorial.tutorialPanel.StagedTutorialTie ();
							NotATutorialWinner = true;
						}
					} else if (PlayerProperties.TUTORIAL_STAGE > Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL1_FINISHED) {
						if (!Tutorial.PlayerSet && dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].hasMadeBid(false) ==false) {
							Tutorial.tutorialPanel.StagedTutorialPlayerSet (false, true);
							NotATutorialWinner = true;
						}
					}
				}

				// Multiplayer shows the summary at once; single player waits for queued taunts,
				// unless a tutorial panel took over.
				if(PlayerProperties.SINGLE_PLAYER == false) {
					showSummaryPanel ();

				}
				else if(NotATutorialWinner == false) {
					StartCoroutine(waitForEndHandComments());
				}

			} 
			else 
			{
				Debug.Log ("There was a winner");

				// GameFinished is what CheckToSaveForDealer needs before it saves for the dealer
				// screen; GAMESPLAYED counts completed games.
				GameFinished = true;
				Dealer.CardDealer.GAMESPLAYED ++;
				bool NotATutorialWinner = false;
				CheckEndGameRewards ();
				if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL) {
					// Same pattern as the no-winner branch, but with the tutorial's winner and
					// intro-end panels.
					if (PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL0_FINISHED) {
						if (!Tutorial.GameWinnerComplete) {
							Tutorial.tutorialPanel.StagedTutorialWinner ();
							NotATutorialWinner = true;
						}
					} else if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL1_FINISHED) {
						Tutorial.tutorialPanel.StagedIntroTutorialEnd ();
						NotATutorialWinner = true;
					} else if (PlayerProperties.TUTORIAL_STAGE > Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL1_FINISHED) {
						if (!Tutorial.PlayerSet && dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].hasMadeBid(false) ==false) {
							Tutorial.tutorialPanel.StagedTutorialPlayerSet (false, true);
							NotATutorialWinner = true;
						}
					}
				}

				// The end-of-game summary follows the taunts only when no tutorial panel took
				// over.
				if (NotATutorialWinner == false) {
					StartCoroutine (waitForEndGameComments());
				}

			}
			return false;
		}
		return true;
	}

	public void SetNextPlayersTurnAnimation(bool loadedGame) 
	{
		// Only humans get the turn indicator. playerComments is addressed with GuiPos - 1, so
		// GuiPos 1 maps to index 0.
		if (dealer.gamePlayers [NextPlayer].IsHuman) {
			playerComments.IndicatePlayerTurn (dealer.gamePlayers [NextPlayer].GuiPos - 1, loadedGame);
		}
	}
	/// <summary>
	/// Clears the turn indicator of the human at NextPlayerToBid; the overload below takes an
	/// explicit index into gamePlayers.
	/// </summary>
	void EndLastPlayerBidAnimation() 
	{
		if (dealer.gamePlayers [NextPlayerToBid].IsHuman) {
			playerComments.EndPlayerTurn (dealer.gamePlayers [NextPlayerToBid].GuiPos - 1);
		}
	}
	void EndLastPlayerBidAnimation(int bidderID) 
	{
		if (dealer.gamePlayers [bidderID].IsHuman) {
			playerComments.EndPlayerTurn (dealer.gamePlayers [bidderID].GuiPos - 1);
		}
	}

	void EndLastPlayerTurnAnimation() 
	{
		if (dealer.gamePlayers [NextPlayer].IsHuman) {
			playerComments.EndPlayerTurn (dealer.gamePlayers [NextPlayer].GuiPos - 1);
		}
	}

	/// <summary>
	/// When startBid is false, the previous bidder's indicator is cleared first. The previous index
	/// is NextPlayerToBid - 1, with index 0 mapping to 2.
	/// </summary>
	public void SetNextPlayersBidAnimation(bool startBid) 
	{
		if (dealer.gamePlayers [NextPlayerToBid].IsHuman) {
			int LastPlayerBid = -1;
			if (startBid == false) {
				LastPlayerBid = NextPlayerToBid - 1 >= 0 ? NextPlayerToBid - 1 : 2;
				LastPlayerBid = dealer.gamePlayers [LastPlayerBid].GuiPos - 1;
				playerComments.EndPlayerTurn (LastPlayerBid);
			}
			playerComments.IndicatePlayerTurn (dealer.gamePlayers [NextPlayerToBid].GuiPos - 1,false);
		}
	}


	/// <summary>
	/// Saves for the dealer screen only in single player, with the tourney still running and the
	/// current game finished.
	/// </summary>
	private void CheckToSaveForDealer()
	{		
		if (PlayerProperties.SINGLE_PLAYER && IsTourneyOver()==false && GameFinished) {
			SaveGameForDealer (true, false,string.Empty,false, SaveGameType.SAVEGAME_TODEALER);
			Debug.Log ("Game.CardGame.SaveGameForDealer");
		}
	}

	/// <summary>
	/// In health mode, health is saved before player info and before the dealer save.
	/// </summary>
	public void SaveForChooseDealer()
	{		
		if (IsUsingPlayerHealth ()) {
			dealer.SavePlayerHealth ();
		}
		PP.SavePlayerInfo(string.Empty);
		CheckToSaveForDealer();
	}

	public void loadChooseDealer() {
		if (IsUsingPlayerHealth ()) {
			dealer.SavePlayerHealth ();
		}
		// Sounds stop and NEXTGAME is set before the saves. The waiting overlay is shown while the
		// ChooseDealer scene loads.
		CardSoundFX.SoundFXPlayer.stopPlayers ();
		Dealer.NEXTGAME = true;
		PP.SavePlayerInfo(string.Empty);
		CheckToSaveForDealer();
		Debug.Log("loadChooseDealer");
		ButtonManager.BM.ShowWaitingOnCallBack (true, false);
		if (PlayerProperties.ADS_REMOVED) {
			LevelManager.LM.LoadLevel ("ChooseDealer");
		} else {
			LevelManager.LM.LoadLevel ("ChooseDealer");
		}
		Debug.Log("loadChooseDealer loaded");
	}

	/// <summary>
	/// The next multiplayer game goes through the same ready and reset path as the next hand.
	/// </summary>
	public void NextMultiplayerGame(){
		CardSoundFX.SoundFXPlayer.stopPlayers ();
		Dealer.NEXTGAME = true;
		clickResetForNextHand ();
		Debug.Log("NextMultiplayerGame");
	}

	private IEnumerator waitForEndHandComments() {
		// One WaitForSeconds is reused for every poll. The taunt queue is checked every 0.2
		// seconds, so the summary appears only after the AI has finished speaking.
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		while(playerComments.tauntIsQuied()) {
			yield return wait;
		}
		showSummaryPanel();
	}

	/// <summary>
	/// Same polling as waitForEndHandComments, ending in the end-of-game summary.
	/// </summary>
	private IEnumerator waitForEndGameComments() {
		WaitForSeconds wait = new WaitForSeconds(0.2f);

		while(playerComments.tauntIsQuied()) {
			yield return wait;
		}
		showEndGameSummary();
	}
	public void showSummaryPanel() {
		// A positive SWASHBUCKLING, set by CheckForWinner and CheckForSwashbuckle, selects the
		// swashbuckling summary variant.
		if (SWASHBUCKLING >= 1) {
			SummaryPanel.GetComponent<Summary> ().setAllPlayerValues (Summary.EndGameType.ENDGAME_SWASHBUCKLING);
		} else {
			SummaryPanel.GetComponent<Summary> ().setAllPlayerValues (Summary.EndGameType.NO_ENDGAME);
		}
		if (PlayerProperties.SINGLE_PLAYER) {
			// Inside this branch !SINGLE_PLAYER is always false, so only the single-player summary
			// save runs.
			SaveGame (true, !PlayerProperties.SINGLE_PLAYER,string.Empty,true,SaveGameType.SAVEGAME_SUMMARY);
		}
	}

	public void showEndGameSummary() {
		// Outside DebugMe, a finished single-player game deletes its save. A leaderboard game
		// checks stateinfo.dat and other games check game.dat, both in the persistent data folder.
		if (!DebugMe) {
			if (PlayerProperties.SINGLE_PLAYER) {
				if (PlayerProperties.PlayerProp.isLeaderBoardGame) {
					if (File.Exists (Application.persistentDataPath + "/stateinfo.dat")) {
						PP.DeletLeaderBoardGame (true);
					}
				} else if (File.Exists (Application.persistentDataPath + "/game.dat")) {
					PP.DeleteStoryCustomGame (false);
				}
			}
		}
		Summary.EndGameType endType = Summary.EndGameType.NO_ENDGAME;
		// The end type follows who won and whether the winner has reached DOUBLIN_WINS. A tourney
		// win saves nothing here, a tourney loss saves only player info, and a plain game win or
		// loss saves the end-summary state.
		if (WinningPlayer.getID () == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
			if (WinningPlayer.getDoublins () >= Dealer.DOUBLIN_WINS) {
				endType = Summary.EndGameType.ENDGAME_WIN_TOURNEY;
			} else {
				if (!DebugMe) {
					SaveGame (true, !PlayerProperties.SINGLE_PLAYER,string.Empty,true,SaveGameType.SAVEGAME_ENDSUMMARY);
				}
				endType = Summary.EndGameType.ENDGAME_WIN;
			}
		} else {
			if (WinningPlayer.getDoublins () >= Dealer.DOUBLIN_WINS) {
				if (!DebugMe) {
					PP.SavePlayerInfo(string.Empty);
				}
				endType = Summary.EndGameType.ENDGAME_LOSE_TOURNEY;
			} else {
				if (!DebugMe) {
					SaveGame (true, !PlayerProperties.SINGLE_PLAYER,string.Empty,true,SaveGameType.SAVEGAME_ENDSUMMARY);
				}
				endType = Summary.EndGameType.ENDGAME_LOSE;
			}
		}

		GameFinished = true;

		SummaryPanel.GetComponent<Summary> ().setAllPlayerValues (endType);
	}

	/// <summary>
	/// Debug aid: makes the player at guiPos the winner, grants victory coins, then runs the quest
	/// and storyboard checks. If several players shared that GuiPos, each gets coins and the last
	/// one stays WinningPlayer.
	/// </summary>
	public void debugTestStory(int guiPos) {
		foreach (Player player in dealer.gamePlayers) {
			if (player.GuiPos == guiPos) {
				WinningPlayer = player;
				WinningPlayer.IncreaseVictoryCoins ();
			}
		}
		CheckQuestsCompleted ();
		CheckShowStoryBoard ();
	}
	/// <summary>
	/// Single player needs no handshake, so the counter is bumped and the reset runs at once.
	/// </summary>
	void SinglePlayerReadyForReset() {
		M_ReadyForReset++;
		ResetForNextHand();
	}

	/// <summary>
	/// Master client path. If M_ReadyForReset already equals MAX_HUMAN_PLAYERS with others in the
	/// room, everyone else was ready first. In that case the master adds a 2-second pause instead
	/// of counting itself; otherwise it counts itself as ready.
	/// </summary>
	IEnumerator routineReadyForReset() {
		bool pauseForClients = false;
		if (M_ReadyForReset == InitialManager.MAX_HUMAN_PLAYERS && PhotonNetwork.room.PlayerCount > 1)
		{
			pauseForClients = true;
		} else {
			M_ReadyForReset++;
		}
		Debug.Log ("routineReadyForReset M_ReadyForReset: " + M_ReadyForReset + " InitialManager.MAX_HUMAN_PLAYERS: " + InitialManager.MAX_HUMAN_PLAYERS);

		WaitForSeconds wait = new WaitForSeconds (0.5f);

		// With others in the room, the reset waits, polling every 0.5 seconds, until the counter
		// reaches MAX_HUMAN_PLAYERS.
		if (PhotonNetwork.room.PlayerCount > 1) {
			while (M_ReadyForReset < InitialManager.MAX_HUMAN_PLAYERS) {
				yield return wait;
			}
		}	

		if(pauseForClients) {
			yield return new WaitForSeconds(2f);
		}

		ResetForNextHand();
	}

	/// <summary>
	/// Starts the next hand on this device; the branch depends on single player, client or master.
	/// </summary>
	public void clickResetForNextHand(){
		CardSoundFX.SoundFXPlayer.stopPlayers ();
		if (PlayerProperties.SINGLE_PLAYER) {
			// Gem use is tracked per hand, so the flag is cleared for the new one.
			CurrencySystem.UsedGemsThisHand = false;
			SinglePlayerReadyForReset ();
		} else if (!PhotonNetwork.isMasterClient) {
			ResetForNextHand ();

			if (!ForcedGameStart) {
				PhotonNetworkManager.PV.RPC ("CmdIncreasePlayersReadyForReset", PhotonTargets.MasterClient);
			} else {
				ForcedGameStart = false;
			}
		} else {
			StartCoroutine (routineReadyForReset ());

		}
	}

	/// <summary>
	/// Decides whether the game is over after a hand. Normally it tallies each player's hand score
	/// and picks the winner; given strikeWinner, it takes that player directly. Returns true when a
	/// winner stands.
	/// </summary>
	public bool CheckForWinner(bool tallyScores = true, Player strikeWinner = null)
	{
		// Holds each player's end-of-hand taunt in gamePlayers order. It is filled from
		// tallyPlayerScore and later overwritten for the closing comments.
		PlayerTaunts.TauntType[] PlayerMessage = new PlayerTaunts.TauntType[Dealer.MAXPLAYERS];
		bool humanUpset = false;
		bool catchAwardPlayerSet = false;
		int i = 0;
		int humanSetBags = 0;
		WinningPlayer = null;
		// Becomes the local human's GuiPos when their tally message was a bad hand end, else stays
		// -1.
		int humanSet = -1;
		int highScore = 0;
		bool isSwashBuckling = false;

		if (strikeWinner == null) {

			int playerScore = 0;
			bool tiedScore = false;

			foreach (Player player in dealer.gamePlayers)
			{		
				PlayerTaunts.TauntType message = PlayerTaunts.TauntType.NO_TAUNTTYPE;
				if (tallyScores) {
					playerScore = player.tallyPlayerScore (ref message);//There are two tallies (Block Watcher as well) because player scores aren't correct until GitGood is said.
				} else {
					playerScore = player.getPlayerScore ();
				}
					PlayerMessage[i] = message;
					i++;

				if (player.IsHuman && Dealer.CardDealer.DEALER_LOCALPLAYERID == player.ID) {
					if (message == TauntType.TAUNTTYPE_HAND_END_BAD) {
						humanSet = player.GuiPos;
					}
					if (player.hasMadeBidFinal ()) {
						// Tricks beyond the bid plus looseBagAward; for example, 5 tricks on a bid
						// of 3 with no award gives 2.
						humanSetBags = player.getTricks () - player.getBid () + player.looseBagAward;
						// Bags at MAX_BAGS, or a missed bid, end the streak (-1). Otherwise it is
						// provisionally 1 until CheckForSwashbuckle refines it.
						if (player.getBags () >= Dealer.MAX_BAGS) {
							SWASHBUCKLING = -1;
						} else {
							SWASHBUCKLING = 1;
						}
						// Any of these three conditions sets catchAwardPlayerSet, which lets a
						// single overtrick keep the streak in CheckForSwashbuckle.
						if (player.awardCardName == "alljacks") {
							catchAwardPlayerSet = true;
						} else if (player.CatchAward >= 0) {
							catchAwardPlayerSet = true;
						} else if (player.looseBagAward < 0 && player.GetBagsThisHand <= 1) {
							catchAwardPlayerSet = true;
						}
					} else {
						humanUpset = true;
						SWASHBUCKLING = -1;
					}
				}

					// Fixed-length game: a winner is chosen only on the hand where HandsPlayed
					// equals WINNING_HANDS, with bags deducted when BAGS_ADD_NEGATIVE_SCORE is
					// false. A tie at the top clears the winner, but a later higher score takes
					// it; for example, 100, 100, 90 leaves no winner, while 100, 100, 120 gives
					// the third player.
					if(Dealer.WINNING_HANDS > 0)
					{
						if(Dealer.WINNING_HANDS == HandsPlayed)
						{
							if (Dealer.BAGS_ADD_NEGATIVE_SCORE == false)
							{			
								playerScore = playerScore - player.getBags ();
							}
							if (WinningPlayer == null && tiedScore == false)
							{

								WinningPlayer = player;
								highScore = playerScore;
							}
							else if(playerScore > highScore)
							{
								WinningPlayer = player;
								highScore = playerScore;
							}
							else if(playerScore == highScore)
							{
								tiedScore = true;
								WinningPlayer = null;
							}
						}
					}
					else if (playerScore >= Dealer.WINNING_SCORE)
					{
						// Score-target game: only players at or above WINNING_SCORE compete, and
						// an equal top score clears the winner. Players below the target only
						// raise highScore, which the minimum-score rule reads later.
						if (tiedScore) {
							if (playerScore > highScore) {
								WinningPlayer = player;
								highScore = playerScore;
							}
						} else if (WinningPlayer == null) {

							WinningPlayer = player;
							highScore = playerScore;



						} else if (playerScore > highScore) {
							WinningPlayer = player;
							highScore = playerScore;
						}
						else if(playerScore == highScore)
						{
							tiedScore = true;
							WinningPlayer = null;
						}
					}
					else if(playerScore > highScore)
					{
						highScore = playerScore;
					}
			}
		} else {
			// A forfeit skips the score comparison entirely and takes the given player as winner.
			WinningPlayer = strikeWinner;
			// The local human who loses by a forfeit counts as set, so no finesse is scored.
			humanUpset = strikeWinner.ID != dealer.DEALER_LOCALPLAYERID;
		}
		if (tallyScores) {
			// Runs only on tallied calls. It updates SWASHBUCKLING and the spree count, and its
			// result decides the health loss below.
			isSwashBuckling = CheckForSwashbuckle (humanUpset, humanSetBags, true, catchAwardPlayerSet);


			// In health mode, each failed streak costs the local human 10 health, shown as a
			// fraction of 100; for example, 70 health fills the bar to 0.7.
			if (IsUsingPlayerHealth ()) {
				bool hasCutthroattais = false;
				if (isSwashBuckling == false) {//Human Failed or succeeded set
					dealer.gamePlayers [dealer.DEALER_LOCALPLAYERID].PlayerHealth -= 10;
					if (dealer.gamePlayers [dealer.DEALER_LOCALPLAYERID].PlayerHealth > 0) {
						float damageAmt = dealer.gamePlayers [dealer.DEALER_LOCALPLAYERID].PlayerHealth / 100f;
						hasCutthroattais = true;
						playerComments.ChangePlayerHealth (1, damageAmt);

					} else {
						playerComments.ChangePlayerHealth (1, 0f);
						//Lost the strife, Constantos wins to be fair, to inflict maximum damage
						WinningPlayer = GetWinnerByName("Constantos");
						WinningPlayer.SetDoublins = Dealer.DOUBLIN_WINS;

					}
				}
				// Only the first player with that cutthroat name is handled, because of the break.
				// It regains 10 health, while under 100, when its looseBagAward is negative and
				// the local human is not one doublin from DOUBLIN_WINS. Otherwise it loses 10,
				// unless it swashbuckled.
				for (int i2 = 0; i2 < dealer.gamePlayers.Length; i2++) {
					if (dealer.gamePlayers [i2].GetCutthroatName () == "Mortimer") {
						bool hasSwashFX = CheckForSwashbuckleAI (dealer.gamePlayers [i2].GetID);

						if (dealer.gamePlayers [i2].looseBagAward < 0 && dealer.gamePlayers [dealer.DEALER_LOCALPLAYERID].getDoublins () + 1 < Dealer.DOUBLIN_WINS) {

							if (dealer.gamePlayers [i2].PlayerHealth < 100) {
								dealer.gamePlayers [i2].PlayerHealth += 10;
								float damageAmt = dealer.gamePlayers [i2].PlayerHealth / 100f;
								playerComments.ChangePlayerHealth (dealer.gamePlayers [i2].GuiPos, damageAmt, false, hasCutthroattais);
							}

						} else {
							if (hasSwashFX == false) {
								dealer.gamePlayers [i2].PlayerHealth -= 10;//first Cutthroat fails bid
								if (dealer.gamePlayers [i2].PlayerHealth > 0) {
									float damageAmt = dealer.gamePlayers [i2].PlayerHealth / 100f;
									playerComments.ChangePlayerHealth (dealer.gamePlayers [i2].GuiPos, damageAmt, false, hasCutthroattais);
								} else {
									playerComments.ChangePlayerHealth (dealer.gamePlayers [i2].GuiPos, 0f);
								}
							}
						}

						break;
					}
				}

				// If that cutthroat's health has run out, the same opponent named above is made
				// winner with doublins at DOUBLIN_WINS, which showEndGameSummary treats as a
				// tourney end.
				if (PlayerStillLives ("Mortimer") == false) {
					WinningPlayer = GetWinnerByName("Constantos");
					WinningPlayer.SetDoublins = Dealer.DOUBLIN_WINS;
				}
			}
			playerComments.resetForFinalComments ();

			if (WinningPlayer != null) {				
				i = 0;
				// Relies on gamePlayers having at least Dealer.MAXPLAYERS entries, since each
				// PlayerMessage index addresses the same gamePlayers index. Every AI speaks: the
				// winner a good hand end, the others a bad one with the boom effect aimed at the
				// winner's seat.
				for (; i < PlayerMessage.Length; i++) {
					if (dealer.gamePlayers [i].IsHuman == false) {
						int humanPlayer = -1;
						PlayerTaunts.TauntFXType FXType = TauntFXType.NO_TAUNT_FX;
						if (WinningPlayer != dealer.gamePlayers [i]) {
							PlayerMessage [i] = TauntType.TAUNTTYPE_HAND_END_BAD;
							humanPlayer = WinningPlayer.GuiPos;
							FXType = TauntFXType.TAUNT_FX_BOOM;
						} else if (WinningPlayer == dealer.gamePlayers [i]) {
							humanPlayer = -1;
							FXType = TauntFXType.NO_TAUNT_FX;
							PlayerMessage [i] = TauntType.TAUNTTYPE_HAND_END_GOOD;
						}
						Debug.Log ("WinningPlayer != null Taunt from: CheckForWinner: " + dealer.gamePlayers [i].name);
						playAIComment (dealer.gamePlayers [i].GuiPos, dealer.gamePlayers [i].PlayerVoice, PlayerMessage [i],false, PlayerTaunts.FlagType.NO_FLAG, false, humanPlayer,-1,FXType);
					}
				}
				// Leaderboard games score only real wins, not forfeits. The +1 counts this win, so
				// a winner one doublin short of DOUBLIN_WINS closes the tourney: the swash score
				// is tallied, and best and average scores go to the boards of the current tourney
				// level, or to the swab boards otherwise.
				Debug.Log ("Check 3 swashMade: " + isSwashBuckling);
				//determine the final result based on the Swashcounter valuess
				if (PlayerProperties.PlayerProp.isLeaderBoardGame && strikeWinner == null) {
					if (WinningPlayer.getDoublins () + 1 >= Dealer.DOUBLIN_WINS) {
						if (humanUpset == false) {
							PlayerProperties.PlayerProp.TallySwashScore (GetLocalHumanPlayer (), false, isSwashBuckling, WinningPlayer.IsHuman, WinningPlayer.IsHuman, true);
						} else {
							PlayerProperties.PlayerProp.TallySwashScore (GetLocalHumanPlayer (), true, false, false, false, true);
						}
						long highestScore = PlayerProperties.PlayerProp.GetBestLeaderBoardScore ();
						long averageScore = PlayerProperties.PlayerProp.GetAverageLBGameScore ();
						Debug.Log ("Final SCores bestScore: " + highestScore + " averageScore: " + averageScore);
						if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_CAPTAINS) {
							LeaderBoardUI.LB.ReportScore (highestScore, LeaderBoardUI.CaptainsLBBest, false);
							LeaderBoardUI.LB.ReportScore (averageScore, LeaderBoardUI.CaptainsLBAverage, true);
						} else if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_BUCCANEERS) {
							LeaderBoardUI.LB.ReportScore (highestScore, LeaderBoardUI.BuccaneerLBBest, false);
							LeaderBoardUI.LB.ReportScore (averageScore, LeaderBoardUI.BuccaneerLBAverage, true);
						} else {
							LeaderBoardUI.LB.ReportScore (highestScore, LeaderBoardUI.SwabLBBest, false);
							LeaderBoardUI.LB.ReportScore (averageScore, LeaderBoardUI.SwabLBAverage, true);
						}
						ButtonManager.BM.ShowLBTourneyScoreList ();
					} else {
						if (humanUpset == false) {
							PlayerProperties.PlayerProp.TallySwashScore (GetLocalHumanPlayer (), false, isSwashBuckling, WinningPlayer.IsHuman, false, true);
						} else {
							PlayerProperties.PlayerProp.TallySwashScore (GetLocalHumanPlayer (), true, false, false, false, true);
						}
						ButtonManager.BM.DisplayLBHandScoreList ();
					}
				} else if (PhotonNetworkManager.PNM.IsMultiRankedMatch) {
					// Ranked multiplayer: a forfeit win shows the forfeit notice if the summary
					// panel is not open. Otherwise XP is tallied, and a set human gets the set
					// variant.
					if (strikeWinner != null && SummaryPanel.activeSelf == false) {
						PlayerProperties.PlayerProp.ShowWinByForfiet ();
					} else if (WinningPlayer.getDoublins () + 1 >= Dealer.DOUBLIN_WINS) {
						if (humanUpset == false) {
							PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), false, isSwashBuckling, WinningPlayer.IsHuman, WinningPlayer.IsHuman, true);
						} else {
							PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), true, false, false, false, true);
						}
						ButtonManager.BM.DisplayLBHandScoreList ();
					} else {
						if (strikeWinner != null && SummaryPanel.activeSelf == false) {
							PlayerProperties.PlayerProp.ShowWinByForfiet ();
						} else if (humanUpset == false) {
							PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), false, isSwashBuckling, WinningPlayer.IsHuman, false, true);
						} else {
							PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), true, false, false, false, true);
						}
						ButtonManager.BM.DisplayLBHandScoreList ();
					}
				}
			} else {//Winning Player = null
				// With no winner, in a multiplayer game using the minimum-score rule, each active
				// human who trails highScore by 200 or more loses by forfeit.
				if (PlayerProperties.SINGLE_PLAYER == false && PhotonNetworkManager.PNM.IsLoseByMinimumScore ()) {
					List<int> losingIDs = new List<int> ();
					int firstPlace = -1;
					for (int i2 = 0; i2 < dealer.gamePlayers.Length; i2++) {
						if (dealer.gamePlayers [i2].IsHuman && dealer.gamePlayers [i2].IsSpectator == false) {

							if ((highScore - dealer.gamePlayers [i2].PlayerScore) >= 200) {
								Debug.LogWarning ("highScore - player.PlayerScore >= Dealer.MINIMUM_SCORE " + dealer.gamePlayers [i2].GetCutthroatName ());
								losingIDs.Add (dealer.gamePlayers [i2].ID);
							} else {
								if (InitialManager.MAX_HUMAN_PLAYERS == 3) {
									if (highScore == dealer.gamePlayers [i2].PlayerScore) {
										//we don't set a winner unless the tie includes this player so that team mate's hands aren't incorrectly over written.
										firstPlace = dealer.gamePlayers [i2].ID;
									}
								} else {
									firstPlace = dealer.gamePlayers [i2].ID;
								}
							}
						} else if (firstPlace == -1 && highScore == dealer.gamePlayers [i2].PlayerScore) {
								firstPlace = dealer.gamePlayers [i2].ID;
						}
					}

					if (losingIDs.Count > 0) {
						for (int i3 = 0; i3 < losingIDs.Count; i3++) {
							// Losers become spectators with an AI voice slot. Only the master
							// client publishes the Spec property, so it is set once for the room.
							dealer.gamePlayers [losingIDs [i3]].IsSpectator = true;
							PlayerTaunts.PlayerVoices.SetSpectator (dealer.gamePlayers [losingIDs [i3]].GuiPos, "AI");
							if (dealer.DEALER_LOCALPLAYERID == losingIDs [i3]) {
								Tutorial.tutorialPanel.SetUpHelpBubble ("You have reached the minimum score behind the leader and lose by forfeit. You can spectate but cannot make plays. You may exit at any time.");
							}

							if (PhotonNetwork.isMasterClient) {
								PhotonNetworkManager.PNM.SetPhotonPlayerCustomProperties (losingIDs [i3], "Spec", true);
							}
						}
					}
				}
				//Tally Score or XP for multiplayer ranked matches
				if (PhotonNetworkManager.PNM.IsMultiRankedMatch) {
					if (humanUpset == false) {
						PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), false, isSwashBuckling, false, false, false);
					} else {
						PlayerProperties.PlayerProp.TallyXPEarned (GetLocalHumanPlayer (), true, false, false, false, false);
					}
					ButtonManager.BM.DisplayLBHandScoreList ();

				}
				// At most one AI speaks here, because of the break. In multiplayer the first AI
				// always speaks. In single player the first AI speaks at random or when it missed
				// its bid, and if it stays silent, firstTime makes the next AI speak.
				bool firstTime = PlayerProperties.SINGLE_PLAYER == false ? true : false;
				i = 0;
				for (; i < PlayerMessage.Length; i++) {
					if (dealer.gamePlayers [i].IsHuman == false) {
						if (firstTime || getRandomTrueFalse () || dealer.gamePlayers [i].hasMadeBidFinal () == false) {
							// When the human was set and did not make their bid, an AI that made
							// its own bid turns its bad message into a good one. Any good message
							// is then aimed at the human's seat with the boom effect.
							if (dealer.gamePlayers [i].hasMadeBid (false) && PlayerMessage [i] == PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_BAD
							    && humanSet > -1 && GetLocalHumanPlayer ().hasMadeBid (false) == false) {
								Debug.Log ("Human Upset change bad to good");
								PlayerMessage [i] = TauntType.TAUNTTYPE_HAND_END_GOOD;
							}

							int humanPlayer = PlayerMessage [i] == PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_GOOD && humanSet > -1 ? humanSet : -1;
							TauntFXType FXType = TauntFXType.NO_TAUNT_FX;
							if (humanPlayer > -1) {
								FXType = TauntFXType.TAUNT_FX_BOOM;
							}
							Debug.Log ("No Winner Taunt from: CheckForWinner: " + dealer.gamePlayers [i].name + " playFX: " + humanPlayer + " humanUpset: " + humanSet);
							playAIComment (dealer.gamePlayers [i].GuiPos, dealer.gamePlayers [i].PlayerVoice, PlayerMessage [i], false, PlayerTaunts.FlagType.NO_FLAG, false, humanPlayer,-1,FXType);
							break;
						}
						firstTime = true;
					}
				}
			}
		}
		// Victory coins are granted only on tallied calls, so a call with tallyScores false reads
		// the result without awarding again.
		if (WinningPlayer != null) {
			if (tallyScores)
				WinningPlayer.IncreaseVictoryCoins ();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns the first player whose cutthroat name matches, or null when none does.
	/// </summary>
	Player GetWinnerByName(string cName) {
		for (int i2 = 0; i2 < dealer.gamePlayers.Length; i2++) {
			if (dealer.gamePlayers [i2].GetCutthroatName () == cName) {
				return dealer.gamePlayers [i2];
			}


		}
		return null;
	}

	/// <summary>
	/// False only when a player with that name has health at or below 0; a name not at the table
	/// counts as alive.
	/// </summary>
	bool PlayerStillLives(string cName) {
		for (int i2 = 0; i2 < dealer.gamePlayers.Length; i2++) {
			if (dealer.gamePlayers [i2].GetCutthroatName () == cName && dealer.gamePlayers[i2].PlayerHealth <= 0)
			{
				return false;
			} 
		}
		return true;
		}

	/// <summary>
	/// Health mode applies only in single player at table level 6.
	/// </summary>
	bool IsUsingPlayerHealth() {
		if (PlayerProperties.SINGLE_PLAYER == false) {
			return false;
		}
		if (PlayerProperties.PlayerProp.currentTableLevel == 6) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Updates the swashbuckling state from the human's overtricks: 0 or fewer keeps it going, 1
	/// keeps it going with a captured award, and otherwise any overtrick ends it unless
	/// SWASHBUCKLING is already 2 or higher. An ad is queued when the streak is not going and no recall ad was
	/// watched. It returns true only when SWASHBUCKLING ends up positive.
	/// </summary>
	bool CheckForSwashbuckle(bool playerSet, int humanSwashBags, bool tourneyContinues, bool capturedAward) {
		Debug.Log ("CheckForSwashbuckle playerSet: " + playerSet + " humanSwashBags: " + humanSwashBags + " capturedAward: " + capturedAward);
		// A set human (missed bid or forfeit loss) leaves SWASHBUCKLING as it is; only the ad flag
		// may be raised, and the spree resets at the bottom.
		if (playerSet) {//Player was set don't change SWASHCounter unless stopped swashbuckling because only called once								
			if (PlayerProperties.PlayerProp.WATCHED_RECALL_AD == false && tourneyContinues) {
				PlayerProperties.SHOW_UNITY_AD = true;
			}
		} else {
			// A value of -1 here means CheckForWinner already ended the streak, for example with
			// bags at MAX_BAGS.
			if (SWASHBUCKLING != -1) {
				if (humanSwashBags <= 0) {
					SWASHBUCKLING = 1;
				} else if (humanSwashBags == 1 && capturedAward) {
					SWASHBUCKLING = 1;
				} else if (humanSwashBags >= 1 && SWASHBUCKLING < 2) {
					// For example, 2 overtricks with SWASHBUCKLING at 1 end the streak, while 1
					// overtrick with a captured award keeps it at 1.
					SWASHBUCKLING = -1;
				}

				// The ad flag changes only while the tourney continues.
				if (tourneyContinues) {
					if (SWASHBUCKLING > 0) {//show Ads unless swashbuckling, resets to false at start of hand
						PlayerProperties.SHOW_UNITY_AD = false;
					} else {
						if (PlayerProperties.PlayerProp.WATCHED_RECALL_AD == false) {
							PlayerProperties.SHOW_UNITY_AD = true;
						}
					}
				}

				//adjust swashbuckling spree for win or loss based on if in progress
				if (SWASHBUCKLING > 0) {
					// A live streak grows the local human's spree and checks the achievement; a
					// broken one zeroes it.
					GetLocalHumanPlayer ().NumSwashbucklingSpree++;
					AddSwashBucklingAchievement ();
				} else {
					GetLocalHumanPlayer ().NumSwashbucklingSpree = 0;
				}
				return SWASHBUCKLING > 0 ? true : false;
			} else {
				//show Ads after player Set if skipped Ad during handover
				if(PlayerProperties.PlayerProp.WATCHED_RECALL_AD == false && tourneyContinues)
				{
					PlayerProperties.SHOW_UNITY_AD = true;

				}
			}
		}
		// Reached from the set path and the already-broken path; both reset the spree and return
		// false.
		GetLocalHumanPlayer ().NumSwashbucklingSpree = 0;
		return false;

	}

}
