public partial class Game : UnityEngine.MonoBehaviour {
  /// <summary>
  /// Returns the GuiPos of the player whose card takes the trick, or -1 if player 0 has no card yet
  /// or there is no lead card. Players are scanned in array order, not play order, and every
  /// player's card is dereferenced, so all must have played. Until a trump appears, off-suit
  /// non-trumps are ignored and lead-suit cards compete on iRank. The first off-suit trump takes
  /// the lead whatever its rank and sets trumped. After that, only trumps compete. Example: hearts
  /// led, a trump of iRank 2 beats a later heart of iRank 12.
  /// </summary>
  private int GetTrickWinnerPos() {
    if (dealer.gamePlayers [0].getCardPlayed () == null) {
      UnityEngine.Debug.Log ("dealer.gamePlayers [i].getCardPlayed () == null");
      return -1;
    }

    if (getLeadCard () == null) {
      UnityEngine.Debug.Log ("getLeadCard () == null");
      return -1;
    }

    int bestPlayerIndex = -1; //Player who played highest value card in leadSuit
    bool trumped = false;
    int cardScore = -1; // highest card's score

    for (int i = 0; i < dealer.gamePlayers.Length; i ++) {
      // Once a trump holds the lead, lead-suit cards can no longer win, so only trumps are
      // compared here.
      if (trumped) {
        if (dealer.gamePlayers [i].getCardPlayed ().IsTrump) {// Compare trumps if the player being evaluated is trumping & and the high card was trumping 
          if (dealer.gamePlayers [i].getCardPlayed ().iRank > cardScore) {// trump was higher rank
            cardScore = dealer.gamePlayers [i].getCardPlayed ().iRank;
            bestPlayerIndex = dealer.gamePlayers [i].GuiPos;
          }
        }
      } else {
        if (dealer.gamePlayers [i].getCardPlayed ().GetSuit != LEAD_SUIT) {//not lead suit
          if (dealer.gamePlayers [i].getCardPlayed ().IsTrump) {// If the card is a trump, need to make sure the evaluated card is higher than any other possible trumps
            // No rank comparison is made for the first trump: any trump outranks the best
            // lead-suit card seen so far, so cardScore is reset to this trump's rank.
            cardScore = dealer.gamePlayers [i].getCardPlayed ().iRank;
            bestPlayerIndex = dealer.gamePlayers [i].GuiPos;
            trumped = true;
          }
        } else { // Deal with the cards that have been played for the lead suit
          if (dealer.gamePlayers [i].getCardPlayed ().iRank > cardScore) {//higher value card played in leadSuit
            cardScore = dealer.gamePlayers [i].getCardPlayed ().iRank;
            bestPlayerIndex = dealer.gamePlayers [i].GuiPos;
          }
        }
      }
    }
    UnityEngine.Debug.Log ("highCardOwnerPos" + bestPlayerIndex);
    return bestPlayerIndex;
  }

