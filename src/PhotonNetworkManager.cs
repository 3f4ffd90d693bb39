using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The Photon relay, kept across scenes: makes and joins the rooms, answers the PUN callbacks and
/// hands every table RPC to the Game or InitialManager method of the same role. Single player runs
/// through it too, inside an offline room, where each RPC runs locally at once. A copy that arrives
/// with a later scene removes itself.
/// </summary>
public class PhotonNetworkManager : Photon.PunBehaviour
{
    // FREE, SHORT and LONG must stay inside 1..LONG (the lobby's matchmaking check); the types
    // from LONG on are the paid ones, TYPE_ELITE the highest.
    public enum RankedTourneyType { RANKEDTOURNEY_FRIENDLY, RANKEDTOURNEY_FREE, RANKEDTOURNEY_SHORT, RANKEDTOURNEY_LONG, TOURNEY_CASUAL_HOUR, TOURNEY_FIVE_MINUTE, TYPE_ELITE }
    public enum MatchmakingType { MATCHTYPE_NONE, MATCHTYPE_SQL, MATCHTYPE_FRIENDLY }

    const string GAME_VERSION = "F6";
    const string NETWORK_INFO = "/networkinfo.dat";
    const string DISCONNECTED_TEXT = "Player has disconnected,\ntrying to reconnect...";
    // Percent added to a ranked reward for each opponent who strikes his colors.
    const int KNOCKOUT_AWARD = 50;
    // The free match has no catalog entry: the lobby offers it to 150 points.
    const int FREE_MATCH_SCORE = 150;

    public static PhotonNetworkManager PNM;
    public static PhotonView PV;

    public Transform RoomListContent;
    public GameObject RoomButton;

    public string lastRPCRecieved = string.Empty;
    public int myDealerGameID;
    public bool NeedResync;
    public bool waitForServer;
    public RankedTourneyType SelectedRankedTourneyType;
    public MatchmakingType SelectedMatchmakingType;
    // A ranked type waiting for the next connection, -1 for none.
    public int connectToSQLServer = -1;
    public int MultiWinAward;
    // Seat order of the match: PlayFab IDs ("-1" for the AI seat) and names.
    public string[] gamePlayersNetworkID = new string[Dealer.MAXPLAYERS];
    public string[] gamePlayersNames = new string[Dealer.MAXPLAYERS];

    readonly List<string> disconnectedPlayers = new List<string>();
    bool leaving;
    bool rankedMatchPurchased;
    string rejoinRoom;

    public bool IsMultiRankedMatch
    {
        get { return !PlayerProperties.SINGLE_PLAYER && SelectedMatchmakingType == MatchmakingType.MATCHTYPE_SQL; }
    }

    public bool IsFriendlyMatch
    {
        get { return !PlayerProperties.SINGLE_PLAYER && SelectedMatchmakingType == MatchmakingType.MATCHTYPE_FRIENDLY; }
    }

