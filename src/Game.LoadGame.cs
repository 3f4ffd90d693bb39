/*
 * Restores a saved card game into the running table and uploads the current state to the cloud.
 * UploadGameToCloud saves at once or starts WaitToSaveCloud, which polls until the turn state
 * allows a save; both build the upload with GetSaveGameBase64String. DerializeSaveGameData reads a
 * raw binary stream field by field into game, deck and player state, then rebuilds derived state,
 * the UI and network properties. LoadGame picks a file path from the mode flags, deserializes a
 * saveGameData object and copies its fields across, ending with FinishLoadGame. Both loaders call
 * dealer.LoadGame before filling the deck, and call setResolution and SetUpPlayersAndSuffle after
 * it.
 */
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public partial class Game : MonoBehaviour {
    /// <summary>
    /// Does nothing unless PlayFab reports a login. While bids are pending, it defers when the
    /// local player is the next bidder. During play with cards left, it defers when someone else is
    /// next to play. In every other case it uploads immediately.
    /// </summary>
    public void UploadGameToCloud() {
        if (PlayFabControls.PFC.IsPlayFabLoggedIn) {
            bool wait = false;
            if (CardGame.PlayersToBid > 0) {
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID == NextPlayerToBid) {
                    wait = true;
                }
            } else if (Num_Cards_Played != Dealer.MAX_NUM_CARDS) { //there are still cards to play
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID != NextPlayer) {
                    wait = true;
                }
            }
            // When deferred, the coroutine builds the save string later, so the upload holds the
            // state at that later moment, not the state at this call.
            if (wait) {
                StartCoroutine(WaitToSaveCloud());
            } else {
                // The string is base64, so its ASCII byte count in the log below equals its
                // character count.
                string saveThis = GetSaveGameBase64String(SaveGameType.SAVEGAME_NOTYPE);

                PlayFabControls.PFC.SaveGameToCloud(saveThis);
                Debug.Log("Size of saveThis: " + Encoding.ASCII.GetByteCount(saveThis));
            }
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds. The check comes before the yield, so one 0.2 second wait happens
    /// even when the condition already holds on entry. The loop ends when the local player is the
    /// next bidder during bidding, when all cards are played, or when the local player is
    /// NextPlayer. Until one of these holds it keeps polling, for as long as Unity keeps the
    /// coroutine alive.
    /// </summary>
    IEnumerator WaitToSaveCloud() {
        bool continueLoop = true;
        while(continueLoop) {
            if (PlayersToBid > 0) {
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID == NextPlayerToBid) {
                    continueLoop = false;                    
                }
            } else if (Num_Cards_Played == Dealer.MAX_NUM_CARDS) { //no more cards to play
                continueLoop = false;
            } else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == NextPlayer) {
                continueLoop = false;
            }
            yield return new WaitForSeconds(0.2f);
        }

        string savedGame = GetSaveGameBase64String(SaveGameType.SAVEGAME_NOTYPE);

        PlayFabControls.PFC.SaveGameToCloud(savedGame);
        Debug.Log("Size of saveThis: " + Encoding.ASCII.GetByteCount(savedGame));
    }

    /// <summary>
    /// Reads values in a fixed order and width: Int32, Int16, Single, Boolean, Byte and
    /// length-prefixed String. The order must match the writer's byte for byte. If the stream is
    /// too short, BinaryReader throws EndOfStreamException and leaves the state partly loaded.
    /// isCustomGame is set both before and after the read.
    /// </summary>
    public void DerializeSaveGameData(byte[] bytes) {
        Debug.Log("DerializeSaveGameData");
        PlayerProperties.PlayerProp.isCustomGame = true;
        using (System.IO.MemoryStream stream = new MemoryStream(bytes)) {
            using (System.IO.BinaryReader reader = new BinaryReader(stream)) {
                int cc = 0;
                int player_card = 0;
                int DidTheLoadMorning_PlayerIDHappen = 0;
                // Runs before any field is read, so the dealer is prepared before the deck and
                // player arrays are filled below.
                dealer.LoadGame();
                // Holds a player id that the multiplayer branch in the player loop uses to skip
                // the local-id reassignment for that player.
                DidTheLoadMorning_PlayerIDHappen = reader.ReadInt32();
                DealerID = reader.ReadInt32();
                GameWinnerID = reader.ReadInt32();
                CardsPlayedThisTurn = reader.ReadInt32();
                NextPlayer = reader.ReadInt32();
                Num_Cards_Played = reader.ReadInt32();
                NextPlayerToBid = reader.ReadInt32();
                PlayersToBid = reader.ReadInt32();
                HandWinnerPos = reader.ReadInt32();
                M_PlayersReady = reader.ReadInt32();
                M_ReadyForReset = reader.ReadInt32();
                GameTurn = reader.ReadInt32();
                HandsPlayed = reader.ReadInt32();
                // These two values are stored on the dealer statics, not on this Game.
                Dealer.CardDealer.GAMESPLAYED = reader.ReadInt32();
                Dealer.TABLE_TOP_TYPE = reader.ReadInt32();
                NextPlayerReady = reader.ReadBoolean();
                bHandTrumped = reader.ReadBoolean();
                bResetCardSprites = reader.ReadBoolean();
                bSpadesBroke = reader.ReadBoolean();
                GameFinished = reader.ReadBoolean();
                // These three ids are read here but resolved only after the deck and players are
                // loaded, because they index dealer.Deck and dealer.gamePlayers. A value of -1 or
                // below means none.
                int ledCardID = reader.ReadInt32();
                int highCardPlayedID = reader.ReadInt32();
                int winningPlayerID = reader.ReadInt32();
                
                // Holds MAXPLAYERS pairs of card id and owner id for the last completed trick.
                // SendLoadLastCardImages later maps them to GUI slots.
                for (player_card = 0; player_card < Dealer.MAXPLAYERS; player_card++) {
                    iLastCardIDs[player_card] = reader.ReadInt32();
                    iLastCardPlayerIDs[player_card] = reader.ReadInt32();
                }
                // Aligns the animation counter with the cards already on the table, so they are
                // not counted as new plays.
                CardPlayedAnimationCount = CardsPlayedThisTurn;

                // The number of records read equals dealer.Deck.Length, so the saved deck must
                // match this deck's size. Each record holds 10 Int32s, 2 Singles, 9 Booleans, 1
                // Byte and 1 String, in this order.
                for (cc = 0; cc < dealer.Deck.Length; cc++) {
                    dealer.Deck[cc].OwnerID = reader.ReadInt32();
                    dealer.Deck[cc].captorID = reader.ReadInt32();
                    dealer.Deck[cc].DeckID = reader.ReadInt32();
                    dealer.Deck[cc].setSuit(reader.ReadInt32());
                    dealer.Deck[cc].setID(reader.ReadInt32());
                    dealer.Deck[cc].iRank = reader.ReadInt32();//Value
                    dealer.Deck[cc].CatchAward = reader.ReadInt32();
                    dealer.Deck[cc].looseBagAward = reader.ReadInt32();
                    dealer.Deck[cc].HighLow[0] = reader.ReadInt32();
                    dealer.Deck[cc].HighLow[1] = reader.ReadInt32();
                    dealer.Deck[cc].fPlayerBid = reader.ReadSingle();
                    dealer.Deck[cc].fBidValue = reader.ReadSingle();
                    dealer.Deck[cc].bPlayed = reader.ReadBoolean();
                    dealer.Deck[cc].setisBid(reader.ReadBoolean());
                    dealer.Deck[cc].bCheapy = reader.ReadBoolean();
                    dealer.Deck[cc].bOutlast = reader.ReadBoolean();
                    dealer.Deck[cc].bAutoTrick = reader.ReadBoolean();
                    dealer.Deck[cc].Placed = reader.ReadBoolean(); //placed
                    dealer.Deck[cc].Animate = reader.ReadBoolean(); //animate
                    dealer.Deck[cc].TrickTaken = reader.ReadBoolean(); //scoredthis_trick
                    dealer.Deck[cc].AnimateRandom = reader.ReadBoolean(); //AnimateRandom
                    dealer.Deck[cc].LowCardSkipped = reader.ReadByte();
                    // The sorting layer is written straight onto the renderer and then read back
                    // as the FinishSetup argument.
                    dealer.Deck[cc].gameObject.GetComponent<SpriteRenderer>().sortingLayerName = reader.ReadString();

                    // A card that was played but whose trick was not taken is still lying on the
                    // table. For example, IsPlayed true with TrickTaken false gives bsetAsPlayed
                    // true, while a captured card gives false.
                    bool bsetAsPlayed = false;
                    if (dealer.Deck[cc].IsPlayed && !dealer.Deck[cc].TrickTaken) {
                        bsetAsPlayed = true;
                    }
                    dealer.Deck[cc].FinishSetup(bsetAsPlayed, dealer.Deck[cc].gameObject.GetComponent<SpriteRenderer>().sortingLayerName, true);
                    // Only sets the flag and never clears it, so cards of other suits keep
                    // whatever IsTrump they already had.
                    if (dealer.Deck[cc].GetSuit == Dealer.TRUMP_SUIT) {
                        dealer.Deck[cc].IsTrump = true;
                    }

                    // Reports every played card to the AI card tracking, so AI memory knows those
                    // cards are gone.
                    if (dealer.Deck[cc].IsPlayed) {
                        SetCardPlayedForAI(dealer.Deck[cc].iRank, dealer.Deck[cc].GetSuit, dealer.Deck[cc].OwnerID, true, true);
                    }
                }
                // Runs once the whole deck is loaded and before any player references cards by id.
                dealer.setResolution();

                // Holds each player's played card id, as an index into dealer.Deck, with -1 for
                // none.
                int[] playersCardID = new int[dealer.gamePlayers.Length];

                // Each player record starts with two Int16s, followed by 14 Int32s, 2 Singles, 2
                // Booleans, 2 Strings and the played card id. Next come NUM_SUITS groups of 5
                // Int32s and a Boolean, then MAXPLAYERS groups of 5 Booleans, then one Single.
                for(cc = 0; cc < dealer.gamePlayers.Length; cc++) {
                    dealer.gamePlayers[cc].GetNumTrumpTricks = reader.ReadInt16();
                    dealer.gamePlayers[cc].GetPotentialBagsTaken = reader.ReadInt16();
                   dealer.gamePlayers[cc].iNumNoTrickSpades = reader.ReadInt32();
                    dealer.gamePlayers[cc].catchAward = reader.ReadInt32();
                    dealer.gamePlayers[cc].looseBagAward = reader.ReadInt32();
                    dealer.gamePlayers[cc].iBid = reader.ReadInt32();
                    dealer.gamePlayers[cc].setTricks(reader.ReadInt32());
                    dealer.gamePlayers[cc].GetBagsThisHand = reader.ReadInt32();
                    dealer.gamePlayers[cc].GetNumBlind6 = reader.ReadInt32();
                    dealer.gamePlayers[cc].NumSwashbucklingSpree = reader.ReadInt32();
                    dealer.gamePlayers[cc].iBags = reader.ReadInt32();
                    dealer.gamePlayers[cc].PlayerScore = reader.ReadInt32();
                    dealer.gamePlayers[cc].PlayerHealth = reader.ReadInt32();
                    dealer.gamePlayers[cc].changeDoublins(reader.ReadInt32());
                    dealer.gamePlayers[cc].ID = reader.ReadInt32();
                    int readStrat = reader.ReadInt32();
                    // The cast does no range check, so an int outside Player.Strategy becomes an
                    // unnamed enum value.
                    dealer.gamePlayers[cc].myStrategy = (Player.Strategy)readStrat;
                    dealer.gamePlayers[cc].FBid = reader.ReadSingle();
                    dealer.gamePlayers[cc].setTrumpChances(reader.ReadSingle());
                    dealer.gamePlayers[cc].isHandRevealed = reader.ReadBoolean();
                    dealer.gamePlayers[cc].IsHuman = reader.ReadBoolean();
                    dealer.gamePlayers[cc].setName(reader.ReadString());
                    dealer.gamePlayers[cc].awardCardName = reader.ReadString();
                    playersCardID[cc] = reader.ReadInt32();//cardPlayedID

                    if(playersCardID[cc] != -1) {
                        // The saved id indexes dealer.Deck directly, so it must be a deck index
                        // and not a card's own ID field.
                        dealer.gamePlayers[cc].setCardPlayedOnLoad(dealer.Deck[playersCardID[cc]]);
                        Debug.Log(dealer.gamePlayers[cc].name + " has Played the " + dealer.Deck[playersCardID[cc]].name + " With ID: " + playersCardID[cc]);
                    }
                    // GetTrashSuitCount is read twice per suit, and the second value replaces the
                    // first. Both reads still consume four bytes each, which keeps the stream
                    // aligned.
                    for (player_card = 0; player_card < Dealer.NUM_SUITS; player_card++) {
                        dealer.gamePlayers[cc].setCheapyChance(player_card, reader.ReadInt32());
                        dealer.gamePlayers[cc].GetTrashSuitCount[player_card] = reader.ReadInt32();
                        dealer.gamePlayers[cc].Get_AI_SkipTimes[player_card] = reader.ReadInt32();
                        dealer.gamePlayers[cc].GetTrashSuitCount[player_card] = reader.ReadInt32();
                        dealer.gamePlayers[cc].AI_gameSuitCount[player_card] = reader.ReadInt32();
                        dealer.gamePlayers[cc].AI_OutOfSuit[player_card] = reader.ReadBoolean();
                    }
                    for(player_card = 0; player_card < Dealer.MAXPLAYERS; player_card++) {
                        dealer.gamePlayers[cc].AI_isAllSpades[player_card] = reader.ReadBoolean();
                        dealer.gamePlayers[cc].Get_AI_ShouldFeedPlayer[player_card] =  reader.ReadBoolean();
                        dealer.gamePlayers[cc].Get_AI_ShouldBagPlayer[player_card] = reader.ReadBoolean();
                        dealer.gamePlayers[cc].Get_AI_ShouldCoverPlayer[player_card] = reader.ReadBoolean();
                        dealer.gamePlayers[cc].Get_AI_ShouldSetPlayer[player_card] = reader.ReadBoolean();
                    }
                    // This is a static value read once per player, so the value that stays is the
                    // last player's.
                    PlayerProperties.LB_BOMB_TIMER = reader.ReadSingle();
                    // Derived player state is rebuilt from the raw fields just read: the bid type
                    // from iBid, hand order from the card IDs, and suit bids.
                    dealer.gamePlayers[cc].setMyBidType(dealer.gamePlayers[cc].iBid, true);
                    dealer.gamePlayers[cc].onLoadHandSortByIDs();
                    dealer.gamePlayers[cc].setupBidsInSuits();
                    dealer.gamePlayers[cc].onLoad = true;

                    // Applies only to multiplayer saves, to humans whose id differs from the first
                    // value read. A human whose id matches myDealerGameID becomes local. In a
                    // two-seat room, any such human becomes local. Either way, the "OI" custom
                    // property is set to that player's id.
                    if (PlayerProperties.PlayerProp.LOAD_MULTI_SAVED 
                        && dealer.gamePlayers[cc].IsHuman 
                        && dealer.gamePlayers[cc].GetID != DidTheLoadMorning_PlayerIDHappen) {

                        if (dealer.gamePlayers[cc].getID() == PhotonNetworkManager.PNM.myDealerGameID) { // if player's name matchs then set the ID to them
                            dealer.DEALER_LOCALPLAYERID = dealer.gamePlayers[cc].GetID;
                            Debug.Log("My ID was set by my name");
                        } else if (PhotonNetwork.room.MaxPlayers == 2) {
                            dealer.DEALER_LOCALPLAYERID = dealer.gamePlayers[cc].GetID;
                        }
                        PhotonNetworkManager.PNM.SetPhotonPlayerCustomProperties("OI", dealer.gamePlayers[cc].GetID.ToString(), false);
                    }
                }//end for loop
                // Resolved now that the player and card arrays are filled.
                if (winningPlayerID > -1) {
                    WinningPlayer = dealer.gamePlayers[winningPlayerID];
                }

                if (ledCardID > -1) {
                    LeadCard = dealer.Deck[ledCardID];
                    // The lead suit is taken from the card itself and is not a stored value.
                    LEAD_SUIT = LeadCard.getSuit();
                    Debug.Log("lead Card: " + LeadCard.name);
                }

                if(highCardPlayedID > -1) {
                    HighCardPlayed = dealer.Deck[highCardPlayedID];
                }

                // PlayersToBid and TOTAL_BID are recounted from the loaded players, which replaces
                // the PlayersToBid read from the stream. For example, bids of 4, NOBID and 3 give
                // PlayersToBid 1 and TOTAL_BID 7.
                int NUM_HUMAN_PLAYERS = 0;
                dealer.SetUpPlayersAndSuffle(true, false);
                this.PlayersToBid = 0;
                TOTAL_BID = 0;
                for (cc = 0; cc < dealer.gamePlayers.Length; cc++) {
                    if(dealer.gamePlayers[cc].getCardPlayed() != null) {
                        // Moves an already played card to its table spot for that player's GuiPos.
                        SetLoadCardPosition(dealer.gamePlayers[cc].GuiPos, dealer.gamePlayers[cc].getCardPlayed());
                    }
                    dealer.gamePlayers[cc].SetPlayerInfos(); //set up guipos first
                    if (dealer.gamePlayers[cc].myBidType == Player.MyBidTypes.BIDTYPE_NOBID) {
                        this.PlayersToBid++;
                    } else {
                        TOTAL_BID += dealer.gamePlayers[cc].getBid();
                    }

                    dealer.gamePlayers[cc].setupAutoTricks();
                    dealer.gamePlayers[cc].setupOpponents();
                    dealer.gamePlayers[cc].setupGuiPosName();

                    if (dealer.gamePlayers[cc].IsHuman) {
                        // PlayersToBid is still a running count at this point, so "== MAXPLAYERS"
                        // can only be true while the last player is processed and every player so
                        // far lacks a bid. The argument hides the hand while it is not revealed.
                        if (!dealer.gamePlayers[cc].hasBidThisTurn() || this.PlayersToBid == Dealer.MAXPLAYERS) {
                            ShowPlayerBidMenu(!dealer.gamePlayers[cc].isHandRevealed);
                        }
                        NUM_HUMAN_PLAYERS++;
                    }
                    // The display name takes the form name(GuiPos)[id], for example "X(2)[1]".
                    dealer.gamePlayers[cc].name = (dealer.gamePlayers[cc].GetCutthroatName() + "(" + dealer.gamePlayers[cc].GuiPos + ")[" + dealer.gamePlayers[cc].getID() + "]");
                    // Suit counts are rebuilt by adding 1 for each card still unplayed in the
                    // hand.
                    for (player_card = 0; player_card < Dealer.MAXCARDS_INHAND; player_card++) {
                        if (!dealer.gamePlayers[cc].hand[player_card].IsPlayed) {
                            dealer.gamePlayers[cc].changePlayerSuitCount(dealer.gamePlayers[cc].hand[player_card].getSuit(), 1);
                        }
                    }
                }//end for loop
                // Player totals come from the loaded array. For example, 3 players with 1 human
                // give NUM_AI 2.
                PlayerProperties.PlayerProp.MAX_ALL_PLAYERS = dealer.gamePlayers.Length;
                InitialManager.MAX_HUMAN_PLAYERS = NUM_HUMAN_PLAYERS;
                InitialManager.NUM_AI = PlayerProperties.PlayerProp.MAX_ALL_PLAYERS - InitialManager.MAX_HUMAN_PLAYERS;
                scorekeeper.DisplayValues(true, -1);
                if (PlayerProperties.SINGLE_PLAYER == false) {
                    playerComments.SetUpMultiPlayerDialoque();
                } else {
                    playerComments.SetUpSinglePlayerDialoque();
                }
                // Runs only when bidding is over and no game winner is set. It rebuilds play order
                // from the lead card's owner and dims the cards that cannot legally be played.
                if (PlayersToBid <= 0 && GameFinished == false && GameWinnerID == -1) {
                    if (LeadCard != null) {
                        setLastPlay(LeadCard.getOwnerID());
                    }
                    DarkenUnPlayableCards();
                }
                // The first turn has no previous trick, so the last-trick images are restored only
                // after it.
                if (GameTurn > 1) {
                    SendLoadLastCardImages();
                }
                // If all cards are played but the game is not marked finished, the save was made
                // between hands. When CheckForWinner returns false the hand summary is shown, and
                // when it returns true the end-game summary is shown.
                if (GameFinished == false && Num_Cards_Played == Dealer.MAX_NUM_CARDS) {
                    if (CheckForWinner(false, null) == false) {
                        showSummaryPanel();
                    } else {
                        showEndGameSummary();
                    }
                    
                } else {
                    // In ranked matches, restarts the bomb timer for the human who must act. The
                    // first argument is true while bidding and false during play.
                    if (PhotonNetworkManager.PNM.IsMultiRankedMatch == true) {
                        if (PlayersToBid > 0 && dealer.gamePlayers[NextPlayerToBid].IsHuman == true) {
                            playerComments.SetMultiplayerBombTimer(true, true);
                        } else if(dealer.gamePlayers[NextPlayer].IsHuman) {
                            playerComments.SetMultiplayerBombTimer(false, true);
                        }
                    }

                }
                UnityEngine.Debug.Log("||||||||||||||||||||||||||||||||||||||||||||||||||| Seting up table images");
                // Runs after gameplay state is restored. SetupTableImages can override the loaded
                // table top from room properties.
                PhotonNetworkManager.PNM.SetupLoadGamePlayerCustomProp();
                SetupTableImages();
                // Card images are refreshed only when a non-default table top is set.
                if(Dealer.TABLE_TOP_TYPE > 0) {
                    for (cc = 0; cc < dealer.Deck.Length; cc++) {
                        dealer.Deck[cc].SetCardImages();
                    }
                }

                // Mode flags are reset at the end. LOAD_MULTI_SAVED is cleared only after the
                // player loop has used it.
                PlayerProperties.PlayerProp.isCustomGame = true;
                PlayerProperties.PlayerProp.isLeaderBoardGame = false;
                PlayerProperties.PlayerProp.RECONNECTING = false;
                PlayerProperties.PlayerProp.ResetLoadType();
                PlayerProperties.PlayerProp.LOAD_MULTI_SAVED = false;
                PhotonNetworkManager.PNM.NeedResync = false;
                pausedToConnectPlayers = false;
                pausedType = MultPausedType.MULTIPAUSED_NOTYPE;
                // Runs after the resync flag above is cleared.
                CheckResyncWithMaster();
                PhotonNetworkManager.PNM.CheckAndSetIfSpectator();
                ButtonManager.BM.CloseConnectingPanel();
                Debug.LogWarning("---------------------------------Multiplayer Sent game is loaded");
            }
        } //using buffer
   }
    /// <summary>
    /// Friendly matches only: tells the master client through an RPC that this PlayFab user
    /// reconnected.
    /// </summary>
    private void CheckResyncWithMaster() {
        if(PhotonNetworkManager.PNM.IsFriendlyMatch) {
            PhotonNetworkManager.PV.RPC("CmdToServerIReconnected", PhotonTargets.MasterClient, PlayFabControls.PFC.PlayFabID);
        }
        
    }
    /// <summary>
    /// Runs only while connected to a room that holds both the "TT" and "DC" properties.
    /// </summary>
    private void SetupTableImages() {
        if(PhotonNetwork.connected && PhotonNetwork.room.CustomProperties.ContainsKey("TT") && PhotonNetwork.room.CustomProperties.ContainsKey("DC")) { //will overide the loaded table top back to match matching color names
            TableTopChooser.TTC.SetUpTableTop();
        }
    }
    /// <summary>
    /// GuiPos 1, 2 and 3 get fixed spots and tilts, and any other value falls to the last branch.
    /// Every spot uses z = 1.
    /// </summary>
    private void SetLoadCardPosition(int pos, PlayerCard playerCard) {
        Debug.Log("SetLoadCardPosition: " + playerCard.name);
        if (pos == 3) {
            playerCard.gameObject.transform.position = new Vector3(14.8f, 7.6f, 1);
            playerCard.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, -4);
        } else if (pos == 1) {
            playerCard.gameObject.transform.position = new Vector3(11.5f, 6.4f, 1);
            playerCard.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 45f);
        } else if (pos == 2) {
            playerCard.gameObject.transform.position = new Vector3(8f, 6.8f, 1);
            playerCard.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, -43f);
        } else {
            playerCard.gameObject.transform.position = new Vector3(11.5f, 10f, 1);
            playerCard.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 5);
        }
    }
    /// <summary>
    /// With an empty fileName, the path comes from the mode: a leaderboard game is checked before
    /// Multi, and the fallback is game.dat. With a named file, single player looks directly under
    /// persistentDataPath. Multiplayer with DebugMe ignores the name and picks a test file by
    /// master status. Other multiplayer loads look in the Multiplayer folder.
    /// </summary>
    public void LoadGame(bool Multi, string fileName, bool reconnecting) {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~LOADING GAME~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        string tempGameName = fileName;
        Debug.Log("fileName: " + fileName);
        if (fileName == string.Empty) {
            if (PlayerProperties.PlayerProp.isLeaderBoardGame == true) {
                tempGameName = "/stateinfo.dat";
            } else if(Multi == true) {   
                tempGameName = "/Multiplayer/MultiPlayer_AutoSave.dat";
            } else {
                tempGameName = "/game.dat";
            }
            tempGameName = Application.persistentDataPath + tempGameName;
        } else {
            if (PlayerProperties.SINGLE_PLAYER == true) {
                tempGameName = Application.persistentDataPath + "/" + tempGameName;
            } else if (DebugMe == true) {
                if (PhotonNetwork.isMasterClient) {
                    tempGameName = Application.persistentDataPath + "/Multiplayer/test_M.dat";
                } else {
                    tempGameName = Application.persistentDataPath + "/Multiplayer/test.dat";
                }
            } else {
                tempGameName = Application.persistentDataPath + "/Multiplayer/" + tempGameName;
            }          
            Debug.Log("File LoadGame Path: " + tempGameName);
        }
        // A missing file only logs an error, and no state is changed.
        if (File.Exists(tempGameName)) {
            // Deserializes the whole saveGameData object and closes the stream right after
            // Deserialize returns.
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(tempGameName, FileMode.Open);
      
            saveGameData data = (saveGameData)bf.Deserialize(file);
            file.Close();
            TOTAL_BID = data.TOTAL_BID;
            LEAD_SUIT = data.LEAD_SUIT;
            DealerID = data.DealerID;
            GameWinnerID = data.GameWinnerID;
            CardsPlayedThisTurn = data.CardsPlayedThisTurn;
            LastPlayerID = data.LastPlayerID;
            NextPlayer = data.NextPlayer;
            Num_Cards_Played = data.Num_Cards_Played;
            NextPlayerToBid = data.NextPlayerToBid;
            PlayersToBid = data.PlayersToBid;
            HandWinnerPos = data.HandWinnerPos;
            Debug.Log("HandWinnerPos: " + HandWinnerPos + " PlayersToBid:" + PlayersToBid);
            AllCardsSorted = data.AllCardsSorted;
            M_ReadyForReset = data.M_ReadyForReset;
            TricksTaken = data.TricksTaken;
            CardPlayedAnimationCount = data.TricksAnimated;
            GameTurn = data.GameTurn;
            HandsPlayed = data.handsPlayed;
            Dealer.CardDealer.GAMESPLAYED = data.gamesPlayed;
            recallAdPlayed = data.recallAdPlayed;
            NextPlayerReady = data.NextPlayerReady;
            bHandTrumped = data.bHandTrumped;
            bResetCardSprites = data.bResetCardSprites;
            bSpadesBroke = data.bSpadesBroke;
            CARD_ANIMATING = data.CARD_ANIMATING;
            SWASHBUCKLING = data.SWASHBUCKLING;
            DEBUG_AI = data.DEBUG_AI;
            GameFinished = data.GameFinished;
            suitCount = data.suitCount;
            iHighCards = data.iHighCards;
            iHighCardOwner = data.iHighCardOwner;
            iLastCardIDs = data.iLastCardIDs;
            // Called after the game-level fields are copied and before the card data is loaded.
            dealer.LoadGame();
            PlayerProperties.LB_BOMB_TIMER = data.bombtimer;
            // A positive bomb timer tells the comment system that the game was resumed.
            if(PlayerProperties.LB_BOMB_TIMER > 0) {
                playerComments.loadedGame = true;
                Debug.Log("++++++++++++++++++++++++++++++PlayerProperties.LB_BOMB_TIMER : " + PlayerProperties.LB_BOMB_TIMER);
            }
            PP.isCustomGame = data.customGame;
            // Kept so that FinishLoadGame at the end receives the saved type.
            SaveGameType type = SaveGameType.SAVEGAME_NOTYPE;
            PP.isLeaderBoardGame = data.leaderBoardGame;
            PlayerProperties.TUTORIAL_STAGE = (Tutorial.TutorialStage)data.tutorialStage;
            Debug.Log("PlayerProperties.TUTORIAL_STAGE: " + PlayerProperties.TUTORIAL_STAGE.ToString());
            LeaderBoardUI.MyTourneyLevel = (LeaderBoardUI.TourneyLevel)data.leaderBoardGameType;
            type = (SaveGameType)data.saveGameType;
            // Multiplayer and custom games restore their rule constants from customSavedInfo.
            // HandWinnerPos is then recomputed with GetTrickWinnerPos, replacing the saved value.
            // Leaderboard games rebuild their table from the stored leaderboard type.
            if (Multi || data.customGame) {              
                Dealer.WINNING_SCORE = data.customSavedInfo.WINNING_SCORE;
                Dealer.WINNING_HANDS = data.customSavedInfo.WINNING_HANDS;
                Dealer.BLIND_SIX_MIN = data.customSavedInfo.BLIND_SIX_MIN;
                Dealer.DOUBLIN_WINS = data.customSavedInfo.DOUBLIN_WINS;
                Dealer.MAX_BAGS = data.customSavedInfo.MAX_BAGS;
                Dealer.MAX_JACKS = data.customSavedInfo.MAX_JACKS;
                Dealer.BAGOUT_PENALTY = data.customSavedInfo.BAGOUT_PENALTY;
                Dealer.CATCH_BAG_PENALTY = data.customSavedInfo.CATCH_BAG_PENALTY;
                Dealer.CATCH_AWARD_MAX = data.customSavedInfo.CATCH_AWARD_MAX;
                Dealer.MAX_BLIND6 = data.customSavedInfo.MAX_BLIND6;
                Dealer.CATCH_AWARD_NAME0 = data.customSavedInfo.CATCH_AWARD_NAME0;
                Dealer.CATCH_AWARD_NAME1 = data.customSavedInfo.CATCH_AWARD_NAME1;
                Dealer.LOSE_BAG_NAME0 = data.customSavedInfo.LOSE_BAG_NAME0;
                Dealer.LOSE_BAG_AWARD = data.customSavedInfo.LOSE_BAG_AWARD;
                Dealer.BAGS_ADD_NEGATIVE_SCORE = data.customSavedInfo.BAGS_ADD_NEGATIVE_SCORE;
                Dealer.TABLE_TOP_TYPE = data.customSavedInfo.TABLE_TOP_TYPE;
                TableTopChooser.TTC.SetTableSpriteAlpha(Dealer.TABLE_TOP_TYPE);
                HandWinnerPos = GetTrickWinnerPos();
            } else if (PP.isCustomGame == true) {
                TableTopChooser.TTC.SetTableSpriteAlpha(Dealer.TABLE_TOP_TYPE);
            } else if(PP.isLeaderBoardGame == true) {
                LeaderBoardUI.LB.setupTableLeaderBoardGame(data.leaderBoardGameType, false);
                TableTopChooser.TTC.SetUpTableTop();
            }
            // Only the three-player single-player story table restores its table level and table
            // setup here.
            if (PlayerProperties.SINGLE_PLAYER == true && 
                PP.isCustomGame == false && 
                PP.isLeaderBoardGame == false &&
                Dealer.MAXPLAYERS == 3) {
                PP.currentTableLevel = data.currentTableLevel;
                PP.setupTableSinglePlayer(false);
                TableTopChooser.TTC.SetUpTableTop();
            }
            int cc = 0;
            // data.cardData is indexed in deck order, so it needs at least one entry per deck
            // card.
            foreach (PlayerCard card in dealer.Deck) {
                card.LoadCardData(data.cardData[cc]);
                if (card.IsPlayed) {
                    SetCardPlayedForAI(card.iRank, card.GetSuit, card.getOwnerID(), true, true);
                }
                cc++;
            }
            dealer.setResolution();
            // A stored -1 means there is no lead card or high card.
            if (data.LeadCardID != -1) {
                LeadCard = dealer.Deck[data.LeadCardID];
            }
            if(data.HighCardPlayedID != -1) {
                HighCardPlayed = dealer.Deck[data.HighCardPlayedID];
            }

            cc = 0;
            // The local player is the human seated at GuiPos 1, and the id is cast to byte.
            for (; cc < dealer.Players.Length; cc++) {
                dealer.Players[cc].GetComponent<Player>().LoadPlayerData(data.playerData[cc]);
                dealer.Players[cc].GetComponent<Player>().setupGuiPosName();
                if (dealer.Players[cc].GetComponent<Player>().IsHuman && dealer.Players[cc].GetComponent<Player>().GuiPos == 1) {
                    dealer.DEALER_LOCALPLAYERID = (byte)dealer.Players[cc].GetComponent<Player>().ID;
                }
                if (IsUsingPlayerHealth()) {
                    // Health is scaled to a fraction. For example, 75 becomes 0.75.
                    float pHealth = ((float)dealer.Players[cc].GetComponent<Player>().PlayerHealth)/100;
                    Debug.Log("hhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhh: " +pHealth);
                    playerComments.ChangePlayerHealth(dealer.Players[cc].GetComponent<Player>().GuiPos, pHealth ,true, false);
                }
                // At table level 6, playerHealth gets two slots, created if empty. Slot 0 takes
                // the GuiPos 1 player and slot 1 takes the opponent matched by name.
                if(data.currentTableLevel == 6) {
                    if(Dealer.CardDealer.playerHealth.Length == 0) {
                        Dealer.CardDealer.playerHealth = new int[2];
                    }
                    if(data.playerData[cc].GuiPos == 1) {
                        Dealer.CardDealer.playerHealth[0] = data.playerData[cc].PlayerHealth;
                    } else if(data.playerData[cc].myName == "Mortimer") {
                        Dealer.CardDealer.playerHealth[1] = data.playerData[cc].PlayerHealth;
                    }
                    Debug.Log("LoadGame player health: " + Dealer.CardDealer.playerHealth[0]);
                }
            }
            scorekeeper.playerPos1 = data.PlayerPos1;
            scorekeeper.playerPos2 = data.PlayerPos2;
            scorekeeper.playerPos3 = data.PlayerPos3;
            // NUM_AI uses MAX_ALL_PLAYERS as it is already stored and does not recompute it from
            // the players.
            InitialManager.MAX_HUMAN_PLAYERS = data.MAX_HUMAN_PLAYERS;
            InitialManager.NUM_AI = PlayerProperties.PlayerProp.MAX_ALL_PLAYERS - InitialManager.MAX_HUMAN_PLAYERS;
            Debug.Log("InitialManager.NUM_AI: "+ InitialManager.NUM_AI + " PlayerProperties.PlayerProp.MAX_ALL_PLAYERS: " + PlayerProperties.PlayerProp.MAX_ALL_PLAYERS);
            dealer.SetUpPlayersAndSuffle(true, false);
            scorekeeper.DisplayValues(true, -1); //update values
            playerComments.SetUpSinglePlayerDialoque();
            // In single player, every human counts as ready right away. In multiplayer, the ready
            // count starts from 0.
            if (PlayerProperties.SINGLE_PLAYER == true) {
                M_PlayersReady = InitialManager.MAX_HUMAN_PLAYERS;
            } else {
                M_PlayersReady = 0;
            }
            if (data.WinningPlayerID != -1) {
                WinningPlayer = dealer.Players[data.WinningPlayerID].GetComponent<Player>();
            }
            // While bidding or after the game ends, the next player is flagged ready. Otherwise,
            // as long as no winner is set, unplayable cards are dimmed.
            if (PlayersToBid > 0 || GameFinished == true) {
                NextPlayerReady = true;
            } else if(GameWinnerID == -1) {
                DarkenUnPlayableCards();
            }
            // A recorded winner forces the finished state and starts the single-player reset.
            if (GameWinnerID != -1) {
                GameFinished = true;
                M_ReadyForReset = 0;
                SinglePlayerReadyForReset();
            }
            scorekeeper.updateWinningScore();
            // Names and opponents are rebuilt for each player. A human gets the bid menu when
            // still without a bid or when nobody has bid yet.
            foreach (Player p in dealer.gamePlayers) {
                p.name = (p.GetCutthroatName() + "(" + p.GuiPos + ")[" + p.getID() + "]");
                p.setupOpponents();
                if (p.IsHuman) {
                    if (p.getMyBidType() == Player.MyBidTypes.BIDTYPE_NOBID || PlayersToBid == Dealer.MAXPLAYERS) {
                        ShowPlayerBidMenu(true);
                    }
                }
            }
            // Runs last, after all fields, cards and players are restored.
            FinishLoadGame(type);
        } else {
            Debug.LogError("Game: Save does not exits" + tempGameName);
        }
    }
}
