/*
 * Sets up friendly quick matches: QuickMatchWithFriends checks login and chat, resets Dealer's
 * static rules, picks an AI name and starts a coroutine that connects to Photon if needed, waits
 * for the lobby, then hands room creation to PhotonNetworkManager. CreateRoom copies the current
 * Dealer statics into room properties, so rules must be set before it runs.
 */
using UnityEngine;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using static PlayFabControls;

#region Create Room

public class CTRoomManager : MonoBehaviour 
{	
	static CTRoomManager roomManager;

	/// <summary>
	/// Finds the instance lazily by scene search when Awake has not yet stored one; it logs an
	/// error and returns null if none exists.
	/// </summary>
	public static CTRoomManager RM
	{
		get
		{
			if (!roomManager) 
			{
				roomManager = FindObjectOfType (typeof(CTRoomManager)) as CTRoomManager;
				if (!roomManager)
					Debug.LogError ("There needs to be one active CTRoomManager script on a GameObject in your scene.");
			}
			return roomManager;
		}
	}

	void Awake ()
	{
		// A later Awake overwrites any earlier stored instance.
		roomManager = this;		
	}

	// QUICK MATCH
	public void QuickMatchWithFriends()
	{
		// Without a chat ID the room name below would be empty, so these checks guard the
		// coroutine's inputs.
		if (!PFC.IsPlayFabLoggedIn || !CT_Chat.ChatInstance.isConnectedToChat)
			return;

		if(string.IsNullOrEmpty(CT_Chat.ChatInstance.playerChatID))
		{
			Debug.LogError("string.IsNullOrEmpty(CT_Chat.ChatInstance.playerChatID)");
			return;
		}

		// Any current room is left first, and offline mode is cleared so a real server connection
		// is used.
		if (PhotonNetwork.inRoom) 
			PhotonNetwork.LeaveRoom (true);

		PhotonNetwork.offlineMode = false;

		SetQuickMatchRules ();
		string[] aiNameArray = {"Akil", "Humayra", "Ganbataar", "Bat-Erdene", "Zolin", "Icnoyotl", "Ganbataar", "Ami", "Soke Rin"};
		// Int Random.Range excludes the upper bound, so each of the 9 entries is equally likely
		// and the name listed twice comes up 2 times in 9.
		string aiName = aiNameArray[Random.Range(0,aiNameArray.Length)];

		PhotonNetworkManager.PNM.SelectedMatchmakingType = PhotonNetworkManager.MatchmakingType.MATCHTYPE_FRIENDLY;
		PhotonNetworkManager.PNM.SelectedRankedTourneyType = PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_FRIENDLY;

		// The room is named after the player's chat ID, is private, holds 2 players and has 1 AI.
		StartCoroutine (WaitJoinLobbyCreateRoom (CT_Chat.ChatInstance.playerChatID, true, 2, 1, aiName));
	}
	
	// room creation and matchmaking functions
	IEnumerator WaitJoinLobbyCreateRoom(string roomName, bool isPrivate, int maxPlayers, int numAI, string aiName, string loadSaveName = "")
	{
		if (!PhotonNetwork.insideLobby) 
		{
			PhotonNetwork.autoJoinLobby = true;
			PhotonNetwork.automaticallySyncScene = true;
			PhotonNetwork.playerName = PlayerProperties.PlayerProp.myName;
			// The string passed is the game version; Photon only matches clients that use the same
			// one.
			PhotonNetwork.ConnectUsingSettings ("F6");
			Debug.Log ("!!!!!!!!!!!!!!!!! ConnectUsingSettings !!!!!!!!!!!!!!!!!!!!!!!!!!!");
		}

		// One WaitForSeconds is reused, and the loop polls every 0.1 s until the lobby is joined.
		WaitForSeconds wait = new WaitForSeconds (0.1f);
		while (!PhotonNetwork.insideLobby) 
		{
			yield return wait;
		}

		Debug.Log("Creating Room : " + roomName);
		PhotonNetworkManager.PNM.CreateRoom (roomName, isPrivate, maxPlayers, numAI, aiName, loadSaveName); // Creates Default Room (has to be called after the lobby is joined)
	}

