using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Google Play Games (achievements reported by the game, the achievement pop-ups at the table),
// the Facebook login on the start screen, and the analytics events.
[Collection("engine")]
public class SocialTests
{
    static IAchievement[] Recorded()
    {
        IAchievement[] got = null;
        Social.LoadAchievements(a => got = a);
        Host.Run("wait 1");
        return got;
    }

    // Achievements and scores queued while signed out are sent at sign-in.
    [Fact]
    public void AnAchievementAndATourneyScoreReportedWhileSignedOutAreSentAfterSignIn()
    {
        LobbyTests.StartAsGuest();
        Host.Run("call SocialAPI.CheckSignInWithGoogle");
        Assert.False(Social.localUser.authenticated);
        Host.Run("call SocialAPI.ReportLevelAchievement 2");
        Host.Run("call LeaderBoardUI.ReportScore 1200 " + LeaderBoardUI.CaptainsLBBest + " false");
        Assert.True(PlayerProperties.PlayerProp.HasOfflineAchievement());
        Assert.True(PlayerProperties.PlayerProp.HasOfflineTourneyScores());

        Host.Run("call SocialAPI.CheckSignInWithGoogle");
        Host.Run("wait 2");
        Assert.False(PlayerProperties.PlayerProp.HasOfflineAchievement());
        Assert.False(PlayerProperties.PlayerProp.HasOfflineTourneyScores());
        Assert.Equal(100.0, Recorded().Single(a => a.id == SocialAPI.Level_2_Complete).percentCompleted);
    }

    [Fact]
    public void AFacebookLoginBringsTheNameAndIdToTheStartScreen()
    {
        LobbyTests.StartAsGuest();
        Host.Run("call CTFacebook.FBLogin");
        Host.Run("wait 2");
        Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.UserId, SocialAPI.SocialMe.Facebook_ID);
        Assert.Contains("Facebook/myProfileName: " + System.Environment.UserName, Host.Run("texts"));
    }

    // The SDK sample's menus: the host opens their scenes and presses their buttons.
    [Fact]
    public void TheSampleMenusRefreshTheAccessTokenBeforeAndAfterALoginAndGetTheAppLink()
    {
        LobbyTests.StartAsGuest();
        string before = AdsTests.Printed(() => { Host.Run("load AccessTokenMenu"); Host.Run("press Refresh Access Token"); Host.Run("wait 1"); });
        Assert.Contains("Error Response: | No current access token to refresh.", before);

        LobbyTests.StartAsGuest();
        Host.Run("call CTFacebook.FBLogin");
        Host.Run("wait 2");
        string token = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
        string after = AdsTests.Printed(() => { Host.Run("load AccessTokenMenu"); Host.Run("press Refresh Access Token"); Host.Run("wait 1"); });
        Assert.Contains("Success Response: | {\"user_id\":\"" + Facebook.Unity.AccessToken.CurrentAccessToken.UserId, after);
        Assert.NotEqual(token, Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);

        Assert.Contains("Success Response: | {}", AdsTests.Printed(() => { Host.Run("load AppLinks"); Host.Run("press Get App Link"); Host.Run("wait 1"); }));
    }

    [Fact]
    public void UnlinkingTheDeviceRecordsAPotentialOrphanedAccount()
    {
        LobbyTests.StartAsGuest();
        string printed = AdsTests.Printed(() => { Host.Run("call HelpBubbles.UnLinkAccountCreateNew"); Host.Run("wait 4"); });
        Assert.Contains("Analytics: OrphanedAccount {", printed);
    }

    // The pop-ups for the tourney scores (24) and for a failed sign-in (25); the retry posts the
    // queued scores.
    [Fact]
    public void RetryingTheTourneyScoresShowsTheFailedSignInPopUp()
    {
        Play.ToTheStoryTable();
        Host.Run("call ButtonManager.ReActivateLeaderBoardPanel");
        Assert.Contains("ButtonManager/AchievementTitle: Authentication Failed!", Host.Run("texts"));

        // A score that the service refused stays queued (as LeaderBoardUI.ReportScore queues it); the retry posts it.
        PlayerProperties.PlayerProp.AddOfflineTourneyScores(LeaderBoardUI.CaptainsLBBest, 1200);
        Host.Run("call ButtonManager.ReActivateLeaderBoardPanel");
        Host.Run("wait 1");
        Assert.False(PlayerProperties.PlayerProp.HasOfflineTourneyScores());
        Assert.Contains("ButtonManager/AchievementTitle: Final Tourney Scores", Host.Run("texts"));
    }
}
