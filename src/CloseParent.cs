/*
 * Lets a child hide or destroy its parent's game object. Destroy takes effect after the current
 * frame.
 */
using UnityEngine;

public class CloseParent : MonoBehaviour {

	public void CloseObjectParent()
	{
		transform.parent.gameObject.SetActive(false);
	}

	public void DestoryObjectParent()
	{
		Object.Destroy (transform.parent.gameObject);
	}
}
