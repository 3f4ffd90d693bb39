using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The multiplayer lobby on the game-server stand-in, where no second client joins: a table made
// for more humans waits for them.
[Collection("engine")]
public class MultiplayerTests
{
    static string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Host.Run(line);
        return output;
    }

    static object Prop(string key) => PhotonNetwork.room.CustomProperties[key];

    [Fact]
    public void ACreatedTableCarriesTheLobbysRulesInItsRoomPropertiesAndWaits()
    {
        LobbyTests.StartAsGuest();
        Run("call MultiLobbyButtons.ToggleLobbyManager", "set MultiLobbyButtons/UserNameField Bobby", "call MultiLobbyButtons.ToggleCreateTablePanel",
            "set MultiLobbyButtons/IF_NameTheRoom Table1");
        // A new player has no favourite table name: the Create button is enabled by the name typed.
        Assert.True(GameObject.Find("MultiLobbyButtons/CreateTableButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Run("set MultiLobbyButtons/T_SetPrivate true", "set MultiLobbyButtons/WinningScoreSlider 5",
            "set MultiLobbyButtons/TourneyBagsSlider 1", "set MultiLobbyButtons/JackClubs true", "set MultiLobbyButtons/Blind6Slider 2",
            "call MultiLobbyButtons.setOpponent2", "call MultiLobbyButtons.setOpponents 3", "call MultiLobbyButtons.CreateRoom", "wait 2");

        Assert.Equal("Bobby", PhotonNetwork.playerName);
        Assert.Equal("Table1", PhotonNetwork.room.Name);
        Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.Equal(new object[] { 500, 3, 5, "Jack_Clubs", "null", "null", false, 2 },
            new[] { Prop("WS"), Prop("DW"), Prop("MB"), Prop("JC"), Prop("JD"), Prop("LB"), Prop("NB"), Prop("B6") });
        Assert.Equal(new[] { "Bobby", null, "Ragnus" }, PhotonNetworkManager.PNM.gamePlayersNames);
        Assert.Contains("Waiting on Players to Join", Run("texts"));
        Assert.Equal("ForwardStart", SceneManager.GetActiveScene().name);

        Run("call MultiLobbyButtons.CancelRoom", "wait 1");
        Assert.False(PhotonNetwork.connected);
        Assert.False(MultiLobbyButtons.MLB.IsWaitingPanelActive());

        // A table cancelled while the lobby is still being reached is not made.
        Run("set MultiLobbyButtons/IF_NameTheRoom Table2", "call MultiLobbyButtons.CreateRoom", "call MultiLobbyButtons.CancelRoom", "wait 2");
        Assert.False(PhotonNetwork.inRoom);
    }

    // A manual save of a table for two humans, as RpcManualSaveGame names it (seconds since 1970).
    static string WriteSave()
    {
        saveGameData data = new saveGameData { saveGameType = (int)SaveGameType.SAVEGAME, MAX_HUMAN_PLAYERS = 2, multiTimeStamp = 1700000000 };
        string[] names = { "Ann", "Bob", "Mico" };
        for (int i = 0; i < names.Length; i++) data.playerData[i] = new savePlayerData { myName = names[i], ID = i, GuiPos = i + 1 };
        data.customSavedInfo = new CustomGameSave { WINNING_SCORE = 400, DOUBLIN_WINS = 2, MAX_BAGS = 10, BAGOUT_PENALTY = -100, CATCH_AWARD_NAME0 = "null",
            CATCH_AWARD_NAME1 = "Jack_Diamonds", LOSE_BAG_NAME0 = "Jack_Hearts", MAX_BLIND6 = 0 };
        Directory.CreateDirectory(Application.persistentDataPath + "/Multiplayer");
        string path = Application.persistentDataPath + "/Multiplayer/1700000000";
        using (FileStream file = File.Create(path)) new BinaryFormatter().Serialize(file, data);
        return path;
    }

    // A save picked, taken back and picked again loads into a room.
    [Fact]
    public void ASavedMultiplayerGameIsListedItsRulesLoadIntoARoomAndItCanBeDeleted()
    {
        LobbyTests.StartAsGuest();
        string path = WriteSave();
        Run("call MultiLobbyButtons.ToggleLobbyManager", "call MultiLobbyButtons.OpenLoadGamePanel");
        Assert.Contains("Ann VS Bob VS Mico", Run("texts"));

        Run("call MultiGameButton.SetSaveToLoad", "call MultiGameButton.SetSaveToLoad", "call MultiGameButton.SetSaveToLoad",
            "set MultiLobbyButtons/IF_MultiSaveRoomName Saved1", "call MultiLobbyButtons.CreateSaveRoom", "wait 2");
        Assert.Equal("Saved1", PhotonNetwork.room.Name);
        Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
        Assert.Equal(new object[] { 400, 2, 10, "null", "Jack_Diamonds", "Jack_Hearts", 0, "1700000000" },
            new[] { Prop("WS"), Prop("DW"), Prop("MB"), Prop("JC"), Prop("JD"), Prop("LB"), Prop("B6"), Prop("SN") });
        Assert.Equal(-100, Dealer.BAGOUT_PENALTY);
        Assert.True(PlayerProperties.PlayerProp.LOAD_MULTI_SAVED);
        Assert.Equal(1, PlayerProperties.PlayerProp.NUM_AI_PLAYERS);

        Run("call MultiLobbyButtons.CancelRoom", "wait 1", "call MultiLobbyButtons.OpenLoadGamePanel", "call MultiGameButton.SetSaveToLoad",
            "call MultiLobbyButtons.DeleteSave", "wait 1");
        Assert.False(File.Exists(path));
        Assert.DoesNotContain("Ann VS Bob", Run("texts"));
    }

    // Loads the only multiplayer save into a room for its humans, from the start screen's lobby.
    static void LoadTheSave() => Run("call MultiLobbyButtons.ToggleLobbyManager", "call MultiLobbyButtons.OpenLoadGamePanel", "call MultiGameButton.SetSaveToLoad",
        "set MultiLobbyButtons/IF_MultiSaveRoomName Resume1", "call MultiLobbyButtons.CreateSaveRoom", "wait 5");

    // A multiplayer save holds the game and loads back, and so does one made at the loaded
    // multiplayer table.
    [Fact]
    public void AMultiplayerSaveLoadsWithTheSameHandsAndScores()
    {
        Play.ToTheStoryTable(chapterDone: true);
        Assert.True(Play.Until(() => Game.CardGame.HandsPlayed == 1 && Dealer.CardDealer.gamePlayers.Sum(p => p.getTricks()) == 2 && Play.MyPlayableCard() != null));
        string[] seats = ModesTests.Seats();
        Run("call ButtonManager.ManualSaveGame", "wait 1", "call ButtonManager.quiteToMainMenuNoSave", "wait 5");
        LoadTheSave();
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
        Assert.False(PlayerProperties.SINGLE_PLAYER);
        Assert.Equal(seats, ModesTests.Seats());

        // Saved again at this multiplayer table, in place of the first save.
        string folder = Application.persistentDataPath + "/Multiplayer";
        foreach (string file in Directory.GetFiles(folder)) File.Delete(file);
        Run("call ButtonManager.ManualSaveGame", "wait 1", "call ButtonManager.quiteToMainMenuNoSave", "wait 5");
        Assert.Single(Directory.GetFiles(folder));
        LoadTheSave();
        Assert.Equal(seats, ModesTests.Seats());
    }

    // The long ranked match is refused below its own fee; the short one opens a room of its type.
    [Fact]
    public void RankedMatchmakingOpensARoomOfItsTypeUnlessTheBalanceIsBelowThatTypesFee()
    {
        LobbyTests.StartAsGuest();
        PlayerProperties.PlayerProp.myStats.playCurrency = 7;
        Run("call MultiLobbyButtons.ToggleLobbyManager", "call MultiLobbyButtons.SetRankedPlayText rank500", "call MultiLobbyButtons.StartRankedMatch", "wait 2");
        Assert.False(PhotonNetwork.connected);
        Assert.Contains("You need more Diamonds", Run("texts"));

        Run("call MultiLobbyButtons.ToggleLobbyManager", "call MultiLobbyButtons.SetRankedPlayText rank200", "call MultiLobbyButtons.StartRankedMatch", "wait 2");
        Assert.Equal(new object[] { (int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT, 200 }, new[] { Prop("RP"), Prop("WS") });
        Assert.Equal(3, PhotonNetwork.room.MaxPlayers);
        Assert.True(PhotonNetwork.room.IsVisible);
        Assert.Contains("Finding opponent", Run("texts"));
    }

    // The friends' quick match opens a private room for two with the quick match's rules and seats its creator.
    [Fact]
    public void AFriendsQuickMatchOpensAPrivateTableForTwoWithItsCreatorSeated()
    {
        LobbyTests.StartAsGuest();
        Run("call CTRoomManager.QuickMatchWithFriends", "wait 2");
        Assert.Equal(CT_Chat.ChatInstance.playerChatID, PhotonNetwork.room.Name);
        Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.Equal(new object[] { 300, "Jack_Clubs" }, new[] { Prop("WS"), Prop("JC") });
        Assert.Equal(new[] { PlayFabControls.PFC.PlayFabID, null, "-1" }, PhotonNetworkManager.PNM.gamePlayersNetworkID);
    }

    // A match cut off by closing the app is looked for on the start screen that the app opens.
    [Fact]
    public void AColdStartTriesToRejoinACutOffMatchAndForgetsItWhenItsRoomIsGone()
    {
        LobbyTests.StartAsGuest();
        Run("quit");
        string info = Application.persistentDataPath + "/networkinfo.dat";
        using (FileStream file = File.Create(info)) new BinaryFormatter().Serialize(file, new NetworkCardGameInfo { networkRoomName = "Table1", cutthroatID = 1 });
        Host.Start();
        Run("wait 2");
        Assert.Contains("Failed to rejoin previous mutiplayer match", Run("texts"));
        Assert.False(File.Exists(info));
    }

    // From the first start screen, the room list connects to the lobby and a join by a name that no
    // table has is answered at once as a missing table, not as a failed rejoin of a match.
    [Fact]
    public void JoiningATableByAMissingNameSaysThatItDoesNotExist()
    {
        LobbyTests.StartAsGuest();
        // The list's rows are made in the list, which is shut until opened.
        Run("call MultiLobbyButtons.ToggleLobbyManager");
        Assert.False(PhotonNetworkManager.PNM.RoomListContent.gameObject.activeInHierarchy);
        Run("call MultiLobbyButtons.ToggleRoomList", "wait 1",
            "set MultiLobbyButtons/PrivateRoomName NoSuchTable", "call MultiLobbyButtons.JoinPrivateRoom", "wait 1");
        Assert.Contains("That table name does not exist", Run("texts"));
        Assert.False(PhotonNetwork.inRoom);
        // A joiner follows the master's scene loads, as a creator does.
        Assert.True(PhotonNetwork.automaticallySyncScene);
    }
}
