/*
 * Draws a dealer's tourney coins under the TourneyCoins child from a count passed in, and holds no
 * state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetDealerCoins : MonoBehaviour
{

    /// <summary>
    /// Switches on coins 1 up to the count, capped at five, and for counts above five also shows
    /// the number in TourneyCoinCount: 3 lights three coins, and 8 lights five and shows "8". Zero
    /// or a negative count lights nothing. Coins already on are never switched off here, so a later
    /// lower count keeps the earlier ones showing.
    /// </summary>
    public void showCoins(int doublins)
    {
        if (doublins == 1)
        {
            transform.Find("TourneyCoins/TourneyCoin1").gameObject.SetActive(true);
        }
        else if (doublins == 2)
        {
            transform.Find("TourneyCoins/TourneyCoin1").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin2").gameObject.SetActive(true);
        }
        else if (doublins == 3)
        {
            transform.Find("TourneyCoins/TourneyCoin1").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin2").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin3").gameObject.SetActive(true);
        }
        else if (doublins == 4)
        {
            transform.Find("TourneyCoins/TourneyCoin1").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin2").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin3").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin4").gameObject.SetActive(true);
        }
        else if (doublins >= 5)
        {
            transform.Find("TourneyCoins/TourneyCoin1").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin2").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin3").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin4").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoin5").gameObject.SetActive(true);
        }

        if (doublins > 5)
        {
            transform.Find("TourneyCoins/TourneyCoinCount").gameObject.SetActive(true);
            transform.Find("TourneyCoins/TourneyCoinCount").GetComponent<Text>().text = doublins.ToString();
        }
    }
}
