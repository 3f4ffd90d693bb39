/*
 * Backs one selectable deck or avatar entry in the profile inventory list. Clicking it sends its
 * ID to ProfilePanel according to its type and plays a click sound. Each enable checks whether the
 * player owns the item and shows or hides the UnlockedText child to match.
 */
using UnityEngine;
using System.Collections;using static CardSoundFX;

public class ItemInInventory : MonoBehaviour {

    [SerializeField]
    string itemID;
    /// <summary>
    /// Once the item is found owned, later enables skip the check; items not owned are checked
    /// again on every enable.
    /// </summary>
    bool enabledChecked;

    [SerializeField]
    InventoryType inventoryType;

    public void SetSelectedItem(){
        // Any type other than deck or avatar sends nothing to the profile, but the click sound
        // still plays.
        if (inventoryType == InventoryType.INVENTORY_DECK)
        {
            ProfilePanel.MyProfile.SetProfileDeck(itemID);
        }
        else if (inventoryType == InventoryType.INVENTORY_AVATAR)
        {
            ProfilePanel.MyProfile.SetProfileAvatar(itemID);
        }
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
    }

    public void SetItemID(string itemid, InventoryType invenType)
    {
        itemID = itemid;
        inventoryType = invenType;
    }


    void OnEnable()
    {
        if (string.IsNullOrEmpty(itemID) == false)
        {
            if (enabledChecked == false)
            {
                Debug.Log("Checking for Item: " + itemID);
                if (PlayerProperties.PlayerProp.HasItemInInventory(itemID) == true)
                {
                    gameObject.transform.Find("UnlockedText").gameObject.SetActive(false);
                    // Moves an owned item to sibling index 1, the second child of its parent, so
                    // owned items gather near the top of the list.
                    transform.SetSiblingIndex(1);
                    enabledChecked = true;
                    Debug.Log("HasItemInInventory: " + itemID);
                }
                else
                {
                    gameObject.transform.Find("UnlockedText").gameObject.SetActive(true);
                    Debug.Log("Do not HasItemInInventory: " + itemID);
                }
            }
        }
        else
        {
            Debug.LogError("ItemInInventory is null or empty");
        }
    }
}
