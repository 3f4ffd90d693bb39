using UnityEngine;

public class LeadPlayer : MonoBehaviour 
{
    /// <summary>
    /// the index of the sequence for the widget animation
    /// </summary>
    private int PlayerID;
    /// <summary>
    /// the position (North, South, East, West) for the widget animation.
    /// </summary>
    public int PositionID;
    /// <summary>
    /// Plays the highlight trigger once per deal to this player; it resets when the deal moves on.
    /// </summary>
    private bool update;
    private Player Player;
    private Dealer dealer;
    private bool acivated;

    // Use this for initialization
    void Start()
    {
        GetComponent<CanvasGroup>().alpha = 0.0f;
        update = false;
        // doActivate runs on Start, so setPlayerID must be called earlier or player 0 is used.
        doActivate();
    }

    public void setPlayerID(int id)
    {
        PlayerID = id;
    }

    public void doActivate()
    {
        Player = Dealer.dealer.Players[PlayerID].GetComponent<Player>();
        acivated = true;
    }


    void Update()
    {
        if (acivated)
        {
            // Only the widget whose PositionID matches this player's screen position reacts.
            if (Player.GuiPos == PositionID)
            {
                if (!update && (Game.CardGame.DealerID == PlayerID))
                {
                    GetComponent<CanvasGroup>().alpha = 1.0f;
                    GetComponent<Animator>().SetTrigger("HighLight");
                    update = true;
                }
                else if (Game.CardGame.DealerID != PlayerID)
                {
                    GetComponent<CanvasGroup>().alpha = 0.0f;
                    update = false;
                }
            }
        }
    }

}
