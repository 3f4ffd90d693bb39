/*
 * Hides its own game object after a delay, first showing an optional message if one was given and
 * the object is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeOutControls : MonoBehaviour {

	public void TimeOutCoroutine(float timeoutSecs, string timeoutMessage)
	{
		StartCoroutine (TimeOutObject (timeoutSecs, timeoutMessage));
	}
		
	IEnumerator TimeOutObject (float timeSecs, string timeoutMessage){
		float timeout = Time.time + timeSecs;
		WaitForSeconds wait = new WaitForSeconds (1.0f);
		// The deadline is checked only once per second, so the real delay rounds up; for example,
		// 2.5 seconds ends after about 3.
		while (timeout > Time.time) {
			yield return wait;
		}

		if (!string.IsNullOrEmpty (timeoutMessage) && this.gameObject.activeSelf) {
			HelpBubbles.HB.ShowGenericMessage (timeoutMessage);
		}
		this.gameObject.SetActive (false);
	}

}
