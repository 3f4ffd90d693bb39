/*
 * Shows video ads during a card game and decides what happens after each one. ShowAdType starts a
 * rewarded recall ad, while ShowForcedAd, ShowToDealerAd and ShowToMainMenuAd start forced ads.
 * The chosen UnityAdType is stored in showAdType and read later by HandleShowResult, the callback
 * handed to Advertisement.Show. A finished recall ad resets the game's recall count and opens one
 * of four recall panels, which fill four card slots from the dealer's deck. Forced ads resume
 * play, load the dealer-choice scene or quit to the main menu, whether they finish, are skipped or
 * fail. SetRecallAttributes uses the turn counter to decide whether the recall buttons are enabled
 * and what help text they show.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class CT_UnityAds : MonoBehaviour
{
    /// <summary>
    /// The underlying values run from AD_FORCED = 0 to AD_TOMAINMENU = 6, and NUM_AD_TYPES = 7
    /// serves as the upper bound that ShowAdType checks its int argument against.
    /// </summary>
    public enum UnityAdType
    {
        AD_FORCED,
        AD_SUIT_COUNT,
        AD_HIGH_COUNT,
        AD_LOW_COUNT,
        AD_JACKS,
        AD_TODEALER,
		AD_TOMAINMENU,
        NUM_AD_TYPES
    };

    [SerializeField] private GameObject            VideoAdsPanel;
    [SerializeField] private GameObject            WatchAdsPanel;

    [SerializeField] private GameObject            RememberPanel;
    [SerializeField] private GameObject            HoldCards;

    /// <summary>
    /// Four display slots shared by every recall panel; the index of each slot matches a suit index
    /// 0–3, or a fixed jack award in OpenJacksPanel.
    /// </summary>
    [SerializeField] private GameObject            Card0;
    [SerializeField] private GameObject            Card1;
    [SerializeField] private GameObject            Card2;
    [SerializeField] private GameObject            Card3;

    [SerializeField] private Text Card0Text;
    [SerializeField] private Text Card1Text;
    [SerializeField] private Text Card2Text;
    [SerializeField] private Text Card3Text;
    [SerializeField] private Text RecallTypeText;

    /// <summary>
    /// Indexed 0–3 by OpenSuitCountPanel, so it needs at least four sprites; Jacks is indexed 0–2
    /// by OpenJacksPanel.
    /// </summary>
    [SerializeField] private  Sprite[]               Suits;
    [SerializeField] private  Sprite[]               Jacks;

    /// <summary>
    /// Serves two purposes: the turn at which recall buttons unlock, and the value passed to
    /// setRecallCount after a recall ad finishes.
    /// </summary>
    public const int                    RECALL_WAIT = 5;
    /// <summary>
    /// setRecallButtons sets indices 0–2, so this array needs at least three buttons.
    /// </summary>
    public Button[]                     RecallButtons;
    public Text                         RecallHelpText;
    public Button                       JacksButton;

    private byte loadRewardCount = 0;
    private byte loadForcedCount = 0;
    private int  numForcedAdsShown = 0;

    private bool googleAdRewarded = false;
    private bool googleAdRewardTimer = false;

    /// <summary>
    /// Must be set before Advertisement.Show is called, because HandleShowResult reads it to choose
    /// what to do when the ad ends.
    /// </summary>
    private UnityAdType                 showAdType;

    /// <summary>
    /// Time.time, in seconds, at which an ad last finished; 0 means no cooldown is active for
    /// ShowForcedAd.
    /// </summary>
    private float                       forcedPlayedTime;

    private static CT_UnityAds          unityAds;

    public  static CT_UnityAds   UnityAds { get { return unityAds; } }

    private void Awake()
    {
        forcedPlayedTime = 0;

        // GetComponentInParent checks this GameObject itself before its parents, so the static
        // accessor normally ends up pointing at this component.
        unityAds = gameObject.GetComponentInParent<CT_UnityAds>();
        if (unityAds == null)
        {
            Debug.LogError("unityAds == null");
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    public void OpenWatchAdPanel()
    {
        // Recall ads are offered only in single-player games; otherwise the panel does not open at
        // all.
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            return;
        }

        // The placement checked depends on the mute setting, matching the placement that
        // ShowRewardedAd will show.
        bool adOK = false;
        if (!PlayerProperties.GAMEMUTED)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                adOK = true;
            }
        }
        else
        {
            if (Advertisement.IsReady("mutablerewardad"))
            {
                adOK = true;
            }
        }

        ButtonManager.BM.isAnyMenuActive = true;
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        // The panel opens even when no ad is ready; in that case the buttons are disabled and a
        // "no ads" message is shown instead.
        VideoAdsPanel.SetActive(true);
        if (adOK)
        {
            SetRecallAttributes();
        }
        else
        {
            SetRecallNOAvailable();
        }
    }

    /// <summary>
    /// Puts the panel back into its watch-ad view, with the recall results hidden, so the next open
    /// starts from the watch view.
    /// </summary>
    public void CloseWatchAdsPanel()
    {
        ButtonManager.BM.isAnyMenuActive = false;
        VideoAdsPanel.SetActive(false);
        WatchAdsPanel.SetActive(true);
        RememberPanel.SetActive(false);
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_CLOSE);
    }

    public void OpenSuitCountPanel(bool playSound = true)
    {
        if(playSound)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        }

        VideoAdsPanel.SetActive(true);
        WatchAdsPanel.SetActive(false);

        ButtonManager.BM.isAnyMenuActive = true;
        // The four slots show the four suit sprites in order, each paired with the count that
        // Game.CardGame.getSuitCount returns for that suit index.
        Card0.GetComponent<Image>().sprite = Suits[0];
        Card0.SetActive(true);
        Card1.GetComponent<Image>().sprite = Suits[1];
        Card1.SetActive(true);
        Card2.GetComponent<Image>().sprite = Suits[2];
        Card2.SetActive(true);
        Card3.GetComponent<Image>().sprite = Suits[3];
        Card3.SetActive(true);
        Card0Text.text = Game.CardGame.getSuitCount(0).ToString();
        Card1Text.text = Game.CardGame.getSuitCount(1).ToString();
        Card2Text.text = Game.CardGame.getSuitCount(2).ToString();
        Card3Text.text = Game.CardGame.getSuitCount(3).ToString();
        RecallTypeText.text = "Suit Count";
        RememberPanel.SetActive(true);
    }

    public void OpenJacksPanel(bool playSound = true)
    {
        if(playSound)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        }

        VideoAdsPanel.SetActive(true);
        WatchAdsPanel.SetActive(false);

        ButtonManager.BM.isAnyMenuActive = true;
        // All slots start hidden and are shown only when a matching award jack is found, so unused
        // awards leave their slot invisible. Only Card3Text is cleared, and the other texts are
        // overwritten when their card matches.
        Card0.SetActive(false);
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        Card3Text.text = string.Empty;
       
        bool noRecallAvailable = true;
        // Each deck card is compared against three award names. The string "null" marks an award
        // that is not in use. A matching card shows its jack sprite and either the captor's name,
        // when the card has been played and has a captor, or "Still Out".
        foreach (PlayerCard card in Dealer.dealer.Deck)
        {
            if (Dealer.CATCH_AWARD_NAME0 != "null")
            {
                noRecallAvailable = false;
                if(Dealer.CATCH_AWARD_NAME0 == card.name)
                {
                    Card0.GetComponent<Image>().sprite = Jacks[0];
                    if (card.isPlayed() && card.getCaptorID() != -1)
                    {
                        Card0Text.text = Dealer.dealer.gamePlayers[card.getCaptorID()].GetCutthroatName();
                    }
                    else
                    {
                        Card0Text.text = "Still Out";
                    }

                    Card0.SetActive(true);
                }                
            }
            if (Dealer.CATCH_AWARD_NAME1 != "null")
            {
                noRecallAvailable = false;
                if (Dealer.CATCH_AWARD_NAME1 == card.name)
                {
                    Card1.GetComponent<Image>().sprite = Jacks[1];
                    if (card.isPlayed() && card.getCaptorID() != -1)
                    {
                        Card1Text.text = Dealer.dealer.gamePlayers[card.getCaptorID()].GetCutthroatName();
                    }
                    else
                    {
                        Card1Text.text = "Still Out";
                    }
                    Card1.SetActive(true);
                }                
            }
            if (Dealer.LOSE_BAG_NAME0 != "null")
            {
                noRecallAvailable = false;
                if (Dealer.LOSE_BAG_NAME0 == card.name)
                {
                    Card2.GetComponent<Image>().sprite = Jacks[2];
                    if (card.isPlayed() && card.getCaptorID() != -1)
                    {
                        Card2Text.text = Dealer.dealer.gamePlayers[card.getCaptorID()].GetCutthroatName();
                    }
                    else
                    {
                        Card2Text.text = "Still Out";
                    }
                    Card2.SetActive(true);
                }
            }

            // noRecallAvailable stays true only when all three award names are "null". In that
            // case the error is logged and the loop stops after the first card, leaving every slot
            // hidden.
            if (noRecallAvailable)
            {
                Debug.LogError("Should have a jack if this is called");
                break;
            }
        }
        RecallTypeText.text = "Jacks";
        RememberPanel.SetActive(true);
    }

    public void OpenHighCardPanel(bool playSound = true)
    {
        if (playSound)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        }

        VideoAdsPanel.SetActive(true);
        WatchAdsPanel.SetActive(false);

        ButtonManager.BM.isAnyMenuActive = true;
        Card0.SetActive(false);
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        
        // For each suit with a recorded high card (not -1), the deck is searched for the card with
        // that suit and rank, and its image goes into the slot whose index equals the suit. A suit
        // value above 3 has no slot and is skipped.
        for (byte suit = 0; suit < Dealer.NUM_SUITS; ++suit)
        {
            if (Game.CardGame.getHighCard(suit) != -1)
            {
                foreach (PlayerCard card in Dealer.dealer.Deck)
                {
                    if ((card.getSuit() == suit) && ( card.getRank() == Game.CardGame.getHighCard(suit)))
                    {
                        if(suit==0)
                        {
                            Card0.GetComponent<Image>().sprite = card.getImage();
                            Card0.SetActive(true);
                        }
                        else if(suit == 1)
                        {
                            Card1.GetComponent<Image>().sprite = card.getImage();
                            Card1.SetActive(true);
                        }
                        else if (suit == 2)
                        {
                            Card2.GetComponent<Image>().sprite = card.getImage();
                            Card2.SetActive(true);
                        }
                        else if (suit == 3)
                        {
                            Card3.GetComponent<Image>().sprite = card.getImage();
                            Card3.SetActive(true);
                        }
                    }
                }
            }
        }

        Card0Text.text = string.Empty;        
        Card1Text.text = string.Empty;       
        Card2Text.text = string.Empty;        
        Card3Text.text = string.Empty;
        RecallTypeText.text = "High Cards";
        RememberPanel.SetActive(true);
    }

    public void OpenLowCardPanel(bool playSound = true)
    {
        if (playSound)
        {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        }

        VideoAdsPanel.SetActive(true);
        WatchAdsPanel.SetActive(false);

        ButtonManager.BM.isAnyMenuActive = true;
        Card0.SetActive(false);
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        
        // Suits with a count of 0 are skipped. For the rest, the lowest-ranked card not yet taken
        // in a trick is chosen. For example, untaken ranks 7, 3 and 9 in suit 1 put the 3 in
        // Card1. Because the comparison is strict, the first card found wins a tie.
        for (byte suit = 0; suit < Dealer.NUM_SUITS; ++suit)
        {
            if (Game.CardGame.getSuitCount(suit) > 0)
            {
                PlayerCard lowCard = null;
                foreach (PlayerCard card in Dealer.dealer.Deck)
                {
                    if ((card.getSuit() == suit)&&(!card.TrickTaken))
                    {
                        if(lowCard == null)
                        {
                            lowCard = card;
                        }
                        else if (card.getRank() < lowCard.getRank())
                        {
                            lowCard = card;
                        }
                    }
                }
                if (lowCard != null)
                {
                    if (suit == 0)
                    {
                        Card0.GetComponent<Image>().sprite = lowCard.getImage();
                        Card0.SetActive(true);
                    }
                    else if (suit == 1)
                    {
                        Card1.GetComponent<Image>().sprite = lowCard.getImage();
                        Card1.SetActive(true);
                    }
                    else if (suit == 2)
                    {
                        Card2.GetComponent<Image>().sprite = lowCard.getImage();
                        Card2.SetActive(true);
                    }
                    else if (suit == 3)
                    {
                        Card3.GetComponent<Image>().sprite = lowCard.getImage();
                        Card3.SetActive(true);
                    }
                }
            }
        }

        Card0Text.text = string.Empty;
        Card1Text.text = string.Empty;
        Card2Text.text = string.Empty;
        Card3Text.text = string.Empty;
        RecallTypeText.text = "Low Cards";
        RememberPanel.SetActive(true);
    }

    public bool ShowForcedAd()
    {
        // Enforces a 120-second gap after the last finished ad. For example, if an ad finished at
        // 300 s, a call at 400 s returns false because 400 < 420, while a call at 430 s clears the
        // cooldown and shows an ad.
        if (forcedPlayedTime > 0)
        {
            if(Time.time < (forcedPlayedTime + 120))
            {
                Debug.Log("Waiting on Ad time to expire");
                return false;
            }
            else
            {
                forcedPlayedTime = 0;
            }
        }

        showAdType = UnityAdType.AD_FORCED;
        Debug.Log("ShowForcedAd of type: " + showAdType);
        // A true return only means the forced path was taken. If no ad is ready, ShowUnityForcedAd
        // runs the resume step immediately.
        ShowUnityForcedAd();

        return true;
    }

    public bool ShowToDealerAd()
    {
        // An ad is shown only when the SDK is ready and numForcedAdsShown is 0 or 1. Otherwise the
        // counter is reset to 0 and false is returned, and nothing is started here.
        if (Advertisement.IsReady() && numForcedAdsShown <= 1)
        {
            showAdType = UnityAdType.AD_TODEALER;
            ShowUnityForcedAd();
            return true;
        }

        numForcedAdsShown = 0;
        return false;
    }

	public bool ShowToMainMenuAd()
	{
		// Uses the same readiness and counter rule as ShowToDealerAd, but the ad that follows ends
		// by quitting to the main menu.
		if (Advertisement.IsReady() && numForcedAdsShown <= 1)
		{
			showAdType = UnityAdType.AD_TOMAINMENU;
			ShowUnityForcedAd();
			return true;
		}

		numForcedAdsShown = 0;
		return false;
	}

    public void ShowUnityForcedAd()
    {
        Debug.Log("Checking if ...Advertisement.IsReady.....................");

        // The background is toggled on only when an ad is actually shown, because HandleShowResult
        // is what toggles it off again. Forced ads use the "video" or "mutablead" placement
        // depending on mute.
        if (Advertisement.IsReady())
        {
            ButtonManager.BM.toggleBackGround(true);
            Debug.Log("Show Forced Ad........................");
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            if (PlayerProperties.GAMEMUTED)
            {
                Advertisement.Show("mutablead", options);
            }
            else
            {
                Advertisement.Show("video", options);
            }
        }
        else
        {
            // When no ad is ready, the same continuation that HandleShowResult would run is
            // performed directly, so the game still moves on for each forced type.
            if (showAdType == UnityAdType.AD_TODEALER)
            {
                if(PlayerProperties.SINGLE_PLAYER)
                {
                    LevelManager.LM.LoadLevel("ChooseDealer");
                }
                else
                {
                    if (PhotonNetwork.isMasterClient)
                    {
                        Game.CardGame.CheckMultiGameFinished();
                    }
                }
                
            }
			else if(showAdType == UnityAdType.AD_TOMAINMENU)
			{
					Game.CardGame.QuitGameFinished ();
			}
			else
            {
                if(PlayerProperties.SINGLE_PLAYER)
                {
                    Game.CardGame.startPlay(true, false);
                }
                else
                {
                    Game.CardGame.clickResetForNextHand();
                }
            }
        }
    }

    public bool isUnityAdShowing()
    {
        return Advertisement.isShowing;
    }

    // Show the in-game rewarded video ad:
    public void ShowRewardedAd()
    {
        // The background is toggled on only when the matching placement is ready, since only then
        // does HandleShowResult run to turn it off.
        if (Advertisement.IsReady(PlayerProperties.GAMEMUTED ? "mutablerewardad" : "rewardedVideo"))
        {
            ButtonManager.BM.toggleBackGround(true);
        }

        Debug.Log("Checking if ...Advertisement.IsReady.....................");

        // Uses the same mute-based placement choice as OpenWatchAdPanel. If the placement is not
        // ready, nothing is shown and no callback will fire.
        if (!PlayerProperties.GAMEMUTED)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                // In leaderboard games the timer is paused before the ad, and HandleShowResult
                // resumes it depending on the result.
                if(PlayerProperties.PlayerProp.isLeaderBoardGame)
                {
                    PlayerTaunts.PlayerVoices.PauseTimerRecall();
                }

                Debug.Log("ShowRewardedAd........................");
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else
        {
            if (Advertisement.IsReady("mutablerewardad"))
            {
                if (PlayerProperties.PlayerProp.isLeaderBoardGame)
                {
                    PlayerTaunts.PlayerVoices.PauseTimerRecall();
                }

                Debug.Log("ShowRewardedAd mutableRewardAd........................");
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show("mutablerewardad", options);
            }
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        Debug.Log("Show ad Message: " + result);

        switch (result)
        {
            case ShowResult.Finished:

                // The cooldown starts after any finished ad, rewarded ones included, so
                // ShowForcedAd waits 120 seconds after a recall ad too.
                forcedPlayedTime = Time.time;
                if (PlayerProperties.PlayerProp.isLeaderBoardGame && PlayerTaunts.PlayerVoices.BombPaused)
                {
                    PlayerTaunts.PlayerVoices.ResetTimerAfterRecall();
                }

                Debug.Log("The ad was successfully shown.");

                switch (showAdType)
                {
                    // Each recall type resets the recall count to RECALL_WAIT, records that a
                    // recall ad was watched, and opens the matching panel with its click sound.
                    case UnityAdType.AD_HIGH_COUNT:
                        Game.CardGame.setRecallCount(RECALL_WAIT);
                        PlayerProperties.PlayerProp.WATCHED_RECALL_AD = true;
                        OpenHighCardPanel();
                        break;

                    case UnityAdType.AD_JACKS:
                        Game.CardGame.setRecallCount(RECALL_WAIT);
                        PlayerProperties.PlayerProp.WATCHED_RECALL_AD = true;
                        OpenJacksPanel();
                        break;

                    case UnityAdType.AD_LOW_COUNT:
                        Game.CardGame.setRecallCount(RECALL_WAIT);
                        PlayerProperties.PlayerProp.WATCHED_RECALL_AD = true;
                        OpenLowCardPanel();
                        break;

                    case UnityAdType.AD_SUIT_COUNT:
                        Game.CardGame.setRecallCount(RECALL_WAIT);
                        PlayerProperties.PlayerProp.WATCHED_RECALL_AD = true;
                        OpenSuitCountPanel();
                        break;

                    case UnityAdType.AD_TODEALER:
                        if (PlayerProperties.SINGLE_PLAYER)
                        {
                            LevelManager.LM.LoadLevel("ChooseDealer");
                        }
                        else
                        {
                            if (PhotonNetwork.isMasterClient)
                            {
                                Game.CardGame.CheckMultiGameFinished();
                            }
                        }
                        break;
                       
                    case UnityAdType.AD_TOMAINMENU:
                        Game.CardGame.QuitGameFinished();
                        break;
                        
                    // Reached by AD_FORCED: play resumes, via startPlay in single player or
                    // clickResetForNextHand otherwise.
                    default:
                        if(PlayerProperties.SINGLE_PLAYER)
                        {
                            Game.CardGame.startPlay(true, false);
                        }
                        else
                        {
                            Game.CardGame.clickResetForNextHand();
                        }
                        break;
                }
                // Counts toward the watch-ad achievement for every type except forced ads,
                // including the to-dealer and to-main-menu types.
                if(showAdType != UnityAdType.AD_FORCED)
                {
                    PlayerProperties.PlayerProp.IncreaseWatchAdAchievement();
                }

                break;

            // A skipped or failed ad grants nothing to the recall types: no panel opens and the
            // recall count is not changed. Only the forced, to-dealer and to-main-menu types
            // continue the game flow.
            case ShowResult.Skipped:

                if (PlayerProperties.PlayerProp.isLeaderBoardGame && PlayerTaunts.PlayerVoices.BombPaused)
                {
                    PlayerTaunts.PlayerVoices.UnPauseTimer();
                }

                Debug.Log("The ad was skipped before reaching the end.");
                if(showAdType == UnityAdType.AD_FORCED)
                {
                    if(PlayerProperties.SINGLE_PLAYER)
                    {
                        Game.CardGame.startPlay(true, false);
                    }
                    else
                    {
                        Game.CardGame.clickResetForNextHand();
                    }
                }
                else if(showAdType == UnityAdType.AD_TODEALER)
                {
                    if (PlayerProperties.SINGLE_PLAYER)
                    {
                        LevelManager.LM.LoadLevel("ChooseDealer");
                    }
                    else
                    {
                        if (PhotonNetwork.isMasterClient)
                        {
                            Game.CardGame.CheckMultiGameFinished();
                        }
                    }
                }
                else if(showAdType == UnityAdType.AD_TOMAINMENU)
                {
                    Game.CardGame.QuitGameFinished();
                }
                break;

            case ShowResult.Failed:

                if (PlayerProperties.PlayerProp.isLeaderBoardGame && PlayerTaunts.PlayerVoices.BombPaused)
                {
                    PlayerTaunts.PlayerVoices.UnPauseTimer();
                }

                Debug.LogError("The ad failed to be shown.");

                if (showAdType == UnityAdType.AD_FORCED)
                {
                    if (PlayerProperties.SINGLE_PLAYER)
                    {
                        Game.CardGame.startPlay(true, false);
                    }
                    else
                    {
                        Game.CardGame.clickResetForNextHand();
                    }
                }
                else if (showAdType == UnityAdType.AD_TODEALER)
                {
                    if (PlayerProperties.SINGLE_PLAYER)
                    {
                        LevelManager.LM.LoadLevel("ChooseDealer");
                    }
                    else
                    {
                        if (PhotonNetwork.isMasterClient)
                        {
                            Game.CardGame.CheckMultiGameFinished();
                        }
                    }
                }
                else if (showAdType == UnityAdType.AD_TOMAINMENU)
                {
                    Game.CardGame.QuitGameFinished();
                }

                break;
        }

        // Runs for every result, undoing the toggle made just before Show was called.
        ButtonManager.BM.toggleBackGround(false);
    }

    public void ShowAdType(int adType)
    {
        // The panel is reset before the range check, so an invalid type still leaves the watch
        // view showing.
        VideoAdsPanel.SetActive(false);
        WatchAdsPanel.SetActive(true);
        RememberPanel.SetActive(false);

        showAdType = (UnityAdType)adType;
        // Rejects any int outside 0–6; for example, 2 maps to AD_HIGH_COUNT, while 7 or -1 logs an
        // error and shows no ad.
        if ((showAdType < UnityAdType.AD_FORCED) || (showAdType >= UnityAdType.NUM_AD_TYPES))
        {
            Debug.LogError("ShowAdType did not show correct ad type");
            return;
        }
        Debug.Log("ShowAdType of type: " + showAdType);
        ShowRewardedAd();
    }

    public void StartDebugAd(int type)
    {
    }

    public void StartDebugAd()
    {
    }

    public void SetRecallNOAvailable()
    {
        RecallHelpText.text = "No ads available, check back shortly.";
        setRecallButtons(false);
    }

    public void SetRecallAttributes()
    {
        Debug.Log("game turn: " + Game.CardGame.GameTurn + " recall count: " + Game.recallAdPlayed);
        // On the last turn of a hand the buttons stay disabled whatever the recall state.
        if (Game.CardGame.GameTurn == Dealer.MAXCARDS_INHAND)
        {
            setRecallButtons(false);
            RecallHelpText.text = "Recalls will reset next hand.";
        }
        else
        {
            // Buttons unlock once GameTurn reaches RECALL_WAIT while Game.recallAdPlayed is 0, or
            // whenever Game.DebugMe is set.
            if (((Game.CardGame.GameTurn >= RECALL_WAIT) && (Game.recallAdPlayed == 0))  || Game.DebugMe)
            {
                setRecallButtons(true);
                RecallHelpText.text = "Watch a short video to help you recall...";
            }
            else
            {
               
                setRecallButtons(false);
                // Shows a countdown. For example, on turn 2 the text reads "In 3 plays" (5 - 2).
                // After turn 5, the current Game.recallAdPlayed value is shown instead.
                if (Game.CardGame.GameTurn < RECALL_WAIT)
                {
                    RecallHelpText.text = "Watch a short video to help you recall...\nIn " + (RECALL_WAIT - Game.CardGame.GameTurn) + " plays.";
                }
                else
                {
                    RecallHelpText.text = "Watch a short video to help you recall...\nIn " + Game.recallAdPlayed +" plays.";
                }
            }
        }
    }


    private void setRecallButtons(bool setB)
    {
        // Enabling goes through setJackButton, so the jacks button turns on only when a jack award
        // exists. Disabling turns it off directly.
        if (setB)
        {
            setJackButton();           
        }
        else
        {
            JacksButton.interactable = setB;
        }

        RecallButtons[0].interactable = setB;
        RecallButtons[1].interactable = setB;
        RecallButtons[2].interactable = setB;
    }

    private void setJackButton()
    {
        // If both award values are 0, the button keeps whatever interactable state it already had.
        if (Dealer.CATCH_AWARD_MAX != 0)
        {
            JacksButton.interactable = true;
        }
        else if (Dealer.LOSE_BAG_AWARD != 0)
        {
            JacksButton.interactable = true;
        }
    }
}
