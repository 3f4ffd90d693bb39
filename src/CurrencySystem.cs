/*
 * Runs the gem (play currency) menu, where the local player pays to raise or lower their bid by
 * one during a single-player hand. On each enable, CanUseDiamonds checks the game state and
 * returns either an empty string, meaning spending is allowed, or a reason shown in the footer.
 * The menu buttons are then enabled or disabled and labelled with prices from the static
 * PCPriceList. A purchase is sent to PlayFab PurchaseItem with the button's item ID. Only the
 * success callback changes the bid, the bags, the local currency count and UsedGemsThisHand. In
 * multiplayer, Start disables every button and explains why in the footer.
 */
using UnityEngine;
using System.Collections;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using static CardSoundFX;
using UnityEngine.UI;

public class CurrencySystem : MonoBehaviour {
    bool hasChangedBid = false;
    /// <summary>
    /// Static and shared across instances. This class only ever sets it to true, after a successful
    /// purchase, and while it is true CanUseDiamonds refuses with the "already used" message.
    /// </summary>
    public static bool UsedGemsThisHand = false;

    /// <summary>
    /// Maps the item IDs "RaiseBid" and "LowerBid" to price text. SpendPlayCurrency and the success
    /// callback index it directly, so both keys must be present before a purchase is attempted.
    /// </summary>
    public static Dictionary<string, string> PCPriceList;

        /// <summary>
        /// Unity calls OnEnable before the first Start. In multiplayer, OnEnable does nothing, so
        /// this is the only place the buttons get locked for that mode.
        /// </summary>
        void Start(){
        UpdatePlayCurrencyGUI();

        if (PlayerProperties.SINGLE_PLAYER == false)
        {
            Transform userButtons = gameObject.transform.Find("CurrencyMenu/Scroll View/Viewport/Content").transform;
            for (int i = 0; i < userButtons.childCount; i++)
            {
                userButtons.GetChild(i).GetComponent<Button>().interactable = false;
            }

            gameObject.transform.Find("FooterText").GetComponent<Text>().text = "Not Available In Multiplayer Games";
        }
    }

    void OnEnable()
    {
        if (PlayerProperties.SINGLE_PLAYER)
        {
            string canuseDiamonds = CanUseDiamonds();

            // An empty string means every check in CanUseDiamonds passed; any other value is a
            // message to show to the player.
            if (canuseDiamonds != string.Empty)
            {
                // This is an exact text match against the message CanUseDiamonds returns. If that
                // wording changes, the turn-waiting coroutine will no longer start.
                if (canuseDiamonds == "Wait for your play...")
                {
                    StartCoroutine(WaitForTurn());
                }

                SetUpNotUseDiamonds(canuseDiamonds);
            }
            else
            {
                SetUpUseDiamonds(canuseDiamonds);
            }
         }
    }

    void SetUpNotUseDiamonds(string canuseDiamonds)
    {
        gameObject.transform.Find("FooterText").GetComponent<Text>().text = canuseDiamonds;
        gameObject.transform.Find("FooterText").gameObject.SetActive(true);

        Transform userButtons = gameObject.transform.Find("CurrencyMenu/Scroll View/Viewport/Content").transform;
        for (int i = 0; i < userButtons.childCount; i++)
        {
            SetObjectPrice(userButtons.GetChild(i));
            userButtons.GetChild(i).GetComponent<Button>().interactable = false;
        }
    }

