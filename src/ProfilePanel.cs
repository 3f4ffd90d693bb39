/*
 * Drives the lobby's player profile panel. It fills the deck and avatar pickers from
 * CTInventory.GameInventory, and each time the panel is enabled it rebuilds the sign-in, guest and
 * cloud-save controls from the Google sign-in state, the PlayFab login flag and
 * PlayerProperties.PlayerProp. The selection methods check ownership before saving a deck or
 * avatar to PlayerProperties and PlayerPrefs, and open the store for unowned items instead. The
 * same object hosts a FriendsPanel child whose LobbyFriendsPanel receives friend, status and login
 * calls forwarded from here. Children are reached by hard-coded Transform.Find paths, so renaming
 * the hierarchy makes Find return null and these methods throw.
 */
using UnityEngine;
using UnityEngine.UI;
using static PlayFabControls;
using static SocialAPI;
using static Purchaser;
using static CT_Chat;

public class ProfilePanel : MonoBehaviour {

    /// <summary>
    /// Static handle to the panel. Within this class it is only assigned by SetUpInstance, so it
    /// stays null until that has been called.
    /// </summary>
    public static ProfilePanel MyProfile;

    /// <summary>
    /// Prefab cloned once for each owned deck and avatar. It must carry both an ItemInInventory and
    /// an Image component, because Start calls GetComponent for each and uses the result directly.
    /// </summary>
    [SerializeField]
    private GameObject ItemInventoryButton;


    // Use this for initialization
    void Start () {

        // Start runs once, after the first OnEnable, so the picker buttons show the inventory as
        // it was at that moment. Disabling and re-enabling the panel does not rebuild them.
        Transform myCardDecks = gameObject.transform.Find("PlayerProfile/ChooseDeck/Scroll View/Viewport/Content").transform;
        Transform myAvatars = gameObject.transform.Find("PlayerProfile/ChooseAvatars/Scroll View/Viewport/Content").transform;

        GameObject createdItem;

        // Each deck gets a button tagged INVENTORY_DECK and showing the sprite looked up by its
        // ID. For example, two entries in CardDecks add two buttons under the ChooseDeck content.
        for (int i = 0; i < CTInventory.GameInventory.CardDecks.Count; i++) {
            createdItem = Instantiate(ItemInventoryButton, myCardDecks);
            createdItem.GetComponent<ItemInInventory>().SetItemID(CTInventory.GameInventory.CardDecks[i], InventoryType.INVENTORY_DECK);
            createdItem.GetComponent<Image>().sprite = CTInventory.GameInventory.GetInventorySprite(CTInventory.GameInventory.CardDecks[i]);
        }

        for (int i = 0; i < CTInventory.GameInventory.Avatars.Count; i++) {
            createdItem = Instantiate(ItemInventoryButton, myAvatars);
            createdItem.GetComponent<ItemInInventory>().SetItemID(CTInventory.GameInventory.Avatars[i], InventoryType.INVENTORY_AVATAR);
            createdItem.GetComponent<Image>().sprite = CTInventory.GameInventory.GetInventorySprite(CTInventory.GameInventory.Avatars[i]);
        }

        // Shows the app version with a prefix, so a version of 1.2 reads "V: 1.2".
        transform.Find("PlayerProfile/VersionNumber").GetComponent<Text>().text = "V: " + Application.version;

    }

    public void SetUpInstance() {
        MyProfile = this;
        Debug.Log("MyProfile has been initialized");
    }

