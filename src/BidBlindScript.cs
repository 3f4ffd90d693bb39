/*
 * Enables or disables a blind-bid button by asking one entry of Dealer.dealer.Players whether it
 * can make that blind bid. BlindType is set per button and picks which of the two blind kinds, six
 * or nil, the button stands for. canBidBlind turns that into the player's bid type and returns the
 * player's answer.
 */
using UnityEngine;
using UnityEngine.UI;


public class BidBlindScript : MonoBehaviour {

    private int myPlayer;
    public int BlindType;

    /// <summary>
    /// If BlindType matches neither Dealer.BLIND_SIX nor Dealer.BLIND_NILL, the button's
    /// interactable state is left as it was.
    /// </summary>
    public void setUpBlindButtons(int id)
    {
        if (BlindType == Dealer.BLIND_SIX)
        {
            if (canBidBlind(id, Player.MyBidTypes.BIDTYPE_BLIND_SIX))
            {
                transform.GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetComponent<Button>().interactable = false;
            }
        }
        else if (BlindType == Dealer.BLIND_NILL)
        {
            if (canBidBlind(id, Player.MyBidTypes.BIDTYPE_BLIND_NILL))
            {
                transform.GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetComponent<Button>().interactable = false;
            }
        }
    }

    public bool canBidBlind(int id, Player.MyBidTypes mybidType)
    {
        // Any bid type other than the two blind ones falls through and returns false.
        bool set = false;
        if (mybidType == Player.MyBidTypes.BIDTYPE_BLIND_SIX)
        {
            set = Dealer.dealer.Players[id].GetComponent<Player>().canBidBlind(Player.MyBidTypes.BIDTYPE_BLIND_SIX);
        }
        else if (mybidType == Player.MyBidTypes.BIDTYPE_BLIND_NILL)
        {
            set = Dealer.dealer.Players[id].GetComponent<Player>().canBidBlind(Player.MyBidTypes.BIDTYPE_BLIND_NILL);
        }
        return set;
    }

}