    void SetUpUseDiamonds(string canuseDiamonds)
    {
        gameObject.transform.Find("FooterText").gameObject.SetActive(false);

        Transform userButtons = gameObject.transform.Find ("CurrencyMenu/Scroll View/Viewport/Content").transform;
        for (int i = 0; i < userButtons.childCount; i++) {
            SetObjectPrice(userButtons.GetChild(i));
            userButtons.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }


    /// <summary>
    /// Only children named RaiseBid or LowerBid get a price label; other children, and prices with
    /// no entry in the list, keep their existing text.
    /// </summary>
    void SetObjectPrice(Transform trans)
    {
        Debug.Log("trans.name: " + trans.name);
        if (trans.name == "RaiseBid")
        {
            if (PCPriceList.ContainsKey("RaiseBid"))
            {
                trans.Find("Image/Text").GetComponent<Text>().text = PCPriceList["RaiseBid"];
            }
        }
        else if (trans.name == "LowerBid")
        {
            if (PCPriceList.ContainsKey("LowerBid"))
            {
                trans.Find("Image/Text").GetComponent<Text>().text = PCPriceList["LowerBid"];
            }
        }
    }

    void UpdatePlayCurrencyGUI()
    {
        gameObject.transform.Find("CurrencyMenu/DiamondCount/CountText").GetComponent<Text>().text = PlayerProperties.PlayerProp.myStats.playCurrency.ToString();
    }

    /// <summary>
    /// The checks run in order and the first one that fails decides the message. For example,
    /// during the local player's turn with a blind six bid, all checks pass up to the bid-type
    /// tests, which then return the blind-bid message.
    /// </summary>
    string CanUseDiamonds()
    {
        if (UsedGemsThisHand == true)
        {
            return "You have already used gems this hand.";
        }

        if (Game.CardGame.PlayersToBid > 0)
        {
            return "All players must bid.";
        }

        // When the played-card count equals Dealer.MAX_NUM_CARDS, spending is refused as being
        // outside play.
        if (Game.CardGame.Num_Cards_Played == Dealer.MAX_NUM_CARDS){
            return "Gems may be used only during play.";
        }

        if (Game.CardGame.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID)
        {
            return "Wait for your play...";
        }

        if (Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType() == Player.MyBidTypes.BIDTYPE_BLIND_NILL)
        {
            return "Gems can not be used on Blind bids.";
        }

        if (Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType() == Player.MyBidTypes.BIDTYPE_BLIND_SIX)
        {
            return "Gems can not be used on Blind bids.";
        }

        if (Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidType() == Player.MyBidTypes.BIDTYPE_SHOOT_MOON)
        {
            return "Gems can not be used on Shoot the Moon bids.";
        }

        return string.Empty;
    }
    /// <summary>
    /// Polls once a second instead of every frame. It stops as soon as the panel is hidden or it
    /// becomes the local player's turn.
    /// </summary>
    IEnumerator WaitForTurn()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        while (gameObject.activeSelf && Game.CardGame.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID)
        {
            yield return wait;
        }
        // Buttons are only unlocked if the panel is still open when the turn arrives; a closed
        // panel runs OnEnable again the next time it opens.
        if (gameObject.activeSelf)
        {
            SetUpUseDiamonds(string.Empty);
        }
    }


    /// <summary>
    /// Changes only the local balance by 5 and refreshes the label; no PlayFab call is made.
    /// </summary>
    public void CheatFreeDiamonds (){
        PlayerProperties.PlayerProp.myStats.playCurrency += 5;
        UpdatePlayCurrencyGUI();
    }


    public void ToggleCurrencyMenu()
    {
        gameObject.SetActive(!gameObject.activeSelf);
        // Keeps ButtonManager's menu-open flag in step with this panel's visibility.
        ButtonManager.BM.isAnyMenuActive = gameObject.activeSelf;
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
    }

    public void RaiseBid(){
        // The local balance check uses a fixed 5, while the amount actually charged comes from
        // PCPriceList. The menu closes whether or not a purchase was started.
        if (PlayerProperties.PlayerProp.myStats.playCurrency >= 5 && hasChangedBid == false){
            SpendPlayCurrency("RaiseBid");
        }
        ToggleCurrencyMenu();
    }

