/*
 * On each frame with at least one touch, deactivates every active object tagged HelpBubbles and
 * plays a click sound.
 */
using UnityEngine;
using static CardSoundFX;

public class ClosePanel : MonoBehaviour {

	void Update () {
		if (Input.touchCount > 0)
		{
			closePanel();
		}


	}

	void closePanel()
	{

		GameObject [] helpbubbles = GameObject.FindGameObjectsWithTag("HelpBubbles");
		foreach(GameObject help in helpbubbles)
		{
			help.SetActive(false);
		}
		SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

	}
}
