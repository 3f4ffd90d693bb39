/*
 * Lays out one player's unplayed cards in a horizontal row in world space, ordered as returned by
 * the player's GetHandSortedByIDs, with each card a fixed step to the right of the last and a step
 * further along z.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortCards : MonoBehaviour
{
    public int Player;
    public float orderMod = 0.9f;

    public float posX = 3.5f;
    public float posY = 0.2f;

    Vector3 tmpPos;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Finds the Dealer object by name and sorts the hand of the player at index Player; the hand
    /// needs at least one card, since order[0] sets the starting x.
    /// </summary>
    public void sortCards()
    {
        Dealer dealer = GameObject.Find("Dealer").GetComponent<Dealer>();
        var order = dealer.Players[Player].GetComponent<Player>().GetHandSortedByIDs(true);

        int i = 0;

        tmpPos = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, 0.0f));
        // The row starts one card width to the right of the world x at the screen's left edge.
        float tmpPosX = order[0].GetComponent<RectTransform>().rect.width + tmpPos.x;
        float footLocX = 0.0f;
        float depthZ = (float)-2;

        // Played cards are skipped and take no slot, so with orderMod 0.9 the unplayed cards land
        // at offsets 0, 0.9, 1.8 and at z of -2, -3, -4.
        foreach (PlayerCard card in order)
        {
            if (!card.isPlayed())
            {
                Vector3 position = new Vector3(tmpPosX, posY, 0);
                position.x += footLocX;
                position.z = depthZ;
                
                (card).transform.position = position;
                print ((card).transform.position.x);

                depthZ += -1.0f;
                footLocX += orderMod;
                i++;
            }
        }
    }

}
