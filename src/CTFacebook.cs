/*
 * Drives the Facebook SDK for the lobby: it initialises the SDK, logs in and out with read
 * permissions, and fills a login label, a profile picture and a first-name field from Graph API
 * calls. Awake starts initialisation. When a session is logged in, the init and login callbacks
 * both call UpdateFBUI and store the user's ID on SocialAPI.SocialMe. UpdateFBUI sends two
 * independent Graph requests, and their callbacks fill the picture and name in whatever order they
 * return. The invite and challenge dialogs switch LobbyButtons' social sign-in state on before
 * opening and back off in their callbacks, while the share methods only post links.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class CTFacebook : MonoBehaviour
{
    [SerializeField]
    Text LogInUI;
    [SerializeField]
    Image myProfileImage;
    [SerializeField]
    Text myProfileName;

    void Awake()
    {
        // Init runs only once per app session. Later instances only re-activate, and refresh their
        // login UI here when a session is already logged in.
        if (!FB.IsInitialized)
        {
            FB.Init(FBInitCallBack, null);
        }
        else
        {
            FB.ActivateApp();
            if (FB.IsLoggedIn)
            {
                UpdateFBUI();
            }
        }
    }
    /// <summary>
    /// Runs when FB.Init finishes. If the SDK already holds a logged-in session, the UI and the
    /// stored Facebook ID are brought in line with it without a new login.
    /// </summary>
    void FBInitCallBack()
    {
        FB.ActivateApp();
        CTLobbyManager.LM.DebugText.text = "FB has been activated";
        Debug.Log("FB has been initiased");
        if (FB.IsLoggedIn)
        {
            AccessToken aT = AccessToken.CurrentAccessToken;
            UpdateFBUI();
            CTLobbyManager.LM.DebugText.text = "FB has been logged in";
            SocialAPI.SocialMe.Facebook_ID = aT.UserId;
            Debug.Log("FB is logged in: " + aT.UserId);
        }
    }
    public void FBLogin()
    {
        if (!FB.IsLoggedIn)
        {
            // These are the only read permissions asked for, and user_friends is what the invite
            // and challenge dialogs draw on. The outcome arrives in FBLoginCallBack.
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("user_friends");
            FB.LogInWithReadPermissions(permissions, FBLoginCallBack);
            // The sign-in state is switched on here and switched off again in FBLoginCallBack,
            // whether the login succeeds or fails.
            LobbyButtons.LB.ToggleSocialSignIn(true);
        }
    }
    public void LogOut()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            // Called after logout so UpdateFBUI takes its else branch: the label resets, the
            // Incognito placeholder shows and the name is cleared.
            UpdateFBUI();
        }
    }
    void FBLoginCallBack(ILoginResult result)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false);
        if (FB.IsLoggedIn)
        {
            AccessToken aT = AccessToken.CurrentAccessToken;
            UpdateFBUI();
            SocialAPI.SocialMe.Facebook_ID = aT.UserId;
            Debug.Log("FB is logged in: " + aT.UserId);
        }
        else
        {
            // On a failed or cancelled login, the raw SDK response is shown in the lobby debug
            // text.
            CTLobbyManager.LM.DebugText.text = result.RawResult;
            LogInUI.text = "Log In";
            Debug.Log(result.RawResult);
        }
    }
    void UpdateFBUI()
    {
        if (FB.IsLoggedIn)
        {
            LogInUI.text = "Facebook";
            // The picture is requested at 100 by 100 to match the Rect that FBPictureCallBack uses
            // when it builds the sprite.
            FB.API("me/picture?width=100&height=100", HttpMethod.GET, FBPictureCallBack);
            FB.API("me?fields=first_name", HttpMethod.GET, FBNameCallBack);
        }
        else
        {
            LogInUI.text = "Log In";
            // Incognito is looked up as a child of the profile image's parent. It is shown while
            // logged out and hidden once a picture loads.
            myProfileImage.transform.parent.Find("Incognito").gameObject.SetActive(true);
            myProfileName.text = string.Empty;
        }
    }
    void FBPictureCallBack(IGraphResult result)
    {
        if (result.Error == null)
        {
            Texture2D UserPictureTexture = result.Texture;
            Debug.Log("Format: " + UserPictureTexture.format);
            // The texture's raw pixel bytes are stored on SocialAPI.SocialMe in the texture's own
            // format, which the line above logs.
            SocialAPI.SocialMe.FacebookImageBytes = result.Texture.GetRawTextureData();
            // The sprite rect spans 0 to 100 on both axes with a centred pivot, so the returned
            // texture must be at least 100 by 100.
            myProfileImage.sprite = Sprite.Create(UserPictureTexture, new Rect(0, 0, 100, 100), new Vector2(.5f, .5f));
            myProfileImage.transform.parent.Find("Incognito").gameObject.SetActive(false);
            MultiLobbyButtons.MLB.SetupPlayerImage(myProfileImage);
        }
        else
        {
            Debug.Log("Error :" + result.Error);
        }
    }
    void FBNameCallBack(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error :" + result.Error);
        }
        else
        {
            IDictionary<string, object> profile = result.ResultDictionary;
            // Reads the field requested in UpdateFBUI, and the cast expects its value to be a
            // string.
            myProfileName.text = (string)profile["first_name"];
        }
    }

    public void linkFaceBook()
    {
        Application.OpenURL("https://www.facebook.com/Cutthroat.Spades");
    }

    public void ShareScores()
    {
        string uBestScore = "1200";
        string uAvgScore = "900";
        string boardToShare = "Swabs Leaderboard";

        string caption = "Cutthroat Spades: " + boardToShare;
        string shareMessage = "Ahoy, Maties\n See if you can best my scores!" +
                                    "\nBest Score: " + uBestScore + "\nAverage Score: " + uAvgScore;

        FB.ShareLink(
                    contentURL: new Uri("https://itunes.apple.com/us/developer/example-developer/id1000000000"),
                    contentTitle: caption,
                    contentDescription: shareMessage,
                    callback: CheckScores
                );
    }

    /// <summary>
    /// The share outcome is only written to the log.
    /// </summary>
    public void CheckScores(IShareResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error :" + result.Error);
        }
        else
        {
            Debug.Log("Scores were posted");
        }
    }

    public void ShareAchievement()
    {
        //HERE IS A CALL FOR ACHIEVEMENTS
        FB.ShareLink(
        contentURL: new Uri("http://studio.example"),
        contentTitle: "This game is awesome!",
        contentDescription: "A description of the game.",
        photoURL: new Uri("http://studio.example/Images/Logo.png"),
        callback: null
        );
    }

    public void InviteFriends()
    {
       
        // The second argument is false here and true in ChallengeFriend. Both callbacks reset the
        // state with false, false.
        LobbyButtons.LB.ToggleSocialSignIn(true, false);
        FB.AppRequest(
            "Fun way to play Spades!",
            title: "Check this out!",
            callback: InviteFriendsCB
        );  
    }
    void AppInviteCallback(IGraphResult result)
    {
        CTLobbyManager.LM.DebugText.text = result.RawResult;
    }
    public void InviteFriendsCB(IAppRequestResult result)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false, false);
        CTLobbyManager.LM.DebugText.text = result.RawResult;
        // The raw result is shown in every case before this check, and a cancellation is only
        // logged.
        if (result.Cancelled)
        {
            Debug.Log("ChallengeCallBack Canceled");
        }
    }
    public void ChallengeFriend()
    {
        LobbyButtons.LB.ToggleSocialSignIn(true, true);
        string challengerMessage = "Let's play a game of Cutthroat!";
        // The app_users filter limits the request dialog to friends who already use the app.
        List<object> filters = new List<object>() { "app_users" };
        // The positional arguments are the message, no recipient list, the filters, no exclusions,
        // no recipient limit, empty data, the title and the callback.
        FB.AppRequest(
            challengerMessage,
            null,
            filters,
            null,
            null,
            string.Empty,
            "Cutthroat Spades",
            ChallengeCallBack
            );
    }
    void ChallengeCallBack(IAppRequestResult result)
    {
        LobbyButtons.LB.ToggleSocialSignIn(false, false);
        if (result.Cancelled)
        {
            Debug.Log("ChallengeCallBack Canceled");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ChallengeCallBack Error" + result.Error);
        }
    }
}