  /// <summary>
  /// Resolves a finished trick. It walks the players in play order from the lead card's owner,
  /// fills the last-card display, updates the per-suit high-card tracking, picks the winner by
  /// getCardPower and collects the award-card state and taunt candidates. Afterwards it credits the
  /// trick, runs tutorial prompts, comments and award outcomes, then clears every played card and
  /// the lead state. The winner's GuiPos is stored in HandWinnerPos, and the winner is returned.
  /// </summary>
  public Player getTrickWinner () {
    Player pTrickWinner = null;
    int trickWinnerRank = -1;
    int nCardPwr = 0; // card being evalutaed value
    int cardSuit;
    PlayerCard cardPlayed;
    bool bTrumpPlayed;
    PlayerCard wCard = null;
    int iPenalty_or_Bonus_Points = 0;
    int bustedScore = 0;
    string awardWinner = string.Empty;

    // The last-card panel is switched on before its images and texts are overwritten below.
    if (!lastCardImages [0].activeSelf) {
      toggleLastCardImages (true); // Last Card Picture waskind off, turn it on
    }
    bool firstTrumpPlayed = false;
    // First Step: 取出本轮获胜者，并记录本轮获胜者出的牌
    int potentialBagger = -1;
    // The ID of an AI whose bid card was beaten, or -1. Later candidates overwrite earlier ones,
    // and only one retort can be made per trick.
    int retort = -1;
    Player awardWinnerPlayer = null;
    // The lead card's owner ID is used directly as an index into gamePlayers, so the loop visits
    // seats in play order. With four seats and owner 2, the order is 2, 3, 0, 1.
    int nextGivenGuiPos = LeadCard.getOwnerID ();

    for (int i = 0; i < dealer.gamePlayers.Length; i ++) {
      Player player = dealer.gamePlayers [nextGivenGuiPos];

      cardPlayed = player.getCardPlayed (); // Get the card played from the player

      if (cardPlayed == null) {
        UnityEngine.Debug.LogError ("lastCardImages pCard == null: " + player.name);
      }

      // GuiPos is treated as 1-based here: the player at GuiPos 1 fills slot 0 of lastCardImages,
      // iLastCardIDs and iLastCardPlayerIDs.
      lastCardImages [player.GuiPos - 1].GetComponent<UnityEngine.UI.Image> ().sprite = suitIcons[cardPlayed.getSuit()]; //set the image of the suit
      lastCardImages [player.GuiPos - 1].GetComponentInChildren<UnityEngine.UI.Text> ().text = getLastCardName (cardPlayed.getRank ());

      iLastCardIDs[player.GuiPos - 1] = cardPlayed.getDeckID;
      iLastCardPlayerIDs [player.GuiPos - 1] = player.GetID; //this should change with the amount of bots

      // The power decides the winner below, while suit and trump flag decide whether the card can
      // compete at all.
      nCardPwr = getCardPower(cardPlayed);
      cardSuit = cardPlayed.getSuit();
      bTrumpPlayed = cardPlayed.isTrump ();

      // firstTrumpPlayed ends up true if any card in the trick is a trump. At the end it is passed
      // to the AI and also gates setupAutoTricks for humans.
      if (bTrumpPlayed) {
        if (!firstTrumpPlayed) {
          firstTrumpPlayed = true;
        }
      }

      // Award cards move awardWinner through the states empty, then the card's name, then "bust"
      // on a second award card, then "alljacks" on a third. At "alljacks" the points become twice
      // CATCH_AWARD_MAX, the bag score becomes -1 and the busting player is cleared. While in the
      // first two states, the CatchAward and looseBagAward values are summed.
      if (cardPlayed.CatchAward > 0 || cardPlayed.looseBagAward != 0) {
        if (awardWinner == "bust") {
          awardWinner = "alljacks";
          awardWinnerPlayer = null;
          iPenalty_or_Bonus_Points = Dealer.CATCH_AWARD_MAX * 2;
          bustedScore = -1;
        } else if (awardWinner == string.Empty) {
          awardWinner = cardPlayed.name;
          iPenalty_or_Bonus_Points += cardPlayed.CatchAward;
          bustedScore += cardPlayed.looseBagAward;
        } else {
          awardWinner = "bust";
          awardWinnerPlayer = player;
          iPenalty_or_Bonus_Points += cardPlayed.CatchAward;
          bustedScore += cardPlayed.looseBagAward;
        }
      }
      // 这是根据每一轮出牌，改变最高花色的牌值
      if (getHighCard (cardSuit) == cardPlayed.getRank ()) {
        // When the card just played was the tracked high card of its suit, tracking moves down to
        // the next unplayed rank. If the suit has no cards left, it is set to -1.
        if (getSuitCount (cardSuit) > 0) {
          changeHighCard (cardPlayed.getRank (), cardSuit);
          UnityEngine.Debug.Log ("New High Card: " + getHighCard (cardSuit));
        } else {
          setHighCard (-1, cardSuit); // there is no cards left for that suit
          UnityEngine.Debug.Log ("No more cards for suit: " + cardSuit);
        }
      }

      // A card that neither follows the lead suit nor is a trump cannot win. Once the hand is
      // trumped, a non-trump is skipped even if it follows suit. The seat index must be advanced
      // before the continue, or the next iteration would revisit the same player.
      if (cardSuit != getLeadSuit () || isHandTrumped ()) {
        if (!bTrumpPlayed) {
          if (!player.IsHuman) {
            if (couldBePotentialBagger(player)) {
              potentialBagger = player.ID;
            }
          }
          nextGivenGuiPos ++;
          if (nextGivenGuiPos == Dealer.MAXPLAYERS) {
            nextGivenGuiPos = 0;
          }
          continue;
        }
      }

      // The comparison is strictly greater, so on equal power the card played earlier keeps the
      // trick. Before the leader is replaced, a beaten AI that has not made its bid may become the
      // retort candidate. This happens when its card's fBidValue is above 0.6, or exactly 0.6 and
      // ShouldMakeComment passes.
      if (nCardPwr > trickWinnerRank) {
        if (pTrickWinner != null) {
          if (!pTrickWinner.IsHuman && !pTrickWinner.hasMadeBid(false)) {
            if (wCard.fBidValue == 0.6f)
            {
              if(ShouldMakeComment(PlayerTaunts.TauntType.NO_TAUNTTYPE))
              {
                retort = pTrickWinner.ID;
              }
            }
            else if (wCard.fBidValue > 0.6f)
              retort = pTrickWinner.ID;
          }
        }

        // wCard keeps the current winning card. Its fBidValue drives the retort check above, and
        // it is handed to AI_GetCardsForNewHigherBids after the loop.
        trickWinnerRank = nCardPwr;
        pTrickWinner = player;
        wCard = cardPlayed;
      }
      else if (trickWinnerRank > -1 && !player.IsHuman && couldBePlayerBidCard(player))
      {
        // A card that fails to beat an existing leader can also earn a retort, if it came from an
        // AI whose couldBePlayerBidCard check holds. The same 0.6 threshold applies.
        // trickWinnerRank > -1 ensures someone already leads.
        if (cardPlayed.fBidValue == 0.6f)
        {
          if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE))
            retort = player.ID;
        }
        else if(cardPlayed.fBidValue > 0.6f)
          retort = player.ID;
      }

