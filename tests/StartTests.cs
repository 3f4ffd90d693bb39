using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("engine")]
public class StartTests
{
    [Fact]
    public void TheSplashLoadsTheStartScreenWithItsComponentsAwake()
    {
        TestData.NewFolder();
        Host.Start();
        Assert.Equal("ForwardStart", SceneManager.GetActiveScene().name);
        Assert.NotNull(LobbyButtons.LB);
        Assert.NotNull(CTLobbyManager.LM);
        Assert.NotNull(PlayerProperties.PlayerProp);
    }
}
