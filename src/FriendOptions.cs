/*
 * Fills and shows a shared panel for acting on another player, in one of three modes chosen by a
 * message code. "GI" offers to join a game invite, "FR" offers to accept a friend request, and any
 * other code offers to send a friend request to the player at seat 2 or 3. The button handlers
 * then read what OpenFriendProfile stored (the code, the name and the seat) and call the chat
 * component or the PlayFab client API. Per-seat flags remember sent requests for as long as this
 * component lives, so reopening a seat's profile shows the request as already done.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class FriendOptions : MonoBehaviour
{
    [SerializeField]
    GameObject FriendOptionsPanel;

    /// <summary>
    /// Set once a request is sent to, or a friendship is found with, the player at seat 2 (or seat
    /// 3). Nothing here clears it, so later profiles for that seat show the request as done.
    /// </summary>
    private bool hasInvitedPlayer2;
    private bool hasInvitedPlayer3;
    /// <summary>
    /// Seat recorded only when a request becomes possible; RequestFriendButton uses it to choose
    /// which seat flag to set.
    /// </summary>
    private int currentPlayerPos;
    private string recievedMsg = string.Empty;
    private string friendPlayFabID = string.Empty;

    //Play Fab dealing with friend ids.. else name
    public void OpenFriendProfile(string friendName, string friendID, int pos, string msgType)
    {

        // The value kept for the mute, request and confirm calls is the friendName argument;
        // friendID is only used for the friends check below.
        friendPlayFabID = friendName;

        recievedMsg = msgType;

        FriendOptionsPanel.transform.Find("Title/Text").GetComponent<Text>().text = friendName;

        // guest joins who would like to invite

        if (recievedMsg == "GI")
        {
            FriendOptionsPanel.transform.Find("ConfirmFriend").gameObject.SetActive(false);
            FriendOptionsPanel.transform.Find("Request").gameObject.SetActive(true);
            FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "You've recieved an invite from " + friendName + " to join their game...";
            FriendOptionsPanel.transform.Find("Request/Text").GetComponent<Text>().text = "Save game and Join?";
        }

        // about to confirm friend request

        else if (recievedMsg == "FR")
        {
            FriendOptionsPanel.transform.Find("Request").gameObject.SetActive(false);
            FriendOptionsPanel.transform.Find("ConfirmFriend").gameObject.SetActive(true);
            FriendOptionsPanel.transform.Find("ConfirmFriend/Text").GetComponent<Text>().text = "Add Friend";
            FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "Player would like to be friends?";
        }
        else
        {
            // A seat outside 2..3 is only logged and the code goes on; the else branch below
            // treats any seat other than 2 as seat 3.
            if (pos < 2 || pos > 3)
            {
                Debug.LogError("pos < 2 || pos > 3");
            }

            FriendOptionsPanel.transform.Find("ConfirmFriend").gameObject.SetActive(false);

            // When CheckMaxFriends is false the panel shows the maxed state, disables the button
            // component and returns early, skipping the per-seat checks.
            if (CT_Chat.ChatInstance.CheckMaxFriends)
            {
                FriendOptionsPanel.transform.Find("Request").gameObject.SetActive(true);
                FriendOptionsPanel.transform.Find("Request/Text").GetComponent<Text>().text = "Request Friend";
            }
            else
            {
                FriendOptionsPanel.transform.Find("Request").GetComponent<Button>().enabled = false;
                FriendOptionsPanel.transform.Find("Request/Text").GetComponent<Text>().text = "Friends Maxed";
                FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "You may only have a max of " + 30 + " friends.";
                FriendOptionsPanel.SetActive(true);

                return;
            }

            // For each seat, an unsent request to a non-friend enables Request. An existing
            // friendship or an earlier request disables it with the matching message.
            // currentPlayerPos is set only in the enabled case.
            if (pos == 2)
            {
                if (!hasInvitedPlayer2)
                {
                    if (!CT_Chat.ChatInstance.CheckIfFriends(friendID
                        ))
                    {
                        FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = true;
                        FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "Send a friend request?";
                        currentPlayerPos = pos;
                    }
                    else
                    {
                        hasInvitedPlayer2 = true;
                        FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = false;
                        FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "You are friends with this player.";
                    }
                }
                else
                {
                    hasInvitedPlayer2 = true;
                    FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = false;
                    FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "Friend request sent.";
                }
            }
            else
            {
                if (!hasInvitedPlayer3)
                {
                    if (!CT_Chat.ChatInstance.CheckIfFriends(friendID
                         ))
                    {
                        FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = true;
                        FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "Send a friend request?";
                        currentPlayerPos = pos;
                    }
                    else
                    {
                        hasInvitedPlayer3 = true;
                        FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = false;
                        FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "You are friends with this player.";
                    }
                }
                else
                {
                    hasInvitedPlayer3 = true;
                    FriendOptionsPanel.transform.Find("Request").gameObject.GetComponent<Button>().interactable = false;
                    FriendOptionsPanel.transform.Find("InfoText").GetComponent<Text>().text = "Friend request sent.";
                }
            }
        }
        FriendOptionsPanel.SetActive(true);
    }

    public void MutePlayer()
    {
        // The button colour is set before toggling: grey after unmuting, white after muting.
        if (CT_Chat.ChatInstance.IsPlayerMuted(
                                               friendPlayFabID
                                               ))
        {
            ColorBlock cb = FriendOptionsPanel.transform.Find("MutePlayer").GetComponent<Button>().colors;
            cb.normalColor = Color.grey;
            FriendOptionsPanel.transform.Find("MutePlayer").GetComponent<Button>().colors = cb;

            CT_Chat.ChatInstance.UnMutePlayer(
                                              friendPlayFabID
                                              );
        }
        else
        {

            ColorBlock cb = FriendOptionsPanel.transform.Find("MutePlayer").GetComponent<Button>().colors;
            cb.normalColor = Color.white;
            FriendOptionsPanel.transform.Find("MutePlayer").GetComponent<Button>().colors = cb;

            CT_Chat.ChatInstance.MutePlayer(
                                            friendPlayFabID
                                            );
        }
    }

    public void RequestFriendButton()
    {
        // For an invite, only a player at Cutthroat acts: the invite is set up for confirmation,
        // then the game is left for the start screen. Anywhere else the button just closes the
        // panel.
        if (recievedMsg == "GI")
        {
            if (LevelManager.LM.IsAtCutthroat)
            {
                CT_Chat.ChatInstance.SetUpInviteConfirmation(
                    friendPlayFabID
                    );
                Game.CardGame.quitToMainMenuDisconnect(LevelManager.STARTSCREEN);
            }
        } else if (!string.IsNullOrEmpty(FriendOptionsPanel.transform.Find("Title/Text").GetComponent<Text>().text))
        {
            // A friend request needs a title on the panel. A currentPlayerPos of 2 marks seat 2
            // and any other value marks seat 3; then an "FR" message goes to the stored name.
            if (currentPlayerPos == 2)
            {
                hasInvitedPlayer2 = true;
            }
            else
            {
                hasInvitedPlayer3 = true;
            }

            CT_Chat.ChatInstance.SendPlayerRequest(
                friendPlayFabID
                , string.Empty, "FR");
        }


        CloseFriendProfile();
    }

    public void AddFriendButton()
    {
        // Returns without closing the panel when CheckMaxFriends is false, the same case
        // OpenFriendProfile shows as friends maxed.
        if (!CT_Chat.ChatInstance.CheckMaxFriends)
        {
            return;
        }

        if (!string.IsNullOrEmpty(FriendOptionsPanel.transform.Find("Title/Text").GetComponent<Text>().text))
        {
            // The panel title holds the name shown by OpenFriendProfile, so the friend is added by
            // title display name.
            AddFriendByName(FriendOptionsPanel.transform.Find("Title/Text").GetComponent<Text>().text);
        }

        CloseFriendProfile();
    }

    public void CloseFriendProfile()
    {
        FriendOptionsPanel.SetActive(false);
    }

    // Name (either actual display name or title or an alt game name) Name
    private void AddFriendByName(string nameID)
    {
        // Both add helpers do nothing without a PlayFab login or with an empty value. The outcome
        // of the call arrives later through AddFriendResult or AddFriendError.
        if (!PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            return;
        }

        if (string.IsNullOrEmpty(nameID))
        {
            return;
        }

        PlayFabClientAPI.AddFriend(new AddFriendRequest
        {
            FriendTitleDisplayName = nameID
              
        },
        AddFriendResult,
        AddFriendError);
    }

    private void AddFriendByID(string nameID)
    {
        if (!PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            return;
        }

        if (string.IsNullOrEmpty(nameID))
        {
            return;
        }

        // Same as AddFriendByName, but looks the friend up by PlayFab ID.
        PlayFabClientAPI.AddFriend(new AddFriendRequest
        {
            FriendPlayFabId = nameID
        },
        AddFriendResult,
        AddFriendError);
    }

    void AddFriendResult(AddFriendResult result)
    {
        Tutorial.tutorialPanel.SetUpHelpBubble("Friend successfully added.");
    }

    void AddFriendError(PlayFabError error)
    {
        Debug.Log("AddFriendError: " + error.ErrorMessage);

        // Failures are shown to the player through the tutorial help bubble as well as logged.
        Tutorial.tutorialPanel.SetUpHelpBubble("Friend failed to add: " + error.ErrorMessage);
    }

    public void DoAddFriend(string friendID)
    {
        // The argument is routed through the display-name lookup, not through AddFriendByID.
        AddFriendByName(friendID);
    }

    public void ConfirmFriendButton()
    {
        // Sends an "FC" message with the panel title as its payload; unlike the other buttons, it
        // leaves the panel open.
        CT_Chat.ChatInstance.SendPlayerRequest(
            friendPlayFabID
            , FriendOptionsPanel.transform.Find("Title/Text").GetComponent<Text>().text, "FC");
    }

    public void OpenFriendInvite()
    {
    }
}