      nextGivenGuiPos ++;
      if(nextGivenGuiPos == Dealer.MAXPLAYERS) {
        nextGivenGuiPos = 0;
      }
    }

    // The busting player is kept for taunts only if it did not win the trick and isLastPlayer
    // holds for it. Otherwise AwardWasBusted gets null.
    if (awardWinnerPlayer != null) {
      if (awardWinnerPlayer == pTrickWinner) {
        awardWinnerPlayer = null;
      }
      else if(!awardWinnerPlayer.isLastPlayer()){
        awardWinnerPlayer = null;
      }
    }

    // On a bust, a winner who already holds an award name, in a game with three jacks, is upgraded
    // to "alljacks" with 20 points and -1 bag. Any other winner is marked "bust" with both awards
    // zeroed.
    if (awardWinner == "bust") {
      if (pTrickWinner.awardCardName != string.Empty && Dealer.MAX_JACKS == 3) {
        pTrickWinner.awardCardName = "alljacks";
        pTrickWinner.CatchAward = 20;
        pTrickWinner.looseBagAward = -1;
        awardWinnerPlayer = null;
      } else {
        pTrickWinner.awardCardName = "bust";
        pTrickWinner.CatchAward = 0;
        pTrickWinner.looseBagAward = 0;
      }
    }
    else if (awardWinner != string.Empty && Dealer.MAX_JACKS == 3 && pTrickWinner.awardCardName == "bust") {
      // A single award card taken by a winner already marked "bust", with three jacks in play,
      // completes the set and upgrades the winner to "alljacks".
      pTrickWinner.awardCardName = "alljacks";
      pTrickWinner.CatchAward = 20;
      pTrickWinner.looseBagAward = -1;
      awardWinnerPlayer = null;
    }

    //Third Step: 维护场次记录以及给出评论

    UnityEngine.Debug.Log("************ End of Trick ************************ Trick Winner Player " + (pTrickWinner.getID() + 1));
    // The trick is credited before getHandComments runs, because that method compares getTricks
    // with getBid to detect a made bid or overtricks.
    pTrickWinner.changeTricks (1);

    // Staged tutorial prompts only appear in single-player tutorial games. They are keyed on the
    // tutorial stage, the table level and the exact Num_Cards_Played count at this trick.
    if (PlayerProperties.TAKE_TUTORIAL && PlayerProperties.SINGLE_PLAYER) {
      if (PlayerProperties.PlayerProp.currentTableLevel == 0) {
        if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_MADEBID) {
          if (!Tutorial.MadeBidComplete) {
            if (pTrickWinner.GetBagsThisHand == 0 && pTrickWinner.hasMadeBid (false) && pTrickWinner.getID () == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
              Tutorial.tutorialPanel.StagedTutorialMadeBid ();
            } else if (Num_Cards_Played == Tutorial.NumCardsFactor) {
              Tutorial.tutorialPanel.StagedTutorialDoingWell();
            }
          }
          if (!Tutorial.BagEventComplete && pTrickWinner.GetBagsThisHand == 1) {
            if (Num_Cards_Played == 41)//DOn't want to trigger the Staged message if the game is about to end
              Tutorial.NumCardsFactor = 47;
            Tutorial.tutorialPanel.StagedTutorialBags (pTrickWinner.getID ());
          }
        }
        else if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_WINNER) {
          if (!Tutorial.LowBidBags && Num_Cards_Played == 14)
            Tutorial.tutorialPanel.StagedTutorialLowBidBags ();
          if (!Tutorial.InfoBarExplained && Num_Cards_Played == 29)
            Tutorial.tutorialPanel.StagedTutorialInfoBar ();
        }
        else if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_LEVEL0_FINISHED) {
          if (!Tutorial.TutorialRecall) {
            if (Num_Cards_Played == 11 && HandsPlayed == 0)
              Tutorial.tutorialPanel.StagedTutorialRecall ();
          }
        }
      }
      else if(PlayerProperties.TUTORIAL_STAGE > Tutorial.TutorialStage.TUTORIALSTAGE_TAKE_HEED){
        //Is Player will set?
        if (!Tutorial.PlayerSet && pTrickWinner.IsHuman && pTrickWinner.getBid() == 0) {
          Tutorial.tutorialPanel.StagedTutorialPlayerSet(true, false);
          if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_TAKE_HEED && Num_Cards_Played == Tutorial.NumCardsFactor) {
            Tutorial.NumCardsFactor = 38;
          }
        }
        //Still have Six Cards Per Player
        if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_TAKE_HEED && Num_Cards_Played == Tutorial.NumCardsFactor){
          UnityEngine.Debug.Log ("TUTORIALSTAGE_TAKE_HEED Num_Cards_Played: " + Num_Cards_Played + " Tutorial.NumCardsFactor: " + Tutorial.NumCardsFactor);
        }

      }
    }

    // The hand comment gets the first chance. The retort and dump-bag taunts are only tried if it
    // said nothing. commentMade is then passed to the award handlers, which suppress their own
    // taunts when it is true.
    bool commentMade = getHandComments(pTrickWinner);
    if (!commentMade) {
      if (retort != -1) {
        if (ShouldMakeComment (PlayerTaunts.TauntType.TAUNTTYPE_RETORT)) {
          // retort stores a player ID, and it is used here as an index into gamePlayers.
          UnityEngine.Debug.Log ("Taunt from: getTrickWinner: " + dealer.gamePlayers [retort].name);
          playAIComment (dealer.gamePlayers [retort].GuiPos, dealer.gamePlayers [retort].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_RETORT, true, PlayerTaunts.FlagType.NO_FLAG, true, pTrickWinner.GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_HIT);
          commentMade = true;
        }
      }
      if (potentialBagger != -1) {
        if (dealer.gamePlayers [potentialBagger].hasMadeBid (false)) {
          // A dump-bag taunt needs a strategy value below 7, total bags below MAX_BAGS and fewer
          // than 2 bags this hand.
          if (ShouldMakeComment (PlayerTaunts.TauntType.TAUNTTYPE_DUMP_BAG) && (int)dealer.gamePlayers [potentialBagger].getStrategy () < 7 &&
             dealer.gamePlayers [potentialBagger].getBags () < Dealer.MAX_BAGS && dealer.gamePlayers [potentialBagger].GetBagsThisHand < 2) {
            UnityEngine.Debug.Log ("Taunt from: getTrickWinner: " + dealer.gamePlayers [potentialBagger].name);
            playAIComment (dealer.gamePlayers [potentialBagger].GuiPos, dealer.gamePlayers [potentialBagger].PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_DUMP_BAG, true, PlayerTaunts.FlagType.NO_FLAG, true);
            commentMade = true;
          }
        }
      }
    }
    
    // Award outcome: all jacks takes precedence, then a winner already marked bust, then
    // point-only awards, then bag-only awards. If this trick carried no award cards, none of the
    // branches apply.
    if (pTrickWinner.awardCardName == "alljacks" || awardWinner == "alljacks") {
      AwardAllJacksComments (pTrickWinner, commentMade);
    } else if (pTrickWinner.awardCardName == "bust") {
      AwardWasBusted (pTrickWinner, awardWinnerPlayer, commentMade);
    }
    else if (iPenalty_or_Bonus_Points > 0 && bustedScore == 0) {
      // Point-only case: the winner's existing awards are added to this trick's. The award is
      // credited only while the total stays within CATCH_AWARD_MAX and no bag change is mixed in.
      // For example, if CATCH_AWARD_MAX were 10 and a winner already holding 10 caught another 10,
      // the total of 20 would exceed it and the award would be busted.
      iPenalty_or_Bonus_Points += pTrickWinner.CatchAward;
      bustedScore += pTrickWinner.looseBagAward;
      if (iPenalty_or_Bonus_Points <= Dealer.CATCH_AWARD_MAX && bustedScore == 0) {
        if (Dealer.MAX_JACKS == 3 && pTrickWinner.awardCardName == "bust") {
          AwardAllJacksComments (pTrickWinner, commentMade);
        } else {
          pTrickWinner.awardCardName = awardWinner;
          pTrickWinner.CatchAward = iPenalty_or_Bonus_Points;
          PlayerTaunts.FlagType flag = PlayerTaunts.FlagType.NO_FLAG;
          if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL) {
            if (PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_LOWBIDBAGS) {
              if (!Tutorial.AwardCards) {
                Tutorial.tutorialPanel.StagedTutorialAwardCards (pTrickWinner.getID());
              }
            }
          }
          if (pTrickWinner.getID () == dealer.DEALER_LOCALPLAYERID) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_DROPCOINS);
          }
          UnityEngine.Debug.Log ("Catch Award for Winner Player " + (pTrickWinner.getID () + 1) + " = " + iPenalty_or_Bonus_Points);
          if (!commentMade && !pTrickWinner.IsHuman) {
            UnityEngine.Debug.Log ("Taunt from: getTrickWinner1: " + pTrickWinner.name);
            if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE)) {
              playAIComment (pTrickWinner.GuiPos, pTrickWinner.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_KNAVE, false, flag, true);
            }
          }
        }
      } else {
        AwardWasBusted (pTrickWinner, awardWinnerPlayer, commentMade);
      }
    }
    else if (bustedScore != 0 && iPenalty_or_Bonus_Points == 0) {
      // Bag-only case, mirrored: the award is credited only while the combined catch points stay
      // at zero. Any catch points mixed in bust it.
      iPenalty_or_Bonus_Points += pTrickWinner.CatchAward;
      bustedScore += pTrickWinner.looseBagAward;
      if (iPenalty_or_Bonus_Points == 0 && bustedScore != 0) {
        if (Dealer.MAX_JACKS == 3 && pTrickWinner.awardCardName == "bust") {
          AwardAllJacksComments (pTrickWinner, commentMade);
        } else {
          pTrickWinner.awardCardName = awardWinner;
          pTrickWinner.looseBagAward = bustedScore;
          if (pTrickWinner.getID () == dealer.DEALER_LOCALPLAYERID) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_DROPCOINS);
          }
          if (!commentMade && !pTrickWinner.IsHuman) {
            UnityEngine.Debug.Log ("Taunt from: getTrickWinner3: " + pTrickWinner.name);
            if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE)) {
              playAIComment (pTrickWinner.GuiPos, pTrickWinner.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_KNAVE, false, PlayerTaunts.FlagType.NO_FLAG, true);
            }
          }
          UnityEngine.Debug.Log ("Catch Award for Winner Player " + (pTrickWinner.getID () + 1) + " = " + iPenalty_or_Bonus_Points + " or Minus Bags: " + bustedScore);
        }
      } else {
        AwardWasBusted (pTrickWinner, awardWinnerPlayer, commentMade);
      }
    }

    // In the late tutorial stages, the award-card prompt is shown at 44 cards played even if no
    // one won an award. Passing -1 means no particular player.
    if( PlayerProperties.SINGLE_PLAYER &&
      PlayerProperties.TAKE_TUTORIAL &&
      PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_LOWBIDBAGS &&
      PlayerProperties.TUTORIAL_STAGE > Tutorial.TutorialStage.TUTORIALSTAGE_TAKE_HEED &&
      !Tutorial.AwardCards &&
      Num_Cards_Played == 44
    ) {
      Tutorial.tutorialPanel.StagedTutorialAwardCards (-1);
    }

    //Forth Step: 给Player传信息，清理cardPlayed为空
    addGameTurn ();
    // Every card gets the winner as captor. While cards remain, AIs refresh memory and strategy,
    // and humans set up auto tricks only if a trump fell. The played card is cleared last, because
    // the AI calls above still read getCardPlayed.
    foreach (Player player in dealer.gamePlayers) {
      cardPlayed = player.getCardPlayed ();
      cardPlayed.setCaptorID (pTrickWinner.getID ());
      // Changed AutoTrick code to speed it along. 
      // if one of the players needs to change strategy, then all of the players need to recheck their hands for potential 
      // Autotricks and if they matter.
      if (Num_Cards_Played < Dealer.MAX_NUM_CARDS) {
        if (!player.IsHuman) {
          // The high/low memory refresh only runs for AIs whose attributeMemory is below 22.
          if (player.attributeMemory < 22) {
            player.memoryCheckHighLow ();
          }
          player.AI_GetCardsForNewHigherBids (player.getCardPlayed (), wCard, firstTrumpPlayed);
          player.AI_revaluateStrategyAfterAllPlay ();
        } else if (firstTrumpPlayed) {
          player.setupAutoTricks ();
        }
      }

      player.setCardPlayed (null);
    }
    if (Game.DebugMe) {
      GetComponentInParent<debug> ().updateDebugStats ();
    }
    // Clearing the lead card and setting the lead suit to -1 lets the next trick start with no
    // lead. The scorekeeper is then refreshed with the winner's seat.
    LeadCard = null;
    setLeadSuit (-1);
    HandWinnerPos = pTrickWinner.GuiPos;
    scorekeeper.DisplayValues (false, HandWinnerPos);
    return pTrickWinner;
  }

  /// <summary>
  /// Zeroes the winner's awards and marks them "bust". If no comment was made yet, a human winner
  /// is taunted by the busting AI, with a hit effect, or by all AIs when the busting player is
  /// unknown. An AI winner gets upset at an AI buster or retorts at a human one. With no known
  /// buster, an AI winner says nothing.
  /// </summary>
  private void AwardWasBusted (Player HighCardOwner, Player bustingPlayer, bool madeComment) {
    HighCardOwner.CatchAward = 0;
    HighCardOwner.looseBagAward = 0;
    HighCardOwner.awardCardName = "bust";
    if (!madeComment) {
      if (HighCardOwner.IsHuman) {
        if (bustingPlayer != null) {
          UnityEngine.Debug.Log ("Taunt from: getTrickWinner playAIComment");
          playAIComment (bustingPlayer.GuiPos, bustingPlayer.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, false, PlayerTaunts.FlagType.NO_FLAG, true, HighCardOwner.GuiPos, -1, PlayerTaunts.TauntFXType.TAUNT_FX_HIT);
        } else {
          UnityEngine.Debug.Log ("Taunt from: getTrickWinner playAITauntAll0");
          playAITauntAll (PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, false, true, false);
        }
      } else {
        if (bustingPlayer != null) {
          if (!bustingPlayer.IsHuman) {
            UnityEngine.Debug.Log ("Lost Jack Taunt from: getTrickWinner playAITauntRespond1: " + name);
            playAITauntRespond (PlayerTaunts.TauntType.TAUNTTYPE_UPSET, HighCardOwner.GuiPos, HighCardOwner.PlayerVoice, true, true);
          } else {
            playAIComment (HighCardOwner.GuiPos, HighCardOwner.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_RETORT, true);
          }
        }
      }
      UnityEngine.Debug.Log ("Catch Award lost by Winner Player ");
    }
  }

  /// <summary>
  /// Credits the all-jacks award from the Dealer constants, overwriting any award values set
  /// earlier in getTrickWinner. It plays the coin sound for the local player, and lets an AI winner
  /// comment if nobody has yet.
  /// </summary>
  private void AwardAllJacksComments (Player pHandWinner, bool madeComment) {
    pHandWinner.awardCardName = "alljacks";
    pHandWinner.CatchAward = Dealer.CATCH_AWARD_MAX * 2;
    pHandWinner.looseBagAward = Dealer.LOSE_BAG_AWARD;
    UnityEngine.Debug.Log ("Winning player took all three Jacks " + (pHandWinner.getID () + 1));
    if (pHandWinner.getID () == dealer.DEALER_LOCALPLAYERID) {
      CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_DROPCOINS);
    }
    if (!madeComment && !pHandWinner.IsHuman) {
      UnityEngine.Debug.Log ("Taunt from: getTrickWinner1: " + pHandWinner.name);
      if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE)) {
        playAIComment (pHandWinner.GuiPos, pHandWinner.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_SPECIAL_KNAVE, false, PlayerTaunts.FlagType.NO_FLAG, true);
      }
    }
  }

  /// <summary>
  /// Advances the per-trick counter. From turn 6 up to one below MAXCARDS_INHAND, a positive
  /// recallAdPlayed drops by one each trick, so a count of 3 at turn 6 becomes 2.
  /// </summary>
  private void addGameTurn () {
    GameTurn ++;
    UnityEngine.Debug.Log ("Game Turn is : " + GameTurn);
    if (GameTurn > 5 && GameTurn < Dealer.MAXCARDS_INHAND && recallAdPlayed > 0) {
      changeRecallCount (-1);
    }
  }

  private void changeRecallCount (int change) {
    recallAdPlayed += change;
  }

  /// <summary>
  /// Overwrites the recall counter that addGameTurn counts down.
  /// </summary>
  public void setRecallCount (int setB) {
    recallAdPlayed = setB;
  }

  //改善电脑表现的评论系统
  public bool getHandComments (Player trickWinner) {
    if (!ShouldMakeComment(PlayerTaunts.TauntType.NO_TAUNTTYPE))
      return false;

    int pos = trickWinner.GuiPos;
    int pVoice = trickWinner.PlayerVoice;
    bool commentMade = false;
    if (!trickWinner.IsHuman) {
      // An AI that exactly reaches a bid above 2 with a bid or potential-bid card announces it and
      // returns at once, skipping the overtrick checks.
      if (trickWinner.getBid () > 2) {
        if (trickWinner.getTricks () == trickWinner.getBid ()) {
          if (trickWinner.getCardPlayed ().isBid () || trickWinner.getCardPlayed ().isPotentialBid ()) {
            if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE)) {
              UnityEngine.Debug.Log ("Made Bid Comment: changeTricks1: " + name);
              playAIComment (pos, pVoice, PlayerTaunts.TauntType.TAUNTTYPE_MADE_BID, false);
              commentMade = true;
              return commentMade;
            }
          }
        }
      }

      if (trickWinner.getTricks () > trickWinner.getBid ()) {
        // A strategy value of 7 or more marks an AI working to set others. AI_getSetPlayerPos
        // gives up to two target seats, with -1 meaning empty, and a taunt is aimed at whichever
        // are filled.
        if ((int)trickWinner.getStrategy () >= 7) {
          int[] autoSetPlayerPos = trickWinner.AI_getSetPlayerPos ();
          if (autoSetPlayerPos [0] != -1 && autoSetPlayerPos [1] != -1) {
            UnityEngine.Debug.Log ("autoSetPlayerPos [0] != -1 && autoSetPlayerPos [1] != -1 Taunt from: changeTricks0: " + name);
            playAITauntRespond (PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, pos, pVoice, true, true, autoSetPlayerPos[0], autoSetPlayerPos[1], PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
            commentMade = true;
          } else if (autoSetPlayerPos [0] != -1) {
            UnityEngine.Debug.Log ("autoSetPlayerPos [0] != -1 Taunt from: changeTricks0: " + name);
            playAITauntRespond (PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, pos, pVoice, true, true, autoSetPlayerPos [0], -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
            commentMade = true;
          } else if (autoSetPlayerPos [1] != -1) {
            UnityEngine.Debug.Log ("autoSetPlayerPos [1] != -1 Taunt from: changeTricks0: " + name);
            playAITauntRespond (PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, pos, pVoice, true, true, autoSetPlayerPos [1], -1, PlayerTaunts.TauntFXType.TAUNT_FX_BOOM);
            commentMade = true;
          }
        } else {
          // Bag threshold: 5 by default, 4 when MAX_BAGS is 5, otherwise 3 when bags add a
          // negative score. For example, with MAX_BAGS 5, an AI holding 4 bags jabs.
          int max_comments = 5;
          if (Dealer.MAX_BAGS == 5) {
            max_comments--;
          } else if (Dealer.BAGS_ADD_NEGATIVE_SCORE) {
            max_comments -= 2;
          }
          if (trickWinner.getBags () >= max_comments) {
            UnityEngine.Debug.Log ("!getLeadPlayer ().IsHuman Taunt from: changeTricks1: " + name);
            if (PlayerProperties.SINGLE_PLAYER) {
              // At table level 6, only the player named "Constantos" comments, using its flag. The
              // others stay silent, yet commentMade is still set, which suppresses later taunts.
              if (PlayerProperties.PlayerProp.currentTableLevel == 6) {
                if (trickWinner.GetCutthroatName () == "Constantos") {
                  playAIComment (pos, pVoice, PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB, true, PlayerTaunts.FlagType.FLAG_AT_CONSTANTOS);
                }
              } else {
                playAITauntRespond (PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB, pos, pVoice, true, true);
              }
            }
            commentMade = true;

          } else if (ShouldMakeComment (PlayerTaunts.TauntType.NO_TAUNTTYPE) && !trickWinner.getCardPlayed ().bAutoTrick) {
            // Below the threshold, an AI that did not take the trick by auto trick gets upset
            // after 2 or more bags this hand. With fewer, it gets upset only on a coin flip and
            // only if its card carries no catch award.
            if (trickWinner.GetBagsThisHand > 1) {
              UnityEngine.Debug.Log ("Taunt from: changeTricks1: " + name);
              playAIComment (pos, pVoice, PlayerTaunts.TauntType.TAUNTTYPE_UPSET, true);
              commentMade = true;
            } else if (!trickWinner.getCardPlayed ().hasCatchAward () && getRandomTrueFalse ()) {
              UnityEngine.Debug.Log ("Taunt from: changeTricks1: " + name);
              playAIComment (pos, pVoice, PlayerTaunts.TauntType.TAUNTTYPE_UPSET, true);
              commentMade = true;
            }
          }
        }
      }
    } else if (trickWinner.getTricks () > trickWinner.getBid () && trickWinner.getMyBidType () != Player.MyBidTypes.BIDTYPE_SHOOT_MOON) {
      // A human taking overtricks, unless shooting the moon, uses the same threshold to draw a bag
      // jab from all AIs. Two or more bags this hand draw a general taunt.
      int max_comments = 5;

      if (Dealer.MAX_BAGS == 5) {
        max_comments--;
      } else if (Dealer.BAGS_ADD_NEGATIVE_SCORE) {
        max_comments -= 2;
      }

      if (trickWinner.getBags () >= max_comments) {
        UnityEngine.Debug.Log ("Taking lots of Bags Taunt from: game.playAITauntAll: " + name);
        if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 6) {
          if (trickWinner.GetCutthroatName () == "Constantos") {
            playAIComment (pos, pVoice, PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB, true, PlayerTaunts.FlagType.FLAG_AT_CONSTANTOS);
          }
        } else {
          playAITauntAll (PlayerTaunts.TauntType.TAUNTTYPE_BAG_JAB, true, false, true, true);
        }
        commentMade = true;
      } else if (trickWinner.GetBagsThisHand >= 2) {
        UnityEngine.Debug.Log ("Taking Bags Taunt from: game.playAITauntAll: " + name);
        playAITauntAll (PlayerTaunts.TauntType.TAUNTTYPE_TAUNT, true, false, true, false);
        commentMade = true;
      }
    }
    return commentMade;
  }

  /// <summary>
  /// Assumes GameTurn starts at 1. If MAXCARDS_INHAND were 13, turn 1 gives 13 and turn 13 gives 1.
  /// </summary>
  public int getCardsLeftToPlay () {
    return Dealer.MAXCARDS_INHAND - (GameTurn - 1);
  }

  /// <summary>
  /// Ends a single-player game by inventing final scores. Each AI gets max(score, 1) times a random
  /// number from -3 up to skill plus memory (exclusive), minus losingScore. The highest becomes the
  /// winner. Equal scores only count as a tie while the leading score is positive.
  /// </summary>
  public void singlePlayerStrikes () {
    // The starting bar is negative, so an AI normally beats it. In hands-based games, the values
    // switch to 500 and -1000.
    int winningScore = Dealer.WINNING_SCORE * 2 * -1;
    int losingScore = Dealer.WINNING_SCORE;
    if (Dealer.WINNING_HANDS > 0) {
      losingScore = 500;
      winningScore = -1000;
    }

    int potentialScore = 0;
    int randNum = 0;
    bool tieExists = false;
    System.Collections.Generic.List<int> tiedScores = new System.Collections.Generic.List<int> ();

    foreach (Player player in dealer.gamePlayers) {
      if (!player.IsHuman) {
        potentialScore = System.Math.Max (player.PlayerScore, 1);
        randNum = UnityEngine.Random.Range (-3, player.attributeSkill + player.attributeMemory);
        potentialScore = potentialScore * randNum - losingScore;
        UnityEngine.Debug.Log ("Winning Value: " + potentialScore + " for " + player.name + " Random Score: " + randNum);
        if (potentialScore > winningScore) {
          tiedScores.Clear ();
          tiedScores.Add (player.getID ());
          winningScore = potentialScore;
          WinningPlayer = player;
        } else if (winningScore > 0 && potentialScore == winningScore) {
          tiedScores.Add (player.getID ());
          tieExists = true;
        }
      }
    }

    if (tieExists || WinningPlayer != null) {//Changed for a more even AI end game score result 
      int randIndex = 0;
      if (tieExists) {
        // On a tie, the winner is drawn from the players tied for the lead.
        randIndex = UnityEngine.Random.Range (0, tiedScores.Count);//Tie exists no winner set the winner
        WinningPlayer = dealer.gamePlayers [tiedScores [randIndex]];
      }
      // The winner's score is drawn from losingScore up to 79 above it and truncated to tens. With
      // losingScore 500, a draw of 537 becomes 530.
      randIndex = UnityEngine.Random.Range (losingScore, losingScore + 80); //Choose a score for each person 
      randIndex = (randIndex / 10) * 10;

      WinningPlayer.setPlayerScore (randIndex);
      foreach (Player player in dealer.gamePlayers) {
        if (player != WinningPlayer && !player.IsHuman) {
          // Only the first other AI gets a score, because of the break. It is drawn between half
          // of losingScore and 10 below the winner, truncated to tens and capped. With a winner on
          // 530, a draw of 463 becomes 460.
          randIndex = UnityEngine.Random.Range (losingScore / 2, WinningPlayer.getPlayerScore () - 10);
          randIndex = (randIndex / 10) * 10;
          randIndex = System.Math.Min (WinningPlayer.getPlayerScore () - 10, randIndex);
          player.setPlayerScore (randIndex);
          break;
        }
      }
    }

    CheckForWinner (true, WinningPlayer);
    scorekeeper.DisplayValues (true);
    SummaryPanel.SetActive (false);
    // In leaderboard games, the winner's doublins are topped up to DOUBLIN_WINS.
    if (PlayerProperties.PlayerProp.isLeaderBoardGame && WinningPlayer.getDoublins () < Dealer.DOUBLIN_WINS) {
      WinningPlayer.changeDoublins (Dealer.DOUBLIN_WINS - WinningPlayer.getDoublins ());
    }
    Dealer.CardDealer.GAMESPLAYED ++;
    showEndGameSummary ();
  }

  /// <summary>
  /// Hands the game to winner after a forfeit. The other clients get the RPC buffered, so clients
  /// joining later also receive it. Rewards are checked before the summary is shown.
  /// </summary>
  public void WinByForfiet (bool tallyScrores, Player winner) {
    gamePausedAutoWin = true;
    WinningPlayer = winner;
    CheckForWinner (tallyScrores, WinningPlayer);
    WinningPlayer.SetDoublins = Dealer.DOUBLIN_WINS;
    SummaryPanel.SetActive (false);
    PhotonNetworkManager.PV.RPC("RpcLoseByForfiet", PhotonTargets.OthersBuffered);

    CheckEndGameRewards ();
    showEndGameSummary ();
  }

  /// <summary>
  /// Declares the local human the winner without sending an RPC or checking rewards.
  /// </summary>
  public void DebugWinByForfiet() {
    WinningPlayer = GetLocalHumanPlayer ();
    CheckForWinner (true, WinningPlayer);
    SummaryPanel.SetActive (false);
    showEndGameSummary ();
  }


  /// <summary>
  /// Only in two-player rooms: the first human other than the striking player wins by forfeit.
  /// Otherwise nothing happens.
  /// </summary>
  public void MultiPlayerStrikeColors(PhotonPlayer player, int strikingPlayer) {
    Player winningPlayer = null;
    if (PhotonNetwork.room.MaxPlayers == 2) {
      for (int i = 0; i < dealer.gamePlayers.Length; i ++) {
        if (dealer.gamePlayers [i].IsHuman && dealer.gamePlayers [i].GetID != strikingPlayer) {
          winningPlayer = dealer.gamePlayers [i];
          break;
        }
      }
    }
    if (winningPlayer != null) {
      UnityEngine.Debug.Log ( "PhotonPlayer has stirked colors: " + player.NickName + " and " + winningPlayer.GetCutthroatName() + " is the Winner!");

      WinByForfiet (true, winningPlayer);
    }
  }

  //============================================High Cards Methods======================================

  //===============================NEW HIGH CARD ALGORITHM==================================//

  /* This algorithm will set the most efficient high cards, and account for previously audited cards.
   * It will set the new high card based on the previous high card. As such, jacks, busts, or any cards set 
   * to another value that is not the same as their rank will be lost in recalculation.  */

  private void changeHighCard (int Rank, int suit) {
    // Scans ranks downward from the top. Each played rank lowers HighestCard by one, and the scan
    // stops at the first unplayed rank after a played one. With a top rank of 12 and ranks 12 and
    // 11 played, the new high card is 10.
    int HighestCard = Dealer.HIGHEST_CARD_RANK;
    bool foundnewHighCard = false;
    for (int i = Dealer.HIGHEST_CARD_RANK; i >= 0; i--) {
      if (baaCardsPlayed [suit, i]) {
        HighestCard--;//Set HighestCard to the next available card
        foundnewHighCard = true;
      } else if (foundnewHighCard) {
        break;
      }
    }
    iHighCards [suit] = HighestCard;

    // The owner is looked up by rank within this suit, and only this suit's owner slot is written.
    ChangeHighCardOwner (suit, HighestCard);
  }

  /// <summary>
  /// A rank of -1 marks a suit with no cards left.
  /// </summary>
  private void setHighCard (int rank, int suit) {
    iHighCards [suit] = rank;
  }

  /// <summary>
  /// For each suit, records the owner of the card at HIGHEST_CARD_RANK. It should be run after the
  /// deck is dealt, so owner IDs are set.
  /// </summary>
  public void initialHighCardOwners () {
    for (int i = 0; i < dealer.Deck.Length; i++) {
      if (dealer.Deck [i].getRank() == Dealer.HIGHEST_CARD_RANK) {
        iHighCardOwner [dealer.Deck[i].getSuit()] = dealer.Deck [i].getOwnerID();
      }
    }
  }

  /// <summary>
  /// Every deck card of that suit and rank writes its owner to the suit's slot, so the last match
  /// in deck order wins.
  /// </summary>
  public void ChangeHighCardOwner (int suit, int newRank) {
    for (int i = 0; i < dealer.Deck.Length; i++) {
      if (dealer.Deck [i].getRank() == newRank && dealer.Deck [i].getSuit() == suit) {
        iHighCardOwner [dealer.Deck[i].getSuit()] = dealer.Deck [i].getOwnerID();
      }
    }
  }

  public int getHighCardOwnerID (int isuit) {
    return iHighCardOwner [isuit];
  }

  public bool isHighCardOwner (int isuit, int iPlayerID) {
    return iHighCardOwner [isuit] == iPlayerID;
  }


  //============================================================================================
  public bool isHighCard (int Rank, int suit) {
    return getHighCard (suit) == Rank;
  }

  /// <summary>
  /// Marks the card as played in baaCardsPlayed. Except while loading, every AI that does not own
  /// the card updates its high/low knowledge.
  /// </summary>
  private void SetCardPlayedForAI (int Rank, int suit, int OwnerID, bool bset, bool loading) {
    baaCardsPlayed [suit, Rank] = bset;
    if (!loading) {
      foreach (Player player in dealer.gamePlayers) {
        if (OwnerID != player.getID () && !player.IsHuman) {
          player.GetComponent<Player> ().CheckHighLow (suit, Rank, OwnerID);
        }
      }
    }
  }

  public int getHighCard (int iSuit) {
    return iHighCards [iSuit];
  }

  public PlayerCard getHighCardPlayed () {
    return HighCardPlayed;
  }

  /// <summary>
  /// Returns the same field as getHighCardPlayed.
  /// </summary>
  public PlayerCard GetHighCardPlayed {
    get {
      return HighCardPlayed;
    }
  }

  /// <summary>
  /// Dereferences HighCardPlayed, so setHighCardPlayed must have stored a card first.
  /// </summary>
  public int getHighCardPlayedOwnerID () {
    return HighCardPlayed.getOwnerID ();
  }

  public void setHighCardPlayed (PlayerCard card) {
    HighCardPlayed = card;
  }
}
