using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using Xunit;

// Chat and friends from the program's start on the loopback chat server. The friend is a second
// chat client in this process; it answers as another copy of the game would.
[Collection("engine")]
public class ChatTests
{
    class Friend : IChatClientListener
    {
        public readonly ChatClient Client;
        public readonly List<CTPrivateMessage> Received = new List<CTPrivateMessage>();
        public readonly Dictionary<string, int> Status = new Dictionary<string, int>();
        public Friend(string id) { Client = new ChatClient(this); Client.Connect("app", "F6", new AuthenticationValues(id)); Client.Service(); }
        public void Send(string to, string message, string type) => Client.SendPrivateMessage(to, JsonUtility.ToJson(new CTPrivateMessage(Client.UserId, message, true, type)));
        public CTPrivateMessage Got(string type, string message) { Client.Service(); return Received.Find(m => m.messageType == type && m.message == message && m.senderName != Client.UserId); }
        public void OnPrivateMessage(string sender, object message, string channelName) => Received.Add(JsonUtility.FromJson<CTPrivateMessage>(message.ToString()));
        public void OnStatusUpdate(string user, int status, bool gotMessage, object message) => Status[user] = status;
        public void DebugReturn(DebugLevel level, string message) { }
        public void OnDisconnected() { }
        public void OnConnected() { }
        public void OnChatStateChange(ChatState state) { }
        public void OnGetMessages(string channelName, string[] senders, object[] messages) { }
        public void OnSubscribed(string[] channels, bool[] results) { }
        public void OnUnsubscribed(string[] channels) { }
    }

    static string Me => CT_Chat.ChatInstance.playerChatID;
    const string Confirm = "Canvas/HelpBubbles/HelpBubblePanel/ConfirmCancelPanel/OptionsPanel/";

    static void Tap(string button) => GameObject.Find(Confirm + button).GetComponent<ConfirmButton>().OnClickConfirmButton();

    // A guest back at the start screen (where the chat's requests are answered) opens the chat.
    static void ChatAtStartScreen()
    {
        LobbyTests.StartAsGuest();
        LobbyTests.BackToStartScreen();
        Host.Run("call MultiLobbyButtons.ToggleChat");
        Host.Run("wait 1");
    }

    // A guest who makes a second account on the device (the friend keeps the first name); a story
    // table drops the chat, and back at the start screen the chat opens as the second account.
    static string TwoAccountsAndChatAtStartScreen()
    {
        LobbyTests.StartAsGuest();
        string first = PlayerProperties.PlayerProp.myName;
        foreach (string line in new[] { "call HelpBubbles.UnLinkAccountCreateNew", "wait 4", "call CTLobbyManager.startStoryMode 0", "wait 3",
            "call DealerPicker.quitToStartScreen", "wait 3", "call MultiLobbyButtons.ToggleChat", "wait 1" })
            Host.Run(line);
        Assert.Equal(PlayerProperties.PlayerProp.myName, Me);
        return first;
    }

    // A message sent to the global channel comes back into the lobby's chat list.
    [Fact]
    public void AGlobalMessageComesBackIntoTheLobbysChatList()
    {
        ChatAtStartScreen();
        Host.Run("call MultiLobbyButtons.OpenPlayerChatsGlobal");
        Host.Run("set MultiLobbyButtons/InputChatPanel/InputChatGlobal Hello <b>table");
        Host.Run("call MultiLobbyButtons.SendPlayerChatGlobal");
        Host.Run("wait 1");
        Assert.Contains("MultiLobbyButtons/ChatScrollViewText: <color=lime>" + Me + ": </color>Hello <\u200Bb>table", Host.Run("texts"));
    }

    [Fact]
    public void AFriendRequestReachesTheConfirmBubbleAndItsConfirmAddsTheFriend()
    {
        string first = TwoAccountsAndChatAtStartScreen();
        Friend friend = new Friend(first);
        friend.Send(Me, "FR", "FR");
        Host.Run("wait 1");
        Assert.Contains(first + " has asked to be friends.", Host.Run("texts"));

        Tap("ConfirmButton");
        Host.Run("wait 2");
        Assert.Equal(Me, friend.Got("FC", Me).senderName);
        Assert.Equal(first, Assert.Single(CT_Chat.ChatInstance.statusOfFriends).chatName);
        Assert.Contains("FriendsPanel/PlayerList/" + first + "/FriendsImage/StatusImage/Text: Online", Host.Run("texts"));
    }

    // A friend's confirm adds them only after the player's own request went to them.
    [Fact]
    public void AConfirmAddsTheFriendOnlyWhenItAnswersThePlayersRequest()
    {
        string first = TwoAccountsAndChatAtStartScreen();
        Friend friend = new Friend(first);
        friend.Send(Me, first, "FC");
        Host.Run("wait 2");
        Assert.Empty(CT_Chat.ChatInstance.statusOfFriends);

        Host.Run("call CT_Chat.SendPlayerRequest " + first + " FR FR");
        Host.Run("wait 1");
        Assert.NotNull(friend.Got("FR", "FR"));
        friend.Send(Me, first, "FC");
        Host.Run("wait 2");
        Assert.Equal(first, Assert.Single(CT_Chat.ChatInstance.statusOfFriends).chatName);
    }

