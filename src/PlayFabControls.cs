/*
 * Connects a Unity game to the PlayFab client API through one persistent instance: it logs the
 * player in by device ID, user name or email, then copies the combined login payload (profile,
 * user data, statistics, inventory and virtual currencies) into PlayerProperties and refreshes
 * lobby UI. Nearly every public method sends one asynchronous PlayFab request and passes the reply
 * to a private success or failure callback, which updates shared state such as multiplayerMatches,
 * CurrencySystem.PCPriceList, currentPurchaseData and the player's stats. The play catalog has to
 * load before match purchases, reward messages and GetFriendlyGamePrice can work, because those
 * read the dictionaries that catalog loading fills. A daily challenge kept in the user data keys
 * DPT and DPC, cloud saves under UserSaveGame0 and the streak statistic SW are read at login and
 * rewritten by later calls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PlayFab;
using UnityEngine.Purchasing;
using PlayFab.ClientModels;
using static CardSoundFX;


/// <summary>
/// Only one instance stays alive: Awake removes any later copy and marks the first with
/// DontDestroyOnLoad. Callbacks bound to this object therefore keep arriving across scene changes,
/// and other scripts reach it through the static PFC property.
/// </summary>
public class PlayFabControls : MonoBehaviour
{
    /// <summary>
    /// SetupCurrentPurchaseData looks entries up here by item ID to build currentPurchaseData.
    /// Awake replaces this dictionary with an empty one.
    /// </summary>
    public static Dictionary<string, PurchaseData> storedMarketData;
    /// <summary>
    /// Filled in SetUpCurrencySystemPrices from catalog items of class PCM and keyed by catalog
    /// item ID. ShortGame, LongGame and FS are the keys read here. Indexing a key that the catalog
    /// did not supply throws KeyNotFoundException, so match purchases, rewards and
    /// GetFriendlyGamePrice need the play catalog loaded first.
    /// </summary>
    public static Dictionary<string, MultiMatchClass> multiplayerMatches = null;

    /// <summary>
    /// Set through ReturnToMain before a scene change. The next load of the start screen uses it to
    /// refresh or log in again once, and then clears it.
    /// </summary>
    private bool returnToMain = false;
    /// <summary>
    /// Set to true when a user data write is sent from UpdatePlayerSingleStatWithReward,
    /// UpdatePlayerStoryAndLevelCompletes or UpdatePlayerStory. Both WithRewardCallBack handlers
    /// clear it, so it stays true until one of them runs.
    /// </summary>
    public bool waitingOnCallback = false;
    /// <summary>
    /// Set by SetupCurrentPurchaseData. PurchaseCurrency reads its price, and PurchaseThisCurrency
    /// reads its amount, name and type, so it must be set before a real-money purchase is
    /// validated.
    /// </summary>
    public static PurchaseData currentPurchaseData;
    /// <summary>
    /// Counts display-name failures only for NameNotAvailable and UsernameNotAvailable. Nothing
    /// here resets it, so the fallback steps in LogResultCreatedNameFailed apply across the whole
    /// session.
    /// </summary>
    int createNameAttempts = 0;
    /// <summary>
    /// Awake sets the placeholder text NotEditor, and each successful login replaces it with the
    /// PlayFab ID. GetPlayerCombinedInfo sends this value, so it needs a login to have run first.
    /// </summary>
    public string PlayFabID = string.Empty;
    /// <summary>
    /// UnlinkSuccess reads this to choose between force-linking this device again and starting a
    /// fresh device account.
    /// </summary>
    public bool RecordUserCredentials = false;
    /// <summary>
    /// Stops SetUpPlayFabItems from fetching both catalogs more than once per stay on the start
    /// screen. Awake clears it, and so does loading any scene other than the start screen.
    /// OnApplicationPause also reads it as the sign that a start-screen login already completed.
    /// </summary>
    bool StoreSetUpComplete = false;
    /// <summary>
    /// Balance of the MW virtual currency from the last login payload. CanStartDailyAchWins and
    /// CanSpendDailyAchTicket need it to equal exactly 1, and a successful reward_Daily_Ranked
    /// purchase sets it to 0.
    /// </summary>
    public int multiWinsAwardTicket;

    #region SINGLETON_PATTERN/CALLDELEGATE
    static PlayFabControls pfc;
    /// <summary>
    /// Lazy lookup. If the cached instance is missing or destroyed (Unity's overloaded bool test
    /// treats a destroyed object as false), it searches the scene. With no instance in the scene it
    /// logs an error and returns null rather than throwing.
    /// </summary>
    public static PlayFabControls PFC
    {
        get
        {
            if (!pfc)
            {
                pfc = FindObjectOfType(typeof(PlayFabControls)) as PlayFabControls;;
                if (!pfc)
                {
                    Debug.LogError ("There needs to be one active PlayFabControls script on a GameObject in your scene.");
                }
            }

            return pfc;
        }
    }
    #endregion

    /// <summary>
    /// When true, DefaultPlayFabLogIn returns at once and OnApplicationPause skips its re-login.
    /// Awake sets it back to false.
    /// </summary>
    public static bool TurnOff_PLAYFAB_LOGIN = false;

	/// <summary>
	/// The static dictionaries and the login switch are reset first, then the singleton check runs.
	/// Only the instance that passes that check subscribes to sceneLoaded, survives loads and sets
	/// the PlayFab title ID.
	/// </summary>
	public void Awake()
	{
        StoreSetUpComplete = false;
        multiplayerMatches = new Dictionary<string, MultiMatchClass>();
        storedMarketData = new Dictionary<string, PurchaseData>();

        TurnOff_PLAYFAB_LOGIN = false;

        // A second copy, such as one placed in a scene that is loaded again, destroys itself at
        // once so that only the first instance handles callbacks and scene events.
        if (pfc != null && pfc != this)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        PlayFabID = "NotEditor";
        // Only the surviving instance subscribes, and it is never destroyed on load, so the
        // handler is added a single time.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelWasLoadedPlayFab;
        DontDestroyOnLoad (this.gameObject);
        pfc = this;
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
	}

    /// <summary>
    /// At the start screen with returnToMain set, a still-valid session re-reads the combined info
    /// and the store catalogs; otherwise it tries a device login. Loading any other scene clears
    /// StoreSetUpComplete, so the catalogs are fetched again on the next start-screen login.
    /// </summary>
    void OnLevelWasLoadedPlayFab(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
    {
        Debug.Log("OnLevelWasLoadedPlayFab");

        if (LevelManager.LM.IsAtStartScreen)
        {
            if (returnToMain)
            {
                if (PlayFabClientAPI.IsClientLoggedIn()) {
                    LobbyButtons.LB.ToggleSocialSignIn(true);
                    GetPlayerCombinedInfo();
                    SetUpPlayFabItems(true);
                }
                else
                {
                    DefaultPlayFabLogIn();
                }

                returnToMain = false;
            }
        }
        else
        {
            StoreSetUpComplete = false;
        }
    }

    public bool ReturnToMain { get { return returnToMain; } set { returnToMain = value; } }

    /// <summary>
    /// Uses the same success and failure callbacks as LogInWithUserName. An email login therefore
    /// also links this device when the account lists a different one or none.
    /// </summary>
    public void PlayFabLogInWithEmail(string userEmail, string userPassword)
    {
        LobbyButtons.LB.ToggleSocialSignIn(true);

        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams {GetTitleData=true, GetUserAccountInfo=true, GetUserData=true, GetPlayerStatistics=true, GetUserInventory=true, GetPlayerProfile=true, GetUserVirtualCurrency=true};
        PlayFabClientAPI.LoginWithEmailAddress(new LoginWithEmailAddressRequest{InfoRequestParameters = logInRequest, Password=userPassword, TitleId="YOUR_TITLE_ID", Email=userEmail}, OnLogInWithCredentialSuccess, OnDefaultLoginFailure);
    }

    /// <summary>
    /// At the start screen it shows the error code in the create-account help, restores offline
    /// player data and closes the sign-in toggle. In other scenes it only logs.
    /// </summary>
    void OnPlayFabLoginEmailFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.Log("Here's some debug information:");
        Debug.Log(error.GenerateErrorReport());
        if (LevelManager.LM.IsAtStartScreen)
        {
            HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(error.Error.ToString());
            MultiLobbyButtons.MLB.UpdateOfflinePlayerData();
            LobbyButtons.LB.ToggleSocialSignIn(false);
        }
    }

    /// <summary>
    /// Opens the sign-in toggle before sending. Both callbacks close it and show a message, and the
    /// failure message includes the PlayFab error code.
    /// </summary>
    public void SendRecoveryEmail(string email)
    {
        LobbyButtons.LB.ToggleSocialSignIn(true);
        var request = new SendAccountRecoveryEmailRequest { Email  = email, TitleId = "YOUR_TITLE_ID"};
        PlayFabClientAPI.SendAccountRecoveryEmail(request, accountRecoverySuccess, AccountRecoveryFailed, null);
    }

    void accountRecoverySuccess(SendAccountRecoveryEmailResult result)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false);
        HelpBubbles.HB.ShowGenericMessage("Successfully sent recovery email.");
    }

    void AccountRecoveryFailed(PlayFabError error)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false);
        HelpBubbles.HB.ShowGenericMessage("Failed to send recovery email. Make sure the email is correct. If the problem persists please contact support with this error message: " + error.Error.ToString());
    }

    /// <summary>
    /// Device login for use away from the start screen, called from OnApplicationPause. It never
    /// creates an account, asks for neither title data nor statistics, and applies the payload
    /// through FinishPlayerCombinedInfoSuccess without fetching the store.
    /// </summary>
    public void LogInAtGame()
    {
        Debug.LogError("LogInAtGame");
        ButtonManager.BM.ShowWaitingOnCallBack(true);
        // Title data is not requested here, so CheckVersionNumber in the success handler can only
        // stop this login if title data still comes back with the version key.
        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams {GetTitleData=false, GetUserAccountInfo=true, GetUserData=true, GetPlayerStatistics=false, GetUserInventory=true, GetPlayerProfile=true, GetUserVirtualCurrency=true};
        var request = new LoginWithAndroidDeviceIDRequest { InfoRequestParameters = logInRequest, AndroidDevice = SystemInfo.deviceModel, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, TitleId = "YOUR_TITLE_ID", CreateAccount = false };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnDefaultLoginSuccessAtGame, OnDefaultLoginFailedAtGame);
    }

    void OnDefaultLoginSuccessAtGame(LoginResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload) == false)
            return;

        PlayFabID = result.PlayFabId;
        Debug.Log("Befolre FinishPlayerCombinedInfoSuccess OnDefaultLoginSuccessAtGame successful API call! : " + PlayFabID);
        FinishPlayerCombinedInfoSuccess(result.InfoResultPayload);
        ButtonManager.BM.ShowWaitingOnCallBack(false);
    }

    void OnDefaultLoginFailedAtGame(PlayFabError result)
    {
        ButtonManager.BM.ShowWaitingOnCallBack(false);
        Debug.Log("Log In failed at game: " + result.ErrorMessage);
    }

    /// <summary>
    /// Silent device-ID login for an existing account. CreateAccount is false, so a device with no
    /// account fails into OnDefaultLoginFailure, which opens the create-account help at the start
    /// screen.
    /// </summary>
    public void DefaultPlayFabLogIn()
    {
        if (PlayFabControls.TurnOff_PLAYFAB_LOGIN)
            return;

        if (LevelManager.LM.IsAtStartScreen)
        {
            LobbyButtons.LB.ToggleSocialSignIn();
        }

        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams {GetTitleData=true, GetUserAccountInfo=true, GetUserData=true, GetPlayerStatistics=true, GetUserInventory=true, GetPlayerProfile=true, GetUserVirtualCurrency=true};
        var request = new LoginWithAndroidDeviceIDRequest { InfoRequestParameters = logInRequest, AndroidDevice = SystemInfo.deviceModel, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, TitleId = "YOUR_TITLE_ID", CreateAccount = false };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnDefaultLoginSuccess, OnDefaultLoginFailure);
    }

    /// <summary>
    /// The same device login as DefaultPlayFabLogIn, but it ignores TurnOff_PLAYFAB_LOGIN and does
    /// not fetch the store catalogs. OnCredentialsLoginSuccess closes the sign-in toggle itself.
    /// </summary>
    public void LogCredentialPlayerInOnly()
    {
        if (LevelManager.LM.IsAtStartScreen)
        {
            LobbyButtons.LB.ToggleSocialSignIn();
        }
        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams {GetTitleData=true, GetUserAccountInfo=true, GetUserData=true, GetPlayerStatistics=true, GetUserInventory=true, GetPlayerProfile=true, GetUserVirtualCurrency=true};
        var request = new LoginWithAndroidDeviceIDRequest { InfoRequestParameters = logInRequest, AndroidDevice = SystemInfo.deviceModel, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, TitleId = "YOUR_TITLE_ID", CreateAccount = false };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnCredentialsLoginSuccess, OnDefaultLoginFailure);
    }

    /// <summary>
    /// Gate run first by every LoginResult success handler and by GetPlayerCombinedInfoSuccess. It
    /// returns false and shows help when title data key VA parses to -1, or to a number above
    /// PlayFabDataTypes.VERSION_NUMBER. Missing TitleData or a missing key lets the login continue.
    /// Example: with local version 12, a server value of 13 shows the new-version help, while 12 or
    /// 11 passes. Convert.ToInt32 throws FormatException for non-numeric text, and this method does
    /// not catch it.
    /// </summary>
    bool CheckVersionNumber(GetPlayerCombinedInfoResultPayload result)
    {
        string VERSIONNUMBER = "VA";
        if(result.TitleData != null && result.TitleData.ContainsKey(VERSIONNUMBER))
        {
            string versionNumberString = string.Empty;
            if(result.TitleData.TryGetValue(VERSIONNUMBER, out versionNumberString))
            {
                int serverVersion = Convert.ToInt32(versionNumberString);
                if(serverVersion == -1)
                {
                    // server is still updating
                    HelpBubbles.HB.ShowServerUpdateHelp();
                    return false;
                }

                if(PlayFabDataTypes.VERSION_NUMBER < serverVersion)
                {
                    // player needs to download new version
                    HelpBubbles.HB.ShowGetNewVersionHelp();
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// If the account has a username, logInType becomes 2; otherwise the stored type is kept. The
    /// store catalogs are requested, and then the payload is applied to the player.
    /// </summary>
    void OnDefaultLoginSuccess(LoginResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload)) 
        {
            if (!String.IsNullOrEmpty (result.InfoResultPayload.AccountInfo.Username)) {
                PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
            }

            PlayFabID = result.PlayFabId;
            Debug.Log ("OnDefaultLoginSuccess successful API call!");
            SetUpPlayFabItems (true);
            FinishPlayerCombinedInfoSuccess (result.InfoResultPayload);
        }
    }

    /// <summary>
    /// Unlike OnDefaultLoginSuccess, this skips the store catalogs and closes the sign-in toggle
    /// itself once the payload is applied.
    /// </summary>
    void OnCredentialsLoginSuccess(LoginResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload))
        {
            if (!String.IsNullOrEmpty(result.InfoResultPayload.AccountInfo.Username))
            {
                PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
            }

            PlayFabID = result.PlayFabId;
            Debug.Log("OnDefaultLoginSuccess successful API call!");
            FinishPlayerCombinedInfoSuccess(result.InfoResultPayload);
            LobbyButtons.LB.ToggleSocialSignIn(false);
        }
    }

    /// <summary>
    /// Device login with CreateAccount true, so it both signs in an existing device account and
    /// creates one when none exists. The success handler tells the two cases apart with
    /// NewlyCreated.
    /// </summary>
    public void CreateDefaultPlayFabLogIn()
    {
        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams
        {
            GetTitleData = true,
            GetUserAccountInfo = true,
            GetUserData = true,
            GetPlayerStatistics = true,
            GetUserInventory = true,
            GetPlayerProfile = true,
            GetUserVirtualCurrency = true
        };

        LobbyButtons.LB.ToggleSocialSignIn(true);
        var request = new LoginWithAndroidDeviceIDRequest { InfoRequestParameters = logInRequest, AndroidDevice = SystemInfo.deviceModel, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, OS = SystemInfo.operatingSystem, TitleId = "YOUR_TITLE_ID", CreateAccount = true };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnCreateDefaultLoginSuccess, OnDefaultLoginFailure);
        // Set right after sending, before any reply arrives. OnCreateDefaultLoginSuccess raises it
        // to 2 for an existing account that has a username, and LinkAndroidSuccess also sets 2.
        PlayerProperties.PlayerProp.myLogInInfo.logInType = 1;
    }


    /// <summary>
    /// Handles both outcomes of CreateDefaultPlayFabLogIn after the version gate. A new account
    /// gets only currencies, inventory, catalogs and a generated display name. An existing one is
    /// applied in full, saved, and shown the help saying the device is already linked.
    /// </summary>
    void OnCreateDefaultLoginSuccess(LoginResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload)) 
        {
            PlayFabID = result.PlayFabId;
            HelpBubbles.HB.DebugText.text = "Here2: " + SystemInfo.deviceUniqueIdentifier;
            Debug.Log ("OnCreateDefaultLoginSuccess successful API call!");

            // The new-account branch skips GetCombinedProfile and SetUpCombinedUserData. myName is
            // set later by LogResultCreatedNameSuccess when the generated display name is
            // accepted.
            if (result.NewlyCreated)
            {
                GetCombinedInventorySuccess(result.InfoResultPayload);
                SetUpPlayFabItems(false);
                CreateDefaultDisplayName();
            }
            else
            {
                if (!String.IsNullOrEmpty (result.InfoResultPayload.AccountInfo.Username)) {
                    PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
                }

                // Analytics string takes the form "ID: <PlayFab ID>-<account creation
                // time>-<display name>". The null check covers only the payload; AccountInfo and
                // PlayerProfile are read without checks.
                string tempString = "ID: " + result.PlayFabId;
                if(result.InfoResultPayload != null)
                    tempString += "-" + result.InfoResultPayload.AccountInfo.Created + "-" + result.InfoResultPayload.PlayerProfile.DisplayName;
                CtAnalytics.CTA.analyticString = tempString;
                SetUpPlayFabItems(false);
                FinishPlayerCombinedInfoSuccess(result.InfoResultPayload);
                HelpBubbles.HB.DeviceAlreadyLinkedHelp();
                PlayerProperties.PlayerProp.SavePlayerInfo();
            }
        }
    }

    /// <summary>
    /// Calls SetUpPlayFabItems, which fetches catalogs only while StoreSetUpComplete is false.
    /// After the new-account branch above has run, this does nothing until a non-start scene load
    /// clears the flag.
    /// </summary>
    public void FinishCreateAccount()
    {
        SetUpPlayFabItems(true);
    }

    /// <summary>
    /// Shared failure handler for device, user-name and email logins. At the start screen the help
    /// bubble gets the raw message for a host-resolution failure and the error code name otherwise.
    /// In every scene it closes the sign-in toggle and refreshes offline player data.
    /// </summary>
    void OnDefaultLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(: " + error.ErrorMessage);
        Debug.Log("Here's some debug information:");
        Debug.Log(error.GenerateErrorReport());
        if (LevelManager.LM.IsAtStartScreen)
        {
            if (error.ErrorMessage == "Cannot resolve destination host")
            {
                HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp( error.ErrorMessage);
            }
            else
            {
                HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(error.Error.ToString());
            }
        }

        LobbyButtons.LB.ToggleSocialSignIn(false);
        MultiLobbyButtons.MLB.UpdateOfflinePlayerData();
        
    }

    /// <summary>
    /// Opens the sign-in toggle, then logs in by PlayFab user name and password, asking for the
    /// full payload. The reply goes to OnLogInWithCredentialSuccess or OnDefaultLoginFailure.
    /// </summary>
    public void LogInWithUserName(string userName, string passWord)
    {
        LobbyButtons.LB.ToggleSocialSignIn(true);

        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams {GetTitleData=true, GetUserAccountInfo=true, GetUserData=true, GetPlayerStatistics=true, GetUserInventory=true, GetPlayerProfile=true, GetUserVirtualCurrency=true};
        PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest{InfoRequestParameters = logInRequest, Password=passWord, TitleId="YOUR_TITLE_ID", Username=userName}, OnLogInWithCredentialSuccess, OnDefaultLoginFailure);
    }

    /// <summary>
    /// For user-name or email login to an existing account. After the analytics string, catalogs
    /// and payload are applied, CheckForNewDeviceSuccess links this device when the account lists a
    /// different Android device or none. A later DefaultPlayFabLogIn on this device can then reach
    /// the same account.
    /// </summary>
    void OnLogInWithCredentialSuccess(LoginResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload)) 
        {
            PlayFabID = result.PlayFabId;
            HelpBubbles.HB.DebugText.text = "Here2: " + SystemInfo.deviceUniqueIdentifier;
            Debug.Log ("OnLogInWithUserNameSuccess successful API call!");

            if (result.NewlyCreated)
            {
                Debug.LogError ("Should not reach this OnLogInWithUserNameSuccess");
            }
            else
            {
                string tempString = "ID: " + result.PlayFabId;
                if(result.InfoResultPayload != null)
                    tempString += "-" + result.InfoResultPayload.AccountInfo.Created + "-" + result.InfoResultPayload.PlayerProfile.DisplayName;
                CtAnalytics.CTA.analyticString = tempString;

                PlayFabID = result.PlayFabId;
                SetUpPlayFabItems(true);
                FinishPlayerCombinedInfoSuccess(result.InfoResultPayload);
                CheckForNewDeviceSuccess(result.InfoResultPayload);

                PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
            }
        }
    }

    /// <summary>
    /// Adds a user name, email and password to the signed-in account. On success logInType becomes
    /// 2 and myName is pushed as the title display name. A failure shows the error code in the
    /// create-account help.
    /// </summary>
    public void PlayFabAddEmailPasswordToAccount(string userName, string passWord, string email)
    {
        PlayFabClientAPI.AddUsernamePassword(new AddUsernamePasswordRequest{Username=userName, Email=email, Password=passWord}, LogAddEmailPasswordSuccess, LogCreateAccountFailed);
    }

    void LogAddEmailPasswordSuccess(AddUsernamePasswordResult result)
    {
        Debug.Log("LogAddEmailPasswordSuccess: " + result.Username);
        PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
        HelpBubbles.HB.ClearUserAccountText();
        if (LevelManager.LM.IsAtStartScreen)
        {
            MultiLobbyButtons.MLB.SetInputFieldToUsersName();
            // should always sucess and thus reset the chat display name
            PlayerProperties.PlayerProp.SavePlayerInfo();

            // The display name update runs only at the start screen, and its result is only
            // logged. The welcome message shows PlayerProperties' myName whether or not the update
            // succeeded.
            UpdateUserTitleDisplayNameRequest displayRequest = new UpdateUserTitleDisplayNameRequest();
            displayRequest.DisplayName = PlayerProperties.PlayerProp.myName;
            PlayFabClientAPI.UpdateUserTitleDisplayName(displayRequest, (UpdateUserTitleDisplayNameResult success)=>{

                Debug.Log("UpdateUserTitleDisplayName Success");
                
            }, (PlayFabError error)=>{
                
                Debug.Log("UpdateUserTitleDisplayName Failed");

            });

            if (LevelManager.LM.IsAtStartScreen)
                HelpBubbles.HB.CloseCreateAccountShowWelcome(PlayerProperties.PlayerProp.myName);
        }
    }

    void LogCreateAccountFailed(PlayFabError result)
    {
        Debug.Log("LogCreateAccountFailed: " + result.ErrorMessage + " Error Code: " + result.Error.ToString());
        if (LevelManager.LM.IsAtStartScreen)
        {
            HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(result.Error.ToString());
        }
    }

    /// <summary>
    /// Re-reads everything a login returns for PlayFabID without signing in again.
    /// OnLevelWasLoadedPlayFab uses it when a live session comes back to the start screen.
    /// </summary>
    private void GetPlayerCombinedInfo()
    {
        GetPlayerCombinedInfoRequestParams logInRequest = new GetPlayerCombinedInfoRequestParams
        {
            GetTitleData = true,
            GetUserAccountInfo = true,
            GetUserData = true,
            GetPlayerStatistics = true,
            GetUserInventory = true,
            GetPlayerProfile = true,
            GetUserVirtualCurrency = true
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(new GetPlayerCombinedInfoRequest{InfoRequestParameters=logInRequest, PlayFabId=PlayFabID}, 
                               GetPlayerCombinedInfoSuccess, GetPlayerCombinedInfoFailed);
    }

    /// <summary>
    /// Applies profile, user data and inventory in the same order as
    /// FinishPlayerCombinedInfoSuccess, then refreshes offline data and, when
    /// LevelManager.REFRESH_GUI is set, the friends list. The sign-in toggle is closed even when
    /// the version check fails.
    /// </summary>
    void GetPlayerCombinedInfoSuccess(GetPlayerCombinedInfoResult result)
    {
        if (CheckVersionNumber(result.InfoResultPayload))
        {
            GetCombinedProfile(result.InfoResultPayload);
            SetUpCombinedUserData(result.InfoResultPayload);
            GetCombinedInventorySuccess(result.InfoResultPayload);
            MultiLobbyButtons.MLB.UpdateOfflinePlayerData();
            if (LevelManager.REFRESH_GUI)
            {
                ProfilePanel.MyProfile.RefreshFriendsList();
            }
        }

        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    /// <summary>
    /// Common last step of the login handlers: profile, then user data, then currencies and
    /// inventory. It reads AccountInfo without a null check, which the login requests here make
    /// safe to expect by always asking for account info.
    /// </summary>
    void FinishPlayerCombinedInfoSuccess(GetPlayerCombinedInfoResultPayload result)
    {
        Debug.Log ("Player ID: " + result.AccountInfo.PlayFabId);
        GetCombinedProfile(result);
        SetUpCombinedUserData(result);
        // shop setup is after this
        GetCombinedInventorySuccess(result);
        if (LevelManager.LM.IsAtStartScreen)
        {
            MultiLobbyButtons.MLB.UpdateAllCurrency();
        }
    }

    /// <summary>
    /// Logs the report, falls back to offline player data, shows the failed_userdata code in the
    /// create-account help and closes the sign-in toggle.
    /// </summary>
    void GetPlayerCombinedInfoFailed(PlayFabError error)
    {
        Debug.Log(error.ErrorMessage);
        MultiLobbyButtons.MLB.UpdateOfflinePlayerData();
        Debug.Log("Got error retrieving user data:");
        Debug.Log(error.GenerateErrorReport());
        HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp("failed_userdata");

        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    /// <summary>
    /// Remaining time until rechargeTime, measured against UtcNow, so rechargeTime should be in
    /// UTC. The result is negative once that moment has passed; a time 90 minutes ago gives
    /// -01:30:00.
    /// </summary>
    public TimeSpan TimeUntilFreeExpires(DateTime rechargeTime)
    {
        return rechargeTime.Subtract(System.DateTime.UtcNow);
    }

    /// <summary>
    /// An empty or null display name becomes Incognito, and in both cases the lobby name field is
    /// refreshed at the start screen. The account creation time is copied to CtAnalytics.
    /// PlayerProfile and AccountInfo are read without null checks, so the request must ask for
    /// both.
    /// </summary>
    void GetCombinedProfile(GetPlayerCombinedInfoResultPayload result)
    {
        if (!String.IsNullOrEmpty (result.PlayerProfile.DisplayName)) {
            PlayerProperties.PlayerProp.myName = result.PlayerProfile.DisplayName;
            if (LevelManager.LM.IsAtStartScreen)
            {
                MultiLobbyButtons.MLB.SetInputFieldToUsersName();
            }
        } else {
            PlayerProperties.PlayerProp.myName = "Incognito";
            if (LevelManager.LM.IsAtStartScreen)
            {
                MultiLobbyButtons.MLB.SetInputFieldToUsersName();
            }
        }
        CtAnalytics.datetimeCreated = result.AccountInfo.Created;
        Debug.Log("My display name: " + result.PlayerProfile.DisplayName + " result.PlayerProfile.Created.Value: " + result.AccountInfo.Created);
    }

    /// <summary>
    /// Applies the user data keys from a login payload: the daily challenge in DPC and DPT, the
    /// cloud-save flag, level completes in LC, the statistics XP and SW, and story states in SES.
    /// Each block runs only when its key or list is present, so a missing key keeps the current
    /// local value.
    /// </summary>
    void SetUpCombinedUserData(GetPlayerCombinedInfoResultPayload result)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>SetUpCombinedUserData");

        // DPC holds an integer count or -1, and DPT holds a time string or -1.
        // ResetUserDailyAchPaidStartTime writes -1 to both, and StartUserDailyAchPaidStartTime
        // writes the current UTC time and 0.
        if (result.UserData.ContainsKey("DPC"))
        {
            multiWinsAwardTicket = 0; // play currency ticket for me multiplayer wins
            // TryGetValue writes 0 when MW is absent, so a missing currency counts as no ticket.
            result.UserVirtualCurrency.TryGetValue("MW", out multiWinsAwardTicket);

            PlayFab.ClientModels.VirtualCurrencyRechargeTime dailyWinsRechargeInfo;
            // The recharge time is passed to the lobby only at the start screen and only when MW
            // has a recharge entry.
            result.UserVirtualCurrencyRechargeTimes.TryGetValue("MW", out dailyWinsRechargeInfo);
            if (LevelManager.LM.IsAtStartScreen && dailyWinsRechargeInfo != null)
            {
                MultiLobbyButtons.MLB.SetAwardTicketTime(dailyWinsRechargeInfo.RechargeTime);
            }

            int dailywin = 0;
            // int.TryParse leaves dailywin at 0 for non-numeric text, while -1 parses as -1.
            int.TryParse(result.UserData["DPC"].Value, out dailywin);
            DateTime utcSave = new DateTime();
            // DPT is indexed whenever DPC exists, so the two keys must be written together. A
            // failed parse, as for -1, yields DateTime.MinValue, and adding 24 hours to it still
            // lies in the past.
            DateTime.TryParse(result.UserData["DPT"].Value, out utcSave);
            utcSave = utcSave.AddHours(24f);
            Debug.Log("multiWinsAwardTicket: " + multiWinsAwardTicket + " dailywins: " + dailywin + " utcSave: " + utcSave);
            // if the timer is set to 24 hours then we are checking if its time to complete the win, must via now
            if (result.UserData["DPC"].Value != "-1")
            {
                // Past the 24 hour window the challenge is reset whatever the count. Within the
                // window, a count of 3 or more spends the MW ticket for reward_Daily_Ranked when
                // exactly one is held, and then resets. Example: DPT 26 hours ago with DPC 2
                // resets; DPT 5 hours ago with DPC 3 spends the ticket and resets.
                if (DateTime.UtcNow > utcSave )
                {
                    Debug.Log("SetUpCombinedUserData DateTime.UtcNow > utcSave Time us up on paid mission");
                    if (dailywin < 3)
                    {
                        Debug.Log("SetUpCombinedUserData DateTime.UtcNow > utcSave so we failed paid mission");
                    }

                    ResetUserDailyAchPaidStartTime(); // should be based on if the dailyachwins is high enough only.
                }
                else
                {
                    Debug.Log("SetUpCombinedUserData Current dailywins: " + dailywin);
                    if (dailywin >= 3)
                    {
                        Debug.Log("We have completed the paid mission");
                        if (CanSpendDailyAchTicket())
                            SpendAwardTicket("reward_Daily_Ranked");


                        ResetUserDailyAchPaidStartTime();
                    }
                    // update user daily ach
                    else if (CanStartDailyAchWins() && LevelManager.LM.IsAtStartScreen)
                    {
                        // With fewer than 3 wins and a ticket held, the lobby receives the whole
                        // payload to show whether the challenge has started.
                        MultiLobbyButtons.MLB.CheckPaidDailyStarted(result);
                    }
                }
            }
        }

        Debug.Log("Checking for cloud save");
        // hasCloudSave follows whether UserSaveGame0 is non-empty. When the key is absent, the
        // flag is left as it was.
        if (result.UserData.ContainsKey("UserSaveGame0"))
        {
            if (!String.IsNullOrEmpty (result.UserData ["UserSaveGame0"].Value)) {
                PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = true;
                Debug.Log ("PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = true;");
            } else {
                PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = false;
                Debug.Log ("PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = false;");
            }
        }

        if (result.UserData.ContainsKey("LC"))
        {
            try
            {
                // LC is a JSON int array. An empty array becomes eight zeros without touching the
                // story level, and a parse failure is only logged, so the previous levelCompletes
                // stays.
                PlayerProperties.PlayerProp.levelCompletes = PlayFab.Json.PlayFabSimpleJson.DeserializeObject<int[]>(result.UserData["LC"].Value);
                if (PlayerProperties.PlayerProp.levelCompletes.Length == 0)
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>PlayerProperties.PlayerProp.levelCompletes.Length = 0");
                    PlayerProperties.PlayerProp.levelCompletes = new int[8];
                }
                else
                {
                    CheckSetPlayerStoryLevel();
                }
            }
            catch(Exception e)
            {
                Debug.Log("STAT_LEVEL_COMPLETES: " + e.Message);
            }
        }

        // Only the XP and SW statistics change local state. Any other statistic name is just
        // logged.
        if(result.PlayerStatistics != null && result.PlayerStatistics.Count > 0)
        {
            for(int i = 0; i < result.PlayerStatistics.Count; i++)
            {
                if(result.PlayerStatistics[i].StatisticName == "XP")
                {
                    PlayerProperties.PlayerProp.myStats.multiPlayerXP = result.PlayerStatistics[i].Value;
                    Debug.Log("Updated " + result.PlayerStatistics[i].StatisticName + " to Value: " + result.PlayerStatistics[i].Value);
                }
                else if (result.PlayerStatistics[i].StatisticName == "SW")
                {
                    PlayerProperties.PlayerProp.myStats.streakWins = result.PlayerStatistics[i].Value;
                    // UpdateStreakWins treats an even SW as a win in the previous round and makes
                    // it odd when a match is bought. An odd value read at login is reset to 0 at
                    // the start screen or in single player. An even value at the start screen
                    // shows half of itself, so 6 shows 3 and 0 shows nothing.
                    if (PlayerProperties.PlayerProp.myStats.streakWins % 2 != 0)
                    {
                        if (LevelManager.LM.IsAtStartScreen)
                            PlayerProperties.PlayerProp.myStats.streakWins = 0;
                        else if (PlayerProperties.SINGLE_PLAYER)
                            PlayerProperties.PlayerProp.myStats.streakWins = 0;
                    }
                    else if (LevelManager.LM.IsAtStartScreen)
                    {
                        int amount = PlayerProperties.PlayerProp.myStats.streakWins / 2;
                        if (amount > 0)
                            MultiLobbyButtons.MLB.SetWinStreakText(amount.ToString());
                    }
                }

                Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Updated " + result.PlayerStatistics[i].StatisticName + " to Value: " + result.PlayerStatistics[i].Value);
            }
        }

        if(result.UserData.ContainsKey("SES"))
        {
            try
            {
                Dictionary<string, PlayerProperties.QuestState> tempData = new Dictionary<string, PlayerProperties.QuestState>();
                // The empty dictionary created on the line above is replaced by the deserialized
                // one. storyEventStates changes only when the JSON gives a non-empty dictionary,
                // and at the start screen the debug quest view is then rebuilt.
                tempData = PlayFab.Json.PlayFabSimpleJson.DeserializeObject<Dictionary<string, PlayerProperties.QuestState>>(result.UserData["SES"].Value);
                if (tempData != null && tempData.Count > 0)
                {
                    PlayerProperties.PlayerProp.storyEventStates = tempData;
                    if (LevelManager.LM.IsAtStartScreen)
                    {
                        PlayerProperties.PlayerProp.SetDebugQuestStates();
                    }
                    Debug.Log("#######################################  PlayerProperties.PlayerProp.SetDebugQuestStates() Complete");
                }
                else
                {
                    Debug.Log("!!!!Error!!!!  >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>PlayerProperties.PlayerProp.storyEventStates.Count <= 0");
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error!!!! PlayFabDataTypes.PI_STORY_EVENT_STATES: " + e.Message + " stack trace: " + e.StackTrace);
            }
        }

        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Combined Complete");

    }

    /// <summary>
    /// Clears PlayFab-derived player data, then copies the PC, VC and AT balances and every
    /// inventory item ID. A currency key that is missing leaves whatever ResetUserPlayFabData set.
    /// </summary>
    public void GetCombinedInventorySuccess(GetPlayerCombinedInfoResultPayload result)
    {
        Debug.Log ("GetCombinedInventorySuccess");
        PlayerProperties.PlayerProp.ResetUserPlayFabData();

        if (result.UserVirtualCurrency.ContainsKey("PC"))
        {
            PlayCurrencyInBank = result.UserVirtualCurrency["PC"];
            Debug.Log("result.PlayCurrencyInBank : " + PlayCurrencyInBank);
        }
        if (result.UserVirtualCurrency.ContainsKey("VC"))
        {
            VanityCurrencyInBank = result.UserVirtualCurrency["VC"];
            Debug.Log("result.VanityCurrencyInBank : " + VanityCurrencyInBank);
        }

        if(result.UserVirtualCurrency.ContainsKey("AT"))
        {
            PlayerProperties.PlayerProp.AdsRewardTickets = result.UserVirtualCurrency["AT"];
            Debug.Log("PlayerProperties.PlayerProp.AdsRewardTickets : " + PlayerProperties.PlayerProp.AdsRewardTickets);

        }

        for (int i = 0; i < result.UserInventory.Count; i++)
        {
            PlayerProperties.PlayerProp.AddItemToInventory(result.UserInventory[i].ItemId);
        }

        // A saved avatar choice other than Default is applied only if that item is in the freshly
        // loaded inventory. Otherwise the saved preference falls back to Default and avatarID is
        // not assigned here. The deck of cards below follows the same rule.
        if (PlayerPrefs.HasKey("avatarID") && PlayerPrefs.GetString("avatarID") != "Default")
        {
            if (!PlayerProperties.PlayerProp.HasItemInInventory(PlayerPrefs.GetString("avatarID")))
            {
                PlayerPrefs.SetString("avatarID", "Default");
            }
            else
            {
                PlayerProperties.PlayerProp.myLogInInfo.avatarID = PlayerPrefs.GetString("avatarID");
            }
        }

        if (PlayerPrefs.HasKey("DeckOfCardsID") && PlayerPrefs.GetString("DeckOfCardsID") != "Default")
        {
            if (!PlayerProperties.PlayerProp.HasItemInInventory(PlayerPrefs.GetString("DeckOfCardsID")))
            {
                PlayerPrefs.SetString("DeckOfCardsID", "Default");
            }
            else
            {
                PlayerProperties.PlayerProp.DeckOfCardsID = PlayerPrefs.GetString("DeckOfCardsID");
            }
        }
    }

    /// <summary>
    /// The story level is the number of entries above 0 among the first seven of levelCompletes;
    /// index 7 and beyond are ignored by the break. Example: [3,1,0,2,0,0,0,5] gives 3, from
    /// indices 0, 1 and 3. SINGLE_PLAYER_LEVEL is overwritten whenever it differs, so it can go
    /// down as well as up.
    /// </summary>
    void CheckSetPlayerStoryLevel()
    {
        int myLevel = 0;
        for (int i = 0; i < PlayerProperties.PlayerProp.levelCompletes.Length; i++)
        {
            if (i == 7)
                break;
            Debug.Log("StoryLevel Completes level: " + i + " completes: " + PlayerProperties.PlayerProp.levelCompletes[i]);
            if (PlayerProperties.PlayerProp.levelCompletes[i] > 0)
                myLevel++;
        }
        Debug.Log("myLevel: " + myLevel + " PlayerProperties.SINGLE_PLAYER_LEVEL: " + PlayerProperties.SINGLE_PLAYER_LEVEL);
        if ((int)PlayerProperties.SINGLE_PLAYER_LEVEL != myLevel)
        {
            Debug.Log("myLevel < (int)PlayerProperties.SINGLE_PLAYER_LEVEL");
            PlayerProperties.SINGLE_PLAYER_LEVEL = (PlayerProperties.StoryLevel)myLevel;
        }
        Debug.Log("CheckSetPlayerStoryLevel complete");
    }

    /// <summary>
    /// Links this device to the signed-in account when the account's Android device ID differs from
    /// this device's ID, or when the account has no Android device. Success sets logInType 2 and
    /// saves the player info.
    /// </summary>
    void CheckForNewDeviceSuccess(GetPlayerCombinedInfoResultPayload result)
    {
        if (result.AccountInfo.AndroidDeviceInfo != null)
        {
            if (result.AccountInfo.AndroidDeviceInfo.AndroidDeviceId != SystemInfo.deviceUniqueIdentifier)
            {
                // los this account at this device
                PlayFabClientAPI.LinkAndroidDeviceID(new LinkAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, LinkAndroidSuccess, LinkAndroidFailed);
                HelpBubbles.HB.DebugPrintErrorMessage("Device is not on account list");
            }
        }
        else
        {
            PlayFabClientAPI.LinkAndroidDeviceID(new LinkAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, LinkAndroidSuccess, LinkAndroidFailed);
            HelpBubbles.HB.DebugPrintErrorMessage("No andoinds linked to this account");
        }
    }

    /// <summary>
    /// With force true, PlayFab moves this device ID from whichever account holds it onto the
    /// signed-in account. Failures go to ForceLinkFalled, which shows only the error code.
    /// </summary>
    public void LinkDevice(bool force)
    {
        PlayFabClientAPI.LinkAndroidDeviceID(new LinkAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, ForceLink = force }, LinkAndroidSuccess, ForceLinkFalled);
    }

    void LinkAndroidSuccess(LinkAndroidDeviceIDResult result)
    {
        HelpBubbles.HB.DebugPrintErrorMessage("LinkAndroidSuccess");
        PlayerProperties.PlayerProp.myLogInInfo.logInType = 2;
        PlayerProperties.PlayerProp.SavePlayerInfo();
    }

    /// <summary>
    /// LinkedDeviceAlreadyClaimed means another account owns this device ID and gets its own help.
    /// Any other error shows the error code in the create-account help.
    /// </summary>
    void LinkAndroidFailed(PlayFabError error)
    {
        HelpBubbles.HB.DebugPrintErrorMessage(error.ErrorMessage);
        Debug.Log(error.ErrorMessage);
        if (error.Error == PlayFabErrorCode.LinkedDeviceAlreadyClaimed)
        {
            HelpBubbles.HB.CredentialsDeviceAlreadyLinkedHelp();
        }
        else
        {
            HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(error.Error.ToString());
        }


    }

    void ForceLinkFalled(PlayFabError error)
    {
        HelpBubbles.HB.DebugPrintErrorMessage(error.ErrorMessage);
        Debug.Log(error.ErrorMessage);
        HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(error.Error.ToString()); 
    }

    public bool IsPlayFabLoggedIn
    {
        get{ return PlayFabClientAPI.IsClientLoggedIn();}
    }

    /// <summary>
    /// Removes the device link from the signed-in account. UnlinkSuccess then either links it again
    /// by force or builds a new device account.
    /// </summary>
    public void UnlinkDevice()
    {
        PlayFabClientAPI.UnlinkAndroidDeviceID(new UnlinkAndroidDeviceIDRequest(), UnlinkSuccess, UnlinkFailed);
    }

    /// <summary>
    /// After posting the possible orphaned account to analytics, the credential path force-links
    /// this device. Otherwise the local player info is reset and CreateDefaultPlayFabLogIn creates
    /// or reuses a device account.
    /// </summary>
    void UnlinkSuccess(UnlinkAndroidDeviceIDResult result)
    {
        CtAnalytics.CTA.PostPotentialOrphanedAccount();

        Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$UnlinkSuccess$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
        if (RecordUserCredentials)
        {
            Debug.Log("This should only be reached by Anroid devices");
            LinkDevice(true);
        }
        else
        {
            PlayerProperties.PlayerProp.resetPlayerInfo();
            CreateDefaultPlayFabLogIn();
        }
    }

    void UnlinkFailed(PlayFabError error)
    {
        HelpBubbles.HB.SetErrorInfoOpenCreateAccountHelp(error.Error.ToString());
    }

    /// <summary>
    /// Both catalog requests are sent at most once until StoreSetUpComplete is cleared. The
    /// parameter does not change what is done.
    /// </summary>
    void SetUpPlayFabItems(bool logintoChat = true)
    {
        if (StoreSetUpComplete == false)
        {
            SetupPlayStoreItems();
            SetupVanityStoreItems();
            StoreSetUpComplete = true;
        }
        Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@I'm all Setup/n@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
    }

    /// <summary>
    /// Maps the ranked type to a PlayCurrencyCatalog item and buys it with PC at the price loaded
    /// from the catalog. A missing session sends the player back to the main menu with a message
    /// instead.
    /// </summary>
    public void PurchaseMultiplayerMatch(PhotonNetworkManager.RankedTourneyType rankedType)
    {
        if (PlayFabClientAPI.IsClientLoggedIn()) 
        {
            string storeID = string.Empty;
            int itemInCoins = 0;
            if (rankedType == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT)
            {
                storeID = "ShortGame";
                itemInCoins = multiplayerMatches["ShortGame"].matchPrice;
            }
            else if (rankedType == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_LONG)
            {
                storeID = "LongGame";
                itemInCoins = multiplayerMatches["LongGame"].matchPrice;
            }
            else if(rankedType == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_FRIENDLY)
            {
                storeID = "FS";
                itemInCoins = multiplayerMatches["FS"].matchPrice;
            }

            // Ranked types not listed above leave the price at 0 and send nothing, and so does a
            // catalog price of 0.
            if(itemInCoins > 0)
            {
                PurchaseItemRequest purchaseRequest = new PurchaseItemRequest { CatalogVersion="PlayCurrencyCatalog", ItemId=storeID, Price=itemInCoins, VirtualCurrency="PC"};
                PlayFabClientAPI.PurchaseItem(purchaseRequest, LogPurchaseRankedMatchSuccess, LogPurchaseRankedMatchFailure);
            }
        }
        else
        {
            PhotonNetworkManager.PNM.QuitToMainMenu("Something went wrong with the transaction. Please check your connection and try again. If the problem persists, please contact support.");
        }
    }

    void LogPurchaseRankedMatchSuccess(PurchaseItemResult result)
    {
        UpdateStreakWins();

        // Deducts the first purchased item's unit price locally instead of reading the server
        // balance. The streak is advanced first, as part of buying the match.
        PlayCurrencyInBank -= result.Items[0].UnitPrice;
    }

    /// <summary>
    /// An even streak is sent as the Photon player property SW, and then the local value and the SW
    /// statistic become that value plus one. An odd streak becomes 1. Example: 4 sends "4" and
    /// stores 5; 5 stores 1.
    /// </summary>
    public void UpdateStreakWins()
    {
        if (PlayerProperties.PlayerProp.myStats.streakWins % 2 == 0)
        {
            // I won the previous round
            PhotonNetworkManager.PNM.SetPhotonPlayerCustomProperties("SW", PlayerProperties.PlayerProp.myStats.streakWins.ToString());
            Debug.Log("UpdateStreakWins: streakWins sent to CustomProperties: " + PlayerProperties.PlayerProp.myStats.streakWins);
            PlayerProperties.PlayerProp.myStats.streakWins = PlayerProperties.PlayerProp.myStats.streakWins + 1;
            UpdatePlayerStatistic(PlayerProperties.PlayerProp.myStats.streakWins, "SW");
        }
        else
        {
            // I lost
            PlayerProperties.PlayerProp.myStats.streakWins = 1;
            UpdatePlayerStatistic(1, "SW");
        }
    }

    /// <summary>
    /// At the start screen only generic failure help is shown. In other scenes a delayed retry
    /// starts, and a retry that fails again schedules another, so retries repeat every 20 seconds
    /// while the same room is kept.
    /// </summary>
    void LogPurchaseRankedMatchFailure(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());

        if (LevelManager.LM.IsAtStartScreen)
        {
            HelpBubbles.HB.GenericFailedHelp();
        }
        else
        {
            StartCoroutine(WaitToPurchaseMultiPlayer());
        }
            
    }

    /// <summary>
    /// The retry happens only in the cutthroat scene while connected and in a room. The room name
    /// is compared after the 20 second wait, so a player who moved to another room is not charged.
    /// </summary>
    IEnumerator WaitToPurchaseMultiPlayer()
    {
        if (LevelManager.LM.IsAtCutthroat && PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            string tempRoomName = PhotonNetwork.room.Name;
            yield return new WaitForSeconds(20f);
            if (tempRoomName == PhotonNetwork.room.Name)
            {
                PurchaseMultiplayerMatch(PhotonNetworkManager.PNM.SelectedRankedTourneyType);
            }
        }
    }

    /// <summary>
    /// Reads and writes the play currency kept in PlayerProperties. Assignments here change only
    /// the local copy, not the server balance.
    /// </summary>
    long PlayCurrencyInBank
    {
        get
        {
            return PlayerProperties.PlayerProp.myStats.playCurrency;
        }
        set
        {
            PlayerProperties.PlayerProp.myStats.playCurrency = value;
        }
    }

    /// <summary>
    /// Reads and writes the vanity currency kept in PlayerProperties. Like PlayCurrencyInBank, it
    /// changes only the local copy.
    /// </summary>
    long VanityCurrencyInBank
    {
        get
        {
            return PlayerProperties.PlayerProp.myStats.vanityCurrency;
        }
        set
        {
            PlayerProperties.PlayerProp.myStats.vanityCurrency = value;
        }
    }

    /// <summary>
    /// True only when multiWinsAwardTicket is exactly 1. A balance of 0 or 2 both block the daily
    /// challenge.
    /// </summary>
    public bool CanStartDailyAchWins()
    {
        if (multiWinsAwardTicket != 1)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Same test as CanStartDailyAchWins: spending the reward_Daily_Ranked ticket needs a balance
    /// of exactly 1.
    /// </summary>
    public bool CanSpendDailyAchTicket()
    {
        if (multiWinsAwardTicket != 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Re-reads DPT and DPC from the server and applies the same window rules as
    /// SetUpCombinedUserData. When incremeant is true, one win is added before the checks. Nothing
    /// happens without a session or a ticket.
    /// </summary>
    public void CheckUserDailyAchs(bool incremeant)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        if (CanStartDailyAchWins() == false)
        {
            return;
        }

        List<string> keys = new List<string>();
        // DPT and DPC are named only for ranked types ordered at or after RANKEDTOURNEY_LONG. For
        // earlier types the request lists no keys.
        if (PhotonNetworkManager.PNM.SelectedRankedTourneyType >= PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_LONG)
        {
            keys.Add("DPT");
            keys.Add("DPC");
        }

        GetUserDataRequest myReturnMission = new GetUserDataRequest();
        myReturnMission.Keys = keys;
        PlayFabClientAPI.GetUserData(myReturnMission, (GetUserDataResult result) =>
            {
                Debug.Log("CheckUserDailyAchsStartTime");
                if (result.Data == null)
                {
                    Debug.LogError("No GetUserDailyAchFreeStartTime");
                }
                else if (result.Data.ContainsKey("DPC"))
                {
                    int dailywin = 0;
                    int.TryParse(result.Data["DPC"].Value, out dailywin);

                    // The increment is local. It reaches the server only through
                    // UpdateDailyAchPaidWins, below, when the count is still under 3.
                    if(incremeant == true)
                        dailywin++;
                    

                    DateTime utcSave = new DateTime();
                    DateTime.TryParse(result.Data["DPT"].Value, out utcSave);
                    utcSave = utcSave.AddHours(24f);
                    // if the timer is set to 24 hours then were checking if its time to complete the win, must via now
                    if (DateTime.UtcNow > utcSave )
                    {
                        Debug.Log("CheckUserDailyAchsStartTime DateTime.UtcNow > utcSave Time us up on paid mission");
                        if (dailywin < 3)
                        {
                            Debug.Log("DateTime.UtcNow > utcSave so we failed paid mission");
                        }

                        // Resetting is skipped when DPC already holds -1, so an inactive challenge
                        // is not written again on every check.
                        if (result.Data ["DPC"].Value != "-1")
                        {
                            ResetUserDailyAchPaidStartTime ();
                        }

                    }
                    else
                    {
                        Debug.Log("CheckUserDailyAchsStartTime Current dailywins: " + dailywin);
                        // Example: DPC "2" with incremeant true gives 3 inside the window. The
                        // ticket is spent and both keys reset to -1, so the count of 3 itself is
                        // never stored.
                        if (dailywin >= 3) // three wins
                        {
                            Debug.Log("We have completed the paid mission");

                            if (result.Data ["DPC"].Value != "-1")
                            {
                                if (CanSpendDailyAchTicket ())
                                    SpendAwardTicket ("reward_Daily_Ranked");
                                
                                ResetUserDailyAchPaidStartTime ();
                        
                            }
                        }
                        // update user ach
                        else if(incremeant == true)
                        {
                            // The raised count is written only here, under 3 and inside the
                            // window. DPT is left alone, so the window keeps its start time.
                            UpdateDailyAchPaidWins(dailywin.ToString());
                        }
                    }
                }

            }, (PlayFabError error) =>
            {
                Debug.Log("Got error retrieving user data:");
                Debug.Log(error.GenerateErrorReport());
            });
    }

    /// <summary>
    /// Starts a new 24 hour challenge by writing the current UTC time to DPT and 0 to DPC. This
    /// requires a session and exactly one MW ticket.
    /// </summary>
    public void StartUserDailyAchPaidStartTime()
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        if (PFC.CanStartDailyAchWins() == false)
        {
            Debug.Log("We need a ticket");
            return;
        }
            
        PlayFab.ClientModels.UpdateUserDataRequest paidAchTimer = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> paidAchStartTime = new Dictionary<string, string>();
        // DateTime.ToString() and the later DateTime.TryParse both use the device's current
        // culture to format and read this time.
        paidAchStartTime.Add("DPT", System.DateTime.UtcNow.ToString());
        paidAchStartTime.Add("DPC", "0");
        paidAchTimer.Data = paidAchStartTime;
        PlayFabClientAPI.UpdateUserData(paidAchTimer, CheckUserDailyAchPaidStartTimeSuccess, (PlayFabError error) =>
            {
                Debug.Log("Got error setting SetUserDailyAchPaidStartTime");
                Debug.Log(error.GenerateErrorReport());
            });
    }

    /// <summary>
    /// Also the success handler of UpdateDailyAchPaidWins. It re-checks with incremeant false, so
    /// the count is read but not raised again, and the two methods cannot keep calling each other.
    /// It only acts at the start screen.
    /// </summary>
    public void CheckUserDailyAchPaidStartTimeSuccess(PlayFab.ClientModels.UpdateUserDataResult result)
    {
        if (LevelManager.LM.IsAtStartScreen)
        {
            Debug.Log("CheckUserDailyAchPaidStartTimeSuccess");
            CheckUserDailyAchs(false); // we just started so start at end
            MultiLobbyButtons.MLB.UpdateUserDailyAchStartTime();
        }
    }

    /// <summary>
    /// Writes -1 to both DPT and DPC, which the checks above read as no active challenge. Results
    /// are only logged.
    /// </summary>
    public void ResetUserDailyAchPaidStartTime()
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        PlayFab.ClientModels.UpdateUserDataRequest paidAchTimer = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> resetpaidAchStartTime = new Dictionary<string, string>();
        resetpaidAchStartTime.Add("DPT", "-1");
        resetpaidAchStartTime.Add("DPC", "-1");
        paidAchTimer.Data = resetpaidAchStartTime;
        PlayFabClientAPI.UpdateUserData(paidAchTimer, (PlayFab.ClientModels.UpdateUserDataResult result) =>
            {
                Debug.Log ("Successfully ResetUserDailyAchPaidStartTime");
            }, (PlayFabError error) =>
            {
                Debug.Log ("Got error setting ResetUserDailyAchPaidStartTime");
                Debug.Log (error.GenerateErrorReport ());
            });
    }

    /// <summary>
    /// Writes only DPC, so DPT keeps the start time and the 24 hour window is still measured from
    /// it.
    /// </summary>
    public void UpdateDailyAchPaidWins(string count)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        if (PFC.CanStartDailyAchWins() == false)
        {
            Debug.Log("We need a ticket");
            return;
        }

        PlayFab.ClientModels.UpdateUserDataRequest dailyAddItem = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> resetDailyAchFreeDone = new Dictionary<string, string>();
        resetDailyAchFreeDone.Add("DPC", count);
        dailyAddItem.Data = resetDailyAchFreeDone;
        PlayFabClientAPI.UpdateUserData(dailyAddItem, CheckUserDailyAchPaidStartTimeSuccess, (PlayFabError error) =>
            {
                Debug.Log("Got error setting IncrementUserDailyAchFreeWins");
                Debug.Log(error.GenerateErrorReport());
            });
    }

    /// <summary>
    /// Writes the caller's string to UserSaveGame0, the same key SaveGameToCloudAtDealer uses, so
    /// either save replaces the other.
    /// </summary>
    public void SaveGameToCloud(string saveGame)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;
        
        PlayFab.ClientModels.UpdateUserDataRequest saveTheGame = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> saveGameDictionary = new Dictionary<string, string>();


        saveGameDictionary.Add("UserSaveGame0", saveGame);
        saveTheGame.Data = saveGameDictionary;
        PlayFabClientAPI.UpdateUserData(saveTheGame, SaveGameToCloudSuccess, SaveGameToCloudFailure);
    }

    void SaveGameToCloudSuccess(PlayFab.ClientModels.UpdateUserDataResult result)
    {
        Debug.Log("SaveGameToCloudSuccess");
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT)
        {
            Tutorial.tutorialPanel.SetUpHelpBubble("Upload succeded. Log in to this account on any device and load the save from the profile menu.");
        }
    }

    void SaveGameToCloudFailure(PlayFabError error)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT)
        {
            Tutorial.tutorialPanel.SetUpHelpBubble("Upload failed. Make sure you are logged in.");
        }
        Debug.Log("Got error setting IncrementUserDailyAchFreeWins");
        Debug.Log(error.GenerateErrorReport());
    }

    /// <summary>
    /// Packs the dealer state into ten strings: the marker PC123, the last and then the first four
    /// playerNameWins entries, both health values, the tutorial stage as an int, and the version
    /// number. GetSavedFromCloudSuccess reads them back by the same indexes. playerNameWins needs
    /// at least four entries.
    /// </summary>
    public void SaveGameToCloudAtDealer()
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        string[] tempstring = new string[10]; 
        tempstring [0] = "PC123";
        tempstring [1] = Dealer.CardDealer.playerNameWins [Dealer.CardDealer.playerNameWins.Length - 1];
        tempstring [2] = Dealer.CardDealer.playerNameWins [0];
        tempstring [3] = Dealer.CardDealer.playerNameWins [1];
        tempstring [4] = Dealer.CardDealer.playerNameWins [2];
        tempstring [5] = Dealer.CardDealer.playerNameWins [3];
        tempstring[6] = Dealer.CardDealer.LocalPlayerHealth.ToString();
        tempstring[7] = Dealer.CardDealer.NextPlayerHealth.ToString();
        tempstring [8] = ((int)PlayerProperties.TUTORIAL_STAGE).ToString();
        tempstring[9] = PlayFabDataTypes.VERSION_NUMBER.ToString();

        // PlayFabSimpleJson turns the array into a JSON array of strings that starts with the
        // marker, so the stored text begins with [" and then PC123.
        var json = PlayFab.Json.PlayFabSimpleJson.SerializeObject(tempstring);
        // Encoding.Unicode is UTF-16, so the logged count is twice the character count for text in
        // the Basic Multilingual Plane.
        Debug.Log("Byte Count: " + System.Text.Encoding.Unicode.GetByteCount(json) + "saveThis: " + json);

        PlayFab.ClientModels.UpdateUserDataRequest saveTheGame = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> saveGameDictionary = new Dictionary<string, string>();
        saveGameDictionary.Add("UserSaveGame0", json);
        saveTheGame.Data = saveGameDictionary;
        PlayFabClientAPI.UpdateUserData(saveTheGame, DelearCloudSaveSuccess, DelearCloudSaveFailed);
    }

    /// <summary>
    /// In the ChooseDealer scene a successful upload quits to the start screen, while a failure
    /// shows a help message and stays.
    /// </summary>
    void DelearCloudSaveSuccess(PlayFab.ClientModels.UpdateUserDataResult result)
    {
        Debug.Log("DelearCloudSaveSuccess");
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ChooseDealer")
            DealerPicker.CTDP.quitToStartScreen();
    }

    void DelearCloudSaveFailed(PlayFabError error)
    {
        Debug.Log("DelearCloudSaveFailed: " + error.ErrorMessage);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ChooseDealer")
            DealerPicker.CTDP.DealerHelpText("Upload Failed. Make sure you are logged in.", true);
    }

    // could be used to toggle a specific button, but not buttons above it.
    public void HasSaveGameFromCloud()
    {
        // Only refreshes hasCloudSave. HasSaveGameSuccess sets it from the value, and a failed
        // request sets it to false.
        List<string> keys = new List<string>();
        keys.Add ("UserSaveGame0");
        PlayFabClientAPI.GetUserData(new GetUserDataRequest { Keys = keys}, HasSaveGameSuccess, (PlayFabError error) =>
            {
                Debug.Log("Error finding saved game");
                PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = false;
            });
    }

    /// <summary>
    /// hasCloudSave is true only when UserSaveGame0 exists and is non-empty.
    /// </summary>
    void HasSaveGameSuccess(PlayFab.ClientModels.GetUserDataResult result)
    {
        if (result.Data == null || !result.Data.ContainsKey("UserSaveGame0")) {
            PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = false;
        }
        else if(!String.IsNullOrEmpty(result.Data["UserSaveGame0"].Value))
        {
            PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = true;
        }
        else
        {
            PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave = false;
        }
    }

    /// <summary>
    /// Reads UserSaveGame0 and lets GetSavedFromCloudSuccess choose between the dealer format and a
    /// plain save string.
    /// </summary>
    public void GetSaveGameFromCloud()
    {
        List<string> keys = new List<string>();
        keys.Add("UserSaveGame0");
        PlayFabClientAPI.GetUserData(new GetUserDataRequest { Keys = keys}, GetSavedFromCloudSuccess, GetSavedFromCloudFailed);
    }

    /// <summary>
    /// Missing or empty data shows the could-not-find message. Otherwise the marker test below
    /// decides the format.
    /// </summary>
    void GetSavedFromCloudSuccess(PlayFab.ClientModels.GetUserDataResult result)
    {
        if (result.Data == null || !result.Data.ContainsKey("UserSaveGame0"))
        {
            Debug.Log("No Ancestor");
            HelpBubbles.HB.ShowGenericMessage("Could not find a cloud save.");
        }
        else if(!String.IsNullOrEmpty(result.Data["UserSaveGame0"].Value))
        {
            // Substring(2, 5) reads the five characters after the opening [" of a serialized
            // string array, which is where SaveGameToCloudAtDealer puts PC123. A value shorter
            // than seven characters throws ArgumentOutOfRangeException, and the catch below turns
            // that into an error message.
            try
            {
                // this is just an extra precaution if the string somehow gets corrupted
                string saveString = result.Data["UserSaveGame0"].Value.Substring(2, 5);
                Debug.Log("saveString : " + saveString);
                if(saveString == "PC123")
                {
                    // Restores the fields in the order SaveGameToCloudAtDealer wrote them.
                    // Non-numeric health or stage text throws FormatException into the same catch,
                    // and element 9 is not read back.
                    string[] temp = PlayFab.Json.PlayFabSimpleJson.DeserializeObject<string[]>(result.Data["UserSaveGame0"].Value);

                    Dealer.CardDealer.playerNameWins [Dealer.CardDealer.playerNameWins.Length - 1] = temp[1];
                    Dealer.CardDealer.playerNameWins [0] = temp[2];
                    Dealer.CardDealer.playerNameWins [1] = temp[3];
                    Dealer.CardDealer.playerNameWins [2] = temp[4];
                    Dealer.CardDealer.playerNameWins [3] = temp[5];
                    Dealer.CardDealer.LocalPlayerHealth = Convert.ToInt32(temp[6]);
                    Dealer.CardDealer.NextPlayerHealth = Convert.ToInt32(temp[7]);
                    int tempint = Convert.ToInt32(temp[8]);
                    PlayerProperties.TUTORIAL_STAGE = (Tutorial.TutorialStage)tempint;

                    string myOutput = string.Empty;
                    for(int i = 0; i < Dealer.CardDealer.playerNameWins.Length; i++)
                    {
                        myOutput = myOutput + Dealer.CardDealer.playerNameWins[i] + ", ";
                    }

                    // The current level is derived from the first restored name before the lobby
                    // switches to the dealer.
                    PlayerProperties.PlayerProp.SetCurrentLevelFromNames(Dealer.CardDealer.playerNameWins [0]);

                    Debug.Log(myOutput);
                    CTLobbyManager.LM.LoadFromCloudSaveToDealer();
                
                }
                else
                {
                    // Any other non-empty save is handed whole to the cutthroat loader through
                    // LOAD_SAVE_FILE.
                    Debug.Log("Laoding save to Cutthroat screen");
                    PlayerProperties.PlayerProp.LOAD_SAVE_FILE = result.Data["UserSaveGame0"].Value;
                    if (!String.IsNullOrEmpty(PlayerProperties.PlayerProp.LOAD_SAVE_FILE))
                    {
                        CTLobbyManager.LM.LoadFromCloudSave();
                    }
                    else
                    {
                        HelpBubbles.HB.ShowGenericMessage("Could not find a cloud save.");
                    }


                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
                HelpBubbles.HB.ShowGenericMessage("An error has occured while finding the saved game.");
            }
        }
        else
        {
            HelpBubbles.HB.ShowGenericMessage("Could not find a cloud save.");
        }
    }

    /// <summary>
    /// The full error report is kept in helpCallbackString for the help bubble before its failure
    /// view opens.
    /// </summary>
    void GetSavedFromCloudFailed(PlayFabError error)
    {
        Debug.Log("Got error retrieving user data:");
        Debug.Log(error.GenerateErrorReport());
        HelpBubbles.HB.helpCallbackString = error.GenerateErrorReport();
        HelpBubbles.HB.GetCouldSavedFailed();
    }

    /// <summary>
    /// Inventory-only refresh. Its reply goes to the GetUserInventoryResult overload, which reads
    /// currencies from the inventory call's own fields.
    /// </summary>
    public void GetUserInventory()
    {
        PlayFabClientAPI.GetUserInventory(
            new GetUserInventoryRequest(), 
            GetCombinedInventorySuccess, 
            GetPlayerInventoryFailed);
    }

    /// <summary>
    /// Same steps as the payload overload, except that it does not read the AT ticket balance and
    /// handles an empty saved avatar ID.
    /// </summary>
    public void GetCombinedInventorySuccess(GetUserInventoryResult result)
    {
        PlayerProperties.PlayerProp.ResetUserPlayFabData();
        
        if (result.VirtualCurrency.ContainsKey("PC"))
        {
            PlayCurrencyInBank = result.VirtualCurrency["PC"];
            Debug.Log("result.PlayCurrencyInBank : " + PlayCurrencyInBank);
        }
        if (result.VirtualCurrency.ContainsKey("VC"))
        {
            VanityCurrencyInBank = result.VirtualCurrency["VC"];
            Debug.Log("result.VanityCurrencyInBank : " + VanityCurrencyInBank);
        }
        
        for (int i = 0; i < result.Inventory.Count; i++)
        {
            PlayerProperties.PlayerProp.AddItemToInventory(result.Inventory[i].ItemId);
        }

        if (PlayerPrefs.HasKey("avatarID")) 
        {
            // An empty saved avatarID sets the player's avatar to Default. Because the empty
            // string differs from Default, the ownership check below then resets the preference
            // itself to Default.
            if(string.IsNullOrEmpty(PlayerPrefs.GetString("avatarID")))
            {
                Debug.LogError("string.IsNullOrEmpty(PlayerPrefs.GetString");
                PlayerProperties.PlayerProp.myLogInInfo.avatarID = "Default";
            }
            if (PlayerPrefs.GetString("avatarID") != "Default")
            {
                if (!PlayerProperties.PlayerProp.HasItemInInventory(PlayerPrefs.GetString("avatarID")))
                {
                    PlayerPrefs.SetString("avatarID", "Default");
                }
                else
                {
                    PlayerProperties.PlayerProp.myLogInInfo.avatarID = PlayerPrefs.GetString("avatarID");
                }
            }
        }

        if (PlayerPrefs.HasKey("DeckOfCardsID") && PlayerPrefs.GetString("DeckOfCardsID") != "Default")
        {
            if (!PlayerProperties.PlayerProp.HasItemInInventory(PlayerPrefs.GetString("DeckOfCardsID")))
            {
                PlayerPrefs.SetString("DeckOfCardsID", "Default");
            }
            else
            {
                PlayerProperties.PlayerProp.DeckOfCardsID = PlayerPrefs.GetString("DeckOfCardsID");
            }
        }
        
        Debug.Log(result.Request.GetType().Name + " successful");
    }

    void GetPlayerInventoryFailed(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }

    /// <summary>
    /// Sends a generated display name, or with useDefault a Guest name, to PlayFab. The name is
    /// held locally only once LogResultCreatedNameSuccess runs.
    /// </summary>
    public void CreateDefaultDisplayName(bool useDefault=false)
    {
        string titleDataRequests = string.Empty;
        if (useDefault)
        {
            // The int overload of Random.Range excludes its maximum, so names run from Guest10000
            // to Guest999999998.
            int randomNameNumber = UnityEngine.Random.Range(10000, 999999999);
            titleDataRequests = "Guest" + randomNameNumber;
        }
        else
        {
            titleDataRequests = GetUniqueUserName();
        }
        if (LevelManager.LM.IsAtStartScreen)
        {
            MultiLobbyButtons.MLB.SetInputFieldToUsersName();
        }
        Debug.Log("CreateDefaultDisplayName: " + titleDataRequests);

        UpdateUserTitleDisplayNameRequest dispRequest = new UpdateUserTitleDisplayNameRequest();
        dispRequest.DisplayName = titleDataRequests;
        PlayFabClientAPI.UpdateUserTitleDisplayName(
            dispRequest, 
            LogResultCreatedNameSuccess, 
            LogResultCreatedNameFailed);
    }

    string GetUniqueUserName()
    {
        string newName = CTLobbyManager.LM.GetRandomGeneratorName(true);

        return newName;
    }

    /// <summary>
    /// Keeps the name PlayFab accepted, connects chat when CT_Chat allows it, and saves the player
    /// info.
    /// </summary>
    public void LogResultCreatedNameSuccess(UpdateUserTitleDisplayNameResult result)
    {
        PlayerProperties.PlayerProp.myName = result.DisplayName;
        if (CT_Chat.ChatInstance.CanConnectToChat(true))
        {
            CT_Chat.ChatInstance.ConnectToChat();
        }

        PlayerProperties.PlayerProp.SavePlayerInfo();

        Debug.Log("User Name created as: " + result.DisplayName);
    }

    /// <summary>
    /// Length, invalid-name and profanity errors retry with a new generated name without counting.
    /// Name-taken errors count attempts, and any other error is only logged.
    /// </summary>
    public void LogResultCreatedNameFailed(PlayFabError result)
    {
        if (result.ErrorMessage == "name_length")
        {
            CreateDefaultDisplayName();
        }
        else if (result.ErrorMessage == "InvalidUsername" || result.ErrorMessage == "ProfaneDisplayName")
        {
            CreateDefaultDisplayName();
        }
        else if (result.ErrorMessage == "UsernameNotAvailable" || result.ErrorMessage == "NameNotAvailable")
        {
            // The check uses the count before its increment. The first four name-taken failures
            // (counts 0 to 3) retry with a generated name, the fifth (count 4) switches to a Guest
            // name, and later ones settle on Incognito and show the generator-failed help.
            if (createNameAttempts <= 3)
            {
                CreateDefaultDisplayName();
            }
            else if(createNameAttempts == 4)
            {
                CreateDefaultDisplayName(true);
            }
            else
            {
                PlayerProperties.PlayerProp.myName = "Incognito";
                if (LevelManager.LM.IsAtStartScreen)
                {
                    MultiLobbyButtons.MLB.SetInputFieldToUsersName();
                }
                HelpBubbles.HB.NameGeneratorFailed();
            }
            createNameAttempts++;
        }

        Debug.Log("Name could not being created: " + result.ErrorMessage);
    }

    /// <summary>
    /// Copies the stored market entry for itemID into currentPurchaseData, with a display name
    /// chosen from its currency type. It returns false and shows a message when the ID is not
    /// stored.
    /// </summary>
    public bool SetupCurrentPurchaseData(string itemID)
    {
        if(storedMarketData.ContainsKey(itemID))
        {
            currentPurchaseData = new PurchaseData(PurchaseThisCurrencyString(storedMarketData[itemID].itemType), 
                                                                                               storedMarketData[itemID].itemID, 
                                                                                               storedMarketData[itemID].amount, 
                                                                                               storedMarketData[itemID].price, 
                                                                                               storedMarketData[itemID].itemType);
            return true;
        }
        else
        {
            HelpBubbles.HB.ShowGenericMessage("Product with this ID was not found: " + itemID);
            Debug.LogError("storedMarketData.ContainsKey does not contrain: " + itemID);
        }

        return false;
    }


    /// <summary>
    /// Validates a Google Play receipt and signature with PlayFab at the price in
    /// currentPurchaseData, cast to uint. Without a session, the start screen shows the purchase ID
    /// so the buyer can contact support.
    /// </summary>
    public void PurchaseCurrency(string purchaseID, string receipt, string sig)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
        {
            Debug.Log("Must be logged in to do this");

            if (LevelManager.LM.IsAtStartScreen)
            {
                string errorMessage = "Something went wrong with this transaction. Please contact support to get credit for your purchase.\nPurchase ID: " + purchaseID + "\nMake note of this error message: Failed to log in with currency server.";
                HelpBubbles.HB.ShowGenericMessage(errorMessage);
            }
            return;
        }

        Debug.Log("PurchaseCurrency purchaseID: " + purchaseID + " price: " + currentPurchaseData.price + " currencyType: " + currentPurchaseData.itemType);


        // purchaseID travels as the request's custom data, so PurchaseCurrencyFailure can print it
        // back to the player.
        PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest{PurchasePrice=(uint)currentPurchaseData.price, ReceiptJson=receipt, Signature=sig}, 
                                                    PurchaseGoogleCurrencySuccess, 
                                                    PurchaseCurrencyFailure,
                                                    purchaseID);
    }

    /// <summary>
    /// For a PurchaseItem reply: closes the store panel, credits the amount locally through
    /// PurchaseThisCurrency, and shows the message unless the currency type was unknown.
    /// </summary>
    public void PurchaseDefaultCurrencySuccess(PurchaseItemResult result)
    {
        Purchaser.CTStore.ClosePurchasePanel();
        string showText = PurchaseThisCurrency();
        if (showText != "false")
        {
            HelpBubbles.HB.ShowGenericMessage(showText);
            MultiLobbyButtons.MLB.UpdateAllCurrency();
            Debug.Log("PurchaseCurrencySuccess was Success of: " + result.CustomData.ToString());
        }
    }

    /// <summary>
    /// The same steps for a validated Google Play receipt. The server-side grant is not read back;
    /// the local balance is raised from currentPurchaseData.
    /// </summary>
    public void PurchaseGoogleCurrencySuccess(ValidateGooglePlayPurchaseResult result)
    {
        Purchaser.CTStore.ClosePurchasePanel();
        string showText = PurchaseThisCurrency();
        if (showText != "false")
        {
            HelpBubbles.HB.ShowGenericMessage(showText);
            MultiLobbyButtons.MLB.UpdateAllCurrency();
            Debug.Log("PurchaseCurrencySuccess was Success of: " + result.CustomData.ToString());
        }
    }

    /// <summary>
    /// Maps PC to " Diamonds." and VC to " Spades."; any other type gives an empty string.
    /// </summary>
    string PurchaseThisCurrencyString(string currencyType)
    {
        string titleTextString = string.Empty;
        if(currencyType == "PC")
        {
            titleTextString += " Diamonds.";
        }
        else if(currencyType == "VC")
        {
            titleTextString += " Spades.";
        }

        return titleTextString;
    }

    /// <summary>
    /// Credits the local balance for the type and builds the message. The text "false" stands for
    /// an unknown type, and callers test for it. Example: amount 500 with itemName " Diamonds." and
    /// type PC adds 500 to playCurrency and returns a line ending "Successful purchase of 500
    /// Diamonds.".
    /// </summary>
    string PurchaseThisCurrency()
    {
        string helpString = "\n      Successful purchase of ";
        helpString += currentPurchaseData.amount + currentPurchaseData.itemName;
        if (currentPurchaseData.itemType == "PC")
        {
            PlayerProperties.PlayerProp.myStats.playCurrency += currentPurchaseData.amount;
        }
        else if (currentPurchaseData.itemType == "VC")
        {
            PlayerProperties.PlayerProp.myStats.vanityCurrency += currentPurchaseData.amount;
        }
        else
        {
            Debug.LogError(" PurchaseThisCurrency did not find currecny");
            return "false";
        }
        
        return helpString + "\n";
    }

    /// <summary>
    /// CustomData holds the purchase ID passed in PurchaseCurrency. The start screen shows it
    /// together with the error report for support.
    /// </summary>
    public void PurchaseCurrencyFailure(PlayFabError result)
    {
        Purchaser.CTStore.ClosePurchasePanel();
        Debug.Log("Purchase was failed for: " + result.CustomData.ToString() + "-" + result.ErrorMessage + " Report: " + result.GenerateErrorReport());
        string helpString = result.GenerateErrorReport();
        if (LevelManager.LM.IsAtStartScreen)
        {
            helpString = "Something went wrong with this transaction. Please contact support to get credit for your purchase.\nPurchase ID: " + result.CustomData.ToString() + "\nMake note of this error message: " + helpString;
            HelpBubbles.HB.ShowGenericMessage(helpString);
        }
    }

    /// <summary>
    /// Grants PC after a ranked match in a room whose RP property is RANKEDTOURNEY_SHORT. Other
    /// types leave the amount at 0 and only log.
    /// </summary>
    public void AddRankedAwardPlayCurrency()
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        int add_amount = 0;

        if (PhotonNetwork.room.CustomProperties.ContainsKey("RP"))
        {
            if((PhotonNetworkManager.RankedTourneyType)PhotonNetwork.room.CustomProperties["RP"] == PhotonNetworkManager.RankedTourneyType.RANKEDTOURNEY_SHORT)
            {
                add_amount = multiplayerMatches["ShortGame"].matchReward;

                string specialName = "RMW";

                // Example: streakWins 5 gives 5 / 2 = 2, so 20 percent; a base reward of 100
                // becomes 120. A streak of 20 or more reaches the 100 percent cap.
                if(PlayerProperties.PlayerProp.myStats.streakWins > 2)
                {
                    //if user has two game wins or more for every two wins we give them a 10% modifier that stacks up to 100%
                    int awardMod = (Math.Min(PlayerProperties.PlayerProp.myStats.streakWins / 2 * 10, 100));
                    add_amount += add_amount * awardMod / 100;
                    Debug.Log("PlayerProperties.PlayerProp.myStats.streakWins > 2: " + add_amount + " awardMod: " + awardMod); 
                    specialName = "RMS"; // reward multi streak
                }

                if (PhotonNetworkManager.PNM.MultiWinAward > 0)
                {
                    // This percentage multiplies the already streak-boosted amount. Continuing the
                    // example, a MultiWinAward of 50 makes 120 + 60 = 180. The reward name becomes
                    // RMKOS when a streak bonus applied and RMKO otherwise.
                    add_amount += add_amount * PhotonNetworkManager.PNM.MultiWinAward/100;
                    Debug.Log("PhotonNetworkManager.PNM.KnockBackReward > 0: " + add_amount + " PhotonNetworkManager.PNM.KnockBackReward: " + PhotonNetworkManager.PNM.MultiWinAward);
                    if(specialName == "RMS")
                        specialName = "RMKOS";
                    else
                        specialName = "RMKO";
                }

                // The panel receives MultiWinAward while it still holds the percentage. The next
                // line overwrites it with the final amount, so this order matters.
                Game.CardGame.SetUpMultiplayerRewardPanel(specialName, PhotonNetworkManager.PNM.MultiWinAward, add_amount);

                PhotonNetworkManager.PNM.MultiWinAward = add_amount;
            }
        }

        if (add_amount > 0)
        {
            PlayFab.ClientModels.AddUserVirtualCurrencyRequest playCurrencyAddToBank = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest();
            playCurrencyAddToBank.VirtualCurrency = "PC";
            playCurrencyAddToBank.Amount = add_amount;
            PlayFabClientAPI.AddUserVirtualCurrency(playCurrencyAddToBank, PlayCurrencyAddedSuccess, PlayCurrencyAddedFailed);
        }
        else
        {
            Debug.Log("Failed to find award amount");
        }
    }

    /// <summary>
    /// Takes the balance returned by the server instead of adding locally.
    /// </summary>
    void PlayCurrencyAddedSuccess(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("PlayCurrencyAddedSuccess: " + result.Balance + " Type: " + result.VirtualCurrency);
        PlayerProperties.PlayerProp.myStats.playCurrency = result.Balance;
    }

    void PlayCurrencyAddedFailed(PlayFabError result)
    {
        Debug.Log("PlayCurrencyAddedFailed to Add: " + result.ErrorMessage);
    }


    /// <summary>
    /// RaiseBid costs 5 PC and LowerBid 10, bought from PlayCurrencyCatalog. Success asks
    /// PlayerProperties to refresh its play currency.
    /// </summary>
    public void SpendPlayCurrency(string itemID)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        int itemPrice = 0;
        if (itemID == "RaiseBid")
        {
            itemPrice = 5;
        }
        else if (itemID == "LowerBid")
        {
            itemPrice = 10;
        }
        else
        {
            Debug.LogError("NO item id found");
        }

        if(!String.IsNullOrEmpty(itemID))
        {
            PurchaseItemRequest purchaseRequest = new PurchaseItemRequest { CatalogVersion="PlayCurrencyCatalog", ItemId=itemID, Price=itemPrice, VirtualCurrency="PC"};
            PlayFabClientAPI.PurchaseItem(purchaseRequest, LogSpendPlayCurrencySuccess, LogSpendPlayCurrencyFailure);
        }
    }

    void LogSpendPlayCurrencySuccess(PurchaseItemResult result)
    {
        Debug.Log("Successfully paid for bonus");
        PlayerProperties.PlayerProp.UpdatePlayCurrency();
    }

    void LogSpendPlayCurrencyFailure(PlayFabError result)
    {
        Debug.Log("Failed paid for bonus: " + result.ErrorMessage);
    }


    /// <summary>
    /// CTM awards 200 VC and CC awards 50. Any other type sends nothing. WithRewardCallBackSuccess
    /// calls this with the rewardType given to the user data writes.
    /// </summary>
    public void AddAcquiredVanityCurrencyReward(string awardType)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        Debug.Log("AddAcquiredVanityCurrencyReward: " + awardType);
        int add_amount = 0;
        if (awardType == "CTM")
        {
            add_amount = 200;
        }
        else if (awardType == "CC")
        {
            add_amount = 50;
        }
        else
        {
            add_amount = 0;
        }

        if (add_amount > 0)
        {
            PlayFab.ClientModels.AddUserVirtualCurrencyRequest vanityCurrencyAddToBank = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest();
            vanityCurrencyAddToBank.VirtualCurrency = "VC";
            vanityCurrencyAddToBank.Amount = add_amount;
            PlayFabClientAPI.AddUserVirtualCurrency(vanityCurrencyAddToBank, VanityCurrencyAddedSuccess, VanityCurrencyAddedFailed);
        }
        else
        {
            Debug.Log("Failed to find vanity amount type: " + awardType);
        }
    }

    void VanityCurrencyAddedSuccess(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Vanity Currency Added result.Balance: " + result.Balance);
        PlayerProperties.PlayerProp.myStats.vanityCurrency = result.Balance;
        PlayerProperties.PlayerProp.UpdateVanityCurrency();
    }

    void VanityCurrencyAddedFailed(PlayFabError result)
    {
        Debug.Log("Vanity Currency Failed to Add: " + result.ErrorMessage);
    }

    /// <summary>
    /// avatar is passed as custom data and comes back to LogSpendVanitySuccess, which casts it to
    /// bool.
    /// </summary>
    public void SpendVanityCurrency(string itemID, int price, bool avatar)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        if(!String.IsNullOrEmpty(itemID))
        {
            PurchaseItemRequest purchaseRequest = new PurchaseItemRequest { CatalogVersion="VanityCurrencyCatalog", ItemId=itemID, Price=price, VirtualCurrency="VC"};
            PlayFabClientAPI.PurchaseItem(purchaseRequest, LogSpendVanitySuccess, LogSpendVanityFailure, avatar);
        }
    }

    /// <summary>
    /// reward_Daily_Ranked costs one MW and reward_Watched_Ad costs one AT. An unknown item ID
    /// leaves the currency empty and sends nothing. itemID is the custom data read by
    /// LogSpendTicketSuccess.
    /// </summary>
    public void SpendAwardTicket(string itemID)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        int itemPrice = 0;
        string virtualCurrency = string.Empty;

        if (itemID == "reward_Daily_Ranked")
        {
            virtualCurrency = "MW";
            itemPrice = 1;
        }
        else if (itemID == "reward_Watched_Ad")
        {
            virtualCurrency = "AT";
            itemPrice = 1;
        }

        Debug.Log ("SpendAwardTicket: " + itemID);

        if((!String.IsNullOrEmpty(itemID)) && (!String.IsNullOrEmpty(virtualCurrency)))
        {
            PurchaseItemRequest purchaseRequest = new PurchaseItemRequest { CatalogVersion="PlayCurrencyCatalog", ItemId=itemID, Price=itemPrice, VirtualCurrency=virtualCurrency};
            PlayFabClientAPI.PurchaseItem(purchaseRequest, LogSpendTicketSuccess, LogSpendTicketFailure, itemID);
        }
    }

    /// <summary>
    /// Stops when custom data exists but prints as empty. The daily ticket is recognised by the
    /// first item ID and clears multiWinsAwardTicket. The ad ticket is recognised by custom data;
    /// its reward message shows only when the price list knows it, but AdsRewardTickets drops
    /// either way.
    /// </summary>
    void LogSpendTicketSuccess(PurchaseItemResult result)
    {
        if(result.CustomData != null && String.IsNullOrEmpty(result.CustomData.ToString()))
        {
            return;
        }
        if(result.Items[0].ItemId == "reward_Daily_Ranked")
        {
            multiWinsAwardTicket = 0;
            UpdateCurrencyShowAward("reward_Daily_Ranked");
        }
        else if(result.CustomData.ToString() == "reward_Watched_Ad")
        {
            if (CurrencySystem.PCPriceList.ContainsKey("reward_Watched_Ad"))
            {
                UpdateCurrencyShowAward("reward_Watched_Ad");
                SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_FLAG_CLOSE);
            }
            PlayerProperties.PlayerProp.AdsRewardTickets--;
        }

        Debug.Log("LogSpendTicketSuccess: " + result.CustomData.ToString());
    }

    /// <summary>
    /// The award amount comes from PCPriceList, which SetUpCurrencySystemPrices fills with the PC
    /// bundled in each reward item. {0:n0} adds group separators, so 1500 shows as 1,500 under an
    /// English culture. A missing or non-numeric entry shows nothing.
    /// </summary>
    void UpdateCurrencyShowAward(string awardType)
    {
        string awardAmount = string.Empty;
        CurrencySystem.PCPriceList.TryGetValue(awardType, out awardAmount);
        if (!String.IsNullOrEmpty(awardAmount))
        {
            int rewardAmount = 0;
            if(int.TryParse(awardAmount, out rewardAmount))
            {
                if (LevelManager.LM.IsAtCutthroat)
                {
                    string text = "Congratulations, you've completed a Daily Challenge and received an extra " + String.Format("{0:n0}", rewardAmount) + "♦!";
                    Tutorial.tutorialPanel.SetUpHelpBubble(text);
                }
                else if (LevelManager.LM.IsAtStartScreen)
                {
                    MultiLobbyButtons.MLB.UpdatePlayCurrency(rewardAmount);
                }
            }
        }
    }

    void LogSpendTicketFailure(PlayFabError result)
    {
        Debug.Log("LogSpendTicketFailure: " + result.ErrorMessage);
    }

    /// <summary>
    /// Subtracts the unit price locally. Both branches add the item to the inventory and differ
    /// only in what they log. The store is then told which item and item class were bought.
    /// </summary>
    void LogSpendVanitySuccess(PurchaseItemResult result)
    {
        PlayerProperties.PlayerProp.myStats.vanityCurrency = PlayerProperties.PlayerProp.myStats.vanityCurrency - result.Items[0].UnitPrice;

        if((bool)result.CustomData)
        {
            PlayerProperties.PlayerProp.AddItemToInventory(result.Items[0].ItemId);
            Debug.Log("LogSpendVanity On Avatar Success and added to Inventory: " + result.Items[0].ItemId);
        }    
        else
        {
            PlayerProperties.PlayerProp.AddItemToInventory(result.Items[0].ItemId);
            Debug.Log("LogSpendVanitySuccess and added to Inventory: " + result.Items[0].DisplayName);
        }

        PlayerProperties.PlayerProp.UpdateVanityCurrency();

        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_DROPCOINS);
        if (LevelManager.LM.IsAtStartScreen)
        {
            HelpBubbles.HB.GenericSuccessHelp();
        }

        Purchaser.CTStore.ResetStoreItemsAfterPurchase(result.Items[0].ItemId, true, result.Items[0].ItemClass);
    }

    /// <summary>
    /// Shows failure help at the start screen and resets the store with empty item values, so no
    /// item is marked as bought.
    /// </summary>
    void LogSpendVanityFailure(PlayFabError result)
    {
        Debug.Log("Vanity item Failed to purchase: " + result.ErrorMessage);
        if (LevelManager.LM.IsAtStartScreen)
        {
            HelpBubbles.HB.GenericFailedHelp();
        }
        Purchaser.CTStore.ResetStoreItemsAfterPurchase(string.Empty, false, string.Empty);
    }

    // if we get the highscrole we can atomaically update with this call
    public void UpdatePlayerStatistic(int value, string stat)
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        // The statistic name is sent as custom data, so the success and failure handlers know
        // which statistic the reply belongs to.
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics =new List<StatisticUpdate>
                {new StatisticUpdate{StatisticName = stat, Version=0, Value = value}}
            }, UpdatePlayerStatisticsSuccess, UpdatePlayerStatisticsFailed, stat);
    }

    void UpdatePlayerStatisticsSuccess(UpdatePlayerStatisticsResult result)
    {
        if(result.CustomData != null && !String.IsNullOrEmpty(result.CustomData.ToString()))
        {
            Debug.Log("UpdatePlayerStatisticsSuccess: " + result.CustomData.ToString()); 
        }
    }

    /// <summary>
    /// A failed SW update sets the local streak to 1 in a multiplayer cutthroat game and to 0
    /// outside the cutthroat scene, leaving single-player cutthroat unchanged.
    /// </summary>
    void UpdatePlayerStatisticsFailed(PlayFabError error)
    {
        if(!String.IsNullOrEmpty(error.CustomData.ToString()))
        {
            if(error.CustomData.ToString() == "SW") // streak win
            {
                if (LevelManager.LM.IsAtCutthroat)
                {
                    if (!PlayerProperties.SINGLE_PLAYER)
                    {
                        PlayerProperties.PlayerProp.myStats.streakWins = 1; // they won so they have 1
                    }
                }
                else
                {
                    PlayerProperties.PlayerProp.myStats.streakWins = 0; // they lost
                }
            }
            Debug.LogError("UpdatePlayerStatisticsFailed: " + error.CustomData.ToString()); 
        }
    }

    /// <summary>
    /// Requests only the XP statistic. LogGetPlayerXPSuccess copies the first returned value and
    /// ignores an empty list.
    /// </summary>
    public void GetPlayerXP()
    {
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        PlayFabClientAPI.GetPlayerStatistics(new PlayFab.ClientModels.GetPlayerStatisticsRequest { StatisticNames =new List<string> {"XP"} },
                                             LogGetPlayerXPSuccess, LogGetPlayerXPFailure);
    }

    void LogGetPlayerXPSuccess(PlayFab.ClientModels.GetPlayerStatisticsResult result)
    {
        if(result.Statistics.Count > 0)
        {
            PlayerProperties.PlayerProp.myStats.multiPlayerXP = result.Statistics[0].Value;
        }
    }

    void LogGetPlayerXPFailure(PlayFabError result)
    {

    }

    /// <summary>
    /// Pushes the current level completes and story states without a reward type.
    /// </summary>
    public void DebugUpdateStat()
    {
        UpdatePlayerStoryAndLevelCompletes();
    }

    /// <summary>
    /// With objectToJson, the values are wrapped in CTPlayerToJsonStats and serialized by Unity's
    /// JsonUtility; otherwise only statValue[0] is stored as text, so the array needs at least one
    /// element. rewardType rides as custom data and is granted in WithRewardCallBackSuccess.
    /// </summary>
    public void UpdatePlayerSingleStatWithReward(string StatID, int[] statValue, bool objectToJson, string rewardType="")
    {
        // skip this if we are disconnected from the server
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        string myStatData = string.Empty;
        if(objectToJson)
        {
            CTPlayerToJsonStats myStats = new CTPlayerToJsonStats(statValue);
            myStatData = JsonUtility.ToJson(myStats);
        }
        else
        {
            myStatData = statValue[0].ToString();
        }

        waitingOnCallback = true;
        PlayFab.ClientModels.UpdateUserDataRequest updateData = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> myData = new Dictionary<string, string>();
        myData.Add(StatID, myStatData);
        updateData.Data = myData;
        PlayFabClientAPI.UpdateUserData(updateData, WithRewardCallBackSuccess, WithRewardCallBackFailed, rewardType);
    }

    /// <summary>
    /// Writes LC and SES in one request, with rewardType as custom data. Both values are serialized
    /// before the null check.
    /// </summary>
    public void UpdatePlayerStoryAndLevelCompletes(string rewardType="")
    {
        
        // skip this if we are disconnected from the server
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;
        
        string storyLevel = PlayFab.Json.PlayFabSimpleJson.SerializeObject(PlayerProperties.PlayerProp.levelCompletes);

        string saveData = PlayFab.Json.PlayFabSimpleJson.SerializeObject(PlayerProperties.PlayerProp.storyEventStates);

        if (PlayerProperties.PlayerProp.storyEventStates != null)
        {
            // When storyEventStates is set, it must contain CHAPTER_1_EVENT_1, since the log line
            // indexes that key directly.
            Debug.Log("PlayerProperties.PlayerProp.storyEventStates: " + PlayerProperties.PlayerProp.storyEventStates["CHAPTER_1_EVENT_1"].ToString());
        } else
        {
            Debug.LogError("layerProperties.PlayerProp.storyEventStates == null");
        }
        waitingOnCallback = true;
        PlayFab.ClientModels.UpdateUserDataRequest updateData = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> myData = new Dictionary<string, string>();
        myData.Add("LC", storyLevel);
        myData.Add("SES", saveData);
        updateData.Data = myData;
        PlayFabClientAPI.UpdateUserData(updateData, WithRewardCallBackSuccess, WithRewardCallBackFailed, rewardType);
    }

    /// <summary>
    /// The same as UpdatePlayerStoryAndLevelCompletes for SES alone and with no custom data, so no
    /// reward follows.
    /// </summary>
    public void UpdatePlayerStory()
    {
        // skip this if we are disconnected from the server
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
            return;

        string saveData = PlayFab.Json.PlayFabSimpleJson.SerializeObject(PlayerProperties.PlayerProp.storyEventStates);

        if (PlayerProperties.PlayerProp.storyEventStates != null)
        {
            Debug.Log("PlayerProperties.PlayerProp.storyEventStates: " + PlayerProperties.PlayerProp.storyEventStates["CHAPTER_1_EVENT_1"].ToString());
        } else
        {
            Debug.LogError("layerProperties.PlayerProp.storyEventStates == null");
        }
        waitingOnCallback = true;
        PlayFab.ClientModels.UpdateUserDataRequest updateData = new PlayFab.ClientModels.UpdateUserDataRequest();
        Dictionary<string, string> myData = new Dictionary<string, string>();
        myData.Add("SES", saveData);
        updateData.Data = myData;
        PlayFabClientAPI.UpdateUserData(updateData, WithRewardCallBackSuccess, WithRewardCallBackFailed);
    }

    /// <summary>
    /// A non-empty custom data string is taken as a reward type and passed to
    /// AddAcquiredVanityCurrencyReward. Either way waitingOnCallback is cleared.
    /// </summary>
    void WithRewardCallBackSuccess(PlayFab.ClientModels.UpdateUserDataResult result)
    {
        if (result.CustomData != null && !String.IsNullOrEmpty(result.CustomData.ToString()))
        {
            Debug.Log("WithRewardCallBackSuccess: " + result.CustomData.ToString()); 
            AddAcquiredVanityCurrencyReward(result.CustomData.ToString());

        }
        else
        {
            Debug.Log("WithRewardCallBackSuccess No Reward"); 
        }
        waitingOnCallback = false;
    }

    void WithRewardCallBackFailed(PlayFabError error)
    {
        Debug.LogError(error.ErrorMessage); 
        waitingOnCallback = false;
    }

    void LogGetAllPlayerStatsFailure(PlayFabError result)
    {
    }

    /// <summary>
    /// Loads PlayCurrencyCatalog. The store builds its play-currency page from the reply, and the
    /// price and match tables are rebuilt from it.
    /// </summary>
    public void SetupPlayStoreItems()
    {
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest {CatalogVersion="PlayCurrencyCatalog"},GetPlayCatalogSuccess, GetPlayCatalogFailure);
    }

    void GetPlayCatalogSuccess(GetCatalogItemsResult result)
    {
        Purchaser.CTStore.SetUpPlayCurrencyStore(result);
        SetUpCurrencySystemPrices(result);
        Debug.Log("GetPlayCatalogSuccess");
    }

    void GetPlayCatalogFailure(PlayFabError error)
    {
        Debug.Log("Failed to get catalog");
    }

    /// <summary>
    /// Rebuilds PCPriceList on every call and fills multiplayerMatches. Class R items with bundled
    /// PC map to that bundled amount when priced in MW or AT. PCI items map to their PC price. PCM
    /// items also record price, reward and win award.
    /// </summary>
    void SetUpCurrencySystemPrices(GetCatalogItemsResult result)
    {
        CurrencySystem.PCPriceList = new Dictionary<string, string>();

        for (int i = 0; i < result.Catalog.Count; i++)
        {
            if(result.Catalog[i].ItemClass == "R") // reward
            {
                if(result.Catalog[i].Bundle.BundledVirtualCurrencies.ContainsKey("PC"))
                {
                    if(result.Catalog[i].VirtualCurrencyPrices.ContainsKey("MW"))
                    {
                        Debug.Log("CurrencySystem.PCPriceList.Add: " + result.Catalog[i].ItemId);
                        CurrencySystem.PCPriceList.Add(result.Catalog[i].ItemId, result.Catalog[i].Bundle.BundledVirtualCurrencies["PC"].ToString());
                    }
                    if(result.Catalog[i].VirtualCurrencyPrices.ContainsKey("AT"))
                    {
                        Debug.Log("CurrencySystem.PCPriceList.Add: " + result.Catalog[i].ItemId);
                        CurrencySystem.PCPriceList.Add(result.Catalog[i].ItemId, result.Catalog[i].Bundle.BundledVirtualCurrencies["PC"].ToString());
                    }
                }
            }
            else if(result.Catalog[i].ItemClass == "PCI") // Play Currency Item
            {
                // Only PCI items with a PC price are listed, mapped to that price.
                if(result.Catalog[i].VirtualCurrencyPrices.ContainsKey("PC"))
                {
                    Debug.Log("CurrencySystem.PCPriceList.Add: " +result.Catalog[i].ItemId);
                    CurrencySystem.PCPriceList.Add(result.Catalog[i].ItemId, result.Catalog[i].VirtualCurrencyPrices["PC"].ToString());
                }
            }
            else if(result.Catalog[i].ItemClass == "PCM") // Play Currency Multiplayer
            {
                try
                {
                    int matchPrice = (int)result.Catalog[i].VirtualCurrencyPrices["PC"];
                    // Tags[0] is read as the match reward and Tags[1] as the multi-win award.
                    // Missing tags or non-numeric text throw into the catch, which asks the player
                    // to restart.
                    int matchReward = Convert.ToInt32(result.Catalog[i].Tags[0]);
                    int multiWinsAward = Convert.ToInt32(result.Catalog[i].Tags[1]);

                    // Assignment by indexer lets a catalog reload replace the earlier entry for
                    // the same item ID.
                    multiplayerMatches[result.Catalog[i].ItemId] = new MultiMatchClass(matchPrice, matchReward, multiWinsAward);

                    Debug.Log("CurrencySystem.PCPriceList.Add: " +result.Catalog[i].ItemId);
                    CurrencySystem.PCPriceList.Add(result.Catalog[i].ItemId, result.Catalog[i].VirtualCurrencyPrices["PC"].ToString());
                }
                catch(Exception e)
                {
                    Debug.LogError(e.Message);
                    string errorMessage = "An error occurred while loading your data. Please restart. If problem persist, please contact support with error message: " + e.Message;
                    HelpBubbles.HB.GenericNeedToRestartHelp(errorMessage);
                }
            }
        }

        // Only ShortGame and FS are checked after loading. Missing either one shows the restart
        // help.
        if(!multiplayerMatches.ContainsKey("ShortGame"))
        {
            string errorMessage = "An error occurred while loading your data. Please restart. If problem persist, please contact support with error message: ShortGame does not exists.";
            HelpBubbles.HB.GenericNeedToRestartHelp(errorMessage);
        }
        if(!multiplayerMatches.ContainsKey("FS"))
        {
            string errorMessage = "An error occurred while loading your data. Please restart. If problem persist, please contact support with error message: FS does not exists.";
            HelpBubbles.HB.GenericNeedToRestartHelp(errorMessage);
        }
    }

    /// <summary>
    /// Loads VanityCurrencyCatalog for the vanity store. Success and failure both close the sign-in
    /// toggle, which the start-screen login flow leaves open until then.
    /// </summary>
    public void SetupVanityStoreItems()
    {
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest {CatalogVersion="VanityCurrencyCatalog"},GetCatalogSuccess, GetCatalogFailure);
    }

    void GetCatalogSuccess(GetCatalogItemsResult result)
    {
        Purchaser.CTStore.SetUpVanityStore(result);
        LobbyButtons.LB.ToggleSocialSignIn(false);
        Debug.Log("SetupVanityStoreItems GetCatalogSuccess");
    }

    void GetCatalogFailure(PlayFabError error)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false);
        Debug.Log("Failed to get catalog");
    }

    public void StartCloudHelloWorld()
    {
        // Runs the Cloud Script function getRandomNumber. OnCloudHelloWorld logs the result, and
        // OnErrorShared logs the error report.
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
            {
                FunctionName = "getRandomNumber", // Arbitrary function name (must exist in your uploaded cloud.js file)
                FunctionParameter = "Teddy", // The parameter provided to the function
                GeneratePlayStreamEvent = false // Optional - Shows this event in PlayStream
            }, OnCloudHelloWorld, OnErrorShared);
    }

    private void OnCloudHelloWorld(PlayFab.ClientModels.ExecuteCloudScriptResult result) 
    {
        Debug.Log(PlayFab.Json.JsonWrapper.SerializeObject(result.FunctionResult));

        // Cloud Script returns arbitrary results, so you have to evaluate them one step and one parameter at a time
        PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)result.FunctionResult;
        object messageValue;
        jsonResult.TryGetValue("messageValue", out messageValue); // note how "messageValue" directly corresponds to the JSON values set in Cloud Script
        Debug.Log((string)messageValue);
    }

    private void OnErrorShared(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }

    /// <summary>
    /// On resume, unless PlayFab login is switched off, a game scene without a session calls
    /// LogInAtGame. The start screen re-logs in only when the store had already been set up there.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) 
    {
        if(pauseStatus)
        {
            Debug.Log("PlayFabControl paused");
        }
        else
        {
            // done when we tab back to game if network has dropped then we need to make sure it reconnects.
            Debug.Log("PlayFabControls No Longer Paused");
            if(!PlayFabControls.TurnOff_PLAYFAB_LOGIN)
            {
                // if its not offline, and we are not start screen, maybe were at the cardgame?
                if (!LevelManager.LM.IsAtStartScreen) {
                    if (!IsPlayFabLoggedIn) {
                        LogInAtGame ();
                    }
                }
                else if (!IsPlayFabLoggedIn && StoreSetUpComplete == true)
                    DefaultPlayFabLogIn ();

            }
        }
    }

    /// <summary>
    /// An empty name is ignored. Success refreshes the friends list in chat and closes the help
    /// bubble and the sign-in toggle.
    /// </summary>
    public void AddFriendByDisplayName(string friendDisplayName)
    {
        if (string.IsNullOrEmpty(friendDisplayName)) { return; }

        PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendTitleDisplayName = friendDisplayName },
                                   AddFriendResult,
                                   AddFriendError);
    }

    void AddFriendResult(AddFriendResult result)
    {
        CT_Chat.ChatInstance.SetUpFriends(true);
        HelpBubbles.HB.ToggleHelpBubble(false);
        LobbyButtons.LB.ToggleSocialSignIn(false);
        Debug.Log("New friend added");
    }

    /// <summary>
    /// UsersAlreadyFriends gets its own message; other errors show the PlayFab message. The sign-in
    /// toggle is closed in both cases.
    /// </summary>
    void AddFriendError(PlayFabError error)
    {
        if (error.Error == PlayFabErrorCode.UsersAlreadyFriends) 
        {
            HelpBubbles.HB.ShowGenericMessage("You are already friends with this user.");
        }
        else 
        {
            HelpBubbles.HB.ShowGenericMessage("Your friend was not added. Something went wrong with the setup. Make sure you and your friend are connected to the internet and try again. Error Message: " + error.ErrorMessage);
        }
        Debug.Log("AddFriendError: " + error.ErrorMessage + " ErrorCode: " + error.Error.ToString());
        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    public void SendPushNotification()
    {
        var TargetId = "TARGET_PLAYFAB_ID";
        // Runs the Cloud Script function ChallengePlayer. The anonymous object is serialized as
        // the function parameter with a single TargetId field.
        PlayFabClientAPI.ExecuteCloudScript(new PlayFab.ClientModels.ExecuteCloudScriptRequest()
            {
                FunctionName = "ChallengePlayer", 
                FunctionParameter = new { 
                    TargetId = TargetId,
                }
            }, PushSucceeded, OnPlayFabError, null, null);
    }

    void PushSucceeded(ExecuteCloudScriptResult result) 
    {
        Debug.Log("PushSucceeded");
        Debug.Log(PlayFab.Json.JsonWrapper.SerializeObject(result.FunctionResult));

        // Cloud Script returns arbitrary results, so you have to evaluate them one step and one parameter at a time
        PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)result.FunctionResult;
        object messageValue;
        jsonResult.TryGetValue("messageValue", out messageValue); // note how "messageValue" directly corresponds to the JSON values set in Cloud Script
        Debug.Log("With message: " + (string)messageValue);
    }

    private void OnPlayFabError(PlayFab.PlayFabError obj)
    {
        Debug.Log("OnPlayFabError: " + obj.GenerateErrorReport());
    }

    /// <summary>
    /// Reads the FS match price loaded from the play catalog. It throws KeyNotFoundException if
    /// that catalog has not supplied FS.
    /// </summary>
    public int GetFriendlyGamePrice()
    {
        return multiplayerMatches["FS"].matchPrice;
    }
}
