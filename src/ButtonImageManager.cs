// The button starts off as ON, but its state is read from PlayerProperties
// This is a simple script that displays the current button ON or OFF and allows the button to be toggled.

using UnityEngine;
using UnityEngine.UI;

public class ButtonImageManager : MonoBehaviour {

		/// <summary>
		/// Start treats 0 as the master sound button, 1 to 3 as music, voice and effects, and 4 to
		/// 6 as fast bid, double tap and fast play.
		/// </summary>
		[SerializeField] 
        private byte buttonType;
        [SerializeField]
        private bool buttonON = true;
		
		/// <summary>
		/// Runs once to match buttonON and the sprite to PlayerProperties; in every other case the
		/// sprite set on the Image is left unchanged.
		/// </summary>
		void Start () 
		{
			if (buttonType == 0) 
			{
				if (PlayerProperties.GAMEMUTED)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/SoundOff");
				}
			} 
			else if (buttonType == 1) 
			{
				if (PlayerProperties.GAMEMUTED)
				{
					// Under a global mute this clears the music mute and shows the On sprite,
					// leaving buttonON true.
					PlayerProperties.MUSICMUTED = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/MusicOn");
				}
				else if (PlayerProperties.MUSICMUTED)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/MusicOff");
				}
			} 
			else if (buttonType == 2) 
			{
				if (PlayerProperties.GAMEMUTED)
				{
					PlayerProperties.VOICEMUTED = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/VoiceOn");
				}
				else if (PlayerProperties.VOICEMUTED)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/VoiceOff");
				}
			} 
			else if (buttonType == 3) 
			{
				if (PlayerProperties.GAMEMUTED)
				{
					PlayerProperties.EFFECTSMUTED = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/SoundEffectsOn");
				}
				else if (PlayerProperties.EFFECTSMUTED)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/SoundEffectsOff");
				}
			} 
			else if (buttonType == 4) 
			{
				// For types 4 to 6 a set flag gives buttonON false with the On sprite, so the next
				// toggle loads the name before the underscore.
				if (PlayerProperties.FASTBID)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/FastBidOn");
				}
			} 
			else if (buttonType == 5) 
			{
				if (PlayerProperties.DOUBLE_TAP)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/DoubleTapOn");
				}
			} 
			else if (buttonType == 6) 
			{
				if (PlayerProperties.FASTPLAY)
				{
					buttonON = false;
					gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIButtons/FastPlayOn");
				}
			}
		}

        public void toggleButton(string imageFiles)
        {
			if (PlayerProperties.GAMEMUTED) 
			{
				// While the game is muted, presses on the music, voice and effects buttons are
				// ignored; the master button and types 4 to 6 still toggle.
				if ((buttonType < 4) && (buttonType != 0))
				{
					return;
				}
			}

			// imageFiles holds two sprite names joined by an underscore, ON first;
			// "MusicOn_MusicOff" with buttonON true gives pos 7 and loads "GUIButtons/MusicOff".
			// With no underscore pos is -1, so turning off loads the whole name and turning on
			// throws in Substring.
			int pos = imageFiles.IndexOf("_");
			
			if (buttonON)
			{
                buttonON = false;
                imageFiles = "GUIButtons/" + imageFiles.Substring(pos+1);
            }
			else
			{
				buttonON = true;
                imageFiles = "GUIButtons/" + imageFiles.Substring(0, pos);
			}

			// Only buttonON and the sprite change here; PlayerProperties is not written.
			gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(imageFiles);
        }
}