    void Awake()
    {
        if (PNM != null && PNM != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        PNM = this;
        PV = photonView != null ? photonView : gameObject.AddComponent<PhotonView>();
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += (scene, mode) => { if (this && LevelManager.LM.IsAtStartScreen) CheckForInterruptedMatch(); };
    }

    #region Rooms
    /// <summary>
    /// Creates an online room with the house rules of the static Dealer values as room properties;
    /// the table is loaded once the room is full.
    /// </summary>
    public void CreateRoom(string roomName, bool isPrivate, int maxPlayers, int numAI, string aiName, string loadSaveName = "")
    {
        PlayerProperties.SINGLE_PLAYER = false;
        PlayerProperties.PlayerProp.NUM_AI_PLAYERS = numAI;
        gamePlayersNetworkID = new string[Dealer.MAXPLAYERS];
        gamePlayersNames = new string[Dealer.MAXPLAYERS];
        SeatPlayer(PlayFabControls.PFC.PlayFabID, PlayerProperties.PlayerProp.myName);
        if (numAI == 1)
        {
            gamePlayersNames[2] = aiName;
            gamePlayersNetworkID[2] = "-1";
        }
        SetLocalPlayersName();

        Hashtable props = new Hashtable { { "GS", false }, { "WS", Dealer.WINNING_SCORE }, { "HP", Dealer.WINNING_HANDS }, { "DW", Dealer.DOUBLIN_WINS },
            { "JC", Dealer.CATCH_AWARD_NAME0 }, { "JD", Dealer.CATCH_AWARD_NAME1 }, { "MB", Dealer.MAX_BAGS }, { "LB", Dealer.LOSE_BAG_NAME0 },
            { "NB", Dealer.BAGS_ADD_NEGATIVE_SCORE }, { "B6", Dealer.MAX_BLIND6 }, { "SL", -1 },
            { "TT", PlayerProperties.PlayerProp.GetTableTopBasedOnCardDeck() }, { "DC", PlayerProperties.PlayerProp.DeckOfCardsID } };
        if (IsMultiRankedMatch)
        {
            props["RP"] = (int)SelectedRankedTourneyType;
            props["UT"] = true;
        }
        if (loadSaveName != string.Empty)
        {
            props["SN"] = loadSaveName;
        }
        RoomOptions options = new RoomOptions { IsVisible = !isPrivate, MaxPlayers = (byte)maxPlayers, EmptyRoomTtl = 0, PlayerTtl = 30000, CustomRoomProperties = props,
            CustomRoomPropertiesForLobby = loadSaveName != string.Empty ? new[] { "WS", "DW", "SN", "GS", "SL" } : new[] { "WS", "DW", "GS", "SL", "TT" } };
        PhotonNetwork.CreateRoom(roomName, options, TypedLobby.Default);
    }

    public void JoinRoom(string roomName)
    {
        PlayerProperties.SINGLE_PLAYER = false;
        PhotonNetwork.automaticallySyncScene = true;
        SetLocalPlayersName();
        PhotonNetwork.JoinRoom(roomName);
    }

    /// <summary>
    /// Joins the friendly room a friend made under his chat ID, connecting first when needed.
    /// </summary>
    public void JoinPrivateRoom(string ownerChatId)
    {
        SelectedMatchmakingType = MatchmakingType.MATCHTYPE_FRIENDLY;
        SelectedRankedTourneyType = RankedTourneyType.RANKEDTOURNEY_FRIENDLY;
        StartCoroutine(JoinWhenInLobby(ownerChatId));
    }

    IEnumerator JoinWhenInLobby(string roomName)
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        PhotonNetwork.offlineMode = false;
        if (!PhotonNetwork.insideLobby)
        {
            PhotonNetwork.autoJoinLobby = true;
            PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
        }
        float giveUpAt = Time.time + 30f;
        while (!PhotonNetwork.insideLobby)
        {
            if (Time.time > giveUpAt)
            {
                LobbyButtons.LB.ToggleSocialSignIn(false);
                HelpBubbles.HB.FailedToConnectToPhoton();
                yield break;
            }
            yield return null;
        }
        JoinRoom(roomName);
    }

    /// <summary>
    /// Lists the open rooms as buttons that join them. onlyIfShown skips the work while the list
    /// is hidden. Opening the list connects to the lobby, whose list update fills it again.
    /// </summary>
    public void RefreshRoomList(bool onlyIfShown)
    {
        if (onlyIfShown && !RoomListContent.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!onlyIfShown && !PhotonNetwork.connected)
        {
            PhotonNetwork.autoJoinLobby = true;
            SetLocalPlayersName();
            PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
        }
        foreach (Transform entry in RoomListContent)
        {
            Destroy(entry.gameObject);
        }
        foreach (RoomInfo info in PhotonNetwork.GetRoomList())
        {
            string roomName = info.Name;
            GameObject entry = Instantiate(RoomButton, RoomListContent);
            entry.transform.Find("Text").GetComponent<Text>().text = roomName + "  " + info.PlayerCount + "/" + info.MaxPlayers;
            entry.GetComponent<Button>().onClick.AddListener(() => JoinRoom(roomName));
        }
    }

