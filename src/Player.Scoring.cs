/*
 * Lays out one player's cards on screen and keeps that player's bid, trick, bag and score state
 * for the hand. The layout methods first put the hand array in order (sorted by ID or filtered to
 * unplayed cards). They then walk it giving each card an x offset that grows by a spacing, a z
 * value counting down from -2, and a sorting layer named "Hand" plus a running index. The local
 * player's cards form a spaced row, and other players' cards stack at getPosition(), or at debug
 * coordinates when Game.DebugMe is set. setMyBidType turns a numeric bid into myBidType, which the
 * value, code, label and scoring methods all switch on. changeTricks updates tricks and bags
 * during play, and tallyPlayerScore applies bid value, bag penalties and awards at hand end and
 * picks a closing taunt.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Player : MonoBehaviour {

	/// <summary>
	/// Copies hand into a list, sorts it by descending getID, writes it back into the same slots,
	/// then lays the cards out; for example IDs 3, 10, 7 end up as 10, 7, 3.
	/// </summary>
	public void sortingHand() {
		List<PlayerCard> handList = new List<PlayerCard>();

		int iIndex = 0;
		foreach (PlayerCard card in hand) {
			handList.Add (card);
			iIndex++;
		}

		// card2 is compared to card1, so the order is descending by ID rather than ascending.
		handList.Sort(delegate(PlayerCard card1, PlayerCard card2) {
			return card2.getID().CompareTo(card1.getID());
		});
		iIndex = 0;
		foreach (PlayerCard card in handList) {
			hand[iIndex] = card;
			iIndex++;
		}

		// The x offset starts at 0 and grows by CARDSPACING per placed card, while z starts at -2
		// and drops by 1, so each card in a row gets its own depth.
		float iCardSpace = 0.0f;
		float iStackOrder = -2;
		// Only the player whose ID matches the dealer's local player ID gets the spread-out row
		// with card images shown.
		bool bIsLocalPlayer = Dealer.CardDealer.DEALER_LOCALPLAYERID == ID;

		iIndex = 0;
		foreach (PlayerCard card in hand) {
			if (ishuman) {
				card.isHuman = true;
			}
			if (bIsLocalPlayer) {
				Vector3 newPosition = new Vector3 (Dealer.dealer.XCARDSTART, Dealer.dealer.YSPACING, 0f); 
				newPosition.x += iCardSpace;
				newPosition.z = iStackOrder;
				card.transform.position = newPosition;

				iStackOrder += -1;
				card.transform.Find ("CardImage").gameObject.SetActive (true);
				iCardSpace += Dealer.dealer.CARDSPACING;
				// Only cards placed in a row advance iIndex here, so the first local card gets
				// layer "Hand0", the third "Hand2", and so on.
				card.SetSortingLayer ("Hand" + iIndex);
				iIndex++;
			} else {
				// - This is where we set up the cpu backside and the 2,3 & 4 player cards -
				Vector3 newPosition = getPosition ();

				// In debug mode an exact x of 2.3 from getPosition selects the Player2Cords row;
				// any other position uses Player3Cords.
				if (Game.DebugMe) {			// Only for debugging 2 player mode
					if (newPosition.x == 2.3f) {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player2Cords;
						newPosition.x += iCardSpace;
						newPosition.z = iStackOrder;
						card.transform.position = newPosition;
						iStackOrder += -1;
						card.transform.Find ("CardImage").gameObject.SetActive (true);
						card.setFaceUp (true);
						iCardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer ("Hand" + iIndex);
						iIndex++;
					} else {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player3Cords;
						newPosition.x += iCardSpace;
						newPosition.z = iStackOrder;
						card.transform.position = newPosition;
						card.setFaceUp (true);
						iStackOrder += -1;
						card.transform.Find ("CardImage").gameObject.SetActive (true);
						iCardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer ("Hand" + iIndex);
						iIndex++;
					}
					// The scale is reduced by subtraction, so each call that reaches this line
					// shrinks the card again.
					card.transform.localScale -= Game.DebugCardVector;
				} else {
					// Outside debug, every opponent card shares the same x and y from getPosition
					// and differs only in z, so the hand forms a single stack; startPos records
					// that spot.
					newPosition.z = iStackOrder;
					card.transform.position = newPosition;
					card.startPos = newPosition;
					iStackOrder += -1;
				}
			}				
		}
		// These run after the reorder, so they see the hand in descending ID order.
		SetUpHighLow ();
		setupTrumpChances ();
	}
	/// <summary>
	/// Rebuilds the layout after a load, taking into account which cards are already played.
	/// Unplayed cards are counted first because the row spacing and left edge depend on how many
	/// remain.
	/// </summary>
	public void SortHandAfterMultiSendLoad() {
		int iNumCardsInHandNotPlayed = 0;
		foreach (PlayerCard card in hand) {
			if (!card.isPlayed()){
				iNumCardsInHandNotPlayed++;
			}
		}

		float iCardSpace = 0.0f;
		float iStackOrder = -2;
		// Card width in world units is the CardImage sprite's width times the card's x scale;
		// hand[0] must exist and have a CardImage child with a SpriteRenderer.
		var spriteWidthTemp = hand[0].transform.Find ("CardImage").GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		var cardScale = hand[0].transform.localScale.x;
		var objWidth = spriteWidthTemp * cardScale;
		// The screen point at half of WORLDMAXTEMP is converted to world space, and its x is used
		// as the reference point for the row.
		var cameraWorldPointTemp = Camera.main.ScreenToWorldPoint (new Vector3 (Dealer.CardDealer.WORLDMAXTEMP / 2, 0f));
		float cardSpacing = 0;
	    // Up to nine cards always use a ninth of WORLDWIDTH; more cards share it evenly. With
	    // WORLDWIDTH 18, five cards are spaced 2 apart and twelve are spaced 1.5 apart.
	    if (iNumCardsInHandNotPlayed <= 9) {
	      cardSpacing = Dealer.dealer.WORLDWIDTH / 9;
	    } else {
	      cardSpacing = Dealer.dealer.WORLDWIDTH / iNumCardsInHandNotPlayed;
	    }
		// Left edge = reference x − (spacing × count / 2 − width / 2). With reference 0, spacing
		// 2, five cards and width 1.5, the first card sits at −4.25 and the rest at −2.25, −0.25,
		// 1.75 and 3.75.
		float posLeftTemp = cameraWorldPointTemp.x - (((cardSpacing * iNumCardsInHandNotPlayed) / 2) - objWidth / 2);
		bool bIsLocalPlayer = Dealer.CardDealer.DEALER_LOCALPLAYERID == ID;
		// The counter is reused as the sorting-layer index, so only unplayed cards take "Hand"
		// layers, numbered from 0 without gaps.
		iNumCardsInHandNotPlayed = 0;
		foreach (PlayerCard card in hand) {
			card.isHuman = IsHuman;
			if (bIsLocalPlayer) {
				if (!card.isPlayed ()) {
					Vector3 newPosition = new Vector3 (posLeftTemp, Dealer.dealer.YSPACING, 0f);
					newPosition.x += iCardSpace;
					newPosition.z = iStackOrder;
					card.transform.position = newPosition;
					card.startPos = newPosition;
					iStackOrder += -1;
					card.EnableCard (true);
					// Local cards are shown face up once the hand is revealed or any bid has been
					// placed.
					if (isHandRevealed || myBidType != MyBidTypes.BIDTYPE_NOBID) {
						card.setFaceUp (true);
					}
					iCardSpace += cardSpacing;
					card.SetSortingLayer ("Hand" + iNumCardsInHandNotPlayed);
					iNumCardsInHandNotPlayed++;
				} else if (card.TrickTaken) {
					card.EnableCard (false);
				} else {
					card.setFaceUp (true);
				}
			} else {
				// - This is where we set up the cpu backside and the 2,3 & 4 player cards -
				Vector3 newPosition = getPosition ();
				if (Game.DebugMe) {			// Only for debugging 2 player mode
					if (newPosition.x == 2.3f) {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player2Cords;
						newPosition.x += iCardSpace;
						newPosition.z = iStackOrder;
						card.transform.position = newPosition;
						iStackOrder += -1;
						card.EnableCard (true);
						card.setFaceUp (true);
						iCardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer ("Hand" + iNumCardsInHandNotPlayed);
						iNumCardsInHandNotPlayed++;
					} else {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player3Cords;
						newPosition.x += iCardSpace;
						newPosition.z = iStackOrder;
						card.transform.position = newPosition;
						card.setFaceUp (true);
						iStackOrder += -1;
						card.EnableCard (true);
						iCardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer ("Hand" + iNumCardsInHandNotPlayed);
						iNumCardsInHandNotPlayed++;
					}
					card.transform.localScale -= Game.DebugCardVector;
				} else {
					newPosition.z = iStackOrder;
					// The else-if is the exact opposite of the first test, so every opponent card
					// either turns face up (played, trick not taken) or is disabled.
					if (card.bPlayed && !card.TrickTaken) {
						card.setFaceUp (true);
					} else if (!card.bPlayed || card.TrickTaken) {
						card.EnableCard (false);
					}

					// Face-up cards are left where they were played; only face-down ones move to
					// the stack, though startPos is set for both.
					if (!card.isFaceUp()) {
						card.transform.position = newPosition;
					}
					card.startPos = newPosition;
					iStackOrder += -1;
				}
			}
		}
	}
	/// <summary>
	/// Sorts the hand at game start with GetHandSortedByIDs, writes it into hand, tallies suits,
	/// and sets up each card's target position. Opponent images are hidden, and the same two setup
	/// calls as sortingHand run at the end.
	/// </summary>
	public void GameStartSortCards() {
		List<PlayerCard> handList = GetHandSortedByIDs (true);

		int iIndex = 0;
		float cardSpace = 0.0f;
		float stackOrder = -2;
		bool bIsLocalPlayer = Dealer.CardDealer.DEALER_LOCALPLAYERID == ID;
		foreach (PlayerCard card in handList) {
			card.scaleCard ();
			hand [iIndex] = card;
			// mySuitCount is incremented per card without being reset in this method, so the
			// counts add to whatever it already holds.
			mySuitCount [hand [iIndex].getSuit ()]++;
			if (ishuman) {
				card.isHuman = true;
			}
			if (bIsLocalPlayer) {
				Vector3 newPosition = new Vector3(Dealer.dealer.XCARDSTART, Dealer.dealer.YSPACING, 0f); 
				newPosition.x += cardSpace;
				newPosition.z = stackOrder;
				// In debug the card is placed immediately; otherwise only startPos and
				// dealToStartPosition are set, leaving the move to the card.
				if (Game.DebugMe) {
					card.transform.position = newPosition;
				} else {
					card.startPos = newPosition;
					card.dealToStartPosition = true;
				}
				stackOrder += -1;
				card.transform.Find ("CardImage").gameObject.SetActive (true);
				cardSpace += Dealer.dealer.CARDSPACING;
				card.SetSortingLayer("Hand"+iIndex);
			} else {
				// - This is where we set up the cpu backside and the 2,3 & 4 player cards -
				Vector3 newPosition = getPosition ();
				if (Game.DebugMe) {			// Only for debugging 2 player mode
					if (newPosition.x == 2.3f) {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player2Cords;
						newPosition.x += cardSpace;
						newPosition.z = stackOrder;
						card.transform.position = newPosition;
						card.setFaceUp (true);
						stackOrder += -1;
						card.transform.Find ("CardImage").gameObject.SetActive (true);
						cardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer("Hand"+iIndex);
					} else {
						newPosition = Game.CardGame.GetComponentInChildren<debug> ().Player3Cords;
						newPosition.x += cardSpace;
						newPosition.z = stackOrder;
						card.transform.position = newPosition;
						card.setFaceUp (true);
						stackOrder += -1;
						card.transform.Find ("CardImage").gameObject.SetActive (true);
						cardSpace += Dealer.dealer.CARDSPACING;
						card.SetSortingLayer("Hand"+iIndex);
					}
					card.transform.localScale -= Game.DebugCardVector;
				} else {
					newPosition.z = stackOrder;
					// Opponent cards have their CardImage child turned off, so their faces are not
					// shown.
					card.transform.Find ("CardImage").gameObject.SetActive (false);
					card.transform.position = newPosition;
					card.startPos = newPosition;
					stackOrder += -1;
				}
			}
			// Unlike sortingHand, iIndex advances for every card, because it is also the slot
			// index into hand.
			iIndex++;
		}
		SetUpHighLow();
		setupTrumpChances();
	}
	/// <summary>
	/// Lays out a loaded hand as a row with no local-player check. handList must hold at least
	/// MAXCARDS_INHAND cards, or indexing past its end throws.
	/// </summary>
	public void GameLoadSortCardsFindTags() {
		List<PlayerCard> handList = GetHandSortedByIDs (true);
		float cardSpace = 0.0f;
		float stackOrder = -2;
		int iSortLayerCounter = 0;
		for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) {
			handList[i].scaleCard();
			hand [i] = handList[i];
			Vector3 newPosition = new Vector3(Dealer.dealer.XCARDSTART, Dealer.dealer.YSPACING, 0f); 
			newPosition.x += cardSpace;
			newPosition.z = stackOrder;
			if (Game.DebugMe) {
				handList [i].transform.position = newPosition;
			} else {
				handList [i].startPos = newPosition;
				handList [i].dealToStartPosition = true;
			}
			stackOrder += -1;
			// GetComponentInParent searches the card object itself first, so this enables the
			// nearest Renderer on the card or above it.
			handList [i].GetComponentInParent<Renderer>().enabled = true;
			cardSpace += Dealer.dealer.CARDSPACING;
			handList [i].SetSortingLayer ("Hand" + iSortLayerCounter);
			iSortLayerCounter++;
		}
	}
	/// <summary>
	/// Same row layout as GameLoadSortCardsFindTags, but it keeps hand's current order instead of
	/// re-sorting and does not rescale cards.
	/// </summary>
	public void GameLoadSortCards() {
		float cardSpace = 0.0f;
		float stackOrder = -2;
		int iSortLayerCounter = 0;

		for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) {
			Vector3 newPosition = new Vector3(Dealer.dealer.XCARDSTART, Dealer.dealer.YSPACING, 0f); 
			newPosition.x += cardSpace;
			newPosition.z = stackOrder;
			if (Game.DebugMe) {
				hand [i].transform.position = newPosition;
			} else {
				hand [i].startPos = newPosition;
				hand [i].dealToStartPosition = true;
			}
			stackOrder += -1;
			hand [i].GetComponentInParent<Renderer>().enabled = true;
			cardSpace += Dealer.dealer.CARDSPACING;
			hand [i].SetSortingLayer ("Hand" + iSortLayerCounter);
			iSortLayerCounter++;
		}
	}
	/// <summary>
	/// Only reassigns the sorting layers "Hand0" upward in array order and does not move any card.
	/// </summary>
	public void DebugGameLoadSortCards() {
		int iSortLayerCounter = 0;
		for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++) {
			hand [i].SetSortingLayer ("Hand" + iSortLayerCounter);
			iSortLayerCounter++;
		}
	}
	/// <summary>
	/// Re-spaces the unplayed cards after a play, using the same spacing and left-edge formula as
	/// SortHandAfterMultiSendLoad. It records each card's current position and its new startPos,
	/// then sets sortCardInHand so the card moves itself. Layers are renumbered from 0, closing
	/// gaps left by played cards.
	/// </summary>
	public void sortHandAfterPlay() {
		List<PlayerCard> handOfCardsNotPlayed = new List<PlayerCard>();
		foreach (PlayerCard card in hand) {
			if (!card.isPlayed()) {
				handOfCardsNotPlayed.Add(card);
			}
		}
		float cardSpace = 0.0f;
		float stackOrder = -2;
		var spriteWidthTemp = hand[0].transform.Find ("CardImage").GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		var cardScale = hand[0].transform.localScale.x;
		var objWidth = spriteWidthTemp * cardScale;
		var cameraWorldPointTemp = Camera.main.ScreenToWorldPoint (new Vector3 (Dealer.CardDealer.WORLDMAXTEMP / 2, 0f));
		float cardSpacing = 0;

	    if (handOfCardsNotPlayed.Count <= 9) {
	      cardSpacing = Dealer.dealer.WORLDWIDTH / 9;
	    } else {
	      cardSpacing = Dealer.dealer.WORLDWIDTH / handOfCardsNotPlayed.Count;
	    }

		float posLeftTemp = cameraWorldPointTemp.x - (((cardSpacing * handOfCardsNotPlayed.Count) / 2) - objWidth / 2);

		int iCounter = 0;
		foreach (PlayerCard card in handOfCardsNotPlayed) {
			Vector3 newPosition = new Vector3 (posLeftTemp, Dealer.dealer.YSPACING, 0f);
			newPosition.x += cardSpace;
			newPosition.z = stackOrder;
			card.currentPosition = card.transform.position;
			card.startPos = newPosition;
			card.sortCardInHand = true;
			stackOrder += -1;
			if (!card.GetComponentInParent<Renderer>().enabled) {
				card.GetComponentInParent<Renderer>().enabled = true;
			}
			cardSpace += cardSpacing;
			card.SetSortingLayer ("Hand" + iCounter);
			iCounter++;
		}
	}
	/// <summary>
	/// Sets isHandRevealed and flips every face-down card; the flip sound plays once, and only if
	/// at least one card actually turned.
	/// </summary>
	public void revealCards() {
		isHandRevealed = true;
		bool bFlipPlayed = false;
		foreach (PlayerCard card in hand) {
			if (!card.isFaceUp()) {
				card.setFaceUp (true);
				if (!bFlipPlayed) {
					bFlipPlayed = true;
				}
			}
		}
		if (bFlipPlayed) {
			CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_HAND_FLIP);
		}
	}
	/// <summary>
	/// The running total and this hand's count always change together by the same amount.
	/// </summary>
	public void changeBags(int iChange) {
		iBags += iChange;
		iBagsThisHand += iChange;
	}
	public int GetBagsThisHand {get { return iBagsThisHand;} set {iBagsThisHand = value;}}
	/// <summary>
	/// looseBagAward is added here, so a negative award lowers the final count;
	/// getTotalBagsThisHand subtracts it instead.
	/// </summary>
	public int GetFinalBagsThisHand() {
		return iBagsThisHand + looseBagAward;
	}
	public int getBags() {
		return iBags;
	}
	public void setBags(int iSet) {
		iBags = iSet;
	}
	/// <summary>
	/// The potential-bag check runs before the trick count changes, and the AI reset runs after it,
	/// once tricks plus auto tricks reach the bid.
	/// </summary>
	public void changeTricks(int iChange) {
		AI_checkForTakenPotentialBag ();
		iTrickCount += iChange;
		if (hasMadeBid (true)) {
			ResetAIPlayValues ();
		}


		// Leader Boards
		if (Dealer.MAXPLAYERS == 3) {
			// In three-player games a trick past the bid is a bag, except for shoot-the-moon or
			// when the bag limit is over ten and no per-bag penalty is on.
			if (iTrickCount > getBid () && myBidType != MyBidTypes.BIDTYPE_SHOOT_MOON && (Dealer.MAX_BAGS <= Dealer.TEN_BAGS || Dealer.BAGS_ADD_NEGATIVE_SCORE)) {
				// Only in three-player games are bags added here, by the same amount as the trick
				// change; TookTrick is set only on the other path.
				changeBags (iChange);
			} else {
				TookTrick = true;
				// A cut-it-close award requires a leaderboard game, tricks exactly equal to the
				// bid, and the turn counter at MAXCARDS_INHAND.
				if (PlayerProperties.PlayerProp.isLeaderBoardGame && iTrickCount == getBid () && Game.CardGame.GameTurn == Dealer.MAXCARDS_INHAND) {
					if (isGoldenCutCloseCard ()) {
						PlayerProperties.PlayerProp.CheckLeaderboardScores (ID, PlayerProperties.LeaderBoardAwards.LB_G_CUT_IT_CLOSE);
					} else {
						PlayerProperties.PlayerProp.CheckLeaderboardScores (ID, PlayerProperties.LeaderBoardAwards.LB_CUT_IT_CLOSE);
					}
				}
			}
		}
	}
	/// <summary>
	/// The golden variant needs a last played card that exists, is not trump and has rank 8 or
	/// lower.
	/// </summary>
	private bool isGoldenCutCloseCard() {
		if (pCardPlayed == null) {
			return false;
		}
		if (pCardPlayed.IsTrump) {
			return false;
		}
		if (pCardPlayed.getRank () > 8) {
			return false;
		}
		return true;
	}
	public void reduceAutoTricks() {
		if (iNumAutoTricks > 0) {
			iNumAutoTricks--;
		}
	}
	/// <summary>
	/// With bCheckAutoTricks the remaining auto tricks count as taken; for example, 3 tricks plus 1
	/// auto trick meet a bid of 4.
	/// </summary>
	public bool hasMadeBid(bool bCheckAutoTricks = false) {
		if (bCheckAutoTricks) {
			return (getTricks () + iNumAutoTricks >= getBid ());
		}
		return (getTricks () >= getBid ());
	}
	/// <summary>
	/// A positive bid is made by taking that many tricks; a bid of zero or less counts as made only
	/// when no bags were taken this hand.
	/// </summary>
	public bool hasMadeBidFinal() {
		if (getBid () > 0) {
			return (getTricks () >= getBid ());
		}
		return GetBagsThisHand == Dealer.ZERO ? true : false;
	}
	/// <summary>
	/// The threshold is 2, so bids of 1 and 2 are also judged only by bags; a bid of 2 with no
	/// tricks and no bags returns true.
	/// </summary>
	public bool hasMadeActualBid() {
		if (getBid () > 2) {
			return (getTricks () >= getBid ());
		}
		return GetBagsThisHand == Dealer.ZERO ? true : false;
	}
	public int getTricks() {
		return iTrickCount;
	}
	public int GetTricks {
		get { return iTrickCount; }
	}
	/// <summary>
	/// Clamped at zero, whereas getBidLeft can go negative once tricks pass the bid.
	/// </summary>
	private int getTricksLeft() {
		return Mathf.Max (iBid - iTrickCount, 0);
	}
	public void setTricks(int iSet) {
		iTrickCount = iSet;
	}
	public void changeNumBlind6(int iChange) {
		iNumBlind6 += iChange;
	}
	public int getBid() {
		return this.iBid;
	}
	public int getBidLeft() {
		return iBid - iTrickCount;
	}
	/// <summary>
	/// True if any unplayed trump card still in hand reports isBid.
	/// </summary>
	private bool hasTricksInSpades() {
		foreach (PlayerCard card in hand) {
			if (!card.isPlayed () && card.IsTrump && card.isBid ()) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Depends only on the enum's underlying number: any value of zero or more counts as a set bid.
	/// </summary>
	public bool hasPlayerSetBid() {
		return (int)myBidType > -1;
	}
	public MyBidTypes getMyBidType() {
		return myBidType;
	}
	/// <summary>
	/// Returns the first opponent whose ID differs from testPlayer's, or null when none does.
	/// </summary>
	private Player getOtherPlayer(Player testPlayer) {
		foreach (Player playerTemp in tourneyOpponents) {
			if (playerTemp.getID () != testPlayer.getID ()) {
				return playerTemp;
			}
		}
		return null;
	}
	/// <summary>
	/// Exact special codes are matched in order before the range test, and any other non-negative
	/// bid becomes a face-value bid. When loaded is true, the blind-six counter is not bumped, so
	/// restoring a saved bid does not count it twice.
	/// </summary>
	public void setMyBidType(int bid, bool loaded = false) {
		if (bid < 0) {
			myBidType = MyBidTypes.BIDTYPE_NOBID;
			Debug.Log ("Player has no bid set yet");
		} else if (bid == Dealer.ZERO) {
			myBidType = MyBidTypes.BIDTYPE_NILL;
		} else if (bid == Dealer.ONE) {
			myBidType = MyBidTypes.BIDTYPE_ONE_FOR_FIFTY;
		} else if (bid == Dealer.TWO) {
			myBidType = MyBidTypes.BIDTYPE_TWO_FOR_FORTY;
		} else if (bid == Dealer.BLIND_NILL) {
			myBidType = MyBidTypes.BIDTYPE_BLIND_NILL;
		} else if (bid == Dealer.BLIND_SIX) {
			myBidType = MyBidTypes.BIDTYPE_BLIND_SIX;
			if (!loaded) {
				changeNumBlind6 (Dealer.ONE);
			}
		} else if (bid >= Dealer.SHOOT_MOON_BID) {
			myBidType = MyBidTypes.BIDTYPE_SHOOT_MOON;
		} else {
			myBidType = MyBidTypes.BIDTYPE_FACE_VALUE;
		}
		Debug.Log (gameObject.name + " My Bid is: " + myBidType);
	}
	/// <summary>
	/// For face-value bids and unknown types the argument comes back unchanged (the latter also
	/// logs an error); every other type overrides it, with shoot-the-moon giving 14.
	/// </summary>
	public int getMyBidFaceValue(int iSet) {
		switch (myBidType) {
		case MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
			iSet = Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
			iSet = Dealer.TWO;
			break;
		case MyBidTypes.BIDTYPE_BLIND_NILL:
		case MyBidTypes.BIDTYPE_NILL:
			iSet = Dealer.ZERO;
			break;
		case MyBidTypes.BIDTYPE_BLIND_SIX:
			iSet = Dealer.BID6;
			break;
		case MyBidTypes.BIDTYPE_SHOOT_MOON:
			iSet = 14;
			break;
		case MyBidTypes.BIDTYPE_FACE_VALUE:
			break;
		default :
			Debug.LogError ("Bid has no face value");
			break;
		}
		return iSet;
	}
	/// <summary>
	/// Face-value bids return iBid and the special types return fixed codes; a type not listed
	/// returns 0 and logs an error.
	/// </summary>
	public int getMyBidCodeValue() {
		int iCodeValue = 0;
		switch (myBidType) {
		case MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
			iCodeValue = Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
			iCodeValue = Dealer.TWO;
			break;
		case MyBidTypes.BIDTYPE_NILL:
			iCodeValue = Dealer.ZERO;
			break;
		case MyBidTypes.BIDTYPE_BLIND_NILL:
			iCodeValue = 70;
			break;
		case MyBidTypes.BIDTYPE_BLIND_SIX:
			iCodeValue = 66;
			break;
		case MyBidTypes.BIDTYPE_SHOOT_MOON:
			iCodeValue = 80;
			break;
		case MyBidTypes.BIDTYPE_FACE_VALUE:
			iCodeValue = iBid;
			break;
		default :
			Debug.LogError ("Bid has no code value");
			break;
		}
		return iCodeValue;
	}
	/// <summary>
	/// Gives the short label for the bid type, with "-" for any unlisted type such as no bid.
	/// </summary>
	public string getMyBidString() {
		string sValue;
		switch (myBidType) {
		case MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
			sValue = "1F";
			break;
		case MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
			sValue = "2F";
			break;
		case MyBidTypes.BIDTYPE_NILL:
			sValue = "Nil";
			break;
		case MyBidTypes.BIDTYPE_BLIND_SIX:
			sValue = "B6";
			break;
		case MyBidTypes.BIDTYPE_BLIND_NILL:
			sValue = "BN";
			break;
		case MyBidTypes.BIDTYPE_SHOOT_MOON:
			sValue = "SM";
			break;
		case MyBidTypes.BIDTYPE_FACE_VALUE:
			sValue = iBid.ToString();
			break;
		default :
			sValue = "-";
			break;
		}
		return sValue;
	}
	/// <summary>
	/// Picks a base value by bid type and returns it times 10. A made face-value bid of 4 gives 40
	/// and a missed one gives −40. One-for-fifty gives 50 when clean, 10 with bags and −50 when
	/// missed. getPotential treats the bid as made with no bags, and an unlisted type gives 0.
	/// </summary>
	public int getMyBidValue(bool getPotential = false) {
		int iBidValue = 0;
		// Bags here include looseBagAward, so an award can cancel the bags that would lower a one-
		// or two-bid score.
		bool bBags = GetFinalBagsThisHand() > Dealer.ZERO;
		bool bMadeBid = hasMadeBid (false);
		if (getPotential) {
			bMadeBid = true;
			bBags = false;
		}
		switch (myBidType) {
		case MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
			if (!bMadeBid) {
				iBidValue = -5;				
			} else if (bBags) {
				iBidValue = 1;				
			} else {
				iBidValue = 5;				
			}
			break;
		case MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
			if (!bMadeBid) {
				iBidValue = -4;
			} else if (bBags) {
				iBidValue = 2;				
			} else {
				iBidValue = 4;				
			}
			break;
		case MyBidTypes.BIDTYPE_BLIND_SIX:
			if (!bMadeBid) {
				iBidValue = -10;				
			} else {
				iBidValue = 10;
			}
			break;
		// Nil bids ignore tricks versus bid and depend only on whether any final bags were taken.
		case MyBidTypes.BIDTYPE_NILL:
			if (bBags) {
				iBidValue = -10;				
			} else {
				iBidValue = 10;				
			}
			break;
		case MyBidTypes.BIDTYPE_BLIND_NILL:
			if (bBags) {
				iBidValue = -20;				
			} else {
				iBidValue = 20;				
			}
			break;
		case MyBidTypes.BIDTYPE_SHOOT_MOON:
			if (!bMadeBid) {
				iBidValue = -15;				
			} else {
				iBidValue = 15;				
			}
			break;
		case MyBidTypes.BIDTYPE_FACE_VALUE:
			if (!bMadeBid) {
				iBidValue = -getBid();				
			} else {
				iBidValue = getBid();				
			}
			break;
		}
		return iBidValue * 10;
	}
	public void changePlayerScore(int iChange) {
		PlayerScore += iChange;
	}
	public void setPlayerScore(int value) {
		this.PlayerScore = value;
	}
	public int getPlayerScore() {
		return PlayerScore;
	}
	/// <summary>
	/// Both branches add getMyBidValue; the made/missed split only decides the good-hand flag and
	/// the SWASHBUCKLING counter.
	/// </summary>
	public int tallyPlayerScore(ref PlayerTaunts.TauntType finalComment) {
		bool bGoodHand = true;
		if (getTricks () >= getBid ()) {
			PlayerScore += getMyBidValue();
			// An opponent who bid 0 but took bags bumps the counter; otherwise, a total that is
			// negative after adding the bid value marks the hand bad.
			if (ID != Dealer.CardDealer.DEALER_LOCALPLAYERID && getBid() == 0 && GetBagsThisHand > 0) {
				Game.CardGame.SWASHBUCKLING += 1;
			} else if (PlayerScore < 0) {
				bGoodHand = false;
				if (ID == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
					Game.CardGame.SWASHBUCKLING = -1;
				}
			}
		} else {
			bGoodHand = false;
			if (ID != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
				Game.CardGame.SWASHBUCKLING += 1;
			}
			PlayerScore += getMyBidValue();
		}

		int iAwards = 0;
		// The loss award is applied to the bag total only when the player already has bags; its
		// pop-up shows as well.
		if (iBags > Dealer.ZERO && looseBagAward != Dealer.ZERO) {
			// BAG LOSE STUFF
			activateAwardPopUp ();
			setBags (getBags () + looseBagAward);
			if (looseBagAward < 0) {
				iAwards++;
			}
		}
		// Without a per-bag penalty, a bag-out happens when the limit is at most TEN_BAGS and
		// total bags reach it, adding BAGOUT_PENALTY; iBags is not reset here.
		if (!Dealer.BAGS_ADD_NEGATIVE_SCORE) {
			if (Dealer.MAX_BAGS <= Dealer.TEN_BAGS && iBags >= Dealer.MAX_BAGS) {
				if (ID == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
					Game.CardGame.AddBagOutAchievement ();
				}
				numBagOuts++;
				bGoodHand = false;
				PlayerScore += Dealer.BAGOUT_PENALTY;
			}
		} else {
			if (iBagsThisHand > Dealer.ZERO) {
				bGoodHand = false;
				// This uses the total bag count, not this hand's, so 3 total bags add 3 ×
				// CATCH_BAG_PENALTY whenever any bag was taken this hand.
				PlayerScore += iBags * Dealer.CATCH_BAG_PENALTY;
			}
		}

		// A positive catch award is added to the score, and for the local player it also counts a
		// captured jack in the stats.
		if (catchAward > Dealer.ZERO) {
			// BAG WIN STUFF
			activateAwardPopUp ();
			if (iAwards > Dealer.ZERO) {
				iAwards += 2;
			} else {
				iAwards++;
			}
			if (Dealer.CardDealer.DEALER_LOCALPLAYERID == ID) {
				PlayerProperties.PlayerProp.myStats.jacksCaptured += Dealer.ONE;
			}
			PlayerScore += catchAward;
		}
		// A computer player with bags can still lose the good rating: with under 2 final bags the
		// bid must be at least 5, otherwise at least 8. A bid of 6 with 1 bag stays good; with 3
		// bags it turns bad.
		if (bGoodHand && ! ishuman && iBagsThisHand > Dealer.ZERO) {
			if (GetFinalBagsThisHand() < Dealer.TWO) {
				if (getBid () < Dealer.FIVE) {
					bGoodHand = false;
				}
			} else if (getBid () < Dealer.EIGHT) {
				bGoodHand = false;
			}
		}
		// Only a good hand by the local player updates bid-type stats.
		if (bGoodHand) {
			if (Dealer.CardDealer.DEALER_LOCALPLAYERID == ID) {
				CheckBidStats ();
			}
			finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_GOOD;
		} else if (getBid() <= Dealer.TWO && GetBagsThisHand > Dealer.ZERO) {
			finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_BAD;
		} else if (getTricks() >= getBid()) {
			if (getBags () >= Dealer.MAX_BAGS) {
				finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_BAD;
			} else if (GetBagsThisHand - looseBagAward > Dealer.ONE) {
				finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_BAD;
			} else {
				finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_GOOD;
			}
		} else {
			finalComment = PlayerTaunts.TauntType.TAUNTTYPE_HAND_END_BAD;
		}
		return PlayerScore;
	}
	/// <summary>
	/// Counts only special bid types; face-value bids and no bid add nothing.
	/// </summary>
	void CheckBidStats() {

		switch (myBidType) {
		case MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
			PlayerProperties.PlayerProp.myStats.oneFor50 += Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
			PlayerProperties.PlayerProp.myStats.twoFor40 += Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_NILL:
			PlayerProperties.PlayerProp.myStats.nilBid += Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_BLIND_NILL:
			PlayerProperties.PlayerProp.myStats.blindNil += Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_BLIND_SIX:
			PlayerProperties.PlayerProp.myStats.blind6 += Dealer.ONE;
			break;
		case MyBidTypes.BIDTYPE_SHOOT_MOON:
			PlayerProperties.PlayerProp.myStats.shootMoon += Dealer.ONE;
			break;
		}
	}
	/// <summary>
	/// Unlike GetFinalBagsThisHand, the award is subtracted here and the result never goes below 0.
	/// </summary>
	public int getTotalBagsThisHand() {
		return Mathf.Max (iBagsThisHand - looseBagAward, 0);
	}
	/// <summary>
	/// Finds the top scorer among this player and the opponents, with ties kept by the earlier
	/// holder. If checkPlayer is not the leader, it can still win only when the lead is under
	/// FAVORED_SUIT_BONUS.
	/// </summary>
	private bool couldPlayerWin(Player checkPlayer) {
		int iHighScore = PlayerScore;
		var playerTempHigh = this;
		foreach (Player playerTemp in tourneyOpponents) {
			if (playerTemp.getPlayerScore () > iHighScore) {
				playerTempHigh = playerTemp;
				iHighScore = playerTemp.getPlayerScore ();
			}
		}
		if (checkPlayer != playerTempHigh) {
			return iHighScore < checkPlayer.getPlayerScore () + FAVORED_SUIT_BONUS;
		}
		return true;
	}

	/// <summary>
	/// Before this turn's bid, the estimate is min(5, cards − table bid − myBid) tricks at 10 each:
	/// 13 cards, table bid 7 and myBid 3 give +30. After bidding it uses the potential bid value.
	/// </summary>
	public int GetPotentialScore(int myBid) {	// This determines the player possible score 
		int pointsLeft = -1;
		if(!hasBidThisTurn()){
			pointsLeft = Mathf.Min(Dealer.FIVE, Dealer.MAXCARDS_INHAND - Game.CardGame.TOTAL_BID - myBid);
		}
		if (pointsLeft == -1) {
			return getPlayerScore () + getMyBidValue (true);
		}
		return getPlayerScore () + (pointsLeft * Dealer.TEN);
	}
	/// <summary>
	/// Assumes this player's current bid is made with no bags.
	/// </summary>
	public int GetMyPotentialScore() {				// This is my potential score
		return getPlayerScore () + getMyBidValue (true);
	}

	public bool HasBidNil {
		get { return (myBidType == MyBidTypes.BIDTYPE_BLIND_NILL) || (myBidType == MyBidTypes.BIDTYPE_NILL); }
	}
	
	/// <summary>
	/// In hand-count mode, a player trailing the top opponent by more than 150 with two hands left,
	/// or by more than 110 with one left, cannot win; any other count returns true. In score mode,
	/// it returns true at 100+ points toward a 300 target or within FAVORED_SUIT_BONUS of the
	/// target. Otherwise it is false only when the leader has reached 80% of the target and leads
	/// by more than 110.
	/// </summary>
	private bool CanIStillWin() {
		// Starts at 0, so opponents with negative scores never become the high score.
		float fHighScore = 0;
		if (Dealer.WINNING_HANDS > 0) {
			int handsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
			if (handsLeft == 2) {
				foreach (Player playerTemp in tourneyOpponents) {
					if (playerTemp.getPlayerScore () > fHighScore) {
						fHighScore = playerTemp.getPlayerScore ();
					}
				}
				if (PlayerScore + 150f < fHighScore) {
					return false;
				}
			} else if (handsLeft == 1) {
				foreach (Player playerTemp in tourneyOpponents) {
					if (playerTemp.getPlayerScore () > fHighScore) {
						fHighScore = playerTemp.getPlayerScore ();
					}
				}
				if (PlayerScore + 110f < fHighScore) {
					return false;
				}
			}
			return true;
		} else if (Dealer.WINNING_SCORE == 300 && PlayerScore >= 100) {
			return true;
		} else if (PlayerScore + FAVORED_SUIT_BONUS >= Dealer.WINNING_SCORE) {
			return true;
		}
		foreach (Player playerTemp in tourneyOpponents) {
			if (playerTemp.getPlayerScore () > fHighScore) {
				fHighScore = playerTemp.getPlayerScore ();
			}
		}
		if (fHighScore >= Dealer.WINNING_SCORE * 0.8f && PlayerScore + 110f < fHighScore) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// pointsLeft first holds hands remaining. With two left, checkPlayer is a threat if its
	/// potential plus 50 exceeds ours; with one left, if it simply exceeds ours; other counts give
	/// false. In score mode it must beat our potential and reach the winning score.
	/// </summary>
	private bool couldPlayerWinThisHand(Player checkPlayer, int myBid) {
		int pointsLeft;
		if (Dealer.WINNING_HANDS > 0) {
			pointsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
			if (pointsLeft == 2) {
				if (checkPlayer.GetPotentialScore (myBid) + 50 > GetMyPotentialScore ()) {
					Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
					return true;
				} else {
					return false;
				}
			} else if (pointsLeft == 1) {
				if (checkPlayer.GetPotentialScore (myBid) > GetMyPotentialScore ()) {
					Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
					return true;
				} else {
					return false;
				}
			}
			return false;
		} else {
			pointsLeft = checkPlayer.GetPotentialScore (myBid);
			if (pointsLeft > GetMyPotentialScore () && pointsLeft >= Dealer.WINNING_SCORE ) {
				Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Same hand-count tests as couldPlayerWinThisHand but with this player's own bid. In score
	/// mode, checkPlayer counts as close when its score plus potential bid value plus 100 reaches
	/// the target.
	/// </summary>
	private bool couldPlayerWinSoon(Player checkPlayer) {
		int pointsLeft;
		if (Dealer.WINNING_HANDS > 0) {
			pointsLeft = Dealer.WINNING_HANDS - Game.CardGame.HandsPlayed;
			if (pointsLeft == 2) {
				if (checkPlayer.GetPotentialScore (getBid()) + 50 > GetMyPotentialScore ()) {
					Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
					return true;
				} else {
					return false;
				}
			} else if (pointsLeft == 1) {
				if (checkPlayer.GetPotentialScore (getBid()) > GetMyPotentialScore ()) {
					Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
					return true;
				} else {
					return false;
				}
			}
		} else {
			pointsLeft = checkPlayer.PlayerScore + checkPlayer.getMyBidValue(true);
			if (pointsLeft + 100 >= Dealer.WINNING_SCORE)	{
				Debug.Log (checkPlayer.GetCutthroatName () + " could win so checking my bid. Based on: ");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sets the bonus for GuiPos and shows the matching pop-up for positions 1 to 3; only position
	/// 1 plays the coin sound, and other positions get no pop-up.
	/// </summary>
	private void activateAwardPopUp() {
		Game.CardGame.setPlayerBonus(GuiPos, awardCardName);
		if (GuiPos == 1) {
			Game.CardGame.awardPopUp1.SetActive (true);
			CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_DROPCOINS);
		} else if (GuiPos == 2) {
			Game.CardGame.awardPopUp2.SetActive (true);
		} else if (GuiPos == 3) {
			Game.CardGame.awardPopUp3.SetActive (true);
		}
	}
	public	int PlayerVoice {get { return playerVoice; }}
	public void setFloatBid(float value) {this.fBid = value;}
	public float getFloatBid() {return this.fBid;}
}
