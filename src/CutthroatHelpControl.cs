/*
 * Hides every help bubble and plays a wooden click whenever any touch is present, checked each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutthroatHelpControl : MonoBehaviour {
	
	public GameObject[] cutthroatBubbles;
	
	void Update () {
		if (Input.touchCount > 0){
			closePanel();
		}
	}
	
	void closePanel(){
		foreach (GameObject cutthroatBubble in cutthroatBubbles){
			cutthroatBubble.SetActive(false);
		}
		
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
	}
}
