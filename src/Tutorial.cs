/*
 * Runs the scripted story and tutorial dialogue of a single-player Cutthroat table, and lends its
 * speech bubbles to chat and to a help bubble. The Staged… methods pick lines by table level or by
 * PlayerProperties.TUTORIAL_STAGE, enqueue TutorialEvents and then call TurnOnPanels, which may
 * pause play and shows the queue head through NextQuedEvent. Each dismissal, by tap, by Escape or
 * by a 2.5-second timer, runs TurnOffPanels. That method applies the head's flags, dequeues the
 * head and then either shows the next line or hides the panel. Static lesson flags record which
 * explanations have already fired, and ResetBoolEvents rebuilds them from the saved stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using static PlayerTaunts;
using static CardSoundFX;

/// <summary>
/// The component needs an Image on its own GameObject, whose raycastTarget is switched to block or
/// release taps. It also needs child objects named ClickToClose, HelpBubble (holding
/// HelpBubbleText), Player1Speech (holding Speech) and SpadesBroke. All of these are looked up by
/// name with transform.Find at runtime, and a missing child makes Find return null, so the member
/// access that follows throws.
/// </summary>
public class Tutorial : MonoBehaviour {
    [SerializeField]
    private GameObject[] HelpPanels;
    /// <summary>
    /// This is the left bubble, used by whichever speaker sits at GUI position 2 (speakerPos2Name)
    /// and by chat sent to position 2. It needs a RectTransform, a ContentSizeFitter, an Animator
    /// and a child "TapHere" with an Image. Its starting width becomes xScale.
    /// </summary>
    [SerializeField]
    private GameObject StagedBubbleLeft;
    [SerializeField]
    private Text StagedBubbleLeftText;
    /// <summary>
    /// This is the right bubble. It shows every queued line whose Speaker is not speakerPos2Name,
    /// so all other speakers share it, and it also shows chat sent to position 3. It needs the same
    /// components as the left bubble.
    /// </summary>
    [SerializeField]
    private GameObject StagedBubbleRight;
    [SerializeField]
    private Text StagedBubbleRightText;
    /// <summary>
    /// The head of this queue is the line currently on screen. It stays queued while it is
    /// displayed and is removed only in TurnOffPanels, after its flags have been applied.
    /// Queue.Peek throws InvalidOperationException when the queue is empty, so TurnOnPanels and
    /// NextQuedEvent depend on callers enqueueing at least one event first.
    /// </summary>
    [SerializeField]
    private Queue<TutorialEvent> tutorialEventQue = new Queue<TutorialEvent>();
    /// <summary>
    /// Assigned in Start, so it stays null until the first Start has run; any later instance
    /// overwrites it.
    /// </summary>
    public static Tutorial tutorialPanel;
    /// <summary>
    /// Unlike the static lesson flags below, this is an instance flag. ResetBoolEvents clears it,
    /// and SetUpTutorial reads it to decide whether HelpPanels[10] is hidden.
    /// </summary>
    public bool SeaShanty;    
    /// <summary>
    /// These are lesson flags. Each Staged… method sets its flag when its explanation is queued,
    /// and ResetBoolEvents sets the flags tied to earlier stages from the saved TUTORIAL_STAGE.
    /// Because they are static, they outlive this instance.
    /// </summary>
    public static bool FirstHandOver;
    public static bool ThirdHand;
    public static bool BagEventComplete;
    public static bool MadeBidComplete;
    public static bool GameWinnerComplete;
    public static bool TutorialRecall;
    public static bool PlayerSet;
    public static bool StrikeColors;
    public static bool SpadesBroke;
    public static bool LowBidBags;
    public static bool InfoBarExplained;
    public static bool AwardCards;
    public static int TwoForFortyEvent = 4;
    /// <summary>
    /// Static value. SetUpTutorial raises it to 41 for a level-zero tutorial, and
    /// StagedTutorialPlayerSet sets it back to 29.
    /// </summary>
    public static int NumCardsFactor = 29;
    /// <summary>
    /// Holds the left bubble's RectTransform width, recorded in Start. TurnOffPanels and the close
    /// methods restore the left, right and bottom bubbles to this width after a ContentSizeFitter
    /// may have changed them.
    /// </summary>
    private float xScale;
    /// <summary>
    /// Flipped each time consecutive queued lines change speaker, so successive speaker changes
    /// alternate between the NEW and OPEN bubble sounds.
    /// </summary>
    private bool swapBubbleSound;
    /// <summary>
    /// Holds the Cutthroat name of the player at GUI position 2, filled in by
    /// SetUpTutorialSpeakers. While it is empty, StagedTutorialStartPlay runs that setup first.
    /// Queued lines whose Speaker matches this name go to the left bubble.
    /// </summary>
    public string speakerPos2Name = string.Empty;
    /// <summary>
    /// Compared with GetCutthroatName results throughout the class to pick the wording: TeacherName
    /// gets first-person phrasing, HelperName gets third-person phrasing, and any other name is
    /// addressed as the human player.
    /// </summary>
    private const string TeacherName = "Grandfather";
    private const string HelperName = "Mico";

    /// <summary>
    /// An optional side action attached to a queued line. NextQuedEvent starts an animation when
    /// the line appears for SCORECARD, INFOBAR, LASTCARD, SEASHANTY, RECALL, BACKSTORY and TAPCOM.
    /// TurnOffPanels handles every value when the line is dismissed, so KNUCKLEBUMP and the three
    /// TUMBLES values act only at dismissal.
    /// </summary>
    public enum SpecialEvent
    {
        NO_EVENT = -1,
        SPECIALEVENT_TUMBLES_GRUNT = 0,
        SPECIALEVENT_TUMBLES_SCREAM = 1,
        SPECIALEVENT_TUMBLES_RASPBERRY = 2,
        SPECIALEVENT_INFOBAR = 3,
        SPECIALEVENT_LASTCARD = 4,
        SPECIALEVENT_RECALL = 5,
        SPECIALEVENT_KNUCKLEBUMP = 6,
        SPECIALEVENT_SCORECARD = 7,
        SPECIALEVENT_BACKSTORY = 8,
        SPECIALEVENT_TAPCOM = 9,
        SPECIALEVENT_SEASHANTY = 10,
    }

    /// <summary>
    /// The tutorial progression stored in PlayerProperties.TUTORIAL_STAGE. Code compares stages
    /// with &lt;=, &gt; and == and advances them with ++, so the numeric order is the lesson order.
    /// NO_TUTORIAL (-1) sorts below every stage, and TUTORIALSTAGE_NO_TUTORIAL (12) is a separate
    /// value.
    /// </summary>
    public enum TutorialStage
    {
        NO_TUTORIAL = -1,
        TUTORIALSTAGE_DEAL = 0,
        TUTORIALSTAGE_LEADPLAY = 1,
        TUTORIALSTAGE_BID2f = 2,
        TUTORIALSTAGE_WINNER = 3,
        TUTORIALSTAGE_ONOWN = 4,
        TUTORIALSTAGE_LEVEL0_FINISHED = 5,
        TUTORIALSTAGE_LEVEL2 = 6,
        TUTORIALSTAGE_MOON = 7,
        TUTORIALSTAGE_TAKE_HEED = 8,
        TUTORIALSTAGE_LEVEL_TWO_END = 9,
        OPENING_COMMENTS_0 = 10,
        OPENING_COMMENTS_1 = 11,
        TUTORIALSTAGE_NO_TUTORIAL = 12,
        /// <summary>
        /// These aliases share numbers with the stages above. For example, TUTORIALSTAGE_MADEBID
        /// and TUTORIALSTAGE_LEVEL0_FINISHED are both 5 and compare equal, so renumbering a base
        /// stage moves its aliases with it.
        /// </summary>
        TUTORIALSTAGE_PICKCARD = TUTORIALSTAGE_DEAL,
        TUTORIALSTAGE_BID_PLAYERINTRO = TUTORIALSTAGE_BID2f,
        TUTORIALSTAGE_LEVEL0_BID = TUTORIALSTAGE_BID2f,
        TUTORIALSTAGE_HAND2j = TUTORIALSTAGE_ONOWN,
        TUTORIALSTAGE_MADEBID = TUTORIALSTAGE_LEVEL0_FINISHED,
        TUTORIALSTAGE_LEVEL1_FINISHED = TUTORIALSTAGE_LEVEL2,
        TUTORIALSTAGE_NILL_POINTSf = TUTORIALSTAGE_LEVEL2,
        TUTORIAL_STAGE_MENACE_BAG = TUTORIALSTAGE_TAKE_HEED,
        TUTORIALSTAGE_LOWBIDBAGS = TUTORIALSTAGE_LEVEL_TWO_END,
        STORY1_FINISHED = TUTORIALSTAGE_LEVEL_TWO_END,
    }

    /// <summary>
    /// Runs before Start. A fresh single-player tutorial (not one loaded from a save) gets its help
    /// panels configured here. Multiplayer, and single-player tables above level 1, turn
    /// TAKE_TUTORIAL off, so the tutorial checks elsewhere in this class skip their lessons.
    /// </summary>
    private void Awake()
    {
        if (PlayerProperties.SINGLE_PLAYER && !PlayerProperties.PlayerProp.LOAD_SAVED && PlayerProperties.TAKE_TUTORIAL)
        {
            SetUpTutorial();
        }

        // In multiplayer the button on HelpPanels[2] is made non-interactable and TAKE_TUTORIAL is
        // cleared. Clearing it also makes Update ignore Escape and AnyTutorialChatActive return
        // false.
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            HelpPanels[2].GetComponent<Button>().interactable = false;
            PlayerProperties.TAKE_TUTORIAL = false;
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel > 1 && PlayerProperties.TAKE_TUTORIAL)
        {
            // Only single-player tables at level 2 or higher reach this line; levels 0 and 1 keep
            // TAKE_TUTORIAL as it was.
            PlayerProperties.TAKE_TUTORIAL = false;
        }

        // The "notch" preference counts only when its stored string is "y". When it is,
        // AdjustForNotch(true) shifts the left bubble 76 units to the right.
        if (PlayerPrefs.HasKey("notch") && PlayerPrefs.GetString("notch") == "y")
        {
            AdjustForNotch(true);
        }

        // Stops the panel's Image from catching taps while it is idle, until TurnOnPanels or
        // ToggleHelpBubble turns raycastTarget back on.
        gameObject.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Hides help panels whose lesson has not been reached yet, but only for a level-0
    /// single-player tutorial; at any other level it changes nothing. It reads Game.CardGame and
    /// Dealer.CardDealer, so both must already be set when Awake calls it. Repeated calls only
    /// deactivate the same objects again and reassign the same constant.
    /// </summary>
    public void SetUpTutorial()
    {
        if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp != null && PlayerProperties.TAKE_TUTORIAL && PlayerProperties.PlayerProp.currentTableLevel == 0)
        {
            // Raises the card factor for the level-zero tutorial; StagedTutorialPlayerSet later
            // sets it back to 29.
            NumCardsFactor = 41;
            // The score card panel (index 3) stays hidden before the very first hand of the first
            // game. NextQuedEvent activates it again for the SCORECARD event.
            if (Game.CardGame.HandsPlayed == 0 && Dealer.CardDealer.GAMESPLAYED == 0 && !FirstHandOver)
            {
                HelpPanels[3].SetActive(false);
            }

            // This covers stages up to TUTORIALSTAGE_ONOWN (4), and it also includes NO_TUTORIAL
            // (-1) because that value sorts lower.
            if (PlayerProperties.TUTORIAL_STAGE <= TutorialStage.TUTORIALSTAGE_ONOWN)
            {
                // Panels 1 and 2 are hidden until the recall lesson has set TutorialRecall. At the
                // ONOWN stage they are hidden only while fewer than 12 cards have been played, and
                // from the 12th card on they are left as they are. At earlier stages they are
                // always hidden.
                if (!TutorialRecall)
                {
                    if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_ONOWN)
                    {
                        if(Game.CardGame.Num_Cards_Played < 12)
                        {
                            HelpPanels[1].SetActive(false);
                            HelpPanels[2].SetActive(false);
                        }
                    }
                    else
                    {
                        HelpPanels[1].SetActive(false);
                        HelpPanels[2].SetActive(false);
                    }
                }

                // Panel 10 follows the same pattern, keyed on SeaShanty, with a threshold of 30
                // cards played. For example, at ONOWN with 29 cards played it is hidden, and with
                // 30 it is left alone.
                if (!SeaShanty)
                {
                    if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_ONOWN)
                    {
                        if (Game.CardGame.Num_Cards_Played < 30)
                        {
                            HelpPanels[10].SetActive(false);
                        }
                    }
                    else
                    {
                        HelpPanels[10].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records the bubble width before any text resizes it, registers the static instance and then
    /// hides the panel, so nothing shows until a caller activates it.
    /// </summary>
    private void Start()
    {
        xScale = StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.x;
        tutorialPanel = this;
        // Unity makes no Update calls on an inactive GameObject, so the Escape handling below
        // works only while the panel is showing.
        gameObject.SetActive(false);

        // Rebuilds the static lesson flags from the saved stage each time a tutorial game's panel
        // starts.
        if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL)
        {
            ResetBoolEvents();
        }
    }

    /// <summary>
    /// Escape dismisses the current tutorial line the same way a tap does, through
    /// ClickToTurnOffPanels, and only during a single-player tutorial.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(PlayerProperties.SINGLE_PLAYER && PlayerProperties.TAKE_TUTORIAL)
            {
                ClickToTurnOffPanels();
            }
        }
    }

    /// <summary>
    /// Besides re-running the help-panel setup, records which speaker occupies GUI position 2; that
    /// name decides left or right bubble for every queued line. If no player has GuiPos 2,
    /// speakerPos2Name stays empty and StagedTutorialStartPlay will call this again on its next
    /// run.
    /// </summary>
    public void SetUpTutorialSpeakers()
    {
        SetUpTutorial();

        foreach (Player fred in Dealer.dealer.gamePlayers)
        {
            if (fred.GuiPos == 2)
            {
                speakerPos2Name = fred.GetCutthroatName();
                break;
            }
        }
    }

    /// <summary>
    /// Derives every static lesson flag from TUTORIAL_STAGE. The blocks run in order, and later
    /// blocks overwrite values assigned by earlier ones.
    /// </summary>
    public void ResetBoolEvents()
    {
        // FirstHandOver is true past TUTORIALSTAGE_BID2f (2), though the last block below
        // reassigns it.
        if (PlayerProperties.TUTORIAL_STAGE > TutorialStage.TUTORIALSTAGE_BID2f)
        {
            FirstHandOver = true;
        }
        else
        {
            FirstHandOver = false;
        }

        // SpadesBroke is true past TUTORIALSTAGE_WINNER (3); the next block also sets it for
        // stages past ONOWN.
        if (PlayerProperties.TUTORIAL_STAGE > TutorialStage.TUTORIALSTAGE_WINNER)
        {
            SpadesBroke = true;
        }
        else
        {
            SpadesBroke = false;
        }

        // Past TUTORIALSTAGE_ONOWN (4), all the level-zero hand lessons count as done. The else
        // branch does not touch SpadesBroke or InfoBarExplained, so SpadesBroke keeps the value
        // from the block above and InfoBarExplained keeps whatever it held before.
        if (PlayerProperties.TUTORIAL_STAGE > TutorialStage.TUTORIALSTAGE_ONOWN)
        {
            BagEventComplete = true;
            LowBidBags = true;
            GameWinnerComplete = true;
            MadeBidComplete = true;
            SpadesBroke = true;
            InfoBarExplained = true;
        }
        else
        {
            BagEventComplete = false;
            LowBidBags = false;
            GameWinnerComplete = false;
            MadeBidComplete = false;
        }

        if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_MOON)
        {
            FirstHandOver = true;
        }

        // This block runs last and overrides the FirstHandOver values set above. For example, at
        // TUTORIALSTAGE_TAKE_HEED (8) both FirstHandOver and AwardCards end up true.
        if (PlayerProperties.TUTORIAL_STAGE > TutorialStage.TUTORIALSTAGE_MOON)
        {
            FirstHandOver = true;
            AwardCards = true;
        }
        else
        {
            FirstHandOver = false;
            AwardCards = false;
        }

        // These per-game flags are cleared at every stage.
        SeaShanty = false;
        TutorialRecall = false;
        ThirdHand = false;
        PlayerSet = false;
        StrikeColors = false;
    }

    /// <summary>
    /// Picks the opening dialogue by table level for levels 2 to 6. Otherwise, when TAKE_TUTORIAL
    /// is set, it picks by tutorial stage. Branches that queue lines end with TurnOnPanels and
    /// leave further progress to the queued events' flags. The fallback branches call
    /// Game.CardGame.TutorialStartBidding directly instead.
    /// </summary>
    public void StagedTutorialStartPlay()
    {
        Debug.Log("StagedTutorialStartPlay: " + PlayerProperties.TUTORIAL_STAGE + " IS the game paused: "+ Game.CardGame.NextPlayerReady);
        // The position-2 speaker is found before any line is queued, because NextQuedEvent needs
        // speakerPos2Name to choose a bubble.
        if(speakerPos2Name == string.Empty)
        {
            SetUpTutorialSpeakers();
        }

        // Levels 2 and 3 queue their rule introduction on every call, with no games-played check,
        // unlike levels 4 and 5. They also clear storyComments.
        if (PlayerProperties.PlayerProp.currentTableLevel == 2)
        {
            string message = "I hope you do not mind the trickle of water. I find it helps me concentrate. Be advised, Master, that we play with an extra award card. The Jack of Diamonds is worth ten points...";
            // The positional flags passed to TutorialEvent become properties such as PausePlay,
            // UnPauseplay, Increment, StartBid, AutoClose, ShowSummary and PreFerSize. Their order
            // is fixed by the TutorialEvent constructors, so check those constructors before
            // changing a call.
            tutorialEventQue.Enqueue(new TutorialEvent("Humayra", message, false, false, true, false, false, string.Empty));
            message = "...if you can capture it alone, capture both award cards and you receive nothing.";
            tutorialEventQue.Enqueue(new TutorialEvent("Humayra", message, false, false, false, false, false, string.Empty));
            message = "So you must decide to either capture an award or spoil your opponent's. As we say in the sands, ask your purse what you should buy.";
            tutorialEventQue.Enqueue(new TutorialEvent("Akil", message, false, true, false, true, false, string.Empty));
            TurnOnPanels();
            PlayerProperties.PlayerProp.storyComments = false;
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel == 3)
        {
            string message = "Beware, brood of Mortimer, we do not play with accumulating bags. Each bag you capture subtracts ten points at the end of the hand.";
            tutorialEventQue.Enqueue(new TutorialEvent("Bat-Erdene", message, false, false, true, false, false, string.Empty));
            message = "I hate bags!";
            tutorialEventQue.Enqueue(new TutorialEvent(false, "Ganbataar", message, true, true, false, true, false));
            TurnOnPanels();
            PlayerProperties.PlayerProp.storyComments = false;
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel == 4 && Dealer.CardDealer.GAMESPLAYED == 0)
        {
            // Converts Dealer.WINNING_HANDS into a word for the message, covering only 5 to 10.
            // Any other value logs an error and leaves handsStr empty, and the message is still
            // queued with blanks where the number goes.
            string handsStr = string.Empty;
            if (Dealer.WINNING_HANDS == 5)
            {
                handsStr = "five";
            }
            else if (Dealer.WINNING_HANDS == 6)
            {
                handsStr = "six";
            }
            else if (Dealer.WINNING_HANDS == 7)
            {
                handsStr = "seven";
            }
            else if (Dealer.WINNING_HANDS == 8)
            {
                handsStr = "eight";
            }
            else if (Dealer.WINNING_HANDS == 9)
            {
                handsStr = "nine";
            }
            else if (Dealer.WINNING_HANDS == 10)
            {
                handsStr = "ten";
            }
            else
            {
                Debug.LogError("Didnt find correct hands");
            }

            string message = "To speed this along we will play to " + handsStr + " hands. After " + handsStr + ", hands the lead player wins.";
            tutorialEventQue.Enqueue(new TutorialEvent("Icnoyotl", message, false, false, true, false, false, string.Empty));
            message = "If there is a tie, the player with the fewest bags wins. If there is still a tie, we will go another hand.";
            tutorialEventQue.Enqueue(new TutorialEvent("Icnoyotl", message, false, false, false, false, false, string.Empty));
            message = "My people revere the suit of hearts, so I am adding the Jack of Hearts as an award card. If you capture it alone, you will lose one bag. Now, let us play…";
            tutorialEventQue.Enqueue(new TutorialEvent("Icnoyotl", message, false, true, false, true, false, string.Empty));
            TurnOnPanels();
            PlayerProperties.PlayerProp.storyComments = false;
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel == 5 && Dealer.CardDealer.GAMESPLAYED == 0)
        {
            string message = "We ninja play with three award cards, isseki nichō. If you capture all three, you gain the benefits of all. No small task.";
            tutorialEventQue.Enqueue(new TutorialEvent("Ami", message, false, false, true, false, false, string.Empty));
            message = "I have no patience for this game. We will play using the turn timer. You have thirty seconds to bid, and twenty seconds to make your play.";
            tutorialEventQue.Enqueue(new TutorialEvent("Soke Rin", message, false, false, false, false, false, string.Empty));
            message = "Ko-in ya no gotoshi. Time flies like an arrow.";
            tutorialEventQue.Enqueue(new TutorialEvent(false, "Soke Rin", message, true, false, false, true, false));

            TurnOnPanels();
            // Level 5 sets the stage to NO_TUTORIAL (-1) after queuing its first-game lines. A
            // later game at level 5 talks only while the stage is OPENING_COMMENTS_0.
            PlayerProperties.TUTORIAL_STAGE = TutorialStage.NO_TUTORIAL;
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel == 5 && Dealer.CardDealer.GAMESPLAYED > 0)
        {
            // At level 5 after the first game, any stage other than OPENING_COMMENTS_0 queues
            // nothing, and this method does not call TutorialStartBidding either.
            if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.OPENING_COMMENTS_0)
            {
                string message = "It matters not! I will have my victory! Play well, Master...";
                tutorialEventQue.Enqueue(new TutorialEvent("Soke Rin", message, false, false, true, false, false, string.Empty));
                message = "The Code will be followed. I will test your mettle.";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Ragnus", message, true, true, false, true, false));
                TurnOnPanels();
                PlayerProperties.TUTORIAL_STAGE = TutorialStage.NO_TUTORIAL;
                PlayerProperties.PlayerProp.storyComments = false;
            }
        }
        else if (PlayerProperties.PlayerProp.currentTableLevel == 6)
        {
            // In the first game, level 6 queues its lines but leaves the stage and storyComments
            // unchanged. In later games it talks only at OPENING_COMMENTS_1 and then sets
            // NO_TUTORIAL. For other stages in later games nothing is queued and
            // TutorialStartBidding is not called.
            if (Dealer.CardDealer.GAMESPLAYED == 0)
            {
                string message = "And, Mortimer, you know the rules. A Cutthroat Master must always play to win. If you don’t, then we can end this charade.";
                tutorialEventQue.Enqueue(new TutorialEvent("Constantos", message, false, false, true, false, false, string.Empty));
                message = "I’ll play with honor, Constantos, don’t you worry.";
                tutorialEventQue.Enqueue(new TutorialEvent("Mortimer", message, false, false, false, false, false, string.Empty));
                message = "My child, this is your moment. Remember all that you have learned. I am weak, but I will play my best.";
                tutorialEventQue.Enqueue(new TutorialEvent("Mortimer", message, false, false, false, false, false, string.Empty));
                message = "Ahh, Mortimer, my once friend, to show I am not all cruel, if you capture the Jack of Hearts, I’ll give you some life back.";
                tutorialEventQue.Enqueue(new TutorialEvent("Constantos", message, false, true, false, true, false, string.Empty));
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.OPENING_COMMENTS_1)
            {
                string message = "It appears we have an old-fashioned standoff, Mortimer. Yes, let the cards decide.";
                tutorialEventQue.Enqueue(new TutorialEvent("Constantos", message, false, false, true, false, false, string.Empty));
                message = "I have faith in you, my child. You can win this.";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Mortimer", message, false, false, false, false, false));
                message = "Constantos giveth, and Constantos taketh away...no more health from the Jack of Hearts, Mortimer! This just got real...";
                tutorialEventQue.Enqueue(new TutorialEvent("Constantos", message, false, true, false, true, false, string.Empty));
                TurnOnPanels();
                PlayerProperties.TUTORIAL_STAGE = TutorialStage.NO_TUTORIAL;
                PlayerProperties.PlayerProp.storyComments = false;
            }
        }
        else if (PlayerProperties.TAKE_TUTORIAL)
        {
            // This is the level-zero lesson for the first deal. It is reached when TAKE_TUTORIAL
            // is set and none of the table-level branches above matched, which includes level 4
            // after its first game.
            if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_DEAL)
            {
                // The local player's hand is revealed before the teacher comments on it.
                TutorialShowPlayerCards();

                string message = "After the deal you hold seventeen cards; we call this your hand. The next thing you must do is bid on how many tricks you think you can take. I’ll help you the first couple of hands…";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, string.Empty));
                // The message treats gamePlayers[0] as the dealer and gamePlayers[1] as the first
                // bidder. Each name becomes a phrase: TeacherName gives first person, HelperName
                // gives third person, and anyone else gives "You are" or "you start". For example,
                // with HelperName at index 1 the second line says the helper starts the bidding.
                string handHolder = Dealer.dealer.gamePlayers[0].GetCutthroatName();
                string start = Dealer.dealer.gamePlayers[1].GetCutthroatName();

                if (handHolder == TeacherName)
                {
                    handHolder = "I am";
                }
                else if (handHolder == HelperName)
                {
                    handHolder = "Mico's";
                }
                else
                {
                    handHolder = "You are";
                }

                start = Dealer.dealer.gamePlayers[1].GetCutthroatName();
                if (start == TeacherName)
                {
                    start = "I start";
                }
                else if (start == HelperName)
                {
                    start = "Mico starts";
                }
                else
                {
                    start = "you start";
                }

                message = "Hmm, I’d say you have a bid of six, maybe seven. Aces and Kings are usually sure bids. Queens can most times be taken. " + handHolder + " the dealer, so that means " + start + " the bidding.";
                Que_NextTutorialComment(TeacherName, message);
                // The last line of this lesson depends on who bids first. It is queued through
                // Que_UnPauseIncBidAutoComment, so when it is dismissed TurnOffPanels applies that
                // helper's fixed flag set rather than the plain-comment flags used above.
                start = Dealer.dealer.gamePlayers[1].GetCutthroatName();
                if (start == TeacherName)
                {
                    message = "Let me look at my hand…";
                }
                else if (start == HelperName)
                {
                    message = "What you have, Mico?";
                }
                else
                {
                    message = "So, what will you bid?";
                }

                Que_UnPauseIncBidAutoComment(TeacherName, message);
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_BID2f)
            {
                // The second hand's lesson on the special low bids. The first and last of its four
                // lines carry flags that differ from the middle two, and the first also names an
                // animation.
                string message = "Now, my child, at the start of a new hand the player to the dealer’s left becomes the new dealer. It is always an advantage to deal, as you get to bid last. Let’s see what your hand looks like this time…";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, "okayfriend"));
                message = "Hmm, as a Viking would say, that’s an Uggligr hand! But, in Cutthroat, there are special bids for that. You could possibly make a two for forty. That means you want to get two tricks.";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, false, false, string.Empty));
                message = "If you do, you get forty points. If you get any bags you score only twenty points. If you get set, you lose forty points…";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, false, false, string.Empty));
                message = "\tA master cutthroat player could possibly pull off a one for fifty, or even a nil with that hand. Nil means you bid nothing, so you don’t want to take anything, but if you make it you’ll score a hundred points.\n\tYou decide.";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, true, false, true, false, string.Empty));
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_ONOWN)
            {
                Debug.Log("StagedTutorialOnYourOwn: " + PlayerProperties.TUTORIAL_STAGE);
                string message = "To become a Master Cutthroat player takes much practice. It is a test of your will, your patience, your planning, and strategy.";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, false, false, "wesorrycaptive"));
                // A getDoublins() value above zero picks the "one game up" wording; zero or less
                // picks "one game down".
                if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getDoublins() > 0)
                {
                    message = "You are one game up. That is very well, my child. But still, pay attention to the cards and what has been played.";
                }
                else
                {
                    message = "You are one game down. Pay attention to the cards and what has been played. ";
                }

                // Appended to whichever sentence was picked, so the queued line always ends by
                // letting the player bid alone.
                message += " I’ll let you bid on your own this time.";
                tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, true, true, false, true, false, string.Empty));
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_LEVEL2)
            {
                // The lines alternate between two speakers, so TurnOffPanels plays the
                // speaker-change sounds between them. Only the final line carries true in the four
                // middle flag positions.
                string message = "Hail to you friend, my name is Ragnus and this here is Gunder son of Gunder.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, true, false, false, string.Empty));
                message = "I like cows.";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, false, true, false, false, false));
                message = "Gunder and I was just talking about how it’s been a while since we’ve played a game of Cutthroat. We’re glad you’ve appeared.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "We like to play with the blind bids, bidding without looking at your hand. You know those rules? I’ll explain…";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "First, we have Blind Six; you bid six without looking at your hand. If you can pull it off you score a hundred points. You need to be fifty behind the leader to bid a Blind Six.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "So no Blind Six bids on the first hand. In our games you can bid Blind Six as many times as you want after that. That’s how Gunder likes to play.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "I like cows!";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, false, true, false, false, false));
                message = "Yes, that’s what I said. Then there is the Blind Nil; you bid nothing without looking at your hand. If you don’t take a trick you score two hundred points. But that’s no easy task.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "You understand? Good, let’s play a hand…";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Ragnus", message, true, true, true, true, false));
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_MOON)
            {
                // Same alternating pattern as the previous stage, again ending on a line whose
                // four middle flag positions are true.
                string message = "Now, friend, there is one more bid we use; the Shoot the Moon. If you Shoot the Moon you must take fourteen tricks, but any extras don’t count against you. So take as many as you can.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, true, false, false, string.Empty));
                message = "Like cows…";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, false, true, false, false, false));
                message = "Yes, we know, Gunder. Gunder here is a Cutthroat Master, but his skill and choice of words has diminished ever since he was kicked in the head by a mule. He awoke the next day amongst a herd of cows. And thus...";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                message = "Cow, happ, happ!";
                tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, true, true, true, true, false));
                TurnOnPanels();
            }
            else if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_TAKE_HEED)
            {
                string message = string.Empty;
                message = "You’ve got the hang of things now. In Cutthroat there are many rules that the other masters like to play by. You’ll need to take heed of this when you are challenged by others.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, true, false, false, string.Empty));
                message = "Most Cutthroat Masters have an apprentice, as I am to Gunder. All apprentices must play to win. We are not allowed to help either opponent unless it is to our advantage to win the tourney for ourselves.";
                tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
                // The player index here starts from Game.CardGame.NextPlayer. Subtracting one and
                // adding one leaves that value, which resets to 0 only when it is above
                // Dealer.MAXPLAYERS. For example, NextPlayer 2 checks gamePlayers[2].
                int human = Game.CardGame.NextPlayer - 1;
                human++;
                if (human > Dealer.MAXPLAYERS)
                {
                    human = 0;
                }
                if (Dealer.CardDealer.gamePlayers[human].GetCutthroatName() == "Gunder")
                {
                    message = "Now, make your bid, Gunder...";
                }
                else if (Dealer.CardDealer.gamePlayers[human].GetCutthroatName() == "Ragnus")
                {
                    message = "Now, who's bid? Ahh, my bid...";
                }
                else
                {
                    message = "Now, make your bid, friend...";
                }

                tutorialEventQue.Enqueue(new TutorialEvent(false, "Ragnus", message, true, true, true, true, false));

                TurnOnPanels();
            }
            else
            {
                // Stages without a scripted opening go straight to bidding, with no dialogue.
                Game.CardGame.TutorialStartBidding();
            }
        }
        else
        {
            // When no tutorial is running, table levels that matched no branch above go straight
            // to bidding.
            Game.CardGame.TutorialStartBidding();
        }
    }

    /// <summary>
    /// Only the TUTORIALSTAGE_LEADPLAY (1) stage has after-bid dialogue; at every other stage this
    /// method does nothing beyond logging.
    /// </summary>
    public void StagedTutorialAfterBid()
    {
        Debug.Log("StagedTutorialAfterBid: " + PlayerProperties.TUTORIAL_STAGE + " IS the game paused: " + Game.CardGame.NextPlayerReady);
        if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_LEADPLAY)
        {
            // gamePlayers[1] is treated as the leader, to the dealer's left. Its name picks the
            // sentence tail that is spliced into the first line.
            string player = Dealer.dealer.gamePlayers[1].GetCutthroatName();
            if (player == TeacherName)
            {
                player = "and that would be me. I can lead any card in my";
            }
            else if (player == HelperName)
            {
                player = "and that would be Mico. He can lead any card in his";
            }
            else
            {
                player = "and that would be you. You can lead any card in your";
            }

            string message = string.Empty;
            message = "After we have bid, the player to the dealer’s left starts the play, " + player + " hand except Spades. The next player must follow the lead suit...";
            tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, string.Empty));
            message = "Spades are trump and can be played only after they are “broken.” I’ll explain trumps more shortly, but the highest card of the lead suit or highest Spade wins that trick.";
            Que_NextTutorialComment(TeacherName, message);

            // unpause is passed into the final TutorialEvent. It is false only when the human
            // leads, and in that case the line also suggests a safe lead card.
            bool unpause = true;
            if (Dealer.dealer.gamePlayers[1].GetCutthroatName() == TeacherName)
            {
                player = "I start the play, hmm…";
            }
            else if (Dealer.dealer.gamePlayers[1].GetCutthroatName() == HelperName)
            {
                player = "Mico, lead on…";
            }
            else
            {
                player = "So, my child, you have first play this hand.\nI would lead the Ace of Hearts, that would be safe.";
                unpause = false;
            }
            message = player;
            tutorialEventQue.Enqueue(new TutorialEvent(false, TeacherName, message, true, unpause, true, false, false));
            TurnOnPanels();
        }
    }

    /// <summary>
    /// baggerID is an index into gamePlayers. The local player is checked first, by comparing the
    /// id with DEALER_LOCALPLAYERID, before any name comparison.
    /// </summary>
    public void StagedTutorialBags(int baggerID)
    {
        Debug.Log("StagedTutorialBags: " + PlayerProperties.TUTORIAL_STAGE);
        BagEventComplete = true;
        string message = string.Empty;
        if (baggerID == Dealer.CardDealer.DEALER_LOCALPLAYERID)
        {
            message = "Pay attention, you now have an extra trick, that means you caught a bag.";
        }
        else if (Dealer.dealer.gamePlayers[baggerID].GetCutthroatName() == TeacherName)
        {
            message = "Bags! I just caught one!";
        }
        else
        {
            message = "Ha, haa! " + Dealer.dealer.gamePlayers[baggerID].GetCutthroatName() + " just caught a bag! Now that makes for an unhappy monkey.";
        }

        // Appended to whichever opening was picked, so every variant explains the five-bag penalty
        // in the same line.
        message += " When you catch more than you bid, you get a bag. These are not good. For our game, once you get five bags, you lose fifty points.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, string.Empty));
        message = "To prevent bags, remember what cards you bid on. Once you make your bid, you want to play the highest card that will not win the trick. This is called sloughing.";
        // Game.CardGame.GameFinished is read when the line is queued, not when it is dismissed.
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, Game.CardGame.GameFinished, string.Empty));
        TurnOnPanels();
    }

    /// <summary>
    /// MadeBidComplete is set as soon as the lesson is queued, before the player has read it.
    /// </summary>
    public void StagedTutorialMadeBid()
    {
        Debug.Log("StagedTutorialMadeBid: " + PlayerProperties.TUTORIAL_STAGE);
        MadeBidComplete = true;
        string message = "That’s how you do it, my child! You made your bid. This scores you ten times the amount bid at the end of the hand. If you ever don’t make your bid, you’ll lose ten times your bid.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, "estupendofriend"));
        message = "Now, if a card you bid on is taken you’ll need to pick another card you hope to win. All Cutthroat masters must learn to do this well. We call this Playing with Finesse. ";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        TurnOnPanels();
    }

    /// <summary>
    /// Summarises the first hand. It decides whether the local player made the bid and whether an
    /// opponent was set, builds matching wording, and then queues the score card lines that use the
    /// SCORECARD event.
    /// </summary>
    public void StagedTutorialFirstHand()
    {
        Debug.Log("StagedTutorialFirstHand: " + PlayerProperties.TUTORIAL_STAGE);
        FirstHandOver = true;
        string message = string.Empty;
        string pop = string.Empty;
        // hasMadeBid(false) for the local player chooses between the made-bid praise and the "you
        // are set" message.
        if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].hasMadeBid(false))
        {
            string setName = string.Empty;
            for (int i = 0; i < Dealer.MAXPLAYERS; i++)
            {
                // Every non-local player who did not make the bid is counted. The first one
                // becomes setName, and a second one turns it into the sentinel "both". For
                // example, two failing opponents give "both", one gives that player's name, and
                // none leaves setName empty, which falls through to the local-score message.
                if (Dealer.dealer.gamePlayers[i].getID() != Dealer.CardDealer.DEALER_LOCALPLAYERID && !Dealer.dealer.gamePlayers[i].hasMadeBid(false))
                {
                    //This is a player that was set
                    if (setName == string.Empty)
                    {
                        setName = Dealer.dealer.gamePlayers[i].GetCutthroatName();
                    }
                    else
                    {
                        setName = "both";//current player was already set
                    }
                }
            }

            if(setName == "both")
            {
                message = "Now you’re learning, you set me and Mico! So we both go back ten times our bid.";
            }
            else if (setName == TeacherName)
            {
                message = "Now you’re learning! You set me! So I go back ten times my bid.";
            }
            else if (setName == HelperName)
            {
                message = "Ha, haa! We set Mico! So he goes back ten times his bid.";
            }
            else
            {
                // Bid values of 60, 70 and 80 are spelled out in words. Any other value is shown
                // in digits, so 50 becomes "50".
                string multiple = Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true).ToString();
                if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 70)
                {
                    multiple = "seventy";
                }
                else if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 80)
                {
                    multiple = "eighty";
                }
                else if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 60)
                {
                    multiple = "sixty";
                }

                message = "Now you’re learning, you made your bid! So you score " + multiple + " points.";
            }
        }
        else
        {
            string multiple = Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true).ToString();
            if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 70)
            {
                multiple = "seventy";
            }
            else if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 80)
            {
                multiple = "eighty";
            }
            else if (Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].getMyBidValue(true) == 60)
            {
                multiple = "sixty";
            }

            message = "You still have much to learn, my child, you are set. So you go back " + multiple + " points.";
        }

        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, string.Empty));
        message = "We keep score on the Score Card here. You can always check that to see what the scores are. ";
        // GetLeadPlayerName returns a subject phrase ending in a space, or empty when nobody has
        // 40 points. The phrase is joined directly onto "high score…".
        string leadPlayer = GetLeadPlayerName();
        if(leadPlayer != string.Empty)
        {
            message +=  leadPlayer + "high score and could possibly win with the next hand.";
        }
        else
        {
            message += " No one has a big lead, so the next hand will be interesting.";
        }

        // Uses the SpecialEvent constructor, so the score card drops in when this line appears and
        // its animation is told to stop when the line is dismissed. pop is always empty here.
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, SpecialEvent.SPECIALEVENT_SCORECARD, false, pop));
        message = "We are going to play to a hundred points as I don’t have much time. After a hand is played it is wise to look over the scores.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, true, string.Empty));

        TurnOnPanels();
    }

    /// <summary>
    /// Sets ThirdHand and queues the tie rule and the "bid on your own" lines. The log label reads
    /// the same as in StagedTutorialFirstHand.
    /// </summary>
    public void StagedTutorialThirdHand()
    {
        Debug.Log("StagedTutorialFirstHand: " + PlayerProperties.TUTORIAL_STAGE);
        ThirdHand = true;

        string message = string.Empty;
        message = "We keep going until a player reaches the final score. However, if more than one player has the highest score the game continues until there is one player only with the high score.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, "listenupfriend"));
        message = "You can bid on your own now…";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, true, string.Empty)); 
        TurnOnPanels();
    }

    /// <summary>
    /// Also sets ThirdHand, so whichever of this method and StagedTutorialThirdHand runs first sets
    /// the flag. It queues a single line.
    /// </summary>
    public void StagedTutorialTie()
    {
        Debug.Log("StagedTutorialTie: " + PlayerProperties.TUTORIAL_STAGE);
        ThirdHand = true;

        string message = string.Empty;
        message = "Well I'll be...still tied! We have to keep playing until one of us takes the lead.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, true, true, "heehee"));

        TurnOnPanels();
    }

    /// <summary>
    /// Game.CardGame.WinningPlayer must be set. IsHuman is checked before the name, and the same
    /// three-way choice picks both queued lines.
    /// </summary>
    public void StagedTutorialWinner()
    {
        Debug.Log("StagedTutorialWinner: " + PlayerProperties.TUTORIAL_STAGE);
        GameWinnerComplete = true;
        string message = string.Empty;
        string anim = string.Empty;
        if (Game.CardGame.WinningPlayer.IsHuman)
        {
            message = "There you go, my child, you won the first game! I did go easy on you. Now, whoever wins a game gets a Victory Mark. You need one more Mark to win the tourney.";
            anim = "wellbeginluck";
        }
        else if (Game.CardGame.WinningPlayer.GetCutthroatName() == TeacherName)
        {
            message = "That’s how you win a game of Cutthroat! Now, whoever wins a game gets a Victory Mark. I need one more Mark to win the tourney.";
            anim = "wellbeginluck";
        }
        else
        {
            message = "Mico, you sly monkey, how’d you pull that off? Now, whoever wins a game gets a Victory Mark. Mico needs one more Mark to win the tourney.";
            anim = "wellbeginluck";
        }

        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, anim));

        if (Game.CardGame.WinningPlayer.IsHuman)
        {
            message = "\tYou are catching on really quick. You make a grandfather proud.";
        }
        else if (Game.CardGame.WinningPlayer.GetCutthroatName() == TeacherName)
        {
            message = "\tThe tourney is just beginning, so don’t worry about losing. I’m sure you’ll do better the next game.";
        }
        else
        {
            message = "\tThe tourney is just beginning, so don’t worry about losing. We can team up to take the monkey down next game.";
        }

        // Appended to each second-line variant, so all of them end with the draw for the next
        // dealer.
        message += "\n\tNow, let’s draw to see who’ll be the next dealer.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, true, false, false, true, true, string.Empty));

        TurnOnPanels();
    }

    /// <summary>
    /// whoBroke is a Cutthroat name, suitType is spliced into the text, and forced selects the
    /// wording for a player who had only Spades left.
    /// </summary>
    public void StagedTutorialBreakSpades(string whoBroke, string suitType, bool forced = false)
    {
        Debug.Log("StagedTutorialBreakSpades: " + PlayerProperties.TUTORIAL_STAGE);
        SpadesBroke = true;
        string message = string.Empty;

        // In the forced case only TeacherName gets the first-person wording; every other name gets
        // the helper's wording.
        if (forced)
        {
            if (whoBroke == TeacherName)
            {
                message = "Take notice, I have nothing but Spades left in my hand. Thus, I am forced to play a Spade. This breaks Spades and now anyone can lead or play a Spade.";
            }
            else
            {
                message = "Take notice, Mico had nothing but Spades left, thus was forced to play a Spade. This breaks Spades and now anyone can lead or play a Spade.";
            }
        }
        else
        {
            if (whoBroke == HelperName)
            {
                message = "Take notice, Mico didn’t have any " + suitType + ", so He could play any card. He played a Spade, so this breaks Spades and trumps the play. The highest trump always wins. Now that Spades are broken, anyone can lead or play a Spade.";
            }
            else if (whoBroke == TeacherName)
            {
                message = "Take notice, I didn’t have any " + suitType + ", so I could play any card. I played a Spade, so this breaks Spades and trumps the play. The highest trump always wins. Now that Spades are broken, anyone can lead a Spade.";
            }
            else
            {
                message = "Now, my child, you have no more " + suitType + ", so the next time this suit is led, you can play any card in your hand.";
            }
        }

        // When HelperName broke Spades, the lesson ends with its single line. Any other breaker
        // gets a second line restating the trump rule, and the first line carries an animation
        // name.
        if (whoBroke == HelperName)
        {
            tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, true, false, string.Empty));
        }
        else
        {
            tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, "seeherefriend"));
            message = "The first time a <i>Spade</i> is played in this way breaks Spades and trumps the play. If a play is trumped, the highest Spade wins. Once Spades are broken, anyone can lead or play a Spade.";
            tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        }

        TurnOnPanels();
    }

    /// <summary>
    /// Sets MadeBidComplete just as StagedTutorialMadeBid does, so whichever runs first sets the
    /// flag for the bid-scoring lesson.
    /// </summary>
    public void StagedTutorialDoingWell()
    {
        Debug.Log("StagedTutorialDoingWell: " + PlayerProperties.TUTORIAL_STAGE);
        MadeBidComplete = true;
        string message = "You are doing fine, my child, but listen. If you make your bid, you score ten times the amount bid. If you don’t, then you are set. That means your score is set back the points you would have made.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, "listenupmate"));
        message = "If a card you bid on is taken you’ll need to pick another card you hope to win. All Cutthroat masters must learn to do this well. We call this, playing with Finesse.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        TurnOnPanels();
    }

    /// <summary>
    /// Sets LowBidBags and queues two lines; only the second carries a true flag.
    /// </summary>
    public void StagedTutorialLowBidBags()
    {
        Debug.Log("StagedTutorialLowBidBags: " + PlayerProperties.TUTORIAL_STAGE);
        LowBidBags = true;
        string message = "Listen here, there is one benefit to bidding low. It can leave many bags. If you can make your bid perfect your opponents will be left with the bags. ";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, true, false, false, string.Empty));
        message = "You can sometimes bid low on purpose in the hopes of bagging your opponent. This is Playing with Finesse as well.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        TurnOnPanels();
    }

    /// <summary>
    /// Sets InfoBarExplained. The first line uses the SpecialEvent constructor, so the bar on
    /// HelpPanels[0] wobbles while the line shows and is told to stop when it is dismissed.
    /// </summary>
    public void StagedTutorialInfoBar()
    {
        Debug.Log("StagedTutorialInfoBar: " + PlayerProperties.TUTORIAL_STAGE);
        InfoBarExplained = true;
        string message = "Now, my child, in each game of Cutthroat we make notes on the rules board. Here it shows, from left to right: total bids, bags left after bidding, the score needed to win...";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, SpecialEvent.SPECIALEVENT_INFOBAR, true, "nowfriend"));
        message = "...and the number of game wins needed to win the tourney. We’ll play a quick tourney of two wins. So the first one to get two wins is the tourney winner.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        TurnOnPanels();
    }

    /// <summary>
    /// Sets TutorialRecall, which from then on stops SetUpTutorial from hiding panels 1 and 2. The
    /// first line activates panel 1 through the LASTCARD event.
    /// </summary>
    public void StagedTutorialRecall()
    {
        Debug.Log("StagedTutorialRecall: " + PlayerProperties.TUTORIAL_STAGE);
        TutorialRecall = true;
        string message = string.Empty;
        message = "Here is one helpful rule; you are allowed to see the last trick taken. This can help you to determine what card you want to play next. ";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, SpecialEvent.SPECIALEVENT_LASTCARD, true, string.Empty));
        message = "Remembering what cards that have been played is key to winning. This will help you know what cards are the highest cards, or lowest cards, or how many cards are left in a suit.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, false, false, string.Empty));
        message = "Knowing this can help you get your bid, or avoid a bag, or even set your opponent.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, false, false, string.Empty));
        message = "Knowing this, you can better plan your strategy.";
        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, false, string.Empty));
        TurnOnPanels();
    }

    public void StagedIntroTutorialEnd()
    {
        // The stage is set to TUTORIALSTAGE_LEVEL2 (6) before logging, so the log shows the new
        // stage.
        PlayerProperties.TUTORIAL_STAGE = TutorialStage.TUTORIALSTAGE_LEVEL2;
        Debug.Log("StagedIntroTutorialEnd: " + PlayerProperties.TUTORIAL_STAGE);
        string message = string.Empty;
        // IsTourneyOver and whether the winner is human choose among four closing lines; the two
        // not-over lines add "let's finish this tourney".
        if (Game.CardGame.IsTourneyOver())
        {
            if (Game.CardGame.WinningPlayer.IsHuman)
            {
                message = "Well, that settles it, you are a natural. I guess the card doesn't fall far from the deck! Now, there is much I need to tell you; amazing things you will never believe…";
            }
            else
            {
                message = "I still sense great potential in you, my child, do not fret. It is but your first tourney. Now, there is much I need to tell you; amazing things you will never believe…";
            }
        }
        else
        {
            if (Game.CardGame.WinningPlayer.IsHuman)
            {
                message = "Well, that settles it, you are a natural. I guess the card doesn't fall far from the deck! Now, let's finish this tourney, there is much I need to tell you; amazing things you will never believe…";
            }
            else
            {
                message = "I still sense great potential in you, my child, do not fret. It is but your first tourney. Now, let's finish this tourney, there is much I need to tell you; amazing things you will never believe…";
            }
        }

        tutorialEventQue.Enqueue(new TutorialEvent(TeacherName, message, false, false, false, true, true, string.Empty));

        TurnOnPanels();
    }

    /// <summary>
    /// nil and pauseSummary only shape the final line: pauseSummary is passed into it, and nil
    /// drops the closing "who's deal" question.
    /// </summary>
    public void StagedTutorialPlayerSet(bool nil = false, bool pauseSummary = false)
    {
        // Restores the card factor that SetUpTutorial raised to 41.
        NumCardsFactor = 29;
        Debug.Log("StagedTutorialPlayerSet: " + PlayerProperties.TUTORIAL_STAGE);
        PlayerSet = true;
        string message = string.Empty;
        message = "Skol, Gunder! That’s showing our new friend how it’s done!";
        // The KNUCKLEBUMP event calls PlayerVoices.KnuckleBump when this first line is dismissed.
        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, SpecialEvent.SPECIALEVENT_KNUCKLEBUMP, true, string.Empty));
        message = "Gunder, gunn!";
        tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, false, true, false, false, false));

        if (!StrikeColors)
        {
            message = "Hold your tears, friend, we’re just having some fun. But remember, if you get to far behind you can bid a blind to catch up.";
            tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
        }
        else
        {
            if (nil)
            {
                message = "\tHold your tears, friend, we’re just having some fun. But remember, if you get to far behind you can bid a blind to catch up.";
            }
            else
            {
                message = "\tHold your tears, friend, we’re just having some fun. But remember, if you get to far behind you can bid a blind to catch up.";
            }
        }

        // Unless nil is set, the final line ends by asking who deals next.
        if (!nil)
        {
            message += "\n\tNow, who’s deal?";
        }

        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, true, pauseSummary, string.Empty));

        // StrikeColors is set after queuing, so the check above sees the value from before this
        // call.
        StrikeColors = true;
        TurnOnPanels();
    }

    /// <summary>
    /// Sets StrikeColors. handwinner decides who is told to play next, and a null handwinner gives
    /// a generic line. The log label reads the same as in StagedTutorialPlayerSet.
    /// </summary>
    public void StagedTutorialStikeColors(Player handwinner)
    {
        Debug.Log("StagedTutorialPlayerSet: " + PlayerProperties.TUTORIAL_STAGE);
        StrikeColors = true;

        string message = string.Empty;
        message ="You’re doing swell, friend. But sometimes a few wrong bids can get you no hope of winning.";
        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, true, false, false, string.Empty));
        message = "If that happens you can forfeit the game and your opponents will finish without you. If the tourney isn’t over you can start fresh in the next game.";
        Que_NextTutorialComment("Ragnus", message);
        if(handwinner != null)
        {
            if (handwinner.GetCutthroatName() == "Gunder")
            {
                message = "Make your play, Gunder!";
            }
            else if (handwinner.GetCutthroatName() == "Ragnus")
            {
                message = "Uhh, my play...";
            }
            else
            {
                message = "Now, make your play, friend.";
            }
        }
        else
        {
            message = "Let's keep going...";
        }

        // The last line goes through Que_UnPauseAndQueNextAutoComment, whose flags differ from the
        // plain comment queued just before it.
        Que_UnPauseAndQueNextAutoComment("Ragnus", message);
        TurnOnPanels();
    }

    /// <summary>
    /// Sets AwardCards. A baggerID of -1 picks a line with no player lookup. Any other value
    /// indexes gamePlayers, with the local player checked first. The first line uses the
    /// constructor that takes a bool first, passing true.
    /// </summary>
    public void StagedTutorialAwardCards(int baggerID)
    {
        Debug.Log("StagedTutorialBags: " + PlayerProperties.TUTORIAL_STAGE);
        AwardCards = true;
        string message = string.Empty;
        string speaker = string.Empty;
        if (baggerID == -1)
        {
            message = "Skol, gipt, gipt!";
            speaker = "Gunder";
        }
        else if (baggerID == Dealer.CardDealer.DEALER_LOCALPLAYERID)
        {
            message = "Skol, friend, you caught the jack!";
            speaker = "Ragnus";
        }
        else if (Dealer.dealer.gamePlayers[baggerID].GetCutthroatName() == "Ragnus")
        {
            message = "Skol, I caught the jack!";
            speaker = "Ragnus";
        }
        else 
        {
            message = "Gunder, gipt, gipt!";
            speaker = "Gunder";
        }

        tutorialEventQue.Enqueue(new TutorialEvent(true, speaker, message, false, true, false, false, false));
        message = "One thing we didn’t tell you about is we play with an award card, the Jack of Clubs. If you catch it, it’s worth ten extra points. Some play with more award cards, but Gunder likes to keep it simple.";
        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
        message = "I like cows!";
        tutorialEventQue.Enqueue(new TutorialEvent(false, "Gunder", message, true, true, false, false, false));
        TurnOnPanels();
    }

    /// <summary>
    /// Sets FirstHandOver. The player index here is NextPlayer + 1, wrapping to 0 once it reaches
    /// MAXPLAYERS, so NextPlayer equal to MAXPLAYERS - 1 gives index 0.
    /// </summary>
    public void StagedTutorialBackstory()
    {       
        FirstHandOver = true;
        string message = string.Empty;
        message = "You’ve got the hang of things now. In Cutthroat there are many rules that the other masters like to play by. You’ll need to take heed of this when you are challenged by others.";
        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, true, false, false, string.Empty));
        message = "Most Cutthroat Masters have an apprentice, as I am to Gunder. All apprentices must play to win. We are not allowed to help either opponent unless it's to our advantage to win the tourney for ourselves.";
        tutorialEventQue.Enqueue(new TutorialEvent("Ragnus", message, false, false, false, false, false, string.Empty));
        int human = Game.CardGame.NextPlayer;
        human++;
        if (human >= Dealer.MAXPLAYERS)
        {
            human = 0;
        }
        if (Dealer.CardDealer.gamePlayers[human].GetCutthroatName() == "Gunder")
        {
            message = "Play your card, Gunder!";
        }
        else if (Dealer.CardDealer.gamePlayers[human].GetCutthroatName() == "Ragnus")
        {
            message = "Uhh, you's play? Ahh, my play...";
        }
        else
        {
            message = "Now, play your card, friend.";
        }

        tutorialEventQue.Enqueue(new TutorialEvent(false, "Ragnus", message, true, true, false, false, false));

        TurnOnPanels();
    }

    /// <summary>
    /// Queues a plain line with every flag false and no animation.
    /// </summary>
    void Que_NextTutorialComment(string playerName, string comment)
    {
        tutorialEventQue.Enqueue(new TutorialEvent(playerName, comment, false, false, false, false, false, string.Empty));     
    }

    /// <summary>
    /// Queues a line through the constructor that takes a bool first, with true in the first two
    /// flag positions after the text.
    /// </summary>
    private void Que_UnPauseAndQueNextAutoComment(string playerName, string comment)
    {
        tutorialEventQue.Enqueue(new TutorialEvent(false, playerName, comment, true, true, false, false, false)); 
    }

    /// <summary>
    /// Same constructor as the previous helper, but with true in all four flag positions after the
    /// text.
    /// </summary>
    private void Que_UnPauseIncBidAutoComment(string playerName, string comment)
    {
        tutorialEventQue.Enqueue(new TutorialEvent(false, playerName, comment, true, true, true, true, false));
    }

    /// <summary>
    /// Reveals the local player's hand only once; isHandRevealed prevents a repeat reveal.
    /// </summary>
    public void TutorialShowPlayerCards()
    {
        if (!Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].isHandRevealed) 
        {
            Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].revealCards();
        }
    }

    /// <summary>
    /// Renders the queue head without removing it. It starts the head's special-event animation,
    /// then puts the text in the left bubble when the speaker is speakerPos2Name and in the right
    /// bubble otherwise, with sizing and the tap hint handled per line. The queue must not be
    /// empty.
    /// </summary>
    void NextQuedEvent()
    {
        if (tutorialEventQue.Peek().SPEvent != SpecialEvent.NO_EVENT)
        {
            if(tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_SCORECARD)
            {
                HelpPanels[3].SetActive(true);
                HelpPanels[3].GetComponent<Animator>().SetTrigger("DropScoreCard");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_INFOBAR)
            {
                HelpPanels[0].GetComponent<Animator>().SetTrigger("WabbleScoreBar");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_LASTCARD)
            {
                HelpPanels[1].SetActive(true);
                HelpPanels[1].GetComponent<Animator>().SetTrigger("wabbleInfoPanel");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_SEASHANTY)
            {
                HelpPanels[10].SetActive(true);
                HelpPanels[10].GetComponent<Animator>().SetTrigger("DropSongUp");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_RECALL)
            {
                HelpPanels[2].SetActive(true);
                HelpPanels[2].GetComponent<Animator>().SetTrigger("DropRecallButton");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_BACKSTORY)
            {
                HelpPanels[4].GetComponent<Animator>().SetTrigger("flashcolor");
                HelpPanels[7].GetComponent<Animator>().SetTrigger("flashcolor");
            }
            else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_TAPCOM)
            {
                // TAPCOM compares speakerPos2Name with a fixed speaker name, choosing voice id 3
                // on a match and 2 otherwise. It then plays a special tap comment and flashes
                // panels 5 and 9.
                int ragID = 0;
                if(speakerPos2Name == "Gunder")
                {
                    ragID = 3;
                }
                else
                {
                    ragID = 2;
                }
                PlayerVoices.AI_SpeakComment(ragID, 0, TauntType.TAUNTTYPE_SPECIAL_TAPCOMMENT);
                HelpPanels[5].GetComponent<Animator>().SetTrigger("flashcolor");
                HelpPanels[9].GetComponent<Animator>().SetTrigger("flashcolor");
            }
        }

        // Only the speaker name decides the side. A line whose Speaker matches speakerPos2Name
        // uses the left bubble and the position-2 talker; every other line uses the right bubble
        // and position 3. The opposite bubble is hidden.
        if (tutorialEventQue.Peek().Speaker == speakerPos2Name)
        {
            PlayerVoices.Pos2Player.TurnOnTalking();
            PlayerVoices.Pos3Player.TurnOffTalking();
            StagedBubbleLeftText.text = tutorialEventQue.Peek().Comment;
            Debug.Log("StagedBubbleLeftText.text.Length: " + tutorialEventQue.Peek().Comment.Length);

            // Lines shorter than 52 characters, or flagged PreFerSize, let the fitter size the
            // bubble to the text. Longer lines switch to Unconstrained, so the width stays at the
            // RectTransform's size. For example, a 12-character line gets the preferred size,
            // while a 60-character line keeps the fixed width.
            if (tutorialEventQue.Peek().Comment.Length < 52 || tutorialEventQue.Peek().PreFerSize)
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            OpenLeftSpeaker();
            StagedBubbleRight.SetActive(false);
            // Auto-close lines hide the tap hint and schedule TurnOffPanels after 2.5 seconds. If
            // the player taps first, ClickToTurnOffPanels cancels that timer so the line is not
            // dismissed twice.
            if (tutorialEventQue.Peek().AutoClose)
            {
                StagedBubbleLeft.transform.Find("TapHere").gameObject.SetActive(false);
                StagedBubbleLeft.transform.Find("TapHere").GetComponent<Image>().enabled = true;

                Invoke("TurnOffPanels", 2.5f);
            }
            else
            {
                StagedBubbleLeft.transform.Find("TapHere").gameObject.SetActive(true);
            }
        }
        else
        {
            // Mirror of the left-bubble path for every other speaker.
            PlayerVoices.Pos3Player.TurnOnTalking();
            PlayerVoices.Pos2Player.TurnOffTalking();
            StagedBubbleRightText.text = tutorialEventQue.Peek().Comment;
            Debug.Log("StagedBubbleLeftText.text.Length: " + tutorialEventQue.Peek().Comment.Length);

            if (tutorialEventQue.Peek().Comment.Length < 52 || tutorialEventQue.Peek().PreFerSize)
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            StagedBubbleLeft.SetActive(false);
            OpenRightSpeaker();
            if (tutorialEventQue.Peek().AutoClose)
            {
                StagedBubbleRight.transform.Find("TapHere").gameObject.SetActive(false);
                StagedBubbleRight.transform.Find("TapHere").GetComponent<Image>().enabled = true;

                Invoke("TurnOffPanels", 2.5f);
            }
            else
            {
                StagedBubbleRight.transform.Find("TapHere").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the dialogue for a freshly queued batch. It marks isAnyMenuActive, makes the panel
    /// block taps, pauses the game if the head line asks for it, renders the head and plays the
    /// open sound. Only the head's PausePlay is read here; lines later in the queue never pause the
    /// game.
    /// </summary>
    private void TurnOnPanels()
    {
        ButtonManager.BM.isAnyMenuActive = true;
        gameObject.GetComponent<Image>().raycastTarget = true;

        if (tutorialEventQue.Peek().PausePlay)
        {
            Game.CardGame.tutorialPause = true;
            Game.CardGame.NextPlayerReady = false;
            Debug.Log("!!!!!!!!!!Game Paused");
        }

        NextQuedEvent();
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
        // The panel is activated last, after the bubbles have been configured.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Entry point for taps and Escape. An empty queue is ignored. Otherwise a pending auto-close
    /// is cancelled; CancelInvoke by name cancels every pending TurnOffPanels invoke on this
    /// component.
    /// </summary>
    public void ClickToTurnOffPanels()
    {
        if (tutorialEventQue.Count > 0)
        {
            if(tutorialEventQue.Peek().AutoClose)
            {
                CancelInvoke("TurnOffPanels");
            }

            TurnOffPanels();
        }
    }

    /// <summary>
    /// Dismisses the head line and applies its effects in a fixed order: hide the tap hint, stop
    /// the talker on the last line, advance the stage, start bidding, unpause and show summaries,
    /// end the special event, dequeue, reset widths, then show the next line or close the panel.
    /// Multiplayer returns at once, and an empty queue leaves the panel as it is.
    /// </summary>
    public void TurnOffPanels()
    {
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            return;
        }

        Debug.Log("TurnOffPanels");
        if (tutorialEventQue.Count > 0)
        {
            if (!tutorialEventQue.Peek().AutoClose)
            {
                if (tutorialEventQue.Peek().Speaker == speakerPos2Name)
                {
                    StagedBubbleLeft.transform.Find("TapHere").gameObject.SetActive(false);
                    StagedBubbleLeft.transform.Find("TapHere").GetComponent<Image>().enabled = true;
                }
                else
                {
                    StagedBubbleRight.transform.Find("TapHere").gameObject.SetActive(false);
                    StagedBubbleRight.transform.Find("TapHere").GetComponent<Image>().enabled = true;
                }
            }

            // The speaker is saved before dequeuing so the next line can be compared with it,
            // which chooses between the speaker-change sound and the same-speaker sound.
            string prevSpeaker = tutorialEventQue.Peek().Speaker;

            // On the final line the active talker stops. On earlier lines it stops below only if
            // the next line has a different speaker.
            if (tutorialEventQue.Count <= 1)
            {
                if (tutorialEventQue.Peek().Speaker == speakerPos2Name)
                {
                    PlayerVoices.Pos2Player.TurnOffTalking();
                }
                else
                {
                    PlayerVoices.Pos3Player.TurnOffTalking();
                }
            }

            // Increment advances the stage by one numeric step. For example,
            // TUTORIALSTAGE_TAKE_HEED (8) becomes TUTORIALSTAGE_LEVEL_TWO_END (9), which also
            // turns TAKE_TUTORIAL off. This runs before StartBid and unpause, so those calls
            // already see the new stage.
            if (tutorialEventQue.Peek().Increment)
            {
                PlayerProperties.TUTORIAL_STAGE++;

                if (PlayerProperties.TUTORIAL_STAGE == TutorialStage.TUTORIALSTAGE_LEVEL_TWO_END)
                {
                    PlayerProperties.TAKE_TUTORIAL = false;
                    Debug.Log("PlayerProperties.TAKE_TUTORIAL = false;");
                }
            }

            // Table level 0 starts bidding without blind bids; every other level offers blinds.
            if (tutorialEventQue.Peek().StartBid)
            {
                if (PlayerProperties.PlayerProp.currentTableLevel == 0)
                {
                    Game.CardGame.StartSinglePlayerBiddingNoBlind();
                }
                else 
                {
                    Game.CardGame.StartSinglePlayerBiddingBlinds();
                }
            }

            // Unpausing clears both pause fields that TurnOnPanels set. ShowSummary is honoured
            // only together with UnPauseplay: a finished game opens the end-game summary, and
            // otherwise the hand summary opens.
            if (tutorialEventQue.Peek().UnPauseplay)
            {
                Game.CardGame.tutorialPause = false;
                Game.CardGame.NextPlayerReady = true;
                if (tutorialEventQue.Peek().ShowSummary)
                {
                    if (Game.CardGame.GameFinished)
                    {
                        Game.CardGame.showEndGameSummary();
                    }
                    else
                    {
                        Game.CardGame.showSummaryPanel();
                    }
                }
                Debug.Log("!!!!!!!!!!Game Unpaused");
            }

            // Dismissal actions. KNUCKLEBUMP and the three TUMBLES voices happen only here; the
            // other events stop the animation that NextQuedEvent started.
            if (tutorialEventQue.Peek().SPEvent != SpecialEvent.NO_EVENT)
            {
                if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_KNUCKLEBUMP)
                {
                    PlayerVoices.KnuckleBump();
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_TUMBLES_GRUNT)
                {
                    int ragID = 0;
                    // For the TUMBLES voices the id is 2 when HelperName is the position-2
                    // speaker, and 3 otherwise.
                    if (speakerPos2Name == HelperName)
                    {
                        ragID = 2;
                    }
                    else
                    {
                        ragID = 3;
                    }
                    PlayerVoices.AI_SpeakComment(ragID, 1, TauntType.TAUNTTYPE_GOODHAND);
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_TUMBLES_SCREAM)
                {
                    int ragID = 0;
                    if (speakerPos2Name == HelperName)
                    {
                        ragID = 2;
                    }
                    else
                    {
                        ragID = 3;
                    }
                    PlayerVoices.AI_SpeakComment(ragID, 1, TauntType.TAUNTTYPE_TAUNT);
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_TUMBLES_RASPBERRY)
                {
                    int ragID = 0;
                    if (speakerPos2Name == HelperName)
                    {
                        ragID = 2;
                    }
                    else
                    {
                        ragID = 3;
                    }
                    PlayerVoices.AI_SpeakComment(ragID, 1, TauntType.TAUNTTYPE_UPSET, false, FlagType.FLAG_OVERBID);
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_SCORECARD)
                {
                    HelpPanels[3].GetComponent<Animator>().SetTrigger("stopWabbleInfoPanel");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_INFOBAR)
                {
                    HelpPanels[0].GetComponent<Animator>().SetTrigger("stopWabbleInfoPanel");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_LASTCARD)
                {
                    HelpPanels[1].GetComponent<Animator>().SetTrigger("stopWabbleInfoPanel");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_RECALL)
                {
                    HelpPanels[2].GetComponent<Animator>().SetTrigger("stopWabbleInfoPanel");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_SEASHANTY)
                {
                    HelpPanels[10].GetComponent<Animator>().SetTrigger("stopWabbleInfoPanel");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_BACKSTORY)
                {
                    HelpPanels[4].GetComponent<Animator>().SetTrigger("stopflash");
                    HelpPanels[7].GetComponent<Animator>().SetTrigger("stopflash");
                }
                else if (tutorialEventQue.Peek().SPEvent == SpecialEvent.SPECIALEVENT_TAPCOM)
                {
                    HelpPanels[5].GetComponent<Animator>().SetTrigger("stopflash");
                    HelpPanels[9].GetComponent<Animator>().SetTrigger("stopflash");
                }
            }

            // The outer check already ensured a non-empty queue and nothing has dequeued since
            // then; this check guards the Dequeue as well.
            if (tutorialEventQue.Count > 0)
            {
                tutorialEventQue.Dequeue();
            }

            // Bubbles that a ContentSizeFitter resized go back to the width recorded in Start
            // before the next line is measured.
            if (StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.x != xScale)
            {
                StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.y);
            }

            if (StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.x != xScale)
            {
                StagedBubbleRight.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.y);
            }

            // When a next line exists: a speaker change stops the previous talker and alternates
            // the NEW and OPEN sounds through swapBubbleSound, while the same speaker plays the
            // NEXT sound. The next speaker's bubble bounces before NextQuedEvent fills it.
            if (tutorialEventQue.Count > 0)
            {
                if (tutorialEventQue.Peek().Speaker != prevSpeaker)
                {
                    if (prevSpeaker == speakerPos2Name)
                    {
                        PlayerVoices.Pos2Player.TurnOffTalking();
                    }
                    else
                    {
                        PlayerVoices.Pos3Player.TurnOffTalking();
                    }

                    if (!swapBubbleSound)
                    {
                        swapBubbleSound = true;
                        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
                    }
                    else
                    {
                        swapBubbleSound = false;
                        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
                    }
                }
                else
                {
                    SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
                }

                if (tutorialEventQue.Peek().Speaker == speakerPos2Name)
                {
                    StagedBubbleLeft.GetComponent<Animator>().SetTrigger("BounceBubble");
                }
                else
                {
                    StagedBubbleRight.GetComponent<Animator>().SetTrigger("BounceBubble");
                }

                NextQuedEvent();
            }
            else
            {
                // The queue is exhausted, so both bubbles are hidden, taps and isAnyMenuActive are
                // released, and the panel is deactivated, which also stops Update.
                CloseBothSpeakers();
                gameObject.GetComponent<Image>().raycastTarget = false;
                ButtonManager.BM.isAnyMenuActive = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the highlight toggle on through ButtonManager.BM, then advances the dialogue the same
    /// way a tap does.
    /// </summary>
    public void ToggleHighlight()
    {
        ButtonManager.BM.ToggleHighLights.isOn = true;
        TurnOffPanels();
    }

    /// <summary>
    /// Returns the subject phrase for the score line. It scans MAXPLAYERS players with a strict
    /// greater-than comparison starting from zero, so the first of several tied leaders wins. For
    /// example, scores 30, 60 and 60 pick the player at index 1.
    /// </summary>
    private string GetLeadPlayerName()
    {
        int pscore = 0;
        string playerName = string.Empty;

        for (int p = 0; p < Dealer.MAXPLAYERS; p++)
        {
            if (Dealer.dealer.gamePlayers[p].getPlayerScore() > pscore)
            {
                pscore = Dealer.dealer.gamePlayers[p].getPlayerScore();
                playerName = Dealer.dealer.gamePlayers[p].GetCutthroatName();
            }
        }

        // A top score under 40 returns empty. Otherwise the phrase depends on the name, and anyone
        // who is neither HelperName nor TeacherName gets "You have ".
        if (pscore >= 40)
        {
            if (playerName == HelperName)
            {
                return "Mico has ";
            }
            else if (playerName == TeacherName)
            {
                return "I have ";
            }
            else
            {
                return "You have ";
            }
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Reports whether the left bubble is active, whether it shows tutorial text or chat.
    /// </summary>
    public bool Pos2Speaking()
    {
        return StagedBubbleLeft.activeSelf;
    }

    public bool Pos3Speaking()
    {
        return StagedBubbleRight.activeSelf;
    }

    /// <summary>
    /// True whenever the panel object is active, which also covers the help bubble and chat
    /// bubbles, not only tutorial lines.
    /// </summary>
    public bool IsPlayerSpeaking()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Builds the suggested-bid text from AI_makeBid(true) for the local player's hand.
    /// </summary>
    public string TutorialBid()
    {
        float humanBidScore = Dealer.dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].AI_makeBid(true);
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<humanBidScore: "+humanBidScore);
        // The cast truncates toward zero, so 6.8 becomes 6 and prints "6.". Bids of 0, 1 and 2 map
        // to the special low bids, and 14 or more maps to Shoot the Moon.
        int bid = (int)humanBidScore;
        string message = string.Empty;

        if (bid == 0)
        {
            message = "eesh, Nil, your hand would make an onion cry!";
        }
        else if (bid == 1)
        {
            message = "eesh, 1 for 50!";
        }
        else if (bid == 2)
        {
            message = "eesh, 2 for 40!";
        }
        else if (bid >= 14)
        {
            message = "wow, that's a Shoot the Moon my friend!";
        }
        else
        {
            message = bid.ToString() + ".";
        }

        return message;
    }

    /// <summary>
    /// Reveals the first human player's cards, then also calls
    /// Game.CardGame.TutorialShowPlayerCards.
    /// </summary>
    private void ShowPlayersHand()
    {
        foreach( Player player in Dealer.dealer.gamePlayers)
        {
            if (player.IsHuman)
            {
                player.revealCards();
                break;
            }          
        }

        Game.CardGame.TutorialShowPlayerCards();
    }

    /// <summary>
    /// Destroys only help panels tagged "TapHere", skipping null entries, then destroys this
    /// panel's GameObject; untagged panels in the array stay in the scene.
    /// </summary>
    public void DestroyTutorial()
    {
        for (int i = 0; i < HelpPanels.Length; i++)
        {
            if(HelpPanels[i] != null)
            {
                if(HelpPanels[i].tag == "TapHere")
                {
                    Destroy(HelpPanels[i]);
                }
            }          
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Flips the HelpBubble child. Showing it activates the panel, hides both tutorial bubbles and
    /// blocks taps. Hiding it deactivates the whole panel, including any chat bubble that is still
    /// open.
    /// </summary>
    public void ToggleHelpBubble()
    {
        GameObject helpBubble = this.transform.Find("HelpBubble").gameObject;
        helpBubble.SetActive(!helpBubble.activeSelf);
        if (helpBubble.activeSelf)
        {
            this.gameObject.SetActive(true);

            CloseBothSpeakers();
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
            gameObject.GetComponent<Image>().raycastTarget = true;
        }
        else
        {
            this.gameObject.SetActive(false);
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
            gameObject.GetComponent<Image>().raycastTarget = false;
        }
    }

    public void SetUpHelpBubble( string helpText)
    {
        GameObject helpBubble = this.transform.Find("HelpBubble").gameObject;
        helpBubble.transform.Find("HelpBubbleText").gameObject.GetComponent<Text>().text = helpText;
        // The text is always replaced, but the bubble is toggled only when it is hidden, so a
        // second call while it is open just updates the text.
        if (!this.transform.Find("HelpBubble").gameObject.activeSelf)
        {
            Debug.Log("SetUpHelpBubble"+helpText);
            CloseBothSpeakers();
            ToggleHelpBubble();
        }
    }

    /// <summary>
    /// Table level 0 shows no lose text through this method.
    /// </summary>
    public void DisplayLoseEnding()
    {
        if (PlayerProperties.PlayerProp.currentTableLevel > 0)
        {
            SetUpHelpBubble(GetLoseEndingText());
        }
    }

    /// <summary>
    /// Shows or hides the SpadesBroke child, independently of the dialogue queue.
    /// </summary>
    public void ShowBreakSpades(bool active)
    {
        transform.Find("SpadesBroke").gameObject.SetActive(active);
    }

    /// <summary>
    /// Shows a chat line in the bubble for the sender's GUI position and returns the position used.
    /// With sentPos -1 the sender is found by Cutthroat name, and an unknown sender logs an error
    /// and falls back to position 1.
    /// </summary>
    public int PlayerChats( string chatMessage, string sendingPlayer, int sentPos = -1)
    {
        // Lines under 8 characters are padded with three spaces before and four after, so "Six."
        // grows from 4 to 11 characters.
        if (chatMessage.Length < 8)
        {
            chatMessage = "   " + chatMessage + "    ";
        }

        int guiPos = sentPos;
        if (sentPos == -1)
        {
            for (int p = 0; p < Dealer.CardDealer.gamePlayers.Length; p++)
            {
                if (sendingPlayer == Dealer.CardDealer.gamePlayers[p].GetCutthroatName())
                {
                    guiPos = Dealer.CardDealer.gamePlayers[p].GuiPos;
                    break;
                }
            }
        }

        if(guiPos == -1)
        {
            Debug.LogError("guiPos == -1: "+ sendingPlayer+": "+ chatMessage);
            guiPos = 1;
        }

        // In single player, a newly activated panel first closes both staged bubbles. Multiplayer
        // plays the new-bubble sound instead, and plays it again for each further line while the
        // panel is open.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            if (PlayerProperties.SINGLE_PLAYER)
            {
                CloseBothSpeakers();
            }
            else
            {
                SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
            }
        }
        else if (!PlayerProperties.SINGLE_PLAYER)
        {
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
        }

        if (guiPos == 2)
        {
            StagedBubbleLeftText.text = chatMessage;
            if (chatMessage.Length < 52)
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            // The position 2 and 3 bubbles close themselves after 3 seconds through
            // CloseLeftSpeaker or CloseRightSpeaker. Those methods hide the bubble but leave the
            // panel object active.
            Invoke("CloseLeftSpeaker", 3.0f);
            OpenLeftSpeaker();
            return 2;
        }
        else if (guiPos == 3)
        {
            StagedBubbleRightText.text = chatMessage;
            if (chatMessage.Length < 52)
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            Invoke("CloseRightSpeaker", 3.0f);
            OpenRightSpeaker();
            return 3;
        }
        else if (guiPos == 1)
        {
            // Position 1 uses the Player1Speech child, always plays the new-bubble sound and
            // closes after 3 seconds through CloseBottomSpeaker.
            transform.Find("Player1Speech/Speech").GetComponent<Text>().text = chatMessage;
            if (chatMessage.Length < 52)
            {
                transform.Find("Player1Speech").GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                transform.Find("Player1Speech").GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
            Invoke("CloseBottomSpeaker", 3.0f);
            transform.Find("Player1Speech").gameObject.SetActive(true);
            return 1;
        }

        // Any other position, such as 4, shows nothing but still returns 1, after the panel has
        // been activated above.
        return 1;
    }

    /// <summary>
    /// Speaks the local human's bid in the bottom bubble by passing sentPos 1, so no name lookup
    /// happens. An unknown bid type logs an error and sends an empty string, which the padding
    /// turns into seven spaces.
    /// </summary>
    public void ShowLocalHumanBid(int iBid, Player.MyBidTypes myBidType)
    {
        string message = string.Empty;
        switch (myBidType)
        {
            case Player.MyBidTypes.BIDTYPE_NILL:
                message = "Nil.";
                break;
            case Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
                message = "One for fifty.";
                break;
            case Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
                message = "Two for forty.";
                break;
            case Player.MyBidTypes.BIDTYPE_BLIND_SIX:
                message = "Blind six.";
                break;
            case Player.MyBidTypes.BIDTYPE_BLIND_NILL:
                message = "Blind nil.";
                break;
            case Player.MyBidTypes.BIDTYPE_SHOOT_MOON:
                message = "Shoot the moon.";
                break;
            case Player.MyBidTypes.BIDTYPE_FACE_VALUE:
                message = GetBidString(iBid);
                break;
            default:
                Debug.LogError("No bid was found");
                break;
        }

        PlayerChats(message, string.Empty, 1);
    }


    /// <summary>
    /// Spells out face-value bids from 3 to 13. Anything else logs an error and uses digits, so 14
    /// becomes "14".
    /// </summary>
    private string GetBidString(int bid)
    {
        string message = string.Empty;
        if (bid == 3)
        {
            message = "Three.";
        }
        else if (bid == 4)
        {
            message = "Four.";
        }
        else if (bid == 5)
        {
            message = "Five.";
        }
        else if (bid == 6)
        {
            message = "Six.";
        }
        else if (bid == 7)
        {
            message = "Seven.";
        }
        else if (bid == 8)
        {
            message = "Eight.";
        }
        else if (bid == 9)
        {
            message = "Nine.";
        }
        else if (bid == 10)
        {
            message = "Ten.";
        }
        else if (bid == 11)
        {
            message = "Eleven.";
        }
        else if (bid == 12)
        {
            message = "Tweleve.";
        }
        else if (bid == 13)
        {
            message = "Thirteen.";
        }
        else
        {
            Debug.LogError("Didn't find common bid");
            message = bid.ToString();
        }
        return message;
    }
    /// <summary>
    /// Like PlayerChats, but for a known position: there is no name lookup, no return value and no
    /// close timer, so these bubbles stay open until a close method runs. Positions other than 2
    /// and 3, including the default -1, activate the panel without showing any text.
    /// </summary>
    public void AIPlayerChats(string chatMessage, int sentPos = -1)
    {
        if (chatMessage.Length < 8)
        {
            chatMessage = "   " + chatMessage + "    ";
        }

        int guiPos = sentPos;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            if (PlayerProperties.SINGLE_PLAYER)
            {
                CloseBothSpeakers();
            }
            else
            {
                SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
            }
        }
        else if(!PlayerProperties.SINGLE_PLAYER)
        {
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
        }

        if (guiPos == 2)
        {
            StagedBubbleLeftText.text = chatMessage;
            if (chatMessage.Length < 52)
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleLeft.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            OpenLeftSpeaker();
        }
        else if (guiPos == 3)
        {
            StagedBubbleRightText.text = chatMessage;
            if (chatMessage.Length < 52)
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                StagedBubbleRight.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }

            OpenRightSpeaker();
        }
    }

    /// <summary>
    /// Opening a bubble also enables ClickToClose; the close methods disable it again.
    /// </summary>
    private void OpenLeftSpeaker()
    {
        transform.Find("ClickToClose").gameObject.SetActive(true);
        StagedBubbleLeft.SetActive(true);
    }

    private void OpenRightSpeaker()
    {
        transform.Find("ClickToClose").gameObject.SetActive(true);
        StagedBubbleRight.SetActive(true);
    }

    /// <summary>
    /// Restores both bubbles' widths to xScale, then hides them and ClickToClose; the panel object
    /// itself stays active.
    /// </summary>
    public void CloseBothSpeakers()
    {
        transform.Find("ClickToClose").gameObject.SetActive(false);

        if (StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.x != xScale)
        {
            StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.y);
        }

        if (StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.x != xScale)
        {
            StagedBubbleRight.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.y);
        }

        StagedBubbleLeft.SetActive(false);
        StagedBubbleRight.SetActive(false);
    }

    /// <summary>
    /// Target of the 3-second Invoke in PlayerChats. It restores the width before hiding the
    /// bubble.
    /// </summary>
    public void CloseLeftSpeaker()
    {
        if (StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.x != xScale)
        {
            StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleLeft.GetComponent<RectTransform>().sizeDelta.y);
        }
        transform.Find("ClickToClose").gameObject.SetActive(false);
        StagedBubbleLeft.SetActive(false);
    }

    public void CloseRightSpeaker()
    {
        if (StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.x != xScale)
        {
            StagedBubbleRight.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, StagedBubbleRight.GetComponent<RectTransform>().sizeDelta.y);
        }

        transform.Find("ClickToClose").gameObject.SetActive(false);
        StagedBubbleRight.SetActive(false);
    }

    /// <summary>
    /// Restores the bottom bubble to xScale, the left bubble's starting width, and then hides it.
    /// </summary>
    private void CloseBottomSpeaker()
    {
        if (transform.Find("Player1Speech").GetComponent<RectTransform>().sizeDelta.x != xScale)
        {
            transform.Find("Player1Speech").GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, transform.Find("Player1Speech").GetComponent<RectTransform>().sizeDelta.y);
        }
        transform.Find("Player1Speech").gameObject.SetActive(false);
    }

    /// <summary>
    /// Reports whether a tutorial bubble occupies position 2 or 3. Outside single player, or once
    /// TAKE_TUTORIAL is off, it returns false, and it also returns false for any other position.
    /// </summary>
    public bool AnyTutorialChatActive(int pos)
    {
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            return false;
        }

        if (PlayerProperties.TAKE_TUTORIAL)
        {
            if (pos == 2 && StagedBubbleLeft.activeSelf)
            {
                return true;
            }
            else if (pos == 3 && StagedBubbleRight.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the lose text for table levels 0 to 6; any other level logs an error and returns an
    /// empty string.
    /// </summary>
    public string GetLoseEndingText()
    {
        string endingText = string.Empty;
        switch (PlayerProperties.PlayerProp.currentTableLevel)
        {
            case 0:
                endingText = "You’ll need to play better to impress your grandfather.";
                break;
            case 1:
                endingText = "You’ll need to play better to get help from these Vikings.";
                break;
            case 2:
                endingText = "You’ll need to play better to prove you carry the blood of a Master Cutthroat player.";
                break;
            case 3:
                endingText = "You’ll need to prove you’re a strong Cutthroat Player to impress these Mongols. ";
                break;
            case 4:
                endingText = "Icnoyotl wasn’t impressed enough with your skill with the cards. You’ll have to try again.";
                break;
            case 5:
                endingText = "These Ninjas expect better card skill from a Master. You’ll have to try again.";
                break;
            case 6:
                // Level 6 picks one of four endings. A set WinningPlayer is first matched by
                // Cutthroat name against two fixed names. If that gives nothing, the players are
                // scanned for a PlayerHealth of zero or less.
                string winner = string.Empty;
                if(Game.CardGame.WinningPlayer != null)
                {
                    if (Game.CardGame.WinningPlayer.GetCutthroatName() == "Mortimer")
                    {
                        winner = "grandpaWin";
                    }
                    else if (Game.CardGame.WinningPlayer.GetCutthroatName() == "Constantos")
                    {
                        winner = "lose";
                    }
                }             
                if(winner == string.Empty)
                {
                    for(int p = 0; p < Dealer.CardDealer.gamePlayers.Length; p++)
                    {
                        // The scan compares the player's name property rather than
                        // GetCutthroatName. The loop breaks only on the human's death, so a dead
                        // human found later in the array replaces "grandpaDie" with "youDie".
                        if(Dealer.CardDealer.gamePlayers[p].name == "Mortimer")
                        {
                            if(Dealer.CardDealer.gamePlayers[p].PlayerHealth <= 0)
                            {
                                winner = "grandpaDie";
                            }
                        }
                        else if (Dealer.CardDealer.gamePlayers[p].IsHuman)
                        {
                            if(Dealer.CardDealer.gamePlayers[p].PlayerHealth <= 0)
                            {
                                winner = "youDie";
                                break;
                            }
                        }
                    }
                }
                if (winner == "grandpaDie")
                {
                    endingText = "Your grandfather must live if you are to defeat Constantos.";
                }
                else if (winner == "youDie")
                {
                    endingText = "You have died. You must survive and keep your grandfather alive in order to defeat Constantos.";
                }
                else if (winner == "grandpaWin")
                {
                    endingText = "Your grandfather needs you to win in order to defeat Constantos.";
                }
                else
                {
                    endingText = "You must win and keep your grandfather alive if you are to defeat Constantos.";
                }
                // Every level-6 ending gets the same advice sentence appended.
                endingText += " You may consider spending your ♦Diamonds to Raise or Lower your own bid while keeping an eye on your grandfather's health.";
                break;
            default:
                Debug.LogError("No GetLoseEndingText");
                break;
        }

        return endingText;
    }
    /// <summary>
    /// Moves the left bubble 76 units right when adjust is true and 76 units left when it is false.
    /// Each call shifts it again, so two true calls move it 152 units.
    /// </summary>
    public void AdjustForNotch(bool adjust)
    {
        if (adjust)
        {
            StagedBubbleLeft.transform.position = new Vector3(StagedBubbleLeft.transform.position.x + 76.0f, StagedBubbleLeft.transform.position.y, StagedBubbleLeft.transform.position.z);
        } 
        else
        {
            StagedBubbleLeft.transform.position = new Vector3(StagedBubbleLeft.transform.position.x - 76.0f, StagedBubbleLeft.transform.position.y, StagedBubbleLeft.transform.position.z);
        }      
    }
}