    public void SetLocalPlayersName()
    {
        PhotonNetwork.playerName = PlayerProperties.PlayerProp.myName;
    }

    public void DisconnectFromPhoton()
    {
        leaving = PhotonNetwork.connected;
        ForgetMatch();
        PhotonNetwork.Disconnect();
    }

    // Debug: drops the connection as a network failure would, so the table tries to rejoin.
    public void DisconnectPlayer()
    {
        PhotonNetwork.Disconnect();
    }

    public void QuitToMainMenu(string msg)
    {
        DisconnectFromPhoton();
        if (LevelManager.LM.IsAtCutthroat)
        {
            ButtonManager.BM.SetUpConnectingPanel(msg, 20f, "MM");
        }
        else
        {
            HelpBubbles.HB.ShowGenericMessage(msg);
        }
    }

    /// <summary>
    /// Copies the house rules of the room into the static Dealer values, deriving the ones that
    /// follow from them as the lobby panel does.
    /// </summary>
    void ApplyRoomRules()
    {
        Hashtable rules = PhotonNetwork.room.CustomProperties;
        if (!rules.ContainsKey("WS"))
        {
            return;
        }
        Dealer.WINNING_SCORE = (int)rules["WS"];
        Dealer.DOUBLIN_WINS = (int)rules["DW"];
        if (rules.ContainsKey("HP"))
        {
            Dealer.WINNING_HANDS = (int)rules["HP"];
        }
        Dealer.CATCH_AWARD_NAME0 = (string)rules["JC"];
        Dealer.CATCH_AWARD_NAME1 = (string)rules["JD"];
        Dealer.LOSE_BAG_NAME0 = (string)rules["LB"];
        Dealer.MAX_BAGS = (int)rules["MB"];
        Dealer.BAGS_ADD_NEGATIVE_SCORE = (bool)rules["NB"];
        Dealer.MAX_BLIND6 = (int)rules["B6"];
        Dealer.BAGOUT_PENALTY = Dealer.MAX_BAGS >= 1000 ? 0 : -10 * Dealer.MAX_BAGS;
        Dealer.CATCH_AWARD_MAX = Dealer.CATCH_AWARD_NAME0 != "null" || Dealer.CATCH_AWARD_NAME1 != "null" ? 10 : 0;
        Dealer.LOSE_BAG_AWARD = Dealer.LOSE_BAG_NAME0 != "null" ? -1 : 0;
        Dealer.MAX_JACKS = new[] { Dealer.CATCH_AWARD_NAME0, Dealer.CATCH_AWARD_NAME1, Dealer.LOSE_BAG_NAME0 }.Count(jack => jack != "null");
    }

    void StartTableWhenFull()
    {
        Room room = PhotonNetwork.room;
        if (room.PlayerCount < room.MaxPlayers || Equals(room.CustomProperties["GS"], true))
        {
            return;
        }
        room.IsOpen = false;
        room.IsVisible = false;
        room.SetCustomProperties(new Hashtable { { "GS", true } });
        PhotonNetwork.LoadLevel(LevelManager.CUTTHROAT);
    }

    // Fills the first free seat of the match (or the player's own) with this ID and name.
    void SeatPlayer(string playFabID, string playerName)
    {
        int seat = Array.FindIndex(gamePlayersNetworkID, id => string.IsNullOrEmpty(id) || id == playFabID);
        if (seat >= 0)
        {
            gamePlayersNetworkID[seat] = playFabID;
            gamePlayersNames[seat] = playerName;
        }
    }
    #endregion

    #region Reconnect
    // A match in progress is written down, so a restarted app can rejoin its room.
    void RememberMatch()
    {
        using (FileStream file = File.Create(Application.persistentDataPath + NETWORK_INFO))
        {
            new BinaryFormatter().Serialize(file, new NetworkCardGameInfo { networkRoomName = PhotonNetwork.room.Name, cutthroatID = Dealer.CardDealer.DEALER_LOCALPLAYERID });
        }
    }

