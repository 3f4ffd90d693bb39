/*
 * A single scene MonoBehaviour that links the game to Google Play Games sign-in, achievements and
 * leaderboards, to Facebook sharing and invites, and to multiplayer rank math based on experience
 * points. Start activates the Play Games platform and then asks Social.localUser to authenticate.
 * A successful sign-in lands in ProcessAuthentication, which drains the offline achievement and
 * tourney score queues kept in PlayerProperties, one entry per platform callback.
 * ReportAchievement marks completed achievements in PlayerProperties.myAchievementArray and queues
 * them offline when the player is not signed in or the report fails. The rank methods all test
 * myStats.multiPlayerXP against the same ascending PLAYERRANK thresholds.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using Facebook.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SocialAPI : MonoBehaviour
{
    string[] reportedProgress;
    /// <summary>
    /// Backing field for SocialMe, filled by Awake or by a lazy scene search.
    /// </summary>
    private static SocialAPI socialAPI;

    //[FB]
    public byte[] FacebookImageBytes;
    public string Facebook_ID;

    //Achievment Key Strings
    public const string Level_1_Complete = "CgkIps2e_5oKEAIQBA";
    public const string Level_2_Complete = "CgkIps2e_5oKEAIQBQ";
    public const string Level_3_Complete = "CgkIps2e_5oKEAIQBg";
    public const string Level_4_Complete = "CgkIps2e_5oKEAIQBw";
    public const string Level_5_Complete = "CgkIps2e_5oKEAIQCA";
    public const string Level_6_Complete = "CgkIps2e_5oKEAIQAA";
    public const string Achievement_SwashBucklingCount_Bronze = "CgkIps2e_5oKEAIQCQ";
    public const string Achievement_SwashBucklingCount_Silver = "CgkIps2e_5oKEAIQCg";
    public const string Achievement_SwashBucklingCount_Gold = "CgkIps2e_5oKEAIQCw";
    public const string Achievement_BagOutCount_Bronze = "CgkIps2e_5oKEAIQDA";

    /// <summary>
    /// Stays false in the code shown, so ReportAchievement and the Handle callbacks skip their
    /// popup branches until something sets it.
    /// </summary>
    private bool ShowAchievementPopUp = false;

    /// <summary>
    /// Two slots for opponent pictures, filled by FBOpponentsPicture; Awake replaces any serialized
    /// contents with an empty two-element array.
    /// </summary>
    [SerializeField]
    Sprite[] opponentsSprites;

    [SerializeField]
    private Text debugText;

    //Multiplayer rank thresholds
    private const int PLAYERRANK2 = 500;
    private const int PLAYERRANK3 = 1000;
    private const int PLAYERRANK4 = 3000;
    private const int PLAYERRANK5 = 9000;
    private const int PLAYERRANK6 = 12000;
    private const int PLAYERRANK7 = 20000;
    private const int PLAYERRANK8 = 30000;
    private const int PLAYERRANK9 = 50000;
    private const int PLAYERRANK10 = 100000;

    /// <summary>
    /// Returns the cached instance, or searches the scene for one on first use; if none exists it
    /// logs an error and returns null, so callers dereferencing SocialMe fail when no SocialAPI
    /// object is active.
    /// </summary>
    public static SocialAPI SocialMe
    {
        get
        {
            if (!socialAPI)
            {
                socialAPI = FindObjectOfType(typeof(SocialAPI)) as SocialAPI;

                if (!socialAPI)
                {
                    Debug.LogError("There needs to be one active SocialMe script on a GameObject in your scene.");
                }
            }

            return socialAPI;
        }
    }


    // Use this for initialization
    void Awake()
    {
        opponentsSprites = new Sprite[2];

        // The first instance to wake registers itself, so a later copy does not take over
        // SocialMe.
        if (socialAPI == null && socialAPI != this)
        {
            socialAPI = this;
        }
    }

    void Start()
    {
        // debugText must be assigned in the inspector, or this line throws and neither sign-in
        // step runs.
        debugText.text = "Starting google";
        // Activation has to come first: it makes PlayGamesPlatform the active social platform, so
        // the Social.localUser call in StartSocialAPIs goes to Play Games.
        ActivateGoogle();
        StartSocialAPIs();
    }

    /// <summary>
    /// Requests sign-in only when the player is not yet authenticated; the result goes to
    /// ProcessAuthentication.
    /// </summary>
    public void StartSocialAPIs()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
    }

    /// <summary>
    /// Skips activation when a user is already signed in.
    /// </summary>
    public void ActivateGoogle() {
        if (!PlayGamesPlatform.Instance.localUser.authenticated) {
            PlayGamesPlatform.Activate();
        }
    }

    public bool IsGoogleSignedIn()
    {
        return PlayGamesPlatform.Instance.localUser.authenticated;
    }

    /// <summary>
    /// Behind the achievements button. A player who is not signed in is asked to authenticate; on
    /// success the lobby is told, skipAuthentication is cleared and the achievements UI opens. On
    /// failure the lobby shows the signed-out state. A player who is already signed in gets the
    /// achievements UI directly.
    /// </summary>
    public void SocailSignInOutAchievement()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            debugText.text = "N: " + Social.localUser.userName;
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    LobbyButtons.LB.ToggleGoogleSignedIn(true);

                    PlayerProperties.PlayerProp.skipAuthentication = false;

                    Social.ShowAchievementsUI();

                    debugText.text += "\nSuccess";

                }
                else
                {
                    debugText.text += "\nFailed";
                    LobbyButtons.LB.ToggleGoogleSignedIn(false);
                }
            });

            debugText.text = "step 2";
        }
        else
        {
            debugText.text = "step 3";
            Social.ShowAchievementsUI();
            debugText.text = "step 4";
        }
    }

    /// <summary>
    /// Authentication callback that opens the achievements UI only on success.
    /// </summary>
    void AchievementCallBack(bool success)
    {
        if (!success)
        {
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// The first picture received fills slot 0, and every later picture overwrites slot 1. The
    /// lobby image is refreshed only while LevelManager reports the start screen.
    /// </summary>
    public void FBOpponentsPicture(Texture2D image)
    {
        if(opponentsSprites[0] == null)
        {
            // Cuts a 100 by 100 pixel region from the texture's bottom-left corner, with the pivot
            // at the center of the sprite.
            opponentsSprites[0] = Sprite.Create(image, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

            if (LevelManager.LM.IsAtStartScreen)
            {
                MultiLobbyButtons.MLB.SetOpponentImage(opponentsSprites[0]);
            }
        }
        else {
            opponentsSprites[1] = Sprite.Create(image, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

            if (LevelManager.LM.IsAtStartScreen)
            {
                MultiLobbyButtons.MLB.SetOpponentImage(opponentsSprites[1]);
            }
        }

    }

    public bool IsLoggedIntoFacebook { get { return FB.IsLoggedIn; } }

    /// <summary>
    /// Toggles the sign-in state. A signed-out player gets a sign-in request with
    /// skipAuthentication set to true, and ProcessAuthentication settles the flag. A signed-in
    /// player is signed out with the flag cleared.
    /// </summary>
    public void CheckSignInWithGoogle()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            LobbyButtons.LB.ToggleSocialSignIn(true);
            PlayerProperties.PlayerProp.skipAuthentication = true;
            Social.localUser.Authenticate(ProcessAuthentication);
        }
        else
        {
            PlayerProperties.PlayerProp.skipAuthentication = false;
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    /// <summary>
    /// On success, updates the lobby and replays anything queued while offline, achievements first
    /// and then tourney scores. On failure, marks authentication as skipped.
    /// </summary>
    public void ProcessAuthentication(bool success)
    {
        if (success)
        {
            debugText.text = "ProcessAuthentication: success";
            Debug.Log("Authenticated, checking achievements");
            LobbyButtons.LB.ToggleGoogleSignedIn(true);
            CheckOfflineAchievements();
            CheckOfflineTourneyScores();
        }
        else
        {
            PlayerProperties.PlayerProp.skipAuthentication = true;
            LobbyButtons.LB.ToggleGoogleSignedIn(false);
            // no need to show error message (error handling already in the plugin)
        }
    }

    /// <summary>
    /// Only logs how many achievements were loaded; an empty array is logged as an error.
    /// </summary>
    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("ProcessLoadedAchievements Got " + achievements.Length + " achievements");
    }

    /// <summary>
    /// Debug helper that bumps myStats.timerRover when signed in and logs the combined progress;
    /// nothing is sent to the platform.
    /// </summary>
    public void DebugAchievement()
    {
        Debug.Log("Reporting Achievemnet");
        CTLobbyManager.LM.DebugText.text = "Attempting";

        if (Social.localUser.authenticated)
        {
            CTLobbyManager.LM.DebugText.text = "authenticated";
            Social.LoadAchievements(achievements => {
            });

            PlayerProperties.PlayerProp.myStats.timerRover++;

            // Progress is the sum of the two timer stats out of 20, as a percentage: timerRover 3
            // and timerLegendary 2 give (5 / 20) * 100 = 25.
            float percent = (((float)PlayerProperties.PlayerProp.myStats.timerRover + (float)PlayerProperties.PlayerProp.myStats.timerLegendary) / (float)20) * 100.0f;
            Debug.Log("Reported Achievemnet Increment percent to: " + percent);
        }
        else
        {
            CTLobbyManager.LM.DebugText.text = "Failed authenticated";
        }

    }

    public void Debug_ResetAchievements()
    {
    }

    /// <summary>
    /// Maps level numbers 1 to 6 to their completion IDs and reports them as fully complete, using
    /// the level number as the index into myAchievementArray. Any other level leaves the ID empty
    /// and reports nothing.
    /// </summary>
    public void ReportLevelAchievement(int checkLevel)
    {
        string achievementID = string.Empty;

        if (checkLevel == 1)
        {
            achievementID = Level_1_Complete;

        }
        else if (checkLevel == 2)
        {
            achievementID = Level_2_Complete;
        }
        else if (checkLevel == 3)
        {
            achievementID = Level_3_Complete;
        }
        else if (checkLevel == 4)
        {
            achievementID = Level_4_Complete;
        }
        else if (checkLevel == 5)
        {
            achievementID = Level_5_Complete;
        }
        else if (checkLevel == 6)
        {
            achievementID = Level_6_Complete;
        }

        if (!string.IsNullOrEmpty(achievementID))
        {
            ReportAchievement(achievementID, checkLevel, 100.0);

            Debug.Log("Player has completed level: " + checkLevel);
        }
    }
    //Report Achievment
    public void ReportAchievement(string achieveName, int achievementID, double progress = 100.0)
    {
        // checkProgress is always true, so every call goes on to the bounds check.
        bool checkProgress = false;
        checkProgress = true;

        // achievementID indexes myAchievementArray, so it must lie between 0 and Length - 1;
        // anything outside that range is logged and dropped.
        if (achievementID >= PlayerProperties.PlayerProp.myAchievementArray.Length || achievementID < 0)
        {
            Debug.LogError("achievementID > PlayerProperties.PlayerProp.myAchievementArray.Length || achievementID < 0 " + achievementID);
            return;
        }
        if (checkProgress)
        {
            Debug.Log("Player has Reported achievement: " + achievementID + " with progress: " + progress);
            // Only exactly 100.0 counts as completion; any other value takes the increment path.
            if (progress == 100.0)
            {

                if (Social.localUser.authenticated)
                {
                    if (ShowAchievementPopUp)
                    {
                        ButtonManager.BM.QueAchievement(achievementID);
                    }
                    // A report that fails is pushed onto the offline queue, where
                    // CheckOfflineAchievements retries it after the next successful sign-in.
                    PlayGamesPlatform.Instance.ReportProgress(achieveName, 100.0, (bool success) =>
                    {
                        if (!success)
                        {
                            PlayerProperties.PlayerProp.AddOfflineAchievement(achieveName);
                        }
                    });
                }
                else
                {
                    Debug.Log(" PlayerProperties.PlayerProp.offlineAchievements.Add (achieveName);" + achieveName);
                    PlayerProperties.PlayerProp.AddOfflineAchievement(achieveName);
                }

                // Set right away, whatever the outcome of the online report, so the local record
                // counts the achievement even while it is still queued.
                PlayerProperties.PlayerProp.myAchievementArray[achievementID] = true;

            }
            else
            {
                // Partial progress adds one step to an incremental achievement, whatever the
                // progress value. When the player is not signed in, nothing is sent and nothing is
                // queued.
                if (Social.localUser.authenticated)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(achieveName, 1, (bool success) =>
                    {
                        if (success)
                        {
                            HandleIncrementProgress(achieveName, achievementID);
                        }
                    });
                }
            }
        }

    }
    //Offline Achievements
    public void CheckOfflineAchievements()
    {
        // Sends only the head of the queue; CheckOfflineAchCallBack continues with the next entry.
        if (PlayerProperties.PlayerProp.HasOfflineAchievement() && Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(PlayerProperties.PlayerProp.GetTopOfflineAchievement(), 100.0, CheckOfflineAchCallBack);
        }
        else
        {
        }
    }
    //Offline LeaderBoard
    public void CheckOfflineTourneyScores()
    {
        // Reports the head score to the head table; CheckOfflineLeaderBoard continues with the
        // next pair.
        if (PlayerProperties.PlayerProp.HasOfflineTourneyScores() && Social.localUser.authenticated)
        {
            Social.ReportScore(PlayerProperties.PlayerProp.GetTopOfflineTourneyScore(), PlayerProperties.PlayerProp.GetTopOfflineTourneyTable(), CheckOfflineLeaderBoard);

        }
        else
        {
        }
    }

    /// <summary>
    /// Removes the reported entry and recurses while entries remain. A failure stops the drain and
    /// leaves the entry queued for the next sign-in.
    /// </summary>
    void CheckOfflineAchCallBack(bool success)
    {
        if (success)
        {
            PlayerProperties.PlayerProp.RemoveTopOfflineAchievement();

            if (PlayerProperties.PlayerProp.HasOfflineAchievement())
            {
                CheckOfflineAchievements();
            }
        }
        else
        {
        }
    }

    void CheckOfflineLeaderBoard(bool success)
    {
        if (success)
        {
            // Each successful report drops the first two entries of offlineTourneyScores, and
            // draining continues while any entries are left.
            PlayerProperties.PlayerProp.offlineTourneyScores.RemoveAt(0);
            PlayerProperties.PlayerProp.offlineTourneyScores.RemoveAt(0);

            if (PlayerProperties.PlayerProp.offlineTourneyScores.Count > 0)
            {
                CheckOfflineTourneyScores();
            }

        }
        else
        {
        }
    }

    /// <summary>
    /// Only while popups are on and the CUTTHROAT scene is active does this queue popup 22 on
    /// success or 23 on failure; in every case it logs the result.
    /// </summary>
    void HandleAchievementReported(bool a_success)
    {
        if (ShowAchievementPopUp)
        {
            if (SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT)
            {
                if (!a_success)
                {
                    ButtonManager.BM.QueAchievement(23);
                }
                else
                {
                    ButtonManager.BM.QueAchievement(22);
                }
            }
        }
        else
        {
            if (!a_success)
            {

            }
        }

        Debug.Log("***HandleProgressReported: " + a_success);
    }

    void HandleIncrementProgress(string achieveName, int achID)
    {
    }

    /// <summary>
    /// Queues popup 22 or 23 under the same conditions as HandleAchievementReported, then logs.
    /// </summary>
    void HandleProgressReported(bool a_success)
    {
        if (ShowAchievementPopUp)
        {
            if (SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT)
            {
                if (!a_success)
                {
                    ButtonManager.BM.QueAchievement(23);
                }
                else
                {
                    ButtonManager.BM.QueAchievement(22);
                }
            }
        }

        Debug.Log("***HandleProgressReported: " + a_success);
    }

    /// <summary>
    /// Logs the report result only.
    /// </summary>
    void HandleProgressText(bool a_success)
    {
        Debug.Log("***HandleProgressReported: " + a_success);
    }

    /// <summary>
    /// Shares a Facebook link whose title includes the leaderboard title and whose description
    /// lists the best and average leaderboard scores. The result goes to ShareScoresResult.
    /// </summary>
    public void ShareScores(string LBTitle)
    {
        string winPercent = PlayerProperties.PlayerProp.GetBestLeaderBoardScore().ToString();
        string avgScore = PlayerProperties.PlayerProp.GetAverageLBGameScore().ToString();
        string subject = "Cutthroat Spades " + LBTitle;
        // winPercent is reused here to hold the whole message body.
        winPercent = "Ahoy, Maties\n See if you can best my scores!\nBest Score: " + winPercent + "\nAverage Score: " + avgScore;

        FB.ShareLink(
            new System.Uri("https://itunes.apple.com/us/developer/example-developer/id0000000000"),
            subject,
            winPercent,
            null,
            ShareScoresResult);
    }

    /// <summary>
    /// Logs share errors and ignores successful shares.
    /// </summary>
    public void ShareScoresResult(IShareResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error :" + result.Error);
        }
        else
        {

        }
    }

    /// <summary>
    /// Shares a fixed promotional link and image with no result callback.
    /// </summary>
    public void ShareAchievement()
    {
        FB.ShareLink(
            new System.Uri("http://studio.example"),
            "This game is awesome!",
            "A description of the game.",
            new System.Uri("http://studio.example/Images/Logo.png"),
            null);
    }

    /// <summary>
    /// Sends a Facebook app request with a fixed message and the title "Fun game here!", leaving
    /// recipients, filters and callback unset.
    /// </summary>
    public void InviteFriends()
    {
        FB.AppRequest(
            "Come play Spades...with Pirates!",
            null,
            null,
            null,
            null,
            string.Empty,
            "Fun game here!",
            null);
    }

    /// <summary>
    /// Turns an achievement ID constant into the name of its field, or "No_Achievement" for any
    /// unknown ID.
    /// </summary>
    string GetAchievmentName(string achiev)
    {
        string retName = string.Empty;

        //Achievment Key Strings
        switch (achiev)
        {
            case Level_1_Complete:
                retName = "Level_1_Complete";
                break;

            case Level_2_Complete:
                retName = "Level_2_Complete";
                break;

            case Level_3_Complete:
                retName = "Level_3_Complete";
                break;

            case Level_4_Complete:
                retName = "Level_4_Complete";
                break;

            case Level_5_Complete:
                retName = "Level_5_Complete";
                break;

            case Level_6_Complete:
                retName = "Level_6_Complete";
                break;

            case Achievement_SwashBucklingCount_Bronze:
                retName = "Achievement_SwashBucklingCount_Bronze";
                break;

            case Achievement_SwashBucklingCount_Silver:
                retName = "Achievement_SwashBucklingCount_Silver";
                break;

            case Achievement_SwashBucklingCount_Gold:
                retName = "Achievement_SwashBucklingCount_Gold";
                break;

            case Achievement_BagOutCount_Bronze:
                retName = "Achievement_BagOutCount_Bronze";
                break;

            default:
                retName = "No_Achievement";
                break;
        }

        return retName;
    }

    /// <summary>
    /// Returns the first threshold above the current XP: 750 XP gives 1000. At 100000 XP or more it
    /// returns 0.
    /// </summary>
    public int GetNextRankValue()
    {
        if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK2)
        {
            return PLAYERRANK2;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK3)
        {
            return PLAYERRANK3;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK4)
        {
            return PLAYERRANK4;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK5)
        {
            return PLAYERRANK5;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK6)
        {
            return PLAYERRANK6;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK7)
        {
            return PLAYERRANK7;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK8)
        {
            return PLAYERRANK8;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK9)
        {
            return PLAYERRANK9;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK10)
        {
            return PLAYERRANK10;
        }

        return 0;
    }

    /// <summary>
    /// Counts the thresholds the XP has reached, plus one: 750 XP is below 1000 and at or above
    /// 500, so it gives rank 2. At 100000 or more it gives 10.
    /// </summary>
    public int GetMultiRank()
    {
        if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK2)
        {
            return 1;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK3)
        {
            return 2;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK4)
        {
            return 3;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK5)
        {
            return 4;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK6)
        {
            return 5;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK7)
        {
            return 6;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK8)
        {
            return 7;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK9)
        {
            return 8;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK10)
        {
            return 9;
        }

        return 10;
    }

    /// <summary>
    /// Divides XP by the next threshold, not by the width of the current band: 750 XP gives 750 /
    /// 1000 = 0.75. At 100000 or more it returns 0.
    /// </summary>
    public float GetMultiRankPercent()
    {
        if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK2)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK2;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK3)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK3;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK4)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK4;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK5)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK5;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK6)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK6;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK7)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK7;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK8)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK8;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK9)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK9;
        }
        else if (PlayerProperties.PlayerProp.myStats.multiPlayerXP < PLAYERRANK10)
        {
            return (float)PlayerProperties.PlayerProp.myStats.multiPlayerXP / (float)PLAYERRANK10;
        }

        return 0.0f;
    }

    /// <summary>
    /// Builds the label from GetMultiRank, which returns only 1 to 10, so each result hits a
    /// numbered case.
    /// </summary>
    public string GetMultiRankTitle()
    {
        string buildTitle = "Rank 1";

        switch (GetMultiRank())
        {
            case 1:
                buildTitle = "Rank 1";
                break;

            case 2:
                buildTitle = "Rank 2";
                break;

            case 3:
                buildTitle = "Rank 3";
                break;

            case 4:
                buildTitle = "Rank 4";
                break;

            case 5:
                buildTitle = "Rank 5";
                break;

            case 6:
                buildTitle = "Rank 6";
                break;

            case 7:
                buildTitle = "Rank 7";
                break;

            case 8:
                buildTitle = "Rank 8";
                break;

            case 9:
                buildTitle = "Rank 9";
                break;

            case 10:
                buildTitle = "Rank 10";
                break;

            default:
                buildTitle = "Cardsharp";
                Debug.LogError("Failed to find tilte");
                break;

        }

        return buildTitle;
    }


}
