/*
 * Logs the time, shows the assigned explosion object, plays the cannon sound, and then hides its
 * own object.
 */
using UnityEngine;

public class BurnFuseAnim : MonoBehaviour 
{
    [SerializeField]
    GameObject Explosion;

    public void ActivateExplosion()
    {
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<Stop Bomb Animation: " + Time.time);
        Explosion.SetActive(true);
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_CANNONFIRE0);
        gameObject.SetActive(false);
    }
}
