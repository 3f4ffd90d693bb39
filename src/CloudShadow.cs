/*
 * Adds a random whole-degree turn from -180 to 179 about the z axis.
 */
using UnityEngine;

public class CloudShadow : MonoBehaviour {

	public void ChangeRotation()
	{
		float zValue = Random.Range(-180, 180);
		transform.Rotate(0,0,zValue);
	}	
}
