using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one per process: tests that drive it run one at a time, each in its own data folder.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

public static class TestData
{
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "cardgame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        return path;
    }
}

// Plays a single-player table as a player does, for tests that need whole hands: taps the
// tutorial's bubbles, shows the cards at a blind-bid offer, bids on the bid panel, taps the first
// legal card twice (raise, play) and closes each hand's summary (its animation's end included).
public static class Play
{
    // From the start screen into the first story chapter, Grandfather's table with his tutorial;
    // chapterDone: as a player who has finished it (the lobby's tutorial-cancel button marks it).
    public static void ToTheStoryTable(bool chapterDone = false)
    {
        LobbyTests.StartAsGuest();
        if (chapterDone) Host.Run("call LobbyButtons.DebugCancelTutorial");
        foreach (string line in new[] { "call CTLobbyManager.openSingleplayer", "call CTLobbyManager.startStoryMode 0", "wait 5",
            "call DealerPicker.CloseInstructionBubble", "wait 2" })
            Assert.Equal("", Host.Run(line));
        Deal();
    }

    // At the dealer picker: taps a card as a player does and deals once the picker took the draw.
    public static void Deal()
    {
        Assert.Equal("", Host.Run("click 7_Spades"));
        Host.Run("wait 3");
        Assert.True(DealerPicker.CTDP.WinnerChoosen);
        foreach (string line in new[] { "call DealerPicker.StartGame", "wait 3" }) Assert.Equal("", Host.Run(line));
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
    }

    public static PlayerCard MyPlayableCard() =>
        Dealer.CardDealer.Deck.FirstOrDefault(c => c.OwnerID == Dealer.CardDealer.DEALER_LOCALPLAYERID && c.CanClickOnCard() && c.canPlayCard(false));

    // Runs the table until done, tapping a tutorial bubble when one shows while no trick is
    // being gathered (as a player taps it once the cards have settled).
    public static bool Tapping(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.25f)
        {
            UnityEngine.Engine.RunSeconds(0.25f);
            if (Game.CardGame.CardsPlayedThisTurn < Dealer.MAXPLAYERS && !Game.CardGame.CARD_ANIMATING) Host.Run("call Tutorial.ClickToTurnOffPanels");
        }
        return done();
    }

    public static bool Until(Func<bool> done, float seconds = 3600, int bid = 4)
    {
        for (float t = 0; t < seconds && !done(); t += 0.25f)
        {
            UnityEngine.Engine.RunSeconds(0.25f);
            Game table = UnityEngine.Object.FindObjectOfType<Game>();
            // Every step runs frames, so done is checked again before each.
            bool Go() => !done() && table != null;
            if (Go() && table.CardsPlayedThisTurn < Dealer.MAXPLAYERS && !table.CARD_ANIMATING) Host.Run("call Tutorial.ClickToTurnOffPanels");
            if (Go() && table.blindbidpanel.activeSelf) Host.Run("call Game.clickShowCards");
            if (Go() && table.bidpanel.activeSelf && !table.tutorialPause) { Host.Run("call Game.CloseBidPanels"); Host.Run("call Game.setClickedBid " + bid); }
            PlayerCard card = Go() ? Dealer.CardDealer.Deck?.FirstOrDefault(c => c.OwnerID == Dealer.CardDealer.DEALER_LOCALPLAYERID && c.CanClickOnCard() && c.canPlayCard(false)) : null;
            if (card != null) { Host.Run("click " + card.name); Host.Run("click " + card.name); }
            if (Go() && table.SummaryPanel.activeSelf) { Host.Run("call Summary.clickToClose"); Host.Run("call Summary.closeSummary"); }
        }
        return done();
    }
}
