/*
 * Hides a panel through its CanvasGroup without deactivating it, making it invisible and
 * click-through; OnEnable restores it each time the object is re-enabled.
 */
using UnityEngine;

public class HidePanel : MonoBehaviour {

	public void HidePanelFunction(){
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().interactable = false;
	}

    private void OnEnable()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().interactable = true;
    }
}
