using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The single-player story table: the first chapter from the dealer pick, with Grandfather's
// tutorial bubbles tapped away as they come.
[Collection("engine")]
public class TableTests
{
    static Game Table => Game.CardGame;

    static bool MyBidTurn() => Table.bidpanel.activeSelf && !Table.tutorialPause;

    [Fact]
    public void AStoryHandFromTheDealerPickEndsInTheHandSummary()
    {
        Play.ToTheStoryTable();
        Assert.True(Play.Tapping(MyBidTurn));
        Assert.Equal("", Host.Run("call Game.CloseBidPanels"));
        Assert.Equal("", Host.Run("call Game.setClickedBid 4"));
        while (Play.Tapping(() => Table.SummaryPanel.activeSelf || Play.MyPlayableCard() != null) && !Table.SummaryPanel.activeSelf)
        {
            string card = Play.MyPlayableCard().name;
            Host.Run("click " + card);
            Host.Run("click " + card);
        }

        Assert.True(Table.SummaryPanel.activeSelf);
        Assert.Equal(1, Table.HandsPlayed);
        Assert.Equal(Dealer.MAXCARDS_INHAND, Dealer.CardDealer.gamePlayers.Sum(p => p.getTricks()));
        Assert.Contains("SummaryPanel/Player1SumText (0): 4", Host.Run("texts"));
        Assert.True(File.Exists(Application.persistentDataPath + "/game.dat"));
    }

    // Every next hand starts by hiding the forfeit button, and every summary close disables it:
    // from the second hand on both meet it hidden.
    [Fact]
    public void AHandResetAndASummaryCloseFindTheForfeitButtonHidden()
    {
        Play.ToTheStoryTable();
        Assert.Equal("", Host.Run("call ButtonManager.singlePlayerStrike false"));
        Assert.False(ButtonManager.BM.StrikeColors.activeSelf);
        Assert.Equal("", Host.Run("call ButtonManager.singlePlayerStrike false"));
        Assert.Equal("", Host.Run("call ButtonManager.DisableStrikeColors"));
    }
}
