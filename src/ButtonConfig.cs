using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button config.
/// Deactivates buttons on awake that should not be used.
/// </summary>
public class ButtonConfig : MonoBehaviour {
    void Awake()
    {
        // Matches by object name, so renaming the button in the scene disables this check.
        if (this.name == "OpenCurrencyMenu")
        {
            // The button is only ever disabled here; it is never re-enabled while the object
            // lives.
            if (PhotonNetworkManager.PNM.CanUseDiamonds() == false)
            {
                gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }
}
