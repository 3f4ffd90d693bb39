/*
 * Drives the menus and overlays of a card-table scene: the info panel with its rules, options,
 * stats, guide and credits pages, the forfeit confirmation, leaderboard score sheets, achievement
 * pop-ups, connection and waiting overlays, and the rate prompt. Awake copies stored settings from
 * PlayerProperties into the option toggles and the music slider while setAwakeValues is true, and
 * Start clears that flag. This lets any handler raised by that copying skip its click sound and
 * leave the settings alone. After that, button and toggle handlers write settings back to
 * PlayerProperties and pass work on to CardGame, MusicPlayer, PlayerTaunts, ScoreKeeper, SocialAPI
 * and PhotonNetworkManager. Panel openers here raise isAnyMenuActive and closers lower it, and
 * achievement pop-ups are shown one at a time from a queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System;
using static Dealer;
using static Game;
using static PlayerTaunts;

public class ButtonManager : MonoBehaviour {

	#region instance

	/// <summary>
	/// Cached instance behind BM. Unity's overloaded null test also treats a destroyed component as
	/// missing, so a stale reference left from an unloaded scene triggers a fresh lookup.
	/// </summary>
	private static ButtonManager bM;
	
	/// <summary>
	/// Finds the first active ButtonManager in the scene the first time it is needed and caches it.
	/// If none exists, it logs an error and returns null, so callers need one in the scene before
	/// use.
	/// </summary>
	public static ButtonManager BM
	{
		get
		{
			if (!bM)
			{
				bM = UnityEngine.Object.FindObjectOfType(typeof(ButtonManager)) as ButtonManager;
				
				if (!bM)
					Debug.LogError("There needs to be one active ButtonManager script on a GameObject in your scene.");
			}
			
			return bM;
		}
	}

	#endregion //END instance

	#region Awake/start

	void Awake()
	{
		// Stays true for the whole of Awake. Assigning isOn and the slider value below can raise
		// their change events, and the handlers check this flag to skip click sounds and setting
		// writes. Start sets it back to false.
		setAwakeValues = true;

		// Online games that are not reconnecting show the table top for Dealer.TABLE_TOP_TYPE on
		// the waiting overlay. For example, type 2 loads the sprite at TableTops/arabian_board.
		if (!PlayerProperties.SINGLE_PLAYER && !PlayerProperties.PlayerProp.RECONNECTING)
		{
			WaitingOnCallBackPanel.GetComponent<Image>().sprite = Resources.Load<Sprite>(GetTableTopNameByLevel(Dealer.TABLE_TOP_TYPE));

		}

		ToggleHighLights.isOn = PlayerProperties.HIGHLIGHT_PLAYABLE;
		ToggleFastBid.isOn = PlayerProperties.FASTBID;
		// Offline, fast play sets PLAYSPEED to 0.1 and otherwise leaves it unchanged. Online, the
		// toggle mirrors the stored value but is locked, and PLAYSPEED is forced to 1.
		if (PlayerProperties.SINGLE_PLAYER)
		{
			ToggleFastPlay.isOn = PlayerProperties.FASTPLAY;

			if (PlayerProperties.FASTPLAY)
			{
				PlayerProperties.PLAYSPEED = 0.1f;

			}
		}
		else
		{
			ToggleFastPlay.isOn = PlayerProperties.FASTPLAY;
			ToggleFastPlay.interactable = false;
			PlayerProperties.PLAYSPEED = 1f;
		}
		ToggleDoubleTap.isOn = PlayerProperties.DOUBLE_TAP;
		ToggleSilenceMusic.isOn = PlayerProperties.MUSICMUTED;
		ToggleSilenceEffects.isOn = PlayerProperties.EFFECTSMUTED;
		ToggleSilenceVoice.isOn = PlayerProperties.VOICEMUTED;
		ToggleTurnOffSubtitles.isOn = PlayerProperties.SUBTITLESON;
        SetMusicVolumeSlider();

		// Leaderboard games show a welcome image picked by tourney level and fire the animator
		// trigger. GetLBWelcomeSpite also stores lbTitle, which the achievement panel and
		// ShareScores read later.
		if (PlayerProperties.PlayerProp.isLeaderBoardGame)
		{

			LeaderBoardWelcome.GetComponent<Image>().sprite = GetLBWelcomeSpite();
			LeaderBoardWelcome.gameObject.SetActive(true);
			InfoPanelAnimator.SetTrigger("isLBTourney");
		}

		// Fills each info page's text once from PlayerProperties. The Find paths must match the
		// panel hierarchy; if one returns null, the chained call after it throws.
		var RulesText = ContentPanel.transform.Find("RulesContent").transform.Find("RulesHolder/RulesText").gameObject.GetComponent<Text>();
		RulesText.text = PlayerProperties.PlayerProp.GetRulesText();

		var LBRulesText = LBRulesContent.transform.Find("RulesHolder/LBRulesText").gameObject.GetComponent<Text>();
		LBRulesText.text = PlayerProperties.PlayerProp.GetLBRulesText();

		var CreditText = CreditsContent.transform.Find("Credits/Text").gameObject.GetComponent<Text>();
		CreditText.text = PlayerProperties.PlayerProp.GetCreditsText();

		var GuideText = GuideContent.transform.Find("Guide/Text").gameObject.GetComponent<Text>();
		GuideText.text = PlayerProperties.PlayerProp.GetGuideText();

		// Highlighting of playable cards can only be changed offline.
		if (!PlayerProperties.SINGLE_PLAYER)
		{
			ToggleHighLights.interactable = false;
		}

		// ToggleAdjustForNotch stores the notch setting in PlayerPrefs as "y" or "n". A missing
		// key or "n" leaves the toggle at its scene default.
		if (PlayerPrefs.HasKey("notch"))
		{
			if (PlayerPrefs.GetString("notch") == "y")
			{
				NotchToggle.isOn = true;
			}
		}
	}

	// Use this for initialization
	void Start () {

		// Start runs after Awake, so clearing the flag here lets later toggle and slider events
		// play sounds and write properties.
		setAwakeValues = false;
		
	}

	#endregion // Awake/start

	#region Debug

	[SerializeField] private GameObject DebugCardGraphics;

	/// <summary>
	/// Flips the debug card graphics object between active and inactive.
	/// </summary>
	public void DebugToggleCardGraphics()
	{
		DebugCardGraphics.SetActive(!DebugCardGraphics.activeSelf);

	}

	#endregion

	#region QuitGame

	/// <summary>
	/// Leaves through CardGame.quitToMainMenuDisconnect toward the start screen, whereas
	/// quiteToMainMenuNoSave calls CardGame.QuitGameFinished directly.
	/// </summary>
	public void quiteToMainMenu()
	{
		CardGame.quitToMainMenuDisconnect(LevelManager.STARTSCREEN);

	}
	
	public void quiteToMainMenuNoSave()
	{
		CardGame.QuitGameFinished();
		
	}

	#endregion // Game

	#region InfoPanels

	[SerializeField] private GameObject InfoPanels;
	[SerializeField] private ScrollRect ContentPanel;
	[SerializeField] private GameObject LBRulesContent;
	[SerializeField] private GameObject GuideContent;
	[SerializeField] private GameObject CreditsContent;
	[SerializeField] private GameObject PlayerStats;
	[SerializeField] private GameObject BioPanel;
	[SerializeField] private GameObject BioContent;
	[SerializeField] private Animator InfoPanelAnimator;

	[SerializeField] private Image LeaderBoardWelcome;

	private string lbTitle;

	/// <summary>
	/// Loads every sprite under Resources/Tourney/TourneyTitles and indexes them by tourney level:
	/// swabs 0, buccaneers 1, any other level 2. The folder therefore needs at least three sprites.
	/// It also sets lbTitle to the matching display title, and this is the only place lbTitle is
	/// assigned.
	/// </summary>
	private Sprite GetLBWelcomeSpite()
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>("Tourney/TourneyTitles");

		if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_SWABS)
		{
			lbTitle = "Swabs Tourney";
			return sprites[0];

		}
		else if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_BUCCANEERS)
		{
			lbTitle =  "Buccaneers Tourney";
			return sprites[1];
		}
		else
		{
			lbTitle = "Captain's Tourney";
			return sprites[2];
		}
	}

	/// <summary>
	/// Opens the info panel if closed and closes it if open. The background fade is chosen from the
	/// state before the flip, so opening fades in and closing fades out. In leaderboard games the
	/// menu timer is paused while the panel is open. On open, the stats text is refreshed if the
	/// stats page was left showing, and the rules or options page opens without its page sound
	/// because the panel-open sound plays instead.
	/// </summary>
	public void toggleInfoPanels(bool rules)
	{
		toggleBackGround(!InfoPanels.activeSelf);

		InfoPanels.SetActive(!InfoPanels.activeSelf);

        if (PlayerProperties.PlayerProp.isLeaderBoardGame)
        {
            if (InfoPanels.activeSelf)
            {
                PlayerVoices.PauseTimerMenu();
            }
            else if(!InfoPanels.activeSelf)
            {
                PlayerVoices.UnPauseTimerMenu();
            }
        }

        if (InfoPanels.activeSelf)
		{

			if (PlayerStats.activeSelf)
			{
				PlayerStats.GetComponentInChildren<Text>().text = PlayerProperties.PlayerProp.GetStatsText();
			}

			// Here rules is true, so DisplayRules receives ignoreSound true; the options branch
			// passes true explicitly.
			if (rules)
			{
				DisplayRules(rules);
			}
			else
			{
				DisplayOptions(true);
			}

			isAnyMenuActive = true;
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);

		}
		else
		{
			isAnyMenuActive = false;
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SUMMARY_CLOSE);
		}
	}

	/// <summary>
	/// Uses the same open/close flip as toggleInfoPanels, but on open it always goes to the bid
	/// rules position and skips the stats refresh.
	/// </summary>
	public void OpenBidRules()
	{
		toggleBackGround(!InfoPanels.activeSelf);

		InfoPanels.SetActive(!InfoPanels.activeSelf);
        
		if (PlayerProperties.PlayerProp.isLeaderBoardGame)
		{
			if (InfoPanels.activeSelf)
			{
				PlayerVoices.PauseTimerMenu();
			}
			else if (!InfoPanels.activeSelf)
			{
				PlayerVoices.UnPauseTimerMenu();
			}
		}

		if (InfoPanels.activeSelf)
		{
			isAnyMenuActive = true;
			DisplayBidRules();
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);

		}
		else
		{
			isAnyMenuActive = false;
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SUMMARY_CLOSE);
		}
	}
	
	/// <summary>
	/// Each Display method hides the other content pages and points the ScrollRect's content at the
	/// chosen page, so scrolling moves that page. It then activates the page and plays a page
	/// sound.
	/// </summary>
	public void DisplayStats()
	{

		CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);

		// GetComponentInChildren with true also searches inactive children, which this needs
		// because the stats page is still inactive at this point.
		PlayerStats.GetComponentInChildren<Text>(true).text = PlayerProperties.PlayerProp.GetStatsText();
		ContentPanel.content = PlayerStats.GetComponent<RectTransform>();

		PlayerStats.SetActive(true);

		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);

	}
    
	/// <summary>
	/// Shows the rules page scrolled to a fixed position and plays no sound of its own.
	/// </summary>
	public void DisplayBidRules()
	{
        CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		PlayerStats.SetActive(false);
        LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = ContentPanel.transform.Find("RulesContent").GetComponent<RectTransform>();

		// Maps width over height to a normalized scroll position, where 1 is the top and 0 the
		// bottom. For example, 1280 by 800 gives exactly 1.6f and so 0.74; 1024 by 768 gives 1.33
		// and 0.75; 1366 by 800 gives 1.7075 and 0.71; 1920 by 1080 gives 1.78 and 0.73.
		float scale = (float)Screen.width / (float)Screen.height;

        if (scale == 1.6f)
        {
            scale = .74f;
        }
        else if (scale < 1.67f)
		{
			scale = .75f;
		}
		else if (scale < 1.71f)
		{
			scale = .71f;
		}
		else
		{
			scale = .73f;
		}
		Debug.Log("ContentPanel.verticalNormalizedPosition : " + ContentPanel.verticalNormalizedPosition + " textMod: " + scale);
		ContentPanel.verticalNormalizedPosition = scale;
        
        ContentPanel.transform.Find("RulesContent").gameObject.SetActive(true);
	}

	/// <summary>
	/// ignoreSound lets toggleInfoPanels open on this page without adding a page sound to its
	/// panel-open sound. Calls without an argument play the page sound.
	/// </summary>
	public void DisplayOptions(bool ignoreSound = false)
	{
		CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		PlayerStats.SetActive(false);
		LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(true);
		ContentPanel.content = ContentPanel.transform.Find("OptionsContent").GetComponent<RectTransform>();

		if (!ignoreSound)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		}
	}

	/// <summary>
	/// Same as DisplayOptions, but for the rules page; RulesContent is activated only after the
	/// scroll content is switched.
	/// </summary>
	public void DisplayRules(bool ignoreSound = false)
	{
		CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		PlayerStats.SetActive(false);
		LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = ContentPanel.transform.Find("RulesContent").GetComponent<RectTransform>();
		
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(true);

		if(!ignoreSound)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		}
	}
	
	/// <summary>
	/// Shows the leaderboard rules page and also forces the info panel active, for calls made while
	/// it may be closed. Unlike toggleInfoPanels, it changes neither isAnyMenuActive nor the
	/// leaderboard timer.
	/// </summary>
	public void DisplayRulesFromList()
	{
		CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		PlayerStats.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = LBRulesContent.GetComponent<RectTransform>();

		LBRulesContent.SetActive(true);

		toggleBackGround(!InfoPanels.activeSelf);
		InfoPanels.SetActive(true);

		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
	}

	/// <summary>
	/// Leaderboard rules page for use inside an info panel that is already open; it leaves the
	/// panel and background as they are.
	/// </summary>
	public void DisplayLBRules()
	{
		CreditsContent.SetActive(false);
		GuideContent.SetActive(false);
		PlayerStats.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = LBRulesContent.GetComponent<RectTransform>();
		
		LBRulesContent.SetActive(true);
		
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
	}
	
	public void DisplayGuide()
	{
		CreditsContent.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		PlayerStats.SetActive(false);
		LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = GuideContent.GetComponent<RectTransform>();

		GuideContent.SetActive(true);
		
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
	}
	
	public void DisplayCredits()
	{
		GuideContent.SetActive(false);
		ContentPanel.transform.Find("RulesContent").gameObject.SetActive(false);
		PlayerStats.SetActive(false);
		LBRulesContent.SetActive(false);
		ContentPanel.transform.Find("OptionsContent").gameObject.SetActive(false);
		ContentPanel.content = CreditsContent.GetComponent<RectTransform>();

		CreditsContent.SetActive(true);

		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
	}
	
	#endregion // info panels

	#region Music / SFX

	/// <summary>
	/// Plays a click, then asks the music player to change song through SongUp.
	/// </summary>
	public void songUp() {
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		MusicPlayer.musicPlayer.SongUp();
	}

	/// <summary>
	/// Flips the master mute. Each channel whose own mute is off follows the master flag. A channel
	/// the player muted separately is not touched, so unmuting the master does not bring it back.
	/// </summary>
	public void togglMainVolume() {
		PlayerProperties.GAMEMUTED = !PlayerProperties.GAMEMUTED;
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

		if(!PlayerProperties.MUSICMUTED)
		{
			MusicPlayer.musicPlayer.toggleSilenceMusic(PlayerProperties.GAMEMUTED);

		}
		if(!PlayerProperties.VOICEMUTED)
		{
            PlayerTaunts.PlayerVoices.toggleVoices(PlayerProperties.GAMEMUTED);

		}
		if(!PlayerProperties.EFFECTSMUTED)
		{
			MusicPlayer.musicPlayer.toggleSilenceAmbience(PlayerProperties.GAMEMUTED);

		}
	}

    /// <summary>
    /// Music volume slider; its value is stored as PlayerProperties.MUSIC_VOLUME and applied to the
    /// music player.
    /// </summary>
    public Slider ChangeMusicSlider;
    public void ChangeMusicVolume()
    {
        // No wheel click while Awake restores the slider, and none when CheckShipWheelClick
        // returns true.
        if(!setAwakeValues && !CardSoundFX.SoundFXPlayer.CheckShipWheelClick()) 
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SHIP_WHEEL_CLICK);

        
        PlayerProperties.MUSIC_VOLUME = ChangeMusicSlider.value;
        MusicPlayer.musicPlayer.ChangeMusicVolume(ChangeMusicSlider.value, false);
        
    }

    /// <summary>
    /// Awake calls this to restore the saved volume. Setting the value can raise the slider's
    /// change event, which ChangeMusicVolume handles silently while setAwakeValues is true.
    /// </summary>
    public void SetMusicVolumeSlider()
    {
        ChangeMusicSlider.value = PlayerProperties.MUSIC_VOLUME;
        Debug.Log("SetMusicVolumeSlider: " + ChangeMusicSlider.value);

    }

    /// <summary>
    /// Applies the music toggle only while the master mute is off; with the master muted, the
    /// toggle's new state is not stored in MUSICMUTED. During Awake the click is skipped, but the
    /// stored value is still applied again.
    /// </summary>
    public void toggleMusicVolume()
	{
        
        if (!PlayerProperties.GAMEMUTED)
		{
			if(!setAwakeValues)
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
			PlayerProperties.MUSICMUTED = ToggleSilenceMusic.isOn;
            MusicPlayer.musicPlayer.toggleSilenceMusic(PlayerProperties.MUSICMUTED);
		}
		
		Debug.Log("toggleMusicVolume toggeled: " + PlayerProperties.MUSICMUTED);
	}

	/// <summary>
	/// Same pattern for ambience effects, except the click plays even when the master mute is on.
	/// </summary>
	public void togglEffectsVolume()
	{
		if (!PlayerProperties.GAMEMUTED)
		{
			PlayerProperties.EFFECTSMUTED = ToggleSilenceEffects.isOn;
			MusicPlayer.musicPlayer.toggleSilenceAmbience(PlayerProperties.EFFECTSMUTED);
		}
		
		if(!setAwakeValues)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		}
		Debug.Log("togglEffectsVolume toggeled: " + PlayerProperties.EFFECTSMUTED);
	}

	/// <summary>
	/// Same pattern for voices: the click and the stored value both depend on the master mute being
	/// off.
	/// </summary>
	public void togglVoiceVolume()
	{
		if (!PlayerProperties.GAMEMUTED)
		{
			if(!setAwakeValues)
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
			PlayerProperties.VOICEMUTED = ToggleSilenceVoice.isOn;
            PlayerTaunts.PlayerVoices.toggleVoices(PlayerProperties.VOICEMUTED);
        }

        Debug.Log("togglVoiceVolume toggeled: " + PlayerProperties.VOICEMUTED);
	}

	/// <summary>
	/// During Awake, SUBTITLESON is not rewritten, but the toggle state still reaches SetSubtitles
	/// whenever voices are not muted. With voices muted, subtitles are left as they are.
	/// </summary>
	public void toggleTurnOffSubtitles()
	{
		if (!setAwakeValues)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
			PlayerProperties.SUBTITLESON = ToggleTurnOffSubtitles.isOn;
		}
		
		if (!PlayerProperties.VOICEMUTED)
		{
			PlayerTaunts.PlayerVoices.SetSubtitles(ToggleTurnOffSubtitles.isOn);
		}

        Debug.Log("ToggleTurnOffSubtitles toggeled: " + PlayerProperties.SUBTITLESON);
	}
	#endregion

	#region GAMESTATE PANELS

    #region STRIKE

	public GameObject StrikeColors;
	public GameObject StrikeConfirm;
	
	/// <summary>
	/// True while the forfeit button panel is hidden.
	/// </summary>
	public bool strikeNotShown()
	{
		return (!StrikeColors.activeSelf);
	}
	
	/// <summary>
	/// When true, shows the forfeit panel with its label and an interactable button. When false,
	/// hides it with the button disabled. The label is rewritten only when showing.
	/// </summary>
	public void singlePlayerStrike(bool shouldStrike)
	{
		if(shouldStrike)
		{
			StrikeColors.GetComponentInChildren<Text>().text = "Forfeit the Game";
		}

		StrikeColors.GetComponentInChildren<Button>(true).interactable = shouldStrike;

		StrikeColors.SetActive(shouldStrike);
	}

	/// <summary>
	/// Fills the forfeit confirmation from the first matching case. Single player at table level 6
	/// and the tutorial both hide StrikeButton, leaving only dismissal. Leaderboard games get the
	/// tourney text, and other online games get a text chosen by whether room MaxPlayers is 2.
	/// Other single-player games keep whatever text the panel already has.
	/// </summary>
	public void showStrikeConfirmation()
	{
		if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 6)
		{
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "You cannot Forfeit the Game while playing for your life.";
			StrikeConfirm.transform.Find("StrikeButton").gameObject.SetActive(false);
		}
		else if (PlayerProperties.TAKE_TUTORIAL)
		{
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Forfeiting the game is disabled to preserve the continuity of the tutorial.";
			StrikeConfirm.transform.Find("StrikeButton").gameObject.SetActive(false);

		}
		else if (PlayerProperties.PlayerProp.isLeaderBoardGame)
		{
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to forfeit this tourney?\n\nYour opponents will play out the rest of this game to determine its winner, but the tourney will end and no scores will be reported.";
		}
		else if (!PlayerProperties.SINGLE_PLAYER)
		{
			if (PhotonNetwork.room.MaxPlayers == 2)
			{
				StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to <color=#ff0000ff>Forfeit the Game</color>?\n\nThe match will end with your opponent declared the winner.";
			}
			else
			{
				StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to <color=#ff0000ff>Forfeit the Game</color>?\n\nA random Cutthroat competitor will take your place. You may watch the rest of the match if you like.";
			}
		}

		StrikeConfirm.SetActive(true);

        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
	}

	/// <summary>
	/// Variant opened from the info panel: it first closes the panel and its background fade, then
	/// fills the confirmation texts and plays a button click instead of the page sound.
	/// </summary>
	public void ShowEarlyStrikeConfirmation()
	{
		InfoPanels.SetActive(false);
		toggleBackGround(false);

		if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 6)
		{
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "You cannot Forfeit the Game while playing for your life.";
			StrikeConfirm.transform.Find("StrikeButton").gameObject.SetActive(false);
		}
		else if (PlayerProperties.TAKE_TUTORIAL)
		{
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Forfeiting the game is disabled to preserve the continuity of the tutorial.";
			StrikeConfirm.transform.Find("StrikeButton").gameObject.SetActive(false);

		}
		else if (!PlayerProperties.SINGLE_PLAYER)
		{
			if (PhotonNetwork.room.MaxPlayers == 2)
			{
				StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to <color=#ff0000ff>Forfeit the Game</color>?\n\nThe match will end with your opponent declared the winner.";
			}
			else
			{
				StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to <color=#ff0000ff>Forfeit the Game</color>?\n\nA random Cutthroat competitor will take your place. You may watch the rest of the match if you like.";
			}
		}
		else if (PlayerProperties.PlayerProp.isLeaderBoardGame)
		{
			
			StrikeConfirm.transform.Find("StrikeText").GetComponent<Text>().text = "Do you want to forfeit this tourney?\n\nYour opponents will play out the rest of this game to determine its winner, but the tourney will end and no scores will be reported.";
			

		}

		StrikeConfirm.SetActive(true);

		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

	}

	/// <summary>
	/// Closes the bid panels before striking. It then forfeits locally when offline, or tells the
	/// other players through PhotonNetworkManager when online.
	/// </summary>
	public void EarlyStrikeConfermed()
	{
		CardGame.CloseBidPanelsOnStrike();
		
		StrikeConfirm.SetActive(false);
		
		if (PlayerProperties.SINGLE_PLAYER)
		{
			CardGame.singlePlayerStrikes();
		}
		else
		{
			PhotonNetworkManager.PNM.TellOthersIStrike();
		}

	}

	/// <summary>
	/// Dismisses the confirmation and clears isAnyMenuActive.
	/// </summary>
	public void CloseStrikeConfirm()
	{
		isAnyMenuActive = false;
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		StrikeConfirm.SetActive(false);
	}

	/// <summary>
	/// While Num_Cards_Played differs from Dealer.MAX_NUM_CARDS, the strike goes through
	/// EarlyStrikeConfermed, which also closes bid panels. Once the counts are equal, both forfeit
	/// panels are hidden and the strike is sent directly.
	/// </summary>
	public void HumanStrikesColors()
	{
        if(CardGame.Num_Cards_Played != Dealer.MAX_NUM_CARDS)
        {
            EarlyStrikeConfermed();
        }
        else
        { 
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);

            StrikeColors.SetActive(false);

            StrikeConfirm.SetActive(false);

            if (PlayerProperties.SINGLE_PLAYER)
            {
                CardGame.singlePlayerStrikes();
            }
            else
            {
                PhotonNetworkManager.PNM.TellOthersIStrike();
            }
        }
	}

	/// <summary>
	/// Disables the forfeit button even while its panel is inactive, since the search includes
	/// inactive children.
	/// </summary>
	public void DisableStrikeColors()
	{

		StrikeColors.GetComponentInChildren<Button>(true).interactable = false;

	}
    #endregion // GameState panels

    #endregion //END GAMESTATE PANELS

    #region OPTION BUTTONS

	public Toggle ToggleHighLights;
	public Toggle ToggleFastBid;
	public Toggle ToggleFastPlay;
	public Toggle ToggleDoubleTap;
	public Toggle ToggleSilenceMusic;
	public Toggle ToggleSilenceEffects;
	public Toggle ToggleSilenceVoice;
	public Toggle ToggleTurnOffSubtitles;

    /// <summary>
    /// The toggle is disabled while cards are restyled, then enabled again. Restyling happens only
    /// when CardGame.PlayersToBid is zero; otherwise only the setting is stored.
    /// </summary>
    public void toggleHighLights()
	{
		if (!setAwakeValues)
		{
			ToggleHighLights.enabled = false;
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
			PlayerProperties.HIGHLIGHT_PLAYABLE = ToggleHighLights.isOn;
            if (CardGame.PlayersToBid == 0)
            {
                if (PlayerProperties.HIGHLIGHT_PLAYABLE)
                {
                    CardGame.DarkenUnPlayableCards();
                }
                else
                {
                    CardGame.LightenCards();
                }
            }
            ToggleHighLights.enabled = true;
        }
	}
	
	/// <summary>
	/// Stores the fast bid setting; skipped during Awake so restoring the toggle does not write it
	/// back.
	/// </summary>
	public void toggleFastBid()
	{
		if (!setAwakeValues)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

			PlayerProperties.FASTBID = ToggleFastBid.isOn;

		}
	}

	/// <summary>
	/// Stores the double tap setting; skipped during Awake like the other option toggles.
	/// </summary>
	public void toggleDoubleTap()
	{
		if (!setAwakeValues)
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
			
			PlayerProperties.DOUBLE_TAP = ToggleDoubleTap.isOn;
		}
	}

	/// <summary>
	/// Fading in also makes the background image a raycast target, so it catches touches behind an
	/// open panel. Fading out stops catching touches before the fade starts.
	/// </summary>
	public void toggleBackGround(bool fadeIn)
	{
		if (fadeIn)
		{
			BackGroundFade.GetComponent<FadeIn>().StartFadeIn();
			BackGroundFade.GetComponent<Image>().raycastTarget = true;
		}
		else
		{
			BackGroundFade.GetComponent<Image>().raycastTarget = false;
			BackGroundFade.GetComponent<FadeIn>().StartFadeOut();
		}
	}

	/// <summary>
	/// Only single-player fast play lowers PLAYSPEED to 0.1; any other combination sets it to 1,
	/// matching the values Awake chooses.
	/// </summary>
	public void toggleFastPlay()
	{
		if (!setAwakeValues)
		{
			PlayerProperties.FASTPLAY = ToggleFastPlay.isOn;
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

			if (PlayerProperties.FASTPLAY && PlayerProperties.SINGLE_PLAYER)
			{

				PlayerProperties.PLAYSPEED = 0.1f;
			}
			else
			{
				PlayerProperties.PLAYSPEED = 1f;
			}
		}
	}

	/// <summary>
	/// Moves the bio scroll content back to the top, then sets the LayoutElement's preferred height
	/// to the sum of every child Text rect height; for example, texts of 120 and 80 give 200.
	/// BioContent must have a LayoutElement below it, or the assignment throws.
	/// </summary>
	public void SetBioContentHeight()
	{
		BioContent.GetComponent<RectTransform>().localPosition = new Vector3(BioContent.GetComponent<RectTransform>().localPosition.x, 0f, BioContent.GetComponent<RectTransform>().localPosition.z);

		Component[] textRects = BioContent.GetComponentsInChildren(typeof(Text));
		float totalHeight = 0f;
		foreach (Text bioText in textRects)
		{
			RectTransform textrt = (RectTransform)bioText.transform;
			totalHeight += textrt.rect.height;
			Debug.Log("bioText Height: " + textrt.rect.height);
		}
		LayoutElement le = BioContent.GetComponentInChildren(typeof(LayoutElement)) as LayoutElement;
		le.preferredHeight = totalHeight;
		Debug.Log("totalHeight: " + totalHeight);
	}

	/// <summary>
	/// True only between Awake and Start; see Awake.
	/// </summary>
	private bool setAwakeValues;

	public GameObject BackGroundFade;
	private AudioSource ambientMusic;

	/// <summary>
	/// Raised when this class opens a panel and lowered when it closes one.
	/// </summary>
	public bool isAnyMenuActive;

	private int savedTurn = -2;

	/// <summary>
	/// Scrolls the bio back to the top only if it has moved, then opens the panel over a faded
	/// background.
	/// </summary>
	public void openBioPanel()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);

		if (BioContent.GetComponent<RectTransform>().localPosition.y != 0)
		{
			BioContent.GetComponent<RectTransform>().localPosition = new Vector3(BioContent.GetComponent<RectTransform>().localPosition.x, 0f, BioContent.GetComponent<RectTransform>().localPosition.z);
		}

		toggleBackGround(true);
		isAnyMenuActive = true;
		BioPanel.SetActive(true);
	}

	public void closeBioPanel()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SUMMARY_CLOSE);
		toggleBackGround(false);
		isAnyMenuActive = false;
		BioPanel.SetActive(false);
	}

	/// <summary>
	/// Plays a click, clears isAnyMenuActive and passes on to PlayerProperties.linkFaceBook.
	/// </summary>
	public void linkFaceBook()
	{
		
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

		isAnyMenuActive = false;
		PlayerProperties.PlayerProp.linkFaceBook();

	}
	[SerializeField] private GameObject LeaderBoardScoreList;
	[SerializeField] private Text ScoreList;
	[SerializeField] private Text ScoreSheetTitle;

	/// <summary>
	/// For the score sheet, the Toggle methods flip its visibility, Display and OnLoad only ever
	/// show it, and the Show methods swap title and text without changing visibility. This method
	/// keeps the current title.
	/// </summary>
	public void ToggleLBHandScoreList()
	{
		ScoreList.text = ScoreKeeper.gameScoreKeeper.GetLBHandScoreText();

		LeaderBoardScoreList.SetActive(!LeaderBoardScoreList.activeSelf);
	}

	public void DisplayLBHandScoreList()
	{
		ScoreList.text = ScoreKeeper.gameScoreKeeper.GetLBHandScoreText();
		if (!LeaderBoardScoreList.activeSelf)
		{
			LeaderBoardScoreList.SetActive(true);
		}
	}

	public void OnLoadLBGameScoreList()
	{
		ScoreSheetTitle.text = "Game Scores";
		ScoreList.text = PlayerProperties.PlayerProp.getLBHandScoreList();
		if (!LeaderBoardScoreList.activeSelf)
		{
			LeaderBoardScoreList.SetActive(true);
		}
	}
	
	public void ToggleLBTourneyScoreList()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		ScoreList.text = PlayerProperties.PlayerProp.getLBTourneyScoreList();

		LeaderBoardScoreList.SetActive(!LeaderBoardScoreList.activeSelf);
	}

	public void ShowLBHandScoreList()
	{
		ScoreSheetTitle.text = "Hand Scores";
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		ScoreList.text = ScoreKeeper.gameScoreKeeper.GetLBHandScoreText();
	}

	public void ShowLBGameScoreList()
	{
		ScoreSheetTitle.text = "Game Scores";
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		ScoreList.text = PlayerProperties.PlayerProp.getLBHandScoreList();

	}

	public void ShowLBTourneyScoreList()
	{
		ScoreSheetTitle.text = "Tourney Scores";
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PAPER_PAGE);
		ScoreList.text = PlayerProperties.PlayerProp.getLBTourneyScoreList();

	}
	#endregion // Button for infopanels

	#region AchievementPanel

	[SerializeField] private GameObject AchievementPanel;
	[SerializeField] private Text AchPanelTitle;
	[SerializeField] private Text AchievementTitle;
	[SerializeField] private Text AchievementDescription;
	[SerializeField] private GameObject ShareFacebook;

	/// <summary>
	/// Pop-ups waiting to be shown. Only the head is shown at a time, and the rest wait for
	/// CloseAchievementPanel.
	/// </summary>
	private Queue<MyAchievements> achievementsQue = new Queue<MyAchievements>();

	/// <summary>
	/// Looks up CTAchievement.SinglePlayerAchievements by the given index, queues the entry, and
	/// shows it at once if no pop-up is open.
	/// </summary>
	public void QueAchievement(int achievement)
	{
		achievementsQue.Enqueue(CTAchievement.SinglePlayerAchievements[achievement]);
		ActivateAchievementPanel();
	}

	/// <summary>
	/// Does nothing while a pop-up is visible, leaving the queued item for CloseAchievementPanel.
	/// Items titled "LB" become the tourney score card with the share panel, "FB" becomes a retry
	/// notice, and anything else shows its own title and description. The head is dequeued as it is
	/// shown. The queue must not be empty here, since Peek throws on an empty Queue; each caller in
	/// this class enqueues or checks Count first.
	/// </summary>
	public void ActivateAchievementPanel()
	{
		if (!AchievementPanel.activeSelf)
		{
			if (achievementsQue.Peek().title == "LB")
			{
				ShareFacebook.SetActive(true);
				AchievementPanel.transform.Find("sharepanel").gameObject.SetActive(true);
				AchPanelTitle.text = lbTitle;
				AchievementTitle.text = "Final Tourney Scores";
				// Scores are read from PlayerProperties when the card is displayed, not when the
				// item was queued.
				long BestScore = PlayerProperties.PlayerProp.GetBestLeaderBoardScore();
				long AverageScore = PlayerProperties.PlayerProp.GetAverageLBGameScore();
				AchievementDescription.text = "High Score: " + BestScore + "\nAverage Score: " + AverageScore;
				achievementsQue.Dequeue();
				AchievementPanel.SetActive(true);
			}
			else if (achievementsQue.Peek().title == "FB")
			{
				ShareFacebook.SetActive(false);
				AchPanelTitle.text = lbTitle;
				AchievementTitle.text = "Authentication Failed!";
				AchievementDescription.text = "Make sure you are logged in and tap below to retry posting your scores.";

				achievementsQue.Dequeue();
				AchievementPanel.SetActive(true);
			}
			else
			{
				ShareFacebook.SetActive(false);
				AchPanelTitle.text = "Achievement Complete";
				AchievementTitle.text = achievementsQue.Peek().title;
				AchievementDescription.text = achievementsQue.Peek().description;
				achievementsQue.Dequeue();
				AchievementPanel.SetActive(true);
			}
		}
	}

	public void QueLeaderBoardPopUp()
	{
		achievementsQue.Enqueue(CTAchievement.SinglePlayerAchievements[24]);
		ActivateAchievementPanel();
	}
	public void FailedQueLeaderBoardPopUp()
	{
		achievementsQue.Enqueue(CTAchievement.SinglePlayerAchievements[25]);
		ActivateAchievementPanel();
	}

	/// <summary>
	/// request posting the offline leaderboard scores after authentication had failed the first time.
	/// </summary>
	public void ReActivateLeaderBoardPanel()
	{
		// The panel is hidden first so that ActivateAchievementPanel's inactive check passes and
		// the next pop-up shows at once.
		AchievementPanel.SetActive(false);
		if (Social.localUser.authenticated && PlayerProperties.PlayerProp.HasOfflineTourneyScores())
		{
			SocialAPI.SocialMe.CheckOfflineTourneyScores();
			BM.QueLeaderBoardPopUp();
		}
		else
		{
			FailedQueLeaderBoardPopUp();
		}
	}

	/// <summary>
	/// Closes the pop-up and its share panel, then shows the next queued pop-up if there is one.
	/// </summary>
	public void CloseAchievementPanel()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		AchievementPanel.SetActive(false);
		AchievementPanel.transform.Find("sharepanel").gameObject.SetActive(false);
		if (achievementsQue.Count > 0)
		{
			ActivateAchievementPanel();
		}
	}

	public void CloseSharePanel()
	{
		AchievementPanel.transform.Find("sharepanel").gameObject.SetActive(false);
	}

	public void DebugAchievements()
	{
		SocialAPI.SocialMe.DebugAchievement();
	}

	#endregion // AchievementsPanel

	#region Google Services

	/// <summary>
	/// Opens the platform achievements UI only for an authenticated user; otherwise only the click
	/// plays.
	/// </summary>
	public void ShowAchievements()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
		
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// Same authentication check before opening the Google Play Games leaderboard UI.
	/// </summary>
	public void ShowLeaderBoardUI()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

		if (Social.localUser.authenticated)
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();

		}
	}

    #endregion

    #region SocialSharing

    public void ShareScores()
	{
		SocialAPI.SocialMe.ShareScores(lbTitle);
	}

	public void ShareAchievement()
	{
		SocialAPI.SocialMe.ShareAchievement();
	}

    #endregion

        #region InviteFriends
    [SerializeField] private GameObject ConnectionPanel;

    public void InviteFriends()
    {
        SocialAPI.SocialMe.InviteFriends();
    }

    #endregion
    #region Rate3rdParty
    /// <summary>
    /// Cancelling and rating both clear RATETHEAPP, while RemindMeRateApp leaves it set. All three
    /// then end through CardGame.QuitGameFinished.
    /// </summary>
    public void CanelRateApp()
	{
		PlayerProperties.RATETHEAPP = false;
		CardGame.QuitGameFinished();
	}
	
	public void GoRateApp()
	{
		PlayerProperties.RATETHEAPP = false;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.elroria.cutthroatspades");
		CardGame.QuitGameFinished();
	}
	
	public void RemindMeRateApp()
	{
		CardGame.QuitGameFinished();
	}

	#endregion
    #region NetWorkManager

    /// <summary>
    /// Fills and shows the disconnected overlay and hides the waiting text. The reasons MM,
    /// ITimeOut, FailedJoinPlayer and FailedLoadSavedGame also log an error and set
    /// CardGame.gamePausedAutoWin. A positive loadBarTime starts DoLoadingBar, which acts on reason
    /// when time runs out. Zero or less hides the bar and leaves the overlay up until something
    /// closes it.
    /// </summary>
    public void SetUpConnectingPanel(string setupText, float loadBarTime, string reason)
	{
		var cText = ConnectionPanel.transform.Find("DisConnectedPanel/ConnectingText").gameObject.GetComponent<Text>();
		cText.text = setupText;

		isAnyMenuActive = true;

		if (reason == "MM"
			|| reason == "ITimeOut"
			|| reason == "FailedJoinPlayer"
            || reason == "FailedLoadSavedGame"
        )
		{
			Debug.LogError("SetUpConnectingPanel reason: " + reason + " msg: " + setupText);
			CardGame.gamePausedAutoWin = true;
		}
		ConnectionPanel.transform.Find("DisConnectedPanel").gameObject.SetActive(true);
		ConnectionPanel.transform.Find("WaitingOnPlayers").gameObject.SetActive(false);

		if (loadBarTime > 0f)
		{
			StartCoroutine(DoLoadingBar(loadBarTime, reason));
		}
		else
		{
			ConnectionPanel.transform.Find("loadingbar").gameObject.SetActive(false);
		}
		ConnectionPanel.SetActive(true);
	}
	
	/// <summary>
	/// Fills the bar from 0 toward 1 in half-second steps over timeOutTime seconds; with 20
	/// seconds, the fill reads about 0.5 after 10. Time.time is scaled game time, so the bar
	/// follows Time.timeScale.
	/// </summary>
	private IEnumerator DoLoadingBar(float timeOutTime, string check)
	{
		Image fill = ConnectionPanel.transform.Find("loadingbar/loadingbarfill").GetComponent<Image>();
		float stopTime = timeOutTime + Time.time;
		fill.fillAmount = 0f;
		float startTime = Time.time;
		ConnectionPanel.transform.Find("loadingbar").gameObject.SetActive(true);

        WaitForSeconds w = new WaitForSeconds(.5f);
		while (Time.time < stopTime)
		{
			fill.fillAmount = (Time.time - startTime) / timeOutTime;
			yield return w;
		}
		// The two failed-join reasons act the same way. If CardGame is still paused for players,
		// they close the overlay, first awarding a forfeit win to the local player when
		// UseWinByForfiet is set. Otherwise nothing happens.
		if (check == "FailedJoinPlayer")
        {
            if (CardGame.pausedToConnectPlayers)
            {
                if (PlayerTaunts.UseWinByForfiet)
                {
                    CardGame.WinByForfiet(true, CardDealer.gamePlayers[CardDealer.DEALER_LOCALPLAYERID]);
                }
                CloseConnectingPanel();
            }
        }
        else if (check == "FailedLoadSavedGame")
        {
            if (CardGame.pausedToConnectPlayers)
            {
                if (PlayerTaunts.UseWinByForfiet)
                {
                    CardGame.WinByForfiet(true, CardDealer.gamePlayers[CardDealer.DEALER_LOCALPLAYERID]);
                }
                CloseConnectingPanel();
            }
        }
        else if (check == "MM")
		{
			quiteToMainMenuNoSave();
		}
		else if (check == "ITimeOut")
		{
            // Escalates to a 20-second bar with reason MM, which then ends in
            // quiteToMainMenuNoSave. If the connection came back during the first wait, this
            // method does nothing more.
            if (!PhotonNetwork.connected)
            {
                string message = "Something went wrong while attempting to reconnect\n Game will close in 20 secs...";
                SetUpConnectingPanel(message, 20f, "MM");
            }

		}
		else if (check == "test")
		{
			string message = "Testing: Something went wrong while attempting to reconnect\n Game will close in 20 secs...";
			SetUpConnectingPanel(message, 0, string.Empty);
		}
	}
	
	/// <summary>
	/// Does nothing if the overlay is already hidden. Otherwise it hides every child section as
	/// well, so the next show starts with none active.
	/// </summary>
	public void CloseConnectingPanel()
	{
        if (ConnectionPanel.activeSelf)
		{
			isAnyMenuActive = false;
			ConnectionPanel.transform.Find("DisConnectedPanel").gameObject.SetActive(false);
			ConnectionPanel.transform.Find("WaitingOnPlayers").gameObject.SetActive(false);
			ConnectionPanel.transform.Find("loadingbar").gameObject.SetActive(false);
			ConnectionPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// In both cases this drives the waiting-on-callback overlay; showing it first hides the whole
	/// connection panel.
	/// </summary>
	public void ShowWaitingForPlayers(bool setActive)
	{
        Debug.Log("ShowWaitingForPlayers: " + setActive);

        if (setActive)
		{
			ConnectionPanel.transform.Find("WaitingOnPlayers").gameObject.SetActive(false);
			ConnectionPanel.transform.Find("DisConnectedPanel").gameObject.SetActive(false);
			ConnectionPanel.transform.Find("loadingbar").gameObject.SetActive(false);
			ConnectionPanel.SetActive(false);

            //don't allow double taps if player's are waiting and we want to bloc UI messages
            ShowWaitingOnCallBack(true);
        }
        else
        {
            ShowWaitingOnCallBack(false);
        }
	}
	
	/// <summary>
	/// Reuses the connection panel while waiting for a save, and isAnyMenuActive follows setActive.
	/// The text is set only when showing.
	/// </summary>
	public void ShowWaitingForSave(bool setActive)
	{
		if (setActive)
		{
			var cText = ConnectionPanel.transform.Find("WaitingOnPlayers/WaitingText").gameObject.GetComponent<Text>();
			cText.text = "Saveing on all players...";

		}

		isAnyMenuActive = setActive;
		ConnectionPanel.SetActive(setActive);

	}

	/// <summary>
	/// Reports activeSelf, so it stays true even if a parent is inactive.
	/// </summary>
	public bool IsConnectionPanelActive
	{
		get
		{
			return ConnectionPanel.activeSelf;
		}
	}
	
	/// <summary>
	/// Updates the disconnect text before asking PhotonNetworkManager to save.
	/// </summary>
	public void ManualSaveGame()
	{
		string message = "Player has disconnected,\ntrying to reconnect...\n\nGame Saved";
        var cText = ConnectionPanel.transform.Find("DisConnectedPanel/ConnectingText").gameObject.GetComponent<Text>();
        cText.text = message;

		
		PhotonNetworkManager.PNM.ManualSaveGame ();
	}

	/// <summary>
	/// Opaque white shows the panel's own sprite, which Awake sets to the table top in online
	/// games. Alpha zero leaves the panel invisible but active. When hiding, the color is left as
	/// it was.
	/// </summary>
	public void ShowWaitingOnCallBack(bool show, bool hideBackground = false)
	{
        if (show)
        {
            if (hideBackground)
            {
                WaitingOnCallBackPanel.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            }
            else
            {
                WaitingOnCallBackPanel.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

            }
        }
        WaitingOnCallBackPanel.SetActive(show);

    }

	[SerializeField]
	private GameObject WaitingOnCallBackPanel;
#endregion //END NETWORKMANAGER

	#region RateApp

	/// <summary>
	/// A value of 1 picks the end-of-trip wording, while 0 and any other value share the greeting.
	/// The prompt then hides the Cards child and shows the RateApp section on the waiting overlay.
	/// </summary>
	public void ShowRateApp(int rateText)
	{

		string words = string.Empty;

		if (rateText == 0)
		{
			words = "Greetings, friend, are you enjoying your travels through the Realms of Cutthroat? If so, then, we’d be much appreciated if you’d leave a good rating. And we hope to see you well!";
		}
		else if (rateText == 1)
		{
			words = "Well, friend, did you enjoy your trip across the Realms of Cutthroat? You’ve played a very fine game. Now, we’d be much appreciated if you’d leave a good rating. And we hope to see you well!";
		}
		else
		{
			words = "Greetings, friend, are you enjoying your travels through the Realms of Cutthroat? If so, then, we’d be much appreciated if you’d leave a good rating. And we hope to see you well!";
		}
		WaitingOnCallBackPanel.transform.Find("Cards").gameObject.SetActive(false);

		WaitingOnCallBackPanel.transform.Find("RateApp/RateText").gameObject.GetComponent<Text>().text = words;
		WaitingOnCallBackPanel.transform.Find("RateApp").gameObject.SetActive(true);
		
		WaitingOnCallBackPanel.SetActive(true);

	}

	#endregion // Rateapp
    #region GetTableInfo

    /// <summary>
    /// Maps levels 1 to 6 to named boards under TableTops/ for Resources.Load. Any other level,
    /// including 0 and negatives, gets default_board.
    /// </summary>
    string GetTableTopNameByLevel(int level)
    {
		string firstFolder = "TableTops/";

        string returnsprite = firstFolder + "default_board";

        if (level == 1)
        {
            returnsprite = firstFolder + "viking_board";
        }
        else if (level == 2)
        {
            returnsprite = firstFolder + "arabian_board";
        }
        else if (level == 3)
        {
            returnsprite = firstFolder + "mongol_board";
        }
        else if (level == 4)
        {
            returnsprite = firstFolder + "aztec_board";
        }
        else if (level == 5)
        {
            returnsprite = firstFolder + "ninja_board";
        }
        else if (level == 6)
        {
            returnsprite = firstFolder + "pirate_board";
        }
        return returnsprite;
    }

    #endregion

    #region Notch

    public Toggle NotchToggle;

    /// <summary>
    /// Pushes the notch setting to the tutorial and score keeper and saves it for Awake to read.
    /// This is skipped during Awake, so restoring the toggle neither saves it again nor adjusts
    /// those panels.
    /// </summary>
    public void ToggleAdjustForNotch()
    {
        if (!setAwakeValues)
        {
            Tutorial.tutorialPanel.AdjustForNotch(NotchToggle.isOn);

            ScoreKeeper.gameScoreKeeper.AdjustForNotch(NotchToggle.isOn);
            
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

            if (NotchToggle.isOn)
            {
                PlayerPrefs.SetString("notch", "y");
            }
            else
            {
                PlayerPrefs.SetString("notch", "n");
            }
        }
    }

    #endregion

    #region FriendService
    /// <summary>
    /// Passes on to the FriendOptions component on this GameObject, which is looked up again on
    /// each call.
    /// </summary>
    public void OpenFriendsProfile(string friendName, string friendID, int pos, string msgType)
    {
        GetComponent<FriendOptions>().OpenFriendProfile(friendName, friendID, pos, msgType);
    }

    public void DoAddFriend(string friendID)
    {
        GetComponent<FriendOptions>().DoAddFriend(friendID);
    }
    #endregion
}
