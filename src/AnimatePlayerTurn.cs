using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animate player turn class highlights a players name widget
/// when it is their turn to bid or play a card.
/// </summary>
public class AnimatePlayerTurn : MonoBehaviour 
{
    /// <summary>
    /// the index of the sequence for the widget animation
    /// </summary>
    private int PositionID;
    /// <summary>
    /// The cardgame.
    /// </summary>
    private Game game;
    /// <summary>
    /// Latches the highlight so the PlayersTurn trigger fires once per turn rather than every
    /// frame.
    /// </summary>
    private bool turnedOn;
    private bool acivated;

    //Player is tossed acrossed the field
    private bool tossed;

    // Use this for initialization
    void Start()
    {
        // The scene must contain an object named "Game" carrying a Game component, or Update
        // throws.
        game = GameObject.Find("Game").GetComponent<Game>();
        // The widget starts invisible; only the animator's triggers make it show.
        GetComponent<CanvasGroup>().alpha = 0.0f;
        turnedOn = false;
        // Activation happens here on Start, so Update does nothing before Start has run.
        doActivate();
        tossed = false;
    }

    public void doActivate()
    {
        acivated = true;
    }

    /// <summary>
    /// Plays the flip animation
    /// </summary>
    public void flipWidget()
    {
        // A tossed widget is tossed back instead of flipped, and the tossed state is cleared.
        if (tossed)
        {
            GetComponent<Animator>().SetTrigger("TossBack");
            tossed = false;
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SWORD_FLIP_OVER);
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Flip");
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SWORD_FLIP_UP);

        }

    }

    /// <summary>
    /// Tosses the widget.
    /// </summary>
    public void tossWidget()
    {
        // Each call alternates TossOver and TossBack, keeping the tossed flag matched to the
        // animator.
        if (!tossed)
        {
            GetComponent<Animator>().SetTrigger("TossOver");
            tossed = true;
        }
        else
        {
            GetComponent<Animator>().SetTrigger("TossBack");
            tossed = false;
        }

        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SWORD_FLIP_OVER);
    }

    // Update is called once per frame
    void Update()
    {
        // The highlight turns on only when the local player is next and the game is single player;
        // in multiplayer turnedOn stays false, so the end-of-turn branch never runs either.
        if (acivated)
        {
            // Highlight the player widget on screen
            if ( !turnedOn && (game.NextPlayer == Dealer.CardDealer.DEALER_LOCALPLAYERID))
            {
                if( PlayerProperties.SINGLE_PLAYER)
                {
                    GetComponent<Animator>().SetTrigger("PlayersTurn");
                    turnedOn = true;
                }
            
            }
            else if (turnedOn && (game.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID))
            {
                turnedOn = false;

                // Which end trigger plays depends on whether the widget is tossed, and ending the
                // turn resets it to untossed.
                if (tossed)
                {
                    tossed = false;
                    GetComponent<Animator>().SetTrigger("TurnEnds");
                }
                else
                    GetComponent<Animator>().SetTrigger("TurnEndsLeft");
                
            }
        }
    }
}
