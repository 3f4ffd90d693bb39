using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table's score sheet: one line per seat (name, score, bid, tricks won, bags), the total bid
/// and the target of the game. playerPos1-3 hold the ID of the player shown at seats 1-3.
/// </summary>
public class ScoreKeeper : MonoBehaviour
{
    public static ScoreKeeper gameScoreKeeper;

    public Text Player1Score;
    public Text Player2Score;
    public Text Player3Score;
    public Text TotalBidText;
    public Text WinningScoreText;

    public int playerPos1;
    public int playerPos2;
    public int playerPos3;

    private string lbHandScoreText = string.Empty;

    // The sheet is cleared as the table wakes, before a resumed game (FinalizeGame.Start) fills it.
    void Awake()
    {
        gameScoreKeeper = this;
        Debug.Log("ScoreKeeper is Awake");
        SetUpTableAndScore();
    }

    // The name plates of the opponents' seats, found by name as PlayerProperties does.
    public PlayerName Player2Name
    {
        get { return GameObject.Find("Player2").GetComponent<PlayerName>(); }
    }

    public PlayerName Player3Name
    {
        get { return GameObject.Find("Player3").GetComponent<PlayerName>(); }
    }

    /// <summary>
    /// Clears the sheet for a new table and shows its target.
    /// </summary>
    public void SetUpTableAndScore()
    {
        lbHandScoreText = string.Empty;
        Player1Score.text = string.Empty;
        Player2Score.text = string.Empty;
        Player3Score.text = string.Empty;
        TotalBidText.text = string.Empty;
        updateWinningScore();
    }

    /// <summary>
    /// Rewrites every seat, or only the seat at guiPos, and the total of the bids made so far.
    /// </summary>
    public void DisplayValues(bool allSeats, int guiPos = -1)
    {
        int totalBid = 0;
        foreach (Player player in Dealer.dealer.gamePlayers)
        {
            if (player.hasPlayerSetBid())
            {
                totalBid += player.getBid();
            }
            if (!allSeats && player.GuiPos != guiPos)
            {
                continue;
            }
            string line = player.getScoreCardName() + ": " + player.getPlayerScore() + "\nBid: " + player.getMyBidString()
                + "  Won: " + player.getTricks() + "  Bags: " + player.getBags();
            if (player.GuiPos == 1)
            {
                playerPos1 = player.getID();
                Player1Score.text = line;
            }
            else if (player.GuiPos == 2)
            {
                playerPos2 = player.getID();
                Player2Score.text = line;
            }
            else if (player.GuiPos == 3)
            {
                playerPos3 = player.getID();
                Player3Score.text = line;
            }
        }
        TotalBidText.text = "Bids: " + totalBid + "/" + Dealer.MAXCARDS_INHAND;
    }

    /// <summary>
    /// A table played to a number of hands shows the hand count, any other its winning score.
    /// </summary>
    public void updateWinningScore()
    {
        if (Dealer.WINNING_HANDS > 0)
        {
            UpdateWinningHands();
        }
        else
        {
            WinningScoreText.text = "Winning Score: " + Dealer.WINNING_SCORE;
        }
    }

    public void UpdateWinningHands()
    {
        if (Dealer.WINNING_HANDS > 0)
        {
            WinningScoreText.text = "Hands: " + Game.CardGame.HandsPlayed + "/" + Dealer.WINNING_HANDS;
        }
    }

    /// <summary>
    /// After a bought change to the local player's bid.
    /// </summary>
    public void UpdatePlayerBid()
    {
        DisplayValues(false, 1);
    }

    /// <summary>
    /// Log name of a card, e.g. "Q of Hearts"; without a card, of the given rank and suit.
    /// </summary>
    public string getCardRankName(PlayerCard card, int rank, int suit)
    {
        if (card != null)
        {
            rank = card.getRank();
            suit = card.getSuit();
        }
        return Game.CardGame.getLastCardName(rank) + " of " + Game.CardGame.GetCardSuitName(suit);
    }

    public string GetLBHandScoreText()
    {
        return lbHandScoreText;
    }

    public void SetLBHandScoreText(string scoreText)
    {
        lbHandScoreText = scoreText;
    }

    /// <summary>
    /// Moves the sheet 76 units right for a screen notch, or back left, as the name plates do.
    /// </summary>
    public void AdjustForNotch(bool adjust)
    {
        float shift = adjust ? 76f : -76f;
        transform.position = new Vector3(transform.position.x + shift, transform.position.y, transform.position.z);
    }
}
