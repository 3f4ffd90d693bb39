/*
 * Keeps one persistent Photon Chat client that connects under the player's name, runs it every
 * frame, and routes global-channel, table-channel and private messages into bounded queues and
 * into the lobby or in-game chat UI. ConnectMeToChat or ConnectToChat starts a connection, and the
 * OnConnected callback finishes it: it sets the presence status, subscribes to the global channel
 * and asks PlayFab for the friends list. When that list arrives, the friends are registered with
 * chat so their status updates can come in; updates that arrive before then wait in a coroutine.
 * Private messages carry JSON-serialized CTPrivateMessage objects whose messageType and message
 * fields drive friend requests, friend confirmations and game invites. Each scene load decides
 * whether to leave the table channel, accept a pending invite, or disconnect for single-player and
 * multi ranked matches.
 */
using UnityEngine;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using ExitGames.Client.Photon.Chat;
using UnityEngine.SceneManagement;

public class CT_Chat : MonoBehaviour, IChatClientListener
{
	/// <summary>
	/// Created once in Awake; Update calls Service on it every frame, and that call is what sends
	/// queued operations and raises the IChatClientListener callbacks below.
	/// </summary>
	private ChatClient chatClient;
	private const string PHOTONCHATAPPID = "YOUR_PHOTON_CHAT_APP_ID";
	/// <summary>
	/// Holds the player's own status as a plain string ("Offline", "Invisible", "Online", "Away",
	/// "DND", "Invite", "Busy"), which other code compares by exact text.
	/// </summary>
	public static string MyStatus = "Offline";

	/// <summary>
	/// Formatted global-channel lines plus received non-request private messages, oldest first;
	/// AddMessage keeps at most 20.
	/// </summary>
	private Queue<string> m_Messages = new Queue<string>();
	/// <summary>
	/// Formatted table-channel lines, oldest first; AddTableMessage keeps at most 20.
	/// </summary>
	private Queue<string> tableMessages = new Queue<string>();

	/// <summary>
	/// Upper bound read by CheckMaxFriends.
	/// </summary>
	public const int MAX_FRIENDS = 30;

	//PlayFab 
	public List<ChatFriend> statusOfFriends = new List<ChatFriend>();

	/// <summary>
	/// Name of the channel every connected client subscribes to in OnConnected.
	/// </summary>
	private const string GLOBALCHAT = "forwardchatglobal";
	private static CT_Chat m_Instance;
	/// <summary>
	/// Mute flags keyed by player; entries are only switched to false, never removed, by
	/// UnMutePlayer.
	/// </summary>
	public Dictionary<string, bool> mutedPlayers = new Dictionary<string, bool>();
	/// <summary>
	/// Name of the current table channel, which is the Photon room name; empty when none is
	/// subscribed.
	/// </summary>
	private string tableChatName = string.Empty;
	public string playerChatID;
	/// <summary>
	/// Set by OnConnected and cleared by OnDisconnected; most send paths check it and fall back to
	/// local-only display or do nothing.
	/// </summary>
	[SerializeField] private bool isConnected = false;
	/// <summary>
	/// While true, CanConnectToChat(true) refuses a new attempt; OnConnected, OnDisconnected and an
	/// error from DebugReturn clear it.
	/// </summary>
	[SerializeField] private bool connecting = false;
	/// <summary>
	/// Latch so Update subscribes to the table channel once per connection; OnDisconnected resets
	/// it so the next room is picked up.
	/// </summary>
	private bool subscribedToTable = false;
	/// <summary>
	/// Stays false until the first scene-loaded callback, so that first callback at the start
	/// screen does nothing but set it.
	/// </summary>
	private bool awoke = false;
	public bool RefreshGui = false;
	private string conversingFriendID = string.Empty; //If receive an invite we store here to accept
	public bool confirmInviteFriend = false;
	/// <summary>
	/// Set by LoadFriendListToChat; until then, friend status updates are held back by
	/// WaitTillFriendsInitialized.
	/// </summary>
	private bool FriendsInitialized = false;

	// DEBUG VARIABLES
	private bool DEBUG_CHAT = false;