    void ForgetMatch()
    {
        rejoinRoom = null;
        if (File.Exists(Application.persistentDataPath + NETWORK_INFO))
        {
            File.Delete(Application.persistentDataPath + NETWORK_INFO);
        }
    }

    string RememberedRoom()
    {
        if (!File.Exists(Application.persistentDataPath + NETWORK_INFO))
        {
            return null;
        }
        using (FileStream file = File.OpenRead(Application.persistentDataPath + NETWORK_INFO))
        {
            return ((NetworkCardGameInfo)new BinaryFormatter().Deserialize(file)).networkRoomName;
        }
    }

    // At the start screen: a match that was cut off by closing the app is rejoined.
    void CheckForInterruptedMatch()
    {
        string roomName = RememberedRoom();
        if (roomName != null && !PhotonNetwork.connected)
        {
            HelpBubbles.HB.CheckingPreviousSaveMultiGame();
            Rejoin(roomName);
        }
    }

    // Connects straight to the master server and joins the room of the interrupted match.
    void Rejoin(string roomName)
    {
        rejoinRoom = roomName;
        PlayerProperties.PlayerProp.RECONNECTING = true;
        PhotonNetwork.autoJoinLobby = false;
        SetLocalPlayersName();
        PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
    }

    public void CancelHardReconnect()
    {
        PlayerProperties.PlayerProp.RECONNECTING = false;
        DisconnectFromPhoton();
    }

    /// <summary>
    /// A client that (re)joins a running table asks the master for the whole game.
    /// </summary>
    public void LoadOnGameInitilaized()
    {
        NeedResync = true;
        ButtonManager.BM.SetUpConnectingPanel("Loading the game from the table...", 20f, string.Empty);
        PV.RPC("CmdSendSavedGameInfo", PhotonTargets.MasterClient, PlayFabControls.PFC.PlayFabID);
    }

    // The master goes on once a player is back; a friendly match waits for his CmdToServerIReconnected.
    void ResumeAfterReconnect(string playFabID)
    {
        disconnectedPlayers.Remove(playFabID);
        Game.CardGame.M_AllPlayersConnected = true;
        ButtonManager.BM.CloseConnectingPanel();
        if (Game.CardGame.pausedToConnectPlayers)
        {
            Game.CardGame.JumpStartFromMasterSwitch();
        }
        else
        {
            Game.CardGame.playerReconnecting = false;
        }
    }

    public void AddDisconnectedPlayer(string playFabID)
    {
        if (!disconnectedPlayers.Contains(playFabID))
        {
            disconnectedPlayers.Add(playFabID);
        }
    }

    public bool CheckPlayerTimeOut(string playFabID)
    {
        return disconnectedPlayers.Contains(playFabID);
    }
    #endregion

    #region Player properties
    /// <summary>
    /// Sets a property of the local player; freshSeat (a new match) also starts the turn timer code
    /// and the spectator flag over.
    /// </summary>
    public void SetPhotonPlayerCustomProperties(string key, string value, bool freshSeat = false)
    {
        Hashtable props = new Hashtable { { key, value } };
        if (freshSeat)
        {
            props[PlayerTaunts.TIMER] = "0";
            props["Spec"] = false;
        }
        PhotonNetwork.player.SetCustomProperties(props);
    }

    public void SetPhotonPlayerCustomProperties(int seat, string key, bool value)
    {
        PhotonPlayer seated = GetPhotonPlayerByOrderID(seat);
        if (seated != null)
        {
            seated.SetCustomProperties(new Hashtable { { key, value } });
        }
    }

    // The player at this seat let his timer run out: his timer code moves on.
    public void SetPhotonPlayerCustomTimerProp(int seat, string key)
    {
        PhotonPlayer seated = GetPhotonPlayerByOrderID(seat);
        if (seated != null)
        {
            seated.SetCustomProperties(new Hashtable { { key, GetNextMultiBombTimerCode((string)seated.CustomProperties[key]) } });
        }
    }

