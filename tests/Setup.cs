using System;
using System.IO;
using System.Linq;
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
