/*
 * Drives the lobby menu: button handlers open, close or toggle panel objects, and Update maps each
 * Escape release to closing the topmost open panel in a fixed priority order, falling back to a
 * quit prompt. Awake publishes the instance through the static LB and fills the rules, credits and
 * guide texts from PlayerProperties; the language handlers later refresh the rules texts. The
 * leaderboard path checks for a save, shows a resume prompt built from the saved standings, sets
 * single-player flags and loads a scene asynchronously while an image tracks progress. Several
 * ToggleSocialSignIn overloads share waitImageStartTime so the sign-in overlay stays up at least
 * two seconds.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static CardSoundFX;

public class LobbyButtons : MonoBehaviour {

    /// <summary>
    /// Static handle to the instance, set in Awake; code that reads it before Awake has run gets
    /// null.
    /// </summary>
    public static LobbyButtons LB;

    [SerializeField] private GameObject CustomOptionsPanel;

    [SerializeField] private GameObject ComingSoonPanel;
    [SerializeField] private GameObject LBSavePanel;
    [SerializeField] private GameObject FBLinkPanel;
    [SerializeField] private GameObject ContactPanel;
    [SerializeField] private GameObject CustomSavePanel;
    [SerializeField] private GameObject LevelSelectPanel;
    [SerializeField] private GameObject StoryBoardPanel;
    [SerializeField] private GameObject StoryLoadSave;
    [SerializeField] private GameObject PurchaserPanel;
    [SerializeField] private GameObject LanguageSelect;
    /// <summary>
    /// Resume prompt used for both leaderboard and custom saves; whether LBSavePanel or
    /// CustomSavePanel is active inside it tells which kind of save it is showing.
    /// </summary>
    [SerializeField] private GameObject LoadSaveCustom;
    [SerializeField] private GameObject LeaderAchPanel;
    [SerializeField] private GameObject LeaderBoardRules;
    [SerializeField] private GameObject QuitPanel;
    [SerializeField] private Text LBHelpText;
    [SerializeField] private Text LBRulesText;
    [SerializeField] private Text ResumeText;
    /// <summary>
    /// Parent of the rules, guide, credits and stats pages; its own parent holds the MenuButtons
    /// hierarchy that ToggleGoogleSignedIn searches.
    /// </summary>
    [SerializeField] private GameObject InfoPanels;
    [SerializeField] private ScrollRect ContentPanel;
    [SerializeField] private GameObject RulesContent;
    [SerializeField] private GameObject GuideContent;
    [SerializeField] private GameObject CreditsContent;
    [SerializeField] private GameObject PlayerStats;
    [SerializeField] private GameObject SignInTextPanel;

    /// <summary>
    /// LoadMainMenu writes the async load progress into this image's fillAmount each frame.
    /// </summary>
    public Image LoadingSword;
    /// <summary>
    /// Kept in a field so the current load survives between coroutine frames; each new load
    /// overwrites it.
    /// </summary>
    private AsyncOperation ao;

    [SerializeField]
    private GameObject SocialSignIn;
    /// <summary>
    /// Public so other code can register a panel; Escape closes it first when it is active, ahead
    /// of every other panel check.
    /// </summary>
    public GameObject CurrentOpenPanel;

    /// <summary>
    /// Earliest time the sign-in overlay may close: each activation sets it to Time.time + 2, and
    /// earlier close requests are deferred. For example, opened at t=10, a close at t=11 waits
    /// until t reaches 12.
    /// </summary>
    private float waitImageStartTime;

    /// <summary>
    /// Marks the tutorial as skipped and the first level entry as completed with the value 1;
    /// levelCompletes must have at least one element.
    /// </summary>
    public void DebugCancelTutorial()
    {
        PlayerProperties.TAKE_TUTORIAL = false;
        PlayerProperties.PlayerProp.levelCompletes[0] = 1;
    }

    /// <summary>
    /// Each Escape release closes at most one thing, checked in priority order so the most specific
    /// open panel goes first; only when nothing matches and the purchase panel is closed is the
    /// quit prompt offered.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if(CurrentOpenPanel != null && CurrentOpenPanel.activeSelf)
            {
                CurrentOpenPanel.SetActive(false);
            }else if(LevelSelectPanel.activeSelf)
            {
                // Inside level select the storyboard takes precedence; a STORYBOARD_PAGE of -1
                // means no page is recorded, so the storyboard is just hidden instead of
                // continued.
                if(StoryBoardPanel.activeSelf)
                {
                    if(CTLobbyManager.STORYBOARD_PAGE != -1)
                    {
                        CTLobbyManager.LM.continueStory(CTLobbyManager.STORYBOARD_PAGE, CTLobbyManager.STORYBOARD_LEVEL);
                    }
                    else
                    {
                        StoryBoardPanel.SetActive(false);
                    }
                }
                else{LevelSelectPanel.SetActive(false);}
            }else if(StoryLoadSave.activeSelf)
            {
                StoryLoadSave.SetActive(false);
            }
            else if(CustomOptionsPanel.activeSelf)
            {
                CustomOptionsPanel.SetActive(false);
            }else if(InfoPanels.activeSelf)
            {
                InfoPanels.SetActive(false);
            }else if(ComingSoonPanel.activeSelf)
            {
                ComingSoonPanel.SetActive(false);
            }else if(LoadSaveCustom.activeSelf && LBSavePanel.activeSelf)
            {
                LoadSaveCustom.SetActive(false);
                LeaderAchPanel.SetActive(true);
            }
            else if(LoadSaveCustom.activeSelf && CustomSavePanel.activeSelf)
            {
                LoadSaveCustom.SetActive(false);
                CustomOptionsPanel.SetActive(true);
            }
            else if(LoadSaveCustom.activeSelf)
            {
                LoadSaveCustom.SetActive(false);
            }
            else if(LeaderBoardRules.activeSelf)
            {
                LeaderBoardRules.SetActive(false);
            }
            else if(LeaderAchPanel.activeSelf)
            {
                LeaderAchPanel.SetActive(false);
            }
            else if(ContactPanel.activeSelf)
            {
                ContactPanel.SetActive(false);
            }else if(FBLinkPanel.activeSelf)
            {
                FBLinkPanel.SetActive(false);
            }else if(!PurchaserPanel.activeSelf)
            {
                OpenQuitGame();
            }
        }
    }

    /// <summary>
    /// The click plays only when the prompt actually opens, so repeated Escape presses on an open
    /// prompt stay silent.
    /// </summary>
    private void OpenQuitGame()
    {
        if(!QuitPanel.activeSelf)
        {
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
            QuitPanel.SetActive(true);
        }
    }

    public void CloseQuitGame()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
        QuitPanel.SetActive(false);
    }

    public void QuitGame()
    {
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);

        // Application.Quit has no effect in the Unity editor, so this ends only a built player.
        Application.Quit();
    }
    
    /// <summary>
    /// Runs before any Start method, so LB is set before other objects' Start reads it. The Find
    /// paths must match the child hierarchy under each content object, or Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    void Awake()
    {
        LB = this;
        Debug.Log("Setting up rules etc.");
        RulesContent.transform.Find("RulesHolder/RulesText").gameObject.GetComponent<Text>().text = PlayerProperties.PlayerProp.GetRulesText();
        CreditsContent.transform.Find("Credits/Text").gameObject.GetComponent<Text>().text = PlayerProperties.PlayerProp.GetCreditsText();
        GuideContent.transform.Find("Guide/Text").gameObject.GetComponent<Text>().text = PlayerProperties.PlayerProp.GetGuideText();
        LBRulesText.text =  PlayerProperties.PlayerProp.GetLBRulesText();
    }

    public void ToggleComingSoonPanel()
    {
        ComingSoonPanel.SetActive(!ComingSoonPanel.activeSelf);
    }

    /// <summary>
    /// A save counts as present either as the state file in persistentDataPath or as the in-memory
    /// flag for a game paused at dealer selection. Any exception while building the resume text is
    /// treated as a bad save: it is deleted and the leaderboard panel opens directly.
    /// </summary>
    public void openLeaderBoardGame()
    {
        if(File.Exists(Application.persistentDataPath + "/stateinfo.dat") || PlayerProperties.PlayerProp.LBSave.atDealerPicker)
        {
            CustomSavePanel.SetActive(false);
            string loadScreenText = string.Empty;
            try
            {
                loadScreenText = SetLBLoadScreenText();
            }catch(System.Exception e)
            {
                Debug.Log(e);
                PlayerProperties.PlayerProp.DeletLeaderBoardGame(false);
                SetupLBAchPanel();
            	SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PANEL_OPEN);
            }

            // An empty result means no opponent name was stored, so the save is discarded and the
            // leaderboard panel opens fresh instead of the resume prompt.
            if(!string.IsNullOrEmpty(loadScreenText))
            {
                ResumeText.text = loadScreenText;
                LBSavePanel.SetActive(true);
                LoadSaveCustom.SetActive(true);
                SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK);
            }else
            {
                PlayerProperties.PlayerProp.DeletLeaderBoardGame(false);
                SetupLBAchPanel();
            	SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PANEL_OPEN);
            }
        }else
        {
            SetupLBAchPanel();
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PANEL_OPEN);
        }
    }

    /// <summary>
    /// Returns an empty string when the first opponent name is empty, which openLeaderBoardGame
    /// reads as nothing to resume. leaderBoardNameWins holds name and win pairs: indices 0 and 2
    /// are opponent names, 1 and 3 their wins. With names A and B at 3 and 1 wins and 2 victory
    /// tokens, the line reads "Wins:  You: 2  A: 3  B: 1".
    /// </summary>
    public string SetLBLoadScreenText()
    {
        if(PlayerProperties.PlayerProp.leaderBoardNameWins[0] == string.Empty)
        {
            return string.Empty;
        }

        string loadGameText = string.Empty;
        loadGameText += "Continue current Leaderboard game?\n";
        loadGameText += "♠VS ";
        loadGameText += PlayerProperties.PlayerProp.leaderBoardNameWins[0] + " and " + PlayerProperties.PlayerProp.leaderBoardNameWins[2];
        loadGameText += "\n\nWins:  You: " + PlayerProperties.PlayerProp.leaderBoardVictoryTokens + "  " + PlayerProperties.PlayerProp.leaderBoardNameWins[0] + ": " + PlayerProperties.PlayerProp.leaderBoardNameWins[1] + "  " + PlayerProperties.PlayerProp.leaderBoardNameWins[2] + ": " + PlayerProperties.PlayerProp.leaderBoardNameWins[3];
        // The timer line is added only for a positive timer and uses one decimal place, so 12.34
        // shows as 12.3.
        if (PlayerProperties.LB_BOMB_TIMER > 0f)
        {
            string sec = PlayerProperties.LB_BOMB_TIMER.ToString("F1");
            loadGameText += "\n\nThere is " + sec + " seconds on Tumbles' timer!";
        }
        return loadGameText;
    }

    public void SocailSignInOut()
    {
        SocialAPI.SocialMe.CheckSignInWithGoogle();
    }

    public void FailedLBTextButtons()
    {
        LBHelpText.text = "You failed to log into Google Play.";
    }

    public void LeaderBoardSignInText()
    {
        SignInTextPanel.GetComponent<Text>().text = "You must be logged into Google Play to report your Leaderboard game scores.";
        SignInTextPanel.SetActive(true);
    }

    public void SetupLBAchPanel()
    {
        LeaderAchPanel.SetActive(true);
    }

    public void CloseLBPanel()
    {
        LeaderAchPanel.SetActive(false);
    }

    /// <summary>
    /// Hides the resume prompt and opens the leaderboard panel; the save itself is left untouched.
    /// </summary>
    public void goLeaderBoardGame()
    {
        LoadSaveCustom.SetActive(false);
        SetupLBAchPanel();
    }

    public void ToggleLeaderBoardRules()
    {
        LeaderBoardRules.SetActive(!LeaderBoardRules.activeSelf);
    }

    /// <summary>
    /// Single-player leaderboard mode is set up first, because the scene loaded next reads these
    /// flags. A save taken mid-game loads the scene named by LevelManager.CUTTHROAT directly; one
    /// paused at dealer selection first sets up the saved level through LeaderBoardUI and then
    /// loads ChooseDealer.
    /// </summary>
    public void loadLeaderBoardGame()
    {
        SetupLoadLBSinglePlayer();
        PlayerProperties.PlayerProp.loadType = LoadType.LOAD_LEADERBOARD;
        if(!PlayerProperties.PlayerProp.LBSave.atDealerPicker)
        {
            StartCoroutine(LoadMainMenu(LevelManager.CUTTHROAT));
        }else
        {
            LeaderBoardUI.LB.setupTableLeaderBoardGame(PlayerProperties.PlayerProp.LBSave.leaderBoardlevel, false);
            PlayerProperties.PlayerProp.loadType = LoadType.LOAD_LEADERBOARD;
            StartCoroutine(LoadMainMenu("ChooseDealer"));
        }
    }

    /// <summary>
    /// Loads ChooseDealer without touching the mode flags, so whatever PlayerProperties holds at
    /// this point carries into the new scene.
    /// </summary>
    public void StartCutthroatGame()
    {
        StartCoroutine(LoadMainMenu("ChooseDealer"));
    }

    public void LoadScene(string loadScene)
    {
        StartCoroutine(LoadMainMenu(loadScene));
    }

    /// <summary>
    /// Polls the async load once per frame and copies its progress into the sword image's fill; the
    /// coroutine ends when the load reports done.
    /// </summary>
    IEnumerator LoadMainMenu(string loadScene)
    {
        ao = SceneManager.LoadSceneAsync(loadScene);
        while (!ao.isDone)
        {
             LoadingSword.fillAmount = ao.progress;
            yield return null;
        }
    }

    /// <summary>
    /// Success continues straight into the saved leaderboard game; failure replaces the resume
    /// prompt text with a retry message.
    /// </summary>
    private void ProcessLBSignIn(bool success)
    {
        if(success)
        {
            loadLeaderBoardGame();
        }else
        {
            SetLBMustBeLogged();
        }
    }

    public void SetLBMustBeLogged()
    {
        string loadGameText = string.Empty;
        loadGameText = "You must be logged into Google Play to continue your Leaderboard game.\nTry again?";
        ResumeText.text = loadGameText;
    }

    /// <summary>
    /// Fixes the table at the player plus two AI opponents, which matches the two opponent name
    /// slots in leaderBoardNameWins.
    /// </summary>
    private void SetupLoadLBSinglePlayer()
    {
        CTLobbyManager.LM.SetUpPhotonForSinglePlayer();
        PlayerProperties.PlayerProp.isLeaderBoardGame = true;
        PlayerProperties.SINGLE_PLAYER = true;
        PlayerProperties.PlayerProp.NUM_AI_PLAYERS = 2;
    }

    /// <summary>
    /// The sound follows the new state: opening plays the panel-open effect, closing the
    /// summary-close effect.
    /// </summary>
    public void toggleInfoPanels()
    {
        InfoPanels.SetActive(!InfoPanels.activeSelf);
        if(InfoPanels.activeSelf)
        {
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PANEL_OPEN);
        }else
        {
            SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_SUMMARY_CLOSE);
        }
    }

    /// <summary>
    /// Each Display method hides the other three pages and points the ScrollRect at the chosen
    /// page's RectTransform, so only that page scrolls. The stats text is rebuilt on every call and
    /// so shows current values.
    /// </summary>
    public void DisplayStats()
    {
        CreditsContent.SetActive(false);
        GuideContent.SetActive(false);
        RulesContent.SetActive(false);

        PlayerStats.GetComponentInChildren<Text>().text = PlayerProperties.PlayerProp.GetStatsText();
        ContentPanel.content = PlayerStats.GetComponent<RectTransform>();
        PlayerStats.SetActive(true);
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PAPER_PAGE);
    }

    public void DisplayRules()
    {
        CreditsContent.SetActive(false);
        GuideContent.SetActive(false);
        PlayerStats.SetActive(false);
        ContentPanel.content = RulesContent.GetComponent<RectTransform>();
        RulesContent.SetActive(true);
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PAPER_PAGE);
    }

    public void DisplayGuide()
    {
        CreditsContent.SetActive(false);
        RulesContent.SetActive(false);
        PlayerStats.SetActive(false);
        ContentPanel.content = GuideContent.GetComponent<RectTransform>();
        GuideContent.SetActive(true);
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PAPER_PAGE);
    }

    public void DisplayCredits()
    {
        GuideContent.SetActive(false);
        RulesContent.SetActive(false);
        PlayerStats.SetActive(false);
        ContentPanel.content = CreditsContent.GetComponent<RectTransform>();
        CreditsContent.SetActive(true);
        SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PAPER_PAGE);
    }

    public void ToggleFBPanel()
    {
        FBLinkPanel.SetActive(!FBLinkPanel.activeSelf);
    }

    public void ToggleContactPanel()
    {
        ContactPanel.SetActive(!ContactPanel.activeSelf);
    }

    public void GoRateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cutthroatspades");
    }

    public void ToggleLanguageSelect()
    {
        LanguageSelect.SetActive(!LanguageSelect.activeSelf);
    }
    
    /// <summary>
    /// Stores the language name, closes the selector and refreshes translated texts; only the rules
    /// and leaderboard rules are refreshed, while credits and guide keep the text set in Awake.
    /// </summary>
    public void LanguageEnglish()
    {
        PlayerProperties.PlayerProp.SYSTEM_LANGUAGE = "English";
        ToggleLanguageSelect();
        ReloadRules();
    }

    public void LanguageChineseSimple()
    {
        PlayerProperties.PlayerProp.SYSTEM_LANGUAGE = "ChineseSimplified";
        ToggleLanguageSelect();
        ReloadRules();
    }

    /// <summary>
    /// Rules text is rebuilt in the new language. Open info panels are hidden during the rebuild
    /// and then shown again with the rules page selected.
    /// </summary>
    private void ReloadRules()
    {
        if(InfoPanels.activeSelf)
        {
            InfoPanels.SetActive(false);
            ChangeTranslationText();
            DisplayRules();
           InfoPanels.SetActive(true);
        }
        else
        {
            ChangeTranslationText();
        }
    }

    /// <summary>
    /// Uses the same Find path as Awake, so both must change together if the rules hierarchy
    /// changes.
    /// </summary>
    private void ChangeTranslationText()
    {
        RulesContent.transform.Find("RulesHolder/RulesText").gameObject.GetComponent<Text>().text = PlayerProperties.PlayerProp.GetRulesText();
        LBRulesText.text =  PlayerProperties.PlayerProp.GetLBRulesText();
    }

    /// <summary>
    /// Opening arms the two-second minimum display; a close inside that window goes to
    /// DelayCloseWaitImage, otherwise the message box is hidden and the overlay closed at once.
    /// </summary>
    public void ToggleSocialSignIn()
    {
        if(!SocialSignIn.activeSelf)
        {
            waitImageStartTime = Time.time + 2.0f;
            SocialSignIn.SetActive(!SocialSignIn.activeSelf);
        }else if(waitImageStartTime > Time.time)
        {
            Debug.Log("Waitng to close wait image ToggleSocialSignIn(");
            StartCoroutine(DelayCloseWaitImage());
        }
        else
        {   SocialSignIn.transform.Find("TextBox").gameObject.SetActive(false);
            SocialSignIn.SetActive(!SocialSignIn.activeSelf);
        }
    }

    public void ToggleSocialSignIn(bool activate)
    {
        if(activate)
        {
            waitImageStartTime = Time.time + 2.0f;
            SocialSignIn.SetActive(activate);
        }else if(waitImageStartTime > Time.time)
        {
            Debug.Log("Waitng to close wait image oggleSocialSignIn(bool activate");
            StartCoroutine(DelayCloseWaitImage());
        }
        else
        {
            SocialSignIn.transform.Find("TextBox").gameObject.SetActive(false);
            SocialSignIn.SetActive(activate);
        }
    }

    /// <summary>
    /// Shows the overlay with a message and, for a positive timeout, passes the timeout and its
    /// message to the overlay's TimeOutControls component; zero or a negative value sets no
    /// timeout.
    /// </summary>
    public void ToggleSocialSignIn(string showMessage, float timeout, string timeOutMessage){
        ToggleSocialSignIn(true, showMessage);
        if(timeout > 0){
            SocialSignIn.GetComponent<TimeOutControls>().TimeOutCoroutine(timeout, timeOutMessage);
        }
    }

    public void ToggleSocialSignIn(bool activate, string showMessage)
    {
        if(activate)
        {
            waitImageStartTime = Time.time + 2.0f;
            // A null or empty message leaves the text box as it was.
            if(!string.IsNullOrEmpty(showMessage))
            {
                SocialSignIn.transform.Find("TextBox/Text").GetComponent<Text>().text = showMessage;
                SocialSignIn.transform.Find("TextBox").gameObject.SetActive(true);
            }
            SocialSignIn.SetActive(activate);
        }else if(waitImageStartTime > Time.time)
        {
            Debug.Log("Waitng to close wait image ToggleSocialSignIn(bool activate, string showMessage)");
            StartCoroutine(DelayCloseWaitImage());
        }
        else
        {
            SocialSignIn.transform.Find("TextBox").gameObject.SetActive(false);
            SocialSignIn.SetActive(activate);
        }
    }

    /// <summary>
    /// Re-checks the shared deadline every 0.2 seconds, so the close lands up to 0.2 seconds after
    /// it, and a later activation that moves the deadline extends the wait.
    /// </summary>
    IEnumerator DelayCloseWaitImage(){

        var wait = new WaitForSeconds(0.2f);

        while(waitImageStartTime > Time.time){
            yield return wait;
        }

        SocialSignIn.transform.Find("TextBox").gameObject.SetActive(false);
        SocialSignIn.SetActive(false);
    }

    /// <summary>
    /// Unlike the other overloads, the immediate close here does not hide the TextBox child.
    /// </summary>
    public void ToggleSocialSignIn(bool toggle, bool showFB = false)
    {
        if(toggle)
        {
            waitImageStartTime = Time.time + 2.0f;
            SocialSignIn.SetActive(toggle);
        }else if(waitImageStartTime > Time.time){
            Debug.Log("Waitng to close wait image ToggleSocialSignIn(bool toggle, bool showFB = false)");
            StartCoroutine(DelayCloseWaitImage());
        }
        else
        {
            SocialSignIn.SetActive(toggle);
        }
    }

    /// <summary>
    /// Swaps the achievements button between its sign-in and signed-in variants; the path is
    /// resolved from InfoPanels' parent, so InfoPanels must sit beside MenuButtons in the
    /// hierarchy.
    /// </summary>
    public void ToggleGoogleSignedIn(bool signedIn)
    {
        if(signedIn)
        {
            InfoPanels.transform.parent.Find("MenuButtons/SmallBotPanels/Achievements/GoogleSignIn").gameObject.SetActive(false);
            InfoPanels.transform.parent.Find("MenuButtons/SmallBotPanels/Achievements/AchGoogle").gameObject.SetActive(true);
        }else
        {
            InfoPanels.transform.parent.Find("MenuButtons/SmallBotPanels/Achievements/GoogleSignIn").gameObject.SetActive(true);
            InfoPanels.transform.parent.Find("MenuButtons/SmallBotPanels/Achievements/AchGoogle").gameObject.SetActive(false);
        }
    }
}
