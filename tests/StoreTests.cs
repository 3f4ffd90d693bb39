using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The currency store on the start screen: a pack bought through the billing stand-in, which declines
// every purchase unless the test itself approves one.
[Collection("engine")]
public class StoreTests
{
    internal static void BuyPack(string pack)
    {
        Host.Run("call Purchaser.OpenPurchaseScreens");
        Host.Run("call Purchaser.OpenNewStorePanel CurrencyStorePanel");
        Transform packs = GameObject.Find("Canvas/PurchasePanel/CurrencyStorePanel/Scroll View/Viewport/Content").transform;
        Enumerable.Range(0, packs.childCount).Select(i => packs.GetChild(i).GetComponent<StoreButton>())
            .Single(b => b.purchaseItemID == pack).OpenPurchaseCurrencyPanel();
        Host.Run("wait 3");
    }

    // A refusal takes down the wait overlay over the store.
    [Fact]
    public void AnUnpaidPurchaseIsRefusedCreditsNothingAndTakesDownTheWaitOverlay()
    {
        LobbyTests.StartAsGuest();
        BuyPack("PurchasePlayCurrency0");
        Assert.Contains("PaymentDeclined", Host.Run("texts"));
        Assert.Null(GameObject.Find("Canvas/SocialSignIn"));
        Assert.Equal(100, PlayerProperties.PlayerProp.myStats.playCurrency);
    }

    // The receipt reaches the title with the pack's price.
    [Fact]
    public void AnApprovedPurchaseIsValidatedAndCreditsThePackWithItsPrice()
    {
        LobbyTests.StartAsGuest();
        UnityEngine.Purchasing.StandInStore.ApproveNextPurchase();
        BuyPack("PurchasePlayCurrency1");
        Assert.Contains("Successful purchase of 600 Diamonds.", Host.Run("texts"));
        Assert.Equal(700, PlayerProperties.PlayerProp.myStats.playCurrency);

        JObject title = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "playfab_title_state.json")));
        JToken receipt = Assert.Single(title["Receipts"]);
        Assert.Equal(499, (int)receipt["PurchasePrice"]);
        Host.Run("call PlayFabControls.DefaultPlayFabLogIn");
        Host.Run("wait 2");
        Assert.Equal(700, PlayerProperties.PlayerProp.myStats.playCurrency);
    }
}