	// Creates custom pun room
	public void CreateRoom(string roomName, bool isPrivate, int maxPlayers, int numAI, string aiName, string loadSaveName = "")
	{

		// If we are creating a room with only one player, add the AI name here.
		if(numAI == 1)
		{
			// Slot 2 of the player arrays holds the AI seat; it is filled only when numAI is
			// exactly 1.
			PhotonNetworkManager.PNM.gamePlayersNames[2] = aiName;
			PhotonNetworkManager.PNM.gamePlayersNetworkID[2] = "-1"; // an offline ID
		}

		PlayerProperties.PlayerProp.NUM_AI_PLAYERS = numAI;

		// Private rooms are hidden from lobby listings; an empty room closes at once, and a player
		// may be inactive for 30 s before removal.
		RoomOptions roomOptions = new RoomOptions () { IsVisible = !isPrivate, MaxPlayers = (byte)maxPlayers, EmptyRoomTtl = 0, PlayerTtl = 30000};
		roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();

		roomOptions.CustomRoomProperties.Add ("GS", false);

		roomOptions.CustomRoomProperties.Add ("WS", Dealer.WINNING_SCORE);
		roomOptions.CustomRoomProperties.Add ("DW", Dealer.DOUBLIN_WINS);

		roomOptions.CustomRoomProperties.Add ("JC", Dealer.CATCH_AWARD_NAME0);
		roomOptions.CustomRoomProperties.Add ("JD", Dealer.CATCH_AWARD_NAME1);

		roomOptions.CustomRoomProperties.Add ("MB", Dealer.MAX_BAGS);
		roomOptions.CustomRoomProperties.Add ("LB", Dealer.LOSE_BAG_NAME0);
		roomOptions.CustomRoomProperties.Add ("NB", Dealer.BAGS_ADD_NEGATIVE_SCORE);

		roomOptions.CustomRoomProperties.Add ("B6", Dealer.MAX_BLIND6);

		roomOptions.CustomRoomProperties.Add ("SL", -1);
		int randomTable = PlayerProperties.PlayerProp.GetTableTopBasedOnCardDeck();
		Debug.Log ("roomOptions.CustomRoomProperties.Add (RoomProperty.TABLETOP, randomTable): " + randomTable);
		roomOptions.CustomRoomProperties.Add ("TT", randomTable);
		roomOptions.CustomRoomProperties.Add ("DC", PlayerProperties.PlayerProp.DeckOfCardsID);

		// The lobby-visible keys differ by case: a loaded save exposes SN but not TT, and a new
		// game exposes TT but not SN.
		if (loadSaveName != string.Empty)
		{
			roomOptions.CustomRoomProperties.Add ("SN", loadSaveName);
			roomOptions.CustomRoomPropertiesForLobby = new string[]{"WS", "DW", "SN", "GS", "SL"};
		} 
		else 
		{
			roomOptions.CustomRoomPropertiesForLobby = new string[]{"WS", "DW", "GS", "SL", "TT"};
		}

		PhotonNetwork.CreateRoom (roomName, roomOptions, TypedLobby.Default);
	}
	
	/// <summary>
	/// Static Dealer fields are shared, so these values stay in force for any later room until
	/// changed.
	/// </summary>
	public void SetQuickMatchRules()
	{
		Dealer.WINNING_SCORE = 300;
		Dealer.WINNING_HANDS = 0;
		Dealer.BLIND_SIX_MIN = 50;
		Dealer.DOUBLIN_WINS = 3;
		Dealer.WINNING_HANDS = 0;
		Dealer.MAX_BAGS = 5;
		Dealer.MAX_JACKS = 1;
		Dealer.BAGOUT_PENALTY = -50;
		Dealer.CATCH_AWARD_MAX = 10;
		Dealer.MAX_BLIND6 = 1;
		Dealer.CATCH_BAG_PENALTY = -10;
		Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
		Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
		Dealer.CATCH_AWARD_NAME1 = "null";
		Dealer.LOSE_BAG_NAME0 = "null";
		Dealer.LOSE_BAG_AWARD = -1;
	}

	/// <summary>
	/// Thresholds split Random.value into about 30%, 30% and 40%; for example, 0.45 passes the
	/// second test and gives table 1.
	/// </summary>
	public int getRandomTable()
	{
		float randomNum = Random.value;
		
		if (randomNum <= 0.3f)
			return 0;
		else if (randomNum <= 0.6f)
			return 1;
		else
			return 2;
	}
}
#endregion
