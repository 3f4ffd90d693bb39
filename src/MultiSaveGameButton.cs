/*
 * Each time it is enabled, this decides whether the save button can be clicked. In single player,
 * the button is enabled unless the tourney is over. In multiplayer, the tourney must not be over
 * and all players must be connected. The button is then enabled in three cases: every card has
 * been played, it is the local player's turn to bid while players are still bidding, or it is the
 * local player's turn to play once bidding is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiSaveGameButton : MonoBehaviour 
{
	void OnEnable () 
    {
        Debug.Log("MultiSaveGameButton is enabled");
        //
        // Only want buttons active at reasonable times
        // 
        if ( PlayerProperties.SINGLE_PLAYER == false)
        {
            if (Game.CardGame.IsTourneyOver() == false)
            {
                if (Game.CardGame.M_AllPlayersConnected)
                {
                    // When the played-card count equals Dealer.MAX_NUM_CARDS, the button is
                    // enabled no matter whose turn it is.
                    if (Game.CardGame.Num_Cards_Played == Dealer.MAX_NUM_CARDS)
                    {
                        GetComponent<Button>().interactable = true;
                    }
                    // Make sure bidding is beginning.
                    else if (Game.CardGame.PlayersToBid > 0)
                    {
                        // While players are still left to bid, only the local player whose bid is
                        // next may click.
                        if (Dealer.CardDealer.DEALER_LOCALPLAYERID == Game.CardGame.NextPlayerToBid)
                        {
                            GetComponent<Button>().interactable = true;
                        }
                        else
                        {
                            GetComponent<Button>().interactable = false;
                        }
                    }
                    else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == Game.CardGame.NextPlayer)
                    {

                        GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        GetComponent<Button>().interactable = false;
                    }
                }
                else
                {
                    GetComponent<Button>().interactable = false;
                }
            }
            else
            {
                GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            // Single player checks only the tourney state; turns and connections play no part
            // here.
            if (Game.CardGame.IsTourneyOver())
                GetComponent<Button>().interactable = false;
            else
                GetComponent<Button>().interactable = true;
        }
	}
}