    /// <summary>
    /// Runs every time the panel becomes active, so the visible account state is refreshed on each
    /// open rather than once.
    /// </summary>
    private void OnEnable() {        

        // Exactly one of the Google sign-in and sign-out buttons is shown, matching the current
        // Google sign-in state.
        if (SocialMe.IsGoogleSignedIn()) {
            gameObject.transform.Find("PlayerProfile/Options/GoogleOptions/GoogleSignIn").gameObject.SetActive(false);
            gameObject.transform.Find("PlayerProfile/Options/GoogleOptions/GoogleSignOut").gameObject.SetActive(true);
        } else {
            gameObject.transform.Find("PlayerProfile/Options/GoogleOptions/GoogleSignIn").gameObject.SetActive(true);
            gameObject.transform.Find("PlayerProfile/Options/GoogleOptions/GoogleSignOut").gameObject.SetActive(false);
        }

        // Without a PlayFab session there is no name or cloud data to show. The username is
        // blanked, cloud loading is disabled, and the guest text says the player is not logged in.
        if (!PlayFabControls.PFC.IsPlayFabLoggedIn) {
            // Set it to empty until we can connect to Playfab
            gameObject.transform.Find("PlayerProfile/ProfileID/HoldName/UserName").GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("PlayerProfile/Options/LoadCloudSave").gameObject.GetComponent<Button>().interactable = false;
            gameObject.transform.Find("PlayerProfile/GuestText").gameObject.GetComponent<Text>().text = "You are not logged in!";
            gameObject.transform.Find("PlayerProfile/GuestText").gameObject.SetActive(true);

            gameObject.transform.Find("PlayerProfile/Options/CreateAccount").gameObject.SetActive(false);

            // A login type above zero offers the log-in button. At zero the button keeps whatever
            // active state it already had.
            if (PlayerProperties.PlayerProp.myLogInInfo.logInType > 0) {
                gameObject.transform.Find("PlayerProfile/Options/LogInAccount").gameObject.SetActive(true);
            }

            gameObject.transform.Find("PlayerProfile/Options/RecoverAccount").gameObject.SetActive(false);

        } else {

            gameObject.transform.Find("PlayerProfile/Options/LogInAccount").gameObject.SetActive(false);

            // Falls back to the fixed text User1234 when no name is stored.
            if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.myName)) {
                gameObject.transform.Find("PlayerProfile/ProfileID/HoldName/UserName").GetComponent<Text>().text = PlayerProperties.PlayerProp.myName;
            } else {
                gameObject.transform.Find("PlayerProfile/ProfileID/HoldName/UserName").GetComponent<Text>().text = "User1234";
            }

            // Cloud loading is enabled only for login type 2 with hasCloudSave set. For example,
            // type 1 with a cloud save still leaves the button disabled.
            if (PlayerProperties.PlayerProp.myLogInInfo.logInType == 2 && PlayerProperties.PlayerProp.myLogInInfo.hasCloudSave) {
                gameObject.transform.Find("PlayerProfile/Options/LoadCloudSave").gameObject.GetComponent<Button>().interactable = true;
            } else {
                gameObject.transform.Find("PlayerProfile/Options/LoadCloudSave").gameObject.GetComponent<Button>().interactable = false;
            }

            // Types below 2 are shown as a guest account, with a Register Account button and
            // recovery disabled. Type 2 and above hides both and enables recovery.
            if (PlayerProperties.PlayerProp.myLogInInfo.logInType < 2) {
                gameObject.transform.Find("PlayerProfile/GuestText").gameObject.GetComponent<Text>().text = "Using Guest Account";
                gameObject.transform.Find("PlayerProfile/Options/CreateAccount/Text").gameObject.GetComponent<Text>().text = "Register Account";
                gameObject.transform.Find("PlayerProfile/GuestText").gameObject.SetActive(true);
                gameObject.transform.Find("PlayerProfile/Options/CreateAccount").gameObject.SetActive(true);

                gameObject.transform.Find("PlayerProfile/Options/RecoverAccount").gameObject.GetComponent<Button>().interactable = false;
            } else {
                gameObject.transform.Find("PlayerProfile/Options/RecoverAccount").gameObject.GetComponent<Button>().interactable = true;
                gameObject.transform.Find("PlayerProfile/GuestText").gameObject.SetActive(false);
                gameObject.transform.Find("PlayerProfile/Options/CreateAccount").gameObject.SetActive(false);
            }

            // If the inventory cannot resolve the stored deck ID and throws, the catch resets the
            // ID to Default and logs, leaving the image unchanged. Empty or Default IDs skip the
            // lookup and keep the scene's existing image.
            try {
                if ((!string.IsNullOrEmpty(PlayerProperties.PlayerProp.DeckOfCardsID))
                    && PlayerProperties.PlayerProp.DeckOfCardsID != "Default") {

                    gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/SelectDeck/MyImage").GetComponent<Image>().sprite
                        = CTInventory.GameInventory.GetInventorySprite(PlayerProperties.PlayerProp.DeckOfCardsID);
                }
            } catch (System.Exception e) {
                PlayerProperties.PlayerProp.DeckOfCardsID = "Default";
                Debug.LogError("Did not assing correct image: " + e.Message);
            }