    // The local player acted in time: his timer code starts over.
    public void CheckResetPlayerTimerProperty()
    {
        if (!"0".Equals(PhotonNetwork.player.CustomProperties[PlayerTaunts.TIMER]))
        {
            SetPhotonPlayerCustomProperties(PlayerTaunts.TIMER, "0");
        }
    }

    /// <summary>
    /// Timer codes run "0" to "6" (PlayerTaunts.GetMultiBombTimer); each timeout moves one on.
    /// </summary>
    public string GetNextMultiBombTimerCode(string code)
    {
        int step;
        return int.TryParse(code, out step) ? Math.Min(step + 1, 6).ToString() : "1";
    }

    public PhotonPlayer GetPhotonPlayerByOrderID(int seat)
    {
        return PhotonNetwork.playerList.FirstOrDefault(p => seat.ToString().Equals(p.CustomProperties["OI"]));
    }

    public void SetupLoadGamePlayerCustomProp()
    {
        SetPhotonPlayerCustomProperties("OI", Dealer.CardDealer.DEALER_LOCALPLAYERID.ToString());
        if (PhotonNetwork.player.CustomProperties[PlayerTaunts.TIMER] == null)
        {
            SetPhotonPlayerCustomProperties(PlayerTaunts.TIMER, "0");
        }
    }

