/*
 * Closes its own panel when Escape is released. In the Cutthroat scene it also clears the menu
 * backdrop and flag, and in leaderboard games it resumes the paused timer.
 */
using UnityEngine;

public class CTUtility_BackOut : MonoBehaviour {

	void Update (){
		if (Input.GetKeyUp(KeyCode.Escape) && gameObject.activeSelf ){
			gameObject.SetActive(false);
			
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT){			
				ButtonManager.BM.toggleBackGround(false);
				ButtonManager.BM.isAnyMenuActive = false;
				
				if (PlayerProperties.PlayerProp.isLeaderBoardGame){
					PlayerTaunts.PlayerVoices.UnPauseTimerMenu();
				}
			}
		}
	}
}
