/*
 * Recomputes whether an opponent button may be picked at random each time it is enabled. With
 * needLevel above 0 and neither unlock nor purchase, a single-player level below needLevel shows
 * UnlockedText. Otherwise, unless leaveDisabled is set, the text is hidden and random picks are
 * allowed.
 */
using UnityEngine;

public class CustomPlayerUnlock : MonoBehaviour {

	[SerializeField]
	private int needLevel;
	public bool randomAllowed;
	public bool leaveDisabled;
	public bool disableColorChanged;
	
	void Start () {
	}
	
	void OnEnable(){
		randomAllowed = false;
		if (needLevel > 0){		
			if (!PlayerProperties.CUSTOMGAMEUNLOCKED && !PlayerProperties.CUSTOMGAMEPURCHASED){
				if ((int)PlayerProperties.SINGLE_PLAYER_LEVEL < needLevel){
					gameObject.transform.Find("UnlockedText").gameObject.SetActive(true);
				}else if (!leaveDisabled){
					gameObject.transform.Find("UnlockedText").gameObject.SetActive(false);
					randomAllowed = true;
				}
			}else if (!leaveDisabled){
				gameObject.transform.Find("UnlockedText").gameObject.SetActive(false);
				randomAllowed = true;
			}
		}else {
			randomAllowed = true;
		}
	}
}
