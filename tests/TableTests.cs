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

    // From the start screen into the first chapter: the story board's last page, the dealer
    // picker's instruction bubble, a drawn card and the deal button.
    static void ToTheTable()
    {
        LobbyTests.StartAsGuest();
        foreach (string line in new[] { "call CTLobbyManager.openSingleplayer", "call CTLobbyManager.startStoryMode 0", "wait 5",
            "call DealerPicker.CloseInstructionBubble", "wait 2", "click 7_Spades", "wait 3", "call DealerPicker.StartGame", "wait 3" })
            Assert.Equal("", Host.Run(line));
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
    }

    // Runs the table until done, tapping a tutorial bubble when one shows while no trick is
    // being gathered (as a player taps it once the cards have settled).
    static bool Until(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.25f)
        {
            Engine.RunSeconds(0.25f);
            if (Table.CardsPlayedThisTurn < Dealer.MAXPLAYERS && !Table.CARD_ANIMATING) Host.Run("call Tutorial.ClickToTurnOffPanels");
        }
        return done();
    }

    static bool MyBidTurn() => Table.bidpanel.activeSelf && !Table.tutorialPause;

    static PlayerCard MyPlayableCard() =>
        Dealer.CardDealer.Deck.FirstOrDefault(c => c.OwnerID == Me && c.CanClickOnCard() && c.canPlayCard(false));

    [Fact]
    public void AStoryHandFromTheDealerPickEndsInTheHandSummary()
    {
        ToTheTable();
        Assert.Equal(Dealer.MAX_NUM_CARDS, Dealer.CardDealer.Deck.Length);
        Assert.All(Dealer.CardDealer.gamePlayers, p => Assert.Equal(Dealer.MAXCARDS_INHAND, Dealer.CardDealer.Deck.Count(c => c.OwnerID == p.ID)));

        Assert.True(Until(MyBidTurn));
        Assert.Equal("", Host.Run("call Game.CloseBidPanels"));
        Assert.Equal("", Host.Run("call Game.setClickedBid 4"));
        while (Until(() => Table.SummaryPanel.activeSelf || MyPlayableCard() != null) && !Table.SummaryPanel.activeSelf)
        {
            string card = MyPlayableCard().name;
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
        ToTheTable();
        Assert.True(Until(MyBidTurn));
        Host.Run("call Game.setClickedBid 3");
        Assert.Equal("CmdSetNextBidPlayerReady", PhotonNetworkManager.PNM.lastRPCRecieved);
        Assert.Equal(3, Dealer.CardDealer.gamePlayers[Me].getBid());

        // The two computer bids, then the human's turn to play; his card goes through the relay
        // as the turn timer sends it.
        Assert.True(Until(() => MyPlayableCard() != null));
        PlayerCard card = MyPlayableCard();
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
        ToTheTable();
        Assert.Equal("", Host.Run("call ButtonManager.singlePlayerStrike false"));
        Assert.False(ButtonManager.BM.StrikeColors.activeSelf);
        Assert.Equal("", Host.Run("call ButtonManager.singlePlayerStrike false"));
        Assert.Equal("", Host.Run("call ButtonManager.DisableStrikeColors"));
    }
}
