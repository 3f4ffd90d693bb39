/*
 * Drives one friend entry in a friends list. It stores the friend's name, PlayFab ID and status
 * string, and shows the status as colored text on a child label. It also decides whether the
 * friend can be invited. Setup copies the identity and rewrites the label only when the status
 * changes. The invite and profile-panel actions both go through CanInviteFriend, but only the
 * invite path also checks the player's currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendProfile : MonoBehaviour
{
    public string friendName;
    public string friendPlayFabID;
    /// <summary>
    /// Starts as "Offline", so a first SetupFriendButton call with "Offline" never touches the
    /// label and the prefab's own text stays.
    /// </summary>
    public string friendStatus = "Offline";

    public void SetupFriendButton(string fname, string pfID, string statusString)
    {
        friendName = fname;
        friendPlayFabID = pfID;
        // Skipping SetStatus on an equal status avoids the two child lookups and label writes.
        if (friendStatus != statusString)
        {
            SetStatus(statusString);
        }
    }

    public void SendFriendInvite()
    {
        if (CanInviteFriend(true))
        {
            // The request is addressed by chat name, not by PlayFab ID.
            CT_Chat.ChatInstance.SendPlayerRequest(friendName, "INV", "GI");
        }
    }

    public void OpenFriendProfilePanel()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        // CanInviteFriend is called without the price check, so opening the profile never opens
        // the store.
        ProfilePanel.MyProfile.OpenFriendProfilePanel(friendName, friendPlayFabID, CanInviteFriend());
    }

    // this is for the profile can the player send an invite button to friends
    public bool CanInviteFriend(bool checkPrice = false)
    {
        // With checkPrice, a shortfall opens the store and returns false before the status is
        // looked at. For example, 5 diamonds against a price of 10 opens the store and returns
        // false.
        if (checkPrice && PlayerProperties.PlayerProp.myStats.playCurrency < PlayFabControls.PFC.GetFriendlyGamePrice())
        {
            string statusChange = "You need more Diamonds (" + PlayFabControls.PFC.GetFriendlyGamePrice() + ") to play. You may purchase more at the Cutthroat Market.";
            Purchaser.CTStore.OpenToTargetScreen("CurrencyStorePanel", statusChange);
            return false;
        }
        // Only "Invite" and "Online" allow invites; "Busy", "Away", "DND" and the rest return
        // false.
        if (friendStatus == "Invite" || friendStatus == "Online")
        {
            return true;
        }
        return false;
    }

    public void SetStatus(string status)
    {
        Color statusColor = GetStatusColor(status);
        friendStatus = status;
        // Find returns null if this child path is missing, and GetComponent on it then throws a
        // NullReferenceException.
        transform.Find("FriendsImage/StatusImage/Text").GetComponent<Text>().text = status;
        transform.Find("FriendsImage/StatusImage/Text").GetComponent<Text>().color = statusColor;
    }

    Color GetStatusColor(string status)
    {
        // "Offline" and any unknown status stay white. "Invisible", "Away" and "DND" all map to
        // grey.
        Color statusColor = Color.white;
        switch (status)
        {
            case "Offline":
                break;
            case "Invisible":
                statusColor = Color.grey;
                break;
            case "Online":
                statusColor = Color.green;
                break;
            case "Away":
                statusColor = Color.grey;
                break;
            case "DND":
                statusColor = Color.grey;
                break;
            case "Invite":
                statusColor = Color.red;
                break;
            case "Busy":
                statusColor = Color.yellow;
                break;
            default:
                break;
        }
        return statusColor;
    }


}