    public void CheckAndSetIfSpectator()
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (Equals(p.CustomProperties["Spec"], true) && p.CustomProperties["OI"] is string seat)
            {
                MakeSpectator(int.Parse(seat));
            }
        }
    }

    void MakeSpectator(int seat)
    {
        Dealer.CardDealer.gamePlayers[seat].IsSpectator = true;
        PlayerTaunts.PlayerVoices.SetSpectator(Dealer.CardDealer.gamePlayers[seat].GuiPos, "AI");
    }
    #endregion

    #region Match
    public bool IsLoseByMinimumScore()
    {
        return IsMultiRankedMatch;
    }

    // The store stays closed while an online match runs.
    public bool CanUseDiamonds()
    {
        return PlayerProperties.SINGLE_PLAYER || !PhotonNetwork.inRoom;
    }

    // A ranked or friendly match is paid once, at its first hand.
    public void PurchaseRankedMatch()
    {
        if (rankedMatchPurchased || !(IsMultiRankedMatch || IsFriendlyMatch))
        {
            return;
        }
        rankedMatchPurchased = true;
        PlayFabControls.PFC.PurchaseMultiplayerMatch(SelectedRankedTourneyType);
    }

    public void TellOthersIStrike()
    {
        int me = Dealer.CardDealer.DEALER_LOCALPLAYERID;
        MakeSpectator(me);
        SetPhotonPlayerCustomProperties(me, "Spec", true);
        PV.RPC("RpcPlayerStrikes", PhotonTargets.Others, me);
    }

    public void ManualSaveGame()
    {
        PV.RPC("RpcManualSaveGame", PhotonTargets.All, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    public void HumanPlaysCard(int deckID, int ownerID, int gameTurn, PhotonTargets target)
    {
        PV.RPC("RpcHuman_PlayCard", target, deckID, ownerID, gameTurn);
    }

    public void CmdStartMultiPlayer(int numAI)
    {
        PV.RPC("RpcStartMultiPlayer", PhotonTargets.AllViaServer, numAI, gamePlayersNetworkID, gamePlayersNames);
    }

    /// <summary>
    /// The master starts a hand on every table. Unless the clients have just sorted this deal, the
    /// master's deal goes to them first.
    /// </summary>
    public void MasterStartNextHand(bool newGame)
    {
        if (InitialManager.AllCardsSorted < InitialManager.MAX_HUMAN_PLAYERS)
        {
            PV.RPC("RpcNextHandNetworkShuffle", PhotonTargets.Others, Game.CardGame.SerializeSaveGameData());
        }
        PV.RPC("RpcFromMasterStartNextHand", PhotonTargets.AllViaServer, newGame);
    }

    // Records the RPC and tells whether it belongs to the hand being played.
    bool Heard(string rpc, int hands)
    {
        lastRPCRecieved = rpc;
        return hands == Game.CardGame.HandsPlayed;
    }
    #endregion

    #region PUN callbacks
    void OnConnectedToMaster()
    {
        if (PhotonNetwork.offlineMode)
        {
            return;
        }
        if (rejoinRoom != null)
        {
            PhotonNetwork.JoinRoom(rejoinRoom);
        }
        else if (SelectedMatchmakingType == MatchmakingType.MATCHTYPE_SQL)
        {
            PhotonNetwork.JoinRandomRoom(new Hashtable { { "RP", (int)SelectedRankedTourneyType } }, (byte)Dealer.MAXPLAYERS);
        }
    }

    // No ranked table has a free seat: open one with the chosen match's rules (the quick match's,
    // to the match's score) and wait for the opponents.
    void OnPhotonRandomJoinFailed()
    {
        CTRoomManager.RM.SetQuickMatchRules();
        Dealer.WINNING_SCORE = SelectedRankedTourneyType == RankedTourneyType.RANKEDTOURNEY_FREE ? FREE_MATCH_SCORE
            : PlayFabControls.multiplayerMatches[SelectedRankedTourneyType == RankedTourneyType.RANKEDTOURNEY_LONG ? "LongGame" : "ShortGame"].matchScore;
        CreateRoom(null, false, Dealer.MAXPLAYERS, 0, string.Empty);
    }

    void OnReceivedRoomListUpdate()
    {
        RefreshRoomList(true);
    }

    void OnJoinedRoom()
    {
        if (PhotonNetwork.offlineMode)
        {
            return;
        }
        PlayerProperties.SINGLE_PLAYER = false;
        ApplyRoomRules();
        if (rejoinRoom != null)
        {
            rejoinRoom = null;
            PhotonNetwork.LoadLevel(LevelManager.CUTTHROAT);
            return;
        }
        if (!LevelManager.LM.IsAtCutthroat)
        {
            // A joiner of a saved table finds his seat in his own copy of the save (every table
            // saved it under the same name); the master sends him the game once the table loads.
            if (!PhotonNetwork.isMasterClient && PhotonNetwork.room.CustomProperties["SN"] is string saveName)
            {
                if (!MultiLobbyButtons.MLB.CheckForMatchingSavedGame(saveName))
                {
                    MultiLobbyButtons.MLB.CancelRoom();
                    HelpBubbles.HB.RoomErrorNoMatch();
                    return;
                }
                MultiLobbyButtons.MULTI_SAVE_FILE_NAME = saveName;
                MultiLobbyButtons.MLB.JoinNamedMultiPlayer();
            }
            MultiLobbyButtons.MLB.ShowWaitingPanel();
        }
        if (PhotonNetwork.isMasterClient)
        {
            if (IsFriendlyMatch)
            {
                CT_Chat.ChatInstance.SendRoomConverseMessage("Join", "GI");
            }
            StartTableWhenFull();
        }
    }

    void OnPhotonCreateRoomFailed()
    {
        HelpBubbles.HB.RoomErrorNameAlreadyExists();
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        bool rejoining = rejoinRoom != null;
        if (rejoining)
        {
            PlayerProperties.PlayerProp.RECONNECTING = false;
            ForgetMatch();
        }
        if (LevelManager.LM.IsAtCutthroat)
        {
            QuitToMainMenu("Failed to rejoin the match.\nThe match may have ended.");
            return;
        }
        LobbyButtons.LB.ToggleSocialSignIn(false);
        if (rejoining)
        {
            HelpBubbles.HB.RoomErrorRejoinFailed();
        }
        else if ((short)codeAndMsg[0] == 32765)
        {
            HelpBubbles.HB.RoomErrorRoomFull();
        }
        else
        {
            HelpBubbles.HB.RoomErrorNoName();
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        if (LevelManager.LM.IsAtCutthroat)
        {
            Game.CardGame.playerReconnecting = true;
        }
        else
        {
            StartTableWhenFull();
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        if (!LevelManager.LM.IsAtCutthroat || Game.CardGame.GameFinished)
        {
            return;
        }
        Game.CardGame.M_AllPlayersConnected = false;
        if (other.CustomProperties["OI"] is string seat)
        {
            AddDisconnectedPlayer(Dealer.CardDealer.gamePlayers[int.Parse(seat)].PlayFabID);
        }
        // A ranked table plays on by its turn timers.
        if (!IsMultiRankedMatch)
        {
            ButtonManager.BM.SetUpConnectingPanel(DISCONNECTED_TEXT, 30f, "FailedJoinPlayer");
        }
    }

    void OnMasterClientSwitched(PhotonPlayer newMaster)
    {
        if (LevelManager.LM.IsAtCutthroat && PhotonNetwork.isMasterClient)
        {
            Game.CardGame.CheckForReSyncGame();
        }
    }

    void OnDisconnectedFromPhoton()
    {
        if (connectToSQLServer > 0 && !PhotonNetwork.connected)
        {
            SelectedRankedTourneyType = (RankedTourneyType)connectToSQLServer;
            SelectedMatchmakingType = MatchmakingType.MATCHTYPE_SQL;
            connectToSQLServer = -1;
            PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
        }
        else if (!leaving && LevelManager.LM.IsAtCutthroat && !PlayerProperties.SINGLE_PLAYER && !Game.CardGame.GameFinished && RememberedRoom() is string roomName)
        {
            // The connection dropped during a match: rejoin it, or the panel quits after its wait.
            ButtonManager.BM.SetUpConnectingPanel(DISCONNECTED_TEXT, 20f, "ITimeOut");
            Rejoin(roomName);
        }
        leaving = false;
    }
    #endregion

    #region RPCs
    [PunRPC]
    void RpcStartMultiPlayer(int numAI, string[] playerNetworkIDs, string[] playersNames)
    {
        gamePlayersNetworkID = playerNetworkIDs;
        gamePlayersNames = playersNames;
        MultiWinAward = 0;
        rankedMatchPurchased = false;
        disconnectedPlayers.Clear();
        ApplyRoomRules();
        Game.CardGame.pausedToConnectPlayers = false;
        InitialManager.IM.RpcStartMultiPlayer(numAI, playerNetworkIDs, playersNames);
        RememberMatch();
        if (PhotonNetwork.isMasterClient)
        {
            // The master dealt: the others take its deal, and it sorts its own hands.
            PV.RPC("RpcNextHandNetworkShuffle", PhotonTargets.Others, Game.CardGame.SerializeSaveGameData());
            foreach (Player p in Dealer.CardDealer.GetSortedPlayers(true))
            {
                p.setupOpponents();
                p.GameStartSortCards();
            }
            PV.RPC("CmdCardsSorted", PhotonTargets.MasterClient);
        }
    }

    [PunRPC]
    void RpcNextHandNetworkShuffle(byte[] gameState)
    {
        lastRPCRecieved = "RpcNextHandNetworkShuffle";
        Game.CardGame.DerializeSaveGameData(gameState);
        PV.RPC("CmdCardsSorted", PhotonTargets.MasterClient);
    }

    [PunRPC]
    void CmdCardsSorted()
    {
        InitialManager.AllCardsSorted++;
    }

    [PunRPC]
    void RpcFromMasterStartNextHand(bool newGame)
    {
        lastRPCRecieved = "RpcFromMasterStartNextHand";
        Game.CardGame.pausedToConnectPlayers = false;
        Game.CardGame.startPlay(false, newGame);
    }

    [PunRPC]
    void CmdToServerIConnected(string playFabID, string playerName)
    {
        SeatPlayer(playFabID, playerName);
        InitialManager.AllPlayersConnected++;
        if (InitialManager.AllPlayersConnected >= InitialManager.MAX_HUMAN_PLAYERS)
        {
            Game.CardGame.pausedToConnectPlayers = false;
        }
    }

    [PunRPC]
    void CmdToServerIReconnected(string playFabID)
    {
        ResumeAfterReconnect(playFabID);
    }

    [PunRPC]
    void CmdSendSavedGameInfo(string playFabID, PhotonMessageInfo info)
    {
        PV.RPC("RpcSendSavedGameInfo", info.sender, Game.CardGame.SerializeSaveGameData());
        if (!IsFriendlyMatch)
        {
            ResumeAfterReconnect(playFabID);
        }
    }

    [PunRPC]
    void RpcSendSavedGameInfo(byte[] gameState)
    {
        lastRPCRecieved = "RpcSendSavedGameInfo";
        Game.CardGame.DerializeSaveGameData(gameState);
    }

    [PunRPC]
    void CmdSetNextBidPlayerReady(int bid, int seat, int hands, PhotonMessageInfo info)
    {
        if (seat == Dealer.CardDealer.DEALER_LOCALPLAYERID)
        {
            waitForServer = false;
        }
        if (Heard("CmdSetNextBidPlayerReady", hands))
        {
            // A bid sent by someone else than the bidder is a timed-out bid.
            Game.CardGame.RpcSetNextBidPlayerReady(bid, seat, info.sender != GetPhotonPlayerByOrderID(seat));
        }
    }

    [PunRPC]
    void RpcSetAIPlayersBid(int seat, int hands)
    {
        if (Heard("RpcSetAIPlayersBid", hands))
        {
            Game.CardGame.RpcSetAIPlayersBid(seat);
        }
    }

    [PunRPC]
    void RpcSetNextHumanPlayerReady(int seat, int gameTurn, int hands)
    {
        if (Heard("RpcSetNextHumanPlayerReady", hands))
        {
            Game.CardGame.RpcSetNextHumanPlayerReady(seat);
        }
    }

    [PunRPC]
    void RpcAI_PlaysCard(int deckID, int seat, int gameTurn, int hands)
    {
        if (Heard("RpcAI_PlaysCard", hands))
        {
            Game.CardGame.RpcAI_PlaysCard(deckID);
        }
    }

    [PunRPC]
    void RpcHuman_PlayCard(int deckID, int seat, int gameTurn, PhotonMessageInfo info)
    {
        lastRPCRecieved = "RpcHuman_PlayCard";
        waitForServer = false;
        // A card sent by someone else than its owner is a timed-out play.
        Game.CardGame.RpcHuman_PlayCard(deckID, seat, info.sender != GetPhotonPlayerByOrderID(seat));
    }

    [PunRPC]
    void CmdIncreasePlayersReadyForReset()
    {
        Game.CardGame.M_ReadyForReset++;
    }

    [PunRPC]
    void RcpGetNextHandStarted()
    {
        lastRPCRecieved = "RcpGetNextHandStarted";
        Game.CardGame.CloseSummaryPanel();
    }

    [PunRPC]
    void RpcLoseByForfiet()
    {
        Game.CardGame.gamePausedAutoWin = true;
        QuitToMainMenu("The match is over: you lose by forfeit.");
    }

    [PunRPC]
    void RpcPlayerStrikes(int seat, PhotonMessageInfo info)
    {
        MakeSpectator(seat);
        if (IsMultiRankedMatch)
        {
            MultiWinAward += KNOCKOUT_AWARD;
        }
        Game.CardGame.MultiPlayerStrikeColors(info.sender, seat);
    }

    [PunRPC]
    void RpcSendPlayerComment(int seat, int taunt)
    {
        int pos = Dealer.CardDealer.gamePlayers[seat].GuiPos;
        Tutorial.tutorialPanel.PlayerChats(PlayerTaunts.PlayerVoices.GetAvatarCommentAt((PlayerTaunts.TauntType)taunt, pos), string.Empty, pos);
    }

    // Every table saves the match under the same time stamp (seconds since 1970).
    [PunRPC]
    void RpcManualSaveGame(string timeStamp)
    {
        Game.CardGame.SaveGame(false, true, timeStamp, false, SaveGameType.SAVEGAME);
    }
    #endregion
}