            // Same guard for the avatar, which resets avatarID on myLogInInfo when its sprite
            // cannot be assigned.
            try {
                if ((!string.IsNullOrEmpty(PlayerProperties.PlayerProp.myLogInInfo.avatarID))
                    && PlayerProperties.PlayerProp.myLogInInfo.avatarID != "Default") {

                    gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/PlayerPicPanel/MyImage").GetComponent<Image>().sprite
                        = CTInventory.GameInventory.GetInventorySprite(PlayerProperties.PlayerProp.myLogInInfo.avatarID);
                }
            } catch (System.Exception e) {
                PlayerProperties.PlayerProp.myLogInInfo.avatarID = "Default";
                Debug.LogError("Did not assing correct image: " + e.Message);
            }
        }

    }

    /// <summary>
    /// Starts the default PlayFab login when there is no session, then hides the panel whether or
    /// not that login has finished.
    /// </summary>
    public void CheckLoggedIn() {
        if (!PFC.IsPlayFabLoggedIn)
            PFC.DefaultPlayFabLogIn();

        gameObject.SetActive(false);
    }

    public void CloseProfilePanel() {
        gameObject.SetActive(false);
    }

    public bool IsActive {
        get { return gameObject.activeSelf; }
    }



    /// <summary>
    /// Forwards to the LobbyFriendsPanel on the FriendsPanel child. The login and status methods
    /// below use the same lookup.
    /// </summary>
    public void RefreshFriendsList() {
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().CreateFriendButtons();
    }

    public void RefreshLogInStatus() {
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().SetUpLogIn();
    }

    /// <summary>
    /// Does nothing without a PlayFab session. Otherwise it swaps the profile page for the friends
    /// page and makes sure the panel itself is shown.
    /// </summary>
    public void OpenFriendsList() {

        if (PFC.IsPlayFabLoggedIn) {
            transform.Find("PlayerProfile").gameObject.SetActive(false);
            transform.Find("FriendsPanel").gameObject.SetActive(true);

            gameObject.SetActive(true);
        }
    }

    public void ConnectToChat() {
        // Passes true to CanConnectToChat and connects only when that call returns true.
        if (ChatInstance.CanConnectToChat(true)) {
            ChatInstance.ConnectToChat();
        }
    }

    /// <summary>
    /// Fills the FriendOptions popup before showing it. The title shows the friend's name, the
    /// invite button is enabled only when canInvite is true, and the name is stored on
    /// LobbyFriendsPanel.
    /// </summary>
    public void OpenFriendProfilePanel(string friendsName, string playFabID, bool canInvite) {
        transform.Find("FriendsPanel/FriendOptions/FriendTitle/Text").GetComponent<Text>().text = friendsName;
        transform.Find("FriendsPanel/FriendOptions/InviteFriend").GetComponent<Button>().interactable = canInvite;
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().examiningFriendName = friendsName;
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().examiningFriendID = friendsName;
        transform.Find("FriendsPanel/FriendOptions").gameObject.SetActive(true);
    }

    public void UpdateFriendStatus(string friend, string status) {
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().UpdateFriendStatus(friend, status);
    }

    public void UpdateMyStatus(string status) {
        transform.Find("FriendsPanel").GetComponent<LobbyFriendsPanel>().UpdateMyStatus(status);
    }

    /// <summary>
    /// Flips the panel's visibility, then always resets it to the profile page with friends hidden,
    /// so reopening never lands on the friends list. LobbyButtons.LB.CurrentOpenPanel holds this
    /// panel while it is open and is cleared on close.
    /// </summary>
    public void ToggleProfilePanel() {
        gameObject.SetActive(!gameObject.activeSelf);

        transform.Find("PlayerProfile").gameObject.SetActive(true);
        transform.Find("FriendsPanel").gameObject.SetActive(false);

        if (gameObject.activeSelf) {
            LobbyButtons.LB.CurrentOpenPanel = gameObject;
        } else {
            LobbyButtons.LB.CurrentOpenPanel = null;
        }
    }

    /// <summary>
    /// The chooser is flipped first, and ProfileID then takes the opposite of its new state.
    /// Opening ChooseAvatars hides ProfileID; closing it shows ProfileID again. Swapping the two
    /// lines would leave both shown or hidden together.
    /// </summary>
    public void ToggleAvatarSelect() {
        gameObject.transform.Find("PlayerProfile/ChooseAvatars").gameObject.SetActive(!gameObject.transform.Find("PlayerProfile/ChooseAvatars").gameObject.activeSelf);
        gameObject.transform.Find("PlayerProfile/ProfileID").gameObject.SetActive(!gameObject.transform.Find("PlayerProfile/ChooseAvatars").gameObject.activeSelf);
    }

    /// <summary>
    /// Same pairing for the deck chooser and ProfileID.
    /// </summary>
    public void ToggleDeckOfCardsSelect() {
        gameObject.transform.Find("PlayerProfile/ChooseDeck").gameObject.SetActive(!gameObject.transform.Find("PlayerProfile/ChooseDeck").gameObject.activeSelf);
        gameObject.transform.Find("PlayerProfile/ProfileID").gameObject.SetActive(!gameObject.transform.Find("PlayerProfile/ChooseDeck").gameObject.activeSelf);
    }

    /// <summary>
    /// Default always succeeds. Any other ID must name an inventory sprite. If the player owns it,
    /// the ID is stored on myLogInInfo and under the avatarID PlayerPrefs key, and both this image
    /// and MultiLobbyButtons.MLB are updated. If not owned, the store opens for it. An ID naming no
    /// inventory sprite changes nothing.
    /// </summary>
    public void SetProfileAvatar(string avatarString) {
        string modifiedAvatarString = avatarString;

        Debug.Log("Looking for avatar: " + avatarString + " with name: " + modifiedAvatarString);

        if (avatarString != "Default") {
            if (CTInventory.GameInventory.IsAnInventorySprite(modifiedAvatarString)) {
                if (PlayerProperties.PlayerProp.HasItemInInventory(avatarString)) {
                    PlayerProperties.PlayerProp.myLogInInfo.avatarID = modifiedAvatarString;
                    PlayerPrefs.SetString("avatarID", modifiedAvatarString);
                    gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/PlayerPicPanel/MyImage").GetComponent<Image>().sprite
                        = CTInventory.GameInventory.GetInventorySprite(modifiedAvatarString);

                    MultiLobbyButtons.MLB.SetupPlayerSprite(CTInventory.GameInventory.GetInventorySprite(modifiedAvatarString));
                    
                } else {
                    // Open the store and igve info about the item we want to buy!
                    Purchaser.CTStore.OpenStoreButtonForAvatar(avatarString);
                }
            }


        } else {
            PlayerProperties.PlayerProp.myLogInInfo.avatarID = "Default";
            PlayerPrefs.SetString("avatarID", "Default");
            gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/PlayerPicPanel/MyImage").GetComponent<Image>().sprite
                = CTInventory.GameInventory.GetDefaultAvatar();

            MultiLobbyButtons.MLB.SetupPlayerSprite(CTInventory.GameInventory.GetDefaultAvatar());
        }
        // Runs on every path, including the store and unknown-ID cases, flipping the avatar
        // chooser and ProfileID.
        ToggleAvatarSelect();
    }

    /// <summary>
    /// Deck counterpart of SetProfileAvatar, saving to DeckOfCardsID in PlayerProperties and
    /// PlayerPrefs. No lobby sprite is updated here.
    /// </summary>
    public void SetProfileDeck(string cardDeck) {

        Debug.Log("Checking for Inventory Item: " + cardDeck);

        if (cardDeck == "Default") {
            PlayerProperties.PlayerProp.DeckOfCardsID = cardDeck;
            Debug.Log("PlayerProperties.PlayerProp.DeckOfCardsID: " + cardDeck);
            gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/SelectDeck/MyImage").GetComponent<Image>().sprite
                = CTInventory.GameInventory.GetDefaultCardBack();

            PlayerPrefs.SetString("DeckOfCardsID", cardDeck);

        } else {

            if (CTInventory.GameInventory.IsAnInventorySprite(cardDeck)) {

                if (PlayerProperties.PlayerProp.HasItemInInventory(cardDeck)) {

                    PlayerProperties.PlayerProp.DeckOfCardsID = cardDeck;
                    Debug.Log("PlayerProperties.PlayerProp.DeckOfCardsID: " + cardDeck);
                    gameObject.transform.Find("PlayerProfile/ProfileID/CustomizePanel/SelectDeck/MyImage").GetComponent<Image>().sprite
                        = CTInventory.GameInventory.GetInventorySprite(cardDeck);

                    PlayerPrefs.SetString("DeckOfCardsID", cardDeck);
                } else {

                    // For an unowned deck nothing is saved, and the store is opened for that deck
                    // instead.
                    CTStore.OpenStoreButtonForCardDeck(cardDeck);

                }

            }
        }

        // Runs on every path, like the avatar version, flipping the deck chooser and ProfileID.
        ToggleDeckOfCardsSelect();
    }

    /// <summary>
    /// Only resets avatarID in memory. The PlayerPrefs value and the displayed image are left
    /// unchanged here.
    /// </summary>
    public void UseFacebookAvatar() {
        PlayerProperties.PlayerProp.myLogInInfo.avatarID = "Default";
    }
}
