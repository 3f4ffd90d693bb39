/*
 * Each time it is enabled, this sets whether one bid-value button can be clicked. It only acts
 * while the tutorial is running, and the result depends on the current table level and tutorial
 * stage. Outside the tutorial, the button's state is not touched here, so it keeps whatever state
 * it last had.
 */
using UnityEngine;
using UnityEngine.UI;


public class BidButton : MonoBehaviour {

    /// <summary>
    /// The bid number this button stands for, compared against the limits below.
    /// </summary>
    [SerializeField]
    private int showBidValue;

	void OnEnable () {
        if (PlayerProperties.TAKE_TUTORIAL)
        {
            if (PlayerProperties.PlayerProp.currentTableLevel == (int)PlayerProperties.StoryLevel.CHAPTER_0)
            {
                // We don't want to bid 14 or more tricks

                if (showBidValue >= 14)
                {
                    // This runs before the stage checks, and no later branch re-enables 14 or
                    // more, so such values stay disabled in every chapter 0 stage.
                    GetComponent<Button>().interactable = false;
                }

                // Example for the early stages: a value of 7 is enabled, while 5 or 9 is disabled.
                if (PlayerProperties.TUTORIAL_STAGE < Tutorial.TutorialStage.TUTORIALSTAGE_BID_PLAYERINTRO)
                {
                    // For our first tutorial, we only want them to bid between 6 and 8
                    if ((showBidValue < 6) || (showBidValue > 8))
                    {
                        GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        GetComponent<Button>().interactable = true;
                    }
                }
                else if (PlayerProperties.TUTORIAL_STAGE == Tutorial.TutorialStage.TUTORIALSTAGE_BID2f)
                {
                    // At this stage only values of 2 or less are enabled; 3 and above are
                    // disabled.
                    if (showBidValue > 2)
                    {
                        GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    // Re-enables any value below 14 that an earlier stage disabled; buttons that
                    // are already enabled are left alone.
                    if ((showBidValue < 14) &&
                        (GetComponent<Button>().interactable == false))
                    {
                        GetComponent<Button>().interactable = true;
                    }
                }
            }
            // Intermediate Table, 
            else if (PlayerProperties.PlayerProp.currentTableLevel == (int)PlayerProperties.StoryLevel.CHAPTER_1)
            {
                // In chapter 1 only the 14 button changes: it stays disabled up to and including
                // the nil-points stage and is enabled after it.
                if (PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_NILL_POINTSf)
                {
                    if (showBidValue == 14)
                    {
                        GetComponent<Button>().interactable = false;
                    }
                }
                else if (PlayerProperties.TUTORIAL_STAGE > Tutorial.TutorialStage.TUTORIALSTAGE_NILL_POINTSf)
                {
                    if (showBidValue == 14)
                    {
                        GetComponent<Button>().interactable = true;
                    }
                }
            }
        }
    }
}
