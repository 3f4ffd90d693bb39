using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// Used two ways: SetupPurchasePanel only fills the item fields, while SetupConfirmationButton
    /// also stores the callback, the avatar flag and the title.
    /// </summary>
    public class PurchaseButton : MonoBehaviour {

        public delegate void PurchaseButtonDelegate(string inventoryID, string description, string displayName, int itemPrice, bool avatar);
        
        /// <summary>
        /// Set only by SetupConfirmationButton. If that was never called, PurchaseItem throws a
        /// NullReferenceException when it invokes this.
        /// </summary>
        private PurchaseButtonDelegate PurchaseButtonCallback;

        [SerializeField]
        private string description = string.Empty;

        [SerializeField]
        private string displayName = string.Empty;

        [SerializeField]
        private int itemPrice;

        private bool isAvatar;

        public string purchaseItemID = string.Empty;
        public bool purchased;

        /// <summary>
        /// Leaves the callback and isAvatar unchanged, so a button set up only this way cannot
        /// complete a purchase.
        /// </summary>
        public void SetupPurchasePanel(string itemID, string des, string dis, int price) {
            purchaseItemID = itemID;
            itemPrice = price;
            description = des;
            displayName = dis;
            Debug.Log("SetupPurchasePanel setup for: " + purchaseItemID + " displayName: " + displayName + " price: " + price);
        }

        // This will be a button that has the delegate setup on it so it can call us back to purchase the item
        public void SetupConfirmationButton(string itemID, PurchaseButtonDelegate savedDelegate, string des, string dis, int price, bool avatar) {
            PurchaseButtonCallback = savedDelegate;
            purchaseItemID = itemID;
            itemPrice = price;
            description = des;
            displayName = dis;
            isAvatar = avatar;

            transform.Find("TitleText").GetComponent<Text>().text = "Purchase " + displayName + "?";
            Debug.Log("SetupConfirmationButton setup for: " + purchaseItemID +  " Price: " + itemPrice + " price: " + price);
        }

        /// <summary>
        /// The ownership check comes first so an owned item never reaches the callback. The
        /// purchased field is not set here.
        /// </summary>
        public void PurchaseItem() {

            // If we already have this item, then don't allow the purchase to happen!
            if (PlayerProperties.PlayerProp.HasItemInInventory(purchaseItemID)) {
                return;
            }

            Debug.Log("PurchaseItem: " + purchaseItemID);
            PurchaseButtonCallback(purchaseItemID, description, displayName, itemPrice, isAvatar);
        }
    }

/// <summary>
/// Contains the google purchase JSON.
/// </summary>
public class JsonData
{
    /// <summary>
    /// JsonUtility fills public fields by exact name, so a renamed field stays at its default after
    /// parsing.
    /// </summary>
    public string orderId;              // The order of this product
    public string packageName;          // Our package name
    public string productId;            // Our shop product ID
    public long purchaseTime;           // When we purchased this package
    public int purchaseState;           // Purchase state of the order
    public string purchaseToken;        // Token that is generated when purchased
}

/// <summary>
/// The google product class from the json return
/// </summary>
public class PayloadData
{
    public JsonData JsonData;           // Json data object
    public string signature;            // Signiture
    public string json;                 // Json

    /// <summary>
    /// The "json" field holds a JSON string, not an object, so it is parsed a second time into
    /// JsonData.
    /// </summary>
    public static PayloadData FromJson(string json)
    {
        PayloadData payload = UnityEngine.JsonUtility.FromJson<PayloadData>(json);
        payload.JsonData = UnityEngine.JsonUtility.FromJson<JsonData>(payload.json);
        return payload;
    }
}

/// <summary>
/// The Payload that is returned by Unity IAPS
/// </summary>
public class GooglePurchase
{
    public PayloadData PayloadData;     // Google payload object
    public string Store;                // What store we are checkint with?
    public string TransactionID;        // My TransactionID
    public string Payload;              // Our payload string

    /// <summary>
    /// Parsing has three levels: the outer receipt, then the Payload string, then its json string.
    /// global:: picks the type rather than the field of the same name.
    /// </summary>
    public static GooglePurchase FromJson(string json)
    {
        GooglePurchase purchase = UnityEngine.JsonUtility.FromJson<GooglePurchase>(json);
        purchase.PayloadData = global::PayloadData.FromJson(purchase.Payload);
        return purchase;
    }
}


public class PurchaseItemData {

    public PurchaseItemData()
    {

    }

    /// <summary>
    /// Price and amount tiers pair by index. Larger play-currency tiers give more per price unit:
    /// 20000/99 is about 202, while 544000/1999 is about 272.
    /// </summary>
    public const int PLAYCURRENCY_PRICE_0 = 99;
    public const int PLAYCURRENCY_PRICE_1 = 299;
    public const int PLAYCURRENCY_PRICE_2 = 499;
    public const int PLAYCURRENCY_PRICE_3 = 999;
    public const int PLAYCURRENCY_PRICE_4 = 1999;

    public const int PLAYCURRENCY_AMOUNT_0 = 20000;
    public const int PLAYCURRENCY_AMOUNT_1 = 64800;
    public const int PLAYCURRENCY_AMOUNT_2 = 112000;
    public const int PLAYCURRENCY_AMOUNT_3 = 240000;
    public const int PLAYCURRENCY_AMOUNT_4 = 544000;

    /// <summary>
    /// Same price tiers as play currency, each paired by index with VANITYCURRENCY_AMOUNT_n.
    /// </summary>
    public const int VANITYCURRENCY_PRICE_0 = 99;
    public const int VANITYCURRENCY_PRICE_1 = 299;
    public const int VANITYCURRENCY_PRICE_2 = 499;
    public const int VANITYCURRENCY_PRICE_3 = 999;
    public const int VANITYCURRENCY_PRICE_4 = 1999;

    public const int VANITYCURRENCY_AMOUNT_0 = 100;
    public const int VANITYCURRENCY_AMOUNT_1 = 216;
    public const int VANITYCURRENCY_AMOUNT_2 = 560;
    public const int VANITYCURRENCY_AMOUNT_3 = 1200;
    public const int VANITYCURRENCY_AMOUNT_4 = 2720;
}
