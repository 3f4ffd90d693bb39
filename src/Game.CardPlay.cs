/*
 * Runs the bidding and card-play turns of the Game class. A bid, whether clicked, blind or forced
 * by a timer, is broadcast as the Photon RPC "CmdSetNextBidPlayerReady". RpcSetNextBidPlayerReady
 * records it and hands the turn on through ChangeNextPlayerToBid, which counts PlayersToBid down
 * to zero and then gives the AI players their strategies. Human card plays are sent through
 * HumanPlaysCard, and AI plays are chosen in AI_NextCard and sent as "RpcAI_PlaysCard". Both play
 * handlers update the shared trick state (LeadCard, LEAD_SUIT, the high card, the trumped flag and
 * the suit counts) before calling checkNextPlayer. The remaining helpers choose and speak AI
 * taunts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




public partial class Game : MonoBehaviour {

#region>--------------------------         Set Bid stuff     ------------------------------------>
 
	public void setClickedBid(int bid) {
		// Once the local player holds any bid type other than BIDTYPE_NOBID, further clicks are
		// logged and dropped, so a second click cannot send a second bid.
		if (dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType() != Player.MyBidTypes.BIDTYPE_NOBID) {
			Debug.LogError("dealer.gamePlayers [Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType () != Player.MyBidTypes.BIDTYPE_NOBID");
			return;
		}

		#region TUTORIAL STUFF
		if (PlayerProperties.TAKE_TUTORIAL && PlayerProperties.SINGLE_PLAYER) {
			if (PlayerProperties.PlayerProp.currentTableLevel == 0) {
				// On table level 0 of the single-player tutorial, placing this bid moves the
				// tutorial from stage BID2f on to the WINNER stage.
				if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_BID2f) {
					PlayerProperties.TUTORIAL_STAGE = Tutorial.TutorialStage.TUTORIALSTAGE_WINNER;
				}
			}
		}
		#endregion

		if (PlayerProperties.PlayerProp.isLeaderBoardGame || playerComments.UsingPlayTimer) {
			PlayerTaunts.PlayerVoices.ResetTimer(true);
		}
		if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 3) {
			CrackerBidComment(bid, Dealer.CardDealer.DEALER_LOCALPLAYERID);
		}

		// Single player sends to All, but multiplayer routes through the server with AllViaServer
		// so every client receives the bids in the same order. HandsPlayed goes with the bid so it
		// is tied to the current hand.
		if (PlayerProperties.SINGLE_PLAYER) {
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.All, bid, Dealer.CardDealer.DEALER_LOCALPLAYERID, HandsPlayed);
		} else {
			PhotonNetworkManager.PNM.CheckResetPlayerTimerProperty();
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.AllViaServer, bid, Dealer.CardDealer.DEALER_LOCALPLAYERID, HandsPlayed);
		}

	}

	/// <summary>
	/// Bids on behalf of NextPlayerToBid instead of the local seat, so it can place the bid of
	/// whoever is due. In multiplayer it also sets the "TiM" custom property on that player before
	/// sending.
	/// </summary>
	public void SetMultiTimerdBid(int bid) {
		if (PlayerProperties.SINGLE_PLAYER) {
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.All, bid, NextPlayerToBid, HandsPlayed);
		} else {
			PhotonNetworkManager.PNM.SetPhotonPlayerCustomTimerProp(NextPlayerToBid, "TiM");
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.AllViaServer, bid, NextPlayerToBid, HandsPlayed);
		}
	}

	/// <summary>
	/// Hides both bid panels only when the local player is the one due to bid.
	/// CloseBidPanelsOnStrike below hides them unconditionally.
	/// </summary>
	public void CloseBidPanels() {
		if (NextPlayerToBid == dealer.DEALER_LOCALPLAYERID) {
			blindbidpanel.SetActive(false);
			bidpanel.SetActive(false);
		}
	}

	/// <summary>
	/// Handles a broadcast bid. An invalid seat is logged and ignored. A seat that has already set
	/// a bid is also ignored, so a bid that arrives twice (for example from a click and from a
	/// timer) is applied only once.
	/// </summary>
	public void RpcSetNextBidPlayerReady(int bid, int bidID, bool explode = false) {
		if (!IsValidPlayerIndex(bidID)) {
			Debug.LogError("RpcSetNextBidPlayerReady invalid player ID: " + bidID);
			return;
		}
		if (dealer.gamePlayers[bidID].hasPlayerSetBid()) {
			Debug.Log("RpcCheckSetNextPlayerReady setSelectedBid(){******** ID" + dealer.gamePlayers[bidID].GetCutthroatName() + " bid type: " + dealer.gamePlayers[bidID].getMyBidType().ToString());
			return;
		}
		EndLastPlayerBidAnimation(bidID);

		if (PlayerTaunts.PlayerVoices.UseMultiPlayerTimer) {
			PlayerTaunts.PlayerVoices.StopBombForPreviousPlayer(explode);
		}

		dealer.gamePlayers[bidID].SetHumanPlayerBid(bid, true);

		// Only the local seat's bid goes to the tutorial panel, but every seat's bid refreshes the
		// scorekeeper at that player's GuiPos.
		if (bidID == dealer.DEALER_LOCALPLAYERID) {
			Tutorial.tutorialPanel.ShowLocalHumanBid(bid, dealer.gamePlayers[bidID].myBidType);
		}
		scorekeeper.DisplayValues(false, dealer.gamePlayers[bidID].GuiPos);

		Debug.Log("RpcCheckSetNextPlayerReady setSelectedBid(){******** ID" + dealer.gamePlayers[bidID].GetCutthroatName() + " bid type: " + dealer.gamePlayers[bidID].getMyBidType().ToString());

		// Multiplayer advances the turn through MultiChangeNextPlayerToBid, and single player
		// through ChangeNextPlayerToBid below.
		if (!PlayerProperties.SINGLE_PLAYER) {
			MultiChangeNextPlayerToBid();
		} else {
			ChangeNextPlayerToBid();
		}

	}

	public void CloseBidPanelsOnStrike(){
		blindbidpanel.SetActive(false);
		bidpanel.SetActive(false);
	}

	#region >----------  BLIND BIDS   ---------->
	/// <summary>
	/// A blind bid can be clicked before the local player's turn. The panel closes at once and the
	/// actual send waits in waitTurnToBidBlind.
	/// </summary>
	public void setClickedBlindBid(int bid) {
		if (dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType() != Player.MyBidTypes.BIDTYPE_NOBID) {
			return;
		}

		if (PlayerProperties.PlayerProp.isLeaderBoardGame || playerComments.UsingPlayTimer) {
			PlayerTaunts.PlayerVoices.ResetTimer(true);
		}

		blindbidpanel.SetActive(false);
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		int localID = Dealer.CardDealer.DEALER_LOCALPLAYERID;
		StartCoroutine(waitTurnToBidBlind(localID, bid));
	}

	/// <summary>
	/// Reveals the local hand straight away, then checks every 0.2 seconds, reusing one
	/// WaitForSeconds, until NextPlayerToBid reaches this player. Only then is the bid sent, so it
	/// still arrives in seat order.
	/// </summary>
	IEnumerator waitTurnToBidBlind(int playerID, int bid) {
		dealer.gamePlayers[dealer.DEALER_LOCALPLAYERID].revealCards();
		WaitForSeconds wait = new WaitForSeconds(.2f);
		while (NextPlayerToBid != playerID) {
			yield return wait;
		}
		if (PlayerProperties.SINGLE_PLAYER) {
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.All, bid, dealer.DEALER_LOCALPLAYERID, HandsPlayed);
		} else {
			PhotonNetworkManager.PV.RPC("CmdSetNextBidPlayerReady", PhotonTargets.AllViaServer,  bid, dealer.DEALER_LOCALPLAYERID, HandsPlayed);
		}
		Debug.Log("waitTurnToBid setSelectedBid(){***********");
	}
	#endregion
		
	/// <summary>
	/// Counts one bid done. NextPlayerReady is raised only while no tutorial pause is active.
	/// </summary>
	public void ChangeNextPlayerToBid() {
		if (!tutorialPause) {
			NextPlayerReady = true;
		}

		PlayersToBid--;

		// After the last bid, every non-human player gets its initial strategy and skip times. A
		// single-player game is then saved as an after-bid save.
		if (PlayersToBid == 0) {
			if (!TutorialStagesComplete()) {
				Tutorial.tutorialPanel.StagedTutorialAfterBid();
			}

			foreach (Player p in dealer.gamePlayers)
			{
				if (!p.IsHuman) {
					p.AI_AssignInitialStrategy();
					p.AI_setupSkipTimes();
				}
			}
			if (DebugMe) {
				GetComponentInParent<debug>().updateDebugStats();
			}
			if (PlayerProperties.SINGLE_PLAYER) {
				SaveGame(true, !PlayerProperties.SINGLE_PLAYER, string.Empty, false, SaveGameType.SAVEGAME_AFTERBID);
			}
		} else {
			// Moves to the next seat and wraps around. If Dealer.MAXPLAYERS is 4, seat 3 becomes 4
			// and is reset to 0.
			NextPlayerToBid++;
			if (NextPlayerToBid == Dealer.MAXPLAYERS) {
				NextPlayerToBid = 0;
			}
			// A human next bidder gets one turn cue, checked in this order: the multiplayer bomb
			// timer, the play timer, or a flash at that player's GuiPos minus one.
			if (dealer.gamePlayers[NextPlayerToBid].IsHuman) {
				if (playerComments.UseMultiPlayerTimer) {
					playerComments.SetMultiplayerBombTimer(true, false);
				} else if (playerComments.UsingPlayTimer) {
					playerComments.SetBombTimer(0.0f, true, false);
				} else if (playerComments.FlashOnTurn) {
					playerComments.IndicatePlayerTurn(dealer.gamePlayers[NextPlayerToBid].GuiPos - 1, false);
				}
			}
			if (PlayerProperties.SINGLE_PLAYER) {
				SaveGame(true, !PlayerProperties.SINGLE_PLAYER, string.Empty, false, SaveGameType.SAVEGAME_BID);
			}

		}

		// When bidding ends in multiplayer, only the master client sets M_PlayersReady to
		// MAX_HUMAN_PLAYERS.
		if (!PlayerProperties.SINGLE_PLAYER && PlayersToBid == 0) {
			if (PhotonNetwork.isMasterClient) {
				M_PlayersReady = InitialManager.MAX_HUMAN_PLAYERS;
				Debug.Log("MASTER_SERVER public void RpcSetNextPlayerToBid(){ M_PlayersReady: " + M_PlayersReady);
			}
			Debug.Log("public void SetNextPlayerToBid(){ M_PlayersReady: " + M_PlayersReady);
		}
	}
#endregion

	IEnumerator WaitTheseSeconds(float fTime) {
		yield return new WaitForSeconds(fTime);	
	}

	/// <summary>
	/// Does its work only once per setting of bResetCardSprites. It hides the renderer of each
	/// played card that is still visible, and in DebugMe mode also moves the card to a fixed spot.
	/// The flag is then cleared, so later calls do nothing until it is set again.
	/// </summary>
	private void resetCardsSprites() {
		if (bResetCardSprites) {
			foreach (PlayerCard card in dealer.Deck) {
				if (card.isPlayed()) {
					if (card.GetComponent<Renderer>().enabled) {
						card.GetComponent<Renderer>().enabled = false;
						if (DebugMe) {
							card.transform.position = new Vector3(22.0f, 6.0f, -22.0f);
						}
					}
				}
			}
			bResetCardSprites = false;
		}
	}
#region >---------       PLAY CARD STUFF     ------------------------------------>
	/// <summary>
	/// Picks a random legal card for the local human. canPlayCard gets false here, while the
	/// NextPlayer variants pass true. The integer Random.Range excludes its upper bound, so with 3
	/// playable cards the index is 0, 1 or 2.
	/// </summary>
	public void HumanPlaysRandom() {
		EndLastPlayerTurnAnimation();
		Player playerturn = GetLocalHumanPlayer();
		List<PlayerCard> playCards = new List<PlayerCard>();
		foreach (PlayerCard card in playerturn.hand) {
			if (playerturn.canPlayCard(card, false)) {
				playCards.Add(card);
			}
		}
		int playRand = UnityEngine.Random.Range(0, playCards.Count);
		Debug.Log("playRand: " + playRand);
		PlayerCard pBestCard = playCards[playRand];
		if (pBestCard == null) {
			pBestCard = playCards[0];
			Debug.LogError("pBestCard == null");
		}
		Debug.Log("PLAYTYPE_RANDOM Card: " + pBestCard.getCardRankName());
		PhotonNetworkManager.PNM.HumanPlaysCard(pBestCard.DeckID, playerturn.getID(), GameTurn, PhotonTargets.All);
	}

	/// <summary>
	/// Multiplayer random play for the seat in NextPlayer. With no legal card it logs and returns
	/// without sending anything. Before sending via the server it sets the "TiM" timer property for
	/// that seat.
	/// </summary>
	public void MultiHumanPlaysRandom() {
		Player playerturn = dealer.gamePlayers[NextPlayer];
		List<PlayerCard> playCards = new List<PlayerCard>();
		foreach (PlayerCard card in playerturn.hand) {
			if (playerturn.canPlayCard(card, true)) {
				playCards.Add(card);
			}
		}
		if (playCards.Count == 0) {
			Debug.LogError("playCards.Count == 0");
			return;
		}
		int playRand = UnityEngine.Random.Range(0, playCards.Count);
		Debug.Log("playRand: " + playRand);
		PlayerCard pBestCard = playCards[playRand];
		if (pBestCard == null) {
			pBestCard = playCards[0];
			Debug.LogError("pBestCard == null");
		}
		Debug.Log("MultiHumanPlaysRandom Card: " + pBestCard.getCardRankName());
		PhotonNetworkManager.PNM.SetPhotonPlayerCustomTimerProp(NextPlayer, "TiM");
		PhotonNetworkManager.PNM.HumanPlaysCard(pBestCard.DeckID, NextPlayer, GameTurn, PhotonTargets.AllViaServer);
	}

	/// <summary>
	/// Asks the player for a basic card and falls back to MultiHumanPlaysRandom when none comes
	/// back. The "TiM" property is set only when autoPlay is off.
	/// </summary>
	public void MultiHumanPlaysBasic(){
		Player playerturn = dealer.gamePlayers[NextPlayer];
		PlayerCard pBestCard = playerturn.GetHumanBasicCardToPlay();
		if (pBestCard == null) {
			MultiHumanPlaysRandom();
			Debug.LogError("pBestCard == null");
		} else {
			Debug.Log("MultiHumanPlaysBasic Card: " + pBestCard.getCardRankName());
			if (!autoPlay) {
				PhotonNetworkManager.PNM.SetPhotonPlayerCustomTimerProp(NextPlayer, "TiM");
			}
			PhotonNetworkManager.PNM.HumanPlaysCard(pBestCard.DeckID, NextPlayer, GameTurn, PhotonTargets.AllViaServer);
		}
	}

	/// <summary>
	/// Broadcasts NextPlayer, GameTurn and HandsPlayed to all clients, naming the RPC
	/// "RpcSetNextHumanPlayerReady".
	/// </summary>
	public void InvokeRpcSetNextHumanPlayerReady( ) {
		PhotonNetworkManager.PV.RPC("RpcSetNextHumanPlayerReady", PhotonTargets.All, NextPlayer, GameTurn, HandsPlayed);
	}



	/// <summary>
	/// Same as MultiHumanPlaysBasic but never sets the timer property.
	/// </summary>
	public void TestMultiHumanPlaysBasic() {
		Player playerturn = dealer.gamePlayers[NextPlayer];
		PlayerCard pBestCard = playerturn.GetHumanBasicCardToPlay();
		if (pBestCard == null) {
			MultiHumanPlaysRandom();
			Debug.LogError("pBestCard == null");
		} else {
			Debug.Log("MultiHumanPlaysBasic Card: " + pBestCard.getCardRankName());
			PhotonNetworkManager.PNM.HumanPlaysCard(pBestCard.DeckID, NextPlayer, GameTurn, PhotonTargets.AllViaServer);
		}
	}




	/// <summary>
	/// Random legal card for NextPlayer, sent to All without going through the server.
	/// </summary>
	public void NextHumanPlaysRandom() {
		EndLastPlayerTurnAnimation();

		List<PlayerCard> playCards = new List<PlayerCard>();
		foreach (PlayerCard card in dealer.gamePlayers[NextPlayer].hand) {
			if (dealer.gamePlayers[NextPlayer].canPlayCard(card, true)) {
				playCards.Add(card);
			}
		}
		int playRand = UnityEngine.Random.Range(0, playCards.Count);
		Debug.Log("playRand: " + playRand);
		PlayerCard pBestCard = playCards[playRand];
		if (pBestCard == null) {
			pBestCard = playCards[0];
			Debug.LogError("pBestCard == null");
		}
		Debug.Log("PLAYTYPE_RANDOM Card: " + pBestCard.getCardRankName());
		PhotonNetworkManager.PNM.HumanPlaysCard(pBestCard.DeckID, NextPlayer, GameTurn, PhotonTargets.All);
	}



	// ---------------------------------  NETWORK   <  ------------------------------------------------------------>

	public void RpcHuman_PlayCard(int DeckID, int iPlayer, bool exploded = false) {
		Debug.Log("Player is playing card : " + iPlayer + " DeckID: " + DeckID);
		// Three guards make the handler idempotent: bad indexes, a player who has already played
		// to this trick, and a card already marked played are all ignored. A repeated RPC
		// therefore changes nothing.
		if (!IsValidPlayerIndex(iPlayer) || !IsValidDeckIndex(DeckID)) {
			Debug.LogError("RpcHuman_PlayCard invalid player or card: " + iPlayer + " DeckID: " + DeckID);
			return;
		}
		if (dealer.gamePlayers[iPlayer].HasPlayedCard()) {
			return;
		}
				if (dealer.Deck[DeckID].IsPlayed) {
						return;
				}

        playerComments.resetHurryTimer();

		// The play timer is reset if it is in use. Otherwise, under the multiplayer timer, the
		// previous player's bomb is stopped, and the exploded flag is passed on.
		if (playerComments.UsingPlayTimer) {
			playerComments.ResetTimer(false);
		} else if (playerComments.UseMultiPlayerTimer) {
			PlayerTaunts.PlayerVoices.StopBombForPreviousPlayer(exploded);
		}

        PlayerCard pCardPlayed = dealer.Deck[DeckID];

        EndLastPlayerTurnAnimation();
		resetCardsSprites();
		Player playerturn = dealer.gamePlayers[iPlayer];

		if (playerturn == null)
			Debug.LogError("playerturn == null");
		if (pCardPlayed == null)
			Debug.LogError("pCardPlayed == null");

		// A lead suit of -1 means this card opens the trick. Its player is recorded with
		// setLastPlay when Dealer.MAXPLAYERS is 3, and with setLastPlayPartner for other table
		// sizes.
		if (getLeadSuit() == -1) {
			if (Dealer.MAXPLAYERS == 3) {
				setLastPlay(iPlayer);
			} else {
				setLastPlayPartner(iPlayer);
			}
		}

		if (pCardPlayed.isAutoTrickSet()) {
			playerturn.changeAutoTricks(pCardPlayed, -1, false);
		}

		if (pCardPlayed != null) {
			int card_suit = pCardPlayed.getSuit();
			int card_rank = pCardPlayed.getRank();

			// This check runs before LeadCard is assigned, so the opening card is never tested.
			// Any follower who does not follow the lead suit is marked as out of that suit.
			if (LeadCard != null) {
				if (card_suit != LEAD_SUIT) {
					if (!playerturn.isOutOfSuit(LEAD_SUIT)) {
						playerturn.setIsOutOfSuit(LEAD_SUIT);
					}
				}
			}

			// The opening card sets the lead suit and starts as the high card. Leading a trump
			// breaks spades if they are not broken yet.
			if (LeadCard == null) {
				LeadCard = pCardPlayed;

				setLeadSuit(card_suit);
				setHighCardPlayed(pCardPlayed);

				if (pCardPlayed.isTrump()) {
					if (!bSpadesBroke) {
						setSpadesBroke(true, true);
					}
				}
			} else if (card_suit != LEAD_SUIT && pCardPlayed.isTrump()) {
				if (!isHandTrumped()) {
					setHighCardPlayed(pCardPlayed);
				} else if (isCardHighestCardPlayed(pCardPlayed)) {
					setHighCardPlayed(pCardPlayed);
				}

				setHandTrumped(true);
			} else if (isCardHighestCardPlayed(pCardPlayed)) {
				setHighCardPlayed(pCardPlayed);
			}

			playerturn.setCardPlayed(pCardPlayed);
			SetCardPlayedForAI(card_rank, card_suit, pCardPlayed.getOwnerID(), true, false);
			changeSuitCount(card_suit, -1);

			if (PlayerProperties.SINGLE_PLAYER) {
				if (PlayerProperties.TAKE_TUTORIAL) {
					// In the tutorial before stage HAND2j, if a card_suit other than 0 leaves the
					// player holding none of that suit, the break-spades hint is shown with "You"
					// as the player.
					if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_HAND2j) {
						if (!Tutorial.SpadesBroke) {
							if (card_suit != 0){
								if (playerturn.getMySuitCount(card_suit) == 0) {
									Tutorial.tutorialPanel.StagedTutorialBreakSpades("You", pCardPlayed.getCardSuitName(), false);
								}
							}
						}
					}
				}
			}

			// If the play empties the player's holding in that suit, the first AI seat with a
			// particular name may taunt, but only while GameTurn is at most 6. It then marks the
			// player out of the suit, and the loop stops at that seat.
			if (AI_CHEATS) {
				if (dealer.gamePlayers[iPlayer].getMySuitCount(card_suit) == 0) {

					for (int i = 0; i < dealer.gamePlayers.Length; i++) {
						if (!dealer.gamePlayers[i].IsHuman) {
							if (dealer.gamePlayers[i].GetCutthroatName() == "Bat-Erdene") {
								if (GameTurn <= 6) {
									tableTalk(dealer.gamePlayers[i].GuiPos, dealer.gamePlayers[i].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_OUTOF, false, (PlayerTaunts.FlagType)(card_suit));
								}
								dealer.gamePlayers[iPlayer].setIsOutOfSuit(card_suit);
								break;
							}
						}
					}

				} else if (getCardsLeftToPlay() >= 5) {   // all spades hands
					// With at least 5 cards left, a player whose trump count equals
					// getCardsLeftToPlay() - 1 is flagged as all spades for every AI. For example,
					// 8 cards left and 7 trumps held sets the flag.
					if (!playerturn.AI_isPlayerAllSpades(iPlayer)) {
						if (playerturn.getMySuitCount(Dealer.TRUMP_SUIT) == getCardsLeftToPlay() - 1) {
							playerturn.AI_setPlayerAllSpades(iPlayer, true);

							for (int i = 0; i < dealer.gamePlayers.Length; i++)
							{
								if (!dealer.gamePlayers[i].IsHuman) {
									if (dealer.gamePlayers[i].GetCutthroatName() == "Bat-Erdene") {
										tableTalk(dealer.gamePlayers[i].GuiPos, dealer.gamePlayers[i].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_OUTOF, false, PlayerTaunts.FlagType.FLAG_ALL_SPADES);
									}
									dealer.gamePlayers[i].AI_setPlayerAllSpades(iPlayer, true);
								}
							}
						}
					}
				}
			}

			// The card is marked played only after the checks above. The duplicate guard at the
			// top depends on this flag.
			pCardPlayed.setPlayed(true);

			CardSoundFX.SoundFXPlayer.PlayingCard_FX();

			Debug.Log("#################################Human Player: " + dealer.gamePlayers[iPlayer].GetCutthroatName() + " has Played: " + pCardPlayed.getCardRankName());
		}

		if (Dealer.CardDealer.DEALER_LOCALPLAYERID == iPlayer) {
			playerturn.sortHandAfterPlay();
		}

		if (PlayerProperties.HIGHLIGHT_PLAYABLE) {
			LightenCards();
		}

		// In single player with subtitles on, a middle player's catch-award card busts the
		// leader's award if the lead card also has one. It also busts it if the lead player has an
		// award and isMorePowerful ranks the lead card over the played card.
		if (PlayerProperties.SUBTITLESON && PlayerProperties.SINGLE_PLAYER && playerturn.isMidPlayer()) {
			if (pCardPlayed.hasCatchAward()) {
				if (getLeadCard().hasCatchAward()) {
					AwardWasBusted(GetLeadPlayer(), playerturn, false);
				} else if (GetLeadPlayer().hasCatchAward()) {
					if (isMorePowerful(getLeadCard(), pCardPlayed)) {
						AwardWasBusted(GetLeadPlayer(), playerturn, false);
					}
				}
			}
		}

		// true marks this as the human play path. RpcAI_PlaysCard passes false.
		checkNextPlayer(true);
    }

	IEnumerator AI_NextCard(float WaitTime) {
		// DebugMe skips the delay. Otherwise multiplayer always waits 2 seconds, a single-player
		// lead waits PLAYSPEED, and a single-player follow waits the passed WaitTime.
		if (!DebugMe) {
			if (!PlayerProperties.SINGLE_PLAYER) {
				WaitTime = 2.0f;
			} else if (getLeadSuit() == -1) {
				WaitTime = PlayerProperties.PLAYSPEED;
			}
			yield return new WaitForSeconds(WaitTime);
		}

		// Nothing is chosen once Num_Cards_Played has reached Dealer.MAX_NUM_CARDS.
		if (Num_Cards_Played != Dealer.MAX_NUM_CARDS) {
			if (NextPlayer < 0 || NextPlayer >= Dealer.MAXPLAYERS) {
				Debug.LogError("NextPlayer < 0 || NextPlayer >= Dealer.MAXPLAYERS: " + NextPlayer);
			}
			// An AI without a strategy gets a fallback. It becomes STRATEGY_ONLY_BID if it has
			// neither made its bid nor bid nil, and STRATEGY_NO_BAGS otherwise.
			if (dealer.gamePlayers[NextPlayer].getStrategy() == Player.Strategy.NO_STRATEGY) {
				if (!dealer.gamePlayers[NextPlayer].hasMadeBid(true) && !dealer.gamePlayers[NextPlayer].HasBidNil) {
					dealer.gamePlayers[NextPlayer].myStrategy = Player.Strategy.STRATEGY_ONLY_BID;
				} else {
					dealer.gamePlayers[NextPlayer].myStrategy = Player.Strategy.STRATEGY_NO_BAGS;
				}
				Debug.LogError("playerturn.getStrategy() == Player.Strategy.NO_STRATEGY: " + NextPlayer);
			}

			if (getLeadSuit() == -1) {
				setLastPlay(NextPlayer);
			}
			PlayerCard card = dealer.gamePlayers[NextPlayer].AI_getBestCardPlayType();
			if (card == null) {
				Debug.LogError("Card was Null");
			}
			// The chosen card's DeckID is broadcast via the server together with NextPlayer,
			// GameTurn and HandsPlayed.
			PhotonNetworkManager.PV.RPC("RpcAI_PlaysCard", PhotonTargets.AllViaServer, card.DeckID, NextPlayer, GameTurn, HandsPlayed);
		}
    }

    /// <summary>
    /// The card is credited to the seat in NextPlayer, not taken from the card's owner. The index
    /// check therefore covers NextPlayer as well as the deck ID.
    /// </summary>
    public void RpcAI_PlaysCard(int iCardID) {
		if (!IsValidDeckIndex(iCardID) || !IsValidPlayerIndex(NextPlayer)) {
			Debug.LogError("RpcAI_PlaysCard invalid card or player: " + iCardID + " NextPlayer: " + NextPlayer);
			return;
		}
        resetCardsSprites();

		Player playerturn = dealer.gamePlayers[NextPlayer];
		EndLastPlayerTurnAnimation();

        // AI_NextCard records the trick leader on the client that runs it. Here, multiplayer
        // clients other than the master record the leader when this card opens the trick.
        if (!PlayerProperties.SINGLE_PLAYER && !PhotonNetwork.isMasterClient) {
            if (getLeadSuit() == -1)
                setLastPlay(NextPlayer);
        }

		if (PlayerProperties.SINGLE_PLAYER) {
			if (DebugMe) {
				if (LEAD_SUIT == -1) {
					SaveGame(false, !PlayerProperties.SINGLE_PLAYER, "DebugLeadPlayer", false, SaveGameType.SAVEGAME_NOTYPE);
				}
			}
		}

		if (playerturn == null) {
			Debug.LogError("LeadPlayer == null");
		}

		PlayerCard playedCard = dealer.Deck[iCardID];

		int iPlayerID = playerturn.getID();
		bool bAISpokeNotification = false;

		if (playedCard != null) {
			int card_suit = playedCard.getSuit();
			int card_rank = playedCard.getRank();

			if (LeadCard == null) {
				LeadCard = playedCard;

				setLeadSuit(card_suit);
				setHighCardPlayed(playedCard);

				// An AI leading trump while spades are unbroken taunts only if the card is an auto
				// trick. It then breaks spades and shows the tutorial hint. SetSpadesForcedToBreak
				// then tells the humans and the skilled AIs that this player holds only spades.
				if (playedCard.isTrump()) {
					if (!isSpadesBroke()) {
						if (playedCard.isAutoTrick()) {
							Debug.Log("Taunt from: AI_PlaysCard0 breaking spades");
							bAISpokeNotification = true;
							playAIComment(dealer.gamePlayers[iPlayerID].GuiPos, dealer.gamePlayers[iPlayerID].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, false, PlayerTaunts.FlagType.NO_FLAG, true);

						}
						setSpadesBroke(true, true);
						if (PlayerProperties.SINGLE_PLAYER) {
							if (PlayerProperties.TAKE_TUTORIAL) {
								if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_HAND2j) {
									if (!Tutorial.SpadesBroke) {
										Tutorial.tutorialPanel.StagedTutorialBreakSpades(playerturn.GetCutthroatName(), playedCard.getCardSuitName(), true);
									}
								}
							}
						}
						SetSpadesForcedToBreak(iPlayerID, true);
					}
				}
			} else if (card_suit != LEAD_SUIT && playedCard.isTrump()) {
				// Trumping a card that may be the high card owner's bid trick draws a slash taunt.
				// The target is the lead player if spades are still unbroken, and otherwise the
				// current high card player. This runs before setHighCardPlayed, so
				// getHighCardPlayer still names the player being trumped.
				if (couldBeHighPlayerBid(playedCard)) {
					if (!isSpadesBroke()) {
						bAISpokeNotification = true;
						Debug.Log("Taunt from: AI_PlaysCard1 breaking spades");
						playAIComment(dealer.gamePlayers[iPlayerID].GuiPos, dealer.gamePlayers[iPlayerID].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, PlayerTaunts.FlagType.NO_FLAG, true, GetLeadPlayer().GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_SLASH);
					} else {
						bAISpokeNotification = true;
						Debug.Log("Taunt from: AI_PlaysCard1 trumping play");
						playAIComment(dealer.gamePlayers[iPlayerID].GuiPos, dealer.gamePlayers[iPlayerID].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, PlayerTaunts.FlagType.NO_FLAG, true, getHighCardPlayer().GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_SLASH);
					}
				}

				if (!isHandTrumped()) {
					setHighCardPlayed(playedCard);
				} else if (isCardHighestCardPlayed(playedCard)) {
					setHighCardPlayed(playedCard);
				}

				setHandTrumped(true);

				if (PlayerProperties.SINGLE_PLAYER) {
					if (PlayerProperties.TAKE_TUTORIAL) {
						if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_HAND2j) {
							if (!Tutorial.SpadesBroke) {
								Tutorial.tutorialPanel.StagedTutorialBreakSpades(playerturn.GetCutthroatName(), GetCardSuitName(LEAD_SUIT), false);
							}
						}
					}
				}
			} else if (isCardHighestCardPlayed(playedCard)) {
				setHighCardPlayed(playedCard);
			}


			// bAISpokeNotification keeps a second comment from being spoken for the same card. A
			// rank-0 card triggers the ROSE taunt only if it is not the high card, its
			// getHighCount is above 0, and the high card's owner has made their bid.
			if (PlayerProperties.SUBTITLESON && PlayerProperties.SINGLE_PLAYER) {
				if (!bAISpokeNotification) {
					if (playedCard.iRank == 0) {
						if ((getHighCardPlayed() != playedCard) && (playedCard.getHighCount() > 0) && dealer.gamePlayers[getHighCardPlayedOwnerID()].hasMadeBid(false)) {
							Debug.Log("Taunt from: TAUNTTYPE_SPECIAL_ROSE AI_PlaysCard3");
							playAIComment(playerturn.GuiPos, playerturn.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_ROSE, false, PlayerTaunts.FlagType.NO_FLAG, true);
						}
					} else if (playerturn.isMidPlayer()) {
						if (playedCard.hasCatchAward()) {
							if (getLeadCard().hasCatchAward()) {
								AwardWasBusted(GetLeadPlayer(), playerturn, false);
							} else if (GetLeadPlayer().hasCatchAward()) {
								if (isMorePowerful(getLeadCard(), playedCard)) {
									AwardWasBusted(GetLeadPlayer(), playerturn, false);
								}
							}
						}
					}
				}
			}

			playerturn.setCardPlayed(playedCard);
			SetCardPlayedForAI(card_rank, card_suit, playedCard.getOwnerID(), true, false);
			changeSuitCount(card_suit, -1);
			playedCard.setPlayed(true);

			CardSoundFX.SoundFXPlayer.PlayingCard_FX();

			// Unlike the human path, the AI path turns the card's renderer back on here, since
			// resetCardsSprites may have hidden played cards.
			playedCard.gameObject.GetComponent<Renderer>().enabled = true;

			Debug.Log("*********************^^^AIPlayer: " + playerturn.GetCutthroatName() + " has Played: " + playedCard.getCardRankName());
			checkNextPlayer(false);
		}
	}
	#endregion



#region  AUDIO >------  VOICE COMMENTS & GAME SOUND FX   ------------------------->

	public void AI_speakBid(int iBid, int GuiPos, int Voice, Player.MyBidTypes myBidType) {
		playerComments.AI_PlayBidClip(iBid, GuiPos, Voice, myBidType);
	}
	#endregion

#region high card stuff
	/// <summary>
	/// Needs a lead suit and returns false without one. It returns true only if the card's raw rank
	/// beats the current high card's rank, the high card's owner has not yet made their bid, and
	/// that high card is a potential bid.
	/// </summary>
	private bool couldBeHighPlayerBid(PlayerCard card) {
		if (LEAD_SUIT == -1) {
			Debug.LogError("LEAD_SUIT == -1");
			return (false);
		}
		if (card.getRank() > getHighCardPlayed().getRank()) {
			if (!dealer.gamePlayers[getHighCardPlayedOwnerID()].hasMadeBid(false)) {
				if (getHighCardPlayed().isPotentialBid()) {
					return (true);
				}
			}
		}
		return (false);
	}

	/// <summary>
	/// Returns null when no high card has been set yet. Otherwise it returns the seat that owns the
	/// high card.
	/// </summary>
	public Player getHighCardPlayer() {
		if (getHighCardPlayed() == null) {
			Debug.Log("getHighCardPlayed() == null");
			return (null);
		}
		return (dealer.gamePlayers[getHighCardPlayedOwnerID()]);
	}

	/// <summary>
	/// False if the player has no card on the table. Otherwise it is true only for a potential-bid
	/// card from a player who has not made their bid.
	/// </summary>
	private bool couldBePlayerBidCard(Player player) {
		if (player.getCardPlayed() == null) {
			return (false);
		}
		if (!player.hasMadeBid(false)) {
			if (player.getCardPlayed().isPotentialBid()) {
				return (true);
			}
		}
		return (false);
	}

	/// <summary>
	/// True if the player has already made their bid, or if the card they played has a low count of
	/// 2 or more.
	/// </summary>
	private bool couldBePotentialBagger(Player player) {
		if (player.hasMadeBid(false)) {
			return true;
		}
		if (player.getCardPlayed().getLowCount() >= 2) {
			return true;
		}
		return false;
	}
	#endregion

	private bool IsValidPlayerIndex(int playerID) {
		return dealer.gamePlayers != null && playerID >= 0 && playerID < dealer.gamePlayers.Length;
	}

	private bool IsValidDeckIndex(int deckID) {
		return dealer.Deck != null && deckID >= 0 && deckID < dealer.Deck.Count();
	}

	/// <summary>
	/// Applies the all-spades flag for playerID to every human player and to every AI at skill 2 or
	/// higher. Skill-1 AIs keep their current view.
	/// </summary>
	private void SetSpadesForcedToBreak(int playerID, bool value) {
		foreach (Player player in dealer.gamePlayers)
		{
			if (player.IsHuman || player.attributeSkill >= Player.AttributeTypes.PLAYER_SKILL_2) {     // AI with skill 1 does not understand the concept
				player.AI_setPlayerAllSpades(playerID, value);
			}
		}
	}

	public void playAIComment(int GuiPos, int Voice, PlayerTaunts.TauntType Comment, bool setMuteTimer, PlayerTaunts.FlagType flag = PlayerTaunts.FlagType.NO_FLAG,
		bool checkLastPlay = false, int tauntFXPos1 = -1, int tauntFXPos2 = -1, PlayerTaunts.TauntFXType tauntFX = PlayerTaunts.TauntFXType.NO_TAUNT_FX) {
		// With checkLastPlay set, the comment is dropped when isEndOfHand reports the end of the
		// hand.
		if (checkLastPlay) {
			if (isEndOfHand()) {
				return;
			}
		}
		playerComments.AI_SpeakComment(GuiPos, Voice, Comment, setMuteTimer, flag, tauntFXPos1, tauntFXPos2, tauntFX);
	}

	public void playSingleAIComment(PlayerTaunts.TauntType Comment, bool endOfHand) {
		if (endOfHand) {
			if (isEndOfHand()) {
				return;
			}
		}
		// Speaks through the first non-human player. That player's ID is used as an index into
		// gamePlayers. If no AI is seated, nothing is said.
		int i_aiguipos = -1;
		foreach (Player player in dealer.gamePlayers)
		{
			if (!player.IsHuman) {
				i_aiguipos = player.ID;
				break;
			}
		}
		if (i_aiguipos == -1) {
			return;
		}
		playerComments.AI_SpeakComment(dealer.gamePlayers[i_aiguipos].GuiPos, dealer.gamePlayers[i_aiguipos].PlayerVoice, Comment, false, PlayerTaunts.FlagType.NO_FLAG, -1, -1, PlayerTaunts.TauntFXType.NO_TAUNT_FX);
	}



	public void playAITauntAll(PlayerTaunts.TauntType Comment, bool isRandom, bool isSimal, bool endOfHand, bool setTimer = false) {	
		if (endOfHand) {
			if (isEndOfHand()) {
				return;
			}
		}
		// The first AI found fills slot one. Each later AI overwrites slot two, so with three AIs
		// the last one found speaks second. With a single AI, slot two keeps GuiPos 0 and voice 0.
		int aiGuiID1 = -1;
		int aiVoiceID1 = 0;
		int aiGuiID2 = 0;
		int aiVoiceID2 = 0;
		foreach (Player player in dealer.gamePlayers) {
			if (!player.IsHuman) {
				if (aiGuiID1 == -1) {
					aiGuiID1 = player.GuiPos;
					aiVoiceID1 = player.PlayerVoice;
				} else {
					aiGuiID2 = player.GuiPos;
					aiVoiceID2 = player.PlayerVoice;
				}
			}
		}
		if (aiGuiID1 > -1) {
			// Multiplayer always forces isRandom to false before the taunts are played.
			if (!PlayerProperties.SINGLE_PLAYER) {
				isRandom = false;
			}

			if (PlayerProperties.SINGLE_PLAYER) {
				playerComments.playAITaunts(aiGuiID1, aiVoiceID1, Comment, aiGuiID2, aiVoiceID2, Comment, isRandom, setTimer, -1, -1, PlayerTaunts.TauntFXType.NO_TAUNT_FX, PlayerTaunts.FlagType.NO_FLAG);
			} else {
				playerComments.playAITaunts(aiGuiID1, aiVoiceID1, Comment, aiGuiID2, aiVoiceID2, Comment, isRandom, setTimer, -1, -1, PlayerTaunts.TauntFXType.NO_TAUNT_FX, PlayerTaunts.FlagType.NO_FLAG);
			}
		}
	}

}
