/*
 * Loads XML story data and runs a paged story panel for a card game. storyBoardBook deserializes a
 * book of page definitions from a Resources text asset. StoryBoard fills the static QUEST_STRINGS
 * queue with side-quest texts, then shows them two strings per page, with each slot holding either
 * plain text or an image marker that names a sprite to load. setupStoryBoard prepares the first
 * page after a game and SetUpReadStory prepares it for rereading. continueStory draws every later
 * page and rewires the back, forward and skip buttons to call it again with neighbouring indices.
 * Closing either just hides the panel on the start screen or, in a game, waits on PlayFab and then
 * ends the tournament or returns to dealer choice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Linq; 
using static CardSoundFX;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Root element StoryBoardBook holds a StoryBoards list whose StoryBoard items become
/// storyBoardPages entries.
/// </summary>
[XmlRootAttribute("StoryBoardBook")]
public class storyBoardBook
{
    
    [XmlArray("StoryBoards")]
    [XmlArrayItem("StoryBoard")]
	public storyBoardPages[] StoryBoardPages;
	
	// Load the StoryBoard from a Resources file
	public static storyBoardBook Load (string fileLocation)
	{
        
        // Reads the named TextAsset from Resources and deserializes its text; if no asset exists
        // at fileLocation, Resources.Load returns null and reading _xml.text throws before any XML
        // is parsed.
        XmlSerializer serializer = new XmlSerializer (typeof(storyBoardBook));
		TextAsset _xml = (TextAsset)Resources.Load (fileLocation, typeof(TextAsset));
		
		StringReader stringReader = new StringReader (_xml.text);
		
		XmlTextReader reader = new XmlTextReader (stringReader);
		// With the resolver set to null, the reader does not fetch external DTDs or entities that
		// the XML refers to.
		reader.XmlResolver = null;
		return serializer.Deserialize (reader) as storyBoardBook;
	}
}

/// <summary>
/// One StoryBoard element: the plain string and int fields map to child elements of the same name,
/// and the three arrays are read from the wrapper elements named in their attributes.
/// </summary>
public class storyBoardPages {
    public string spriteLocation;
    public int spriteSizeX;
    public int spriteSizeY;
    public string topSpriteLocation;

    [XmlArray("StoryImages")]
    [XmlArrayItem("storyImage")]
    public string[] StoryImages;

    [XmlArray("IntroRecordings")]
    [XmlArrayItem("Recording")]
    public string[] IntroRecordings;

    [XmlArray("StoryTexts")]
    [XmlArrayItem("storyText")]
    public string[] StoryTexts;
    public string LevelRulesText;
 
}





/// <summary>
/// Pages through QUEST_STRINGS two entries at a time: index 2k is the first slot and 2k+1 the
/// second slot of page k+1. An entry beginning IMAGE, INTROIMAGE or TOPIMAGE is a marker whose text
/// after the first colon is a sprite path for Resources.Load.
/// </summary>
public class StoryBoard : MonoBehaviour {
    // Attributes for the storyboard
    
    [SerializeField]
    private Sprite[] StorySprites;
    /// <summary>
    /// StoryText1 shows a page's first slot and StoryText2 its second; each is emptied when its
    /// slot holds an image marker, and StoryText2 also when the slot is missing.
    /// </summary>
    [SerializeField]
    Text StoryText1;
    [SerializeField]
    Text StoryText2;
    /// <summary>
    /// Handlers are stored so they can be re-added after RemoveAllListeners; every page reassigns
    /// them with its own page index captured.
    /// </summary>
    UnityEngine.Events.UnityAction storyBoardForward;
    UnityEngine.Events.UnityAction storyBoardBack;
    /// <summary>
    /// Set by setupStoryBoard; chooses the last-page forward sprite and, in CheckIfTourneyOver,
    /// whether closing ends the tournament or returns to dealer choice.
    /// </summary>
    bool isTourneyOver;

    /// <summary>
    /// Page count shown as the denominator of the progress text; SetUpReadStory also takes zero to
    /// mean the reread queue has not been built yet.
    /// </summary>
    int storyLength;
    /// <summary>
    /// -1 means no rate-app prompt; any other value from setupStoryBoard is passed to ShowRateApp
    /// when a finished tournament closes.
    /// </summary>
    int rateAppText = -1;
    UnityEngine.Events.UnityAction storyBoardSkip;

    /// <summary>
    /// Button art comes from StorySprites: index 0 for a disabled back, 1 for an active back, 2 for
    /// forward to a next page, and 3 or 4 for forward on the last page, with 4 used when
    /// isTourneyOver is set and on the start screen.
    /// </summary>
    [SerializeField]
	Button ForwardButton;
	[SerializeField]
	Button BackButton;
    [SerializeField]
    Button SkipButton;
    
    /// <summary>
    /// Static, so every StoryBoard instance shares one queue. Pages read it by index through
    /// ToArray and nothing here dequeues it; it is emptied only by Clear or replaced when
    /// SetUpReadStory rebuilds it.
    /// </summary>
    public static Queue<string> QUEST_STRINGS;
    
    /// <summary>
    /// StoryImageLarge1 shows IMAGE markers from either slot; StoryImageLarge2 is only ever hidden
    /// by this class.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Image StoryImageLarge1;
    [SerializeField]
    UnityEngine.UI.Image StoryImageLarge2;
    /// <summary>
    /// IntroImage and TopIntroImage display INTROIMAGE and TOPIMAGE markers, and only while
    /// LevelManager reports the start screen.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Image IntroImage;
    [SerializeField]
    UnityEngine.UI.Image TopIntroImage;

    public static int[] victoryCounts;

	/// <summary>
	/// Set by setupStoryBoard and cleared only by closeDebugStoryBoard; ShouldShowStoryBoard reads
	/// it to decide whether to activate the panel.
	/// </summary>
	public bool shouldShowStoryBoard;

    void Awake()
    {
    
    }


public void Start(){

		Debug.Log("StoryBoard nameeeeeeeeeeeeeeeeee: "+this.name);
}

	public void DebugSetUpStoryCompletes(){

    PlayerProperties.PlayerProp.setLevelQuests();
		}
	/// <summary>
	/// Builds the reread queue from the CT_Story_Events side-quest book when storyLength is zero,
	/// then shows its first page; with a non-zero storyLength it shows the queue as it stands
	/// without rebuilding.
	/// </summary>
	public void SetUpReadStory()
	{
		if (storyLength == 0)
		{
            sideQuestBook SideQuests = sideQuestBook.Load("CT_Story_Events");
            QUEST_STRINGS = new Queue<string>();
            int loopNum = 0;
            bool allIntro = true;
			// The first pass adds every page's completed texts, each page counting as its text
			// count halved, at least one: 5 texts count as 2 pages and 0 texts as 1. allIntro
			// stays true only when every PrereqQuest is INTRO.
			for (int i = 0; i < SideQuests.SideQuestPages.Length; i++)
			{
                if (SideQuests.SideQuestPages[i].PrereqQuest != "INTRO")
                {
                    storyLength += Math.Max(SideQuests.SideQuestPages[i].CompleteStoryTexts.Length / 2,1);
                    allIntro = false;
                    stackQuestStories(true, false, SideQuests.SideQuestPages[i]);
                }
                else if (SideQuests.SideQuestPages[i].PrereqQuest == "INTRO")
                {
                    storyLength += Math.Max(SideQuests.SideQuestPages[i].CompleteStoryTexts.Length / 2, 1);
                    
                    stackQuestStories(true, false, SideQuests.SideQuestPages[i]);
                }
                

                if (SideQuests.SideQuestPages[i].PrereqQuest != "INTRO")
                {
                    loopNum++;
                }
            }
            // When every page is an INTRO page and PlayerProperties.GRANDFATHER is set, the first
            // pass is discarded and rebuilt. Only pages whose StoryLevel is at or below
            // SINGLE_PLAYER_LEVEL and whose numeric level is below 5 are kept.
            if (allIntro && PlayerProperties.GRANDFATHER)
            {
                Debug.Log("allIntro StoryBoard.QUEST_STRINGS.Count: " + StoryBoard.QUEST_STRINGS.Count);
                QUEST_STRINGS.Clear();
                storyLength = 0;
                for (int i = 0; i < SideQuests.SideQuestPages.Length; i++)
                {
                    // Enum.Parse throws if a page's StoryLevel text is not a StoryLevel name,
                    // which stops the whole build.
                    PlayerProperties.StoryLevel questLevel = (PlayerProperties.StoryLevel)Enum.Parse(typeof(PlayerProperties.StoryLevel), SideQuests.SideQuestPages[i].StoryLevel);
                    if (questLevel <= PlayerProperties.SINGLE_PLAYER_LEVEL && (int)questLevel < 5)
                    {
                       
                        // Non-INTRO pages also need a level strictly below the player's and
                        // approval from CanShowDefaultStory, and then get a random win or lose
                        // intro via stackGenericStories.
                        if (SideQuests.SideQuestPages[i].PrereqQuest != "INTRO" && questLevel < PlayerProperties.SINGLE_PLAYER_LEVEL)
                        {
                           
                            if (CanShowDefaultStory(questLevel, SideQuests.SideQuestPages[i].EventID))
                            {
                                storyLength += Math.Max(SideQuests.SideQuestPages[i].CompleteStoryTexts.Length / 2, 1);
                                stackGenericStories(SideQuests.SideQuestPages[i]);
                            }
                        }
                        else if (SideQuests.SideQuestPages[i].PrereqQuest == "INTRO")
                        {
                            storyLength += Math.Max(SideQuests.SideQuestPages[i].CompleteStoryTexts.Length / 2, 1);
                            
                            stackQuestStories(true, false, SideQuests.SideQuestPages[i]);
                        }
                    }
                    if (SideQuests.SideQuestPages[i].PrereqQuest != "INTRO")
                    {
                        loopNum++;
                    }
                }
                // Progress starts at page 1; nothing is shown when the rebuilt queue came out
                // empty.
                if (StoryBoard.QUEST_STRINGS.Count > 0)
                {
                    gameObject.transform.Find("StoryBoardAnimate/SkipButton/ProgressText").GetComponent<Text>().text = "1/" + storyLength;
                    ShowReadFullStory();
                }
            }
            else if (StoryBoard.QUEST_STRINGS.Count > 0)
            {
                gameObject.transform.Find("StoryBoardAnimate/SkipButton/ProgressText").GetComponent<Text>().text = "1/" + storyLength;
                ShowReadFullStory();
            }
        }
        else
        {
            // A non-zero storyLength means the queue was built earlier, so it is shown again
            // unchanged.
            gameObject.transform.Find("StoryBoardAnimate/SkipButton/ProgressText").GetComponent<Text>().text = "1/" + storyLength;
            ShowReadFullStory();
        }
      
    }

    /// <summary>
    /// Returns false for every level and event ID.
    /// </summary>
    bool CanShowDefaultStory(PlayerProperties.StoryLevel questLevel, string eventID)
    {
        return false;
    }

    /// <summary>
    /// Activates the panel when setupStoryBoard has flagged it, then reports the flag; with the
    /// flag unset, the panel's active state is left alone.
    /// </summary>
    public bool ShouldShowStoryBoard()
    {
        if (shouldShowStoryBoard == true)
        {
            gameObject.SetActive(true);
        }
        return shouldShowStoryBoard;
    }
    // Function to display the storyboard
    private void ShowReadFullStory()
{
        // The debug exit control is revealed only at the Cutthroat level with Game.DebugMe set.
        if (LevelManager.LM.IsAtCutthroat && Game.DebugMe)
        {
            transform.Find("StoryBoardAnimate/DebugExit").gameObject.SetActive(true);
        }

		// Play a sound effect and hide the second image
		SoundFXPlayer.PlaySoundFX (GameSoundFX.SOUND_FX_STORYBOARD_OPEN);
		StoryImageLarge2.enabled = false;

		// The queue is copied to an array so pages can be read by index; questArray[0] is always
		// put in StoryText1 as text, even if it is a marker.
		string[] questArray = QUEST_STRINGS.ToArray ();

        StoryText1.text = questArray [0];		
		string TextImageTwo = "NONE";
        string ImageType = "NONE";
		// If the quest text contains image info, decode it
        if (questArray.Length > 1 && (questArray[1].StartsWith("IMAGE") || questArray[1].StartsWith("INTROIMAGE") || questArray[1].StartsWith("TOPIMAGE")))
        {
			if(questArray [1].StartsWith("INTROIMAGE"))
            {
				ImageType = "IMAGEINTRO";
            }
			else if(questArray [1].StartsWith("TOPIMAGE"))
            {
				ImageType = "IMAGETOP";
            }
			else
            {
				ImageType = "IMAGE";
            }
			
			// The sprite path is everything after the first colon, so IMAGE:path yields path; with
			// no colon, IndexOf gives -1 and the whole string is used.
			TextImageTwo = questArray [1].Substring (questArray [1].IndexOf (":") + 1);
		}

		// If there is no image in this second quest string, just display this string in the second text
		// otherwise decode the image string and display it
		if (ImageType == "NONE" && questArray.Length > 1) {
			StoryText2.text = questArray [1];
			StoryImageLarge1.enabled = false;
		} else {
            // Only plain IMAGE markers load into StoryImageLarge1 here; INTROIMAGE and TOPIMAGE in
            // the second slot leave it as it was and just blank StoryText2.
            if (ImageType != "NONE") {
				if (ImageType == "IMAGE") {
					StoryImageLarge1.sprite = Resources.Load<Sprite> (TextImageTwo);
					StoryImageLarge1.enabled = true;
				}
			} else {
				StoryImageLarge1.enabled = false;
			}
			StoryText2.text = string.Empty;
		}

		// By default, the back button is disabled
		BackButton.interactable = false;
		BackButton.image.sprite = StorySprites[0];

		// More than two strings means a second page exists, so forward goes to index 2; otherwise
		// forward closes the board.
		if (QUEST_STRINGS.Count > 2) {
			storyBoardForward = delegate{continueStory(2);};
			ForwardButton.image.sprite = StorySprites[2];
			// Listeners are removed first so that repeated setups do not stack several handlers on
			// the same button.
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener(storyBoardForward);
		} else {
			storyBoardForward = delegate{closeStoryBoard();};
			if(isTourneyOver)
				ForwardButton.image.sprite = StorySprites[4];
			else
				ForwardButton.image.sprite = StorySprites[3];
			ForwardButton.onClick.RemoveAllListeners();
			ForwardButton.onClick.AddListener(storyBoardForward);
		}

		// Display the storyboard
		this.gameObject.SetActive(true);

	}

    /// <summary>
    /// Single-page panel saying there is nothing to reread yet; forward closes through
    /// closeStoryBoard, which on the start screen only hides the panel.
    /// </summary>
    private void ShowStoryHelp()
    {
        // Play a sound effect and hide the second image
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_STORYBOARD_OPEN);
        StoryImageLarge2.enabled = false;

        StoryText1.text = "Return here to reread the story once you’ve completed a game and unlocked a story event.";
        StoryText2.text = string.Empty;
       
        StoryImageLarge1.enabled = false;

        IntroImage.enabled = false;
        TopIntroImage.enabled = false;

        // By default, the back button is disabled
        BackButton.interactable = false;
        BackButton.image.sprite = StorySprites[0];

        
            storyBoardForward = delegate { closeStoryBoard(); };
            
            ForwardButton.image.sprite = StorySprites[4];
            ForwardButton.onClick.RemoveAllListeners();
            ForwardButton.onClick.AddListener(storyBoardForward);


        // Display the storyboard
        this.gameObject.SetActive(true);

    }

	/// <summary>
	/// Appends one quest's completed or failed texts to QUEST_STRINGS, prefixing only the first
	/// text with the win or lose intro chosen by gameWin. An empty intro adds no prefix, and an
	/// empty text list adds nothing at all, intro included.
	/// </summary>
	void stackQuestStories(bool questComplete, bool gameWin, sideQuestPages SideQuestPages)
	{
        string introtext = string.Empty;
        if (gameWin && SideQuestPages.WinIntroText != string.Empty)
        {
            introtext = SideQuestPages.WinIntroText;
        }
        else if (!gameWin && SideQuestPages.LoseIntroText != string.Empty)
        {
            introtext = SideQuestPages.LoseIntroText;
        }

		// questComplete chooses CompleteStoryTexts over FailedStoryTexts; every call in this class
		// passes true.
		if (questComplete) {
			for (int j = 0; j < SideQuestPages.CompleteStoryTexts.Length; j++)
			{
                if (j == 0)
                {
                    QUEST_STRINGS.Enqueue(introtext + SideQuestPages.CompleteStoryTexts[j]);
                }
                else
                {
                    QUEST_STRINGS.Enqueue(SideQuestPages.CompleteStoryTexts[j]);
                }
			}
		} else {
            for (int j = 0; j < SideQuestPages.FailedStoryTexts.Length; j++)
            {
                if (j == 0)
                {
                    QUEST_STRINGS.Enqueue(introtext + SideQuestPages.FailedStoryTexts[j]);
                }
                else
                {
                    QUEST_STRINGS.Enqueue(SideQuestPages.FailedStoryTexts[j]);
                }
            }
		}
	}


    void stackGenericStories(sideQuestPages SideQuestPages)
    {
       
        string introtext = string.Empty;
        // Same stacking as stackQuestStories for completed texts, but the win or lose intro is
        // picked at random.
        bool gameWin = getRandomTrueFalse();
        if (gameWin && SideQuestPages.WinIntroText != string.Empty)
        {
            introtext = SideQuestPages.WinIntroText;
        }
        else if (!gameWin && SideQuestPages.LoseIntroText != string.Empty)
        {
            introtext = SideQuestPages.LoseIntroText;
        }
        for (int j = 0; j < SideQuestPages.CompleteStoryTexts.Length; j++)
        {
            if (j == 0)
            {
                QUEST_STRINGS.Enqueue(introtext + SideQuestPages.CompleteStoryTexts[j]);
            }
            else
            {
                QUEST_STRINGS.Enqueue(SideQuestPages.CompleteStoryTexts[j]);
            }
        }
     
    }

    // Display the end of tournament storyboard
    public void setupStoryBoard(bool tourneyOver, bool customGame, int rateapp)
    {
        // Prepares the end-of-game panel from whatever QUEST_STRINGS already holds, without
        // activating it; shouldShowStoryBoard is set so ShouldShowStoryBoard can show it later.
        // With customGame true, only the flags, sound and hidden image are set and no page is
        // drawn.
        rateAppText = rateapp;
        ButtonManager.BM.isAnyMenuActive = true;

        // Play a sound effect and hide the second image
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_STORYBOARD_OPEN);
        isTourneyOver = tourneyOver;
        StoryImageLarge2.enabled = false;
        if (!customGame)
        {
            string[] questArray = QUEST_STRINGS.ToArray();
            // Page count is the string count halved, at least one: 6 strings give 3 and a single
            // string gives 1.
            storyLength = Math.Max(questArray.Length / 2, 1);
            gameObject.transform.Find("StoryBoardAnimate/SkipButton/ProgressText").GetComponent<Text>().text = "1/" + storyLength;
            StoryText1.text = questArray[0];
            string TextImageTwo = "NONE";
            // The test compares the first five characters, so it matches IMAGE markers and not
            // INTROIMAGE or TOPIMAGE ones.
            if (questArray.Length > 1 && questArray[1].Substring(0, 5) == "IMAGE")
            {
                TextImageTwo = questArray[1].Substring(questArray[1].IndexOf(":") + 1);
            }
            // Skip is offered only when there is more than one page.
            if(questArray.Length >2)
                toggleSkipButton(true);
            else
                toggleSkipButton(false);
            // If the second quest string has no image info, display it
            if (TextImageTwo == "NONE" && questArray.Length > 1)
            {
                StoryText2.text = questArray[1];
                StoryImageLarge1.enabled = false;
            }
            // Otherwise, decode the image info and display it in the second part of the storyboard
            else
            {
                if (TextImageTwo != "NONE")
                {
                    StoryImageLarge1.sprite = Resources.Load<Sprite>(TextImageTwo);
                    StoryImageLarge1.enabled = true;
                }
                else
                {
                    StoryImageLarge1.enabled = false;
                }
                StoryText2.text = string.Empty;
            }

            // If there is more story left, disable the back button and display the continue button
            BackButton.interactable = false;
            BackButton.image.sprite = StorySprites[0];
            if (QUEST_STRINGS.Count > 2)
            {
                storyBoardForward = delegate { continueStory(2); };

                ForwardButton.image.sprite = StorySprites[2];
                ForwardButton.onClick.RemoveAllListeners();
                ForwardButton.onClick.AddListener(storyBoardForward);
                Debug.Log("Story Setup for next page");

            }
            // Otherwise disable it and display the close button
            else
            {
                //for this one, it just closes the storyboard
                storyBoardForward = delegate { closeStoryBoard(); };
                if (isTourneyOver)
                    ForwardButton.image.sprite = StorySprites[4];
                else
                    ForwardButton.image.sprite = StorySprites[3];
                ForwardButton.onClick.RemoveAllListeners();
                ForwardButton.onClick.AddListener(storyBoardForward);
                Debug.Log("Story only has one page");
            }
        }

        shouldShowStoryBoard = true;
        
    }
    
    
    /// <summary>
    /// Draws the page whose first slot is questArray[pageNum], where pageNum is an even index, then
    /// rebinds back and forward to the neighbouring pages. Each handler captures the pageNum it was
    /// built with, so the buttons always point at the pages around the one drawn.
    /// </summary>
    void continueStory(int pageNum)
    {
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_STORYBOARD_SLIDE);
        // Progress is pageNum/2+1 over storyLength, so pageNum 4 shows page 3.
        gameObject.transform.Find("StoryBoardAnimate/SkipButton/ProgressText").GetComponent<Text>().text = Math.Max (pageNum/2+1, 1) +"/"+ storyLength;
        string[] questArray = QUEST_STRINGS.ToArray();
        string ImageTypeOne = "NONE";
        string TextImageTwo = "NONE";

        // An image marker here takes the place of the first text, and StoryText1 is cleared.
        if (!(questArray[pageNum].StartsWith("IMAGE") || questArray[pageNum].StartsWith("INTROIMAGE") || questArray[pageNum].StartsWith("TOPIMAGE")))
        {
            StoryText1.text = questArray[pageNum];
            StoryImageLarge2.enabled = false;
            // The start-screen intro images are cleared whenever the first slot is text.
            if (LevelManager.LM.IsAtStartScreen)
            {
                this.IntroImage.enabled = false;
                this.TopIntroImage.enabled = false;
            }
        }
        // Otherwise decode the image info
        else
        {

            if (questArray[pageNum].StartsWith("INTROIMAGE"))
            {
                ImageTypeOne = "IMAGEINTRO";
            }
            else if (questArray[pageNum].StartsWith("TOPIMAGE"))
            {
                ImageTypeOne = "IMAGETOP";
            }
            else
            {
                ImageTypeOne = "IMAGE";
            }

            string TextImageOne = questArray[pageNum].Substring(questArray[pageNum].IndexOf(":") + 1);

            // If this image info is for the first image box, load it
            if (ImageTypeOne != "NONE")
            {
                if (ImageTypeOne == "IMAGE")
                {
                    StoryImageLarge1.sprite = Resources.Load<Sprite>(TextImageOne);
                    StoryImageLarge1.enabled = true;
                    if (LevelManager.LM.IsAtStartScreen)
                    {
                        this.IntroImage.enabled = false;
                        this.TopIntroImage.enabled = false;
                    }
                }
                else if (ImageTypeOne == "IMAGEINTRO")
                {
                    // Intro and top images are only shown on the start screen. Elsewhere
                    // these markers show nothing in the first slot.
                    if (LevelManager.LM.IsAtStartScreen)
                    {
                       
                        IntroImage.sprite = Resources.Load<Sprite>(TextImageOne);
                        StoryImageLarge1.enabled = false;
                        if (LevelManager.LM.IsAtStartScreen)
                        {
                            this.IntroImage.enabled = true;
                            this.TopIntroImage.enabled = false;
                        }
                    }
                }
                else if (ImageTypeOne == "IMAGETOP")
                {
                    if (LevelManager.LM.IsAtStartScreen)
                    {
                        TopIntroImage.sprite = Resources.Load<Sprite>(TextImageOne);
                        StoryImageLarge1.enabled = false;
                        this.IntroImage.enabled = false;
                        this.TopIntroImage.enabled = true;
                    }

                }
                
            }
            StoryText1.text = string.Empty;
        }

        // Every page spans two strings, so back and forward move pageNum by this amount.
        int nextPage = 2;
        if (pageNum + 1 < questArray.Length)

        {
            // Substring(0, 5) requires the second-slot string to have at least five characters;
            // only strings starting with IMAGE count as markers here.
            Debug.Log("CHecking for image " + questArray[pageNum + 1].Substring(0, 5) + " pageNum: " + pageNum);
            if (questArray[pageNum + 1].Substring(0, 5) == "IMAGE")
            {
                Debug.Log("questStoryArray [pageNum].Substring (questStoryArray [pageNum].IndexOf " + questArray[pageNum + 1].Substring(questArray[pageNum + 1].IndexOf(":") + 1));
                TextImageTwo = questArray[pageNum + 1].Substring(questArray[pageNum + 1].IndexOf(":") + 1);
            }
        }
        // A text in the second slot hides the large image unless the first slot's image is in
        // it. An image marker in that slot empties StoryText2 instead.
        if (TextImageTwo == "NONE" && questArray.Length > pageNum + 1)
        {
            StoryText2.text = questArray[(pageNum + 1)];
            StoryImageLarge1.enabled = ImageTypeOne == "IMAGE";
        }
        else
        {
            if (TextImageTwo != "NONE")
            {
                StoryImageLarge1.sprite = Resources.Load<Sprite>(TextImageTwo);
                StoryImageLarge1.enabled = true;
            }
            else
            {
                StoryImageLarge1.enabled = false;
            }

            StoryText2.text = string.Empty;
        }

       


        BackButton.interactable = true;
        // Another page follows when Length - 2 > pageNum: with 6 strings, pageNum 2 passes (4 > 2)
        // and pageNum 4 does not, so index 4 is the last page.
        if ((questArray.Length - 2) > pageNum)
        {
            Debug.Log("questStoryArray.Length: " + questArray.Length + "  pageNum: " + pageNum);

            //enable the back button if the page is not the first page
            //otherwise disable it
            if (pageNum > 0)
            {
                // From any later page, back redraws the previous one; on the first page back is
                // greyed out instead.
                storyBoardBack = delegate { continueStory(pageNum - nextPage); };
                BackButton.onClick.RemoveAllListeners();
                BackButton.onClick.AddListener(storyBoardBack);
                BackButton.interactable = true;
                BackButton.image.sprite = StorySprites[1];
            }
            else
            {
                BackButton.interactable = false;
                BackButton.image.sprite = StorySprites[0];
            }
            ForwardButton.image.sprite = StorySprites[2];
            storyBoardForward = delegate { continueStory(pageNum + (nextPage)); };
            ForwardButton.onClick.RemoveAllListeners();
            ForwardButton.onClick.AddListener(storyBoardForward);
            // The start screen's reread board never gets a skip button.
            if(!LevelManager.LM.IsAtStartScreen)
                toggleSkipButton(true);

        }
        else
        {

                // On the last page, back leads to pageNum - 2.
                if (pageNum >= 0)
                {
                    BackButton.interactable = true;
                    BackButton.image.sprite = StorySprites[1];
                    storyBoardBack = delegate { continueStory(pageNum - nextPage); };
                }
                else
                {
                    BackButton.interactable = false;
                    BackButton.image.sprite = StorySprites[0];
                }
                BackButton.onClick.RemoveAllListeners();
                BackButton.onClick.AddListener(storyBoardBack);
                // Outside the start screen, forward on the last page runs closeStoryBoard and the
                // skip button is turned off.
                if (!LevelManager.LM.IsAtStartScreen)
                {
                    if (isTourneyOver)
                        ForwardButton.image.sprite = StorySprites[4];
                    else
                        ForwardButton.image.sprite = StorySprites[3];

                    storyBoardForward = delegate { closeStoryBoard(); };
                    ForwardButton.onClick.RemoveAllListeners();
                    ForwardButton.onClick.AddListener(storyBoardForward);
                    if (!LevelManager.LM.IsAtStartScreen)
                    {
                       
                        toggleSkipButton(false);
                    }
                }
                else
                {
                    // On the start screen the last page only hides the board, without any
                    // tournament handling.
                    ForwardButton.image.sprite = StorySprites[4];

                    storyBoardForward = delegate { CloseReadStoryBoard(); };
                    ForwardButton.onClick.RemoveAllListeners();
                    ForwardButton.onClick.AddListener(storyBoardForward);

                }

            
        }
    }
    /// <summary>
    /// Does nothing when no SkipButton is assigned. Turning it on labels it Skip and binds it to
    /// closeStoryBoard; turning it off blanks the label and makes it non-interactable without
    /// removing listeners. The label is a Text component on the button's own GameObject.
    /// </summary>
    void toggleSkipButton (bool toggle)
    {
        if (SkipButton != null)
        {
            
            if (toggle)
            {
                SkipButton.interactable = true;
                SkipButton.gameObject.GetComponent<Text>().text = "Skip";
                storyBoardSkip = delegate { closeStoryBoard(); };
                SkipButton.onClick.RemoveAllListeners();
                SkipButton.onClick.AddListener(storyBoardSkip);
            }
            else
            {
                SkipButton.interactable = false;
                SkipButton.gameObject.GetComponent<Text>().text = "";
            }
        }
    }

    /// <summary>
    /// In a game, restores music unless muted, empties the shared queue, and then finishes either
    /// right away or after waiting on PlayFab. On the start screen it only hides the panel, keeping
    /// QUEST_STRINGS for another reread.
    /// </summary>
    public void closeStoryBoard()
    {
        if (!LevelManager.LM.IsAtStartScreen)
        {
            if (!PlayerProperties.MUSICMUTED)
            {
                MusicPlayer.musicPlayer.toggleSilenceMusic(false);
            }

            StoryBoard.QUEST_STRINGS.Clear();

            if (PlayFabControls.PFC.IsPlayFabLoggedIn && PlayFabControls.PFC.waitingOnCallback )
            {
                StartCoroutine(CheckForPlayFab());
            }
            else
            {
                CheckIfTourneyOver();
            }
        }
        else
            CloseReadStoryBoard();


    }

    /// <summary>
    /// Polls every half second while PlayFab is waiting on a callback. The waiting notice is shown
    /// on the first pass, and the 30-second limit, counted from the start, is checked only on later
    /// passes. CheckIfTourneyOver runs once the loop ends, including after a timeout.
    /// </summary>
    IEnumerator CheckForPlayFab()
    {
        float timeOut = Time.time;
        bool showwait = true;
        timeOut += 30;
        WaitForSeconds wait = new WaitForSeconds(.5f);
        while (PlayFabControls.PFC.waitingOnCallback )
        {
            if (showwait)
            {
                showwait = false;
                ButtonManager.BM.ShowWaitingOnCallBack(true, false);
            }
            else
            {
                if (timeOut < Time.time)
                    break;
            }
            yield return wait;
        }
        CheckIfTourneyOver();
    }

    /// <summary>
    /// With the tournament over, resets currentTableLevel to -1 and either quits through the ad
    /// check (rateAppText -1) or shows the rate-app prompt; otherwise loads dealer choice.
    /// </summary>
    public void CheckIfTourneyOver()
    {
        
        if (isTourneyOver)

        {
            PlayerProperties.PlayerProp.currentTableLevel = -1;
            if (rateAppText == -1)
                Game.CardGame.QuitGameFinishedCheckAds();
            else
            {
                ButtonManager.BM.ShowRateApp(rateAppText);
            }
        }
        else
            Game.CardGame.loadChooseDealer();

    }

    /// <summary>
    /// Hides the panel with a close sound and leaves QUEST_STRINGS and storyLength as they are, so
    /// SetUpReadStory can show the same story again.
    /// </summary>
    public void CloseReadStoryBoard()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_CLOSE);
        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Unlike closeStoryBoard, clears the queue and shouldShowStoryBoard and hides the panel
	/// directly, with no PlayFab wait or tournament handling.
	/// </summary>
	public void closeDebugStoryBoard()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX (CardSoundFX.GameSoundFX.SOUND_FX_WOOD_CLOSE);
        StoryBoard.QUEST_STRINGS.Clear();
        shouldShowStoryBoard = false;
        this.gameObject.SetActive(false);
        if (!PlayerProperties.MUSICMUTED)
        {
            MusicPlayer.musicPlayer.toggleSilenceMusic(false);
        }
    }

    /// <summary>
    /// Unless music is muted, MUTE stops sound effects and silences music, NOPATH leaves audio
    /// alone, and any other value stops sound effects and starts that score. Player voices are
    /// stopped in every case.
    /// </summary>
    public void setMusicPath(string musicPath)
    {
       Debug.Log("Music Path string: " + musicPath);
        if (!PlayerProperties.MUSICMUTED)
        {
            if (musicPath == "MUTE")
            {
                CardSoundFX.SoundFXPlayer.stopPlayers();
                MusicPlayer.musicPlayer.toggleSilenceMusic(true);
            }
            else if (musicPath != "NOPATH")
            {
                CardSoundFX.SoundFXPlayer.stopPlayers();
                MusicPlayer.musicPlayer.StartTheatricScore(musicPath);
            }
        }
           
        
        PlayerTaunts.PlayerVoices.stopVoices();
    }

    /// <summary>
    /// Random.value lies in [0, 1], so values from 0.5 upward return true, giving a roughly even
    /// split.
    /// </summary>
    bool getRandomTrueFalse()
    {
        if (UnityEngine.Random.value >= 0.5f)
        {
            return true;
        }
        return false;
    }
}
