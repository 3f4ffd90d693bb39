/*
 * Plays a turn-indicator animation for one seat when the game's next player becomes that seat's
 * player. Start finds the Game and Dealer objects, hides the widget and binds the Player chosen by
 * setPlayerID. Update then watches Game.NextPlayer and fires an Animator trigger on each change of
 * turn.
 */
using UnityEngine;

public class PlayerTurn : MonoBehaviour
{
    /// <summary>
    /// Index into dealer.Players; it must be set through setPlayerID before Start calls doActivate,
    /// or doActivate must be called again afterwards.
    /// </summary>
    private int PlayerID;
    //0 player1
    //1 player2
    //2 player3

    public int PositionID;
    //1 player 1 position
    //2 player 2 position
    //3 player 3 position

    private Game game;
    /// <summary>
    /// Remembers whether AnimateCard has fired, so each trigger fires once per change of turn
    /// rather than on every frame.
    /// </summary>
    private bool turnedOn;
    private Player Player;
    private Dealer dealer;


    private bool acivated;

    void Start ()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        GetComponent<CanvasGroup>().alpha = 0;
        turnedOn = false;
        dealer = GameObject.Find("Dealer").GetComponent<Dealer>();
        doActivate();
	}

    public void setPlayerID(int id)
    {
        PlayerID = id;
    }

    /// <summary>
    /// Binds this seat's player and lets Update run.
    /// </summary>
    public void doActivate()
    {
        this.Player = dealer.Players[PlayerID].GetComponent<Player>();
        acivated = true;
    }

  
    void Update()
    {
        if (acivated)
        {

            if (this.Player.GuiPos == PositionID)
            {

                // Only positions 1 and 2 animate; a widget set to position 3 never does.
                if (this.Player.GuiPos == 1 || this.Player.GuiPos == 2)
                {
                    if (!turnedOn && game.NextPlayer == PlayerID)
                    {
                        GetComponent<Animator>().SetTrigger("AnimateCard");
                        Debug.Log(">>>>>>>>>>>>>>>>>>>Animator Turned On");
                        turnedOn = true;
                    }
                    else if (turnedOn && game.NextPlayer != PlayerID)
                    {
                        GetComponent<CanvasGroup>().alpha = 0;
                        GetComponent<Animator>().SetTrigger("Restart");
                        turnedOn = false;
                        Debug.Log(">>>>>>>>>>>>>>>>>>>Animator Turned OFF!!!!!!!!!");
                    }
                }
            }
        }
    }
}
