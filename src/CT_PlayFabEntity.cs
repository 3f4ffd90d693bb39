/*
 * Unity component with one private method whose body is empty, so calling it does nothing.
 */
using UnityEngine;

public class CT_PlayFabEntity : MonoBehaviour {

	private void CreatePlayFabFriendInviate()
	{
	}
}
