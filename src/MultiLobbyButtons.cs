/*
 * Drives the multiplayer lobby screen: its panels, room creation and joining over Photon, the AI
 * opponent choice for custom tables, table rules written into static Dealer fields, the list of
 * multiplayer saves, the small chat panel and ranked matchmaking. Awake publishes the instance in
 * MLB and restores the auto-chat toggle. OnEnable and Start both run InitialItems, which resets
 * the opponent slots and pushes the slider and toggle values into Dealer. Creating or loading a
 * room waits in a coroutine until Photon reports a lobby, then hands the work to
 * PhotonNetworkManager.PNM. Saves are binary files under persistentDataPath/Multiplayer, and the
 * static MULTI_SAVE_FILE_NAME holds the one picked in the list.
 */
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using PlayFab;

public class MultiLobbyButtons : MonoBehaviour
{
    [SerializeField]
    private GameObject MultiplayerPanel;
    [SerializeField]
    private Text UserName;
    [SerializeField]
    private InputField IF_NameTheRoom;
    [SerializeField]
    private Toggle T_SetPrivate;
    [SerializeField]
    private GameObject PlayerIDInfo;
    [SerializeField]
    private GameObject OpponentsPanel;
    /// <summary>
    /// Name sent as the AI opponent when slot 1 holds an AI; getOpponentName replaces it whenever a
    /// character is picked for that slot.
    /// </summary>
    private string Opponent1Name = "Mico";
    private string Opponent2Name = "Grandfather";
    /// <summary>
    /// Seats per table. CreateRoom asks for 3 human seats with no AI, or 2 human seats plus 1 AI,
    /// and a loaded save gets 3 minus its stored human count as AI players.
    /// </summary>
    private const int MaxHumanPlayers = 3;
    [SerializeField]
    GameObject[] OpponentButtons;
    [SerializeField]
    Image Opponent1;
    [SerializeField]
    Image Opponent2;
    [SerializeField]
    Sprite[] OpponentList;
    [SerializeField]
    GameObject HumanPlayer1;
    [SerializeField]
    GameObject HumanPlayer2;
    /// <summary>
    /// Which slot the opponent picker is filling: 1 means slot 1, and any other value means slot 2.
    /// </summary>
    private int setOpponent;
    private int Opponent1ID;
    /// <summary>
    /// InitialItems replaces this starting value with BLANK_CHARACTER_PANEL, and OnEnable runs
    /// InitialItems before any opponent can be picked.
    /// </summary>
    private int Opponent2ID = 1;
    /// <summary>
    /// Character index held by the other slot when the picker opens, so that SetRandomOpponent
    /// never puts the same character in both slots.
    /// </summary>
    private int potentialRandom;
    /// <summary>
    /// Index into OpponentList of the empty picture shown for a human seat, so OpponentList needs
    /// at least 13 sprites.
    /// </summary>
    private const int BLANK_CHARACTER_PANEL = 12;
    /// <summary>
    /// Name passed to room creation as the AI player; it stays empty while both slots are human.
    /// </summary>
    private string AIOpponentsName = string.Empty;
    /// <summary>
    /// True once a slot has been given to an AI. setOpponent1 and setOpponent2 read it to allow
    /// only one AI slot, and CreateRoom reads it to size the room.
    /// </summary>
    private bool AIPlayer;
    /// <summary>
    /// Handle of the coroutine that waits for the lobby before a room is made, kept so that
    /// CancelRoom can stop it.
    /// </summary>
    private Coroutine waitLobbyCreateRoom;
    [SerializeField]
    private Text WinningScore;
    [SerializeField]
    private Slider WinningScoreSlider;
    [SerializeField]
    private Text TourneyWins;
    [SerializeField]
    private Slider TourneyWinsSlider;
    [SerializeField]
    private Text BagsText;
    [SerializeField]
    private Slider TourneyBagsSlider;
    [SerializeField]
    private Text Blind6Text;
    [SerializeField]
    private Slider Blind6Slider;
    [SerializeField]
    private InputField PrivateRoomName;
    [SerializeField]
    private Toggle BagToggle;
    [SerializeField]
    private Toggle JackClubs;
    [SerializeField]
    private Toggle JackDiamonds;
    [SerializeField]
    private Toggle JackHearts;


    [SerializeField]
    private GameObject RoomListScroll;
    [SerializeField]
    private GameObject Skullwink;
    [SerializeField]
    private GameObject WaitingOnPlayers;
    /// <summary>
    /// Buttons built for the save list. They are kept so each can be destroyed before the list is
    /// rebuilt, and so they can be searched when one is selected.
    /// </summary>
    private List<GameObject> saveGameList = new List<GameObject>();
    [SerializeField]
    private GameObject MenuPanel;
    [SerializeField]
    private GameObject CreateTablePanel;
    [SerializeField]
    private Button CreateTableButton;
    [SerializeField]
    private GameObject LoadMultiPanel;
    [SerializeField]
    private GameObject LoadGameParent;
    [SerializeField]
    private GameObject MultiSaveGameButton;
    /// <summary>
    /// File name of the save chosen in the list. An empty string means nothing is chosen, and
    /// SetNamedMultiPlayer uses that to decide between select and deselect.
    /// </summary>
    public static string MULTI_SAVE_FILE_NAME = string.Empty;
    [SerializeField]
    private Button CreateSavedRoom;
    [SerializeField]
    private Button DeleteSelectedButton;
    [SerializeField]
    private InputField IF_MultiSaveRoomName;
    //Chat system
    public static MultiLobbyButtons MLB;
    public Text ChatScrollViewText;
    public GameObject SmallChatPanel;
    public GameObject InputChatPanel;
    /// <summary>
    /// True from Awake until Start, so ToggleAutoConnectChat ignores the change event fired while
    /// Awake restores the toggle.
    /// </summary>
    private bool SetAwakeValues;
    [SerializeField]
    private GameObject PlayerInfoPanel;
    //RANKED MULTIPLAYER
    private string selectedRank = "rank200";

    /// <summary>
    /// Sets the auto-chat toggle from PlayerPrefs and publishes this instance as MLB. A missing
    /// AUTOCHAT key reads as 0, which leaves the toggle off.
    /// </summary>
    void Awake()
    {
        // Set before the toggle changes. Assigning isOn a new value fires the toggle's change
        // event, and ToggleAutoConnectChat must not replay the click sound or rewrite the
        // preference for a value that came from storage.
        SetAwakeValues = true;
        SmallChatPanel.transform.Find("AutoJoinChatToggle").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("AUTOCHAT") == 1;
        MLB = this;
    }

    // Use this for initialization
    void Start()
    {
        // Clearing the flag here lets later toggle changes count as player input. InitialItems
        // then runs again after the call from OnEnable, so the panel is reset before it is hidden.
        SetAwakeValues = false;
        InitialItems();
        MultiplayerPanel.SetActive(false);
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/MultiVersion").GetComponent<Text>().text = "V: F6";
    }