    public void LowerBid(){
        // Lowering is further limited to hands where the local player has no bags and a bid above
        // zero, so the bid cannot go below zero.
        if (PlayerProperties.PlayerProp.myStats.playCurrency >= 5 && hasChangedBid == false && Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].GetBagsThisHand == 0 && Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].iBid > 0){            
            SpendPlayCurrency("LowerBid");
        }
        ToggleCurrencyMenu();
    }

    public void SpendPlayCurrency(string itemID){
        if (PlayFabControls.PFC.IsPlayFabLoggedIn)
        {    
            // The waiting overlay stays up until a callback or an early return hides it; every
            // exit path below that returns clears it.
            ButtonManager.BM.ShowWaitingOnCallBack(true);
            
            int price = 0;
            if (itemID == "RaiseBid")
            {
                // TryParse leaves price at 0 when the text is not a number, so a bad price reaches
                // the zero check below. For example, "10" gives 10.
                int.TryParse(PCPriceList["RaiseBid"],out price);
            }
            else if (itemID == "LowerBid")
            {
                int.TryParse(PCPriceList["LowerBid"],out price);
            }
            else
            {
                Debug.LogError("NO item id found");
                ButtonManager.BM.ShowWaitingOnCallBack(false);
                return;
            }

            if (price == 0)
            {
                Debug.LogError("NO price selected id found for : " + itemID);
                ButtonManager.BM.ShowWaitingOnCallBack(false);
                return;
            }

            if (string.IsNullOrEmpty(itemID) == false && price > 0)
            {
                // The item ID is sent as the PlayFab catalog item, priced in the "PC" virtual
                // currency. The server does the deduction, and the callbacks then mirror it
                // locally.
                PlayFabClientAPI.PurchaseItem(
                    new PurchaseItemRequest()
                    {
                        CatalogVersion = "PlayCurrencyCatalog",
                        ItemId = itemID,
                        Price = price,
                        VirtualCurrency = "PC"
                    },
                    LogSpendCurrencySuccess, LogLogSpendCurrencyFailure);
            }
        }
        else
        {
            Tutorial.tutorialPanel.SetUpHelpBubble("You must be logged in to perform this transaction.");
        }
    }



    /// <summary>
    /// The price is read again from PCPriceList rather than from the result, and only the first
    /// purchased item is looked at.
    /// </summary>
    void LogSpendCurrencySuccess(PurchaseItemResult result)
    {
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_FLAG_CLOSE);

        
        int price = 0;
        if (result.Items[0].ItemId == "RaiseBid")
        {
            int.TryParse(PCPriceList["RaiseBid"],out price);
        }
        else if (result.Items[0].ItemId == "LowerBid")
        {
            int.TryParse(PCPriceList["LowerBid"],out price);
        }
        else
        {
            Debug.LogError("NO item id found");
            ButtonManager.BM.ShowWaitingOnCallBack(false);
            return;
        }

        if (result.Items[0].ItemId == "RaiseBid")
        {
            Game.CardGame.TOTAL_BID += 1;
            Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].iBid += 1;
            // Raising the bid takes back one bag when the player has any, and the bid type is then
            // recomputed from the new bid.
            if (Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].GetBagsThisHand > 0)
            {
                Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].changeBags(-1);
            }
            Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].setMyBidType(Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].iBid);
            ScoreKeeper.gameScoreKeeper.UpdatePlayerBid();

            // The local balance is reduced by the list price to match what PlayFab charged, so the
            // label updates without fetching the balance again.
            PlayerProperties.PlayerProp.myStats.playCurrency -= price;
            UpdatePlayCurrencyGUI();
        }
        else if (result.Items[0].ItemId == "LowerBid")
        {
            Game.CardGame.TOTAL_BID -= 1;
            Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].iBid -= 1;
            Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].setMyBidType(Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].iBid);
            ScoreKeeper.gameScoreKeeper.UpdatePlayerBid();

            PlayerProperties.PlayerProp.myStats.playCurrency -= price;
            UpdatePlayCurrencyGUI();
        }

        // Set after either item, which locks gems for the rest of the hand.
        UsedGemsThisHand = true;
        ButtonManager.BM.ShowWaitingOnCallBack(false);
    }

    /// <summary>
    /// On failure no game or currency state is touched; only the overlay is cleared and a help
    /// bubble is shown.
    /// </summary>
    void LogLogSpendCurrencyFailure(PlayFabError result)
    {
        ButtonManager.BM.ShowWaitingOnCallBack(false);
        Debug.Log(result.ErrorMessage);
        Tutorial.tutorialPanel.SetUpHelpBubble("Something went wrong with the transaction. Please make sure you are logged in and try again.");
    }
}
