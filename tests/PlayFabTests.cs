using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// The PlayFab jobs from the start screen, on the stand-in title.
[Collection("engine")]
public class PlayFabTests
{
    const string Form = "set Canvas/HelpBubbles/HelpBubblePanel/CreateAccountPanel/";

    // Fills the account panel's fields ("Field value") and sends it.
    static void SendForm(params string[] fields)
    {
        foreach (string field in fields)
            Host.Run(Form + field);
        Host.Run("call HelpBubbles.SendCreateUserAccount");
        Host.Run("wait 3");
    }

    static void RegisterRover()
    {
        Host.Run("call HelpBubbles.ToggleCreateNewAccount");
        SendForm("UserName Rover", "UserPassword secret99", "UserEmail rover@example.com");
    }

    [Fact]
    public void AGuestLoginCreatesTheAccountAndTheNextLoginFindsIt()
    {
        LobbyTests.StartAsGuest();
        string id = PlayFabControls.PFC.PlayFabID, name = PlayerProperties.PlayerProp.myName;
        Assert.Equal(16, id.Length);
        Assert.Equal(name, CT_Chat.ChatInstance.playerChatID);

        Host.Run("call PlayFabControls.DefaultPlayFabLogIn");
        Host.Run("wait 2");
        Assert.Equal(id, PlayFabControls.PFC.PlayFabID);
        Assert.Equal(name, PlayerProperties.PlayerProp.myName);
    }

    [Fact]
    public void BuyingAnAvatarWithSpadesMovesTheBalanceAndTheInventoryUnlessItIsShort()
    {
        LobbyTests.StartAsGuest();
        Assert.Equal(250, PlayerProperties.PlayerProp.myStats.vanityCurrency);
        Host.Run("call Purchaser.BuyVanityInventoryItem Grandfather - Grandfather 100 true");
        Host.Run("wait 2");
        Assert.Equal(150, PlayerProperties.PlayerProp.myStats.vanityCurrency);
        Assert.True(PlayerProperties.PlayerProp.HasItemInInventory("Grandfather"));
        Assert.Contains("Purchase Success!", Host.Run("texts"));
        Assert.Contains("MultiLobbyButtons/PlayerInfoPanel/SpadesCount/Text: 150", Host.Run("texts"));
        Host.Run("call HelpBubbles.StartHelpCallback");

        Host.Run("call Purchaser.BuyVanityInventoryItem Mortimer - Mortimer 500 true");
        Host.Run("wait 2");
        Assert.Equal(150, PlayerProperties.PlayerProp.myStats.vanityCurrency);
        Assert.False(PlayerProperties.PlayerProp.HasItemInInventory("Mortimer"));
        Assert.Contains("not enough Spades", Host.Run("texts"));
    }

    // On the first start screen ("ForwardStart"): the welcome, then the invalid-password message.
    [Fact]
    public void AWrongPasswordShowsTheInvalidPasswordMessage()
    {
        LobbyTests.StartAsGuest();
        RegisterRover();
        Assert.Contains("Welcome Rover!", Host.Run("texts"));

        Host.Run("call HelpBubbles.StartHelpCallback");
        Host.Run("call HelpBubbles.TogglePreviousUserAccount true");
        SendForm("UserName Rover", "UserPassword wrong99");
        Assert.Contains("Invalid user name or password.", Host.Run("texts"));
    }

    // A registered account logs in on a second device that a guest holds: Link Device moves the
    // device to the logged-in account.
    [Fact]
    public void LinkDeviceOnTheAlreadyLinkedPromptMovesTheDeviceToTheLoggedInAccount()
    {
        LobbyTests.StartAsGuest();
        RegisterRover();
        string title = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playfab_title_state.json"));
        Host.Run("quit");

        File.WriteAllText(Path.Combine(TestData.NewFolder(), "playfab_title_state.json"), title);
        Host.Start();
        foreach (string line in new[] { "call HelpBubbles.AgreeTermsOfUse ok", "call HelpBubbles.UserGuest", "wait 3", "call HelpBubbles.CloseHelpBubble", "call HelpBubbles.TogglePreviousUserAccount true" })
            Host.Run(line);
        SendForm("UserName Rover", "UserPassword secret99");
        Assert.Contains("Link Device", Host.Run("texts"));
        Host.Run("call HelpBubbles.UnLinkAccountCreateNew");
        Host.Run("wait 4");
        Assert.DoesNotContain("not currently linked", Host.Run("texts"));

        Host.Start();
        Host.Run("wait 3");
        Assert.Equal("Rover", PlayerProperties.PlayerProp.myName);
    }

    // The 500-point ranked match is charged its own price, not the 200-point one.
    [Fact]
    public void TheLongRankedMatchIsChargedItsOwnFee()
    {
        LobbyTests.StartAsGuest();
        Host.Run("call PlayFabControls.PurchaseMultiplayerMatch RANKEDTOURNEY_LONG");
        Host.Run("wait 2");
        Assert.Equal(100 - PlayFabControls.multiplayerMatches["LongGame"].matchPrice, PlayerProperties.PlayerProp.myStats.playCurrency);
    }

    // A paid ranked search begins the daily challenge; one found done at login pays its reward into
    // the lobby's Diamonds.
    [Fact]
    public void APaidRankedSearchBeginsTheDailyChallengeAndOneFoundDoneAtLoginPaysIntoTheLobby()
    {
        LobbyTests.StartAsGuest();
        foreach (string line in new[] { "call MultiLobbyButtons.ToggleLobbyManager", "wait 1", "call MultiLobbyButtons.SetRankedPlayText rank200", "call MultiLobbyButtons.StartRankedMatch", "wait 2" })
            Host.Run(line);
        Assert.True(PlayerProperties.PlayerProp.paidDailyStarted);

        // The challenge's wins as the server holds them once it is done; then a new start of the
        // program (its own folder, the stand-in's session and the price list not yet there).
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "DPC", "3" } } }, r => { }, e => { });
        Host.Run("wait 1");
        Host.Run("quit");
        string before = UnityEngine.Application.persistentDataPath, after = TestData.NewFolder();
        foreach (string file in Directory.GetFiles(before)) File.Copy(file, Path.Combine(after, Path.GetFileName(file)));
        CurrencySystem.PCPriceList = null;
        Host.Start();
        foreach (string line in new[] { "wait 3", "call HelpBubbles.CloseHelpBubble", "call MultiLobbyButtons.ToggleLobbyManager", "wait 1" })
            Host.Run(line);
        Assert.Contains("DiamondsCount/Text: 150", Host.Run("texts"));
    }

    // A second account befriends the first; the friends list is read again (the removal is in ChatTests).
    [Fact]
    public void FriendsAreAddedAndListedBetweenTwoAccounts()
    {
        LobbyTests.StartAsGuest();
        string first = PlayerProperties.PlayerProp.myName, firstId = PlayFabControls.PFC.PlayFabID;
        Host.Run("call HelpBubbles.UnLinkAccountCreateNew");
        Host.Run("wait 4");
        Assert.NotEqual(firstId, PlayFabControls.PFC.PlayFabID);

        Host.Run("call PlayFabControls.AddFriendByDisplayName " + first);
        Host.Run("wait 2");
        Host.Run("call CT_Chat.SetUpFriends true");
        Host.Run("wait 2");
        Assert.Equal(firstId, Assert.Single(CT_Chat.ChatInstance.statusOfFriends).PlayFabID);
    }
}
