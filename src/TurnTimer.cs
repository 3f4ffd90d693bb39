/*
 * Drains a radial indicator image as a turn runs out. LB_BOMB_TIMER holds the deadline on the
 * active clock, which is Time.time in single player and PhotonNetwork.time otherwise. OnEnable
 * sets the full span playTime and turns a loaded game's remaining seconds into such a deadline.
 * Update then fills the image with the fraction of playTime that is left.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTimer : MonoBehaviour
{
    [SerializeField]
    private Image indicatorImage;

    private double secondsLeft;

    private double playTime = 1;

    public bool loadedGame = false;

    private void Start()
    {
        if (PhotonNetworkManager.PNM.IsMultiRankedMatch || PlayerProperties.SINGLE_PLAYER)
        {

            indicatorImage.sprite = transform.parent.GetComponent<Image>().sprite;
        }
    }
    private void OnEnable()
    {

        if (!PlayerProperties.SINGLE_PLAYER)
        {
            secondsLeft = PhotonNetwork.time;
        }
        else
        {
            secondsLeft =  Time.time;
        }
        indicatorImage.fillAmount = 1;

        if (PlayerTaunts.PlayerVoices.PLAYTIMER <= 0)
        {
            Debug.LogError("PlayerTaunts.PlayerVoices.PLAYTIMER < 0");
            // A turn length of zero or less falls back to 20 seconds.
            PlayerTaunts.PlayerVoices.PLAYTIMER = 20f;
        }

        // While players are still bidding the span is 10 seconds longer, e.g. 30 for a 20-second
        // timer.
        if ((Game.CardGame.PlayersToBid > 0))
            playTime = PlayerTaunts.PlayerVoices.PLAYTIMER + 10;
        else
            playTime = PlayerTaunts.PlayerVoices.PLAYTIMER;

        // For a loaded game, LB_BOMB_TIMER arrives as seconds remaining; adding the current clock
        // once makes it a deadline, and clearing loadedGame stops a later enable from adding it
        // again.
        if (loadedGame && PlayerProperties.LB_BOMB_TIMER > 0)
        {
            loadedGame = false;
            if (PlayerProperties.SINGLE_PLAYER)
            {
                PlayerProperties.LB_BOMB_TIMER = Time.time + PlayerProperties.LB_BOMB_TIMER;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>loadedGame>>>>>>secondsLeft: " + (PlayerProperties.LB_BOMB_TIMER - Time.time));
            }
            else
            {
                PlayerProperties.LB_BOMB_TIMER = (float)PhotonNetwork.time + PlayerProperties.LB_BOMB_TIMER;
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>loadedGame>>>>>>secondsLeft: " + (PlayerProperties.LB_BOMB_TIMER - (float)PhotonNetwork.time));
            }
        }

    }

    private void Update()
    {
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            // Multiplayer matches that are not ranked leave the image as it is.
            if (!PhotonNetworkManager.PNM.IsMultiRankedMatch)
                return;

            secondsLeft = PlayerProperties.LB_BOMB_TIMER - PhotonNetwork.time;

            if (secondsLeft <= 0)
            {
                // An expired deadline is zeroed, which makes the remaining time negative on later
                // frames.
                PlayerProperties.LB_BOMB_TIMER = 0;
            }
        }
        else
        {
            secondsLeft = PlayerProperties.LB_BOMB_TIMER - Time.time;

           

            // In single player the widget hides itself, restoring a full fill for its next use,
            // once the deadline has passed or lies more than playTime ahead.
            if (secondsLeft < 0 || secondsLeft > playTime )
            {
                if( indicatorImage.fillAmount != 1 )
                    indicatorImage.fillAmount = 1;
                gameObject.SetActive(false);
                return;
            }
        }
        // E.g. 15 seconds left of 30 gives a fill of 0.5.
        indicatorImage.fillAmount = (float)(secondsLeft / playTime);
    }
}
