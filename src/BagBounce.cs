using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// if bag is added to a player, show bag dropping animation
/// </summary>
public class BagBounce : MonoBehaviour {
    /// <summary>
    /// the index of the sequence for the widget animation
    /// </summary>
    private int PlayerID;
    /// <summary>
    /// The player.
    /// </summary>
    private Player player;
    /// <summary>
    /// True while the drop animation plays; BagDropped clears it, and a new drop waits until then.
    /// </summary>
    private bool dropBag;
    /// <summary>
    /// Bag count last shown; a higher live count starts a drop, a lower one is adopted at once.
    /// </summary>
    private int currentbags;
    private bool acivated;
    public Sprite ZeroBagsImage;
    public Sprite BagsImage;

    public GameObject SmokePuff;

	// Use this for initialization
	void Start () 
    {
        dropBag = false;
        currentbags = 0;
        // Start calls doActivate, so setPlayerID must be called before Start or player 0 is used.
        doActivate();
    }

    public void doActivate()
    {
        // Dealer.dealer.Players must already hold this PlayerID, or this throws.
        player = Dealer.dealer.Players[PlayerID].GetComponent<Player>();
        currentbags = player.getBags();
        acivated = true;

        if (player.getBags() > 0)
            gameObject.GetComponent<Image>().sprite = BagsImage;
    }
	
    /// <summary>
    /// Sets the player I.
    /// </summary>
    public void setPlayerID(int id)
    {
        PlayerID = id;
    }

    /// <summary>
    /// Deactivates the smoke puff.
    /// </summary>
    public void deactivateSmokePuff()
    {
        SmokePuff.SetActive(false);
    }

	// Update is called once per frame
    void Update () {

        if( acivated)
        {
            //
            // Check if any bags have been added recently
            //
            if (player.getBags() > currentbags)
            {
                // While a drop plays, further bag increases wait until BagDropped updates
                // currentbags.
                if (!dropBag)
                {
                    if (player.getBags() > 0)
                        gameObject.GetComponent<Image>().sprite = BagsImage;
                    else
                        gameObject.GetComponent<Image>().sprite = ZeroBagsImage;
                    
                    // Animate Bag being dropped on screen
                    if (player.getBags() > 0)
                    {
                        // Since the count rose above currentbags, getBags() is above zero here
                        // whenever currentbags is not negative.
                        dropBag = true;
                        gameObject.GetComponent<Animator>().SetTrigger("DropBag");
                    }
                }
            }
            else if (player.getBags() < currentbags)
            {
                // A falling count, such as a bag penalty reset, is adopted without animation.
                currentbags = player.getBags();
                if (player.getBags() == 0)
                    gameObject.GetComponent<Image>().sprite = ZeroBagsImage;
            }

        }
	}

    /// <summary>
    /// Called when the drop animation finishes; the count syncs here so the next increase can
    /// animate.
    /// </summary>
    public void BagDropped()
    {
        dropBag = false;
        currentbags = player.getBags();
        SmokePuff.SetActive(true);
        // The smoke puff is hidden again after 0.35 seconds by name-based Invoke.
        Invoke("deactivateSmokePuff", 0.35f);

        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_TAKEBAG);
        gameObject.GetComponent<Animator>().SetTrigger("BagDropped");
    }
}
