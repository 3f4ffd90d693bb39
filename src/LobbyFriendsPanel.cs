/*
 * Runs the lobby friends panel. It builds one FriendProfile button per entry in the chat's
 * friend-status list and keeps visible friends above hidden or offline ones. It also handles
 * adding, removing and inviting friends, and the player's own status toggles. Each button is named
 * after the friend's chat name, and every later lookup finds it under PlayerList by that name.
 * examiningFriendID and examiningFriendName hold the friend shown in the options panel:
 * RemoveFriend and InviteFriend read them, and CloseFriendOptions clears them. Removal is
 * asynchronous, with the PlayFab result or error callback closing the options and the sign-in
 * overlay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;

public class LobbyFriendsPanel : MonoBehaviour
{
    [SerializeField]
    GameObject FriendProfile = null;
    [SerializeField]
    GameObject PlayerList = null;
    [SerializeField]
    InputField AddFriendInputFieldName = null;

    /// <summary>
    /// Holds the friend's chat name, not a PlayFab ID: RemoveFriend compares it to chatName and the
    /// result callback finds the button by it.
    /// </summary>
    public string examiningFriendID;
    public string examiningFriendName;
    /// <summary>
    /// True only until the first OnEnable, so later enables skip the rebuild and only refresh the
    /// login state.
    /// </summary>
    bool refreshFriends = true;
    void Awake()
    {
        Text friendPrice = transform.Find("FriendOptions/InviteFriend/DiamondCost/Text").GetComponent<Text>();
        friendPrice.text = PlayFabControls.multiplayerMatches["FS"].matchPrice.ToString();

        // Reads the "FriendHelp" text asset from Resources once, when the panel first wakes.
        TextAsset textFile = (TextAsset)Resources.Load("FriendHelp", typeof(TextAsset));
        transform.Find("HelpPanel/Text").GetComponent<Text>().text = textFile.text;
    }

    void OnEnable()
    {
        if (refreshFriends)
        {
            refreshFriends = false;
            CreateFriendButtons();
        }
        // Runs on every enable so the status buttons match the current chat connection.
        SetUpLogIn();
    }

    public void CreateFriendButtons()
    {
        if (CT_Chat.ChatInstance.statusOfFriends.Count > 0)
        {
            for (int i = 0; i < CT_Chat.ChatInstance.statusOfFriends.Count; i++)
            {
                // Find returns null for a name with no button yet, so repeated calls add only new
                // friends and never duplicate existing ones.
                if (!PlayerList.transform.Find(CT_Chat.ChatInstance.statusOfFriends[i].chatName))
                {
                    CreateFriend(CT_Chat.ChatInstance.statusOfFriends[i].chatName, CT_Chat.ChatInstance.statusOfFriends[i].PlayFabID, CT_Chat.ChatInstance.statusOfFriends[i].Status);
                }
            }
            Debug.Log("friendsList count: " + CT_Chat.ChatInstance.statusOfFriends.Count);
        }
    }

    void CreateFriend(string friendName, string playFabID, int status = 0)
    {
        // Passing false keeps the prefab's local transform under PlayerList instead of its world
        // position.
        GameObject friend = Instantiate(FriendProfile, PlayerList.transform, false);
        friend.transform.Find("FriendsName").GetComponent<Text>().text = friendName;
        string friendStatus = CT_Chat.ChatInstance.GetStatusString(status);
        friend.GetComponent<FriendProfile>().SetupFriendButton(friendName, playFabID, friendStatus);
        // Every later Find by friendName depends on this name.
        friend.name = friendName;
        // Visible friends move to the top and hidden or offline ones to the bottom. For example,
        // creating Online, Offline and then Busy gives the order Busy, Online, Offline.
        if (friendStatus != "Invisible" && friendStatus != "Offline")
        {
            PlayerList.transform.Find(friendName).SetAsFirstSibling();
        }
        else
        {
            PlayerList.transform.Find(friendName).SetAsLastSibling();
        }
        Debug.Log("Creating Friend with id: " + playFabID + " friendName: " + friendName + " status: " + friendStatus);
    }

    public void UpdateFriendStatus(string friendName, string status)
    {
        Debug.Log("Updating friend status: " + friendName + " status: " + status);
        // An update for a name with no button is logged as an error and dropped.
        if (PlayerList.transform.Find(friendName) != null)
        {
            PlayerList.transform.Find(friendName).GetComponent<FriendProfile>().SetStatus(status);
            if (status != "Invisible" && status != "Offline")
            {
                PlayerList.transform.Find(friendName).SetAsFirstSibling();
            }
            else
            {
                PlayerList.transform.Find(friendName).SetAsLastSibling();
            }
        }
        else
        {
            Debug.LogError("PlayerList.transform.Find(friendName) == null: " + friendName);
        }
    }

    public void OpenAddFriend(bool open)
    {
        if (CT_Chat.ChatInstance.CheckMaxFriends)
        {
            // With open true this toggles: a second press closes an open panel. With open false
            // the panel always closes.
            if (open && transform.Find("AddFriendPanel").gameObject.activeSelf)
            {
                transform.Find("AddFriendPanel").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("AddFriendPanel").gameObject.SetActive(open);
            }
        }
        else
        {
            // The limit here only feeds the message text; whether the limit is reached comes from
            // CheckMaxFriends.
            int maxFriends = 30;
            string statusChange = "You may have only " + maxFriends + " friends. You will need to remove one to add more.";
            HelpBubbles.HB.ShowGenericMessage(statusChange);
        }
    }

    public void OpenFriendHelp()
    {
        if (transform.Find("HelpPanel").gameObject.activeSelf)
        {
            transform.Find("HelpPanel").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("HelpPanel").gameObject.SetActive(true);
        }
    }


    public void CloseFriendsList()
    {
        // Closing works in two stages: an open options panel is closed first, and otherwise this
        // panel and its parent are hidden.
        if (transform.Find("FriendOptions").gameObject.activeSelf)
        {
            transform.Find("FriendOptions").gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void RequestFriendInputField()
    {
        Debug.Log("AddFriendInputFieldName: " + AddFriendInputFieldName.text);
        // Empty input sends nothing and only closes the add panel.
        if (!string.IsNullOrEmpty(AddFriendInputFieldName.text))
        {
            if (!CT_Chat.ChatInstance.CheckIfFriendsByName(AddFriendInputFieldName.text))
            {
                CT_Chat.ChatInstance.SendPlayerRequest(AddFriendInputFieldName.text, "FR", "FR");
            }
            else
            {
                HelpBubbles.HB.ShowGenericMessage("You are already friends with this user.");
            }
        }
        // Runs on every path. If CheckMaxFriends is false, this shows the limit message instead of
        // closing.
        OpenAddFriend(false);
    }

    public void RemoveFriend()
    {
        Debug.Log("Attempting to remove: " + examiningFriendID);
        if (string.IsNullOrEmpty(examiningFriendID))
        {
            return;
        }

        string pfID = string.Empty;
        // Maps the chat name to a PlayFab ID through statusOfFriends. If no entry matches, nothing
        // is sent and no overlay appears.
        for (int i = 0; CT_Chat.ChatInstance.statusOfFriends.Count > i; i++)
        {
            if (CT_Chat.ChatInstance.statusOfFriends[i].chatName == examiningFriendID)
            {
                pfID = CT_Chat.ChatInstance.statusOfFriends[i].PlayFabID;
                break;
            }
        }

        if (!string.IsNullOrEmpty(pfID))
        {
            PlayFabClientAPI.RemoveFriend(new PlayFab.ClientModels.RemoveFriendRequest { FriendPlayFabId = pfID }, RemoveFriendResult, RemoveFriendError);
            // The overlay stays up while the request is in flight; both callbacks hide it with
            // ToggleSocialSignIn().
            LobbyButtons.LB.ToggleSocialSignIn(true, "Removing friend...");
        }
    }

    void RemoveFriendResult(PlayFab.ClientModels.RemoveFriendResult result)
    {
        // Finds the button by examiningFriendID, so the field must still hold the removed friend's
        // name when the result arrives; CloseFriendOptions clears it only afterward.
        Transform playerSlot = PlayerList.transform.Find(examiningFriendID);
        if (playerSlot)
        {
            GameObject friend = playerSlot.gameObject;
            if (friend != null)
            {
                Destroy(friend);
                // Unity delays Destroy until the end of the frame, so reading FriendProfile from
                // the destroyed object still works in this call.
                CT_Chat.ChatInstance.RemoveFriend(examiningFriendID, friend.GetComponent<FriendProfile>().friendPlayFabID);
                Debug.Log("Friend removed");
            }
            CloseFriendOptions();
            LobbyButtons.LB.ToggleSocialSignIn();
        }
    }

    /// <summary>
    /// On failure the friend's button and chat entry are kept; only the options and overlay close.
    /// </summary>
    void RemoveFriendError(PlayFab.PlayFabError error)
    {
        Debug.Log("RemoveFriendError: " + error.ErrorMessage);
        CloseFriendOptions();
        LobbyButtons.LB.ToggleSocialSignIn();
    }

    public void InviteFriend()
    {
        if (!string.IsNullOrEmpty(examiningFriendID))
        {
            // Checks the price before sending the request; a shortfall opens the currency store
            // instead.
            if (PlayerProperties.PlayerProp.myStats.playCurrency >= PlayFabControls.PFC.GetFriendlyGamePrice())
            {
                CT_Chat.ChatInstance.SendPlayerRequest(examiningFriendID, "INV", "GI");
            }
            else
            {
                string statusChange = "You need more Diamonds (" + PlayFabControls.PFC.GetFriendlyGamePrice() + ") to play. You may purchase more at the Cutthroat Market or watch an ad.";
                Purchaser.CTStore.OpenToTargetScreen("CurrencyStorePanel", statusChange);
            }
        }
        // The options panel closes, and the examined friend is cleared, whether or not an invite
        // went out.
        CloseFriendOptions();
    }

    public void CloseFriendOptions()
    {
        examiningFriendID = string.Empty;
        examiningFriendName = string.Empty;
        transform.Find("FriendOptions").gameObject.SetActive(false);
    }

    //used for setting what our status is in chat 
    public void SetUpMyStatus()
    {
        // The label names the action that toggles away from the current state. Statuses other than
        // "Online" and "Invite" leave the invite label as it was.
        if (CT_Chat.MyStatus == "Online")
        {
            transform.Find("StatusPanel/StatusOptions/Invite/Text").GetComponent<Text>().text = "Looking for Game";
        }
        else if (CT_Chat.MyStatus == "Invite")
        {
            transform.Find("StatusPanel/StatusOptions/Invite/Text").GetComponent<Text>().text = "Not Looking";
        }

        if (CT_Chat.MyStatus == "Invisible")
        {
            transform.Find("StatusPanel/StatusOptions/Invisible/Text").GetComponent<Text>().text = "UnHide";
        }
        else
        {
            transform.Find("StatusPanel/StatusOptions/Invisible/Text").GetComponent<Text>().text = "Go Offline";
        }
    }

    /// <summary>
    /// Connected enables the hide toggle and the invite button; disconnected disables both.
    /// </summary>
    public void SetUpLogIn()
    {
        // Both buttons follow the chat connection.
        if (CT_Chat.ChatInstance.isConnectedToChat)
        {
            transform.Find("StatusPanel/StatusOptions/Invisible").GetComponent<Button>().interactable = true;
            transform.Find("StatusPanel/StatusOptions/Invite").GetComponent<Button>().interactable = true;
        }
        else
        {
            transform.Find("StatusPanel/StatusOptions/Invisible").GetComponent<Button>().interactable = false;
            transform.Find("StatusPanel/StatusOptions/Invite").GetComponent<Button>().interactable = false;
        }
    }

    //clicking on the status in quick play lobby friend list
    public void ChangeStatus(string status)
    {
        // While disconnected, every status click is ignored.
        if (CT_Chat.ChatInstance.isConnectedToChat)
        {
            // "Invite" toggles between "Invite" and "Online".
            if (status == "Invite")
            {
                if (CT_Chat.MyStatus != "Invite")
                {
                    CT_Chat.ChatInstance.SetStatusFromString("Invite", false);
                    transform.Find("StatusPanel/StatusOptions/Invite/Text").GetComponent<Text>().text = "Not Looking";
                }
                else
                {
                    CT_Chat.ChatInstance.SetStatusFromString("Online", false);
                    transform.Find("StatusPanel/StatusOptions/Invite/Text").GetComponent<Text>().text = "Looking for Game";
                }
            }
            else if (status == "Invisible")
            {
                if (CT_Chat.MyStatus != "Invisible")
                {
                    // Only the hide choice is saved to PlayerPrefs under "MYSTATUS"; the invite
                    // toggle is not saved.
                    PlayerPrefs.SetString("MYSTATUS", "Invisible");
                    CT_Chat.ChatInstance.SetStatusFromString("Invisible", false);
                    transform.Find("StatusPanel/StatusOptions/Invisible/Text").GetComponent<Text>().text = "UnHide";
                    gameObject.transform.Find("StatusPanel/MyStatus/Text").GetComponent<Text>().text = "My Status: Hidden";
                }
                else
                {
                    PlayerPrefs.SetString("MYSTATUS", "Online");
                    CT_Chat.ChatInstance.SetStatusFromString("Online", false);
                    transform.Find("StatusPanel/StatusOptions/Invisible/Text").GetComponent<Text>().text = "Go Offline";
                    gameObject.transform.Find("StatusPanel/MyStatus/Text").GetComponent<Text>().text = "My Status: Online";
                }
            }
        }
    }

    public void UpdateMyStatus(string status)
    {
        // Prefixes any status string with "My Status: ".
        transform.Find("StatusPanel/MyStatus/Text").GetComponent<Text>().text = "My Status: " + status;
    }
}
