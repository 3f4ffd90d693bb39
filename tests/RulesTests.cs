using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the table rests on, on the live table of the first story chapter: the dealer's deal,
// the trick winner as the game settles a trick, and Player.tallyPlayerScore.
[Collection("engine")]
public class RulesTests
{
    static Game Table => Game.CardGame;
    static Player[] Seats => Dealer.CardDealer.gamePlayers;

    static void ToTheTable()
    {
        Play.ToTheStoryTable();
        // Held as a tutorial bubble holds it, so no seat bids or plays on its own.
        Table.tutorialPause = true;
    }

    static IEnumerable<PlayerCard> Held(int seat) => Dealer.CardDealer.Deck.Where(c => c.OwnerID == seat && !c.IsPlayed);

    // Each seat from the leader on places its card as the game does (a human's through
    // RpcHuman_PlayCard, a computer's as AI_NextCard ends: setLastPlay when leading, then
    // RpcAI_PlaysCard); the game then gathers the trick. Returns the seat credited with it.
    static int PlayTrick(Dictionary<int, PlayerCard> cards)
    {
        int[] before = Seats.Select(p => p.getTricks()).ToArray();
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            PlayerCard card = cards[Table.NextPlayer];
            if (Seats[card.OwnerID].IsHuman) Table.RpcHuman_PlayCard(card.DeckID, card.OwnerID);
            else
            {
                if (Table.getLeadSuit() == -1) Table.setLastPlay(Table.NextPlayer);
                Table.RpcAI_PlaysCard(card.DeckID);
            }
        }
        for (int t = 0; t < 40 && Table.CardsPlayedThisTurn != 0; t++) Engine.RunSeconds(0.25f);
        Assert.Equal(0, Table.CardsPlayedThisTurn);
        int[] won = Enumerable.Range(0, Dealer.MAXPLAYERS).Where(i => Seats[i].getTricks() == before[i] + 1).ToArray();
        Assert.Single(won);
        Assert.Equal(won[0], Table.NextPlayer);
        return won[0];
    }

    [Fact]
    public void TheDealGivesThreeSeatsSeventeenDistinctCardsWithTheTwoOfClubsOut()
    {
        ToTheTable();
        // Ids 0..50 run in suit blocks diamonds, clubs, hearts, spades, each from 2 to ace, with
        // no 2 of clubs; exactly the spades are trump.
        var layout = from s in new[] { 3, 2, 1, 0 } from r in Enumerable.Range(0, Dealer.NUM_CARDS_IN_SUIT)
                     where !(s == Dealer.CLUBS && r == 0) select (s, r);
        PlayerCard[] deck = Dealer.CardDealer.Deck;
        Assert.Equal(layout, deck.Select(c => (c.getSuit(), c.getRank())));
        Assert.Equal(Enumerable.Range(0, Dealer.MAX_NUM_CARDS), deck.Select(c => c.DeckID));
        Assert.All(deck, c => Assert.Equal(c.getSuit() == Dealer.TRUMP_SUIT, c.IsTrump));
        // Each seat's hand is the 17 cards dealt to it, so the three hands share none.
        Assert.Equal(Dealer.MAXPLAYERS, Seats.Length);
        foreach (Player seat in Seats)
        {
            Assert.Equal(Dealer.MAXCARDS_INHAND, seat.hand.Length);
            Assert.Equal(Held(seat.ID).Select(c => c.DeckID), seat.hand.Select(c => c.DeckID).OrderBy(id => id));
        }
    }

    [Fact]
    public void ATrickGoesToTheHighestTrumpElseTheHighestCardOfTheLedSuit()
    {
        ToTheTable();
        // Untrumped: the leader's card, a higher one of its suit and a still higher off-suit card;
        // the higher card of the led suit takes it.
        int lead = Table.NextPlayer;
        var untrumped = (from a in Held(lead) where !a.IsTrump
                         from f in Enumerable.Range(0, Dealer.MAXPLAYERS).Where(s => s != lead)
                         from b in Held(f) where b.getSuit() == a.getSuit() && b.getRank() > a.getRank()
                         from c in Held(3 - lead - f) where !c.IsTrump && c.getSuit() != a.getSuit() && c.getRank() > b.getRank()
                         select new[] { a, b, c }).First();
        Assert.Equal(untrumped[1].OwnerID, PlayTrick(untrumped.ToDictionary(c => c.OwnerID)));

        // Trumped: the winner leads his highest card of a plain suit; one follower plays the
        // highest trump the followers hold, the other his lowest; the highest trump takes it.
        lead = Table.NextPlayer;
        PlayerCard led = Held(lead).Where(c => !c.IsTrump).OrderBy(c => c.getRank()).Last();
        var trumps = Held((lead + 1) % Dealer.MAXPLAYERS).Concat(Held((lead + 2) % Dealer.MAXPLAYERS)).Where(c => c.IsTrump).OrderBy(c => c.getRank()).ToList();
        PlayerCard high = trumps.Last(), low = trumps.First(c => c.OwnerID != high.OwnerID);
        Assert.Equal(high.OwnerID, PlayTrick(new[] { led, high, low }.ToDictionary(c => c.OwnerID)));

        // A suit's top card falls with two low cards of other suits: that suit's high card passes
        // on, and every suit's high card stays with the holder of its highest unplayed card.
        PlayerCard ace = Dealer.CardDealer.Deck.First(c => !c.IsPlayed && c.getRank() == Dealer.HIGHEST_CARD_RANK);
        var others = Enumerable.Range(0, Dealer.MAXPLAYERS).Where(s => s != ace.OwnerID)
            .Select(s => Held(s).Where(c => c.getSuit() != ace.getSuit() && c.getRank() < Dealer.HIGHEST_CARD_RANK).OrderBy(c => c.getRank()).First());
        PlayTrick(others.Append(ace).ToDictionary(c => c.OwnerID));
        for (int suit = 0; suit < Dealer.NUM_SUITS; suit++)
        {
            PlayerCard top = Dealer.CardDealer.Deck.Where(c => !c.IsPlayed && c.getSuit() == suit).OrderBy(c => c.getRank()).Last();
            Assert.Equal(top.OwnerID, Table.getHighCardOwnerID(suit));
        }
    }

    [Fact]
    public void AHandScoresTheBidMadeOrSetAndTheBagPenalties()
    {
        ToTheTable();
        // Each seat bids, is credited its tricks as getTrickWinner credits the winner of each
        // (its card on the table), and is tallied.
        int Tally(Player seat, int bid, int tricks)
        {
            seat.SetHumanPlayerBid(bid, false);
            foreach (PlayerCard card in Held(seat.ID).Take(tricks))
            {
                seat.setCardPlayed(card);
                seat.changeTricks(1);
                seat.setCardPlayed(null);
            }
            PlayerTaunts.TauntType comment = PlayerTaunts.TauntType.NO_TAUNTTYPE;
            return seat.tallyPlayerScore(ref comment);
        }
        // Made: ten a trick bid; a trick over is a bag and scores nothing.
        Assert.Equal(40, Tally(Seats[0], 4, 5));
        Assert.Equal(1, Seats[0].getBags());
        // Set: the bid is lost.
        Assert.Equal(-50, Tally(Seats[1], 5, 3));
        Assert.Equal(0, Seats[1].getBags());
        // Bag-out: bags carried from earlier hands reach MAX_BAGS; the bid still counts.
        Assert.Equal(5, Dealer.MAX_BAGS);
        Assert.Equal(-50, Dealer.BAGOUT_PENALTY);
        Seats[2].setBags(Dealer.MAX_BAGS - 1);
        Assert.Equal(30 - 50, Tally(Seats[2], 3, 5));
        Assert.Equal(Dealer.MAX_BAGS + 1, Seats[2].getBags());

        // Chapter 3's house rule as setupTableSinglePlayer sets it: no bag-out, but each bag this
        // hand costs CATCH_BAG_PENALTY. Seat 0's next hand, from its 40.
        PlayerProperties pp = PlayerProperties.PlayerProp;
        try
        {
            pp.currentTableLevel = 3;
            pp.setupTableSinglePlayer(false);
            Assert.True(Dealer.BAGS_ADD_NEGATIVE_SCORE);
            Assert.Equal(-10, Dealer.CATCH_BAG_PENALTY);
            Seats[0].ResetStartingValues(false);
            Assert.Equal(40 + 30 - 2 * 10, Tally(Seats[0], 3, 5));
            // A custom table's -10/Bag toggle leaves the bag limit off; its bags still count.
            Dealer.MAX_BAGS = 1000;
            Dealer.BAGOUT_PENALTY = 0;
            Seats[1].ResetStartingValues(false);
            Assert.Equal(-50 + 40 - 2 * 10, Tally(Seats[1], 4, 6));
            Assert.Equal(2, Seats[1].getBags());
        }
        finally
        {
            pp.currentTableLevel = 0;
            pp.setupTableSinglePlayer(false);
        }
    }
}
