/*
 * Drives one shop button. Setup prepares an inventory item and SetupCurrency prepares a currency
 * pack, and each fills the child labels and images and stores the callback that the matching Open
 * method later calls with the button's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButton : MonoBehaviour {

	public string purchaseItemID = string.Empty;

    [SerializeField]
    string description = string.Empty;
    [SerializeField]
    string displayName = string.Empty;

    [SerializeField]
    int itemPrice;

    /// <summary>
    /// Receives the item's ID, description, display name, price and avatar flag when an inventory
    /// button is pressed.
    /// </summary>
    public delegate void StoreButtonDelegate(string inventoryID, string description, string displayName, int itemPrice, bool avatar);
    public delegate void CurrencyButtonDelegate(string purchaseID);

    StoreButtonDelegate StoreButtonCallback;
    CurrencyButtonDelegate CurrencyButtonCallback;

    public bool purchased;

    bool isAvatar;
    bool isHidden;

    /// <summary>
    /// Must run before OpenPurchasePanel, which calls StoreButtonCallback without a null check.
    /// </summary>
    public void Setup(string itemID, StoreButtonDelegate savedDelegate, string des, string dis, int price, string spriteID, bool avatar, bool hidden)
    {
        StoreButtonCallback = savedDelegate;

        purchaseItemID = itemID;
        itemPrice = price;
        description = des;
        displayName = dis;
        isAvatar = avatar;
        isHidden = hidden;

        gameObject.transform.Find("ItemName/Text").GetComponent<Text>().text = displayName;
        gameObject.transform.Find("CostImage/Price/Text").GetComponent<Text>().text = itemPrice.ToString("N0");

        // Hidden items show the shared placeholder sprite instead of their own.
        if (hidden == true)
        {
            gameObject.transform.Find("ItemImage").GetComponent<Image>().sprite =  CTInventory.GameInventory.HiddenStoreItem;

        } else
        {
            gameObject.transform.Find("ItemImage").GetComponent<Image>().sprite =  CTInventory.GameInventory.GetInventorySprite(spriteID);
        }

        // Hidden and avatar images are stretched horizontally by 1.63.
        if (hidden || avatar)
        {
            gameObject.transform.Find("ItemImage").GetComponent<Image>().transform.localScale = new Vector3(1.63f, 1F, 1F);
        }

        // Only non-avatar items get store sprite 2 as the name icon.
        if (!avatar)
        {
            gameObject.transform.Find("ItemName/Icon").GetComponent<Image>().sprite =  Purchaser.CTStore.GetStoreSprite(2);

        }
    }

    /// <summary>
    /// Must run before OpenPurchaseCurrencyPanel, which calls CurrencyButtonCallback without a null
    /// check.
    /// </summary>
    public void SetupCurrency(string itemID, CurrencyButtonDelegate savedDelegate, string des, string dis, string quantity, int price, Sprite imageSprite)
    {
        CurrencyButtonCallback = savedDelegate;

        purchaseItemID = itemID;
        itemPrice = price;
        description = des;
        displayName = dis;

        gameObject.transform.Find("ItemName/Text").GetComponent<Text>().text = displayName;

        // Price arrives in hundredths and is shown as currency in the current culture: 499 becomes
        // 4.99.
        float priceSplit = (float)price *0.01f;
        gameObject.transform.Find("CostImage/Text").GetComponent<Text>().text = priceSplit.ToString("C");
        gameObject.transform.Find("ItemImage").GetComponent<Image>().sprite = imageSprite;

        // Quantities longer than four characters are reparsed to add group separators, so "25000"
        // becomes "25,000" in an English culture; int.Parse throws if the text is not an integer.
        if (quantity.Length > 4)
        {
            quantity = int.Parse(quantity).ToString("N0");
        }

        gameObject.transform.Find("ItemImage/Image/Text").GetComponent<Text>().text = "+" + quantity;
    }

    /// <summary>
    /// Does nothing for hidden items or for items already in the player's inventory.
    /// </summary>
    public void OpenPurchasePanel()
    {
        if (isHidden)
        {
            return;
        }

        if (PlayerProperties.PlayerProp.HasItemInInventory(purchaseItemID))
        {
            Debug.Log("You already have the: " + purchaseItemID);
            return;
        }

        Debug.Log("PurchaseItem: " + purchaseItemID);
        StoreButtonCallback(purchaseItemID, description, displayName, itemPrice, isAvatar);
    }

    /// <summary>
    /// Forwards only the purchase ID.
    /// </summary>
    public void OpenPurchaseCurrencyPanel()
    {
        Debug.Log("OpenPurchaseCurrencyPanel PurchaseItem: " + purchaseItemID);
        CurrencyButtonCallback(purchaseItemID);
    }

}
