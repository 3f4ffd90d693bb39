using UnityEngine.SceneManagement;
using Xunit;

// The start screen, as the program comes up: first for a new player, then with the profile that
// the first run saved in playerInfo.dat.
[Collection("engine")]
public class LobbyTests
{
    // A new player: terms, then a guest account with a generated name.
    internal static void StartAsGuest()
    {
        TestData.NewFolder();
        Host.Start();
        Host.Run("call HelpBubbles.AgreeTermsOfUse ok");
        Host.Run("call HelpBubbles.UserGuest");
        Host.Run("wait 3");
    }

    // Into the dealer picker and back: the start screen that a game returns to ("StartScreen").
    internal static void BackToStartScreen()
    {
        Host.Run("call LobbyButtons.StartCutthroatGame");
        Host.Run("wait 3");
        Host.Run("call DealerPicker.quitToStartScreen");
        Host.Run("wait 3");
    }

    [Fact]
    public void TheSplashLoadsTheStartScreenWithTheProfileFromPlayerInfo()
    {
        TestData.NewFolder();
        Host.Start();
        Assert.Equal("ForwardStart", SceneManager.GetActiveScene().name);
        Assert.NotNull(LobbyButtons.LB);
        Assert.NotNull(CTLobbyManager.LM);
        Assert.Contains("Terms of Use", Host.Run("texts"));
        // The start screen's opening music plays.
        Assert.True(MusicPlayer.musicPlayer.GetComponent<UnityEngine.AudioSource>().isPlaying);

        Host.Run("call HelpBubbles.AgreeTermsOfUse ok");
        Host.Run("call HelpBubbles.UserGuest");
        Host.Run("wait 3");
        string guest = PlayerProperties.PlayerProp.myName;
        Host.Run("quit");

        Host.Start();
        Assert.Equal("ForwardStart", SceneManager.GetActiveScene().name);
        Assert.Equal(guest, PlayerProperties.PlayerProp.myName);
        Assert.Equal(1, PlayerProperties.PlayerProp.myLogInInfo.logInType);
        Assert.DoesNotContain("Terms of Use", Host.Run("texts"));
    }

    // Back from the dealer picker the start screen loads the catalogs again.
    [Fact]
    public void TheStoreIsBuiltAgainAfterReturningFromTheDealerPicker()
    {
        StartAsGuest();
        BackToStartScreen();
        Assert.Equal(LevelManager.STARTSCREEN, SceneManager.GetActiveScene().name);
        Host.Run("call Purchaser.OpenPurchaseScreens");
        Host.Run("call Purchaser.OpenNewStorePanel CurrencyStorePanel");
        Assert.Equal(8, UnityEngine.GameObject.Find("Canvas/PurchasePanel/CurrencyStorePanel/Scroll View/Viewport/Content").transform.childCount);
        Assert.DoesNotContain("Please restart", Host.Run("texts"));
    }
}
