/*
 * Holds one team's per-round counters and running totals for a trick-taking game, plus the two
 * player indices that link the team to the dealer's player list. ResetTeamValues clears the round
 * counters between hands, and a full reset also clears bags and score. GetTeamBidValue adds up the
 * two members' bids, read from the dealer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTTeam {

    private int  teamTricks;
    private int  teamBid;
    private int  teamBags;
    private int  teamCurrentBags;
    private int  teamBonus;
    private int  teamHandSum;
    private int  teamScore;

    public int[]   playerIDs;

    public CTTeam() {
        teamTricks = 0;
        teamBid = 0;
        teamBags = 0;
        teamCurrentBags = 0;
        teamBonus = 0;
        teamHandSum = 0;
        teamScore = 0;
        // Both slots start at -1 and must be set to valid player indices before GetTeamBidValue
        // runs, since it uses them to index gamePlayers.
        playerIDs = new int[2];
        playerIDs[0] = -1;
        playerIDs[1] = -1;
    }

    public void ResetTeamValues(bool all = false)
    {
        teamTricks = 0;
        teamBid = 0;
        teamCurrentBags = 0;
        teamBonus = 0;
        teamHandSum = 0;

        if (all == true)
        {
            teamBags = 0;
            teamScore = 0;
        }
    }

    public int TeamTricks
    {
        get { return teamTricks; }
        set { teamTricks = value; }
    }

    public int TeamBid
    {
        get { return teamBid; }
        set { teamBid = value; }
    }

    public int TeamBags
    {
        get { return teamBags; }
        set { teamBags = value; }
    }

    public int TeamCurrentBags
    {
        get { return teamCurrentBags; }
        set { teamCurrentBags = value; }
    }

    public int TeamBonus
    {
        get { return teamBonus; }
        set { teamBonus = value; }
    }

    public int TeamHandSum
    {
        get { return teamHandSum; }
        set { teamHandSum = value; }
    }

    public int TeamScore
    {
        get { return teamScore; }
        set { teamScore = value; }
    }


    public bool HasMadeBid()
    {
        // Tricks equal to or above the bid count as made: a bid of 5 with 6 tricks gives true, and
        // with 4 tricks gives false.
        return teamTricks >= teamBid;
    }

    public int GetTeamBidValue()
    {
        int val = 0;
        val = Dealer.CardDealer.gamePlayers[playerIDs[0]].getMyBidValue(false);
        val += Dealer.CardDealer.gamePlayers[playerIDs[1]].getMyBidValue(false);
        return val;
    }
}
