/*
 * Runs the in-game store. It registers consumable currency products with Unity IAP and sends
 * real-money purchases through the store. When a purchase succeeds it passes the Google Play
 * receipt and signature to PlayFabControls, and vanity items are bought with vanity currency
 * through PlayFab. SetUpVanityStore and SetUpPlayCurrencyStore build the store buttons from a
 * PlayFab catalog result and also fill PlayFabControls.storedMarketData keyed by store product ID,
 * which BuyProductID and ProcessPurchase later rely on. The store controller and extension
 * provider are static, so IAP initialization runs once and later instances skip it. The rest shows
 * and hides named children of PurchasePanel, and a spinner is switched on through
 * LobbyButtons.LB.ToggleSocialSignIn(true) when a store call starts and off when its callback
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Implements IStoreListener so Unity IAP reports initialization, purchases and failures back to
/// this component through OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so it outlives this component; it is set only in OnInitialized, and a non-null value
    /// makes Awake skip a second initialization.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased

    private static string kProductNamePlayCurrency0 = "com.elroria.cutthroatspades.purchaseplaycurrency0";
    private static string kProductNamePlayCurrency1 = "com.elroria.cutthroatspades.purchaseplaycurrency1";
    private static string kProductNamePlayCurrency2 = "com.elroria.cutthroatspades.purchaseplaycurrency2";

    /// <summary>
    /// Store-specific Google Play IDs; InitializePurchasing pairs each with the matching kProductID
    /// handle, three play-currency entries and five vanity-currency entries.
    /// </summary>
    private static string kProductNameVanityCurrency0 = "com.elroria.cutthroatspades.purchasevanitycurrency0";
    private static string kProductNameVanityCurrency1 = "com.elroria.cutthroatspades.purchasevanitycurrency1";
    private static string kProductNameVanityCurrency2 = "com.elroria.cutthroatspades.purchasevanitycurrency2";
    private static string kProductNameVanityCurrency3 = "com.elroria.cutthroatspades.purchasevanitycurrency3";
    private static string kProductNameVanityCurrency4 = "com.elroria.cutthroatspades.purchasevanitycurrency4";

    /// <summary>
    /// Handles passed to AddProduct and later to products.WithID in BuyProductID; they are public,
    /// so inspector values replace these defaults, and a catalog item's first tag must equal one of
    /// them for its currency button to find a product.
    /// </summary>
    public string kProductIDPlayCurrency0 = "PurchasePlayCurrency0"; // General handle for the consumable product.
    public string kProductIDPlayCurrency1 = "PurchasePlayCurrency1";
    public string kProductIDPlayCurrency2 = "PurchasePlayCurrency2";
    public string kProductIDPlayCurrency3 = "PurchasePlayCurrency3";
    public string kProductIDPlayCurrency4 = "PurchasePlayCurrency4";

    public string kProductIDVanityCurrency0 = "PurchaseVanityCurrency0";
    public string kProductIDVanityCurrency1 = "PurchaseVanityCurrency1";
    public string kProductIDVanityCurrency2 = "PurchaseVanityCurrency2";
    public string kProductIDVanityCurrency3 = "PurchaseVanityCurrency3";
    public string kProductIDVanityCurrency4 = "PurchaseVanityCurrency4";

    /// <summary>
    /// Prefab cloned once per non-currency catalog item by SetUpVanityStore; it must carry a
    /// StoreButton and a child named Purchased.
    /// </summary>
    [SerializeField]
    private GameObject BuyVanityItem;   // buy item objects

    /// <summary>
    /// Prefab cloned once per currency bundle by SetUpPlayCurrencyStore; it must carry a
    /// StoreButton.
    /// </summary>
    [SerializeField]
    private GameObject CurrencyButton;

    /// <summary>
    /// Its children are looked up by name throughout this class (StoreOptionsPanel, Exit,
    /// BackButton, AvatarStorePanel, CardDeckStorePanel, CurrencyStorePanel, PurchaseItemPanel and
    /// others), so renaming one in the hierarchy breaks the matching lookup.
    /// </summary>
    [SerializeField]
    private GameObject PurchasePanel;   // root object for purchasing items

    [SerializeField]
    private GameObject ContinueStoryPanel;

    [SerializeField]
    private GameObject RemoveAdPanel;   // root object for removing ads panel

    /// <summary>
    /// Awake hides every one of these buttons; nothing in this class shows them again.
    /// </summary>
    [SerializeField]
    private GameObject[] RestoreButtons;    // Restore Buttons that appear when purchasing from the store

    /// <summary>
    /// SetUpPlayCurrencyStore uses index 0 for Spades (VC) bundles and index 1 for Diamonds (PC)
    /// bundles, so the array needs at least two entries.
    /// </summary>
    [SerializeField]
    private Sprite[] StoreSprites;

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static Purchaser CTStore; // static refference to self

    void Awake()
    {
        CTStore = this;
        // Runs before the IAP check, so the restore buttons start hidden whether or not the store
        // is already initialized.
        for (int i = 0; i < RestoreButtons.Length; i++)
        {
            RestoreButtons[i].SetActive(false);
        }

        // A controller left by an earlier instance means IAP is already live; calling
        // InitializePurchasing again would be stopped by its IsInitialized guard anyway.
        if (m_StoreController == null)
        {
            Debug.Log("m_StoreController == null");
            InitializePurchasing();
        }
        else
        {
            Debug.Log("m_StoreController != null");
        }
    }

    /// <summary>
    /// Escape steps back one level through the store: confirmation, then item panel, then a
    /// sub-store back to the options panel, and only from the options panel does it close the whole
    /// store.
    /// </summary>
    void Update()
    {
        // Each Find below needs the named child to exist; if it is missing, Find returns null and
        // reading .gameObject throws.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (PurchasePanel.activeSelf)
            {
                // The confirmation is tested first because it sits inside PurchaseItemPanel.
                // Hiding only the parent would leave the confirmation's own active flag set, so it
                // would reappear the next time the item panel opens.
                if (PurchasePanel.transform.Find("PurchaseItemPanel/PurchaseConfirmation").gameObject.activeSelf)
                {
                    PurchasePanel.transform.Find("PurchaseItemPanel/PurchaseConfirmation").gameObject.SetActive(false);
                    PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.SetActive(false);
                }
                else if (PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.activeSelf)
                {
                    PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.SetActive(false);
                }
                else if (PurchasePanel.transform.Find("AvatarStorePanel").gameObject.activeSelf)
                {
                    PurchasePanel.transform.Find("AvatarStorePanel").gameObject.SetActive(false);
                    PurchasePanel.transform.Find("StoreOptionsPanel").gameObject.SetActive(true);
                }
                else if (PurchasePanel.transform.Find("CardDeckStorePanel").gameObject.activeSelf)
                {
                    PurchasePanel.transform.Find("CardDeckStorePanel").gameObject.SetActive(false);
                    PurchasePanel.transform.Find("StoreOptionsPanel").gameObject.SetActive(true);
                }
                else if (PurchasePanel.transform.Find("CurrencyStorePanel").gameObject.activeSelf)
                {
                    PurchasePanel.transform.Find("CurrencyStorePanel").gameObject.SetActive(false);
                    PurchasePanel.transform.Find("StoreOptionsPanel").gameObject.SetActive(true);
                }
                else if (PurchasePanel.transform.Find("StoreOptionsPanel").gameObject.activeSelf)
                {
                    // Reached only when no sub-panel is open, so a single press never jumps from a
                    // sub-store straight out of the store.
                    PurchasePanel.SetActive(false);
                }
            }
        }
    }

    // IAP METHODS
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // Stops a second UnityPurchasing.Initialize while the static controller and provider
            // are already set; the asynchronous outcome lands in OnInitialized or
            // OnInitializeFailed.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add play currency product
        builder.AddProduct(kProductIDPlayCurrency0, ProductType.Consumable, new IDs
        {
            { kProductNamePlayCurrency0, GooglePlay.Name },
        });

        // Add play currency product
        builder.AddProduct(kProductIDPlayCurrency1, ProductType.Consumable, new IDs
        {
            { kProductNamePlayCurrency1, GooglePlay.Name },
        });

        // Add play currency product
        builder.AddProduct(kProductIDPlayCurrency2, ProductType.Consumable, new IDs
        {
            { kProductNamePlayCurrency2, GooglePlay.Name },
        });

        // Add vanity currency product
        builder.AddProduct(kProductIDVanityCurrency0, ProductType.Consumable, new IDs
        {
            { kProductNameVanityCurrency0, GooglePlay.Name },
        });

        // Add vanity currency product
        builder.AddProduct(kProductIDVanityCurrency1, ProductType.Consumable, new IDs
        {
            { kProductNameVanityCurrency1, GooglePlay.Name },
        });

        // Add vanity currency product
        builder.AddProduct(kProductIDVanityCurrency2, ProductType.Consumable, new IDs
        {
            { kProductNameVanityCurrency2, GooglePlay.Name },
        });

        // Add vanity currency product
        builder.AddProduct(kProductIDVanityCurrency3, ProductType.Consumable, new IDs
        {
            { kProductNameVanityCurrency3, GooglePlay.Name },
        });

        // Add vanity currency product
        builder.AddProduct(kProductIDVanityCurrency4, ProductType.Consumable, new IDs
        {
            { kProductNameVanityCurrency4, GooglePlay.Name },
        });

        // Unity IAP's initialization function
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so this is true only after a successful
    /// initialization.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Clears four PlayerProperties flags; it makes no store or PlayFab call and does not touch
    /// currency balances.
    /// </summary>
    public void DebugResetPurchases()
    {
        PlayerProperties.CUSTOMGAMEPURCHASED = false;
        PlayerProperties.CUSTOMGAMEUNLOCKED = false;
        PlayerProperties.CONTINUESTORY = false;
        PlayerProperties.ADS_REMOVED = false;
    }

    // Buy product via play store
    public void BuyPlayCurrency(string purchaseID, int price, int currencyAmount, string receipt, string sig)
    {
        // Sends only the product ID, receipt payload and signature on to
        // PlayFabControls.PFC.PurchaseCurrency; ProcessPurchase supplies these from the parsed
        // Google Play receipt.
        PlayFabControls.PFC.PurchaseCurrency(purchaseID, receipt, sig);
    }

    /// <summary>
    /// Makes the same PlayFabControls call as BuyPlayCurrency with the ID, receipt and signature.
    /// </summary>
    public void BuyVanityCurrency(string purchaseID, int price, int currencyAmount, string receipt, string sig)
    {
        PlayFabControls.PFC.PurchaseCurrency(purchaseID, receipt, sig);
    }

    // buy product via PlayFab
    public void BuyProductFromStore(string itemID)
    {
        // BuyProductFromStore is the callback handed to currency buttons, so a purchase flow
        // starts only after a PlayFab login; otherwise the player sees the not-logged-in hint.
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            BuyProductID(itemID);
        }
        else
        {
            HelpBubbles.HB.GenericNotLoggedInHelp();
        }
    }

    /// <summary>
    /// Only hides the continue-story panel; it never shows it.
    /// </summary>
    public void ToggleContinueStoryPanel()
    {
        ContinueStoryPanel.SetActive(false);
    }

    public void ClosePurchasePanel()
    {
        PurchasePanel.SetActive(false);
    }

    /// <summary>
    /// Resets the store to its top level by showing StoreOptionsPanel and Exit and hiding every
    /// other child. SetupStoreItems then activates the root panel.
    /// </summary>
    public void OpenPurchaseScreens()
    {
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            for (int i = 0; i < PurchasePanel.transform.childCount; i++)
            {
                if (PurchasePanel.transform.GetChild(i).name == "StoreOptionsPanel")
                {
                    PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
                }
                else if (PurchasePanel.transform.GetChild(i).name == "Exit")
                {
                    PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    PurchasePanel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            SetupStoreItems();
        }
        else
        {
            HelpBubbles.HB.NotLoggedInHelp();
        }
    }

    /// <summary>
    /// The panel is opened before the optional message, so the message appears over the already
    /// visible store; an empty or null message shows nothing extra.
    /// </summary>
    public void OpenToTargetScreen(string target, string withMessage = "")
    {
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            OpenNewStorePanel(target);
            SetupStoreItems();
            if (!string.IsNullOrEmpty(withMessage))
            {
                HelpBubbles.HB.ShowGenericMessage(withMessage);
            }
        }
        else
        {
            HelpBubbles.HB.NotLoggedInHelp();
        }
    }

    /// <summary>
    /// Sets the currency list's horizontal scroll, where 0 is the left edge and 1 the right, so
    /// 0.78 places the view 78% of the way toward the right end.
    /// </summary>
    public void OpenVanitToCurrencyPanel()
    {
        float startAt = 0.78f;
        PurchasePanel.transform.Find("CurrencyStorePanel/Scroll View").GetComponent<ScrollRect>().horizontalNormalizedPosition = startAt;
    }

    /// <summary>
    /// Shows the named child and hides the others, with two exceptions. For a sub-store such as
    /// "AvatarStorePanel", BackButton is also shown and Exit hidden. For "StoreOptionsPanel", Exit
    /// is shown and BackButton hidden. It never activates PurchasePanel itself.
    /// </summary>
    public void OpenNewStorePanel(string panel)
    {
        for (int i = 0; i < PurchasePanel.transform.childCount; i++)
        {
            if (PurchasePanel.transform.GetChild(i).name == panel)
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (panel == "StoreOptionsPanel")
            {
                if (PurchasePanel.transform.GetChild(i).name == "Exit")
                {
                    PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    PurchasePanel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            else if (PurchasePanel.transform.GetChild(i).name == "BackButton")
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Opens the avatar list and, if a button with this item ID exists, opens that item's purchase
    /// panel; if none matches, only the list is shown.
    /// </summary>
    public void OpenStoreButtonForAvatar(string itemID)
    {
        const string StorePanel = "AvatarStorePanel";
        OpenNewStorePanel(StorePanel);

        Transform contentLocation = PurchasePanel.transform.Find("AvatarStorePanel/Scroll View/Viewport/Content").gameObject.transform;
        for (int i = 0; i < contentLocation.childCount; i++)
        {
            // Every child of Content must have a StoreButton, otherwise sb is null and the ID
            // check throws.
            StoreButton sb = contentLocation.GetChild(i).GetComponent<StoreButton>();

            if (sb.purchaseItemID == itemID)
            {
                sb.OpenPurchasePanel();
                // Stops at the first match, so only one purchase panel opens even if two buttons
                // share an ID.
                break;
            }
        }

        // The root is activated last, after the sub-panel and the item panel are prepared.
        PurchasePanel.SetActive(true);
    }

    /// <summary>
    /// Same flow as OpenStoreButtonForAvatar, but for the card-deck list.
    /// </summary>
    public void OpenStoreButtonForCardDeck(string itemID)
    {
        const string StorePanel = "CardDeckStorePanel";
        OpenNewStorePanel(StorePanel);

        Transform contentLocation = PurchasePanel.transform.Find("CardDeckStorePanel/Scroll View/Viewport/Content").gameObject.transform;
        for (int i = 0; i < contentLocation.childCount; i++)
        {
            StoreButton sb = contentLocation.GetChild(i).GetComponent<StoreButton>();

            if (sb.purchaseItemID == itemID)
            {
                sb.OpenPurchasePanel();
                break;
            }
        }

        PurchasePanel.SetActive(true);
    }

    /// <summary>
    /// Hides the confirmation explicitly as well, because hiding its parent leaves the
    /// confirmation's own active flag set.
    /// </summary>
    public void OpenPurchaseVanityScreen()
    {
        PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.SetActive(false);
        PurchasePanel.transform.Find("PurchaseItemPanel/PurchaseConfirmation").gameObject.SetActive(false);
    }

    /// <summary>
    /// Only activates the root panel; the buttons themselves are built by SetUpVanityStore and
    /// SetUpPlayCurrencyStore.
    /// </summary>
    private void SetupStoreItems()
    {
        PurchasePanel.SetActive(true);
    }

    /// <summary>
    /// Sets alpha to 0.5 on each direct child except those tagged "TapHere". GetComponentInChildren
    /// also checks the child itself, and each child needs a CanvasGroup there or below.
    /// </summary>
    public void DimColor(GameObject gObject)
    {
        for (int i = 0; i < gObject.transform.childCount; i++)
        {
            if (gObject.transform.GetChild(i).tag != "TapHere")
            {
                gObject.transform.GetChild(i).GetComponentInChildren<CanvasGroup>().alpha = 0.5f;
            }
        }
    }

    /// <summary>
    /// Resets alpha to 1 on every direct child, including the "TapHere" ones that DimColor skipped.
    /// </summary>
    public void BrightenColor(GameObject gObject)
    {
        for (int i = 0; i < gObject.transform.childCount; i++)
        {
            gObject.transform.GetChild(i).GetComponentInChildren<CanvasGroup>().alpha = 1.0f;
        }
    }

    /// <summary>
    /// Shows the child named "UnclockCustomPanel" exactly as spelled and hides every other child
    /// except CurrencyStorePanel, which keeps its current state.
    /// </summary>
    public void OpenUnlockCustomGameScreens()
    {
        for (int i = 0; i < PurchasePanel.transform.childCount; i++)
        {
            if (PurchasePanel.transform.GetChild(i).name == "UnclockCustomPanel")
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (PurchasePanel.transform.GetChild(i).name != "CurrencyStorePanel")
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        PurchasePanel.SetActive(true);
    }

    /// <summary>
    /// Same pattern as OpenUnlockCustomGameScreens, with RemoveAdsPanel as the panel shown.
    /// </summary>
    public void OpenRemoveAdsScreens()
    {
        for (int i = 0; i < PurchasePanel.transform.childCount; i++)
        {
            if (PurchasePanel.transform.GetChild(i).name == "RemoveAdsPanel")
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (PurchasePanel.transform.GetChild(i).name != "CurrencyStorePanel")
            {
                PurchasePanel.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        PurchasePanel.SetActive(true);
    }

    /// <summary>
    /// Called by vanity StoreButtons, which receive it as a callback in SetUpVanityStore. It fills
    /// the shared invoice with this item's sprite, name, price and callbacks, then opens the store
    /// if it was closed.
    /// </summary>
    public void OpenPurchaseVanity(string inventoryID, string description, string displayName, int itemPrice, bool avatar) // user opens purchase vanity item panel from a store button
    {
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.SetActive(true);
            if (avatar)
            {
                // Avatar sprites get a wider x scale of 1.63. The non-avatar branch resets the
                // scale to 1, because the same Image is reused for every item and would otherwise
                // keep the last avatar's stretch.
                PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/Avatar").transform.localScale = new Vector3(1.63f, 1.0f, 1.0f);
                PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/Avatar").GetComponent<Image>().sprite = CTInventory.GameInventory.GetInventorySprite(inventoryID);
            }
            else
            {
                PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/Avatar").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/Avatar").GetComponent<Image>().sprite = CTInventory.GameInventory.GetInventorySprite(inventoryID);
            }

            Debug.Log("Item description: " + description);
            if (string.IsNullOrEmpty(description))
            {
                description = "We need a descrption of the item. Blah blah blah, a descrition goes here. I love to say blah. It makes me feel really intellgente.";
            }

            PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/NameScroll/ItemName").GetComponent<Text>().text = displayName;
            PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/PurchasePFItem").GetComponent<PurchaseButton>().SetupPurchasePanel(inventoryID, description, displayName, itemPrice);
            // Hands BuyVanityInventoryItem to the confirmation button, so confirming calls it with
            // this item's ID, price and avatar flag.
            PurchasePanel.transform.Find("PurchaseItemPanel/PurchaseConfirmation/ConfirmationPanel").GetComponent<PurchaseButton>().SetupConfirmationButton(inventoryID, BuyVanityInventoryItem, description, displayName, itemPrice, avatar);
            // For example, an itemPrice of 250 shows "**Price: 250♠**".
            PurchasePanel.transform.Find("PurchaseItemPanel/PuchaseItemInvoice/Price").GetComponent<Text>().text = "**Price: " + itemPrice.ToString() + "♠**";
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);

            if (!PurchasePanel.activeSelf)
            {
                PurchasePanel.SetActive(true);
            }
        }
        else
        {
            HelpBubbles.HB.GenericNotLoggedInHelp();
        }
    }

    /// <summary>
    /// Passing true shows only the confirmation and assumes PurchaseItemPanel is already open.
    /// Passing false hides both the confirmation and the item panel.
    /// </summary>
    public void ToggleConfirmPurchase(bool openPanel)
    {
        PurchasePanel.transform.Find("PurchaseItemPanel/PurchaseConfirmation").gameObject.SetActive(openPanel);
        if (!openPanel)
        {
            PurchasePanel.transform.Find("PurchaseItemPanel").gameObject.SetActive(openPanel);
        }
    }

    /// <summary>
    /// Shows the shortage hint, then switches to the currency store and scrolls it, so the player
    /// lands where vanity currency can be bought.
    /// </summary>
    public void NotEnoughVanityCurrency() // no vanity currenct for this purchase, open vanity store panel
    {
        HelpBubbles.HB.NotEnoughVanityCurrency();
        OpenNewStorePanel("CurrencyStorePanel");
        OpenVanitToCurrencyPanel();
    }

    /// <summary>
    /// The confirmation closes before the balance check, so it is gone whatever the outcome. A
    /// balance equal to the price is enough, for example 250 against 250, and the spend itself is
    /// left to PlayFabControls.
    /// </summary>
    public void BuyVanityInventoryItem(string inventoryID, string destription, string display, int price, bool avatar)
    {
        ToggleConfirmPurchase(false);
        if (PlayerProperties.PlayerProp.myStats.vanityCurrency >= price)
        {
            Debug.Log("BuyVanityInventoryItem: " + inventoryID);
            PlayFabControls.PFC.SpendVanityCurrency(inventoryID, price, avatar);
        }
        else
        {
            Debug.Log("Could not BuyVanityInventoryItem: " + inventoryID);
            NotEnoughVanityCurrency();
        }
    }

    /// <summary>
    /// Marks the bought button as Purchased only on success. ItemClass "AV" selects the avatar list
    /// and any other class the card-deck list. The spinner is cleared in either case.
    /// </summary>
    public void ResetStoreItemsAfterPurchase(string itemID, bool success, string itemClass)
    {
        if (success)
        {
            Transform contentLocation;

            if (itemClass == "AV")
            {
                contentLocation = PurchasePanel.transform.Find("AvatarStorePanel/Scroll View/Viewport/Content").gameObject.transform;
            }
            else
            {
                contentLocation = PurchasePanel.transform.Find("CardDeckStorePanel/Scroll View/Viewport/Content").gameObject.transform;
            }

            for (int i = 0; i < contentLocation.childCount; i++)
            {
                StoreButton sb = contentLocation.GetChild(i).GetComponent<StoreButton>();

                if (sb.purchaseItemID == itemID)
                {
                    // Shows the first matching button's Purchased child and stops.
                    contentLocation.GetChild(i).Find("Purchased").gameObject.SetActive(true);
                    break;
                }
            }
        }

        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    /// <summary>
    /// Builds a button for each catalog item whose class is not "C", placing "AV" items in the
    /// avatar list and all others in the card-deck list. New buttons are added to Content without
    /// clearing existing children.
    /// </summary>
    public void SetUpVanityStore(GetCatalogItemsResult result)
    {
        Transform contentLocation;

        for (int i = 0; i < result.Catalog.Count; i++)
        {
            if (result.Catalog[i].ItemClass != "C")
            {
                string inventorySpriteID = result.Catalog[i].ItemId;
                // Items without a matching inventory sprite are logged and skipped, so they get no
                // button.
                if (!CTInventory.GameInventory.IsAnInventorySprite(inventorySpriteID))
                {
                    Debug.LogError("Could not find sprite id: " + inventorySpriteID);
                    continue;
                }

                bool avatar = result.Catalog[i].ItemClass == "AV";
                if (avatar)
                {
                    contentLocation = PurchasePanel.transform.Find("AvatarStorePanel/Scroll View/Viewport/Content").gameObject.transform;
                }
                else
                {
                    contentLocation = PurchasePanel.transform.Find("CardDeckStorePanel/Scroll View/Viewport/Content").gameObject.transform;
                }


                GameObject newButton = Instantiate(BuyVanityItem, contentLocation);

                // Items the player already owns start with the Purchased marker visible.
                if (PlayerProperties.PlayerProp.HasItemInInventory(result.Catalog[i].ItemId))
                {
                    newButton.transform.Find("Purchased").gameObject.SetActive(true);
                }

                // The price is read from the "VC" entry, so a non-currency item without a VC price
                // makes this dictionary lookup throw. The value is cast from the catalog's numeric
                // type to int.
                newButton.GetComponent<StoreButton>().Setup(result.Catalog[i].ItemId, OpenPurchaseVanity, result.Catalog[i].Description, result.Catalog[i].DisplayName,
                            (int)result.Catalog[i].VirtualCurrencyPrices["VC"], inventorySpriteID, avatar, false);
            }
        }

        Debug.Log("SetUpVanityStore Done");
    }

    /// <summary>
    /// Builds one currency button per class-"C" catalog item and records its payout and real-money
    /// price in storedMarketData under the item's first tag. BuyProductID and ProcessPurchase use
    /// that tag as the store product ID.
    /// </summary>
    public void SetUpPlayCurrencyStore(GetCatalogItemsResult result)
    {
        Transform contentLocation = PurchasePanel.transform.Find("CurrencyStorePanel/Scroll View/Viewport/Content").gameObject.transform;

        for (int i = 0; i < result.Catalog.Count; i++)
        {
            if (result.Catalog[i].ItemClass == "C")
            {
                // An item without an "RM" price is logged and skipped, since the button and
                // PurchaseData both need it.
                if (!result.Catalog[i].VirtualCurrencyPrices.ContainsKey("RM"))
                {
                    Debug.LogError("SetUpPlayCurrencyStore VirtualCurrencyPrices.ContainsKey: " + result.Catalog[i].DisplayName);
                    continue;
                }

                string productID = string.Empty;
                // The first tag serves as the store product ID, so an untagged item is skipped.
                if (result.Catalog[i].Tags.Count > 0)
                {
                    productID = result.Catalog[i].Tags[0];
                }
                else
                {
                    Debug.LogError("SetUpPlayCurrencyStore result.Catalog[i].Tags.Count == 0 " + result.Catalog[i].DisplayName);
                    continue;
                }

                // A PC bundle takes priority over VC if both are present. PC is shown as
                // "Diamonds" with StoreSprites[1], and VC as "Spades" with StoreSprites[0].
                if (result.Catalog[i].Bundle.BundledVirtualCurrencies.ContainsKey("PC"))
                {
                    GameObject newButton = Instantiate(CurrencyButton, contentLocation);

                    string amount = result.Catalog[i].Bundle.BundledVirtualCurrencies["PC"].ToString();

                    // Assigning through the indexer overwrites any earlier entry, so a later item
                    // with the same tag replaces it. For example, tag "PurchasePlayCurrency0" with
                    // PC 500 and RM 99 stores PurchaseData(ItemId, 500, 99, "PC").
                    PlayFabControls.storedMarketData[productID] = new PurchaseData(result.Catalog[i].ItemId, (int)result.Catalog[i].Bundle.BundledVirtualCurrencies["PC"], (int)result.Catalog[i].VirtualCurrencyPrices["RM"], "PC");
                    Debug.Log(" Product added to storedMarketData- productID: "+ productID+" ItemId: "+ result.Catalog[i].ItemId+" amount: "+ amount+" price: "+ (int)result.Catalog[i].VirtualCurrencyPrices["RM"]);
                    newButton.GetComponent<StoreButton>().SetupCurrency(result.Catalog[i].Tags[0], BuyProductFromStore, result.Catalog[i].Description, "Diamonds", amount,
                                                                        (int)result.Catalog[i].VirtualCurrencyPrices["RM"], StoreSprites[1]);
                }
                else if (result.Catalog[i].Bundle.BundledVirtualCurrencies.ContainsKey("VC"))
                {
                    GameObject newButton = Instantiate(CurrencyButton, contentLocation);

                    string amount = result.Catalog[i].Bundle.BundledVirtualCurrencies["VC"].ToString();

                    PlayFabControls.storedMarketData[productID] = new PurchaseData(result.Catalog[i].ItemId, (int)result.Catalog[i].Bundle.BundledVirtualCurrencies["VC"], (int)result.Catalog[i].VirtualCurrencyPrices["RM"], "VC");
                    Debug.Log(" Product added to storedMarketData- productID: " + productID + " ItemId: " + result.Catalog[i].ItemId + " amount: " + amount + " price: " + (int)result.Catalog[i].VirtualCurrencyPrices["RM"]);
                    newButton.GetComponent<StoreButton>().SetupCurrency(result.Catalog[i].Tags[0], BuyProductFromStore, result.Catalog[i].Description, "Spades", amount,
                                                                        (int)result.Catalog[i].VirtualCurrencyPrices["RM"], StoreSprites[0]);
                }
            }
        }

        Debug.Log("SetUpPlayCurrencyStore Done");
    }

    /// <summary>
    /// Maps two known IDs to fixed text and returns an error message for any other ID, including
    /// null.
    /// </summary>
    private string GetInventoryDescription(string inventoryID)
    {
        string description = string.Empty;

        switch (inventoryID)
        {
            case "CardBack0":
                description = "Nice new Card back, what do you think?";
                break;
            case "DeckOfCards0":
                description = "Nice new Deck of Cards, what do you think?";
                break;
            default:
                description = "Error\n\n\nDid not find avatar info.";
                break;
        }

        return description;
    }

    /// <summary>
    /// Starts a real-money purchase only after three checks: IAP is initialized, the product exists
    /// and is available, and PlayFabControls accepts the ID. The outcome arrives later in
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> BuyProductID: " + productId);
        try
        {
            if (IsInitialized())
            {
                // WithID looks up the handle registered in InitializePurchasing, for example
                // "PurchasePlayCurrency0", not the Google Play store ID.
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    if (PlayFabControls.PFC.SetupCurrentPurchaseData(productId))
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        // ProcessPurchase switches this off again, and so does OnPurchaseFailed.
                        LobbyButtons.LB.ToggleSocialSignIn(true);
                        // The spinner is switched on before this asynchronous call, and the
                        // callbacks above switch it off again.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        HelpBubbles.HB.ShowGenericMessage("Product with this ID was not found: " + productId);
                        Debug.Log("BuyProductID: FAIL. PlayFabControls.PFC.SetupCurrentPurchaseData(productId) was false");
                    }
                }
                else
                {
                    // ... report the product look-up failure situation  
                    HelpBubbles.HB.ShowGenericMessage("Product with this ID failed to purchase: " + productId);
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
                PurchasePanel.SetActive(false);
                HelpBubbles.HB.ShowGenericMessage("!IsInitialized Product with this ID failed to purchase: " + productId);
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (System.Exception e)
        {
            // Any exception in the checks or the purchase call closes the store and shows the
            // exception's message.
            PurchasePanel.SetActive(false);
            HelpBubbles.HB.ShowGenericMessage("Exception Product with this ID failed to purchase: " + productId+"\nWith Message: "+e.Message);
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            PurchasePanel.SetActive(false);
            // Restoration needs the extension provider, which is set only after a successful
            // initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.

            LobbyButtons.LB.ToggleSocialSignIn(true);
            // This callback only reports that the restore pass finished and clears the spinner.
            // Any restored purchases arrive separately through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                LobbyButtons.LB.ToggleSocialSignIn(false);
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // On any other platform the store is closed and nothing is restored.
            PurchasePanel.SetActive(false);
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // IStoreListener

    // Called when Unity IAP is ready to make purchases.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references here is what makes IsInitialized true and lets BuyProductID and
        // RestorePurchases proceed.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    // Called when Unity IAP encounters an unrecoverable initialization error. Initialization exceptions are handled here.
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The static references stay null, so the next Awake will call InitializePurchasing again.
        PurchasePanel.SetActive(false);
        
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Credits only products found in storedMarketData, which is filled by SetUpPlayCurrencyStore.
    /// The receipt is parsed as a Google Play purchase, and its JSON payload and signature are
    /// passed on through BuyPlayCurrency.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = false;

        // Test for which product was purchased and reward player and add to the PlayFab Database
        if (PlayFabControls.storedMarketData.ContainsKey(args.purchasedProduct.definition.id))
        {
            GooglePurchase receipt = GooglePurchase.FromJson(args.purchasedProduct.receipt);
            BuyPlayCurrency(args.purchasedProduct.definition.id, PlayFabControls.storedMarketData[args.purchasedProduct.definition.id].price, PlayFabControls.storedMarketData[args.purchasedProduct.definition.id].amount, receipt.PayloadData.json, receipt.PayloadData.signature);
            // Set as soon as the receipt is forwarded, without waiting for PlayFab's result, so
            // the store transaction is then reported Complete.
            validPurchase = true;

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            HelpBubbles.HB.GenericFailedHelp();
        }

        // Clears the spinner for both recognized and unrecognized products.
        LobbyButtons.LB.ToggleSocialSignIn(false);

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        if (validPurchase)
        {
            return PurchaseProcessingResult.Complete;
        }
        else
        {
            // Pending leaves the transaction open in Unity IAP, so an unrecognized product is
            // delivered to ProcessPurchase again later rather than being finished.
            return PurchaseProcessingResult.Pending;
        }
    }

    /// <summary>
    /// Clears the spinner on every failure, but shows the report only when the player did not
    /// cancel.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        string failureReport = string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason);

        if (failureReason != UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
        {
            HelpBubbles.HB.ShowGenericMessage(failureReport);
        }
        LobbyButtons.LB.ToggleSocialSignIn(false);
    }

    /// <summary>
    /// Logs an error for an out-of-range index, then returns StoreSprites[indexID].
    /// </summary>
    public Sprite GetStoreSprite(int indexID)
    {
        if (indexID > StoreSprites.Length || indexID < 0)
        {
            Debug.LogError("indexID > StoreSprites.Length || indexID < 0");
        }

        return StoreSprites[indexID];
    }
}
