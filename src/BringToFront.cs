/*
 * Plays the panel-open sound effect whenever playOpenFX is called.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour {
    public void playOpenFX()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);
    }
}
