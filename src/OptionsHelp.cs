/*
 * Button handler that toggles each help bubble's visibility and plays a wood button click sound.
 */
using UnityEngine;

using static CardSoundFX;

public class OptionsHelp : MonoBehaviour
{

    public GameObject [] cutthroatBubbles;

    public void toggleHelpPanels ()
    {
        foreach (GameObject obj in cutthroatBubbles)
            obj.SetActive(!obj.activeSelf);

        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
    }
}
