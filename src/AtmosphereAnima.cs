/*
 * Starts the two child cloud animators at different fixed time offsets on layer 0, so the left and
 * right clouds begin out of step.
 */
using UnityEngine;

public class AtmosphereAnima : MonoBehaviour {

	void Start ()
	{
		gameObject.transform.Find("CloudLeft").GetComponent<Animator>()
			.PlayInFixedTime("CloudsLeft", 0, 140);
		
		gameObject.transform.Find("CloudRight").GetComponent<Animator>()
			.PlayInFixedTime("CloudsRight", 0, 85);		
	}

	public void DebugStart ()
	{
		gameObject.transform.Find("CloudLeft").GetComponent<Animator>().Play("CloudsRight");
	}

}