    // The refusal goes back to the friend who asked.
    [Fact]
    public void RefusingAFriendRequestAnswersTheFriendWhoAsked()
    {
        ChatAtStartScreen();
        Friend friend = new Friend("Asker");
        friend.Send(Me, "FR", "FR");
        Host.Run("wait 1");
        Tap("CancelButton");
        Host.Run("wait 1");
        Assert.NotNull(friend.Got("FR", "NO"));
    }

    // The player invites an online friend from the friends list; the friend's YES makes the
    // friendly room, named after the player, and calls the friend in.
    [Fact]
    public void AnInviteAnsweredYesOpensTheFriendlyRoomAndCallsTheFriendIn()
    {
        string first = TwoAccountsAndChatAtStartScreen();
        Friend friend = new Friend(first);
        Host.Run("call PlayFabControls.AddFriendByDisplayName " + first);
        Host.Run("wait 2");
        GameObject.Find("Canvas/PlayerProfilePanel/FriendsPanel/PlayerList/" + first).GetComponent<FriendProfile>().SendFriendInvite();
        Host.Run("wait 1");
        Assert.NotNull(friend.Got("GI", "INV"));

        friend.Send(Me, "YES", "GI");
        Host.Run("wait 5");
        Assert.Equal(Me, PhotonNetwork.room.Name);
        Assert.NotNull(friend.Got("GI", "Join"));
    }

    // A removed friend leaves the chat's list, so they can be asked again; added back, they show
    // online.
    [Fact]
    public void ARemovedFriendLeavesTheChatsFriendList()
    {
        string first = TwoAccountsAndChatAtStartScreen();
        new Friend(first);
        Host.Run("call PlayFabControls.AddFriendByDisplayName " + first);
        Host.Run("wait 2");
        Host.Run("call ProfilePanel.OpenFriendProfilePanel " + first + " id false");
        Host.Run("call LobbyFriendsPanel.RemoveFriend");
        Host.Run("wait 2");
        Assert.False(CT_Chat.ChatInstance.CheckIfFriendsByName(first));

        Host.Run("call PlayFabControls.AddFriendByDisplayName " + first);
        Host.Run("wait 2");
        Assert.Equal(ChatUserStatus.Online, CT_Chat.ChatInstance.statusOfFriends.Find(f => f.chatName == first).Status);
    }

    [Fact]
    public void AFriendsInviteReachesTheJoinBubbleAndJoiningAnswersYes()
    {
        ChatAtStartScreen();
        Friend friend = new Friend("Host");
        friend.Send(Me, "INV", "GI");
        Host.Run("wait 1");
        Assert.Contains("Host has asked you to join their game.", Host.Run("texts"));
        Tap("ConfirmButton");
        Host.Run("wait 1");
        Assert.NotNull(friend.Got("GI", "YES"));
    }

    // Hidden: friends see the player offline, and the choice is kept for the next connect.
    [Fact]
    public void GoingHiddenShowsThePlayerOfflineToFriends()
    {
        LobbyTests.StartAsGuest();
        Friend friend = new Friend("Watcher");
        friend.Client.AddFriends(new[] { Me });
        friend.Client.Service();
        Assert.Equal(ChatUserStatus.Online, friend.Status[Me]);

        // Connected, the status buttons take a tap.
        Host.Run("call ProfilePanel.RefreshLogInStatus");
        Assert.True(((Component)Object.FindObjectOfType(typeof(LobbyFriendsPanel), true)).transform.Find("StatusPanel/StatusOptions/Invite").GetComponent<UnityEngine.UI.Button>().interactable);
        Host.Run("call LobbyFriendsPanel.ChangeStatus Invisible");
        Host.Run("wait 1");
        friend.Client.Service();
        Assert.Equal(ChatUserStatus.Offline, friend.Status[Me]);
        Assert.Equal("Invisible", PlayerPrefs.GetString("MYSTATUS"));
        Assert.Contains("StatusPanel/MyStatus/Text: My Status: Hidden", Host.Run("texts"));
    }

    // At a story table (chat dropped for single player): table chat and a quick chat show at the
    // player's seat; the global tab connects the chat (AUTOCHAT is on) and its messages come back.
    [Fact]
    public void AtAStoryTableTableChatQuickChatAndTheGlobalTabWork()
    {
        Play.ToTheStoryTable();
        foreach (string line in new[] { "call ChatButtons.OpenChatButtons", "call ChatButtons.OpenSendMessageField", "set ChatButtons/ChatPanel/SendMessageField Well met",
            "call ChatButtons.SendChatMessage", "call ChatButtons.OpenChatButtons", "call ChatButtons.InstantChat greet" })
            Assert.Equal("", Host.Run(line));
        Assert.Contains("ChatButtons/ChatMessages: <color=lime>" + PlayerProperties.PlayerProp.myName + ": </color>Well met", Host.Run("texts"));
        Assert.NotEqual("", GameObject.Find("Tutorial/Player1Speech/Speech").GetComponent<UnityEngine.UI.Text>().text.Trim());
        Assert.False(CT_Chat.ChatInstance.isConnectedToChat);

        foreach (string line in new[] { "call ChatButtons.ShowGlobalMessages true", "wait 1", "call ChatButtons.OpenChatButtons",
            "call ChatButtons.OpenSendMessageField", "set ChatButtons/ChatPanel/SendMessageField Hi lobby", "call ChatButtons.SendChatMessage", "wait 1" })
            Host.Run(line);
        Assert.Contains("ChatButtons/GlobalChatMessages: <color=lime>" + Me + ": </color>Hi lobby", Host.Run("texts"));
    }
}