	/// <summary>
	/// Returns the registered instance, or searches the scene for one if Awake has not registered
	/// it yet.
	/// </summary>
	public static CT_Chat ChatInstance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(CT_Chat)) as CT_Chat;
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Only the first instance survives: later copies are destroyed at once, while the first
	/// registers itself, persists across scene loads, hooks scene loading and builds a UDP chat
	/// client.
	/// </summary>
	private void Awake() 
	{
		DEBUG_CHAT = false;

		if (m_Instance != null && m_Instance != this) {
			DestroyImmediate(gameObject);
		}
		else 
		{
			if(chatClient == null)
			{
				m_Instance = this;

				DontDestroyOnLoad(gameObject);

				SceneManager.sceneLoaded += OnLevelWasLoadedChat;

				chatClient = new ChatClient(this, ExitGames.Client.Photon.ConnectionProtocol.Udp);
			}
		}

		// With PlayFab login turned off, the debug flag makes CanConnectToChat always return false
		// and ConnectToChat do nothing.
		if(PlayFabControls.TurnOff_PLAYFAB_LOGIN)
		{
			Debug.Log ("We are turning off chat for debugging");
			DEBUG_CHAT = true;
		}
	}

	/// <summary>
	/// Stores the friend to answer; on the next start-screen scene load, OnLevelWasLoadedChat sends
	/// that friend "YES" with type "GI" and clears the flag.
	/// </summary>
	public void SetUpInviteConfirmation(string friend)
	{
		conversingFriendID = friend;

		confirmInviteFriend = true;
	}

	/// <summary>
	/// With checkConnected false only the debug flag matters, so a connected client still gets
	/// true; with it true, an attempt in progress or an open connection also gives false.
	/// </summary>
	public bool CanConnectToChat(bool checkConnected)
	{
		if(DEBUG_CHAT)
		{
			return false;
		}

		//The next two rows are where the connectChat is being caught, until the callback for connected or connection error
		//sets the two variables below. Then the conditions will be met and connecting will be possible again.
		if(checkConnected)
		{
			if(connecting)
				return false;

			if(isConnected)
				return false;
		}

		return true;
	}

	/// <summary>
	/// True means there is room for another friend: with 29 entries it returns true, with 30 or
	/// more false.
	/// </summary>
	public bool CheckMaxFriends
	{
		get
		{
			if (statusOfFriends.Count >= CT_Chat.MAX_FRIENDS) {
				return false;
			} else {
				return true;
			}


		}
	}
		
	public void RefreshGlobalMessages()
	{
		RefreshGlobalMessageString ();

	}

	/// <summary>
	/// Does nothing, silently, when already connecting or connected, in debug mode, when not logged
	/// in to PlayFab, or when the player name is empty; success or failure is reported later
	/// through OnConnected or DebugReturn.
	/// </summary>
	public void ConnectToChat()
	{
		if(!connecting)
		{
			if(!DEBUG_CHAT)
			{
				if (!isConnected)
				{
					if (PlayFabControls.PFC.IsPlayFabLoggedIn) {

						// The chat user ID is the player's display name, so private messages,
						// friend entries and status updates are all addressed by that name.
						playerChatID = PlayerProperties.PlayerProp.myName;

						if (!string.IsNullOrEmpty (playerChatID)) {
							LobbyButtons.LB.ToggleSocialSignIn(true);//"Connecting..."
							chatClient.ChatRegion = "US";
							//Connect to the room using the *same* playerID as when we are connected to the game
							//Connect to Chat Photon
							Debug.Log ("Attempting connect to chat as: " + playerChatID);
							chatClient.Connect (PHOTONCHATAPPID, "F6", new ExitGames.Client.Photon.Chat.AuthenticationValues (playerChatID));

						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The table channel is joined only once the game is multiplayer, inside a Photon room and
	/// connected to chat; Service has to run every frame or no callbacks arrive.
	/// </summary>
	private void Update()
	{
		if (subscribedToTable == false) 
		{
			if (PlayerProperties.SINGLE_PLAYER == false && PhotonNetwork.inRoom && isConnected) 
			{
				Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Connected to Table Room: " + PhotonNetwork.room.Name);
				SubScribeTableChat (PhotonNetwork.room.Name);
				subscribedToTable = true;
			}
		}

		chatClient.Service ();
	}

	public bool isConnectedToChat
	{
		get{
			return isConnected;
		}
	}

	/// <summary>
	/// The name is stored before subscribing so that PublishTableMessage and OnGetMessages
	/// recognise the channel; -1 asks the server for the channel's available history.
	/// </summary>
	public void SubScribeTableChat(string tableName)
	{
		tableChatName = tableName;

		chatClient.Subscribe( new string[]{ tableName }, -1);
	}

	/// <summary>
	/// The stored name is cleared only when connected; when disconnected it stays set and nothing
	/// is sent.
	/// </summary>
	public void UnSubScribeTableChat()
	{

		Debug.Log ("We have unsubscribed from: " + tableChatName);

		if(isConnected)
		{
			chatClient.Unsubscribe (new string[]{ tableChatName } );
			tableChatName = string.Empty;
		}
	}

	/// <summary>
	/// When not connected, the message is not sent anywhere and only appears locally through
	/// SendOfflineGlobalMessages.
	/// </summary>
	public void PublishGlobalMessage(string message)
	{
		if (!string.IsNullOrEmpty(GLOBALCHAT)) {

			if(isConnected)
			{
				chatClient.PublishMessage (GLOBALCHAT, message, false);
			}
			else
			{
				SendOfflineGlobalMessages (PlayerProperties.PlayerProp.myName, message);
			}
		} else {
			Debug.LogError ("!string.IsNullOrEmpty (TableChatName)");
		}
	}

	/// <summary>
	/// In single player, when disconnected, or with no table channel, the line is only echoed
	/// locally through SendOfflineTableMessages.
	/// </summary>
	public void PublishTableMessage(string message)
	{
		if (!string.IsNullOrEmpty(tableChatName)) {

			if(isConnected && !PlayerProperties.SINGLE_PLAYER)
			{
				chatClient.PublishMessage (tableChatName, message, false);
			}
			else
			{
				SendOfflineTableMessages (tableChatName, PlayerProperties.PlayerProp.myName, message);
			}
		} else {
			SendOfflineTableMessages (tableChatName, PlayerProperties.PlayerProp.myName, message);
		}
	}

	/// <summary>
	/// Sends a CTPrivateMessage object instead of a string through the table channel, and only when
	/// connected in multiplayer with a table channel; otherwise the taunt is dropped.
	/// </summary>
	public void PublishTableTauntMessage(PlayerTaunts.TauntType tauntMessage)
	{
		if (!string.IsNullOrEmpty(tableChatName)) {

			CTPrivateMessage privateMessage = new CTPrivateMessage (tauntMessage.ToString (), "TM");

			if(isConnected && !PlayerProperties.SINGLE_PLAYER)
			{
				chatClient.PublishMessage (tableChatName, privateMessage, false);
			}
		}
	}


	/// <summary>
	/// Joins the queue newest first: a queue of a, b, c yields "c\nb\na\n". The text goes to the
	/// lobby at the start screen, or to the in-game chat only in the CUTTHROAT scene; any other
	/// scene shows nothing.
	/// </summary>
	private void RefreshGlobalMessageString () 
	{
		string joinedMessage = string.Empty;

		string[] messages = m_Messages.ToArray ();
		for (int i = messages.Length - 1; i >=0 ; i--) 
		{
			joinedMessage = joinedMessage + messages [i] + "\n";
		}

		if (joinedMessage != string.Empty) {
			
			if (LevelManager.LM.IsAtStartScreen) {
				MultiLobbyButtons.MLB.RefreshMessages (joinedMessage);
			} else {

				if (SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT) {
					ChatButtons.PlayerChat.RefreshGlobalMessages (joinedMessage);
				}
			}
		}
	}

	/// <summary>
	/// Same newest-first join as the global version, but the start screen is not a target here and
	/// only logs an error.
	/// </summary>
	private void RefreshTableMessageString()
	{
		string joinedMessage = string.Empty;

		string[] messages = tableMessages.ToArray ();
		for (int i = messages.Length - 1; i >=0 ; i--) 
		{
			joinedMessage = joinedMessage + messages [i] + "\n";
		}

		if (!string.IsNullOrEmpty(joinedMessage))
		{
			if (LevelManager.LM.IsAtStartScreen) {
				
				Debug.LogError ("Should not be called in StartScreen");
				//These messages are handled with the global lobby.
			}
			else {

				if (SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT) {
					ChatButtons.PlayerChat.RefreshMessages (joinedMessage);
				}
			}
		}
	}

	/// <summary>
	/// Enqueues, then drops the oldest lines until 20 remain, so the 21st message pushes out the
	/// first.
	/// </summary>
	private void AddMessage(string message)
	{
		m_Messages.Enqueue(message);

		while(m_Messages.Count > 20)
		{
			m_Messages.Dequeue();
		}
	}

	/// <summary>
	/// Same 20-line cap as AddMessage, applied to the table queue.
	/// </summary>
	private void AddTableMessage(string message)
	{
		tableMessages.Enqueue(message);

		while(tableMessages.Count > 20)
		{
			tableMessages.Dequeue();
		}
	}

	/// <summary>
	/// Returns the channel name unchanged.
	/// </summary>
	public string GetReadableChannelName(string channel)
	{
		return channel;
	}

	//Chat text is shown as plain text: break up any '<' so it cannot open a rich text tag.
	private static string EscapeRichText(object value)
	{
		// A null sender or message shows as an empty string.
		if (value == null)
			return string.Empty;

		// Each '<' gets a zero-width space after it, so "<b>" becomes "<", U+200B, "b>", which no
		// longer matches a tag.
		return value.ToString ().Replace ("<", "<\u200B");
	}

	/// <summary>
	/// Disconnects only an open connection; a client that was never created is skipped.
	/// </summary>
	public void OnApplicationQuit()
	{
		if (chatClient == null)
			return;

		if (isConnected) {
			
			chatClient.Disconnect();
			Debug.Log("Disconnected From Chat");
		}

	}

	/// <summary>
	/// At the start screen, after the first load, this restores Online unless the player is hidden
	/// or offline, leaves the table channel and answers a pending invite. In other scenes, a
	/// connected client disconnects for single player or a multi ranked match.
	/// </summary>
	private void OnLevelWasLoadedChat(Scene scene, LoadSceneMode loadSceneMode)
	{
		Debug.Log ("Check if awake");
		if (LevelManager.LM.IsAtStartScreen) {
			if (awoke) {

				//If hidden maintain status and do not inform friends
				if (MyStatus != "Invisible" && MyStatus != "Offline")
				{
					// Assigned here as well because SetStatusFromString changes MyStatus only
					// while connected.
					MyStatus = "Online";
					SetStatusFromString ("Online");//"Online";//Player is coming from a friends list window or log in
				}
				   
				// Returning to the start screen means the table room is gone, so its channel is
				// left.
				LeaveRoomChannels (); //Table, This is being called logging back in

				if(LevelManager.LM.IsAtStartScreen && confirmInviteFriend)
				{
					//Accept the friends invite and connect to their lobby
					if(SendPlayerRequest(conversingFriendID, "YES", "GI"))
					{
						LobbyButtons.LB.ToggleSocialSignIn();
					}

					confirmInviteFriend = false;
				}

				foreach(ChatFriend friend in statusOfFriends)
				{
					Debug.Log ("Friend: " + friend.chatName + " Status: " + friend.Status);
				}

			}
		} else {

			// The non-start-screen branch runs on every load, including the first one.
			if(isConnected)
			{
				//Single Player start, disconnect chat
				if(PlayerProperties.SINGLE_PLAYER)
				{
					DisconnectChat();
				}
				else
				{
					if(PhotonNetworkManager.PNM.IsMultiRankedMatch)
					{
						DisconnectChat();
					}
				}
			}
		}

		//First time we are just waiting, load to the function online
		if (awoke == false) {
			awoke = true;
		}

	}

	private void LeaveRoomChannels()
	{
		if (!string.IsNullOrEmpty (tableChatName)) {
			UnSubScribeTableChat ();
		}
	}

	#region IChatClientListener implementation
	/// <summary>
	/// Errors clear the connecting flag, show the Photon message to the player and turn off the
	/// sign-in indicator; warnings and other levels are only logged.
	/// </summary>
	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
	{
		if(level == ExitGames.Client.Photon.DebugLevel.ERROR)
		{
			//If we fail to connect to chat, don't try again. We are effectively turning off chat until they want to manually reconnect.
			connecting = false;
			Debug.LogError(message);
		}
		else if(level == ExitGames.Client.Photon.DebugLevel.WARNING)
		{
			Debug.LogWarning(message);
		}
		else
		{
			Debug.Log(message);
		}

		// Everything below runs only for errors.
		if(level != ExitGames.Client.Photon.DebugLevel.ERROR)
			return;

		HelpBubbles.HB.ShowGenericMessage("Failed to connected to friends. Please make sure you are connected to the internet and try again." + "\nError message: " + message);

		LobbyButtons.LB.ToggleSocialSignIn(false);

	}

	public void OnSubscribed(string[] channels, bool[] results)
	{
	}

	public void OnUnsubscribed(string[] channels)
	{
	}

	public void OnChatStateChange(ChatState state)
	{
	}

	/// <summary>
	/// Sets the status text to Offline before disconnecting; the connection flags are reset later
	/// by the OnDisconnected callback.
	/// </summary>
	public void DisconnectChat()
	{
		if(isConnected)
		{
			MyStatus = "Offline";
			chatClient.Disconnect ();

			if(LevelManager.LM.IsAtStartScreen)
			{
				ProfilePanel.MyProfile.CloseProfilePanel ();		
			}
		}
	}

	/// <summary>
	/// Resetting all three flags allows a new connection attempt and makes Update subscribe to the
	/// table channel again once reconnected.
	/// </summary>
	public void OnDisconnected()
	{
		connecting = false;
		isConnected = false;
		subscribedToTable = false;
		Debug.LogWarning ("OnDisconnected from chat reason: " + chatClient.DisconnectedCause);


	}

	/// <summary>
	/// The saved "MYSTATUS" preference decides what the server is told: "Invisible" stays invisible
	/// and every other saved value is sent as Online. MyStatus still takes the saved text, so a
	/// saved "Away" gives server status Online with MyStatus "Away".
	/// </summary>
	public void OnConnected()
	{
		isConnected = true;
		connecting = false;

		//Set Online, on, whole time connected to chat.
		//Check player pref, for "Offline"

		if (PlayerPrefs.HasKey ("MYSTATUS")) {
			if (PlayerPrefs.GetString ("MYSTATUS") == "Invisible") {
				SetStatusFromString ("Invisible");
			} else {
				//Back to PlayerHidden or Online
				SetStatusFromString ("Online");
			}

			MyStatus = PlayerPrefs.GetString ("MYSTATUS");
		} else {

			//First time log in
			SetStatusFromString ("Online");
			MyStatus = "Online";
		}

		Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Connected to Chat");
		// Subscribes without the history argument used for table channels.
		chatClient.Subscribe (new string[]{ GLOBALCHAT });

		//Build and load list of friends playfab profiles
		SetUpFriends (true);
	}

	/// <summary>
	/// Away from the start screen, every channel's messages are coloured and queued, table messages
	/// by the tutorial panel's rank; at the start screen only global-channel messages are kept, in
	/// alternating colours.
	/// </summary>
	public void OnGetMessages(string channelName, string[] senders, object[] messages)
	{
		Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<OnGetMessages");
		if (!LevelManager.LM.IsAtStartScreen) {


			for (int i = 0; i < senders.Length; i++) {

				
				//This is used for the MR tracker bubble.
				int playerPlaceLevel = 0;

				//Only comment on messages if we are in table channel
				if(channelName == tableChatName)
				{
					// Only table-channel messages are passed to the tutorial panel, and its return
					// value picks the colour; global messages keep level 0.
					playerPlaceLevel = Tutorial.tutorialPanel.PlayerChats(messages [i].ToString (), senders [i]);
				}
				string channelMessage = string.Empty;

				// Levels 0 and 1 give lime, 2 light blue and 3 yellow; any other value leaves the
				// line empty, and the empty line is still queued.
				if(playerPlaceLevel <= 1)
				{
					channelMessage = "<color=lime>" + EscapeRichText (senders [i]) + ": </color>" + EscapeRichText (messages [i]);
				}else if (playerPlaceLevel == 2)
				{
					channelMessage = "<color=lightblue>" + EscapeRichText (senders [i]) + ": </color>" + EscapeRichText (messages [i]);
				}else if (playerPlaceLevel == 3)
				{
					channelMessage = "<color=yellow>" + EscapeRichText (senders [i]) + ": </color>" + EscapeRichText (messages [i]);
				}


				// Any channel other than the global one, including the table channel, goes to the
				// table queue.
				if(channelName == GLOBALCHAT)
				{
					AddMessage (channelMessage);
					RefreshGlobalMessageString ();
				}
				else
				{
					AddTableMessage (channelMessage);
					RefreshTableMessageString ();
				}

			}



		} else {


			if (channelName == GLOBALCHAT) {
				for (int i = 0; i < senders.Length; i++) 
				{
					string channelMessage = string.Empty;

					// Colours alternate by position within this batch only: index 0 lime, 1 light
					// blue, 2 lime, starting again with each new batch.
					if(i % 2 == 0)
					{
						channelMessage = "<color=lime>" + EscapeRichText (senders [i]) + ": </color>" + EscapeRichText (messages [i]);
					}
					else
					{
						channelMessage = "<color=lightblue>" + EscapeRichText (senders [i]) + ": </color>" + EscapeRichText (messages [i]);
					}
				
					AddMessage (channelMessage);
					RefreshGlobalMessageString ();
				}
			}
		}

	}

	#endregion

	/// <summary>
	/// Formats and shows a table line locally without sending it, only in the CUTTHROAT scene; in
	/// other scenes the line is discarded.
	/// </summary>
	public void SendOfflineTableMessages(string channelName, string sender, string sentMessage)
	{
		Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<SendOfflineTableMessages");

		// With no table channel, channelName becomes empty and so equals tableChatName, which
		// sends the line through the tutorial panel's PlayerChats as well.
		if(tableChatName == string.Empty)
		{
			channelName = tableChatName;
		}

		// An empty sender is replaced with the player's own name.
		if(sender ==string.Empty)
		{
			sender = PlayerProperties.PlayerProp.myName;
		}

		if (SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT) {

				//This is used for the MR tracker bubble.
				int playerPlaceLevel = 0;

				//Only comment on messages if we are in table channel
				if(channelName == tableChatName)
				{
					playerPlaceLevel = Tutorial.tutorialPanel.PlayerChats (sentMessage, sender);
				}
				string channelMessage = string.Empty;

				if(playerPlaceLevel <= 1)
				{
					channelMessage = "<color=lime>" + sender + ": </color>" + sentMessage;
				}else if (playerPlaceLevel == 2)
				{
					channelMessage = "<color=lightblue>" + sender + ": </color>" + sentMessage;
				}else if (playerPlaceLevel == 3)
				{
					channelMessage = "<color=yellow>" + sender + ": </color>" + sentMessage;
				}



			AddTableMessage (channelMessage);
			RefreshTableMessageString ();

		} else {

		}


	}

	/// <summary>
	/// Shows a global line locally only in the CUTTHROAT scene; the level is fixed at 0, so every
	/// such line is lime.
	/// </summary>
	public void SendOfflineGlobalMessages(string sender, string sentMessage)
	{
		Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<SendOfflineGlobalMessages");


		if (SceneManager.GetActiveScene ().name == LevelManager.CUTTHROAT) {

			int playerPlaceLevel = 0;
			string channelMessage = string.Empty;

			if(playerPlaceLevel <= 1)
			{
				channelMessage = "<color=lime>" + sender + ": </color>" + sentMessage;
			}else if (playerPlaceLevel == 2)
			{
				channelMessage = "<color=lightblue>" + sender + ": </color>" + sentMessage;
			}else if (playerPlaceLevel == 3)
			{
				channelMessage = "<color=yellow>" + sender + ": </color>" + sentMessage;
			}

			AddMessage (channelMessage);
			RefreshGlobalMessageString ();

		} else {

		}


	}

	//Toaster Request, Friend Request
	//RequestTypes: Friend Request, Table Invite (invite inside any game room including private rooms)
	public bool SendPlayerRequest(string toPlayerID, string message, string messageType)
	{
		// Returns false when disconnected or when an "INV" goes to a friend who cannot be invited.
		// At the start screen any type is sent and a waiting message is shown; elsewhere only "FR"
		// and "FC" are sent, but other types still return true.
		Debug.Log ("SendPlayerRequest toPlayerID: " + toPlayerID + " message: " + message + " messageType: " + messageType);

		if (isConnected) {

			if (message == "INV")
			{
				if (!CanInviteFriend (toPlayerID))
				{
					return false;
				}
			}
				

			if (LevelManager.LM.IsAtStartScreen) 
			{
				
				// The target is remembered so replies, SendRoomConverseMessage and the player's
				// own "FC" echo can refer to it.
				conversingFriendID = toPlayerID;

				//Player Properties
				CTPrivateMessage privMsg = new CTPrivateMessage (PlayerProperties.PlayerProp.myName, message, true, messageType);

				// Serialized with JsonUtility; OnPrivateMessage on the receiving side parses it
				// back with FromJson.
				string jsonReceipt = JsonUtility.ToJson(privMsg);

				LobbyButtons.LB.ToggleSocialSignIn(GetWaitMessage(message),30, "Request timed out. Player may be afk, offline, or wrong name entered.");

				chatClient.SendPrivateMessage (toPlayerID, jsonReceipt);

			} else 
			{
				
				if (messageType == "FR" || messageType == "FC") 
				{
					conversingFriendID = toPlayerID;
					CTPrivateMessage privMsg = new CTPrivateMessage (PlayerProperties.PlayerProp.myName, message, true, messageType);
					string jsonReceipt = JsonUtility.ToJson (privMsg);
					chatClient.SendPrivateMessage (toPlayerID, jsonReceipt);
				}

			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Maps "INV", "FR" and "Join" to waiting texts; any other value gives an empty string.
	/// </summary>
	private string GetWaitMessage(string messageType)
	{
		Debug.Log ("GetWaitMessage: " + messageType);

		if(messageType == "INV")
		{
			messageType = "Sending friend invite...";
		}else if (messageType == "FR")
		{
			messageType = "Sending friend request...";
		}else if (messageType == "Join")
		{
			messageType = "Joining friend's game... ";
		}
		else
		{
			messageType = string.Empty;
		}

		Debug.Log ("GetWaitMessage: " + messageType);

		return messageType;
	}

	//Can't invite to room if busy or in a room

	public bool CanInviteFriend(string friendID)
	{
		// Uses the first friend whose chat name matches; true only when that friend's status reads
		// "Online" (2) or "Invite" (5). An unknown name gives false.
		string friendStatusString = string.Empty;

		for (int i = 0; i < statusOfFriends.Count; i++) 
		{
			if(statusOfFriends[i].chatName == friendID)
			{
				friendStatusString = GetStatusString (statusOfFriends [i].Status);

				break;
					
			}
		}

		if(!string.IsNullOrEmpty(friendStatusString))
		{
			if(friendStatusString == "Invite" || friendStatusString == "Online")
				return true;
		}

		return false;
	}

	/// <summary>
	/// Goes to whoever was stored last in conversingFriendID, by a sent request or a received
	/// invite or friend request.
	/// </summary>
	public void SendRoomConverseMessage(string inviteMessage, string messageType)
	{
		CTPrivateMessage privMsg = new CTPrivateMessage (PlayerProperties.PlayerProp.myName, inviteMessage, true, messageType);

		string jsonReceipt = JsonUtility.ToJson(privMsg);

		if (isConnected) {
			chatClient.SendPrivateMessage (conversingFriendID, jsonReceipt);
		}
	}

	/// <summary>
	/// Serializes the message and sends it privately by player name, only while connected.
	/// </summary>
	public void PublishPrivateMessage(CTPrivateMessage message, string playerName)
	{
		string jsonReceipt = JsonUtility.ToJson(message);

		if (isConnected) {
			chatClient.SendPrivateMessage (playerName, jsonReceipt);
		}
	}

	/// <summary>
	/// Non-request messages become "[Private]" lines in the global queue. Requests from others are
	/// handled by messageType ("GI", "FR", "FC"), while ones whose sender is this player go to the
	/// last branch, which acts only on "FC".
	/// </summary>
	public void OnPrivateMessage(string senderID, object message, string channelName)
	{
		// The payload's ToString must be CTPrivateMessage JSON as built by SendPlayerRequest or
		// PublishPrivateMessage.
		CTPrivateMessage receipt = JsonUtility.FromJson<CTPrivateMessage>(message.ToString());

		Debug.Log (">>>>>>>>>>>>>>OnPrivateMessage: " + senderID + " message: " + receipt.message + " messageType: " + receipt.messageType + " playerChatID: " + playerChatID + " channelName: " + channelName);

		if (!receipt.request)
		{
			// The line is queued without a refresh, so it appears when the global view is next
			// rebuilt.
			AddMessage ("[Private] " + EscapeRichText (receipt.senderName) + ": " + EscapeRichText (receipt.message));
		} else
		{
			
			//Check to see if your friend sent you a friendRequest
			if (senderID != playerChatID) 
			{
				
				Debug.Log ("I didn't send message");
				//Receive Game Invite
				if (receipt.messageType == "GI") {
					
					//Receive Private game Invite
					if (receipt.message =="INV")
					{
						//Store the id for any YES/NO responses
						conversingFriendID = senderID;

						// An invite shows a join confirmation at the start screen, opens the
						// sender's profile in the Cutthroat level and is ignored anywhere else.
						if(LevelManager.LM.IsAtStartScreen)
						{
							//Confirm Invitaiton 
							HelpBubbles.HB.ConfirmJoinFriendsRoom(senderID, receipt.senderName);

						}else if(LevelManager.LM.IsAtCutthroat)
						{
							ButtonManager.BM.OpenFriendsProfile (receipt.senderName, senderID, 0, "GI"); 
						}else
						{
						}

					} else if(receipt.message =="YES")
					{
						//They are stating that they are ready to connect to your photon room.
						//join to their room.
						//They have left their room an you are inactive

						//Your chat invite has been accepted. We need to go to Photon matchmaking and choose start match
						//with friends.

						if(LevelManager.LM.IsAtStartScreen)
						{
							// An accepted invite starts a free-for-all match with friends, only
							// from the start screen.
							CTRoomManager.RM.QuickMatchWithFriends (); //Play freeforall match with friends
						}
					}
					else if(receipt.message == "NO")
					{
						if(LevelManager.LM.IsAtStartScreen)
						{
							LobbyButtons.LB.ToggleSocialSignIn (false);

							HelpBubbles.HB.ShowGenericMessage(receipt.senderName + ": Your friend does not want to play at this time.");
						}
					}
					else if(receipt.message == "Join")
					{
						
						if(LevelManager.LM.IsAtStartScreen)
						{
							LobbyButtons.LB.ToggleSocialSignIn(true, GetWaitMessage("Join"));

							// The room joined is named by the sender's chat ID.
							PhotonNetworkManager.PNM.JoinPrivateRoom(senderID);
						}

					}


				}
				else if (receipt.messageType == "FR") 
				{
					// Away from the start screen a friend request opens the sender's profile, if
					// the button manager exists; at the start screen a "NO" closes the waiting UI
					// and anything else asks for confirmation.
					conversingFriendID = senderID;
					if (!LevelManager.LM.IsAtStartScreen) {
						if(ButtonManager.BM != null)
						{
							ButtonManager.BM.OpenFriendsProfile (receipt.senderName, senderID, 0, "FR");
						}
					} else 
					{
						
						if(receipt.message == "NO")
						{
							if(LevelManager.LM.IsAtStartScreen)
							{
								HelpBubbles.HB.ToggleHelpBubble (false);
								LobbyButtons.LB.ToggleSocialSignIn (false);
							}
						}
						else
						{
							//Confirm they added me and they accept - Start Screen Only
							HelpBubbles.HB.ConfirmAddFriend (senderID, receipt.senderName);
						}
					}
				

				} else if (receipt.messageType == "FC" && senderID == conversingFriendID)
				{
					//Only the player that my own friend request went to can confirm it
					if (!LevelManager.LM.IsAtStartScreen) 
					{
						//confirm Add as friend. Build friends list while in game
						ButtonManager.BM.DoAddFriend(receipt.senderName);

					} else 
					{
						// At the start screen the friend is added in PlayFab by display name,
						// which is the chat name.
						PlayFabControls.PFC.AddFriendByDisplayName(receipt.senderName);
					}

				}else
				{
					// Reached by unknown types and by "FC" from anyone other than
					// conversingFriendID.
					Debug.LogError ("Somehitng is wrong");
				}
			//This player is sending to my self
			}else
			{
				//Player handling messages within itself.	
				if (receipt.messageType == "FC")
				{
					// The player's own "FC" adds the stored conversing friend, whose name
					// SendPlayerRequest saved before sending.
					if (!LevelManager.LM.IsAtStartScreen) 
					{					
						//confirm Add as friend. Build friends list while in game
						ButtonManager.BM.DoAddFriend(conversingFriendID);
					}
					else
					{
						
						PlayFabControls.PFC.AddFriendByDisplayName(conversingFriendID);
					}

					Debug.Log (">>>>>>>>>>>>>>We are adding a new friend:" + receipt.message);
				}
				else
				{
					Debug.Log ("I sent message");
				}
			}


		}
		 
	}

	/// <summary>
	/// Status updates are used only at the start screen; elsewhere they are dropped. Before the
	/// friends list is loaded, they are held by a coroutine.
	/// </summary>
	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		Debug.Log (" OnStatusUpdate User status changed: " + user + " Status: " + status);

		if(LevelManager.LM.IsAtStartScreen)
		{
			if (FriendsInitialized == false) {
				Debug.Log ("Waiting to Finalize Friends");
				StartCoroutine (WaitTillFriendsInitialized (user, status, gotMessage, message));
			} else {
				SetFriendsStatus (user, status, gotMessage, message);
			}
		}

	}

	/// <summary>
	/// Checks every 0.2 seconds and keeps waiting for as long as the friends list stays
	/// uninitialised.
	/// </summary>
	IEnumerator WaitTillFriendsInitialized(string user, int status, bool gotMessage, object message)
	{
		while(FriendsInitialized == false)
		{
			yield return new WaitForSeconds (.2f);
		}

		Debug.Log ("WaitTillFriendsInitialized OnStatusUpdate Friends Name: " + user);

		SetFriendsStatus (user, status, gotMessage, message);
	}

	public void ConnectMeToChat()
	{
		if (CanConnectToChat(true)) {
			ConnectToChat ();
		}
	}

	/// <summary>
	/// Matches by chat name and updates only the first match; an unknown user is ignored, and the
	/// status text is cleared unless a non-null message came with it.
	/// </summary>
	private void SetFriendsStatus(string user, int status, bool gotMessage, object message)
	{
		for (int i = 0; i < statusOfFriends.Count; i++) 
		{
			if (user == statusOfFriends [i].chatName) {

				statusOfFriends [i].Status = status;

				if (gotMessage && message != null) {
					statusOfFriends [i].StatusMessage = message.ToString ();
				} else {
					statusOfFriends [i].StatusMessage = string.Empty;
				}
				if(LevelManager.LM.IsAtStartScreen)
				{
					//Disable button with friend invite
					ProfilePanel.MyProfile.UpdateFriendStatus(user, GetStatusString(status));
				}
				Debug.Log ("Freind: " + user +  " Status: " + statusOfFriends [i].Status);
				break;
			}
		}
	}

	/// <summary>
	/// Codes 0, 1 and any unlisted value all give "Offline", so an invisible friend reads as
	/// offline; 5 gives "Invite" and 6 "Busy".
	/// </summary>
	public string GetStatusString(int statusInt)
	{
		//Offline=0, Invisible, Online, Away, DND, LFG Invite. 
		string StatusMessage = "Offline";

		switch (statusInt) 
		{
		case 0:
			
			break;
		case 1: 

			break;
		case 2:
			StatusMessage = "Online";
			break;
		case 3:
			StatusMessage = "Away";
			break;
		case 4:
			StatusMessage = "DND";
			break;
		case 5:
			StatusMessage = "Invite";
			break;
		case 6:
			StatusMessage = "Busy";
			break;
		default:
			break;
		}

		return StatusMessage;
	}

	/// <summary>
	/// With checkHidden true, an Invisible player keeps that status. Nothing changes while
	/// disconnected; an unknown string changes nothing, but the profile panel is still refreshed at
	/// the start screen.
	/// </summary>
	public void SetStatusFromString(string statusString, bool checkHidden = false)
	{

		if (checkHidden) 
		{
			//Don't change status statelth mode enabled
			if (MyStatus == "Invisible") {
				return;
			}
		}

		Debug.Log ("Mystatus: " + MyStatus + "Changing status to: " + statusString);

		if (isConnected) {
			switch (statusString) {
			case "Offline":
				MyStatus = "Offline";
				chatClient.SetOnlineStatus (ChatUserStatus.Offline); 
				break;
			case "Invisible":
				MyStatus = "Invisible";
				chatClient.SetOnlineStatus (ChatUserStatus.Invisible); 
				break;
			case "Online":
				MyStatus = "Online";
				chatClient.SetOnlineStatus (ChatUserStatus.Online); 
				break;
			case "Away":
				MyStatus = "Away";
				chatClient.SetOnlineStatus (ChatUserStatus.Away); 
				break;
			case "DND":
				MyStatus = "DND";
				chatClient.SetOnlineStatus (ChatUserStatus.DND); 
				break;
			case "Invite":
				MyStatus = "Invite";
				chatClient.SetOnlineStatus (ChatUserStatus.LFG); //An invited only status
				break;
			case "Busy":
				MyStatus = "Busy";
				// "Busy" is sent to Photon as the Playing status.
				chatClient.SetOnlineStatus (ChatUserStatus.Playing);
				break;
			default:
				break;
			}

			if (LevelManager.LM.IsAtStartScreen) {
				ProfilePanel.MyProfile.UpdateMyStatus (MyStatus);
			}

		}
	}


	/// <summary>
	/// The setter only stores the name; it neither subscribes nor unsubscribes.
	/// </summary>
	public string TableChatName {
		get {
			return tableChatName;
		}
		set {
			tableChatName = value;
		}
	}
		
	#region Mute Section
	/// <summary>
	/// Adds the player or overwrites an existing entry, so the flag ends up true either way.
	/// </summary>
	public void MutePlayer(string player)
	{
		if (!mutedPlayers.ContainsKey(player))
		{
			mutedPlayers.Add(player, true);
		}
		else
		{
			mutedPlayers[player] = true;
		}
	}

	/// <summary>
	/// Leaves the key in place with false; names not in the dictionary are ignored.
	/// </summary>
	public void UnMutePlayer(string player)
	{
		if (mutedPlayers.ContainsKey(player))
		{
			mutedPlayers[player] = false;
		}
	}

	/// <summary>
	/// Players never muted give false.
	/// </summary>
	public bool IsPlayerMuted(string player)
	{
		if (mutedPlayers.ContainsKey(player))
		{
			return mutedPlayers[player];
		}
		return false;
	}
	#endregion

	/// <summary>
	/// The refresh flag is consumed by LoadFriendListToChat. The PlayFab request leaves out Steam
	/// and Facebook friends, and its result arrives later through DisplayPlayFabFriends or
	/// DisplayPlayFabError.
	/// </summary>
	public void SetUpFriends(bool refresh)
	{
		RefreshGui = refresh;

		if (PlayFabControls.PFC.IsPlayFabLoggedIn) {
			var friends = new PlayFab.ClientModels.GetFriendsListRequest {
				IncludeSteamFriends = false,
				IncludeFacebookFriends = false
			};

			PlayFabClientAPI.GetFriendsList(friends,
				result => DisplayPlayFabFriends(result),
				error => DisplayPlayFabError(error));
		} else {
			
			HelpBubbles.HB.ShowGenericMessage ("You must be logged in to your account to access friends. Please make sure you are connected to the internet and try again.");
			LobbyButtons.LB.ToggleSocialSignIn (false);
		}
	}

	private void DisplayPlayFabFriends(PlayFab.ClientModels.GetFriendsListResult result)
	{
		// The list is rebuilt from scratch, and every friend starts as Offline until chat reports
		// a status.
		statusOfFriends.Clear();
		for (int i = 0; i < result.Friends.Count; i++) {
			statusOfFriends.Add (new ChatFriend {

				chatName = result.Friends[i].TitleDisplayName,
				PlayFabID = result.Friends[i].FriendPlayFabId,
				Status = (int)ChatUserStatus.Offline, //We don't know the status until the call back from chat.
				StatusMessage = string.Empty});
		}

		// With zero friends, LoadFriendListToChat is skipped, so FriendsInitialized stays false
		// and any status updates keep waiting.
		if (statusOfFriends.Count > 0) 
		{
			LoadFriendListToChat ();
		}

		if (ProfilePanel.MyProfile.gameObject.activeSelf == false) {
			ProfilePanel.MyProfile.OpenFriendsList ();
		}

		ProfilePanel.MyProfile.RefreshLogInStatus();
		LobbyButtons.LB.ToggleSocialSignIn (false);
	}
		
	private void DisplayPlayFabError(PlayFabError error)
	{
		Debug.Log ("Get friends error: " + error.ErrorMessage);

		HelpBubbles.HB.ShowGenericMessage ("Failed to connected to friends. Please make sure you are connected to the internet and try again.");

		LobbyButtons.LB.ToggleSocialSignIn (false);

	}

	/// <summary>
	/// When disconnected, this returns before setting FriendsInitialized. Otherwise the entries
	/// pass through AddFriend, where duplicates by PlayFab ID are skipped, the GUI may be
	/// refreshed, and the names are sent to Photon so their status updates start.
	/// </summary>
	public void LoadFriendListToChat()
	{
		
		if (!isConnected) {
			return;
		}
		for (int i = 0; i < statusOfFriends.Count; i++) {
			AddFriend (statusOfFriends[i].chatName, statusOfFriends[i].PlayFabID);
		}

		if (RefreshGui) 
		{
			RefreshGui = false;

			//Opens
			if(LevelManager.LM.IsAtStartScreen)
			{
				ProfilePanel.MyProfile.RefreshFriendsList();
			}
		}

		if (statusOfFriends.Count > 0) {
			
			//Load Friends to Photon
			chatClient.AddFriends(GetFriendListNameArray ());
		}

		FriendsInitialized = true;

		Debug.Log ("Friends have been added to my Chat profile LoadFriendList count: " + statusOfFriends.Count);
	}

	//Store Friends
	public void AddFriend(string friendName, string playfabID)
	{
		// Empty names are skipped, and a PlayFab ID already in the list is not added twice.
		if (string.IsNullOrEmpty (friendName)) {
			return;
		}
		//Do not add friend if he is already there.
		if (statusOfFriends.Find (item => item.PlayFabID == playfabID) != null) {
			return;
		}

		statusOfFriends.Add (new ChatFriend {
			chatName = friendName,
			PlayFabID = playfabID,
			Status = (int)ChatUserStatus.Offline,
			StatusMessage = string.Empty});
	}

	/// <summary>
	/// Matches on PlayFab ID.
	/// </summary>
	public bool CheckIfFriends(string friendID)
	{
		if (statusOfFriends.Find (item => item.PlayFabID == friendID) != null) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Matches on chat name, whatever the parameter is called.
	/// </summary>
	public bool CheckIfFriendsByName(string friendID)
	{
		if (statusOfFriends.Find (item => item.chatName == friendID) != null) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Removes by name from Photon's friend tracking and by PlayFab ID from the local list.
	/// </summary>
	public void RemoveFriend(string friendName, string friendID)
	{
		//Remove from nameBased friends list
		chatClient.RemoveFriends (new string[]{friendName});
		//Remove from playfabFriendsBased list
		statusOfFriends.RemoveAll(item => item.PlayFabID == friendID);
	}

	/// <summary>
	/// Returns the same list instance this class edits, not a copy.
	/// </summary>
	public List<ChatFriend> GetFriendList()
	{
		return statusOfFriends;
	}

	/// <summary>
	/// Names come out in list order, in the form Photon's AddFriends expects.
	/// </summary>
	private string[] GetFriendListNameArray()
	{
		string[] friendListArray = new string[statusOfFriends.Count];

		for (int i = 0; i < friendListArray.Length; i++) {
			friendListArray [i] = statusOfFriends [i].chatName;
		}

		return friendListArray;
	}

}
