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
    static int Me => Dealer.CardDealer.DEALER_LOCALPLAYERID;

    static bool MyBidTurn() => Table.bidpanel.activeSelf && !Table.tutorialPause;

    [Fact]
    public void AStoryHandFromTheDealerPickEndsInTheHandSummary()
    {
        Play.ToTheStoryTable();
        Assert.Equal(Dealer.MAX_NUM_CARDS, Dealer.CardDealer.Deck.Length);
        Assert.All(Dealer.CardDealer.gamePlayers, p => Assert.Equal(Dealer.MAXCARDS_INHAND, Dealer.CardDealer.Deck.Count(c => c.OwnerID == p.ID)));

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

    [Fact]
    public void ABidAndACardPlayGoThroughTheRelay()
    {
        Play.ToTheStoryTable();
        Assert.True(Play.Tapping(MyBidTurn));
        Host.Run("call Game.setClickedBid 3");
        Assert.Equal("CmdSetNextBidPlayerReady", PhotonNetworkManager.PNM.lastRPCRecieved);
        Assert.Equal(3, Dealer.CardDealer.gamePlayers[Me].getBid());

        // The two computer bids, then the human's turn to play; his card goes through the relay
        // as the turn timer sends it.
        Assert.True(Play.Tapping(() => Play.MyPlayableCard() != null));
        PlayerCard card = Play.MyPlayableCard();
        int played = Table.CardsPlayedThisTurn;
        PhotonNetworkManager.PNM.HumanPlaysCard(card.DeckID, Me, Table.GameTurn, PhotonTargets.All);
        Assert.Equal("RpcHuman_PlayCard", PhotonNetworkManager.PNM.lastRPCRecieved);
        Assert.True(card.IsPlayed);
        Assert.Equal(played + 1, Table.CardsPlayedThisTurn);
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
