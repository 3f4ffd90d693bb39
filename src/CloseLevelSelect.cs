/*
 * Hides the assigned LevelSelectPanel when closeLevelSelect runs. The field must be set.
 */
using UnityEngine;

public class CloseLevelSelect : MonoBehaviour {

	public GameObject LevelSelectPanel;
	public void closeLevelSelect()
	{
		LevelSelectPanel.SetActive (false);
	}
}
