/*
 * Drives one seat's name label and avatar panel at the card table. setPlayerName or
 * SetupPlayerAvatar fill CharacterArray with a normal and a talking sprite and put the normal one
 * on imagePanel. opponentIsTalking, TurnOnTalking and TurnOffTalking later swap the image between
 * those two slots. PosID ties the widget to a seat: GetPlayerID matches it against the dealer's
 * players' GuiPos, and in cutthroat mode it picks which indicator and summary slot receive the
 * avatar. AdjustForNotch shifts the panel sideways, and Awake applies that shift once for the
 * Player2 widget when the saved notch preference is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
    public GameObject imagePanel;
    /// <summary>
    /// Name from the last setPlayerName call, returned unchanged by GetPlayerName.
    /// </summary>
    private string characterName;
    private int posID;
    [SerializeField] private Text nickName;
    [SerializeField] private Text fullName;
    [SerializeField] private Text title;
    [SerializeField] private Text bioStory;
    public Sprite[] CharacterArray = new Sprite[2];             //0=normal charracter, 1= talking
    /// <summary>
    /// Set by setPlayerName and by SetupPlayerAvatar when local; while true, opponentIsTalking
    /// leaves the sprite alone.
    /// </summary>
    private bool IsHuman;
    public string GetPlayerName()
    {
        return characterName;
    }

    public int PosID
    {
        get
        {
            return posID;
        }
        set
        {
            posID = value;
        }
    }

    /// <summary>
    /// Returns the PlayFabID of the first player in Dealer.CardDealer.gamePlayers whose GuiPos
    /// equals PosID, or an empty string when none matches.
    /// </summary>
    public string GetPlayerID()
    {
        for (int i = 0; i < Dealer.CardDealer.gamePlayers.Length; i++)
        {

            if (Dealer.CardDealer.gamePlayers[i].GuiPos == PosID)
            {
                return Dealer.CardDealer.gamePlayers[i].PlayFabID;
            }
        }
        return string.Empty;
    }
    private void Awake()
    {
        // Only the Player2 widget in cutthroat mode reacts, and only when the saved "notch"
        // preference is exactly "y"; a missing key or any other value leaves the layout as placed.
        if (LevelManager.LM.IsAtCutthroat && name == "Player2")
        {
            if( PlayerPrefs.HasKey("notch"))
            {
                if( PlayerPrefs.GetString("notch") == "y")
                {
                    AdjustForNotch(true);
                }
            }
        }
    }

    /// <summary>
    /// Moves the panel 76 units along x, right when adjust is true and left when false; cutthroat
    /// mode moves the grandparent transform, other modes the parent. Shifts add up, so two calls
    /// with true move it 152 units.
    /// </summary>
    public void AdjustForNotch( bool adjust )
    {
        if (LevelManager.LM.IsAtCutthroat)
        {
            if (adjust)
            {
                Debug.Log("Moving transform: "+ gameObject.transform.parent.parent.name);
                gameObject.transform.parent.parent.position = new Vector3(gameObject.transform.parent.parent.position.x + 76f, gameObject.transform.parent.parent.position.y,gameObject.transform.parent.parent.position.z);
            }
            else
            {
                Debug.Log("Moving transform: " + gameObject.transform.parent.parent.name);
                gameObject.transform.parent.parent.position = new Vector3(gameObject.transform.parent.parent.position.x - 76f, gameObject.transform.parent.parent.position.y,gameObject.transform.parent.parent.position.z);
            }
        }
        else
        {
            if (adjust)
            {
                gameObject.transform.parent.position = new Vector3(gameObject.transform.parent.position.x + 76f, gameObject.transform.parent.position.y, gameObject.transform.parent.position.z);
            }
            else
            {
                gameObject.transform.parent.position = new Vector3(gameObject.transform.parent.position.x - 76f, gameObject.transform.parent.position.y, gameObject.transform.parent.position.z);
            }
        }
    }

    /// <summary>
    /// Sets the label, stored name and PosID, then picks sprites: human seats 2 and 3 get the
    /// Multi_1 and Multi_2 panels, and non-human seats load OpponentPanels/Avatars/&lt;name&gt;,
    /// with "Grandfather" loading Mortimer. Both slots get the same sprite, so a talking swap shows
    /// no visible change.
    /// </summary>
    public void setPlayerName(string myName, int playerPos = -1, bool human = false)
    {
        IsHuman = human;
        Text name = GetComponent<Text>();
        name.text = myName;
        characterName = myName;
        PosID = playerPos;
        // Logs an error for an empty name, or for "You" on a seat not marked human, but carries on
        // with the setup.
        if (myName == string.Empty ||  ( myName == "You" && human == false ) )
        {
            Debug.LogError("myName == nothing: "+myName);
        }

        bool avatarReplaced = true;
        // With cutthroat debug on, the avatar panel is hidden and no sprite is loaded.
        if (LevelManager.LM.IsAtCutthroat && Game.DebugMe)
        {
            avatarReplaced = false;
            imagePanel.SetActive(false);
            return;
        }

        //This is the logic to use Multi_1-2 also known as character panels
        if (human)
        {
            avatarReplaced = false;
            // Seat 1 keeps the sprites it already had; a human seat other than 1, 2 or 3 also
            // keeps its array but still has slot 0 pushed onto the image.
            if (PosID != 1)
            {
                if( PosID == 2 )
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Multi_1");
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Multi_1");
                }
                else if (PosID == 3)
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Multi_2");
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Multi_2");
                }

                imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
            }
        }

        // Reached only for non-human seats, since the human branch clears avatarReplaced; this is
        // the only branch that checks imagePanel for null.
        if (imagePanel != null && avatarReplaced)
        {
            if(myName == "Grandfather")
            {
                CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars/Mortimer");
                CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars/Mortimer");
            }
            else
            {
                CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars/" + myName);
                CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars/" + myName);
            }
            imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
        }
    }

    /// <summary>
    /// Loads sprites for an avatar key such as "kate_2": the text before the first underscore names
    /// the sprite and the suffix picks the folder, here OpponentPanels/Avatars2/kate. A null, empty
    /// or "Default" key leaves the sprites unchanged. With local set, the seat is marked human and
    /// placed at PosID 1 first.
    /// </summary>
    public void SetupPlayerAvatar(string avatarName, bool local = false)
    {
        Debug.Log("}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}Attempting setup for :" + avatarName+ " posID: "+posID);

        if (local)
        {
            IsHuman = true;
            PosID = 1;
        }
        try
        {
 
            if (!string.IsNullOrEmpty(avatarName) && avatarName != "Default")
            {
                string newAvatarName = avatarName;

                if (avatarName.Contains("_"))//name is of the format kate_1
                {
                    int index = avatarName.IndexOf("_");
                    newAvatarName = avatarName.Substring(0, index);
                }



                Debug.Log("}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}}Attempting setup for :" + newAvatarName + " from avatarName: " + avatarName);

                // Suffixes are tested in the order _1, _2, _3 anywhere in the key, so the first
                // match wins; keys with none fall back to OpponentPanels/Avatars.
                if ( avatarName.Contains("_1") )
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars1/" + newAvatarName);
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars1/" + newAvatarName);
                }
                else if ( avatarName.Contains("_2") )
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars2/" + newAvatarName);
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars2/" + newAvatarName);
                }
                else if ( avatarName.Contains("_3") )
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars3/" + newAvatarName);
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars3/" + newAvatarName);
                }
                else
                {
                    CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/Avatars/" + newAvatarName);
                    CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/Avatars/" + newAvatarName);
                }
                imagePanel.GetComponent<Image>().sprite = CharacterArray[0];

                // The taunt indicator is indexed from 0, hence PosID - 1, while the game summary
                // takes PosID as is.
                if (LevelManager.LM.IsAtCutthroat)
                {
                    PlayerTaunts.PlayerVoices.SetIndicatorImage(CharacterArray[0], PosID - 1);
                    Game.CardGame.SetUpSummaryImages(CharacterArray[0], PosID);
                }
            }



        }
        catch(System.Exception error)
        {
            // Any exception in the block above lands here, logs the key, falls back to the Multi_0
            // panel and repeats the cutthroat indicator and summary updates with it.
            Debug.LogError("Failed to find avatarName: " + avatarName+" /"+error.Message);
            //Use Default
            avatarName = "Multi_0";
            CharacterArray[0] = Resources.Load<Sprite>("OpponentPanels/" + avatarName);
            CharacterArray[1] = Resources.Load<Sprite>("OpponentPanels/" + avatarName);
            imagePanel.GetComponent<Image>().sprite = CharacterArray[0];

            if (LevelManager.LM.IsAtCutthroat)
            {
                PlayerTaunts.PlayerVoices.SetIndicatorImage(CharacterArray[0], PosID - 1);
                Game.CardGame.SetUpSummaryImages(CharacterArray[0], PosID);
            }
        }
    }

    /// <summary>
    /// Shows a profile picture in place of the avatar by disabling the base Image and showing the
    /// FacebookImage and FacebookFrame children of imagePanel, so both children must exist.
    /// CharacterArray is left as it was.
    /// </summary>
    public void SetFBImage(Sprite iSprite)
    {
        imagePanel.GetComponent<Image>().enabled = false;
        imagePanel.transform.Find("FacebookImage").GetComponent<Image>().sprite = iSprite;
        imagePanel.transform.Find("FacebookImage").gameObject.SetActive(true);
        imagePanel.transform.Find("FacebookFrame").gameObject.SetActive(true);

        if (LevelManager.LM.IsAtCutthroat)
        {
            Game.CardGame.SetUpSummaryImages(iSprite, PosID);
        }
    }
	
    /// <summary>
    /// Shows slot 1 while value is true and slot 0 otherwise, never for human seats. During the
    /// single-player tutorial, while a tutorial player speaks, the seat reported as speaking keeps
    /// its current sprite; for example PosID 2 stays unchanged while Pos2Speaking is true.
    /// </summary>
    public void opponentIsTalking(bool value)
    {
        if(IsHuman)
        {
           return;
        }
        if(value)
            imagePanel.GetComponent<Image>().sprite = CharacterArray[1];
        else
        {
            if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL && Tutorial.tutorialPanel != null && Tutorial.tutorialPanel.IsPlayerSpeaking())
            {
                if (Tutorial.tutorialPanel.Pos2Speaking())
                {
                    if (PosID != 2)
                        imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
                }
                else if (Tutorial.tutorialPanel.Pos3Speaking())
                {
                    if (PosID != 3)
                        imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
                }
                else
                    imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
            }
            else
                imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
        }
    }

    /// <summary>
    /// This and TurnOnTalking ignore IsHuman and the tutorial state, unlike opponentIsTalking.
    /// </summary>
    public void TurnOffTalking()
    {
        imagePanel.GetComponent<Image>().sprite = CharacterArray[0];
    }

    public void TurnOnTalking()
    {
        imagePanel.GetComponent<Image>().sprite = CharacterArray[1];
    }

    public void setUpPlayerBio(bool skipPanel = false)
    {

        return;
    }

    public void TestButton()
    {
        Debug.Log("Hello");
    }
}
