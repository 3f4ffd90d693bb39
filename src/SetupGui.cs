/*
 * On Awake, calls SetUpInstance on the sibling PlayerProfilePanel's ProfilePanel.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetUpGui : MonoBehaviour
{
	
    void Awake()
    {
        transform.parent.Find("PlayerProfilePanel").GetComponent<ProfilePanel>().SetUpInstance();
        return;
    }
	
}
