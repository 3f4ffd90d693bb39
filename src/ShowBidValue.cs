/*
 * Shows a player's bid as 3D text above their card, and only in debug mode; in other modes Start
 * deactivates the parent, which stops this Update.
 */
using UnityEngine;

public class ShowBidValue : MonoBehaviour
{
    private string textbid;
    private string checkbid;
    private float fBid;
    private PlayerCard card;

    void Start ()
    {
        card = transform.parent.GetComponentInParent<PlayerCard>();
        GetComponent<TextMesh>().text =  string.Empty;
        if (!Game.DebugMe)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void setOwnerName(string myName)
    {

    }

    void Update()
    {
        // Polled every frame; the text is rewritten only when the string changes, and a zero or
        // negative bid shows blank. The two float values are snapped so they print as 0.8 and 0.9.
        fBid = card.getPlayerBidValue();
        if (fBid == 0.8000001f)
            fBid = 0.8f;
        else if (fBid == 0.9000001f)
            fBid = 0.9f;

        checkbid = fBid.ToString();
        if (checkbid != textbid)
        {
            if (fBid > 0)
            {
                GetComponent<TextMesh>().text = checkbid;
                textbid = checkbid;
            }
            else
            {
                GetComponent<TextMesh>().text = string.Empty;
                textbid = checkbid;
            }
        }
    }
}