    /// <summary>
    /// This method and the next four find the DailyAchievement component under the ranked panel by
    /// path on each call and pass the call on unchanged.
    /// </summary>
    public void UpdateUserDailyAchStartTime()
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/DailyAchievement").GetComponent<DailyAchievement>().UpdateUserDailyAchStartTime();
    }
    public void CheckDailyAchievments(GetPlayerCombinedInfoResultPayload result)
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/DailyAchievement").GetComponent<DailyAchievement>().DisplayUserDailyAchStartTime(result);
    }
    public void CheckPaidDailyStarted(GetPlayerCombinedInfoResultPayload result)
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/DailyAchievement").GetComponent<DailyAchievement>().CheckPaidDailyStarted(result);
    }
    public void SetPaidDailyStarted(bool bvalue)
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/DailyAchievement").GetComponent<DailyAchievement>().SetPaidDailyStarted(bvalue);
    }
    public void SetAwardTicketTime(DateTime result)
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/DailyAchievement").GetComponent<DailyAchievement>().SetAwardTicketTime(result);
    }
    /// <summary>
    /// Flips the create-or-join menu. Opening it closes the create-table form and plays the chat
    /// panel's MoveUp trigger without expanding the chat.
    /// </summary>
    public void ToggleCreateOrJoinPanel()
    {
        MenuPanel.SetActive(!MenuPanel.activeSelf);
        if (MenuPanel.activeSelf)
        {
            CreateTablePanel.SetActive(false);
            CutthroatChatMoveUpTad();
        }
    }

    /// <summary>
    /// Opening the create-table form fills in the favourite room name and turns Skullwink off, but
    /// only if the room list was showing. It then hides the room list and the menu and hides the
    /// chat panel.
    /// </summary>
    public void ToggleCreateTablePanel()
    {
        CreateTablePanel.SetActive(!CreateTablePanel.activeSelf);
        if (CreateTablePanel.activeSelf)
        {
            CheckFavRoomName();
            if (RoomListScroll.activeSelf)
            {
                ToggleSkullwink(false);
            }
            RoomListScroll.SetActive(false);
            MenuPanel.SetActive(false);
            CutthroatChatMinimize();
        }
    }

    /// <summary>
    /// Needs a PlayFab login; without one, only a help bubble is shown. On the start screen the
    /// panel opens on the ranked view and is registered as LobbyButtons' current panel. Elsewhere
    /// it opens on the lobby menu. Closing it in either case disconnects from Photon if a
    /// connection is open.
    /// </summary>
    public void ToggleLobbyManager()
    {
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            if (LevelManager.LM.IsAtStartScreen)
            {
                MultiplayerPanel.SetActive(!MultiplayerPanel.activeSelf);
                if (MultiplayerPanel.activeSelf)
                {
                    LobbyButtons.LB.CurrentOpenPanel = MultiplayerPanel;
                    ReOpenRankedMultiplayer();
                }
                else
                {
                    LobbyButtons.LB.CurrentOpenPanel = null;
                    if (PhotonNetwork.connected)
                    {
                        PhotonNetworkManager.PNM.DisconnectFromPhoton();
                    }
                }
            }
            else
            {
                MultiplayerPanel.SetActive(!MultiplayerPanel.activeSelf);
                if (MultiplayerPanel.activeSelf)
                {
                    ReOpenLobbyManager();
                }
                else
                {
                    if (PhotonNetwork.connected)
                    {
                        PhotonNetworkManager.PNM.DisconnectFromPhoton();
                    }
                }
            }
        }
        else
        {
            HelpBubbles.HB.NotLoggedInHelp();
        }
    }

    /// <summary>
    /// Returns the lobby to its menu. The waiting panel, room list, create form and load panel are
    /// hidden, and Skullwink is hidden first when the room list was up. The menu itself is not
    /// shown in the scene named ForwardStart.
    /// </summary>
    public void ReOpenLobbyManager()
    {
        if (PlayerProperties.PlayerProp.myName != "You" && string.IsNullOrEmpty(PlayerProperties.PlayerProp.myName))
        {
        }

        WaitingOnPlayers.SetActive(false);
        if (RoomListScroll.activeSelf)
        {
            Debug.Log("ToggleSkullwink off");
            ToggleSkullwink(false);
        }
        RoomListScroll.SetActive(false);
        CreateTablePanel.SetActive(false);
        LoadMultiPanel.SetActive(false);
        if (SceneManager.GetActiveScene().name != "ForwardStart")
        {
            MenuPanel.SetActive(true);
            CutthroatChatMoveUpTad();
        }
    }

    /// <summary>
    /// Adds increment to the local play currency and redraws the Diamonds counter with N0
    /// formatting. That format uses the current culture's group separator, so 12345 shows as 12,345
    /// under an English culture.
    /// </summary>
    public void IncrementPlayCurrency(int increment)
    {
        PlayerProperties.PlayerProp.myStats.playCurrency += increment;
        PlayerInfoPanel.transform.Find("DiamondsCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString("N0");
    }
    /// <summary>
    /// Has the same effect as IncrementPlayCurrency; a negative amount lowers the stored value.
    /// </summary>
    public void UpdatePlayCurrency(int amount)
    {
        PlayerProperties.PlayerProp.myStats.playCurrency += amount;
        PlayerInfoPanel.transform.Find("DiamondsCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString("N0");
    }
    /// <summary>
    /// Only redraws the counter; the stored amount is not changed.
    /// </summary>
    public void UpdatePlayCurrency()
    {
        PlayerInfoPanel.transform.Find("DiamondsCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString("N0");
    }
    public void UpdateVanityCurrency()
    {
        PlayerInfoPanel.transform.Find("SpadesCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.vanityCurrency.ToString("N0");
    }
    public void UpdateAllCurrency()
    {
        PlayerInfoPanel.transform.Find("DiamondsCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString("N0");
        PlayerInfoPanel.transform.Find("SpadesCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.vanityCurrency.ToString("N0");
    }
    public void UpdateRechargeTimer(DateTime recharge)
    {
        PlayerInfoPanel.transform.Find("RechargeImage/Recharge").GetComponent<CTUpdateTimer>().BeginTimer(recharge);
    }
    /// <summary>
    /// Refreshes both counters and the name field from local data. Through SetInputFieldToUsersName
    /// this also replaces the title text with the rank title.
    /// </summary>
    public void UpdateOfflinePlayerData()
    {
        PlayerInfoPanel.transform.Find("DiamondsCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString("N0");
        PlayerInfoPanel.transform.Find("SpadesCount/Text").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.vanityCurrency.ToString("N0");
        SetInputFieldToUsersName();
    }

    /// <summary>
    /// On the start screen the cost text follows the login state. Logged in, it shows the last
    /// selectedRank, which survives closing and reopening, and the login button is disabled. Logged
    /// out, it shows the login prompt and the login button is enabled.
    /// </summary>
    public void ReOpenRankedMultiplayer()
    {
        if (PlayerProperties.PlayerProp.myName != "You" && string.IsNullOrEmpty(PlayerProperties.PlayerProp.myName))
        {
        }
        if (LevelManager.LM.IsAtStartScreen)
        {
            if (PlayFabControls.PFC.IsPlayFabLoggedIn)
            {
                SetRankedPlayText(selectedRank);
                MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/LogInPlayFab").GetComponent<Button>().interactable = false;
            }
            else
            {
                SetRankedPlayText("needlog");
                MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/LogInPlayFab").GetComponent<Button>().interactable = true;
            }
        }
        WaitingOnPlayers.SetActive(false);

        CutthroatChatMoveUpTad();
    }

    /// <summary>
    /// Opening the room list hides the menu, fills in the private-room field, shows Skullwink, asks
    /// PhotonNetworkManager for a fresh list and hides the chat panel. Closing it changes nothing
    /// else.
    /// </summary>
    public void ToggleRoomList()
    {
        RoomListScroll.SetActive(!RoomListScroll.activeSelf);
        if (RoomListScroll.activeSelf)
        {
            MenuPanel.SetActive(false);
            CheckFavPrivateRoomName();
            Debug.Log("ToggleSkullwink on");
            ToggleSkullwink(true);
            PhotonNetworkManager.PNM.RefreshRoomList(false);
            CutthroatChatMinimize();
        }
    }

    /// <summary>
    /// SetActive is called only when the state differs. The GotoCreate button is set on every call,
    /// so a call that leaves showCreateButton at its default hides it.
    /// </summary>
    public void ToggleSkullwink(bool active, bool showCreateButton = false)
    {
        if (Skullwink.activeSelf != active)
        {
            Skullwink.SetActive(active);
        }
        RoomListScroll.transform.Find("RoomListScroll/Scroll View/GotoCreate").gameObject.SetActive(showCreateButton);
    }

    public bool IsWaitingPanelActive()
    {
        return WaitingOnPlayers.activeSelf;
    }

    /// <summary>
    /// Flips the waiting panel. When opening with delayShow true, the panel stays hidden but is
    /// still filled in and the other panels are hidden, so ShowWaitingPanel can show it later. A
    /// closing call forces delayShow off, so nothing below runs.
    /// </summary>
    public void ToggleWaitingPanel(string roomName, bool joinRoom = false, string waitingText = "", bool hideFB = false, bool delayShow = false)
    {
        bool active = !WaitingOnPlayers.activeSelf;

        if (active)
        {
            if (!delayShow)
            {
                WaitingOnPlayers.SetActive(true);
            }
        }
        else
        {
            delayShow = false;
            WaitingOnPlayers.SetActive(false);
        }

        // Example: the panel is hidden and delayShow is true. active is true, the panel stays
        // hidden, delayShow keeps this block running, the texts are set and social sign-in is
        // toggled with true.
        if (WaitingOnPlayers.activeSelf || delayShow)
        {
            RoomListScroll.SetActive(false);
            CreateTablePanel.SetActive(false);
            LoadMultiPanel.SetActive(false);
            WaitingOnPlayers.transform.Find("WaitingImage/RoomName/RoomNameText").GetComponent<Text>().text = roomName;
            // The friends list is shown only to the master client of a joined room, and only when
            // hideFB is false. When joinRoom is false, the list is left as it was.
            if (joinRoom)
            {
                if (PhotonNetwork.isMasterClient && !hideFB)
                {
                    WaitingOnPlayers.transform.Find("FBFriends").gameObject.SetActive(true);
                }
                else
                {
                    WaitingOnPlayers.transform.Find("FBFriends").gameObject.SetActive(false);
                }
            }
            // An explicit waitingText is used first. Otherwise the text depends on whether this is
            // a join or a newly created room waiting for others.
            if (!string.IsNullOrEmpty(waitingText))
            {
                WaitingOnPlayers.transform.Find("WaitingImage/WaitingText").GetComponent<Text>().text = waitingText;
            }
            else
            {
                if (joinRoom)
                {
                    WaitingOnPlayers.transform.Find("WaitingImage/WaitingText").GetComponent<Text>().text = "Waiting on Players to Connect...";
                }
                else
                {
                    WaitingOnPlayers.transform.Find("WaitingImage/WaitingText").GetComponent<Text>().text = "Waiting on Players to Join...";
                }
            }

            // Only the delayed case toggles social sign-in on; ShowWaitingPanel switches it off
            // when the panel is finally shown.
            if (delayShow)
            {
                LobbyButtons.LB.ToggleSocialSignIn(true);
            }
        }
    }

    public void SetOpponentImage(Sprite thisSprite)
    {
        WaitingOnPlayers.transform.Find("Opponent1Image").GetComponent<Image>().sprite = thisSprite;
    }

    public void SetWaitingPanel(bool setPanel)
    {
        WaitingOnPlayers.SetActive(setPanel);
    }

    public void ShowWaitingPanel()
    {
        WaitingOnPlayers.SetActive(true);
        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    /// <summary>
    /// Changes the message only while the panel is up; the default empty text blanks it.
    /// </summary>
    public void ChangeWaitingPanel(string waitingText = "")
    {
        if (WaitingOnPlayers.activeSelf)
        {
            RoomListScroll.SetActive(false);
            CreateTablePanel.SetActive(false);
            LoadMultiPanel.SetActive(false);
            WaitingOnPlayers.transform.Find("WaitingImage/WaitingText").GetComponent<Text>().text = waitingText;
        }
    }

    /// <summary>
    /// Runs after Awake and before Start on the first enable, and again each time the object is
    /// re-enabled, so every reopening resets the opponents and the rule values.
    /// </summary>
    void OnEnable()
    {
        InitialItems();
    }

    /// <summary>
    /// A non-empty name becomes the favourite and enables table creation. An empty field is filled
    /// back with the favourite, and the button is left unchanged.
    /// </summary>
    public void RoomNameChanged()
    {
        if (!string.IsNullOrEmpty(IF_NameTheRoom.text))
        {
            PlayerProperties.PlayerProp.favRoomName = IF_NameTheRoom.text;
            CreateTableButton.interactable = true;
        }
        else
        {
            IF_NameTheRoom.text = PlayerProperties.PlayerProp.favRoomName;
        }
    }

    /// <summary>
    /// The create button stays disabled until a favourite name exists.
    /// </summary>
    public void CheckFavRoomName()
    {
        if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.favRoomName))
        {
            IF_NameTheRoom.text = PlayerProperties.PlayerProp.favRoomName;
            CreateTableButton.interactable = true;
        }
        else
        {
            CreateTableButton.interactable = false;
        }
    }

    /// <summary>
    /// Only fills in the name; the create-saved-room button is left to SetNamedMultiPlayer and
    /// SetMultiPlayerRoomName.
    /// </summary>
    public void CheckLoadFavRoomName()
    {
        if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.favRoomName))
        {
            IF_MultiSaveRoomName.text = PlayerProperties.PlayerProp.favRoomName;
        }
    }

    /// <summary>
    /// Join is enabled only when a favourite name is stored.
    /// </summary>
    public void CheckFavPrivateRoomName()
    {
        if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.favRoomName))
        {
            PrivateRoomName.text = PlayerProperties.PlayerProp.favRoomName;
            RoomListScroll.transform.Find("RoomListScroll/PrivateRoom/JoinRoomButton").gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            RoomListScroll.transform.Find("RoomListScroll/PrivateRoom/JoinRoomButton").gameObject.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Resets the lobby for a fresh visit: the rank line, the chosen AI opponent, both slots back
    /// to the blank picture with the human marker, and the Dealer rule values taken from the
    /// current UI.
    /// </summary>
    public void InitialItems()
    {
        UserName.text = PlayerProperties.PlayerProp.myName;
        int xp = SocialAPI.SocialMe.GetNextRankValue();
        Debug.Log("7777777777777777777777777777777777777777 Next Rank xp = :" + xp);
        // A next-rank value above 0 gives a progress line, such as "Rank XP: 150/400" for 150
        // current and 400 needed. A value of 0 or less shows "Max Rank".
        if (xp > 0)
        {
            PlayerIDInfo.transform.Find("PlayerTitle/Text").GetComponent<Text>().text = "Rank XP: " + PlayerProperties.PlayerProp.myStats.multiPlayerXP + "/" + xp;
        }
        else
        {
            PlayerIDInfo.transform.Find("PlayerTitle/Text").GetComponent<Text>().text = "Max Rank";
        }
        PlayerIDInfo.transform.Find("PlayerTitle/FillRank").GetComponent<Image>().fillAmount = SocialAPI.SocialMe.GetMultiRankPercent();

        // Clearing both here means a reopened lobby creates a room with no AI unless a slot is
        // chosen again.
        AIOpponentsName = string.Empty;
        AIPlayer = false;
        RoomListScroll.SetActive(false);
        LoadMultiPanel.SetActive(false);
        Opponent1.sprite = OpponentList[BLANK_CHARACTER_PANEL];
        Opponent1ID = BLANK_CHARACTER_PANEL;
        HumanPlayer1.SetActive(true);
        Opponent2.sprite = OpponentList[BLANK_CHARACTER_PANEL];
        Opponent2ID = BLANK_CHARACTER_PANEL;
        HumanPlayer2.SetActive(true);
        SetDefaultDealerValues();

        SetUpLogInText();
    }

    /// <summary>
    /// The label shows "LogIn" until the chat reports a connection.
    /// </summary>
    public void SetUpLogInText()
    {
        if (!CT_Chat.ChatInstance.isConnectedToChat)
        {
            SmallChatPanel.transform.Find("ExpandChat/Text").GetComponent<Text>().text = "LogIn";
        }
        else
        {
            SmallChatPanel.transform.Find("ExpandChat/Text").GetComponent<Text>().text = "Cutthroat Lobby";
        }
    }

    public void SetupFBPlayerNameInput()
    {
        UserName.text = PlayerProperties.PlayerProp.myName;
    }

    public void SetupPlayerImage(Image setSprite)
    {
        PlayerIDInfo.transform.Find("PlayerPicPanel/MyImage").GetComponent<Image>().sprite = setSprite.sprite;
    }
    public void SetupPlayerSprite(Sprite setSprite)
    {
        PlayerIDInfo.transform.Find("PlayerPicPanel/MyImage").GetComponent<Image>().sprite = setSprite;
    }
    /// <summary>
    /// Names shorter than two characters are refused and the field is set back to the stored name.
    /// An accepted name is passed to Photon through SetLocalPlayersName.
    /// </summary>
    public void SetUsersName()
    {
        if (!string.IsNullOrEmpty(UserName.text) && UserName.text.Length >= 2)
        {
            PlayerProperties.PlayerProp.myName = UserName.text;
            PhotonNetworkManager.PNM.SetLocalPlayersName();
            Debug.Log("Users name changed to: " + PlayerProperties.PlayerProp.myName);
        }
        else
        {
            UserName.text = PlayerProperties.PlayerProp.myName;
        }
    }

    /// <summary>
    /// Overwrites the same title text that InitialItems fills with rank XP, putting the rank title
    /// there instead.
    /// </summary>
    public void SetInputFieldToUsersName()
    {
        UserName.text = PlayerProperties.PlayerProp.myName;
        PlayerIDInfo.transform.Find("PlayerTitle/Text").GetComponent<Text>().text = SocialAPI.SocialMe.GetMultiRankTitle();
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<SetInputFieldToUsersName: " + UserName.text);
    }

    /// <summary>
    /// The literal text "Create Room..." is refused like an empty name. The waiting panel opens
    /// first, then any current room is left and offline mode is turned off before the lobby wait
    /// starts.
    /// </summary>
    public void CreateRoom()
    {
        if (!string.IsNullOrEmpty(IF_NameTheRoom.text) && IF_NameTheRoom.text != "Create Room...")
        {
            ToggleWaitingPanel(IF_NameTheRoom.text);
            if (PhotonNetwork.inRoom)
            {
                PhotonNetwork.LeaveRoom();
            }
            PhotonNetwork.offlineMode = false;
            // With an AI chosen, the room is requested for 2 players plus 1 AI named
            // AIOpponentsName; with none, it is requested for 3 players and 0 AI.
            waitLobbyCreateRoom = StartCoroutine(WaitJoinLobbyCreateRoom(IF_NameTheRoom.text, T_SetPrivate.isOn, AIPlayer ? MaxHumanPlayers - 1 : MaxHumanPlayers, AIPlayer ? 1 : 0, AIOpponentsName));
        }
    }

    /// <summary>
    /// Starts a Photon connection only when not already in a lobby, with autoJoinLobby on so the
    /// connection enters a lobby. It then polls every 0.1 s until insideLobby is true before
    /// PhotonNetworkManager creates the room. The wait has no limit of its own; CancelRoom ends it
    /// through waitLobbyCreateRoom.
    /// </summary>
    IEnumerator WaitJoinLobbyCreateRoom(string roomName, bool isPrivate, int maxPlayers, int numAI, string aiName, string loadSaveName = "")
    {
        if (!PhotonNetwork.insideLobby)
        {
            PhotonNetwork.autoJoinLobby = true;
            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.playerName = PlayerProperties.PlayerProp.myName;
            PhotonNetwork.ConnectUsingSettings("F6");
            Debug.Log("!!!!!!!!!!!!!!!!! ConnectUsingSettings !!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }
        // One WaitForSeconds object is reused for every poll, so the loop does not allocate a new
        // one each time.
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (!PhotonNetwork.insideLobby)
        {
            yield return wait;
        }
        PhotonNetworkManager.PNM.CreateRoom(roomName, isPrivate, maxPlayers, numAI, aiName, loadSaveName);
    }

    /// <summary>
    /// Uses the room name from the load panel. The waiting panel opens as a join with the friends
    /// list hidden, and the lobby wait ends in LoadNamedMultiPlayer, which reads the save named by
    /// MULTI_SAVE_FILE_NAME.
    /// </summary>
    public void CreateSaveRoom()
    {
        if (!string.IsNullOrEmpty(IF_MultiSaveRoomName.text))
        {
            ToggleWaitingPanel(IF_MultiSaveRoomName.text, true, string.Empty, true);
            if (PhotonNetwork.inRoom)
            {
                PhotonNetwork.LeaveRoom();
            }
            PhotonNetwork.offlineMode = false;
            waitLobbyCreateRoom = StartCoroutine(WaitJoinLobbyCreateSavedRoom());
        }
    }

    /// <summary>
    /// Polls the same way as WaitJoinLobbyCreateRoom. Scene syncing is turned on whether or not a
    /// connection is started here.
    /// </summary>
    IEnumerator WaitJoinLobbyCreateSavedRoom()
    {
        PhotonNetwork.automaticallySyncScene = true;
        if (!PhotonNetwork.insideLobby)
        {
            PhotonNetwork.playerName = PlayerProperties.PlayerProp.myName;
            PhotonNetwork.ConnectUsingSettings("F6");
            Debug.Log("!!!!!!!!!!!!!!!!! ConnectUsingSettings !!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (!PhotonNetwork.insideLobby)
        {
            yield return wait;
        }
        LoadNamedMultiPlayer();
    }

    /// <summary>
    /// ToggleWaitingPanel flips the panel, so calling this while the panel is shown hides it. It
    /// then drops any room, clears the load and reconnect flags and the matchmaking type, and
    /// returns the lobby to its menu.
    /// </summary>
    public void CancelRoom()
    {
        ToggleWaitingPanel(string.Empty);
        // A room still waiting on the lobby is not made.
        if (waitLobbyCreateRoom != null)
        {
            StopCoroutine(waitLobbyCreateRoom);
        }
        // Disconnects rather than only leaving the room. After this insideLobby is false, so the
        // next room creation starts a new connection through ConnectUsingSettings.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.Disconnect();
        }
        PlayerProperties.PlayerProp.ResetLoadType();
        PlayerProperties.PlayerProp.LOAD_MULTI_SAVED = false;
        PlayerProperties.PlayerProp.loadType = LoadType.NO_LOAD;
        PlayerProperties.PlayerProp.NUM_AI_PLAYERS = 0;
        PlayerProperties.PlayerProp.RECONNECTING = false;
        PhotonNetworkManager.PNM.SelectedMatchmakingType = PhotonNetworkManager.MatchmakingType.MATCHTYPE_NONE;
        ReOpenLobbyManager();
    }

    /// <summary>
    /// Makes the slot named by setOpponent human again. The AI flag and name are cleared only when
    /// both slots show the human marker. Example: slot 1 is AI and slot 2 is human; resetting slot
    /// 1 leaves both human and clears AIPlayer.
    /// </summary>
    public void SetHumanPlayer()
    {
        if (setOpponent == 1)
        {
            Opponent1.sprite = OpponentList[BLANK_CHARACTER_PANEL];
            Opponent1ID = BLANK_CHARACTER_PANEL;
            HumanPlayer1.SetActive(true);
        }
        else
        {
            Opponent2.sprite = OpponentList[BLANK_CHARACTER_PANEL];
            Opponent2ID = BLANK_CHARACTER_PANEL;
            HumanPlayer2.SetActive(true);
        }
        if (AIPlayer && HumanPlayer1.activeSelf && HumanPlayer2.activeSelf)
        {
            AIPlayer = false;
            AIOpponentsName = string.Empty;
        }
        OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
    }

    /// <summary>
    /// The slider counts hundreds, so a value of 5 gives the text "500" and a WINNING_SCORE of 500.
    /// The Dealer value is parsed from the text, so the shown value and the stored value match.
    /// </summary>
    public void changeWinningScore()
    {
        WinningScore.text = (WinningScoreSlider.value * 100).ToString();
        Dealer.WINNING_SCORE = int.Parse(WinningScore.text);
    }

    /// <summary>
    /// Same pattern without scaling: the slider value becomes DOUBLIN_WINS through its text.
    /// </summary>
    public void changeTourneyWins()
    {
        TourneyWins.text = TourneyWinsSlider.value.ToString();
        Dealer.DOUBLIN_WINS = int.Parse(TourneyWins.text);
    }

    /// <summary>
    /// Pushes the current UI values into the static Dealer settings. The Jack toggles change
    /// MAX_JACKS by one each call, so it is then set to the number of Jacks switched on.
    /// </summary>
    public void SetDefaultDealerValues()
    {
        Dealer.WINNING_SCORE = int.Parse(WinningScore.text);
        Dealer.DOUBLIN_WINS = int.Parse(TourneyWins.text);
        // The bag slider is applied before toggleBagPenalty, so when the negative-score toggle is
        // on, its values replace the slider's.
        changeTourneyBags();
        changeBlind6();
        toggleBagPenalty();
        toggleJackHearts();
        toggleJackClubs();
        toggleJackDiamonds();
        Dealer.MAX_JACKS = (JackHearts.isOn ? 1 : 0) + (JackClubs.isOn ? 1 : 0) + (JackDiamonds.isOn ? 1 : 0);
    }

    /// <summary>
    /// Maps the slider to a bag rule. 0 gives MAX_BAGS 1000 with no penalty and the text "No Bags";
    /// 1 gives 5 bags and -50; 2 or more gives 10 bags and -100. The value is truncated first, so
    /// 1.7 counts as 1.
    /// </summary>
    public void changeTourneyBags()
    {
        if ((int)TourneyBagsSlider.value == 0)
        {
            Dealer.MAX_BAGS = 1000;
            Dealer.BAGOUT_PENALTY = 0;
            BagsText.text = "No Bags";
        }
        else if ((int)TourneyBagsSlider.value == 1)
        {
            Dealer.MAX_BAGS = 5;
            Dealer.BAGOUT_PENALTY = -50;
            BagsText.text = Dealer.MAX_BAGS.ToString();
        }
        else
        {
            Dealer.MAX_BAGS = 10;
            Dealer.BAGOUT_PENALTY = -100;
            BagsText.text = Dealer.MAX_BAGS.ToString();
        }
    }

    /// <summary>
    /// Slider -1 shows ∞ and stores MAX_BLIND6 as 0. Slider 0 shows None and stores -1. A positive
    /// value such as 3 is stored and shown as it is, and values below -1 also fall to that last
    /// branch.
    /// </summary>
    public void changeBlind6()
    {
        if ((int)Blind6Slider.value == -1)
        {
            Dealer.MAX_BLIND6 = 0;
            Blind6Text.text = "∞";
        }
        else if ((int)Blind6Slider.value == 0)
        {
            Dealer.MAX_BLIND6 = -1;
            Blind6Text.text = "None";
        }
        else
        {
            Dealer.MAX_BLIND6 = (int)Blind6Slider.value;
            Blind6Text.text = Dealer.MAX_BLIND6.ToString();
        }
    }

    /// <summary>
    /// Stores the toggle in Dealer, then recomputes the bag rule from it.
    /// </summary>
    public void toggleBagPenalty()
    {
        Dealer.BAGS_ADD_NEGATIVE_SCORE = BagToggle.isOn;
        setBagPenalty();
    }

    /// <summary>
    /// With BAGS_ADD_NEGATIVE_SCORE on, the bag slider is locked, the bag limit and penalty are
    /// cleared, and the text shows "-10/Bag". With it off, the slider is unlocked and its value is
    /// mapped as in changeTourneyBags.
    /// </summary>
    public void setBagPenalty()
    {
        if (Dealer.BAGS_ADD_NEGATIVE_SCORE)
        {
            TourneyBagsSlider.interactable = false;
            Dealer.MAX_BAGS = 1000;
            Dealer.BAGOUT_PENALTY = 0;
            BagsText.text = "-10/Bag";
        }
        else
        {
            TourneyBagsSlider.interactable = true;
            if ((int)TourneyBagsSlider.value == 0)
            {
                Dealer.MAX_BAGS = 1000;
                Dealer.BAGOUT_PENALTY = 0;
                BagsText.text = "No Bags";
            }
            else if ((int)TourneyBagsSlider.value == 1)
            {
                Dealer.MAX_BAGS = 5;
                Dealer.BAGOUT_PENALTY = -50;
                BagsText.text = Dealer.MAX_BAGS.ToString();
            }
            else
            {
                Dealer.MAX_BAGS = 10;
                Dealer.BAGOUT_PENALTY = -100;
                BagsText.text = Dealer.MAX_BAGS.ToString();
            }
        }
    }

    /// <summary>
    /// The Hearts toggle sets the lose-bag card name and award, using the string "null" and an
    /// award of 0 when off.
    /// </summary>
    public void toggleJackHearts()
    {
        if (JackHearts.isOn)
        {
            Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
            Dealer.LOSE_BAG_AWARD = -1;
            Dealer.MAX_JACKS++;
        }
        else
        {
            Dealer.LOSE_BAG_NAME0 = "null";
            Dealer.LOSE_BAG_AWARD = 0;
            Dealer.MAX_JACKS--;
        }
    }

    /// <summary>
    /// Clubs and Diamonds share CATCH_AWARD_MAX. Turning one off keeps 10 while the other is still
    /// on, and sets 0 only when both are off. Clubs fills name slot 0.
    /// </summary>
    public void toggleJackClubs()
    {
        if (JackClubs.isOn)
        {
            Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.MAX_JACKS++;
        }
        else
        {
            Dealer.CATCH_AWARD_NAME0 = "null";
            if (!JackDiamonds.isOn)
            {
                Dealer.CATCH_AWARD_MAX = 0;
            }
            Dealer.MAX_JACKS--;
        }
    }

    /// <summary>
    /// Diamonds fills catch-award name slot 1 and mirrors toggleJackClubs.
    /// </summary>
    public void toggleJackDiamonds()
    {
        if (JackDiamonds.isOn)
        {
            Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
            Dealer.CATCH_AWARD_MAX = 10;
            Dealer.MAX_JACKS++;
        }
        else
        {
            Dealer.CATCH_AWARD_NAME1 = "null";
            if (!JackClubs.isOn)
            {
                Dealer.CATCH_AWARD_MAX = 0;
            }
            Dealer.MAX_JACKS--;
        }
    }

    /// <summary>
    /// Opening the picker for slot 1 records slot 2's character as the one a random pick must
    /// avoid, and the reverse for slot 2. When the other slot is human, this value is 12, the blank
    /// picture.
    /// </summary>
    public void toggleOpponentsPanel(int Opponent)
    {
        if (Opponent == 1)
        {
            potentialRandom = Opponent2ID;
        }
        else
        {
            potentialRandom = Opponent1ID;
        }
        OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
    }

    /// <summary>
    /// Gives an opponent button a grey, half-transparent disabled colour once; the flag on
    /// CustomPlayerUnlock stops it from being applied again.
    /// </summary>
    private void SetDisabledColor(int oppID)
    {
        if (!OpponentButtons[oppID].GetComponent<CustomPlayerUnlock>().disableColorChanged)
        {
            ColorBlock cb = OpponentButtons[oppID].GetComponent<Button>().colors;
            cb.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
            OpponentButtons[oppID].GetComponent<Button>().colors = cb;
            OpponentButtons[oppID].GetComponent<CustomPlayerUnlock>().disableColorChanged = true;
        }
    }

    /// <summary>
    /// Opens the picker for slot 1 only when no AI has been chosen yet, or when slot 1 already
    /// holds it. With slot 2 as AI and slot 1 human, the call is ignored, so a table gets at most
    /// one AI.
    /// </summary>
    public void setOpponent1()
    {
        if (!AIPlayer || !HumanPlayer1.activeSelf)
        {
            AIPlayer = true;
            setOpponent = 1;
            toggleOpponentsPanel(setOpponent);
        }
    }

    /// <summary>
    /// Mirrors setOpponent1 for slot 2.
    /// </summary>
    public void setOpponent2()
    {
        if (!AIPlayer || !HumanPlayer2.activeSelf)
        {
            AIPlayer = true;
            setOpponent = 2;
            toggleOpponentsPanel(setOpponent);
        }
    }

    /// <summary>
    /// Puts the character into the slot named by setOpponent, hides that slot's human marker, and
    /// makes the character's name the AI name used for room creation. The index must be valid in
    /// OpponentList.
    /// </summary>
    public void setOpponents(int character)
    {
        if (setOpponent == 1)
        {
            Opponent1.sprite = OpponentList[character];
            Opponent1ID = character;
            Opponent1Name = getOpponentName(character);
            HumanPlayer1.SetActive(false);
            AIOpponentsName = Opponent1Name;
        }
        else
        {
            HumanPlayer2.SetActive(false);
            Opponent2.sprite = OpponentList[character];
            Opponent2ID = character;
            Opponent2Name = getOpponentName(character);
            AIOpponentsName = Opponent2Name;
        }
        OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
    }

    /// <summary>
    /// Collects the enabled, random-allowed buttons other than potentialRandom in two passes, one
    /// to size the array and one to fill it, then picks one of them uniformly. Example: eligible
    /// indexes are 0, 2 and 7, and Random.Range(0, 3) returns 1, so character 2 is used. At least
    /// one button must qualify for list[count] to exist.
    /// </summary>
    public void SetRandomOpponent()
    {
        int[] list;
        int listSize = 0;
        for (int i = 0; i < OpponentButtons.Length; i++)
        {
            if (OpponentButtons[i].GetComponent<Button>().interactable && OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed && potentialRandom != i)
            {
                listSize++;
            }
        }
        list = new int[listSize];
        int count = 0;
        for (int i = 0; i < OpponentButtons.Length; i++)
        {
            if (OpponentButtons[i].GetComponent<Button>().interactable && OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed && potentialRandom != i)
            {
                list[count] = i;
                count++;
            }
        }
        // The integer overload of Random.Range excludes its upper bound, so every index of list
        // can be picked.
        count = UnityEngine.Random.Range(0, list.Length);
        count = list[count];

        if (setOpponent == 1)
        {
            Opponent1.sprite = OpponentList[count];
            Opponent1ID = count;
            Opponent1Name = getOpponentName(count);
            HumanPlayer1.SetActive(false);
            AIOpponentsName = Opponent1Name;
        }
        else
        {
            Opponent2.sprite = OpponentList[count];
            Opponent2ID = count;
            Opponent2Name = getOpponentName(count);
            HumanPlayer2.SetActive(false);
            AIOpponentsName = Opponent2Name;
        }
        OpponentsPanel.SetActive(!OpponentsPanel.activeSelf);
    }

    /// <summary>
    /// Inside a lobby, the name is stored as the favourite and joined at once; otherwise a
    /// coroutine waits for the lobby. An empty name is filled back with the favourite and a help
    /// bubble reports it.
    /// </summary>
    public void JoinPrivateRoom()
    {
        if (!string.IsNullOrEmpty(PrivateRoomName.text))
        {
            if (PhotonNetwork.insideLobby)
            {
                PlayerProperties.PlayerProp.favRoomName = PrivateRoomName.text;
                PhotonNetworkManager.PNM.JoinRoom(PrivateRoomName.text);
            }
            else
            {
                StartCoroutine(JoinPrivateRoomOnConnected());
            }
        }
        else
        {
            PrivateRoomName.text = PlayerProperties.PlayerProp.favRoomName;
            HelpBubbles.HB.RoomErrorBlankName();
        }
    }

    /// <summary>
    /// Shows the waiting panel as a join without the friends list, then polls every 0.1 s for up to
    /// 30 seconds. PrivateRoomName is read again after the wait, so an edit made in the meantime is
    /// what gets joined, and a field emptied in the meantime gets the blank-name message.
    /// </summary>
    IEnumerator JoinPrivateRoomOnConnected()
    {
        MLB.ToggleWaitingPanel(PrivateRoomName.text, true, string.Empty, true);
        float startTime = Time.time;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (!PhotonNetwork.insideLobby)
        {
            if (TimedOut(startTime, 30f))
            {
                break;
            }
            yield return wait;
        }
        // Reaching the else branch without a lobby means the 30 seconds ran out.
        if (PhotonNetwork.insideLobby)
        {
            if (!string.IsNullOrEmpty(PrivateRoomName.text))
            {
                PlayerProperties.PlayerProp.favRoomName = PrivateRoomName.text;
                PhotonNetworkManager.PNM.JoinRoom(PrivateRoomName.text);
            }
            else
            {
                PrivateRoomName.text = PlayerProperties.PlayerProp.favRoomName;
                HelpBubbles.HB.RoomErrorBlankName();
            }
        }
        else
        {
            HelpBubbles.HB.FailedToConnectToPhoton();
        }
    }

    /// <summary>
    /// Returns true once more than timeout seconds of scaled game time have passed. For example,
    /// startTime 10 and timeout 30 give true when Time.time exceeds 40.
    /// </summary>
    private bool TimedOut(float startTime, float timeout)
    {
        if (startTime + timeout < Time.time)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shuffles every random-allowed button index, whether or not the button is enabled, and takes
    /// the names of the first two. Only the two names change; the sprites, IDs and AIOpponentsName
    /// stay as they were. At least two indexes are needed for list[1].
    /// </summary>
    public void SetRandomOpponents()
    {
        int[] list;
        int listSize = 0;
        for (int i = 0; i < OpponentButtons.Length; i++)
        {
            if (OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed)
            {
                listSize++;
            }
        }
        list = new int[listSize];
        int count = 0;
        for (int i = 0; i < OpponentButtons.Length; i++)
        {
            if (OpponentButtons[i].GetComponent<CustomPlayerUnlock>().randomAllowed)
            {
                list[count] = i;
                count++;
            }
        }
        // Each step swaps position i with a random position from i to the end, a Fisher-Yates
        // shuffle, so every order is equally likely. Example: with list {1,4,6}, if step 0 picks
        // position 2, the list becomes {6,4,1}.
        for (int i = 0; i < list.Length; i++)
        {
            int temp = list[i];
            int select = UnityEngine.Random.Range(i, list.Length);
            list[i] = list[select];
            list[select] = temp;
        }
        Opponent1Name = getOpponentName(list[0]);
        Opponent2Name = getOpponentName(list[1]);
        OpponentsPanel.SetActive(false);
    }

    /// <summary>
    /// Maps a character index to its display name. Indexes 11, 12 and 13 share one name, and any
    /// other value logs an error and returns an empty string.
    /// </summary>
    string getOpponentName(int character)
    {
        string tempName = string.Empty;
        switch (character)
        {
            case 0:
                tempName = "Mico";
                break;
            case 1:
                tempName = "Grandfather";
                break;
            case 2:
                tempName = "Gunder";
                break;
            case 3:
                tempName = "Ragnus";
                break;
            case 4:
                tempName = "Akil";
                break;
            case 5:
                tempName = "Humayra";
                break;
            case 6:
                tempName = "Ganbataar";
                break;
            case 7:
                tempName = "Zolin";
                break;
            case 8:
                tempName = "Icnoyotl";
                break;
            case 9:
                tempName = "Bat-Erdene";
                break;
            case 10:
                tempName = "Ami";
                break;
            case 11:
                tempName = "Soke Rin";
                break;
            case 12:
                tempName = "Soke Rin";
                break;
            case 13:
                tempName = "Soke Rin";
                break;
            default:
                Debug.LogError("DIdnt find name");
                break;
        }
        return tempName;
    }

    /// <summary>
    /// The panel and the menu are kept opposite to each other. Opening the panel fills in the room
    /// name, disables Create and Delete until a save is picked, and hides the chat.
    /// </summary>
    public void ToggleLoadMultiPanel()
    {
        LoadMultiPanel.SetActive(!LoadMultiPanel.activeSelf);
        MenuPanel.SetActive(!LoadMultiPanel.activeSelf);
        if (LoadMultiPanel.activeSelf)
        {
            CheckLoadFavRoomName();
            CreateSavedRoom.interactable = false;
            DeleteSelectedButton.interactable = false;
            CutthroatChatMinimize();
        }
    }

    /// <summary>
    /// The list is rebuilt after the flip, and the rebuild also clears the selection. Because
    /// ToggleLoadMultiPanel flips, calling this on an open panel closes it and still rebuilds the
    /// list.
    /// </summary>
    public void OpenLoadGamePanel()
    {
        ToggleLoadMultiPanel();
        RefreshSaveGameList();
    }

    /// <summary>
    /// Destroys the old buttons and clears the selection, then lists every file in the save folder
    /// with one button each. SetNamedMultiPlayer is each button's click callback and
    /// GetMultiSaveName its label. A missing folder leaves the list empty.
    /// </summary>
    void RefreshSaveGameList()
    {
        ClearSavedGameList();
        MULTI_SAVE_FILE_NAME = string.Empty;
        if (Directory.Exists(Application.persistentDataPath + "/Multiplayer"))
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/Multiplayer");
            FileInfo[] info = dir.GetFiles("*.*");
            foreach (FileInfo f in info)
            {
                GameObject buttonname = Instantiate(MultiSaveGameButton, LoadGameParent.gameObject.transform) as GameObject;
                Debug.Log("File Name: " + f.Name);
                buttonname.GetComponent<MultiGameButton>().Setup(f.Name, SetNamedMultiPlayer, GetMultiSaveName(f.Name));
                saveGameList.Add(buttonname);
            }
        }
    }

    /// <summary>
    /// Looks for a file with exactly this name in the save folder. When found, it is deserialized,
    /// the ID of the first player with GuiPos 1 goes to PhotonNetworkManager.PNM.myDealerGameID,
    /// and true is returned even if no player has GuiPos 1. Any exception is logged and gives
    /// false.
    /// </summary>
    public bool CheckForMatchingSavedGame(string checkFile)
    {
        string dataPath = "/Multiplayer";
        try
        {
            if (Directory.Exists(Application.persistentDataPath + dataPath))
            {
                DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + dataPath);
                FileInfo[] info = dir.GetFiles("*.*");
                foreach (FileInfo f in info)
                {
                    if (f.Name == checkFile)
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        FileStream file = File.Open(Application.persistentDataPath + dataPath + "/" + checkFile, FileMode.Open);
                        saveGameData data = (saveGameData)bf.Deserialize(file);
                        file.Close();
                        for (int j = 0; j < data.playerData.Length; j++)
                        {
                            if (data.playerData[j].GuiPos == 1)
                            {
                                PhotonNetworkManager.PNM.myDealerGameID = data.playerData[j].ID;
                                break;
                            }
                        }
                        return true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Builds a button label from the save: the player names joined by " VS ", shortened, then a
    /// second line. A missing file logs an error and returns an empty string.
    /// </summary>
    private string GetMultiSaveName(string fileName)
    {
        string dataPath = Application.persistentDataPath + "/Multiplayer/";
        string loadGameName = dataPath + fileName;
        if (File.Exists(loadGameName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(loadGameName, FileMode.Open);
            saveGameData data = (saveGameData)bf.Deserialize(file);
            file.Close();
            string gameName = string.Empty;
            for (int i = 0; i < data.playerData.Length; i++)
            {
                gameName += data.playerData[i].myName;
                if (i != data.playerData.Length - 1)
                {
                    gameName += " VS ";
                }
            }
            // A label longer than 35 characters becomes its first 30 plus "...", so a 40-character
            // list of names ends as 33 characters. Lengths from 31 to 35 are kept whole.
            if (gameName.Length > 35)
            {
                gameName = gameName.Substring(0, 30) + "...";
            }
            // Saves whose type is not SAVEGAME are labelled as autosaves. Manual saves show the
            // time from multiTimeStamp, read as seconds since the Unix epoch.
            if (data.saveGameType != (int)SaveGameType.SAVEGAME)
            {
                gameName += "\n(Autosave)";
            }
            else
            {
                Debug.Log("data.multiTimeStamp: " + data.multiTimeStamp + " data.dateTimeSaved: " + data.dateTimeSaved);
                gameName += "\n" + epoch2string(Convert.ToInt32(data.multiTimeStamp));
            }

            return gameName;
        }
        Debug.LogError("loadGameName = nothing");
        return string.Empty;
    }

    /// <summary>
    /// Adds the seconds to midnight UTC at the epoch and formats the result with the current
    /// culture's default pattern, without converting to local time. For example, 86400 gives one
    /// day after the epoch.
    /// </summary>
    string epoch2string(Int32 epoch)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(epoch).ToString();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is cleared at once, so new
    /// buttons are never mixed with old ones.
    /// </summary>
    void ClearSavedGameList()
    {
        for (int i = 0; i < saveGameList.Count; i++)
        {
            Destroy(saveGameList[i]);
        }
        saveGameList.Clear();
    }

    /// <summary>
    /// Works as select or deselect. With nothing chosen, the clicked save becomes the choice,
    /// Create is enabled only if a room name is typed, and Delete is enabled. With a save chosen,
    /// any call clears the choice, disables both actions and re-enables every list button.
    /// </summary>
    public void SetNamedMultiPlayer(string savename)
    {

        Debug.Log("Set File Name: " + savename);
        if (MULTI_SAVE_FILE_NAME == string.Empty)
        {
            MULTI_SAVE_FILE_NAME = savename;
            if (!string.IsNullOrEmpty(IF_MultiSaveRoomName.text))
            {
                CreateSavedRoom.interactable = true;
            }
            else
            {
                CreateSavedRoom.interactable = false;
            }
            if (!DeleteSelectedButton.interactable)
            {
                DeleteSelectedButton.interactable = true;
            }
            for (int i = 0; i < saveGameList.Count; i++)
            {
                // Buttons are matched by multiSaveName against the chosen file name, and each one
                // that differs is disabled, so only the chosen save stays clickable.
                if (saveGameList[i].GetComponentInChildren<MultiGameButton>().multiSaveName != MULTI_SAVE_FILE_NAME)
                {
                    saveGameList[i].GetComponentInChildren<Button>().interactable = false;
                }
            }
            Debug.Log("Should have set alll other buttons inactive");
        }
        else
        {
            MULTI_SAVE_FILE_NAME = string.Empty;
            CreateSavedRoom.interactable = false;
            DeleteSelectedButton.interactable = false;
            for (int i = 0; i < saveGameList.Count; i++)
            {
                saveGameList[i].GetComponentInChildren<Button>().interactable = true;
            }
            Debug.Log("Should have set alll buttons active");
        }


    }

    /// <summary>
    /// Clears the choice and disables both action buttons; the list buttons keep their current
    /// enabled state.
    /// </summary>
    public void ClearNamedMultiPlayer(string savename)
    {
        Debug.Log("Clear File Name: " + savename);
        MULTI_SAVE_FILE_NAME = string.Empty;
        CreateSavedRoom.interactable = false;
        DeleteSelectedButton.interactable = false;
    }

    /// <summary>
    /// Creating a saved room needs both a typed room name and a chosen save.
    /// </summary>
    public void SetMultiPlayerRoomName()
    {
        if (!string.IsNullOrEmpty(IF_MultiSaveRoomName.text) && MULTI_SAVE_FILE_NAME != string.Empty)
        {
            CreateSavedRoom.interactable = true;
        }
        else
        {
            CreateSavedRoom.interactable = false;
        }
        Debug.Log("SetMultiPlayerRoomName: " + CreateSavedRoom.interactable + " IF_MultiSaveRoomName.text: " + IF_MultiSaveRoomName.text);
    }

    /// <summary>
    /// Joins straight away, without checking for a lobby or storing the favourite name as
    /// JoinPrivateRoom does.
    /// </summary>
    public void CheckJoinMultiPlayerRoomName()
    {
        if (!string.IsNullOrEmpty(PrivateRoomName.text))
        {
            PhotonNetworkManager.PNM.JoinRoom(PrivateRoomName.text);
        }
        else
        {
            HelpBubbles.HB.RoomErrorBlankName();
        }
    }

    /// <summary>
    /// Reads the chosen save and sets the load flags before creating the room, so they are in place
    /// when PhotonNetworkManager builds it. A missing file and a read error both show the
    /// load-failure bubble.
    /// </summary>
    public void LoadNamedMultiPlayer()
    {
        string dataPath = Application.persistentDataPath + "/Multiplayer/";
        string loadGameName = dataPath + MULTI_SAVE_FILE_NAME;
        Debug.Log("LoadNamedMultiPlayer : " + loadGameName);
        try
        {
            if (File.Exists(loadGameName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(loadGameName, FileMode.Open);
                saveGameData data = (saveGameData)bf.Deserialize(file);
                file.Close();

                PlayerProperties.PlayerProp.loadType = LoadType.LOAD_MULTI;
                PlayerProperties.PlayerProp.LOAD_MULTI_SAVED = true;
                PlayerProperties.PlayerProp.loadType = LoadType.LOAD_NAMED;
                // The AI count is seats minus stored humans: a save with MAX_HUMAN_PLAYERS of 2
                // gives 1 AI, and one with 3 gives 0.
                PlayerProperties.PlayerProp.NUM_AI_PLAYERS = MaxHumanPlayers - data.MAX_HUMAN_PLAYERS;
                PlayerProperties.PlayerProp.LOAD_SAVE_FILE = MULTI_SAVE_FILE_NAME;
                //load the game settings
                Dealer.WINNING_SCORE = data.customSavedInfo.WINNING_SCORE;
                // These values replace whatever the lobby sliders and toggles put into Dealer, so
                // the loaded game plays under its saved rules.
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
                // An empty room name falls back to "TestRoom".
                if (IF_MultiSaveRoomName.text == string.Empty)
                {
                    IF_MultiSaveRoomName.text = "TestRoom";
                }
                Debug.Log("IF_MultiSaveRoomName.text: " + IF_MultiSaveRoomName.text + " data.MAX_HUMAN_PLAYERS: " + data.MAX_HUMAN_PLAYERS + " PlayerProperties.PlayerProp.NUM_AI_PLAYERS: " + PlayerProperties.PlayerProp.NUM_AI_PLAYERS + " AIOpponentsName : " + AIOpponentsName);
                // The room is created as private, with "load" as the AI name and the save file
                // name passed along.
                PhotonNetworkManager.PNM.CreateRoom(IF_MultiSaveRoomName.text, true, data.MAX_HUMAN_PLAYERS, PlayerProperties.PlayerProp.NUM_AI_PLAYERS, "load", MULTI_SAVE_FILE_NAME);
                Debug.Log("Loading Saved Game " + MULTI_SAVE_FILE_NAME);
            }
            else
            {
                Debug.LogError("Saved File does not exist: " + MULTI_SAVE_FILE_NAME);
                HelpBubbles.HB.LoadGameErrorNotLoad();
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            HelpBubbles.HB.LoadGameErrorNotLoad();
        }
    }

    /// <summary>
    /// Sets the same load flags and AI count as LoadNamedMultiPlayer, but it neither copies the
    /// saved rules into Dealer nor creates a room.
    /// </summary>
    public void JoinNamedMultiPlayer()
    {
        string dataPath = Application.persistentDataPath + "/Multiplayer/";
        string loadGameName = dataPath + MULTI_SAVE_FILE_NAME;
        if (File.Exists(loadGameName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(loadGameName, FileMode.Open);
            saveGameData data = (saveGameData)bf.Deserialize(file);
            file.Close();

            PlayerProperties.PlayerProp.loadType = LoadType.LOAD_MULTI;
            PlayerProperties.PlayerProp.LOAD_MULTI_SAVED = true;
            PlayerProperties.PlayerProp.loadType = LoadType.LOAD_NAMED;
            PlayerProperties.PlayerProp.NUM_AI_PLAYERS = MaxHumanPlayers - data.MAX_HUMAN_PLAYERS;
            PlayerProperties.PlayerProp.LOAD_SAVE_FILE = MULTI_SAVE_FILE_NAME;
            Debug.Log("Loading Saved Game " + loadGameName);
        }
        else
        {
            Debug.LogError("Saved File does not exist: " + MULTI_SAVE_FILE_NAME);
        }

    }

    /// <summary>
    /// Locks both actions, removes the chosen file, and rebuilds the list, which also clears the
    /// choice. The autosave name is deleted by its path directly. Any other name is deleted only if
    /// a file with exactly that name is listed, so an empty choice deletes nothing.
    /// </summary>
    public void DeleteSave()
    {
        Debug.Log("Delete savename: " + MULTI_SAVE_FILE_NAME);
        if (CreateSavedRoom.interactable)
        {
            CreateSavedRoom.interactable = false;
        }
        DeleteSelectedButton.interactable = false;
        if (MULTI_SAVE_FILE_NAME == "MultiPlayer_AutoSave.dat")//AUTOSAVED
        {
            Debug.Log("FIle was found and deleted: " + Application.persistentDataPath);
            File.Delete(Application.persistentDataPath + "/Multiplayer/" + MULTI_SAVE_FILE_NAME);
        }
        else
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/Multiplayer");
            FileInfo[] info = dir.GetFiles("*.*");
            foreach (FileInfo f in info)
            {
                if (f.Name == MULTI_SAVE_FILE_NAME)
                {
                    File.Delete(Application.persistentDataPath + "/Multiplayer/" + f.Name);
                    Debug.Log("FIle was found and deleted: " + Application.persistentDataPath + "/Multiplayer/" + f.Name);
                    break;
                }
            }
        }
        RefreshSaveGameList();
    }

    public void clickJoinRoom()
    {
    }

    public void reJoinRoom()
    {
    }

    /// <summary>
    /// Opens the chat input only while connected, clearing any old text. A collapsed chat, with the
    /// arrow at 90 degrees, is expanded: to the centre when the menu is hidden, otherwise upward
    /// beside it. The arrow is then turned to -90.
    /// </summary>
    public void OpenPlayerChatsGlobal()
    {
        if (CT_Chat.ChatInstance.isConnectedToChat)
        {
            InputChatPanel.SetActive(true);
            InputChatPanel.transform.Find("InputChatGlobal").GetComponent<InputField>().text = string.Empty;
            if (SmallChatPanel.activeSelf)
            {
                // eulerAngles reports angles from 0 to 360, so the -90 set when expanding reads
                // back as 270, and only the collapsed state equals 90.
                if (SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles.z == 90)
                {
                    if (!MenuPanel.activeSelf)
                    {
                        SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveToCenter");
                    }
                    else
                    {
                        SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveUp");
                    }
                    SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, -90);
                }
            }
        }
    }

    public void ClosePlayerChatsGlobal()
    {
        InputChatPanel.SetActive(false);
    }

    /// <summary>
    /// Collapse methods turn off raycasts on the chat's parent image, play a trigger, point the
    /// arrow at 90 degrees and close the input. Expand methods turn raycasts on and point the arrow
    /// at -90. MoveDown undoes MoveUp while the menu is shown, and CutthroatChatHide undoes
    /// MoveToCenter.
    /// </summary>
    public void CutthroatChatMoveDown()
    {
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = false;
            SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveDown");
            SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, 90);
            ClosePlayerChatsGlobal();
        }
    }

    /// <summary>
    /// Called by the create-table, room-list and load panels when they open. It plays Hide and
    /// collapses the chat the same way as CutthroatChatMoveDown.
    /// </summary>
    public void CutthroatChatMinimize()
    {
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = false;
            SmallChatPanel.GetComponent<Animator>().SetTrigger("Hide");
            SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, 90);
            ClosePlayerChatsGlobal();
        }
    }

    public void CutthroatChatMoveUp()
    {
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = true;
            SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveUp");
            SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, -90);
        }
    }

    /// <summary>
    /// Turns raycasts off even when the chat panel is inactive. It plays MoveUp without touching
    /// the arrow, so the chat is still read as collapsed while it is shifted for the menu.
    /// </summary>
    public void CutthroatChatMoveUpTad()
    {
        SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = false;
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveUp");
        }
    }

    public void CutthroatChatUnHide()
    {
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = true;
            SmallChatPanel.GetComponent<Animator>().SetTrigger("MoveToCenter");
            SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, -90);
            ClosePlayerChatsGlobal();
        }
    }

    public void CutthroatChatHide()
    {
        if (SmallChatPanel.activeSelf)
        {
            SmallChatPanel.transform.parent.GetComponent<Image>().raycastTarget = false;
            SmallChatPanel.GetComponent<Animator>().SetTrigger("CloseFromCenter");
            SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles = new Vector3(0, 0, 90);
        }
    }


    /// <summary>
    /// An arrow at 90 means the chat is collapsed: this connects the chat and expands it, upward
    /// when the menu is shown and centred otherwise. Any other angle collapses the chat in the
    /// matching way.
    /// </summary>
    public void ToggleChat()
    {
        if (SmallChatPanel.transform.Find("ShowHide").transform.eulerAngles.z == 90)
        {
            CT_Chat.ChatInstance.ConnectToChat();
            if (MenuPanel.activeSelf)
            {
                CutthroatChatMoveUp();
            }
            else
            {
                CutthroatChatUnHide();
            }
        }
        else
        {
            if (MenuPanel.activeSelf)
            {
                CutthroatChatMoveDown();
            }
            else
            {
                CutthroatChatHide();
            }
        }
    }

    /// <summary>
    /// Enables or disables both the open button and the viewport button, then refreshes the LogIn
    /// label.
    /// </summary>
    public void ToggleChatButton(bool toggle)
    {
        SmallChatPanel.transform.Find("OpenChatButton").GetComponent<Button>().interactable = toggle;
        SmallChatPanel.transform.Find("ChatScroll/Viewport").GetComponent<Button>().interactable = toggle;
        SetUpLogInText();
    }

    /// <summary>
    /// Only non-empty text is published, and the input panel closes either way.
    /// </summary>
    public void SendPlayerChatGlobal()
    {
        if (!string.IsNullOrEmpty(InputChatPanel.transform.Find("InputChatGlobal").GetComponent<InputField>().text))
        {
            CT_Chat.ChatInstance.PublishGlobalMessage(InputChatPanel.transform.Find("InputChatGlobal").GetComponent<InputField>().text);
        }
        InputChatPanel.SetActive(false);
    }

    public void RefreshMessages(string messages)
    {
        ChatScrollViewText.text = messages;
    }

    /// <summary>
    /// Plays the click sound and stores 1 or 0 under AUTOCHAT, which Awake reads at the next start.
    /// Both steps are skipped while SetAwakeValues is set.
    /// </summary>
    public void ToggleAutoConnectChat()
    {
        if (!SetAwakeValues)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
            if (SmallChatPanel.transform.Find("AutoJoinChatToggle").GetComponent<Toggle>().isOn)
            {
                PlayerPrefs.SetInt("AUTOCHAT", 1);
                Debug.Log("ToggleAutoConnectChat is on");
            }
            else
            {
                PlayerPrefs.SetInt("AUTOCHAT", 0);
                Debug.Log("ToggleAutoConnectChat is OFF");
            }
        }
    }

    public void StartMatchmaking()
    {
    }

    /// <summary>
    /// Accepts values from 1 up to RANKEDTOURNEY_LONG. Zero, negative and larger values are logged
    /// and ignored.
    /// </summary>
    public void DoRandomMatchmaking(int rankedMatchType)
    {
        if (rankedMatchType <= 0 || rankedMatchType > (int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_LONG)
        {
            Debug.LogError("rankedMatchType is wrong: " + rankedMatchType);
            return;
        }
        if (!PhotonNetwork.connected)
        {
            SetupRandomMatchmaking(rankedMatchType);
        }
        else
        {
            // When already connected, the requested type is stored on the network manager before
            // disconnecting. SetupRandomMatchmaking then leaves the connect to
            // OnDisconnectedFromPhoton, which reconnects with that type once the disconnect is done.
            PhotonNetworkManager.PNM.connectToSQLServer = rankedMatchType;
            PhotonNetwork.Disconnect();
            SetupRandomMatchmaking(rankedMatchType);
        }

    }

    /// <summary>
    /// Turns a type into the waiting-panel title and, for the two priced types, checks play
    /// currency against the price in PlayFabControls.multiplayerMatches. Free games skip the check
    /// and keep the title "Free Game".
    /// </summary>
    public void SetupRandomMatchmaking(int rankedMatchType)
    {
        PhotonNetworkManager.RankedTourneyType tourneyType = (PhotonNetworkManager.RankedTourneyType)rankedMatchType;
        string tourneyName = "Free Game";
        if (tourneyType == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_LONG)
        {
            // A player below the "LongGame" match price is sent to the store and no connection is
            // attempted.
            if (PlayerProperties.PlayerProp.myStats.playCurrency < PlayFabControls.multiplayerMatches["LongGame"].matchPrice)
            {
                GotoCurrencyMarket();
                return;
            }
            else
            {
                tourneyName = "Ranked 500";
            }
        }
        else if (tourneyType == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT)
        {
            if (PlayerProperties.PlayerProp.myStats.playCurrency < PlayFabControls.multiplayerMatches["ShortGame"].matchPrice)
            {
                GotoCurrencyMarket();
                return;
            }
            else
            {
                tourneyName = "Ranked 200";
            }
        }
        // A paid match begins the daily challenge unless one is running.
        if (tourneyType >= PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT && !PlayerProperties.PlayerProp.paidDailyStarted)
        {
            PlayFabControls.PFC.StartUserDailyAchPaidStartTime();
        }

        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.playerName = PlayerProperties.PlayerProp.myName;
        PhotonNetworkManager.PNM.SelectedRankedTourneyType = tourneyType;
        // The waiting panel opens in its delayed form, so it stays hidden until ShowWaitingPanel.
        // Matchmaking is set to the SQL type and autoJoinLobby is turned off, so the connection
        // does not enter the lobby.
        ToggleWaitingPanel(tourneyName, true, "Finding opponent...", true, true);
        PhotonNetworkManager.PNM.SelectedMatchmakingType = PhotonNetworkManager.MatchmakingType.MATCHTYPE_SQL;
        PhotonNetwork.autoJoinLobby = false;
        // A type stored by DoRandomMatchmaking means a disconnect is still pending; its callback
        // connects. Otherwise -1 marks that none is stored before the new connection starts.
        if (PhotonNetworkManager.PNM.connectToSQLServer <= 0)
        {
            PhotonNetworkManager.PNM.connectToSQLServer = -1;//signifying it is not true
            PhotonNetwork.ConnectUsingSettings("F6");
        }
    }

    /// <summary>
    /// Flips the multiplayer panel, which closes it and disconnects from Photon when it is open,
    /// then opens the store on the currency screen with a message.
    /// </summary>
    public void GotoCurrencyMarket()
    {
        ToggleLobbyManager();
        Purchaser.CTStore.OpenToTargetScreen("CurrencyStorePanel", "You need more Diamonds to play. You may purchase more at the Cutthroat Market.");
    }

    public void CloseRankedPanel()
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer").gameObject.SetActive(false);
    }

    public void SetWinStreakText(string streak)
    {
        MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/RankPlayPanel/StreakPanel/StreakTotalText").GetComponent<Text>().text = streak;
    }

    /// <summary>
    /// "none" and "needlog" set the text and disable Start. "free", "rank200" and "rank500" set the
    /// cost text, grey out the paid tile not chosen (both tiles for free), and enable Start. Any
    /// other value enables Start and leaves selectedRank and the text unchanged.
    /// </summary>
    public void SetRankedPlayText(string rankSelected)
    {
        if (rankSelected == "none")
        {
            selectedRank = "none";
            MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/CostText").GetComponent<Text>().text = "Select a game to play on the left...";
            MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/StartButton").GetComponent<Button>().interactable = false;
        }
        else if (rankSelected == "needlog")
        {
            selectedRank = "needlog";
            MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/CostText").GetComponent<Text>().text = "You need to be logged in to play multiplayer.";
            MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/StartButton").GetComponent<Button>().interactable = false;
        }
        else
        {
            GameObject rankedGrid = MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/RankPlayPanel/Scroll View/Viewport/Content").gameObject;
            if (rankSelected == "free")
            {
                selectedRank = "free";
                MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/CostText").GetComponent<Text>().text = "Free Game\nCost: 0♦\nReward: 10♦\nFinal Score: 150";
                rankedGrid.transform.Find("PaidShort").GetComponent<Image>().color = Color.grey;
                rankedGrid.transform.Find("PaidLong").GetComponent<Image>().color = Color.grey;
            }
            else if (rankSelected == "rank200")
            {
                selectedRank = "rank200";

                // The Ranked 200 text takes its price, reward and final score from the ShortGame
                // entry, the same entry SetupRandomMatchmaking checks the price against.
                string text2 = "Ranked 200\nCost: " + PlayFabControls.multiplayerMatches["ShortGame"].matchPrice +
                    "♦\nReward: " + PlayFabControls.multiplayerMatches["ShortGame"].matchReward +
                    "♦\nFinal Score: " + PlayFabControls.multiplayerMatches["ShortGame"].matchScore;
                MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/CostText").GetComponent<Text>().text = text2;
                rankedGrid.transform.Find("PaidShort").GetComponent<Image>().color = Color.white;
                rankedGrid.transform.Find("PaidLong").GetComponent<Image>().color = Color.grey;
            }
            else if (rankSelected == "rank500")
            {
                selectedRank = "rank500";
                MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/CostText").GetComponent<Text>().text = "Ranked 500\nCost: 10♦\nReward: 30♦\nFinal Score: 500";
                rankedGrid.transform.Find("PaidShort").GetComponent<Image>().color = Color.grey;
                rankedGrid.transform.Find("PaidLong").GetComponent<Image>().color = Color.white;
            }
            MultiplayerPanel.transform.Find("RankedMultiplayer/RankedPanel/CostPanel/StartButton").GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Maps selectedRank to a match type. "none", "needlog" or any other value logs an error and
    /// starts a short ranked match.
    /// </summary>
    public void StartRankedMatch()
    {
        if (selectedRank == "free")
        {
            DoRandomMatchmaking((int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_FREE);
        }
        else if (selectedRank == "rank200")
        {
            DoRandomMatchmaking((int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT);
        }
        else if (selectedRank == "rank500")
        {
            DoRandomMatchmaking((int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_LONG);
        }
        else
        {
            Debug.LogError("Should have a rank selected!");
            DoRandomMatchmaking((int)PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT);
        }
    }
}
