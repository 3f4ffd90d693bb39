/*
 * Shows up to five tourney coins for one player's doublins count, and the exact number as text
 * once it exceeds five. setPlayerID binds the player and draws the current count.
 * ChangeVictoryCoins redraws when the count read from Dealer.CardDealer.gamePlayers changes or
 * when an explicit count is given.
 */
using UnityEngine;
using UnityEngine.UI;


public class WidgetCoins : MonoBehaviour
{
	private int PlayerID;
    private bool acivated;
    /// <summary>
    /// Last count drawn; -1 makes the first comparison differ even for a count of 0.
    /// </summary>
    private int doublins = -1;

    public void ChangeVictoryCoins( int count = 0 )
    {
        // A positive count overrides the player's own value; zero or less reads it from
        // gamePlayers. Coins are only switched on, never off, so a lower count leaves earlier
        // coins showing. For 7, all five coins and the text "7" appear.
        if ( Dealer.CardDealer.gamePlayers[PlayerID].getDoublins() != doublins || count > 0)
        {
            if ( count > 0 )
            {
                doublins = count;
            }
            else
            {
                doublins = Dealer.CardDealer.gamePlayers[PlayerID].getDoublins();
            }
            if( doublins == 1)
            {
                transform.Find("TourneyCoin1").gameObject.SetActive(true);
            } else if (doublins == 2)
            {
                transform.Find("TourneyCoin1").gameObject.SetActive(true);
                transform.Find("TourneyCoin2").gameObject.SetActive(true);
            } else if (doublins == 3)
            {
                transform.Find("TourneyCoin1").gameObject.SetActive(true);
                transform.Find("TourneyCoin2").gameObject.SetActive(true);
                transform.Find("TourneyCoin3").gameObject.SetActive(true);
            } else if (doublins == 4)
            {
                transform.Find("TourneyCoin1").gameObject.SetActive(true);
                transform.Find("TourneyCoin2").gameObject.SetActive(true);
                transform.Find("TourneyCoin3").gameObject.SetActive(true);
                transform.Find("TourneyCoin4").gameObject.SetActive(true);
            } else if (doublins >= 5)
            {
                transform.Find("TourneyCoin1").gameObject.SetActive(true);
                transform.Find("TourneyCoin2").gameObject.SetActive(true);
                transform.Find("TourneyCoin3").gameObject.SetActive(true);
                transform.Find("TourneyCoin4").gameObject.SetActive(true);
                transform.Find("TourneyCoin5").gameObject.SetActive(true);
            }

            if( doublins > 5)
            {
                transform.Find("TourneyCoinCount").gameObject.SetActive(true);
                transform.Find("TourneyCoinCount").GetComponent<Text>().text = doublins.ToString();
            }
        }
    }

	public void setPlayerID( int id)
    {
		PlayerID = id;
        // Reads from Dealer.CardDealer.Players rather than gamePlayers and caches the value. It
        // then passes the value as count, so a positive value is drawn even though the cache
        // already matches, while a count of 0 draws nothing.
        if(Dealer.CardDealer.Players[PlayerID].GetComponent<Player>().getDoublins() != doublins)
        {
            doublins = Dealer.CardDealer.Players[PlayerID].GetComponent<Player>().getDoublins();
            ChangeVictoryCoins( doublins );
        }
    }
}
