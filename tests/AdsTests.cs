using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The ads: the lobby's rewarded ad, and at the single-player table the rewarded recall hint.
[Collection("engine")]
public class AdsTests
{
    static Game Table => Game.CardGame;
    static int Me => Dealer.CardDealer.DEALER_LOCALPLAYERID;

    // Bids, then plays the human's cards until done or the hand's summary shows.
    static void BidAndPlay(int bid, Func<bool> done)
    {
        Assert.True(Play.Tapping(() => Table.bidpanel.activeSelf && !Table.tutorialPause));
        Host.Run("call Game.CloseBidPanels");
        Host.Run("call Game.setClickedBid " + bid);
        while (!done() && Play.Tapping(() => Table.SummaryPanel.activeSelf || Play.MyPlayableCard() != null) && !Table.SummaryPanel.activeSelf)
        {
            string card = Play.MyPlayableCard().name;
            Host.Run("click " + card);
            Host.Run("click " + card);
        }
        Assert.True(Play.Tapping(() => done() && !Table.CARD_ANIMATING));
    }

    static void PlayHand(int bid) => BidAndPlay(bid, () => Table.SummaryPanel.activeSelf);

    // A tap on the summary; the swashbuckling summary closes at the end of its animation.
    static void CloseSummary()
    {
        Host.Run("call Summary.clickToClose");
        if (Table.SummaryPanel.activeSelf) Host.Run("call Summary.closeSummary");
    }

    // What the program prints while the given commands run.
    internal static string Printed(Action run)
    {
        var printed = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(printed);
        try { run(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    // No ads are shown while the first chapter's tutorial is ahead; a set bid queues one.
    [Fact]
    public void AForcedAdIsShownBetweenHandsAndTheNextHandStarts()
    {
        Play.ToTheStoryTable(chapterDone: true);
        PlayHand(12);
        Assert.True(PlayerProperties.SHOW_UNITY_AD);
        Assert.Contains("Ads: showing placement video", Printed(() => { CloseSummary(); Host.Run("wait 1"); }));
        Assert.True(Play.Tapping(() => Table.bidpanel.activeSelf));
        Assert.Equal(1, Table.HandsPlayed);
    }

    // Quitting a finished game shows the placement video ad, then the start screen.
    [Fact]
    public void QuittingAFinishedGameShowsAnAdAndReachesTheStartScreen()
    {
        Play.ToTheStoryTable();
        for (int hand = 0; hand < 12; hand++)
        {
            PlayHand(4);
            if (Table.GameFinished) break;
            CloseSummary();
            Play.Tapping(() => Table.StoryBoardPanel.activeSelf || Table.bidpanel.activeSelf, 10);
            if (Table.StoryBoardPanel.activeSelf) Host.Run("call StoryBoard.closeStoryBoard");
        }
        Assert.True(Table.GameFinished);
        Assert.Contains("Ads: showing placement video", Printed(() => { Host.Run("call ButtonManager.quiteToMainMenu"); Host.Run("wait 3"); }));
        Assert.Equal(LevelManager.STARTSCREEN, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLobbysRewardedAdSpendsATicketForTheReward()
    {
        LobbyTests.StartAsGuest();
        LobbyTests.BackToStartScreen();
        long diamonds = PlayerProperties.PlayerProp.myStats.playCurrency;
        int tickets = PlayerProperties.PlayerProp.AdsRewardTickets;
        Host.Run("call CT_UnityAdsMainMenu.ShowRewardedAd");
        Host.Run("wait 3");
        Assert.Equal(tickets - 1, PlayerProperties.PlayerProp.AdsRewardTickets);
        Assert.Equal(diamonds + int.Parse(CurrencySystem.PCPriceList["reward_Watched_Ad"]), PlayerProperties.PlayerProp.myStats.playCurrency);
    }

    [Fact]
    public void AFinishedRewardedAdFillsTheRecallPanelWithTheSuitCounts()
    {
        Play.ToTheStoryTable();
        BidAndPlay(4, () => Table.GameTurn >= CT_UnityAds.RECALL_WAIT);
        Host.Run("call CT_UnityAds.OpenWatchAdPanel");
        Assert.True(CT_UnityAds.UnityAds.RecallButtons[0].interactable);

        // The ad finishes on a later frame; the panel is read before the next card is played.
        Host.Run("call CT_UnityAds.ShowAdType " + (int)CT_UnityAds.UnityAdType.AD_SUIT_COUNT);
        for (int frame = 0; frame < 5 && !Host.Run("texts").Contains("RecallTypeText: Suit Count"); frame++) Engine.Frame();
        string texts = Host.Run("texts");
        for (int suit = 0; suit < Dealer.NUM_SUITS; suit++)
            Assert.Contains("UnityAds/Card" + suit + "Text: " + Table.getSuitCount(suit), texts);
        Assert.Equal(CT_UnityAds.RECALL_WAIT, Game.recallAdPlayed);
        Assert.True(PlayerProperties.PlayerProp.WATCHED_RECALL_AD);
    }
}
