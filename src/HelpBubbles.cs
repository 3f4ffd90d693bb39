/*
 * Drives one shared help bubble panel for lobby, room, account, friend, ad and terms prompts. Each
 * entry point writes text into the bubble, shows or hides child panels found by path, and opens or
 * closes the bubble with a sound. Multi-page messages use helpCatStage as a page counter and store
 * themselves in HelpBubbleCallBack, so each tap routed through StartHelpCallback re-enters the
 * same method and shows the next page or closes. Closing through either ToggleHelpBubble overload
 * resets the counter to 0, which lets the next message start at its first page. The account form's
 * button label doubles as the register-or-login mode flag, and a shared ConfirmCancelPanel is
 * rewired with string callbacks for each yes/no prompt.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every child lookup below goes through HelpBubblePanel.transform.Find with a fixed path. If a
/// scene child is renamed or moved, Find returns null and the following .gameObject or GetComponent
/// call throws, so scene edits and these path strings have to change together.
/// </summary>
public class HelpBubbles : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback type. Any void() method of this class fits, including the stage
    /// methods themselves and the parameterless ToggleHelpBubble overload.
    /// </summary>
    public delegate void HelpBubbleDelegate();

    /// <summary>
    /// Root of the bubble; its active state is the bubble's visible state. DefaultLoginOptions,
    /// CreateAccountPanel, ConfirmCancelPanel, CreateLinkedAccount and UnlinkPrevious are all
    /// looked up under it.
    /// </summary>
    [SerializeField]
    private GameObject HelpBubblePanel;
    [SerializeField]
    private Text HelpInput;
    /// <summary>
    /// Body text of the bubble, overwritten by most messages. ShowConfirmDelete hides its parent
    /// object and ConfirmDelete shows it again.
    /// </summary>
    [SerializeField]
    private Text helpText;

    /// <summary>
    /// What a tap runs through StartHelpCallback; most messages store themselves here so the next
    /// tap re-enters them at the next stage. Nothing in this class sets it back to null, so after a
    /// message closes it still holds that message's handler.
    /// </summary>
    private HelpBubbleDelegate HelpBubbleCallBack;
    /// <summary>
    /// Static access point assigned in Awake; if several instances exist, the last one to wake is
    /// the one stored here.
    /// </summary>
    public static HelpBubbles HB;

    /// <summary>
    /// SetDebugText appends to this text and DebugPrintErrorMessage overwrites it.
    /// </summary>
    public Text DebugText;

    /// <summary>
    /// Page counter for the current message: 0 means the next call starts a message, 1 and up mean
    /// the call is a tap that should advance or close it. It is reset by closing through
    /// ToggleHelpBubble, by ResethelpCatStage, by StartHelpCallback with no handler, and by
    /// SetErrorInfoOpenCreateAccountHelp.
    /// </summary>
    private int helpCatStage = 0;

    /// <summary>
    /// Carries the text or error code into stage methods, which cannot take arguments because
    /// HelpBubbleDelegate has none. Setters store it and the stage method reads it on its first
    /// call. GetCouldSavedFailed reads it without setting it, so it shows whatever was stored last.
    /// </summary>
    public string helpCallbackString = string.Empty;

    /// <summary>
    /// Makes the next message start at its first page without closing the bubble.
    /// </summary>
    public void ResethelpCatStage()
    {
        helpCatStage = 0;
    }
	// Use this for initialization
	void Awake ()
    {
        // Set in Awake so the reference already exists when other components run their Start
        // methods.
        HB = this;
        helpCatStage = 0;
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// Appends with a leading newline, so the text grows on every call and begins with a blank line
    /// when DebugText was empty.
    /// </summary>
    public void SetDebugText(string setString)
    {
        DebugText.text = DebugText.text + "\n" + setString;
    }

    /// <summary>
    /// Flips visibility, then picks the sound from the resulting state. A close plays the next
    /// sound and zeroes helpCatStage; an open plays the open sound and leaves the stage alone.
    /// Called while the bubble is open, it closes it, which is how most stage methods dismiss on
    /// their last tap.
    /// </summary>
    public void ToggleHelpBubble()
    {
        HelpBubblePanel.SetActive(!HelpBubblePanel.activeSelf);
        if (HelpBubblePanel.activeSelf == false)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
            helpCatStage = 0;
        }
        else
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
        }
    }

    /// <summary>
    /// Sets visibility instead of flipping it, so it opens even if another message left the bubble
    /// up. The sound and the stage reset follow the requested state even when nothing changes; for
    /// example, ToggleHelpBubble(false) on a closed bubble still plays the sound and zeroes
    /// helpCatStage.
    /// </summary>
    public void ToggleHelpBubble(bool toggle)
    {
        HelpBubblePanel.SetActive(toggle);
        if (HelpBubblePanel.activeSelf == false)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
            helpCatStage = 0;
        }
        else
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
        }
    }

    /// <summary>
    /// Same effect as assigning helpText.text directly, which most methods here do instead.
    /// </summary>
    public void SetHelpBubbleText(string hText)
    {
        helpText.text = hText;
    }

    /// <summary>
    /// Tap entry point: runs the stored handler, which reads helpCatStage to choose between the
    /// next page and closing. Because the handler is never cleared, the else branch only runs
    /// before the first message has stored one.
    /// </summary>
    public void StartHelpCallback()
    {
        if (HelpBubbleCallBack != null)
            HelpBubbleCallBack();
        else
        {
            helpCatStage = 0;
            ToggleHelpBubble(false);
        }
            
    }

    /// <summary>
    /// Stored as the handler for notices that a tap must not dismiss, such as the restart and
    /// name-generator messages. A tap does nothing, the bubble stays up and helpCatStage stays at
    /// 1.
    /// </summary>
    public void HelpBubbleNothing()
    {

    }

    /// <summary>
    /// Stored as the handler by some account errors, so the tap just closes instead of returning to
    /// the login options.
    /// </summary>
    public void CloseHelpBubble()
    {
        ToggleHelpBubble(false);
    }
    
    /// <summary>
    /// Three-page help. Trace: at stage 0 it stores itself, sets page one, moves to stage 1 and
    /// opens the bubble. The next tap shows page two (stage 2), and the tap after that shows page
    /// three (stage 3). A fourth tap hits the else branch, and the toggle closes the bubble and
    /// resets the stage to 0. The first page uses the flipping toggle, so the bubble is expected to
    /// be closed on entry.
    /// </summary>
    public void StartCreateTableHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = StartCreateTableHelp;
            // The <i> tags in this text only render as italics if rich text is enabled on the
            // target Text.
            SetHelpBubbleText("To create a multiplayer table:\n\t1. Use the options to select game rules. " +
                "You can tap <i>Human Player</i> to change to an AI opponent that you have unlocked. " +
                "You can play with only one AI opponent. \n\t2. Enter a unique table name. " +
                "This name will be saved to create future tables, but you can change it at any time. " +
                "The player who creates the table is considered the Master of the Table.\n" +
                "\t3. If you do not want your table publicly listed check the private box. You will " +
                "then need to share the table name with your friends.\n" +
                "\t4. Tap Create Table and wait for your friends to join.");
            // Incremented before the toggle. The toggle only resets the stage on a close, so when
            // the bubble opens the stage stays at 1.
            helpCatStage++;
            ToggleHelpBubble();
        }
        else if (helpCatStage == 1)
        {
            helpText.text = "To save a tourney:\n\t" +
                        "Any player can save the game once per turn. " +
                        "Open the Options Menu and the save button is in the top left corner.\n\t" +
                        "Notes: The game is auto saved after each play. " +
                        "You can load the auto save if no other save game was made. " +
                        "If the Master of the Table disconnects a new master will be selected from connected players.";
            helpCatStage++;
            // Later pages leave the bubble open and play only the next sound, since the panel is
            // already visible.
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
        }
        else if (helpCatStage == 2)
        {
            helpText.text = "Currently, dealers are chosen at random when a tourney starts. " +
                        "The choose dealer screen will be added in a future update.";
            helpCatStage++;
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
        }
        else
            ToggleHelpBubble();
    }


    /// <summary>
    /// Two pages on the same scheme as StartCreateTableHelp: stage 0 opens page one, stage 1 shows
    /// page two, and any later stage closes the bubble.
    /// </summary>
    public void StartJoinTableHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = StartJoinTableHelp;
            helpText.text = "To join a table:\n\t1. Tap a listed table that has players available. " +
                        "\n\t2. Or enter a private table name if a friend has already created a table.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else if (helpCatStage == 1)
        {
            helpText.text = "To load a save and join a table:\n\t" +
                        "1. First, you will need to know the private table’s name...\n\t" +
                        "2. Enter the table’s name, then once at the table you will " +
                        "auto load the correct saved game.";
            helpCatStage++;
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
        }
        else
            ToggleHelpBubble();
    }


    /// <summary>
    /// Two pages: loading a saved game, then deleting saves. The third tap closes the bubble.
    /// </summary>
    public void StartLoadTableHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = StartLoadTableHelp;
            helpText.text = "To load a saved multiplayer game:\n\t" +
                        "1. Tap a save you want to load. If you change your mind " +
                        "Tap it again to deselect the save.\n\t2. Enter a unique table name. " +
                        "The name you enter will be saved but you can change it at any time.\n\t" +
                        "3. The table will automatically be private so you will " +
                        "need to tell your friends the table name.\n\t" +
                        "4. Tap Create Table and wait for your friends to join. " +
                        "Note: Your friends will need a compatible saved game to join.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else if (helpCatStage == 1)
        {
            helpText.text = "To delete saves:\n\t1. Tap the save you want to delete in the list.\n\t" +
            "2. Then tap <i>Delete Selected Save</i> and confirm.";
            helpCatStage++;
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
        }
        else
            ToggleHelpBubble();
    }

    /// <summary>
    /// Single-page pattern shared by the room and load errors below. Stage 0 shows the text and
    /// opens the bubble; the next tap re-enters at stage 1, and the flipping toggle closes the
    /// bubble and resets the stage.
    /// </summary>
    public void RoomErrorBlankName()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorBlankName;
            helpText.text = "You need to enter a table name before you can continue your tourney.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();
    }
    /// <summary>
    /// Single-page error that also calls MultiLobbyButtons.MLB.ReOpenLobbyManager after opening, on
    /// the first call only; the dismissing tap just closes.
    /// </summary>
    public void RoomErrorNameAlreadyExists()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorNameAlreadyExists;
            helpText.text = "The table name already exists, please enter a more unique name.";
            helpCatStage++;
            ToggleHelpBubble();
            MultiLobbyButtons.MLB.ReOpenLobbyManager();
        }
        else
            ToggleHelpBubble();
    }

    /// <summary>
    /// Turns off the waiting panel before the message and toggles the room list after opening. Both
    /// side calls run only on the first call, not on the dismissing tap.
    /// </summary>
    public void RoomErrorNoName()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorNoName;
            MultiLobbyButtons.MLB.SetWaitingPanel(false);
            helpText.text = "That table name does not exist. " +
                        "Confirm the table name and try again.";
            helpCatStage++;
            ToggleHelpBubble();
            MultiLobbyButtons.MLB.ToggleRoomList();
        }
        else
            ToggleHelpBubble();
    }


    /// <summary>
    /// Single-page message with no side calls; the tap closes it.
    /// </summary>
    public void LoadGameErrorNotLoad()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = LoadGameErrorNotLoad;
            helpText.text = "The saved file could not be loaded.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();
    }

    /// <summary>
    /// Single-page message shown when a game could not be continued; the tap closes it.
    /// </summary>
    public void RoomErrorNoNameExists()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorNoNameExists;
            helpText.text = "There was an issue and the game could not be continued.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();
    }
    /// <summary>
    /// Single-page message for a mismatch between saved files; the tap closes it.
    /// </summary>
    public void RoomErrorNoMatch()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorNoMatch;
            helpText.text = "Saved file names do not match, perhaps table saved game is incorrect.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();
    }
    /// <summary>
    /// Toggles the room list once, as the message opens; the closing tap only toggles the bubble.
    /// </summary>
    public void RoomErrorRoomFull()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorRoomFull;
            helpText.text = "Selected room is full, refreshing the room list...";
            helpCatStage++;
            ToggleHelpBubble();
            MultiLobbyButtons.MLB.ToggleRoomList();
        }
        else
        {
            ToggleHelpBubble();
        }
    }
    /// <summary>
    /// Single-page notice that a joining player lacks the matching save; the tap closes it.
    /// </summary>
    public void RoomErrorClientNoMatch()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorClientNoMatch;
            helpText.text = "One joining friend has no matching saved tourney.\n" +
                        "Make sure all friends have the same saved tourney.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();  
    }
    
    /// <summary>
    /// Same side call as RoomErrorNameAlreadyExists: the lobby manager is reopened once when the
    /// message first shows.
    /// </summary>
    public void RoomErrorMaxedOutRooms()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorMaxedOutRooms;
            helpText.text = "All tables are currently full, please check back soon.";
            helpCatStage++;
            ToggleHelpBubble();
            MultiLobbyButtons.MLB.ReOpenLobbyManager();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Opens with ToggleHelpBubble(true), so it shows even if the bubble is already open, as long
    /// as the stage is 0. The dismissing tap calls LobbyButtons.LB.ToggleSocialSignIn(false) before
    /// closing.
    /// </summary>
    public void FailedToConnectToTable()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = FailedToConnectToTable;
            helpText.text = "Failed to connect to table. Be sure you are connected to the internet";
            helpCatStage++;
            ToggleHelpBubble(true);
            MultiLobbyButtons.MLB.ReOpenLobbyManager();
        }
        else
        {
            LobbyButtons.LB.ToggleSocialSignIn(false);
            ToggleHelpBubble();
        }
    }
    /// <summary>
    /// Same flow as FailedToConnectToTable, with a server-level message.
    /// </summary>
    public void FailedToConnectToPhoton()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = FailedToConnectToPhoton;
            helpText.text = "Failed to connect to server. Be sure you are connected to the internet";
            helpCatStage++;
            ToggleHelpBubble(true);
            MultiLobbyButtons.MLB.ReOpenLobbyManager();
        }
        else
        {
            LobbyButtons.LB.ToggleSocialSignIn(false);
            ToggleHelpBubble();
        }
    }


    /// <summary>
    /// Opens with the setting overload, then toggles the room list. The dismissing tap only closes
    /// the bubble.
    /// </summary>
    public void RoomErrorRejoinFailed()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomErrorRejoinFailed;
            helpText.text = "Failed to rejoin previous mutiplayer match.\n" +
                        "The match may have ended.";
            helpCatStage++;
            ToggleHelpBubble(true);
            MultiLobbyButtons.MLB.ToggleRoomList();
        }
        else
            ToggleHelpBubble();
    }

    /// <summary>
    /// Uses the panel's visibility instead of helpCatStage as its state, so it neither reads nor
    /// advances the counter. The first call opens the cancellable notice. A tap while the bubble is
    /// visible cancels through PhotonNetworkManager.PNM.CancelHardReconnect and closes. If some
    /// other message already holds the bubble open, a call goes straight to the cancel branch.
    /// </summary>
    public void CheckingPreviousSaveMultiGame()
    {
        if (HelpBubblePanel.activeSelf == false)
        {
            HelpBubbleCallBack = CheckingPreviousSaveMultiGame;
            helpText.text = "Checking for previoulsy saved multiplayer game\n                       (Tap to Cancel)";
            ToggleHelpBubble();
        }
        else
        {
            PhotonNetworkManager.PNM.CancelHardReconnect();
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Single-page notice that the table's creator closed the game; the tap closes it.
    /// </summary>
    public void RoomCanceled()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = RoomCanceled;
            helpText.text = "The creator of the table has closed the game.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
            ToggleHelpBubble();
    }

    /// <summary>
    /// Swaps the bubble body for ConfirmCancelPanel by hiding helpText's parent, then flips the
    /// bubble, so it expects the bubble closed on entry. ConfirmCancelPanel is shared with the
    /// recovery, friend, ad and terms prompts.
    /// </summary>
    public void ShowConfirmDelete()
    {
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
        helpText.transform.parent.gameObject.SetActive(false);
        ToggleHelpBubble();
    }

    /// <summary>
    /// Deletes only when confirm is true. Either way it hides the confirm panel, flips the bubble
    /// (normally closing it and zeroing the stage) and shows the help text's parent again so later
    /// messages are visible.
    /// </summary>
    public void ConfirmDelete(bool confirm)
    {
        if(confirm == true)
            MultiLobbyButtons.MLB.DeleteSave();

        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
        ToggleHelpBubble();
        helpText.transform.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Centres the text at HelpBubble/HelpBubbleText for the welcome and restores upper-left
    /// alignment on the closing tap. If the bubble is closed any other way, the text stays centred
    /// for the messages that follow.
    /// </summary>
    public void ShowWelcomeMessage()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = ShowWelcomeMessage;
            helpText.text = "Welcome to Cutthroat Spades...";
            helpCatStage++;
            HelpBubblePanel.transform.Find("HelpBubble/HelpBubbleText").GetComponent<Text>().alignment = TextAnchor.UpperCenter;
            ToggleHelpBubble();
        }
        else
        {
            HelpBubblePanel.transform.Find("HelpBubble/HelpBubbleText").GetComponent<Text>().alignment = TextAnchor.UpperLeft;
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// The parameter hides the helpText field inside this method only. The string is parked in
    /// helpCallbackString because ShowNeedToRestartHelp, as a stage method, takes no arguments.
    /// </summary>
    public void GenericNeedToRestartHelp(string helpText)
    {
        helpCallbackString = helpText;
        ShowNeedToRestartHelp();
    }

    /// <summary>
    /// Stores HelpBubbleNothing as the handler and has no later-stage branch, so taps leave the
    /// notice up. It only shows when helpCatStage is 0; at any other stage the call does nothing.
    /// </summary>
    private void ShowNeedToRestartHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = HelpBubbleNothing;
            helpText.text = helpCallbackString;
            helpCatStage++;
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// The first call shows the notice with Application.productName. Each later tap finds the stage
    /// still at 1 and opens the store page instead of closing, so the bubble stays up and every tap
    /// opens the page again.
    /// </summary>
    public void ShowGetNewVersionHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = ShowGetNewVersionHelp;
            helpText.text = "A new version of " + Application.productName + " is available. " +
                "Please download and install to continue playing. Tap to go to app store page.";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardgame");
        }
    }

    /// <summary>
    /// Opens with the setting overload and a no-op handler, so taps cannot dismiss it. If another
    /// message is past stage 0, the call does nothing.
    /// </summary>
    public void NameGeneratorFailed()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = HelpBubbleNothing;
            helpText.text = "Could not acquire a unique display name. Please restart the app and try again. " +
                "If problem persists, please contact support.";
            helpCatStage++;
            ToggleHelpBubble(true);
        }
            
    }

    /// <summary>
    /// Shown only from stage 0. With no branch for later stages, its own re-entry on a tap leaves
    /// the bubble as it is.
    /// </summary>
    public void ShowServerUpdateHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = ShowServerUpdateHelp;
            helpText.text = "Servers are currently under maintenance. Please try again later.";
            helpCatStage++;
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Single-page welcome on the same open-then-close pattern.
    /// </summary>
    public void ShowMultiplayerWelcomeMessage()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = ShowMultiplayerWelcomeMessage;
            helpText.text = "Welcome to Cutthroat Multiplayer!";
            helpCatStage++;
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }



    /// <summary>
    /// Shows the DefaultLoginOptions child under a placeholder body and opens with the setting
    /// overload. It does not advance helpCatStage, so a tap re-enters at stage 0 and applies the
    /// same state again. The options stay up until a method such as UserGuest, CreatePlayFabAccount
    /// or ToggleCreateNewAccount hides them.
    /// </summary>
    public void CreateAccountHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = CreateAccountHelp;
            helpText.text = "...";
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(true);
            ToggleHelpBubble(true);
        }
    }

    /// <summary>
    /// Same as CreateAccountHelp, but with explanatory text and the flipping toggle, so it expects
    /// the bubble closed on entry.
    /// </summary>
    public void CreateMultiAccountHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = CreateMultiAccountHelp;
            helpText.text = "Tap <i>Use Guest</i> to use a guest account or <i>Create An Account</i>" +
                " to save all progress and login from multiple devices.\n" +
                "You can create an account at anytime to record your progress.";
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(true);
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Switches from the login options to the account form. ToggleCreateAccount(true) flips the
    /// form, so a hidden form opens in register mode.
    /// </summary>
    public void CreatePlayFabAccount()
    {
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
        ToggleCreateAccount(true);
    }
    
    /// <summary>
    /// Hides both link prompts and closes the bubble, zeroing the stage, before
    /// PlayFabControls.PFC.UnlinkDevice is called.
    /// </summary>
    public void UnLinkAccountCreateNew()
    {
        HelpBubblePanel.transform.Find("CreateLinkedAccount").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("UnlinkPrevious").gameObject.SetActive(false);
        ToggleHelpBubble(false);
        PlayFabControls.PFC.UnlinkDevice();
    }

    /// <summary>
    /// Forces the bubble visible without ToggleHelpBubble's sound or stage handling. false hides
    /// the form. true hides the login options and flips the form; only when that flip makes the
    /// form visible does it switch to register mode, showing the email and name fields, hiding
    /// OrImage and relabelling the button. CreateUserInfos and SendCreateUserAccount compare
    /// against that label.
    /// </summary>
    public void ToggleCreateAccount(bool turnON = false)
    {
        if (HelpBubblePanel.activeSelf == false)
        {
            HelpBubblePanel.SetActive(true);
        }
            
        if (turnON == false)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(false);
        }
        else
        {
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
            // Flips rather than sets, so calling with true twice in a row hides the form on the
            // second call.
            HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(!HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.activeSelf);
            if (HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.activeSelf)
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/OrImage").gameObject.SetActive(false);
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").gameObject.SetActive(true);
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").gameObject.SetActive(true);
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text = "Register Account";
            }
        }
        
    }

    public void DebugSomething()
    {
        Debug.Log("Hello this happeneed");
    }

    /// <summary>
    /// Unlike ToggleCreateAccount(true), always ends with the form visible in register mode and
    /// also hides the TextDisplay mirror. The bubble is forced active last, without touching
    /// helpCatStage.
    /// </summary>
    public void ToggleCreateNewAccount()
    {
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("CreateAccountPanel/OrImage").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text = "Register Account";
        HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").gameObject.SetActive(false);
        if (HelpBubblePanel.activeSelf == false)
        {
            HelpBubblePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Login mode: relabels the button "User Login" and disables it until CreateUserInfos sees a
    /// password plus a name or email. With turnOn false it only hides the form and the login
    /// options; the bubble stays as it was.
    /// </summary>
    public void TogglePreviousUserAccount(bool turnOn)
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

        // Only opens the bubble when showing the form; closing is left to the caller.
        if (HelpBubblePanel.activeSelf == false && turnOn == true)
        {
            HelpBubblePanel.SetActive(true);
        }
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(turnOn);
        if (turnOn == true)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
            HelpBubblePanel.transform.Find("CreateAccountPanel/OrImage").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text = "User Login";
        }
    }

    /// <summary>
    /// Hides both login children and shows "Welcome " + newName + "! You can now…" through
    /// ShowGenericMessage. That only shows at stage 0; at any other stage the call closes the
    /// bubble instead.
    /// </summary>
    public void CloseCreateAccountShowWelcome(string newName)
    {
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(false);
        string welcomeP2 = newName + "! You can now log in to your account from multiple devices and load games from a cloud save.";
        ShowGenericMessage("Welcome " + welcomeP2);
    }

    /// <summary>
    /// The profile panel is checked first, so an open profile closes the bubble whatever the login
    /// type. Only a logInType of 0 or less keeps the bubble up with the login options showing.
    /// </summary>
    public void BackToLoginOptions()
    {
        //if player is not logged in or if player has not logged in using a password
        //turn off help panel
        if (ProfilePanel.MyProfile != null && ProfilePanel.MyProfile.IsActive) ToggleHelpBubble(false);
        else if (PlayerProperties.PlayerProp.myLogInInfo.logInType <= 0)
        {
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(true);
        }
        else
             ToggleHelpBubble(false);
        // Runs after the branch, so all three account fields are emptied and the form is hidden
        // even when the bubble stays open on the login options.
        ClearUserAccountText();
        HelpBubblePanel.transform.Find("CreateAccountPanel").gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the options and the bubble. A default login is created only when there is no live
    /// login and no stored login type above 0; otherwise choosing guest just dismisses.
    /// </summary>
    public void UserGuest()
    {
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
        ToggleHelpBubble(false);
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

        if (!PlayFabControls.PFC.IsPlayFabLoggedIn && PlayerProperties.PlayerProp.myLogInInfo.logInType <= 0)
        {
            PlayFabControls.PFC.CreateDefaultPlayFabLogIn(); 
        }
    }

    /// <summary>
    /// Validates the field chosen by infoNum, then recomputes whether the submit button is enabled
    /// for the current mode. Any infoNum other than 0 to 2 skips validation but still refreshes the
    /// button.
    /// </summary>
    public void CreateUserInfos(int infoNum)
    {
        //0 = username hass
        //1 = password has
        //2 = email has
        if(infoNum == 0)
        {
            // Names must be 3 to 20 characters. Example: "Al" has 2 characters and is not empty,
            // so the name_length error shows and the field is emptied. An empty field also fails
            // the length test, but it skips the error and is simply emptied again.
            if (HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text.Length < 3
                || HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text.Length > 20)
            {
                if(!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text))
                    SetErrorInfoOpenCreateAccountHelp("name_length");
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text = string.Empty;
            }
            else
            {
                Debug.Log("My User name is " + HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text);
            }
        }
        else if(infoNum == 1)
        {
            // Passwords must be 6 to 100 characters. As with names, only a non-empty value raises
            // the password_length error; a failing value is emptied either way.
            if (HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text.Length < 6
                || HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text.Length > 100)
            {
                if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text))
                    SetErrorInfoOpenCreateAccountHelp("password_length");
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text = string.Empty;
            }
            else
            {
                Debug.Log("My User password is set");
            }
        }
        else if(infoNum == 2)
        {
            // The email is only logged here; it gets no length or format check in this method.
            Debug.Log("My User email is " + HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text);
        }
        // The button label selects the rule, so these literals must match the ones set in
        // ToggleCreateAccount, ToggleCreateNewAccount and TogglePreviousUserAccount. Under any
        // other label the button is left unchanged.
        if (HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text == "User Login")
        {
            //you need a password or (username or email) to login
            if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text))
            {
                if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text)
                    || !string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text))
                {
                    HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = true;
                }
                else
                {
                    HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                }
            }
            else
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
            }
        }
        else if (HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text == "Register Account")
        {
            //you have to have an username, password, and email to register
            if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text)
                && !string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text)
                && !string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text))
            {
                // Registration needs all three fields non-empty. Names and passwords that failed
                // the length check were emptied above, so a failed check keeps the button
                // disabled.
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = true;
            }
            else
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Mirrors one field into the TextDisplay input, but only when the two differ. textType 0, 1
    /// and 2 mean name, password and email; any other value does nothing.
    /// </summary>
    public void CheckKeypadDisplayText(int textType)
    {
        Debug.Log("CheckKeypadDisplayText: " + textType);
        if (textType == 0)
        {
            if (HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text != HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text)
            {
                SetDisplayKeypadText(textType);
            }
        }
        else if (textType == 1)
        {
            if (HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text != HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text)
            {
                SetDisplayKeypadText(textType);
            }
        }
        else if (textType == 2)
        {
            if (HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text != HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text)
            {
                SetDisplayKeypadText(textType);
            }
        }
    }

    /// <summary>
    /// Hiding also empties TextDisplay, so mirrored text, including a password, does not remain in
    /// it.
    /// </summary>
    public void SetKeyPadDisplayTextActive(bool setActive)
    {
        HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").gameObject.SetActive(setActive);
        if (!setActive)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text = string.Empty;
        }
    }

    /// <summary>
    /// Unconditional copy used by CheckKeypadDisplayText. It uses the same textType mapping and
    /// ignores unknown values.
    /// </summary>
    public void SetDisplayKeypadText(int textType)
    {
        Debug.Log("SetDisplayKeypadText: " + textType);
        if (textType == 0)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text = HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text;
        }
        else if (textType == 1)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text = HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text;
        }
        else if (textType == 2)
        {
            HelpBubblePanel.transform.Find("CreateAccountPanel/TextDisplay").GetComponent<InputField>().text = HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text;
        }
    }

    /// <summary>
    /// Forces stage 0 before showing, so the error replaces whatever page was up. Without this, the
    /// call would be read as a dismissing tap.
    /// </summary>
    public void SetErrorInfoOpenCreateAccountHelp(string errorMessage)
    {
        helpCallbackString = errorMessage;
        helpCatStage = 0;
        CreateAccountErrorUserInfo();
    }

    /// <summary>
    /// Goes through a stage method because a tap handler cannot take the message; the text waits in
    /// helpCallbackString.
    /// </summary>
    public void ShowGenericMessage(string message)
    {
        helpCallbackString = message;
        Debug.Log("ShowGenericMessage: " + helpCallbackString);
        ActivateGenericMessage();
    }

    /// <summary>
    /// At stage 0 it stores itself and opens with the message, so the next tap sees stage 1 and
    /// closes. If a message is already at stage 1 or later, the call closes the bubble instead of
    /// showing the new text.
    /// </summary>
    private void ActivateGenericMessage()
    {
        
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = ActivateGenericMessage;
            helpCatStage++;
            helpText.text = helpCallbackString;
            ToggleHelpBubble(true);
        }
        else
        {
            ToggleHelpBubble(false);
        }
    }

    //pretty much the same as shown GenericMessage except
    //the helpBubble can be closed with a tap by the user
    public void ShowGenericTapMessage(string message)
    {
        // Parks the message in helpCallbackString, logs it, and always shows it, regardless of the
        // current stage.
        helpCallbackString = message;
        Debug.Log("ShowGenericTapMessage: " + helpCallbackString);
        ActivateGenericTapMessage();
    }

    /// <summary>
    /// Ignores helpCatStage, so it always shows. The handler is the parameterless ToggleHelpBubble
    /// overload, so the next tap flips the bubble closed and resets the stage.
    /// </summary>
    private void ActivateGenericTapMessage()
    {
        HelpBubbleCallBack = ToggleHelpBubble;
        helpText.text = helpCallbackString;
        ToggleHelpBubble(true);
    }

    //If things go wrong from using our server
    public void CreateAccountErrorUserInfo()
    {
        // On the first call, maps the code in helpCallbackString to a message. Codes the user can
        // correct also disable the submit button, which CreateUserInfos re-enables on the next
        // edit. Connection failures and unknown codes switch the handler to CloseHelpBubble; the
        // rest keep this method as the handler and reach the else branch on the tap.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = CreateAccountErrorUserInfo;
            // Comparisons are exact and case-sensitive. An unrecognised code lands in the final
            // else, which shows the raw code in the message.
            if(helpCallbackString == "name_length")
            {
                helpText.text = "User name must be between 3 and 20 charaters.";
            }
            else if (helpCallbackString == "failed_userdata")
            {
                helpText.text = "Failed to retrieve player info. Some stats maybe out of sync.";
            }
            else if(helpCallbackString == "failed_link")
            {
                helpText.text = "Failed to link this device to your account. Please be sure you are connected to the internet and restart the app to attempt another link.";
            }
            else if(helpCallbackString == "Cannot resolve destination host" || helpCallbackString == "ServiceUnavailable")
            {
                helpText.text = "Failed to setup your account properly. Make sure you are connected to the internet and then restart the app.";
                // Replaces the handler stored above so the tap just closes instead of going back
                // to the login options.
                HelpBubbleCallBack = CloseHelpBubble;
            }
            else if(helpCallbackString == "DeviceAlreadyLinked")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "This device is already linked to your account.";
            }
            else if (helpCallbackString == "LinkedDeviceAlreadyClaimed")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                // Returns before the stage++ and ToggleHelpBubble below, because
                // DeviceCredentialsAlreadyLinkedHelp advances the stage and opens the bubble
                // itself.
                DeviceCredentialsAlreadyLinkedHelp();
                return;
            }
            else if(helpCallbackString == "password_length")
            {
                helpText.text = "User password must be between 6 and 100 charaters.";
            }
            else if(helpCallbackString == "AccountAlreadyLinked")
            {
                helpText.text = "That account is already linked. Please make corrections and try again, or contact support.";
            }
            else if(helpCallbackString == "EmailAddressNotAvailable")
            {
                helpText.text = "Sorry, that email is unavailable.";
            }
            else if(helpCallbackString == "AccountNotFound")
            {
                helpText.text = "Sorry, this account could not be found. Contact support if you need further help.";
            }
            else if (helpCallbackString == "AccountNotLinked" || helpCallbackString == "DeviceNotLinked")
            {
                helpText.text = "Sorry, this device or account is not currently linked.";
            }
            else if (helpCallbackString == "InvalidUsernameOrPassword")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "Invalid user name or password. Please make corrections and try again. If the problem persists, please contact support";
            }
            else if (helpCallbackString == "InvalidEmailAddress")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "Invalid email address. Please make corrections and try again.";
            }
            else if (helpCallbackString == "InvalidPassword")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "Invalid password. Please make corrections and try again.";
            }
            else if (helpCallbackString == "InvalidUsername" || helpCallbackString == "ProfaneDisplayName")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "Invalid user name. Please make corrections and try again.";
            }
            else if(helpCallbackString == "UsernameNotAvailable")
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "That user name is not available. Please make corrections and try again.";
            }
            else if (helpCallbackString == "InvalidParams")
            {
                // The raw code is appended to the message.
                helpText.text = "Failed to login or load properly. Please make corrections and try again: " + helpCallbackString + ".";
            }
            else
            {
                HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                helpText.text = "There was an error while setting up your account. " +
                    "Please make sure you are connected to the internet and restart the app. " +
                    "If the problem persists, please contact support with this error message: " + helpCallbackString + ".";
                HelpBubbleCallBack = CloseHelpBubble;
            }
            Debug.Log("ErrorUserInfo: " + helpCallbackString);
            // Opens before the increment. Opening does not reset the stage, so the stage ends at
            // 1.
            ToggleHelpBubble(true);
            helpCatStage++;
        }
        else
        {
            // Dismissing tap. It resets the stage itself, then reopens the login options through
            // CreateAccountHelp when there is no login and no stored login type above 0, and
            // otherwise closes. CreateAccountHelp sees stage 0 and keeps the bubble open with
            // ToggleHelpBubble(true).
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
            helpCatStage = 0;

            if (!PlayFabControls.PFC.IsPlayFabLoggedIn)
            {
                if (PlayerProperties.PlayerProp.myLogInInfo.logInType <= 0)
                    CreateAccountHelp();
                else
                    ToggleHelpBubble(false);
            }
            else
            {
                ToggleHelpBubble(false);
            }
        }
    }

    /// <summary>
    /// Replaces the debug text instead of appending to it, and prefixes
    /// SystemInfo.deviceUniqueIdentifier so the error can be tied to the device.
    /// </summary>
    public void DebugPrintErrorMessage(string error)
    {
        Debug.Log("DebugPrintErrorMessage: " + error);
        DebugText.text = "Device ID: " + SystemInfo.deviceUniqueIdentifier + "\n Error: " + error;
    }

    /// <summary>
    /// Submits the form according to the button label. Register: a name on the CheckUserName list
    /// closes the form and shows a tap-to-dismiss notice; otherwise a non-empty name is stored and
    /// sent with the password and email. Login: sends either the user name or the email with the
    /// password. The return at the end of the register branch means only the login path reaches
    /// ClearUserAccountPassword.
    /// </summary>
    public void SendCreateUserAccount()
    {
        //if "Register Account" check username for a match, then register account
        if (HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text == "Register Account")
        {
            string userName = HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text;
            if (CheckUserName(userName))
            {
                ToggleCreateAccount(false);
                ToggleHelpBubble(false);
                ShowGenericTapMessage("Sorry, that name is already taken.");
            }
            else
            {
                Debug.Log("My user name will be: " + userName);
                if (!string.IsNullOrEmpty(userName))
                {
                    PlayerProperties.PlayerProp.myName = userName;
                    // myName is assigned before the cut, so it keeps the full string, while the
                    // value sent is capped at 20 characters. Example: a 25-character name is sent
                    // as its first 20.
                    if (userName.Length > 20)
                        userName = userName.Substring(0, 20);
                    PlayFabControls.PFC.PlayFabAddEmailPasswordToAccount(userName,
                       HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text,
                       HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text);
                    // Disabled before the form is hidden; CreateUserInfos re-enables it on the
                    // next field edit.
                    HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount").GetComponent<Button>().interactable = false;
                    ToggleCreateAccount(false);
                    ToggleHelpBubble(false);
                }
            }
            return;
        }
        //if "User Login" check if username or email has a match, then login
        else if (HelpBubblePanel.transform.Find("CreateAccountPanel/CreateAccount/Text").GetComponent<Text>().text == "User Login")
        {
            // A non-empty user name takes precedence, so the email is used only when the name
            // field is empty.
            if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text))
            {
                PlayFabControls.PFC.LogInWithUserName(HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text,
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text);
            }
            else
            {
                PlayFabControls.PFC.PlayFabLogInWithEmail(HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text,
                HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text);
            }
            ToggleCreateAccount(false);
            ToggleHelpBubble(false);
        }
        ClearUserAccountPassword();
    }

    /// <summary>
    /// Exact, case-sensitive match against a fixed list of fourteen names, with no trimming. A
    /// lowercase or space-padded copy of a listed name returns false.
    /// </summary>
    public bool CheckUserName(string userName)
    {
        bool isMatch = false;
        if (userName == "Mico")
            isMatch = true;
        else if (userName == "Grandfather")
            isMatch = true;
        else if (userName == "Gunder")
            isMatch = true;
        else if (userName == "Ragnus")
            isMatch = true;
        else if (userName == "Akil")
            isMatch = true;
        else if (userName == "Humayra")
            isMatch = true;
        else if (userName == "Ganbataar")
            isMatch = true;
        else if (userName == "Bat-Erdene")
            isMatch = true;
        else if (userName == "Zolin")
            isMatch = true;
        else if (userName == "Icnoyotl")
            isMatch = true;
        else if (userName == "Ami")
            isMatch = true;
        else if (userName == "Soke Rin")
            isMatch = true;
        else if (userName == "Mortimer")
            isMatch = true;
        else if (userName == "Constantos")
            isMatch = true;
        return isMatch;
    }

    /// <summary>
    /// Empties name, password and email. TextDisplay is cleared separately by
    /// SetKeyPadDisplayTextActive(false).
    /// </summary>
    public void ClearUserAccountText()
    {
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserName").GetComponent<InputField>().text = string.Empty;
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text = string.Empty;
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserEmail").GetComponent<InputField>().text = string.Empty;
    }

    /// <summary>
    /// Called at the end of the login submit path so the typed password is removed from the form.
    /// </summary>
    public void ClearUserAccountPassword()
    {
        HelpBubblePanel.transform.Find("CreateAccountPanel/UserPassword").GetComponent<InputField>().text = string.Empty;
    }

    /// <summary>
    /// Unlike SetErrorInfoOpenCreateAccountHelp, this does not reset the stage. It only shows at
    /// stage 0; at any other stage the call closes the bubble.
    /// </summary>
    public void SetCreateAccountFailedHelp(string errorMessage)
    {
        helpCallbackString = errorMessage;
        CreateAccountFailedHelp();
    }

    /// <summary>
    /// Appends the raw error to the generic text and opens with the setting overload; the tap
    /// closes.
    /// </summary>
    private void CreateAccountFailedHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = CreateAccountFailedHelp;
            helpCatStage++;
            helpText.text = "Something went wrong setting up your account. Make sure you are connected to the internet " +
                "and try again. If the problem persists, please contact support and included this error message: " + helpCallbackString;
            ToggleHelpBubble(true);
        }
        else
        {
            ToggleHelpBubble(false);
        }
    }

    //generic help when there is something wrong with your log in
    public void FailedToLogInHelp()
    {
        // Opens with the setting overload, so it shows over an open bubble as long as the stage is
        // 0.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = FailedToLogInHelp;
            helpCatStage++;
            helpText.text = "Failed to log in. Make sure you are connected to the internet " +
                "and try again. You can still access single player content offline.";
            ToggleHelpBubble(true);
        }
        else
        {
            ToggleHelpBubble(false);
        }
    }

    //generic help when we tell user to login first
    public void NotLoggedInHelp()
    {
        // Single-page notice on the flipping toggle, so it expects the bubble closed on entry.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = NotLoggedInHelp;
            helpCatStage++;
            helpText.text = "You must be logged in to access this feature.";
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    //generic help when a transaction has failed
    public void GenericFailedHelp()
    {
        // Single-page transaction failure notice; the tap closes it.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = GenericFailedHelp;
            helpCatStage++;
            helpText.text = "Something went wrong in the transaction. Make sure you are " +
                "connected to the internet and try again. If the problem persists, please contact support.";
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    //generic help when a transaction needs the user to be logged in
    public void GenericNotLoggedInHelp()
    {
        // Same pattern as NotLoggedInHelp, with transaction wording.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = GenericNotLoggedInHelp;
            helpCatStage++;
            helpText.text = "You need to be logged in to start these transations.";
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    //generic help when a transaction has succeeded
    public void GenericSuccessHelp()
    {
        // The leading and trailing newlines pad the short success text vertically inside the
        // bubble.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = GenericSuccessHelp;
            helpCatStage++;
            helpText.text = "\n\t\tPurchase Success!\n";
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Single-page notice for an unaffordable item; the tap closes it.
    /// </summary>
    public void NotEnoughVanityCurrency()
    {
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = NotEnoughVanityCurrency;
            helpCatStage++;
            helpText.text = "\n\nSorry, not enough Spades currency for this item. Earn or purchase more then come back.\n\n";
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }


    //if transfers of pending currency and gold from cloud saved failed
    public void GetCouldSavedFailed()
    {
        // The transfer detail comes from helpCallbackString, which this method never sets, so a
        // caller has to store it before calling.
        if (helpCatStage == 0)
        {
            HelpBubbleCallBack = GetCouldSavedFailed;
            helpCatStage++;
            helpText.text = "Something went wrong in the transfer: " + helpCallbackString;
            ToggleHelpBubble();
        }
        else
        {
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Replaces the login and confirm panels with UnlinkPrevious, which UnLinkAccountCreateNew
    /// later hides. There is no later-stage branch, so a tap on the body re-enters at stage 1 and
    /// changes nothing; the bubble stays until that path closes it.
    /// </summary>
    public void DeviceCredentialsAlreadyLinkedHelp()
    {
        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("UnlinkPrevious").gameObject.SetActive(true);

            HelpBubbleCallBack = DeviceCredentialsAlreadyLinkedHelp;
            helpCatStage++;
            helpText.text = "This device is already linked to an account. You can unlink this device " +
                "and add this device to your account; however, the previously linked account may become " +
                "inaccessible and you will need to contact support to reclaim it.\n" +
                "You can also Continue with the previously linked account and decided if you want to keep the account or not.";
            ToggleHelpBubble(true);
        }
    }

    /// <summary>
    /// The analytics string is built from the ID and player name before the stage check, so it is
    /// written on every call, including taps that re-enter at stage 1. Shows CreateLinkedAccount,
    /// which ContinueLogin hides, and opens with the flipping toggle.
    /// </summary>
    public void DeviceAlreadyLinkedHelp()
    {
        string analyticInfo = "ID: " + PlayFabControls.PFC.PlayFabID;
        analyticInfo += "-" + PlayerProperties.PlayerProp.myName;
        CtAnalytics.CTA.analyticString = analyticInfo;

        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("CreateLinkedAccount").gameObject.SetActive(true);

            HelpBubbleCallBack = DeviceAlreadyLinkedHelp;
            helpCatStage++;
            helpText.text = "This device is already linked to an account. If this is your device then you may " +
                "continue, however, if you would like to create a new account you will be locked out of the old " +
                "account and must contact support to reclaim it.";
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Same flow as DeviceAlreadyLinkedHelp, but it also sets
    /// PlayFabControls.PFC.RecordUserCredentials on every call and relabels the linked-account
    /// button "Link Device".
    /// </summary>
    public void CredentialsDeviceAlreadyLinkedHelp()
    {
        //Record this account here before we attempt the log-in
        string analyticInfo = "ID: " + PlayFabControls.PFC.PlayFabID;
        analyticInfo += "-" + PlayerProperties.PlayerProp.myName;
        CtAnalytics.CTA.analyticString = analyticInfo;
        PlayFabControls.PFC.RecordUserCredentials = true;

        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("CreateLinkedAccount").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("CreateLinkedAccount/CreateAccount/Text").GetComponent<Text>().text = "Link Device";

            HelpBubbleCallBack = CredentialsDeviceAlreadyLinkedHelp;
            helpCatStage++;
            helpText.text = "This device is already linked to an account. If this is your device then you may " +
                "continue, however, if you would like this device linked to your account then this device will " +
                "be unlinked from the previous account.";
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Hides the link prompt and flips the bubble, which closes it and zeroes the stage when it is
    /// open, before PlayFabControls.PFC.FinishCreateAccount runs.
    /// </summary>
    public void ContinueLogin()
    {
        HelpBubblePanel.transform.Find("CreateLinkedAccount").gameObject.SetActive(false);
        ToggleHelpBubble();
        PlayFabControls.PFC.FinishCreateAccount();
    }

    /// <summary>
    /// Configures the shared ConfirmCancelPanel: shows the email field, points Confirm at
    /// SendRecoveryEmail, and points Cancel at CloseConfirmPanel with an empty string, so Cancel
    /// only closes. Runs only from stage 0 and uses the flipping toggle.
    /// </summary>
    public void CheckSendRecoveryEmail()
    {
        if(helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").gameObject.GetComponent<Text>().text = "Send Recovery Email?";
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.SetActive(true);
            // The second argument is the string the button later hands to its callback;
            // CloseConfirmPanel uses it to decide whether to send a decline.
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(SendRecoveryEmail,string.Empty);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").GetComponent<ConfirmButton>().SetupConfimButton(CloseConfirmPanel, string.Empty);
            helpText.text = "If you have lost your password, you can attempt an account recovery. An email will be sent " +
                "to your registered email with instructions on how to recover your account.";
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Same panel setup as CheckSendRecoveryEmail, but reached from the login options. It skips the
    /// stage check, leaves the bubble's visibility as it is, hides the login options, and Cancel
    /// returns to them through BackToDefaultLogIn.
    /// </summary>
    public void OpenSendRecoveryEmailFromHelp()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").gameObject.GetComponent<Text>().text = "Send Recovery Email?";
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(SendRecoveryEmail, string.Empty);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").GetComponent<ConfirmButton>().SetupConfimButton(BackToDefaultLogIn, string.Empty);
        helpText.text = "If you have lost your password, you can attempt an account recovery. An email will be sent " +
            "to your registered email with instructions on how to recover your account.";
        HelpBubblePanel.transform.Find("DefaultLoginOptions").gameObject.SetActive(false);
    }

    /// <summary>
    /// The string parameter only matches the confirm button's callback shape and is not read.
    /// </summary>
    public void BackToDefaultLogIn(string nothing)
    {
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
        BackToLoginOptions();
    }

    /// <summary>
    /// Closes through DisableConfirmPanel first, then reopens on the login options only when not
    /// logged in. The email is sent only if the field is non-empty; an empty field sends nothing
    /// and shows no message.
    /// </summary>
    public void SendRecoveryEmail(string msg)
    {
        DisableConfirmPanel();
        if (!PlayFabControls.PFC.IsPlayFabLoggedIn)
        {
            ToggleHelpBubble(true);
            BackToLoginOptions();
        }
        else
        {
            ToggleHelpBubble(false);
        }
        if (!string.IsNullOrEmpty(HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.GetComponent<InputField>().text))
        {
            PlayFabControls.PFC.SendRecoveryEmail(HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.GetComponent<InputField>().text);
        }
    }

    /// <summary>
    /// Hides the email field the recovery prompt may have left showing and reuses the confirm
    /// panel. Cancel passes "nojoin", which makes CloseConfirmPanel send a GI decline. Runs only
    /// from stage 0.
    /// </summary>
    public void ConfirmJoinFriendsRoom(string friendID, string friendName)
    {
        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").gameObject.GetComponent<Text>().text = "Join Game?";
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").GetComponent<ConfirmButton>().SetupConfimButton(CloseConfirmPanel, "nojoin");
            // The confirm button passes the room owner's chat ID through as the string argument.
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(DoJoinFriendsRoom, friendID);
            helpText.text = friendName + " has asked you to join their game.";
            ToggleHelpBubble(true);
        }
    }

    /// <summary>
    /// Cancel passes "nofriend", which sends an FR decline. Confirm goes to DoAcceptFriendRequest,
    /// which sends an FC message carrying this player's name.
    /// </summary>
    public void ConfirmAddFriend(string friendID, string friendName)
    {
        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").gameObject.GetComponent<Text>().text = "Add Freind?";
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").GetComponent<ConfirmButton>().SetupConfimButton(CloseConfirmPanel, "nofriend");
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(DoAcceptFriendRequest, friendID);
            helpText.text = friendName + " has asked to be friends.";
            ToggleHelpBubble(true);
        }
    }

    /// <summary>
    /// Sends a YES reply tagged GI to the given ID, then closes the panel and the bubble.
    /// </summary>
    private void DoJoinFriendsRoom(string roomOwnersID)
    {
        Debug.Log("Joining friends room: " + roomOwnersID);
        CT_Chat.ChatInstance.SendPlayerRequest(roomOwnersID, "YES", "GI");
        DisableConfirmPanel();
    }

    /// <summary>
    /// Replies with the local player's name under the FC tag, then closes the panel and the bubble.
    /// </summary>
    private void DoAcceptFriendRequest(string friendID)
    {
        CT_Chat.ChatInstance.SendPlayerRequest(friendID, PlayerProperties.PlayerProp.myName, "FC");
        DisableConfirmPanel();
    }

    /// <summary>
    /// With 0 or fewer tickets it shows a message and stops before the confirm panel; that message
    /// itself only appears at stage 0. Otherwise the prompt is shown, from stage 0 only.
    /// </summary>
    public void WatchAddForReward()
    {
        if(PlayerProperties.PlayerProp.AdsRewardTickets <= 0)
        {
            HB.ShowGenericMessage("You have no more Ad Tickets. Check back later.");
            return;
        }

        if (helpCatStage == 0)
        {
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/EmailInputField").gameObject.SetActive(false);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").gameObject.GetComponent<Text>().text = "Earn Reward?";
            HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").GetComponent<ConfirmButton>().SetupConfimButton(CloseConfirmPanel, "close");
            HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(DoWatchAd, string.Empty);
            helpText.text = "Watch an Ad to earn a Reward";
            ToggleHelpBubble(true);
        }
    }

    /// <summary>
    /// Checks HasRewardTicket again at confirm time and shows the rewarded ad only if it is true.
    /// The panel closes either way, with an empty msg so no decline is sent.
    /// </summary>
    private void DoWatchAd(string watchAd)
    {
        if(PlayerProperties.PlayerProp.HasRewardTicket)
        {
            CT_UnityAdsMainMenu.MainMenuAds.ShowRewardedAd();
        }

        CloseConfirmPanel(string.Empty);
    }

    /// <summary>
    /// Only "nojoin" and "nofriend" send a NO reply, tagged GI or FR. Other values, such as "close"
    /// or an empty string, just close.
    /// </summary>
    public void CloseConfirmPanel(string msg)
    {
        Debug.Log("CloseConfirmPanel: " + msg);
        if (msg == "nojoin")
        {
            CT_Chat.ChatInstance.SendRoomConverseMessage("NO", "GI");
        }
        else if (msg == "nofriend")
        {
            CT_Chat.ChatInstance.SendRoomConverseMessage("NO", "FR");
        }
        DisableConfirmPanel();
    }

    /// <summary>
    /// Closes the bubble first, which zeroes helpCatStage, then hides the confirm panel.
    /// </summary>
    public void DisableConfirmPanel()
    {
        ToggleHelpBubble(false);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
    }

    //this is mainly used in debugging
    public void DebugMainMenu()
    {
        // Disconnects the chat instance.
        CT_Chat.ChatInstance.DisconnectChat();
    }

    /// <summary>
    /// Reconfigures the shared confirm panel: shows its extra Button, gives it a green title and
    /// hides Cancel so agreeing is the only choice. AgreeTermsOfUse restores each of these, so the
    /// two methods must change together.
    /// </summary>
    public void ShowAgreeTermsOfUse()
    {
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Button").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").GetComponent<Text>().text = "Terms of Use and Privacy Policy";
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").GetComponent<Text>().color = Color.green;
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/ConfirmButton").GetComponent<ConfirmButton>().SetupConfimButton(AgreeTermsOfUse, string.Empty);
        helpText.text = "By continuing you verify that you are 13 years old or older and you agree to our Terms of Use and Privacy Policy.";
        ToggleHelpBubble(true);
    }

    /// <summary>
    /// After the defaults are restored, closing the bubble resets the stage to 0. That is what lets
    /// CreateAccountHelp pass its stage check and reopen the bubble on the login options.
    /// </summary>
    public void AgreeTermsOfUse(string svalue)
    {
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Button").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel").gameObject.SetActive(false);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/OptionsPanel/CancelButton").gameObject.SetActive(true);
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").GetComponent<Text>().text = string.Empty;
        HelpBubblePanel.transform.Find("ConfirmCancelPanel/Text").GetComponent<Text>().color = Color.black;
        ToggleHelpBubble(false);
        helpText.text = string.Empty;
        CreateAccountHelp();
    }

    /// <summary>
    /// Opens a fixed web page through Application.OpenURL.
    /// </summary>
    public void LinksToTermsOfUse()
    {
        Application.OpenURL("https://www.gamestudio.example/terms-of-use");
    }
}
