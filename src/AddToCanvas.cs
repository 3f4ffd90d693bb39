/*
 * Moves this object under the scene object named Canvas when it starts, keeping its world
 * position.
 */
using UnityEngine;

public class AddToCanvas : MonoBehaviour {
	
	void Start()
	{
		GameObject Canvas = GameObject.Find("Canvas");
		this.gameObject.transform.SetParent (Canvas.transform, true);
	}
}
