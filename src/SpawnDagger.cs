/*
 * Shows the dagger and plays the take-trick sound when the bound player takes a trick, found by
 * polling the player's trick count and TookTrick flag each frame.
 */
using UnityEngine;
using static CardSoundFX;

public class SpawnDagger : MonoBehaviour
{
    public GameObject Dagger;
    private int PlayerID;
    private Player Player;
    [SerializeField]
    private int Tricks = -1 ;
    private bool acivated;

    void Start()
    {
        doActivate();
    }

    public void doActivate()
    {
        this.Player = Dealer.dealer.Players[PlayerID].GetComponent<Player>();
        acivated = true;
    }

    void Update()
    {
        if (acivated && this.Player.GetTricks != Tricks && this.Player.TookTrick)
        {
            Tricks = Player.GetTricks;
            if (Tricks > 0)
            {
                SpawnDaggers();
                Player.TookTrick = false;
            }
        }
    }

    public void setPlayerID(int id)
    {
        PlayerID = id;
    }
    public void SpawnDaggers()
    {
        Dagger.SetActive(true);
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_TAKETRICK);
        
    }
}
