/*
 * Runs the opponents' speech bubbles, emote images, taunt sounds and the per-turn bomb timer at
 * the card table, and is reached through the static PlayerVoices accessor. Comments are built by
 * AI_SpeakComment, AI_PlayBidClip and the tap handlers and pushed onto a queue. Each frame, Update
 * plays the head of that queue through CanPlayNextComment and playSilentQuedComment, which shows a
 * bubble and starts a coroutine that closes it later. The turn deadline lives in
 * PlayerProperties.LB_BOMB_TIMER, in Time.time for single player and PhotonNetwork.time for
 * multiplayer. The SetBombTimer family arms it, and Update, while checkPlayTimer is true, shows
 * the fuse BOMBTHROW seconds before the deadline and explodes it at the deadline. Per-seat played
 * flags keep line picks from repeating until a range is used up, per-seat mute stamps hold back a
 * repeated taunt type, and the load and setup methods have to size the flag and dialogue arrays
 * before any pick indexes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTaunts : MonoBehaviour {
    /// <summary>
    /// Values index the per-seat mute stamp arrays, which are sized by NUM_TAUNTTYPES in Awake and
    /// resetForFinalComments, while resetForNextHand sizes them with a literal 24, equal to
    /// NUM_TAUNTTYPES as listed here (GREETING is 0, TAUNTGREET is 23). NO_TAUNTTYPE is -1, so
    /// checkMuteTauntTimer rejects it before any array is indexed.
    /// </summary>
    public enum TauntType {
        NO_TAUNTTYPE = -1,
        TAUNTTYPE_GREETING,
        TAUNTTYPE_STARTING_HAND,
        TAUNTTYPE_UPSET,
        TAUNTTYPE_HURRY,
        TAUNTTYPE_LAUGH,
        TAUNTTYPE_TAUNT,
        TAUNTTYPE_BAG_JAB,
        TAUNTTYPE_RESPOND_AGREE,
        TAUNTTYPE_RETORT,
        TAUNTTYPE_BID_EXCLAMATION,
        TAUNTTYPE_AVERAGEHAND,
        TAUNTTYPE_GOODHAND,
        TAUNTTYPE_BADHAND,
        TAUNTTYPE_HAND_END_GOOD,
        TAUNTTYPE_HAND_END_BAD,
        TAUNTTYPE_SPECIAL_ROSE,
        TAUNTTYPE_DUMP_BAG,
        TAUNTTYPE_MADE_BID,
        TAUNTTYPE_SPECIAL_KNAVE,
        TAUNTTYPE_SPECIAL_OUTOF,
        TAUNTTYPE_SPECIAL_TAPCOMMENT,
        TAUNTTYPE_BID_COMMENT,
        TAUNTTYPE_BID,
        TAUNTTYPE_TAUNTGREET,
        NUM_TAUNTTYPES
    }

    /// <summary>
    /// Refines a taunt choice inside AI_SpeakComment. Suit-out and all-spades flags choose the line
    /// or clip, overbid and sandbag choose a bid comment, and FLAG_AT_CONSTANTOS or FLAG_AT_PLAYER
    /// fixes the bag-jab index. FLAG_FROM_AI lets a good-hand taunt borrow the average-hand range
    /// about a third of the time. FLAG_SIMUL sends the comment straight to the second audio source
    /// instead of the queue.
    /// </summary>
    public enum FlagType {
        NO_FLAG = -1,
        FLAG_OUT_OF_SPADES = 0,
        FLAG_OUT_OF_HEARTS,
        FLAG_OUT_OF_CLUBS,
        FLAG_OUT_OF_DIAMONDS,
        FLAG_OVERBID,
        FLAG_SANDBAG,
        FLAG_ALL_SPADES,
        FLAG_SIMUL,
        FLAG_CARD_PLAYED,
        FLAG_CUTTHROAT_GREET,
        FLAG_AT_PLAYER,
        FLAG_AT_CONSTANTOS,
        FLAG_FROM_AI
    }

    /// <summary>
    /// Passed through queued comments to displayTantFX, which picks the impact sound from it. HIT
    /// and BOOM both play the face-slap sound and SLASH plays the sword sound. NO_TAUNT_FX is also
    /// what makes playSilentQuedComment play the new-bubble sound for a comment that is not a bid.
    /// </summary>
    public enum TauntFXType {
        NO_TAUNT_FX = -1,
        TAUNT_FX_HIT,
        TAUNT_FX_SLASH,
        TAUNT_FX_BOOM,
        NUM_TAUNT_FX
    }

    #region vars
    /// <summary>
    /// When true, a multiplayer timeout can end the game by forfeit. Update asks the network
    /// manager whether the player on turn has timed out while not all players are connected.
    /// MultiExplodeMultiTimer forfeits when the player's next timer code maps to 99.
    /// </summary>
    public static bool UseWinByForfiet = false;

    /// <summary>
    /// The fuse appears this many seconds before the deadline, because showBombTime is the deadline
    /// minus this value. With PLAYTIMER at 20 and no extra time, the deadline is 20 seconds away
    /// and the fuse shows after 9.5 seconds.
    /// </summary>
    private const float BOMBTHROW = 10.5f;//the time of the thought before the timer really starts
    /// <summary>
    /// Added to the deadline while bidding. It is also the threshold when a paused or loaded timer
    /// resumes: more than 10 seconds left reschedules the fuse normally, while 10 or less shows it
    /// at once, partway through its burn.
    /// </summary>
    public const float BIDDING_BONUS = 10.0f; // bonus time for bidding

    /// <summary>
    /// Seconds a turn lasts. Awake, SetMultiplayerBombTimer and SetTimerAtSummary reset it to 20.
    /// In multiplayer it is replaced by GetMultiBombTimer's value for the player's code, where 99
    /// means the turn gets no timer.
    /// </summary>
    public float PLAYTIMER = 20;
    
    /// <summary>
    /// Absolute time at which Update shows the fuse. Update only acts while this is above -1, so
    /// setting it to -1 marks the fuse as already shown or not wanted for this turn.
    /// </summary>
    private float showBombTime = 0;
    /// <summary>
    /// Seconds that were left when the timer was paused by a recall or a menu. BombPaused reports
    /// whether it is positive, and SetBombTimerMenu and UnPauseTimer rebuild the deadline from it
    /// and then clear it.
    /// </summary>
    private float bombPaused = 0;

    /// <summary>
    /// Set by PauseTimerRecall. While it is set, ResetTimer skips the single-player time bonus;
    /// every reset and explode clears it.
    /// </summary>
    private bool usedRecall = false;
    /// <summary>
    /// Gates all timer work in Update. Each arming method sets it, and stop, explode and pause
    /// clear it.
    /// </summary>
    public bool checkPlayTimer = false;
    /// <summary>
    /// Whether a multiplayer table runs the bomb timer. Start reads it from the room's "UT"
    /// property, and it is exposed as UseMultiPlayerTimer.
    /// </summary>
    private bool userMultiTimer = false;
    /// <summary>
    /// Single-player counterpart of userMultiTimer, turned on by CheckUseBombTimerSingleplayer.
    /// Either flag makes turn indicators use the TurnIndicator timer child instead of flashing.
    /// </summary>
    public bool UsingPlayTimer;

    /// <summary>
    /// Timer code last read for the player whose turn timer was armed, or "1" when that player had
    /// no TIMER property. MultiExplodeMultiTimer falls back to it when the player can no longer be
    /// found in the room.
    /// </summary>
    public string disConnectedCode2 = string.Empty;

    /// <summary>
    /// Name widgets for seats 1 to 3. opponentIsTalking toggles the talking look on seats 2 and 3,
    /// and SetSpectator finds a Spectator child under each.
    /// </summary>
    public PlayerName Pos1Player;
    public PlayerName Pos2Player;
    public PlayerName Pos3Player;

    /// <summary>
    /// Panels shaken by displayTantFX, where seat n uses index n-1. KnuckleBump shakes indices 1
    /// and 2.
    /// </summary>
    public GameObject[] cartoonFXs;
    /// <summary>
    /// One entry per seat, indexed by seat minus one. Each entry carries an Animator for the flash
    /// triggers, a TurnIndicator child for timed turns and a HealthBar child.
    /// </summary>
    public GameObject[] playerTurnIndicator;

    /// <summary>
    /// Speech bubbles for seat 2 (left) and seat 3 (right). Their activeSelf is what
    /// CanPlayNextComment and AreAllBubblesClosed read to decide whether the table is quiet.
    /// </summary>
    public GameObject LeftAdjustingChat;
    public GameObject RightAdjustingChat;

    /// <summary>
    /// Emote images for seats 2 and 3. activateTauntBubble sets their sprite from emoteArray, and
    /// an active emote holds back the next queued comment.
    /// </summary>
    public GameObject EmotePos2;
    public GameObject EmotePos3;

    /// <summary>
    /// Indexed by the emote code of a comment. activateTauntBubble handles codes 11 and 12
    /// separately, so it never uses them as sprite indices.
    /// </summary>
    public Sprite[] emoteArray;

    /// <summary>
    /// Main voice source. Queued comments play on it, and CanPlayNextComment waits while it is
    /// playing.
    /// </summary>
    public AudioSource taunter0;
    /// <summary>
    /// Second source, used by playSingleComment for simultaneous comments and by taunterPlayClip
    /// when taunter0 is busy.
    /// </summary>
    public AudioSource taunter1;
    [SerializeField]
    private AudioClip silentBidClip;
    [SerializeField]
    private AudioClip[] playerPos2Clips;
    [SerializeField]
    private AudioClip[] playerPos3Clips;
    [SerializeField]
    private AudioClip[] playerPos1Clips;

    /// <summary>
    /// FIFO of pending comments. Each play method peeks the head while showing it and dequeues only
    /// at the end, so the head stays readable throughout. stopVoices clears it.
    /// </summary>
    private Queue<PlayerComments> playerCommentsQue = new Queue<PlayerComments>();//added for talking over

    [SerializeField]
    private string[] playerDialoquePos1;
    [SerializeField]
    private string[] playerDialoquePos2;
    [SerializeField]
    private string[] playerDialoquePos3;

    /// <summary>
    /// Played-flag array size used when flags are built for text comments. The highest range
    /// AI_SpeakComment uses is 65 to 67, which shifts by BIDOFFSET to 48 to 50, still below 51.
    /// </summary>
    const int PLAYERCOMMENTSIZE = 51;
    [SerializeField]
    private bool[] Pos2CommentsPlayed;
    [SerializeField]
    private bool[] Pos3CommentsPlayed;
    [SerializeField]
    private bool[] Pos1CommentsPlayed;

    [SerializeField]
    private GameObject[] BombFuses;
    [SerializeField]
    private Animator FuseAnimator;

    /// <summary>
    /// getRandomClipInt and playTapComment subtract this from comment numbers at or above it to get
    /// a dialogue index, so 39 becomes 22. Ranges that start below it are used unshifted.
    /// </summary>
    const int BIDOFFSET = 17;

    /// <summary>
    /// True while resuming a loaded game. The arming methods then rebuild the fuse from the time
    /// left instead of starting a new deadline, and Update does not show the scheduled fuse. It is
    /// cleared when more than BIDDING_BONUS remains and on explode.
    /// </summary>
    public bool loadedGame = false;
    /// <summary>
    /// Hurry-taunt state: hurrryTimeSet means a human turn is being timed, and hurrryTimeSetDelay
    /// means a hurry taunt just fired and a cool-down is running.
    /// </summary>
    bool hurrryTimeSet = false;
    bool hurrryTimeSetDelay = false;
    [SerializeField]
    private float hurryCheckTime = 0;
    const float HURRYCHECKTIME = 60;

    [SerializeField]
    private bool UseHurryTimer = false;

    /// <summary>
    /// In single-player fast play, AI_SpeakComment refuses new comments once this many are queued.
    /// </summary>
    const int MAX_QUE = 2;
    /// <summary>
    /// Custom property key on each network player holding a timer code string that
    /// GetMultiBombTimer turns into seconds.
    /// </summary>
    public const string TIMER = "TiM";

    /// <summary>
    /// While above zero, Update stops taunter0 once its playback position reaches this many
    /// seconds. stopPlayer and resetForNextHand set it back to 0.
    /// </summary>
    private float bidTimeDelay = 0;
    /// <summary>
    /// Width of the right bubble taken in Awake. After each played comment both bubbles are set
    /// back to this width, undoing any widening from their ContentSizeFitter.
    /// </summary>
    private float xScale;
    [SerializeField]
    private byte pos2TapCount = 0;
    [SerializeField]
    private byte[] pos2TapCom = new byte[] { 39, 40, 54, 55,   39, 40, 54, 55, 65, 66, 67,   50, 51, 52 };
    [SerializeField]
    private byte pos3TapCount = 0;
    [SerializeField]
    private byte[] pos3TapCom = new byte[] { 39, 40, 54, 55,   39, 40, 54, 55, 65, 66, 67,  50, 51, 52 };

    [SerializeField]
    private float[] Pos2MuteTimers;
    [SerializeField]
    private float[] Pos3MuteTimers;
    [SerializeField]
    private float[] Pos4MuteTimers;
    /// <summary>
    /// A stamped taunt type stays blocked for its seat this many seconds. Stamped at 100, a request
    /// at 125 is refused and one at 131 clears the stamp and plays.
    /// </summary>
    float MUTE_TIME_DELAY = 30.0f;

    /// <summary>
    /// Once the queue is empty and every bubble and emote is closed, CanPlayNextComment clears this
    /// and calls endPlayerBidCommentsFinished a single time.
    /// </summary>
    public bool waitToFinishBidCommemts;

    /// <summary>
    /// Human flags indexed by seat minus one, built by SetUpHumanVoices. checkMuteTauntTimer in
    /// multiplayer and PlayTapCom read it, so it must be built before they run.
    /// </summary>
    bool[] IsHuman;

    /// <summary>
    /// Marks a multiplayer timer armed for the hand summary rather than a turn. At expiry, Update
    /// turns it off through SetTimerAtSummary(false), and the master client asks every client to
    /// start the next hand.
    /// </summary>
    public bool checkSummary;

	//********************************************************
    //******************* Singleton Instance *****************
    //********************************************************
    private static PlayerTaunts taunter = null;
    /// <summary>
    /// Returns the cached instance, or searches the scene once when the field is empty or refers to
    /// a destroyed object, since Unity objects compare false in that case. If there is none, it
    /// logs an error and returns null.
    /// </summary>
    public static PlayerTaunts PlayerVoices {
        get {
            if (!taunter) {

                taunter = FindObjectOfType(typeof(PlayerTaunts)) as PlayerTaunts;

                if (!taunter) {

                    Debug.LogError("There needs to be one active PlayerTaunts script on a GameObject in your scene.");
                }
            }

            return taunter;
        }
    }
    //********************************************************
    //******************* Initial Functions ******************
    //********************************************************
    
    private void Awake() {
        PLAYTIMER = 20;
        // Claims the singleton slot directly, so later PlayerVoices calls skip the scene search.
        taunter = this;
        // Read before any bubble is resized; every played comment later restores both bubbles to
        // this width.
        xScale = RightAdjustingChat.GetComponent<RectTransform>().sizeDelta.x;
        Debug.Log("}}}}}}}}}}}}}}}}}}}}}}}}}}}}}} Taunter up and running");

        // One stamp per TauntType value, all 0, so every taunt type starts unmuted.
        Pos2MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
        Pos3MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
        Pos4MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
    }

    private void Start() {
        if (PlayerProperties.SINGLE_PLAYER == false) {
            // The room's "UT" property decides the timer. A ranked match missing it logs an error
            // but still uses the timer, and any other room without it runs untimed.
            if (PhotonNetwork.room.CustomProperties.ContainsKey("UT")) {
                userMultiTimer = (bool)PhotonNetwork.room.CustomProperties["UT"];
            }
            else if (PhotonNetworkManager.PNM.IsMultiRankedMatch) {
                Debug.LogError("Timer should have been setup in room properties");
                userMultiTimer = true;
            }
            else {
                userMultiTimer = false;
            }
        }
        else {
            // Single player never uses the multiplayer timer. Only games that are not leaderboard
            // games go on to check whether the table level gets a bomb.
            if (!PlayerProperties.PlayerProp.isLeaderBoardGame) {
                userMultiTimer = false;
                CheckUseBombTimerSingleplayer();
            }
            else {
                userMultiTimer = false;
            }
        }

        // Hurry taunts run in the same case as the single-player bomb check: single player and not
        // a leaderboard game.
        if (PlayerProperties.SINGLE_PLAYER && !PlayerProperties.PlayerProp.isLeaderBoardGame) {
            UseHurryTimer = true;
        }
        else {
            UseHurryTimer = false;
        }
    }

    //********************************************************
    //******************* Update Functions *******************
    //********************************************************

    private void Update() {
        #region Timer Available
        // Three timer modes follow. Single player compares against Time.time, the multiplayer
        // summary mode and the multiplayer turn mode compare against PhotonNetwork.time, and the
        // mode sets which clock LB_BOMB_TIMER was written in.
        if (checkPlayTimer) {
            if (PlayerProperties.SINGLE_PLAYER) {
                // Expiry is tested before showing the fuse, so a frame that passes both times
                // explodes without showing the fuse. ExplodeTimer clears checkPlayTimer, so this
                // branch does not repeat on later frames.
                if (Time.time >= PlayerProperties.LB_BOMB_TIMER) {
                    ExplodeTimer();
                    PlayerProperties.LB_BOMB_TIMER = 0;
                }
                else if (showBombTime > -1 && Time.time >= showBombTime && loadedGame == false) {
                    ShowBomb(true);
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<Bomb has Started!!!");
                    showBombTime = -1;
                }
            }
            //summary multi
            else if (checkSummary && !Game.CardGame.playerReconnecting) {
                // Acts only while not every human has reported ready. SetTimerAtSummary(false)
                // clears checkPlayTimer and checkSummary, so the request for the next hand goes
                // out once, and only from the master client.
                if (PhotonNetwork.time >= PlayerProperties.LB_BOMB_TIMER && Game.CardGame.M_ReadyForReset != InitialManager.MAX_HUMAN_PLAYERS) {
                    SetTimerAtSummary(false);
                    Debug.Log("heckSummary && !Game.CardGame.playerReconnecting");
                    if (PhotonNetwork.isMasterClient) {
                        PhotonNetworkManager.PV.RPC("RcpGetNextHandStarted", PhotonTargets.AllViaServer, new object[0]);
                    }
                }
            }
            //multi
            else if (PlayerProperties.PlayerProp.RECONNECTING == false && !Game.CardGame.GameFinished) {//multi
                if (PhotonNetwork.time >= PlayerProperties.LB_BOMB_TIMER) {
                    PlayerProperties.LB_BOMB_TIMER = 0;
                    if (PlayerTaunts.UseWinByForfiet) {
                        if (Game.CardGame.M_AllPlayersConnected == false) {
                            // Picks the player on turn, which is the next bidder while bids
                            // remain, and ends the game in the local player's favour if the
                            // network manager reports that player timed out.
                            int iPlayerToExplode = Game.CardGame.NextPlayer;
                            if (Game.CardGame.PlayersToBid > 0) {
                                iPlayerToExplode = Game.CardGame.NextPlayerToBid;
                            }
                            if (PhotonNetworkManager.PNM.CheckPlayerTimeOut(Dealer.CardDealer.gamePlayers[iPlayerToExplode].PlayFabID)) {
                                checkPlayTimer = false;
                                Game.CardGame.WinByForfiet(true, Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID]);
                            }
                        }
                    }
                    // The explode step is skipped while the game waits for an automatic win after
                    // a no-timer code.
                    if (!Game.CardGame.gamePausedAutoWin) {
                        MultiExplodeMultiTimer();
                    }
                }
                else if (showBombTime > -1 && PhotonNetwork.time >= showBombTime && loadedGame == false) {
                    // ShowBombForNextPlayer shows the fuse only when the player on turn is human.
                    ShowBombForNextPlayer(true);
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<Bomb has Started!!!");
                    showBombTime = -1;
                }
            }
        }
        #endregion

        // Plays at most one queued comment per frame, and only when the table is quiet enough.
        if (CanPlayNextComment()) {
            playSilentQuedComment();
        }
        #region Hurry Up Timer

        if (UseHurryTimer) {
            // A pending bid-time cut is handled first; while it is set, hurry timing is suspended.
            if (bidTimeDelay > 0) {
                if (taunter0.time >= bidTimeDelay) {
                    stopPlayer();
                }
            }
            else {
                // After a hurry taunt fires, a 60-second cool-down must pass before timing starts
                // again.
                if (hurrryTimeSetDelay) {
                    if ((hurryCheckTime + HURRYCHECKTIME) < Time.time) {
                        hurrryTimeSetDelay = false;
                    }
                }
                else {
                    // Timing starts only when play is ready and the player on turn is human.
                    if (!hurrryTimeSet) {
                        if (Game.CardGame.readyForPlay()) {
                            if (Dealer.dealer.gamePlayers[Game.CardGame.NextPlayer].IsHuman) {
                                hurryCheckTime = Time.time;
                                hurrryTimeSet = true;
                            }
                        }
                    }
                    else {
                        if (hurrryTimeSet) {
                            // If the turn passes to an AI, timing stops; the next human turn sets
                            // hurryCheckTime afresh.
                            if (Game.CardGame.readyForPlay() && !Dealer.dealer.gamePlayers[Game.CardGame.NextPlayer].IsHuman) {
                                hurrryTimeSet = false;
                                hurryCheckTime = Time.time + 2;
                            }
                            else if ((hurryCheckTime + HURRYCHECKTIME) < Time.time) {
                                hurrryTimeSet = false;
                                hurrryTimeSetDelay = true;
                                hurryCheckTime = Time.time;
                                if (!ButtonManager.BM.isAnyMenuActive) {
                                    Debug.Log("Hurry Game.CardGame.playAITauntAl");
                                    if (PlayerProperties.SINGLE_PLAYER) {
                                        Game.CardGame.playAITauntAll(TauntType.TAUNTTYPE_HURRY, true, false, true, false);
                                    }
                                    else {
                                        Game.CardGame.playSingleAIComment(TauntType.TAUNTTYPE_HURRY, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Decides whether the queue head may play now. The checks run in this order: an empty queue,
    /// which also finishes a pending bid-comment wait; taunter0 still playing; an emote showing;
    /// then an open bubble, which blocks unless the head is marked simultaneous.
    /// </summary>
    private bool CanPlayNextComment() {
        if (playerCommentsQue.Count == 0) {
            // With nothing queued, bid comments count as finished only when no bubble or emote
            // remains on screen.
            if (waitToFinishBidCommemts == true && AreAllBubblesClosed()) {
                waitToFinishBidCommemts = false;
                Debug.Log("Game.CardGame.endPlayerBidCommentsFinish");
                Game.CardGame.endPlayerBidCommentsFinished();
            }
            return false;
        }
        else if (taunter0.isPlaying) {
            return false;
        }
        else if (EmotePos2.activeSelf || EmotePos3.activeSelf) {
            return false;
        }
        else if (RightAdjustingChat.activeSelf || LeftAdjustingChat.activeSelf) {
            // A simultaneous comment may open while another seat's bubble is still up.
            if (!playerCommentsQue.Peek().IsSimul) {
                return false;
            }
        }

        return true;
    }
    //********************************************************
    //**************** For the Play Timer Mode ***************
    //********************************************************
    #region play timer

    public bool UseMultiPlayerTimer {
        get {
            return userMultiTimer;
        }
    }
    /// <summary>
    /// Only table level 5 gets the bomb timer, with 20 seconds per turn. At other levels the fuse
    /// parents are hidden, and UsingPlayTimer is left as it was.
    /// </summary>
    private void CheckUseBombTimerSingleplayer() {
        if (PlayerProperties.SINGLE_PLAYER) {
            Debug.Log("666666666666666666666666666666666669999999999999999999999999999999999999999999999  Checkimng to use timer: " + PlayerProperties.PlayerProp.currentTableLevel);
            if (PlayerProperties.PlayerProp.currentTableLevel == 5) {
                UsingPlayTimer = true;
                PLAYTIMER = 20;
            }
            else {
                for (int i = 0; i < BombFuses.Length; i++) {
                    BombFuses[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    //********************************************************
    //******************* On Setup Functions *****************
    //********************************************************
    public void SetUpTaunter() {
        SetUpHumanVoices();
        InitializeHealthBars();
    }

    /// <summary>
    /// Writes each player's human flag at index GuiPos minus one, so it relies on gamePlayers
    /// holding MAXPLAYERS entries whose GuiPos values are 1 to MAXPLAYERS.
    /// </summary>
    public void SetUpHumanVoices() {
        IsHuman = new bool[Dealer.MAXPLAYERS];
        for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
            if (Dealer.CardDealer.gamePlayers[i].IsHuman) {
                IsHuman[Dealer.CardDealer.gamePlayers[i].GuiPos - 1] = true;
            }
            else {
                IsHuman[Dealer.CardDealer.gamePlayers[i].GuiPos - 1] = false;
            }
        }
    }

    /// <summary>
    /// True only in single player with subtitles on, when a comment is queued or either voice
    /// source is playing.
    /// </summary>
    public bool tauntIsQuied() {
        if (PlayerProperties.SINGLE_PLAYER == false) {
            return false;
        }
        if (PlayerProperties.SUBTITLESON == false) {
            return false;
        }

        if (playerCommentsQue.Count > 0) {
            return true;
        }
        else if (taunter0.isPlaying || taunter1.isPlaying) {
            return true;
        }
        return false;
    }

    //********************************************************
    //**************** Bomb/Fuse Based Functions *************
    //********************************************************

    private void ShowBomb(bool value) {
        // Plays the alert and fuse-burn sounds only when showing. Both branches act on
        // BombFuses[0], the local seat's fuse.
        if (value) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_BLACKSPOT);
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FUSEBURN);
        }
        if (LeaderBoardUI.MyTourneyLevel == LeaderBoardUI.TourneyLevel.TOURNEYLEVEL_CAPTAINS) {
            BombFuses[0].SetActive(value);
        }
        else {
            BombFuses[0].SetActive(value);
        }
    }

    /// <summary>
    /// The player on turn is the next bidder while bids remain, else the next player. Only a human
    /// gets a fuse: the local player uses index 0, seat 2 uses 1 and seat 3 uses 2.
    /// </summary>
    public void ShowBombForNextPlayer(bool setActive) {
        int turnPlayer = Game.CardGame.NextPlayer;
        if (Game.CardGame.PlayersToBid > 0) {
            turnPlayer = Game.CardGame.NextPlayerToBid;
        }

        if (Dealer.CardDealer.gamePlayers[turnPlayer].IsHuman) {
            if (setActive) {
                CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_BLACKSPOT);
                CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FUSEBURN);
            }
            Debug.Log("Show bomb for: " + Dealer.CardDealer.gamePlayers[turnPlayer].GetCutthroatName());

            if (turnPlayer == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                BombFuses[0].SetActive(setActive);
            }
            else if (Dealer.CardDealer.gamePlayers[turnPlayer].GuiPos == 2) {
                BombFuses[1].SetActive(setActive);
            }
            else if (Dealer.CardDealer.gamePlayers[turnPlayer].GuiPos == 3) {
                BombFuses[2].SetActive(setActive);
            }
        }
    }
    /// <summary>
    /// Targets whoever the game reports as next (the bidder while bids remain), so it acts on the
    /// turn still recorded when called. For a human, it clears every timer value and stops the fuse
    /// sound only if that fuse was showing.
    /// </summary>
    public void StopBombForPreviousPlayer(bool explode) {
        int turnPlayer = Game.CardGame.NextPlayer;
        if (Game.CardGame.PlayersToBid > 0) {
            turnPlayer = Game.CardGame.NextPlayerToBid;
        }

        if (Dealer.CardDealer.gamePlayers[turnPlayer].IsHuman) {
            usedRecall = false;
            PlayerProperties.LB_BOMB_TIMER = 0;
            showBombTime = 0;
            checkPlayTimer = false;
            if (turnPlayer == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                if (BombFuses[0].activeSelf) {
                    CardSoundFX.SoundFXPlayer.StopFuse();
                    BombFuses[0].SetActive(false);
                }
                Debug.Log("Bomb is stopped for: " + Dealer.CardDealer.gamePlayers[turnPlayer].GetCutthroatName());
            }
            else {
                if (Dealer.CardDealer.gamePlayers[turnPlayer].GuiPos == 2) {
                    if (BombFuses[1].activeSelf) {
                        CardSoundFX.SoundFXPlayer.StopFuse();
                        BombFuses[1].SetActive(false);
                    }
                }
                else if (Dealer.CardDealer.gamePlayers[turnPlayer].GuiPos == 3) {
                    if (BombFuses[2].activeSelf) {
                        CardSoundFX.SoundFXPlayer.StopFuse();
                        BombFuses[2].SetActive(false);
                    }
                }

                Debug.Log("Bomb is stopped for: " + Dealer.CardDealer.gamePlayers[turnPlayer].GetCutthroatName());
            }
        }
    }
    /// <summary>
    /// bombTime is passed as the normalized start point of the animation states. A normal fuse gets
    /// a value between 0 and 1, a long fuse starts FuseBurn 0.1 further in, and a thrown fuse plays
    /// the BombFuseThrown state. A value of 0 or less is logged but still used.
    /// </summary>
    private void ShowLoadedBomb(float bombTime, bool thrown = false, bool longFuse = false) {
        //where in the call the fuse should be set to
        if (bombTime <= 0) {
            Debug.LogError("bombTime <= 0");
        }
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FUSEBURN);
        BombFuses[0].SetActive(true);
        if (!thrown) {
            if (longFuse) {
                FuseAnimator.Play("FuseBurn", 0, bombTime + .1f);
            }
            else {
                FuseAnimator.Play("FuseBurn", 0, bombTime);
            }
            BombFuses[0].GetComponent<Animator>().Play("BombFuse", 0, bombTime);
        }
        else {
            BombFuses[0].GetComponent<Animator>().Play("BombFuseThrown", 0, bombTime); 
        }
    }

    /// <summary>
    /// Arms the single-player deadline and starts the turn or bid animation. A fresh turn sets
    /// deadline = now + PLAYTIMER + extra, plus 10 while bidding: at 50 with a bid, that is 80,
    /// with the fuse at 69.5. Loaded games and a closed menu instead keep the existing deadline and
    /// rebuild the fuse from the time left.
    /// </summary>
    public void SetBombTimer(float extraTime = 0, bool bidding = false, bool menuClosed = false) {
        if (bidding) {
            Game.CardGame.SetNextPlayersBidAnimation(Game.CardGame.PlayersToBid == Dealer.MAXPLAYERS);
        }
        else {
            Game.CardGame.SetNextPlayersTurnAnimation(false);
        }

        if (!loadedGame && !menuClosed) {
            if (bidding) {
                extraTime += BIDDING_BONUS;
            }
            PlayerProperties.LB_BOMB_TIMER = Time.time + PLAYTIMER + extraTime;
            showBombTime = (Time.time + PLAYTIMER + extraTime) - BOMBTHROW;

            checkPlayTimer = true;
            Debug.Log("<<<<<<<<<<<<<SetBombTimer<<<<<<<<<<<explodeTime: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (showBombTime) + " Time.time: " + Time.time);
        }
        else {
            float playTime = PlayerProperties.LB_BOMB_TIMER - Time.time;
            // More than 10 seconds left: the fuse is rescheduled normally and the loaded flag ends
            // here.
            if (playTime > BIDDING_BONUS) {
                showBombTime = PlayerProperties.LB_BOMB_TIMER - BOMBTHROW;
                loadedGame = false;
            }
            else {
                float startBombAt;
                // Between 9 and 10 seconds left, the thrown fuse starts at 10 minus the time left,
                // so 9.5 left starts it at 0.5.
                if (playTime > 9) {//forced extra time
                    startBombAt = BIDDING_BONUS - playTime;
                    Debug.Log("Thrown Long fuse startBombAt: " + startBombAt);
                    ShowLoadedBomb(startBombAt, true);
                }
                else {
                    // With 9 or fewer seconds left, the start point is the burned fraction of 9
                    // seconds. 6 left gives 0.333, a normal fuse; 8.5 left gives 0.056, under 0.2,
                    // so the long fuse is used.
                    startBombAt = (9 - playTime) / 9;
                    if (startBombAt < .2f) { 
                        Debug.Log("Long fuse startBombAt: " + startBombAt);
                        ShowLoadedBomb(startBombAt, false, true);
                    }
                    else {
                        Debug.Log("Normal fuse startBombAt: " + startBombAt);
                        ShowLoadedBomb(startBombAt);
                    }
                }
            }
            checkPlayTimer = true;
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<SetBombTimer Explode Time: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (PlayerProperties.LB_BOMB_TIMER - Time.time) + " Time.time: " + Time.time);
        }
    }

    /// <summary>
    /// Arms the multiplayer deadline from the TIMER code of the player on turn, the next bidder
    /// when bidding. A player missing from the room who is not local gets a 1-second timer. The
    /// disconnect fallback code is recorded for MultiExplodeMultiTimer.
    /// </summary>
    public void SetMultiplayerBombTimer(bool bidding = false, bool fromResync = false) {
        PLAYTIMER = 20;
        if (bidding) {
            PhotonPlayer aPlayerToBid = PhotonNetworkManager.PNM.GetPhotonPlayerByOrderID(Game.CardGame.NextPlayerToBid);
            if (aPlayerToBid != null) {
                if (aPlayerToBid.CustomProperties.ContainsKey(TIMER)) {
                    PLAYTIMER = GetMultiBombTimer((string)aPlayerToBid.CustomProperties[TIMER]);
                    disConnectedCode2 = (string)aPlayerToBid.CustomProperties[TIMER];
                }
                else {
                    disConnectedCode2 = "1";
                }
            }
            else if (Game.CardGame.NextPlayerToBid != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                PLAYTIMER = 1;
            }

            // Turn animations start only for real timers longer than 10 seconds, so 5-second,
            // 1-second and no-timer turns skip them.
            if (PLAYTIMER != 99 && PLAYTIMER > BIDDING_BONUS) {
                Game.CardGame.SetNextPlayersBidAnimation(Game.CardGame.PlayersToBid == Dealer.MAXPLAYERS);
            }
        }
        else {
            PhotonPlayer aPlayerTurn = PhotonNetworkManager.PNM.GetPhotonPlayerByOrderID(Game.CardGame.NextPlayer);
            if (aPlayerTurn != null) {
                if (aPlayerTurn.CustomProperties.ContainsKey(TIMER)) {
                    PLAYTIMER = GetMultiBombTimer((string)aPlayerTurn.CustomProperties[TIMER]);
                    disConnectedCode2 = (string)aPlayerTurn.CustomProperties[TIMER];
                }
                else {
                    disConnectedCode2 = "1";
                }
            }
            else if (Game.CardGame.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                PLAYTIMER = 1;
            }

            if (PLAYTIMER != 99 && PLAYTIMER > BIDDING_BONUS) {
                Game.CardGame.SetNextPlayersTurnAnimation(false);
            }
        }
        // Code 99 arms nothing. Non-master clients mark the game as paused for an automatic win
        // and wait.
        if (PLAYTIMER == 99) {
            if (!PhotonNetwork.isMasterClient) {
                Game.CardGame.gamePausedAutoWin = true;
            }
            return;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>> OurTimer is : " + PLAYTIMER);
        // The master client gets 1.5 extra seconds on any timer over 5, so 20 becomes 21.5 there.
        if (PhotonNetwork.isMasterClient && PLAYTIMER > 5) {
            PLAYTIMER += 1.5f;
        }

        float extraTime = 0;
        if (!loadedGame && !fromResync) {
            if (bidding) {
                // The bidding bonus and a scheduled fuse apply only to timers over 10. For code
                // "2" on the master while bidding: 11 + 1.5 + 10 gives a deadline 22.5 seconds
                // ahead and a fuse at 12.
                if (PLAYTIMER > BIDDING_BONUS) {
                    extraTime += BIDDING_BONUS;
                }
            }
            PlayerProperties.LB_BOMB_TIMER = (float)PhotonNetwork.time + PLAYTIMER + extraTime;
            if (PLAYTIMER > BIDDING_BONUS) {
                showBombTime = ((float)(PhotonNetwork.time) + PLAYTIMER + extraTime) - BOMBTHROW;
            }
            else {
                // Short timers get no scheduled fuse at all.
                showBombTime = -1;
            }
            checkPlayTimer = true;
            if (bidding) {
                Debug.Log("<<<<<<<<<<<<<<<<<SetMultiplayerBombTimer<<<<<<<explodeTime: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (showBombTime) + " PhotonNetwork.time: " + PhotonNetwork.time + " For bidding player: " + Dealer.CardDealer.gamePlayers[Game.CardGame.NextPlayerToBid]);
            }
            else {
                Debug.Log("<<<<<<<<<<<<<<<<<SetMultiplayerBombTimer<<<<<<<explodeTime: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (showBombTime) + " PhotonNetwork.time: " + PhotonNetwork.time + " For player: " + Dealer.CardDealer.gamePlayers[Game.CardGame.NextPlayer]);
            }
        }
        else {
            // Resuming after a load or resync uses the same fuse placement as SetBombTimer,
            // measured on the network clock.
            float playTime = PlayerProperties.LB_BOMB_TIMER - (float)PhotonNetwork.time;
            if (playTime > BIDDING_BONUS) {
                showBombTime = PlayerProperties.LB_BOMB_TIMER - BOMBTHROW;
                loadedGame = false;
            }
            else {
                float startBombAt;
                if (playTime > 9) {//forced extra time
                    startBombAt = BIDDING_BONUS - playTime;
                    Debug.Log("Thrown Long fuse startBombAt: " + startBombAt);
                    ShowLoadedBomb(startBombAt, true);
                }
                else {
                    startBombAt = (9 - playTime) / 9;
                    if (startBombAt < .2f) {
                        Debug.Log("Long fuse startBombAt: " + startBombAt);
                        ShowLoadedBomb(startBombAt, false, true);
                    }
                    else {
                        Debug.Log("Normal fuse startBombAt: " + startBombAt);
                        ShowLoadedBomb(startBombAt);
                    }
                }
            }

            checkPlayTimer = true;
            Debug.Log("<<<<<<<<<<<<SetMultiplayerBombTimer<<<<<<<<<<<<Loaded Explode Time: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (PlayerProperties.LB_BOMB_TIMER - PhotonNetwork.time) + " PhotonNetwork.time: " + PhotonNetwork.time);
        }
    }

    /// <summary>
    /// Maps a timer code to seconds: "0" and "1" give 20, "2" and "3" give 11, "4" gives 5, "6"
    /// gives 99, and any other code gives 20. 99 is the value callers treat as no timer or a
    /// forfeit.
    /// </summary>
    public float GetMultiBombTimer(string code) {
        float timerTime = 20;
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> GetMultiBombTimer code: " + code);
        switch (code) {
            case "0":
                timerTime = 20;
                break;
            case "1":
                timerTime = 20;
                break;
            case "2":
                timerTime = 11;
                break;
            case "3":
                timerTime = 11;
                break;
            case "4":
                timerTime = 5;
                break;
            case "5":
                // Code "5" depends on cards left. Exactly one left registers the player on turn as
                // disconnected and gives 5 seconds; up to a hand's worth gives 5; more gives 99.
                // This lookup can therefore change network state, including when
                // MultiExplodeMultiTimer calls it.
                if (Game.CardGame.getCardsLeftToPlay() == 1) {
                    PhotonNetworkManager.PNM.AddDisconnectedPlayer(Dealer.CardDealer.gamePlayers[Game.CardGame.NextPlayer].PlayFabID);
                    timerTime = 5;
                }
                else if (Game.CardGame.getCardsLeftToPlay() <= Dealer.MAXCARDS_INHAND) {
                    timerTime = 5;
                }
                else {
                    timerTime = 99;
                }
                break;
            case "6":
                timerTime = 99;
                break;
            default:
                timerTime = 20;
                break;
        }
        return timerTime;
    }
    /// <summary>
    /// Resumes from bombPaused after a menu. More than 10 seconds left reschedules the fuse;
    /// otherwise the fuse sound is stopped and the fuse is placed partway, as in SetBombTimer.
    /// bombPaused is then cleared and checking resumes.
    /// </summary>
    public void SetBombTimerMenu() {
        PlayerProperties.LB_BOMB_TIMER = Time.time + bombPaused;
        if (bombPaused > BIDDING_BONUS) {
            showBombTime = PlayerProperties.LB_BOMB_TIMER - BOMBTHROW;
        }
        else {
            CardSoundFX.SoundFXPlayer.StopFuse();
            float startBombAt;
            if (bombPaused > 9) {//forced extra time
                startBombAt = BIDDING_BONUS - bombPaused;
                Debug.Log("Thrown Long fuse startBombAt: " + startBombAt);
                ShowLoadedBomb(startBombAt, true);
            }
            else {
                startBombAt = (9 - bombPaused) / 9;
                if (startBombAt < .2f) {
                    Debug.Log("Long fuse startBombAt: " + startBombAt);
                    ShowLoadedBomb(startBombAt, false, true);
                }
                else {
                    Debug.Log("Normal fuse startBombAt: " + startBombAt);
                    ShowLoadedBomb(startBombAt);
                }
            }
        }
        bombPaused = 0;
        checkPlayTimer = true;
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<Loaded Explode Time: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + (PlayerProperties.LB_BOMB_TIMER - Time.time) + " Time.time: " + Time.time);
    }

    /// <summary>
    /// Single-player expiry. As master, it submits a timed bid with the value 4 during bidding, or
    /// has the human play a random card. Otherwise it only closes the bid panels. Either way the
    /// timer, loaded and recall flags are cleared.
    /// </summary>
    public void ExplodeTimer() {
        CardSoundFX.SoundFXPlayer.StopFuse();
        if (PhotonNetwork.isMasterClient) {
            if (Game.CardGame.PlayersToBid > 0) {
                Game.CardGame.SetMultiTimerdBid(4);
            }
            else {
                Game.CardGame.MultiHumanPlaysRandom();
            }
        }
        else {
            if (Game.CardGame.PlayersToBid > 0) {
                Game.CardGame.CloseBidPanels();
            }
        }

        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<ExplodeTimer: " + Time.time);
        loadedGame = false;
        checkPlayTimer = false;
        usedRecall = false;
    }

    /// <summary>
    /// Multiplayer expiry. It stops the fuse and checking, then checks whether the timed-out
    /// player's next code maps to 99 with forfeits on. If so the game ends by forfeit instead of an
    /// automatic move, applied only on the master while other clients pause for the automatic win.
    /// </summary>
    public void MultiExplodeMultiTimer() {
        if (Game.CardGame.GameFinished) {
            Debug.Log("MasterExplodeMultiTimer but game finished");
            return;
        }
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! MasterExplodeMultiTimer NextPlayerToBId: " + Game.CardGame.NextPlayerToBid);
        CardSoundFX.SoundFXPlayer.StopFuse();

        checkPlayTimer = false;
        bool winWithDisconnect = false;

        if (Game.CardGame.PlayersToBid > 0) {
            PhotonPlayer aPlayerToBid = PhotonNetworkManager.PNM.GetPhotonPlayerByOrderID(Game.CardGame.NextPlayerToBid);
            if (aPlayerToBid != null) {
                if (aPlayerToBid.CustomProperties.ContainsKey(TIMER)) {
                    // The next code comes from the network manager based on the player's current
                    // code, so a repeat timeout can escalate to the 99 forfeit value.
                    string nextTimeCode = PhotonNetworkManager.PNM.GetNextMultiBombTimerCode((string)aPlayerToBid.CustomProperties[TIMER]);
                    float timerTime = GetMultiBombTimer(nextTimeCode);
                    if (timerTime == 99 && PlayerTaunts.UseWinByForfiet) {
                        // Another player timed out, so the local player is passed as the winner.
                        if (Game.CardGame.NextPlayerToBid != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                            winWithDisconnect = true;
                            if (PhotonNetwork.isMasterClient) {
                                Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID]);
                            }
                            else {
                                Game.CardGame.gamePausedAutoWin = true;
                            }
                        }
                        else {
                            // The local player timed out, so the winner is the first human among
                            // the local player's tournament opponents. If none is human, the local
                            // id is kept.
                            int idToWin = Dealer.CardDealer.DEALER_LOCALPLAYERID;
                            for (int i = 0; i < Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents.Length; i++) {
                                if (Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].IsHuman) {
                                    idToWin = Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].ID;
                                    break;
                                }
                            }
                            winWithDisconnect = true;
                            if (PhotonNetwork.isMasterClient) {
                                Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[idToWin]);
                            }
                            else {
                                Game.CardGame.gamePausedAutoWin = true;
                            }
                        }
                    }
                }
            }
            else if (GetMultiBombTimer(disConnectedCode2) == 99 && PlayerTaunts.UseWinByForfiet) {
                if (Game.CardGame.NextPlayerToBid != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                    winWithDisconnect = true;
                    if (PhotonNetwork.isMasterClient) {
                        Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID]);
                    }
                    else {
                        Game.CardGame.gamePausedAutoWin = true;
                    }
                }
                else {
                    int idToWin = Dealer.CardDealer.DEALER_LOCALPLAYERID;
                    for (int i = 0; i < Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents.Length; i++) {
                        if (Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].IsHuman) {
                            idToWin = Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].ID;
                            break;
                        }
                    }
                    winWithDisconnect = true;
                    if (PhotonNetwork.isMasterClient) {
                        Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[idToWin]);
                    }
                    else {
                        Game.CardGame.gamePausedAutoWin = true;
                    }
                }
            }

            // With no forfeit, the master makes the timed bid for the player who timed out.
            if (PhotonNetwork.isMasterClient && !winWithDisconnect){
                Game.CardGame.SetMultiTimerdBid(4);
            } 

            // If the local player was the one bidding, it waits for the server and closes its bid
            // panels so no late bid is sent.
            if (Game.CardGame.NextPlayerToBid == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                PhotonNetworkManager.PNM.waitForServer = true;
                Game.CardGame.CloseBidPanels();
            }
        }
        else {
            PhotonPlayer aPlayerTurn = PhotonNetworkManager.PNM.GetPhotonPlayerByOrderID(Game.CardGame.NextPlayer);
            if (aPlayerTurn != null) {
                if (aPlayerTurn.CustomProperties.ContainsKey(TIMER)) {
                    string nextTimeCode = PhotonNetworkManager.PNM.GetNextMultiBombTimerCode((string)aPlayerTurn.CustomProperties[TIMER]);
                    float timerTime = GetMultiBombTimer(nextTimeCode);
                    if (timerTime == 99 && PlayerTaunts.UseWinByForfiet) {
                        if (Game.CardGame.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                            winWithDisconnect = true;
                            if (PhotonNetwork.isMasterClient) {
                                Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID]);
                            }
                            else {
                                Game.CardGame.gamePausedAutoWin = true;
                            }
                        }
                        else {
                            int idToWin = Dealer.CardDealer.DEALER_LOCALPLAYERID;
                            for (int i = 0; i < Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents.Length; i++) {
                                if (Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].IsHuman) {
                                    idToWin = Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].ID;
                                    break;
                                }
                            }
                            winWithDisconnect = true;
                            if (PhotonNetwork.isMasterClient) {
                                Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[idToWin]);
                            }
                            else {
                                Game.CardGame.gamePausedAutoWin = true;
                            }
                        }
                    }
                }
            }
            else if (GetMultiBombTimer(disConnectedCode2) == 99 && PlayerTaunts.UseWinByForfiet) {
                if (Game.CardGame.NextPlayer != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                    winWithDisconnect = true;
                    if (PhotonNetwork.isMasterClient) {
                        Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID]);
                    }
                    else {
                        Game.CardGame.gamePausedAutoWin = true;
                    }
                }
                else {
                    int idToWin = Dealer.CardDealer.DEALER_LOCALPLAYERID;
                    for (int i = 0; i < Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents.Length; i++) {
                        if (Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].IsHuman) {
                            idToWin = Dealer.CardDealer.gamePlayers[idToWin].tourneyOpponents[i].ID;
                            break;
                        }
                    }
                    winWithDisconnect = true;
                    if (PhotonNetwork.isMasterClient) {
                        Game.CardGame.WinByForfiet(false, Dealer.CardDealer.gamePlayers[idToWin]);
                    }
                    else {
                        Game.CardGame.gamePausedAutoWin = true;
                    }
                }
            }

            // If the local player was the one on turn, it waits for the server's move.
            if (Game.CardGame.NextPlayer == Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                PhotonNetworkManager.PNM.waitForServer = true;
            }
            // With no forfeit, the master makes a basic play for the player who timed out.
            if (!winWithDisconnect && PhotonNetwork.isMasterClient) {
                Game.CardGame.MultiHumanPlaysBasic();
            }
        }

        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<ExplodeMultiTimer: " + PhotonNetwork.time);
    }

    /// <summary>
    /// Clears the timer after a turn ends. For a single-player play (not a bid), with no recall and
    /// an armed deadline, it awards a bonus of time left + (50 - PLAYTIMER): 7 seconds left at
    /// PLAYTIMER 20 gives 37.
    /// </summary>
    public void ResetTimer(bool bidTime) {
        CardSoundFX.SoundFXPlayer.StopFuse();
        ShowBomb(false);
        if (PlayerProperties.SINGLE_PLAYER) {
            if (!bidTime && !usedRecall) {
                if (PlayerProperties.LB_BOMB_TIMER > 0) {
                    float bonus = ((PlayerProperties.LB_BOMB_TIMER - Time.time) + (50 - PLAYTIMER));
                    PlayerProperties.PlayerProp.ChangeTimerBonus(bonus);
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<Timer Reset: " + Time.time + " explodeTime: " + PlayerProperties.LB_BOMB_TIMER + " bonus: " + bonus);
                }
            }
        }

        usedRecall = false;
        PlayerProperties.LB_BOMB_TIMER = 0;
        showBombTime = 0;
        checkPlayTimer = false;
    }
    /// <summary>
    /// Clears the deadline and arms a fresh non-bidding one through SetBombTimer, so the recalled
    /// turn starts its full time again.
    /// </summary>
    public void ResetTimerAfterRecall() {
        CardSoundFX.SoundFXPlayer.StopFuse();
        ShowBomb(false);
        usedRecall = false;
        PlayerProperties.LB_BOMB_TIMER = 0;
        showBombTime = 0;
        SetBombTimer();
    }

    /// <summary>
    /// Starts or stops the multiplayer summary countdown, always at 20 seconds.
    /// </summary>
    public void SetTimerAtSummary(bool setTimer) {
        PLAYTIMER = 20;

        if (Game.CardGame.autoPlay) {
        }
        checkPlayTimer = setTimer;
        Debug.Log(")))))))))))))))))))))))))))))))))))))) We are SetTimerAtSummary to: " + setTimer);
        // A repeat start during the summary keeps any existing deadline. The master sets one only
        // when none is set, so the countdown is not restarted.
        if (setTimer && checkSummary) {
            Debug.Log(")))))))))))))))))))))))))))))))))))))) setTimer && checkSummary PlayerProperties.LB_BOMB_TIMER: " + PlayerProperties.LB_BOMB_TIMER);
            if (PhotonNetwork.isMasterClient && PlayerProperties.LB_BOMB_TIMER == 0) {
                PlayerProperties.LB_BOMB_TIMER = (float)PhotonNetwork.time + PLAYTIMER + 2;
            }
        }
        else {
            checkSummary = setTimer;
            if (setTimer) {
                if (PhotonNetwork.isMasterClient) {
                    // The master's summary deadline is 22 seconds out and other clients' is 20, so
                    // other clients expire first and only stop their own timers, while the master
                    // sends the next-hand request.
                    PlayerProperties.LB_BOMB_TIMER = (float)PhotonNetwork.time + PLAYTIMER + 2;
                }
                else {
                    PlayerProperties.LB_BOMB_TIMER = (float)PhotonNetwork.time + PLAYTIMER;
                }
                Debug.Log(")))))))))))))))))))))))))))))))))))))) setTimer PlayerProperties.LB_BOMB_TIMER: " + PlayerProperties.LB_BOMB_TIMER);
            }
            else {
                PlayerProperties.LB_BOMB_TIMER = 0;
            }
        }
    }

    /// <summary>
    /// Stores the time left and stops checking without hiding the fuse. The recall flag makes the
    /// next ResetTimer skip the time bonus.
    /// </summary>
    public void PauseTimerRecall() {
        usedRecall = true;
        bombPaused = PlayerProperties.LB_BOMB_TIMER - Time.time;
        checkPlayTimer = false;
    }

    /// <summary>
    /// Acts only in single player with the timer running. It stores the time left, hides the fuse
    /// if it was showing, and stops checking.
    /// </summary>
    public void PauseTimerMenu() {
        if (checkPlayTimer) {
            if (PlayerProperties.SINGLE_PLAYER) {
                bombPaused = PlayerProperties.LB_BOMB_TIMER - Time.time;
                if (BombFuses[0].activeSelf) {
                    CardSoundFX.SoundFXPlayer.StopFuse();
                    ShowBomb(false);
                }
                Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<PauseTimerMenu: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + showBombTime + " bombPaused: " + bombPaused);
                checkPlayTimer = false;
            }
        }
    }

    public void UnPauseTimerMenu() {
        // Resumes only if a pause stored time.
        if (bombPaused > 0) {
            SetBombTimerMenu();
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<UnPauseTimerMenu: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + showBombTime + " bombPaused: " + bombPaused);
        }
    }

    /// <summary>
    /// Rebuilds the deadline from the stored time plus bonusTime and reschedules the fuse. With 8
    /// stored and 5 bonus, the deadline is 13 seconds out and the fuse at 2.5. When the total is
    /// under 10.5, the fuse time is already past and Update shows it next frame unless a loaded
    /// game is in progress.
    /// </summary>
    public void UnPauseTimer(float bonusTime = 0) {
        CardSoundFX.SoundFXPlayer.StopFuse();
        ShowBomb(false);
        PlayerProperties.LB_BOMB_TIMER = Time.time + bombPaused + bonusTime;
        showBombTime = (Time.time + bombPaused + bonusTime) - BOMBTHROW;
        bombPaused = 0;

        checkPlayTimer = true;
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<UnPauseTimer: " + PlayerProperties.LB_BOMB_TIMER + " showBombTime: " + showBombTime + " bonusTime: " + bonusTime);
    }

    public bool BombPaused {
        get {
            if (bombPaused > 0.0f) {
                return true;
            }
            return false;
        }
    }

    #endregion

    //********************************************************
    //******** Taunt Playing through out game ****************
    //********************************************************
    #region Full Time Taunts

    //activate/deactivate the taunter

    #region Private Helper Taunts

    private void activateTauntBubble(int Pos, bool active, string text, byte emote, int tauntPos = -1) {
        Debug.Log("activateTauntBubble Pos: " + Pos + " active: " + active + " text: " + text + " emote: " + emote + " tauntPos: " + tauntPos);
        if (Pos == 2) {
            Pos2Player.opponentIsTalking(active);
            bool showSpeaker = false;//setting visual to off to be handled later in the dialouge

            // Emote code 11 is not a sprite index. It shows the text argument in the speaker
            // bubble.
            if (emote == 11) { //if emote == 11, show text at speaker pos
                EmotePos2.SetActive(false);
                showSpeaker = true;
                SetUpChatBubble(text, Pos);
            }
            else if (emote == 12) {  //if emote == 12, show ai text at speaker pos
                EmotePos2.SetActive(false);
                showSpeaker = false;
                AIPlayerChats(text, Pos);
            }
            else {
                LeftAdjustingChat.GetComponentInChildren<Text>(true).text = string.Empty;
                EmotePos2.GetComponent<Image>().sprite = emoteArray[emote];
                EmotePos2.SetActive(true);
                showSpeaker = false;
            }
            LeftAdjustingChat.SetActive(showSpeaker);
        }
        else if (Pos == 3) {
            Pos3Player.opponentIsTalking(active);
            bool showSpeaker = false;//setting visual to off to be handled later in the dialouge

            if (emote == 11) { //if emote == 11, show text at speaker pos
                EmotePos3.SetActive(false);
                showSpeaker = true;
                SetUpChatBubble(text, Pos);
            }
            else if (emote == 12) {  //if emote == 12, show ai text at speaker pos
                EmotePos3.SetActive(false);
                showSpeaker = false;
                AIPlayerChats(text, Pos);
            }
            else {
                RightAdjustingChat.GetComponentInChildren<Text>(true).text = string.Empty;
                EmotePos3.GetComponent<Image>().sprite = emoteArray[emote];
                EmotePos3.SetActive(true);
                showSpeaker = false;
            }
            RightAdjustingChat.SetActive(showSpeaker);
        }
        // The effect data is read from the queue head, so a non-negative tauntPos is valid only
        // while the comment being shown is still queued. playSingleComment passes the default -1
        // and never reaches this.
        if (tauntPos > -1) {
            displayTantFX(playerCommentsQue.Peek().TauntPos1, playerCommentsQue.Peek().TauntPos2, playerCommentsQue.Peek().TauntFX);
        }
    }
    /// <summary>
    /// Plays the head comment with its own clip and voices it unless muted or marked silent. A
    /// silent bid plays the bubble sound and the clip instead. The bubble closes when taunter0
    /// stops. If a tutorial chat is open at that seat, the comment is dropped without showing,
    /// since the dequeue at the end still runs.
    /// </summary>
    private void playQuedComment() {
        if (!Tutorial.tutorialPanel.AnyTutorialChatActive(playerCommentsQue.Peek().IPosition)) {
            if (playerCommentsQue.Peek().IPosition == 2) {
                taunter0.clip = playerCommentsQue.Peek().PlayClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);
                // Opening one seat's bubble closes the other seat's, so only one opponent speaks
                // at a time. Other seats close both.
                if (RightAdjustingChat.activeSelf) {
                    RightAdjustingChat.SetActive(false);
                    Pos3Player.opponentIsTalking(false);
                }
            }
            else if (playerCommentsQue.Peek().IPosition == 3) {
                taunter0.clip = playerCommentsQue.Peek().PlayClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);
                if (LeftAdjustingChat.activeSelf) {
                    LeftAdjustingChat.SetActive(false);
                    Pos2Player.opponentIsTalking(false);
                }
            }
            else {
                taunter0.clip = playerCommentsQue.Peek().PlayClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);

                if (LeftAdjustingChat.activeSelf) {
                    LeftAdjustingChat.SetActive(false);
                    Pos2Player.opponentIsTalking(false);
                }
                if (RightAdjustingChat.activeSelf) {
                    RightAdjustingChat.SetActive(false);
                    Pos3Player.opponentIsTalking(false);
                }
            }
            if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED && !playerCommentsQue.Peek().IsSilent) {
                VolumesDown();
                taunter0.Play();
            }
            else if (playerCommentsQue.Peek().IsBid) {
                if (playerCommentsQue.Peek().IsSilent && !PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
                    VolumesDown();
                    CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
                    taunter0.Play();
                }
                else {
                    taunter0.Play();
                }
            }

            StartCoroutine(closeTaunter0(playerCommentsQue.Peek().IPosition));
        }
        // Restores both bubbles to the width captured in Awake, undoing any widening from long
        // text.
        if (LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta.x != xScale) {
            LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta.y);
        }
        if (RightAdjustingChat.GetComponent<RectTransform>().sizeDelta.x != xScale) {
            RightAdjustingChat.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, RightAdjustingChat.GetComponent<RectTransform>().sizeDelta.y);
        }

        playerCommentsQue.Dequeue();
    }

    /// <summary>
    /// Plays the head comment with silentBidClip on taunter0 and closes its bubble after a delay
    /// set by text length. A bid plays the next-bubble sound, a comment with no effect plays the
    /// new-bubble sound, and one with an effect relies on displayTantFX's sound. A comment at a
    /// seat with an open tutorial chat is dropped.
    /// </summary>
    private void playSilentQuedComment() {
        if (!Tutorial.tutorialPanel.AnyTutorialChatActive(playerCommentsQue.Peek().IPosition)) {
            if (playerCommentsQue.Peek().IPosition == 2) {
                taunter0.clip = silentBidClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);
                if (RightAdjustingChat.activeSelf) {
                    RightAdjustingChat.SetActive(false);
                    Pos3Player.opponentIsTalking(false);
                }
            }
            else if (playerCommentsQue.Peek().IPosition == 3) {
                taunter0.clip = silentBidClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);
                if (LeftAdjustingChat.activeSelf) {
                    LeftAdjustingChat.SetActive(false);
                    Pos2Player.opponentIsTalking(false);
                }
            }
            else {
                taunter0.clip = silentBidClip;
                activateTauntBubble(playerCommentsQue.Peek().IPosition, playerCommentsQue.Peek().TalkingAnimation, playerCommentsQue.Peek().ClipComment, playerCommentsQue.Peek().Emote, playerCommentsQue.Peek().TauntPos1);

                if (LeftAdjustingChat.activeSelf) {
                    LeftAdjustingChat.SetActive(false);
                    Pos2Player.opponentIsTalking(false);
                }
                if (RightAdjustingChat.activeSelf) {
                    RightAdjustingChat.SetActive(false);
                    Pos3Player.opponentIsTalking(false);
                }
            }
            Debug.Log(" playerCommentsQue.Peek ().TauntPos1: " + playerCommentsQue.Peek().TauntPos1 + " playerCommentsQue.Peek().TauntFX: " + playerCommentsQue.Peek().TauntFX);
            if (playerCommentsQue.Peek().IsBid) {
                CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEXT);
            }
            else if (playerCommentsQue.Peek().TauntFX == TauntFXType.NO_TAUNT_FX) {
                CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
            }

            // Starting the clip makes taunter0 report playing, which holds back the next comment
            // in CanPlayNextComment.
            taunter0.Play();

            StartCoroutine(timedCloseTaunter(playerCommentsQue.Peek().IPosition, GetSilentPlayTime(playerCommentsQue.Peek().ClipComment.Length, playerCommentsQue.Peek().IsBid)));
        }
        if (LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta.x != xScale) {
            LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, LeftAdjustingChat.GetComponent<RectTransform>().sizeDelta.y);
        }
        if (RightAdjustingChat.GetComponent<RectTransform>().sizeDelta.x != xScale) {
            RightAdjustingChat.GetComponent<RectTransform>().sizeDelta = new Vector2(xScale, RightAdjustingChat.GetComponent<RectTransform>().sizeDelta.y);
        }

        playerCommentsQue.Dequeue();
    }
    /// <summary>
    /// Bubble time from text length: over 50 characters gives 4 seconds, 26 to 50 gives 3, and
    /// anything shorter, bid or not, gives 2. For example, 30 characters stays up 3 seconds.
    /// </summary>
    private float GetSilentPlayTime(int textLength, bool isBid) {
        float playTime = 2;
        if (textLength > 25) {
            if (textLength > 50) {
                playTime = 4;
            }
            else {
                playTime = 3;
            }
        }
        else if (isBid) {
            playTime = 2.0f;
        }
        Debug.Log("Silent play time: textLength: " + textLength + " Secs: " + playTime);
        return playTime;
    }
    /// <summary>
    /// Plays on taunter0 when it is free, else on taunter1, replacing whatever taunter1 was
    /// playing. Nothing plays while game or voice audio is muted.
    /// </summary>
    public void taunterPlayClip(AudioClip playCip) {
        if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
            if (!taunter0.isPlaying) {
                taunter0.clip = playCip;
                taunter0.Play();
            }
            else {
                taunter1.clip = playCip;
                taunter1.Play();
            }
        }
    }

    /// <summary>
    /// Ducks the music to 0.07 while a voice plays. VolumesUp restores the saved music volume and
    /// is called by the close coroutines when audio is not muted.
    /// </summary>
    private void VolumesDown() {
        MusicPlayer.musicPlayer.ChangeMusicVolume(0.07f, true);
    }
    private void VolumesUp() {
        MusicPlayer.musicPlayer.ChangeMusicVolume(PlayerProperties.MUSIC_VOLUME, false);
    }

    #endregion

    /// <summary>
    /// Shakes the panels of seats 2 and 3 with the slap sound.
    /// </summary>
    public void KnuckleBump() {
        cartoonFXs[2].GetComponent<Animator>().SetTrigger("VibrateThisPanel");
        cartoonFXs[1].GetComponent<Animator>().SetTrigger("VibrateThisPanel");
        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FACE_SLAP0);
    }

    /// <summary>
    /// Seat numbers are 1-based and turned into panel indices here. Pos2 of -1 means there is no
    /// second panel, while Pos1 must be a seat from 1 to the panel count.
    /// </summary>
    private void displayTantFX(int Pos1, int Pos2, TauntFXType tauntFX) {
        Debug.Log("displayTantFX &*^^%^#*$& Pos: " + Pos1 + " Effect: " + tauntFX);

        if (Pos2 > -1) {
            Pos2--;
            cartoonFXs[Pos2].GetComponent<Animator>().SetTrigger("VibrateThisPanel");
        }

        Pos1--;
        cartoonFXs[Pos1].GetComponent<Animator>().SetTrigger("VibrateThisPanel");

        if (tauntFX == TauntFXType.TAUNT_FX_HIT) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FACE_SLAP0);
        }
        else if (tauntFX == TauntFXType.TAUNT_FX_SLASH) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SWORD_IMPACT0);

        }
        else if (tauntFX == TauntFXType.TAUNT_FX_BOOM) {
            CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_FACE_SLAP0);
        }
    }
    #endregion
    //********************************************************
    //************ Turn based Taunts *************************
    //********************************************************
    #region Turn Based Taunts

    public void IndicatePlayerTurn(int playersPos, bool loadedGame = false) {
        // An out-of-range position is only logged; the array access that follows still runs with
        // it.
        if (playersPos > Dealer.MAXPLAYERS || playersPos < 0) {
            Debug.LogError("playersTurn > Dealer.MAXPLAYERS || playersTurn < 0: " + playersPos);
        }
        // Timed tables activate the TurnIndicator child and tell its TurnTimer whether the game
        // was loaded. Untimed tables flash only where FlashOnTurn allows.
        if (userMultiTimer || UsingPlayTimer) {
            Debug.Log("Players turn with timer Player: " + playersPos + " Timer: " + PlayerProperties.LB_BOMB_TIMER + " PhotonNetwork Time: " + PhotonNetwork.time);
            if (loadedGame) {
                playerTurnIndicator[playersPos].transform.Find("TurnIndicator").GetComponent<TurnTimer>().loadedGame = true;
            }
            playerTurnIndicator[playersPos].transform.Find("TurnIndicator").gameObject.SetActive(true);
        }
        else {
            if (FlashOnTurn) {
                Debug.Log("Players turn to flash at pos: " + (playersPos + 1));
                // Both triggers are reset before setting flashcolor, so a leftover stopflash
                // cannot fire right after the flash starts.
                playerTurnIndicator[playersPos].GetComponent<Animator>().ResetTrigger("stopflash");
                playerTurnIndicator[playersPos].GetComponent<Animator>().ResetTrigger("flashcolor");
                playerTurnIndicator[playersPos].GetComponent<Animator>().SetTrigger("flashcolor");
            }
        }
    }
    public void SetIndicatorImage(Sprite image, int pos) {
        playerTurnIndicator[pos].transform.Find("TurnIndicator").GetComponent<Image>().sprite = image;
    }
    /// <summary>
    /// Mirrors IndicatePlayerTurn: it hides the timer indicator, or switches flashing to stopflash
    /// after clearing pending triggers.
    /// </summary>
    public void EndPlayerTurn(int playerTurnOver) {
        Debug.Log("We are endinig players turn at Pos: " + playerTurnOver);
        if (userMultiTimer || UsingPlayTimer) {
            playerTurnIndicator[playerTurnOver].transform.Find("TurnIndicator").gameObject.SetActive(false);
        }
        else {
            if (FlashOnTurn) {
                playerTurnIndicator[playerTurnOver].GetComponent<Animator>().ResetTrigger("flashcolor");
                playerTurnIndicator[playerTurnOver].GetComponent<Animator>().ResetTrigger("stopflash");
                playerTurnIndicator[playerTurnOver].GetComponent<Animator>().SetTrigger("stopflash");
            }
        }
    }
    /// <summary>
    /// Flashing is used only in multiplayer matches that are not ranked.
    /// </summary>
    public bool FlashOnTurn {
        get {
            if (PlayerProperties.SINGLE_PLAYER == false && !PhotonNetworkManager.PNM.IsMultiRankedMatch) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Health bars appear only at single-player table level 6, with their sounds set up on the
    /// first game. The local bar always shows, plus the bar of whichever seat, 2 before 3, carries
    /// the level-6 character name; otherwise an error is logged.
    /// </summary>
    public void InitializeHealthBars() {
        if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.PlayerProp.currentTableLevel == 6) {
            if (Dealer.CardDealer.GAMESPLAYED == 0) {
                CardSoundFX.SoundFXPlayer.SetupHealthSounds();
            }
            playerTurnIndicator[0].transform.Find("HealthBar").gameObject.SetActive(true);
            Debug.Log("Pos2Player.GetPlayerName(): " + Pos2Player.GetPlayerName() + " CharacterNames.Name1Level6: " + CharacterNames.Name1Level6);
            if (Pos2Player.GetPlayerName() == CharacterNames.Name1Level6) {
                playerTurnIndicator[1].transform.Find("HealthBar").gameObject.SetActive(true);
            }
            else if (Pos3Player.GetPlayerName() == CharacterNames.Name1Level6) {
                playerTurnIndicator[2].transform.Find("HealthBar").gameObject.SetActive(true);
            }
            else {
                Debug.LogError("No grandfather found");
            }
        }
    }

    /// <summary>
    /// change is the new fill amount of the bar. Seat 1 animates and drains when change is below 1.
    /// Seats 2 and 3 compare it with the current fill: lower plays the drain sound, otherwise the
    /// gain sound, with the same losehealth trigger either way. onLoad sets the fill with no
    /// animation or sound.
    /// </summary>
    public void ChangePlayerHealth(int playerPos, float change, bool onLoad = false, bool skipSound = false) {
        Debug.Log("hhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhh ChangePlayerHealth: " + playerPos + " change: " + change);
        if (playerPos == 1) {
            if (!onLoad && change < 1) {
                playerTurnIndicator[0].transform.Find("HealthBar").GetComponent<Animator>().SetTrigger("losehealth");
                if (!skipSound) {
                    CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_DRAIN_HEALTH);
                }
            }
            playerTurnIndicator[0].transform.Find("HealthBar/HealthBarFill").GetComponent<Image>().fillAmount = change;
        }
        else if (playerPos == 2) {
            if (!onLoad) {
                if (change < playerTurnIndicator[1].transform.Find("HealthBar/HealthBarFill").GetComponent<Image>().fillAmount) {
                    playerTurnIndicator[1].transform.Find("HealthBar").GetComponent<Animator>().SetTrigger("losehealth");
                    if (!skipSound) {
                        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_DRAIN_HEALTH);
                    }
                }
                else {
                    playerTurnIndicator[1].transform.Find("HealthBar").GetComponent<Animator>().SetTrigger("losehealth");
                    if (!skipSound) {
                        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_GAIN_HEALTH);
                    }
                }
            }
            playerTurnIndicator[1].transform.Find("HealthBar/HealthBarFill").GetComponent<Image>().fillAmount = change;
        }
        else if (playerPos == 3) {
            if (!onLoad) {
                if (change < playerTurnIndicator[2].transform.Find("HealthBar/HealthBarFill").GetComponent<Image>().fillAmount) {
                    playerTurnIndicator[2].transform.Find("HealthBar").GetComponent<Animator>().SetTrigger("losehealth");
                    if (!skipSound) {
                        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_DRAIN_HEALTH);
                    }
                }
                else {
                    playerTurnIndicator[2].transform.Find("HealthBar").GetComponent<Animator>().SetTrigger("losehealth");
                    if (!skipSound) {
                        CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_GAIN_HEALTH);
                    }
                }
            }
            playerTurnIndicator[2].transform.Find("HealthBar/HealthBarFill").GetComponent<Image>().fillAmount = change;
        }
        else {
            Debug.LogError("Didn't find player pos for Change health");
        }
    }
    #endregion
    //********************************************************
    //************ Tap Comments*******************************
    //********************************************************

    public void PlayTapCom(int pos) {
        // Tapping a human seat does nothing.
        if (IsHuman[pos - 1]) {
            return;
        }
        // A tap is ignored while that seat's bubble is already open. The choice depends on the
        // seat's flag array length: under 43 picks at random across it, exactly 43 picks at random
        // from 30 up, and longer arrays step through pos2TapCom in order.
        if (pos == 2 && !LeftAdjustingChat.activeSelf) {
            if (Pos2CommentsPlayed.Length < 43) {
                byte rand = (byte)UnityEngine.Random.Range(0, Pos2CommentsPlayed.Length);
                playTapComment(pos, rand);
            }
            else if (Pos2CommentsPlayed.Length == 43) {
                byte rand = (byte)UnityEngine.Random.Range(30, Pos2CommentsPlayed.Length);
                playTapComment(pos, rand);
            }
            else {
                playTapComment(pos, pos2TapCom[pos2TapCount]);
                pos2TapCount++;
                if (pos2TapCount == pos2TapCom.Length) {
                    pos2TapCount = 0;
                }
            }
        }
        else if (pos == 3 && !RightAdjustingChat.activeSelf) {
            if (Pos3CommentsPlayed.Length < 43) {
                byte rand = (byte)UnityEngine.Random.Range(0, Pos3CommentsPlayed.Length);
                playTapComment(pos, rand);
            }
            else if (Pos3CommentsPlayed.Length == 43) {
                byte rand = (byte)UnityEngine.Random.Range(30, Pos3CommentsPlayed.Length);
                playTapComment(pos, rand);
            }
            else {
                playTapComment(pos, pos3TapCom[pos3TapCount]);
                pos3TapCount++;
                if (pos3TapCount == pos3TapCom.Length) {
                    pos3TapCount = 0;
                }
            }
        }
    }
    private void playTapComment(int ipos, byte comment) {
        comment -= BIDOFFSET;
        string text = GetPosDialoqueAt(comment, ipos);
        if (ipos == 2) {
            playerCommentsQue.Enqueue(new PlayerComments(ipos, text, false, null, 11, -1, -1, TauntFXType.NO_TAUNT_FX, true));
        }
        else if (ipos == 3) {
            playerCommentsQue.Enqueue(new PlayerComments(ipos, text, false, null, 11, -1, -1, TauntFXType.NO_TAUNT_FX, true));
        }
    }

    //********************************************************
    //********************
    //****** GAME TESTING AREA

    public void startDebugCoroutine(int iValue) {
        // Starts the clip walk only when taunter0 is idle.
        if (taunter0.isPlaying == false)    
            StartCoroutine(debugGameIE(iValue));
    }
    /// <summary>
    /// Plays every clip of one seat in order, checking each second whether the previous one has
    /// finished. Seats 2 and 3 loop over their flag length, which LoadVoiceClips makes equal to
    /// their clip count. The left bubble is shown for every seat.
    /// </summary>
    IEnumerator debugGameIE(int iValue) {
        Debug.Log("Voice Started for: " + iValue);

        WaitForSeconds wait = new WaitForSeconds(1f);

        if (iValue == 2) {
            for (int iI = 0; iI < Pos2CommentsPlayed.Length; iI++) {
                while (taunter0.isPlaying) {
                    yield return wait;
                }
                taunter0.clip = playerPos2Clips[iI];
                LeftAdjustingChat.SetActive(true);
                taunter0.Play();
            }
        }
        else if (iValue == 3) {
            for (int iI = 0; iI < Pos3CommentsPlayed.Length; iI++) {
                while (taunter0.isPlaying) {
                    yield return wait;
                }
                taunter0.clip = playerPos3Clips[iI];
                LeftAdjustingChat.SetActive(true);
                taunter0.Play();
            }
        }
        else {//1
            for (int iI = 0; iI < playerPos1Clips.Length; iI++) {
                while (taunter0.isPlaying) {
                    yield return wait;
                }
                taunter0.clip = playerPos1Clips[iI];
                LeftAdjustingChat.SetActive(true);
                taunter0.Play();
            }
        }
    }

    /// <summary>
    /// Clears mute stamps each hand, so every taunt type is free again. 24 equals NUM_TAUNTTYPES as
    /// the enum is listed.
    /// </summary>
    public void resetForNextHand() {
        bidTimeDelay = 0;

        Pos2MuteTimers = new float[24];
        Pos3MuteTimers = new float[24];
        Pos4MuteTimers = new float[24];
        waitToFinishBidCommemts = false;
    }

    /// <summary>
    /// Frees every taunt type before the final comments without touching the other per-hand state.
    /// </summary>
    public void resetForFinalComments() {
        Pos2MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
        Pos3MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
        Pos4MuteTimers = new float[(int)TauntType.NUM_TAUNTTYPES];
    }
    public void DebugFX(int Pos) {
        TauntFXType[] fxArray = new TauntFXType[3] { TauntFXType.TAUNT_FX_HIT, TauntFXType.TAUNT_FX_BOOM, TauntFXType.TAUNT_FX_SLASH };

        int rand = UnityEngine.Random.Range(0,3);
        displayTantFX(Pos, -1, fxArray[rand]);
    }

    /// <summary>
    /// Plays a comment at once on taunter1, bypassing the queue and CanPlayNextComment, and closes
    /// its bubble when taunter1 stops. No effect plays because tauntPos stays -1.
    /// </summary>
    private void playSingleComment(int ipos, string comment, AudioClip clip, byte emote) {
        Debug.Log("playSingleComment: " + ipos);
        if (ipos == 2) {
            taunter1.clip = clip;
        }
        else {
            taunter1.clip = clip;
        }
        activateTauntBubble(ipos, true, comment, emote);

        taunter1.Play();

        StartCoroutine(closeTaunter1(ipos));
    }

    /// <summary>
    /// Polls every 0.1 seconds. When taunter1 stops it hides the seat's bubble, but not its emote,
    /// and restores the music.
    /// </summary>
    IEnumerator closeTaunter1(int pos) {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (taunter1.isPlaying) {
            yield return wait;
        }
        if (pos == 2) {
            LeftAdjustingChat.SetActive(false);
            Pos2Player.opponentIsTalking(false);
        }
        else if (pos == 3) {
            RightAdjustingChat.SetActive(false);
            Pos3Player.opponentIsTalking(false);
        }
        if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
            VolumesUp();
        }
    }
    /// <summary>
    /// Waits for taunter0 to stop, then closes the bubble and emote and restores the music.
    /// </summary>
    IEnumerator closeTaunter0(int pos) {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (taunter0.isPlaying) {
            yield return wait;
        }
        if (pos == 2) {
            CloseLeftSpeaker();
            Pos2Player.opponentIsTalking(false);
        }
        else if (pos == 3) {
            CloseRightSpeaker();
            Pos3Player.opponentIsTalking(false);
        }

        if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
            VolumesUp();
        }
    }
    /// <summary>
    /// Closes after a fixed wait rather than on audio end. This is the close used by
    /// playSilentQuedComment, with the wait from GetSilentPlayTime.
    /// </summary>
    IEnumerator timedCloseTaunter(int pos, float waitSec) {
        yield return new WaitForSeconds(waitSec);
        if (pos == 2) {
            CloseLeftSpeaker();
            Pos2Player.opponentIsTalking(false);
        }
        else if (pos == 3) {
            CloseRightSpeaker();
            Pos3Player.opponentIsTalking(false);
        }

        if (!PlayerProperties.GAMEMUTED && !PlayerProperties.VOICEMUTED) {
            VolumesUp();
        }
    }
    /// <summary>
    /// Like timedCloseTaunter but leaves the music volume alone.
    /// </summary>
    IEnumerator timedCloseEmote(int pos, float waitSec) {
        Debug.Log("Waiting on timer: " + waitSec + " Time: " + Time.time);
        yield return new WaitForSeconds(waitSec);
        Debug.Log("Timer done: " + Time.time);
        if (pos == 2) {
            CloseLeftSpeaker();
            Pos2Player.opponentIsTalking(false);
        }
        else if (pos == 3) {
            CloseRightSpeaker();
            Pos3Player.opponentIsTalking(false);
        }
    }

    //***************
    //*** Spectators
    public void SetSpectator(int pos, string title) {
        // Seats 1 to 3 have a Spectator label; any other seat does nothing.
        GameObject obs = null;
        Debug.LogWarning(":::::::::::::::::::::::::::::::::: pos: " + pos + " title: " + title);
        if (pos == 1) {
            obs = Pos1Player.transform.Find("Spectator").gameObject;
        }
        else if (pos == 2) {
            obs = Pos2Player.transform.Find("Spectator").gameObject;
        }
        else if (pos == 3) {
            obs = Pos3Player.transform.Find("Spectator").gameObject;
        }
        if (obs) {
            // A non-empty title is shown and an empty one clears the label. A null title writes
            // "Spectator" unless the label currently reads "AI". The label is made visible in
            // every case.
            if (!string.IsNullOrEmpty(title)) {
                obs.GetComponent<Text>().text = title;
            }
            else if (title == string.Empty) {
                obs.GetComponent<Text>().text = string.Empty;
            }
            else if (obs.GetComponent<Text>().text != "AI") {
                obs.GetComponent<Text>().text = "Spectator";
            }
            obs.SetActive(true);
        }
    }

    //***************
    //*** Chat Bubbles
    public void SetUpChatBubble(string chatMessage, int sentPos = -1) {
        // Short text is padded with three spaces before and four after, so "Hi" becomes 9
        // characters and gives the bubble a minimum width.
        if (chatMessage.Length < 8) {
            chatMessage = "   " + chatMessage + "    ";
        }
        if (sentPos == 2) {
            LeftAdjustingChat.transform.Find("LeftAdjustingChatText").GetComponent<Text>().text = chatMessage;
            Debug.Log("LeftAdjustingChatText: " + chatMessage);
            // Text under 52 characters sizes the bubble to fit. Longer text leaves it
            // unconstrained at its set width, which is where xScale is restored after each
            // comment.
            if (chatMessage.Length < 52) {
                LeftAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else {
                LeftAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            LeftAdjustingChat.SetActive(true);
        }
        else if (sentPos == 3) {
            RightAdjustingChat.transform.Find("RightAdjustingChatText").GetComponent<Text>().text = chatMessage;
            if (chatMessage.Length < 52) {
                Debug.Log("RightAdjustingChatText PreferredSize: " + chatMessage);
                RightAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else {
                Debug.Log("RightAdjustingChatText Unconstrained: " + chatMessage);
                RightAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            RightAdjustingChat.SetActive(true);
        }
    }
    /// <summary>
    /// Same layout as SetUpChatBubble, for lines given to AI players.
    /// </summary>
    public void AIPlayerChats(string chatMessage, int sentPos = -1) {
        if (chatMessage.Length < 8) {
            chatMessage = "   " + chatMessage + "    ";
        }
        if (sentPos == 2) {
            LeftAdjustingChat.transform.Find("LeftAdjustingChatText").GetComponent<Text>().text = chatMessage;
            if (chatMessage.Length < 52) {
                LeftAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else {
                LeftAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            LeftAdjustingChat.SetActive(true);
        }
        else if (sentPos == 3) {
            RightAdjustingChat.transform.Find("RightAdjustingChatText").GetComponent<Text>().text = chatMessage;
            if (chatMessage.Length < 52) {
                RightAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else {
                RightAdjustingChat.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            RightAdjustingChat.SetActive(true);
        }
    }
    /// <summary>
    /// Hides both the emote and the bubble for a seat. CanPlayNextComment and AreAllBubblesClosed
    /// need both hidden.
    /// </summary>
    public void CloseLeftSpeaker() {
        EmotePos2.SetActive(false);
        LeftAdjustingChat.SetActive(false);
    }
    public void CloseRightSpeaker() {
        EmotePos3.SetActive(false);
        RightAdjustingChat.SetActive(false);
    }

    /// <summary>
    /// Makes the next ready human turn start a new hurry timing.
    /// </summary>
    public void resetHurryTimer() {
        hurrryTimeSet = false;
    }

    /// <summary>
    /// Queues a greet taunt for each seat without stamping a mute timer.
    /// </summary>
    public void playStartNewGameGreetings(int Pos1, int iVoice1, int Pos2, int iVoice2) {
        Debug.Log("playStartNewGameGreetings: " + Pos1 + " : " + iVoice1 + " : " + Pos2 + " : " + iVoice2);
        AI_SpeakComment(Pos1, iVoice1, TauntType.TAUNTTYPE_TAUNTGREET, false);
        AI_SpeakComment(Pos2, iVoice2, TauntType.TAUNTTYPE_TAUNTGREET, false);
    }

    /// <summary>
    /// Without isRandom, the first comment is tried, and if it was accepted in single-player
    /// normal-speed play with subtitles off, the second follows once taunter0 goes quiet. With
    /// isRandom, a coin flip above 0.5 picks one of the two. The flag and effect go with whichever
    /// is spoken.
    /// </summary>
    public void playAITaunts(int Pos1, int iVoice1, TauntType Comment1, int Pos2, int iVoice2, TauntType Comment2, bool isRandom, bool setTimer = false, int tauntPos1 = -1, int tauntPos2 = -1, TauntFXType tauntFX = TauntFXType.NO_TAUNT_FX, FlagType flag = FlagType.NO_FLAG) {
        Debug.Log("playAITaunts: " + Pos1 + " : " + iVoice1 + " :  : " + Comment1 + " : " + Pos2 + " : " + iVoice2 + " : " + Comment2);

        if (isRandom == false) {
            if (AI_SpeakComment(Pos1, iVoice1, Comment1, setTimer, flag, tauntPos1, tauntPos2, tauntFX)) {
                if (PlayerProperties.SINGLE_PLAYER && PlayerProperties.FASTPLAY == false && PlayerProperties.SUBTITLESON == false) {
                    StartCoroutine(finalAITaunt(Pos2, iVoice2, Comment2, false));
                }
            }
        }
        else {
            if (UnityEngine.Random.value > 0.5) {
                AI_SpeakComment(Pos1, iVoice1, Comment1, setTimer, flag, tauntPos1, tauntPos2, tauntFX);
            }
            else {
                AI_SpeakComment(Pos2, iVoice2, Comment2, setTimer, flag, tauntPos1, tauntPos2, tauntFX);
            }
        }
    }

    /// <summary>
    /// Only when both sources are idle. The first comment is queued, and the second, marked
    /// FLAG_SIMUL, plays at once on taunter1.
    /// </summary>
    public void playSimulAITaunts(int Pos1, int iVoice1, TauntType Comment1, int Pos2, int iVoice2, TauntType Comment2, bool setTimer) {
        Debug.Log("playAITaunts: " + Pos1 + " : " + iVoice1 + " :  : " + Comment1 + " : " + Pos2 + " : " + iVoice2 + " : " + Comment2);
            if (!taunter0.isPlaying && !taunter1.isPlaying) {
                AI_SpeakComment(Pos1, iVoice1, Comment1, setTimer);
                AI_SpeakComment(Pos2, iVoice2, Comment2, setTimer, FlagType.FLAG_SIMUL);
            }
    }

    /// <summary>
    /// Polls taunter0 every 0.2 seconds and speaks the follow-up once it is silent, with no mute
    /// stamp.
    /// </summary>
    IEnumerator finalAITaunt(int Pos1, int iVoice1, TauntType Comment1, bool setTimer) {
        WaitForSeconds wait = new WaitForSeconds(.2f);

        while (taunter0.isPlaying) {
            yield return wait;
        }
        AI_SpeakComment(Pos1, iVoice1, Comment1, setTimer);
    }

    /// <summary>
    /// Stamps the current time for the taunt type. Any seat other than 2 or 3 uses the fourth
    /// array.
    /// </summary>
    private void setMuteTimer(int iPos, TauntType taunt) {
        if (iPos == 2) {
            Pos2MuteTimers[(int)taunt] = Time.time;
        }
        else if (iPos == 3) {
            Pos3MuteTimers[(int)taunt] = Time.time;
        }
        else {
            Pos4MuteTimers[(int)taunt] = Time.time;
        }
        Debug.Log("Mute Timer set too: " + Time.time);
    }

    /// <summary>
    /// Rewinds and stops taunter0, and clears bidTimeDelay so Update stops checking it.
    /// </summary>
    private void stopPlayer() {
        bidTimeDelay = 0;
        taunter0.time = 0;
        taunter0.Stop();
    }

    public bool isPlaying() {
        return taunter0.isPlaying;
    }

    /// <summary>
    /// Counts queued comments as well as either source playing, with none of tauntIsQuied's mode or
    /// subtitle conditions.
    /// </summary>
    public bool IsTaunterPlaying() {
        if (playerCommentsQue.Count > 0) {
            return true;
        }
        if (taunter0.isPlaying || taunter1.isPlaying) {
            return true;
        }
        return false;
    }

    //********************************************************
    //**************** Player BIDS Clips Comments ************
    //********************************************************
    #region Bid Clip Taunts

    public void AI_PlayBidClip(int iBid, int iPosition, int iVoice, Player.MyBidTypes myBidType) {
        string slashComment = string.Empty;
        int bidNum = 0;

        if (Game.CardGame.GetAIPlayerNameAtPos(iPosition, true) == "Mico") {
            switch (myBidType) {
                case Player.MyBidTypes.BIDTYPE_NILL:
                    bidNum = 0;
                    slashComment = "Ooh!";
                    break;
                case Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
                    bidNum = 1;
                    slashComment = "Ohh, ah!";
                    break;
                case Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
                    bidNum = 2;
                    slashComment = "Ooh, ah!";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_SIX:
                    bidNum = 14;
                    slashComment = "Ah, ooh!";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_NILL:
                    bidNum = 15;
                    slashComment = "Ah, ooh!";
                    break;
                case Player.MyBidTypes.BIDTYPE_SHOOT_MOON:
                    bidNum = 16;
                    slashComment = "Ooh, ah, ah, ah!";
                    break;
                case Player.MyBidTypes.BIDTYPE_FACE_VALUE:
                    // This voice's face-value bids use one phrase below 6 and another from 6 up.
                    if (iBid < 6) {
                        slashComment = "Ooh.";
                    }
                    else {
                        slashComment = "Ooh ah!";
                    }
                    bidNum = iBid;
                    break;
                default:
                    Debug.LogError("No bid was found");
                    break;
            }
        }
        else if (Game.CardGame.GetAIPlayerNameAtPos(iPosition, true) == "Gunder") {
            switch (myBidType) {
                case Player.MyBidTypes.BIDTYPE_NILL:
                    bidNum = 0;
                    slashComment = "Neinn";
                    break;
                case Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
                    bidNum = 1;
                    slashComment = "Einn fimm tigir.";
                    break;
                case Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
                    bidNum = 2;
                    slashComment = "Tveir fjórir tigir.";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_SIX:
                    bidNum = 14;
                    slashComment = "Blindr  six.";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_NILL:
                    bidNum = 15;
                    slashComment = "Blindr Neinn.";
                    break;
                case Player.MyBidTypes.BIDTYPE_SHOOT_MOON:
                    bidNum = 16;
                    slashComment = "Skjóta tungl!";
                    break;
                case Player.MyBidTypes.BIDTYPE_FACE_VALUE:
                    // Only face values 3 to 13 have words here; any other value leaves the text
                    // empty.
                    switch (iBid) {
                        case 3:
                            slashComment = "Þrír";
                            break;
                        case 4:
                            slashComment = "Fjórir";
                            break;
                        case 5:
                            slashComment = "Fimm";
                            break;
                        case 6:
                            slashComment = "Six";
                            break;
                        case 7:
                            slashComment = "Sjau";
                            break;
                        case 8:
                            slashComment = "Átta";
                            break;
                        case 9:
                            slashComment = "Níu";
                            break;
                        case 10:
                            slashComment = "Tíu";
                            break;
                        case 11:
                            slashComment = "Ellifu";
                            break;
                        case 12:
                            slashComment = "Tólf";
                            break;
                        case 13:
                            slashComment = "Þrettán";
                            break;
                    }
                    bidNum = iBid;
                    break;
                default:
                    Debug.LogError("No bid was found");
                    break;
            }
        }
        else {
            switch (myBidType) {
                case Player.MyBidTypes.BIDTYPE_NILL:
                    bidNum = 0;
                    slashComment = "Nil.";
                    break;
                case Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY:
                    bidNum = 1;
                    slashComment = "One for fifty.";
                    break;
                case Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY:
                    bidNum = 2;
                    slashComment = "Two for forty.";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_SIX:
                    bidNum = 14;
                    slashComment = "Blind six.";
                    break;
                case Player.MyBidTypes.BIDTYPE_BLIND_NILL:
                    bidNum = 15;
                    slashComment = "Blind nil.";
                    break;
                case Player.MyBidTypes.BIDTYPE_SHOOT_MOON:
                    bidNum = 16;
                    slashComment = "Shoot the moon.";
                    break;
                case Player.MyBidTypes.BIDTYPE_FACE_VALUE:
                    // Face-value bids in the plain wording come from GetBidString.
                    slashComment = GetBidString(iBid);
                    bidNum = iBid;
                    break;
                default:
                    Debug.LogError("No bid was found");
                    break;
            }

        }

        Debug.Log("Que Bid number: Postion: " + iPosition + " playClip: " + bidNum + " Voice: " + iVoice + " BidType: " + slashComment);

        if (iPosition == 2) {
            // When voice would play, nothing is queued and only an error is logged.
            if (PlayerProperties.GAMEMUTED || PlayerProperties.VOICEMUTED || iVoice == -1) {
                playerCommentsQue.Enqueue(new PlayerComments(true, iPosition, slashComment, silentBidClip, true));
            }
            else {
                Debug.LogError("Voice is always muted");
            }
        }
        else if (iPosition == 3) {
            if (PlayerProperties.GAMEMUTED || PlayerProperties.VOICEMUTED || iVoice == -1) {
                playerCommentsQue.Enqueue(new PlayerComments(true, iPosition, slashComment, silentBidClip, true));
            }
            else {
                Debug.LogError("Voice is always muted");
            }
        }
        else {
            if (PlayerProperties.GAMEMUTED || PlayerProperties.VOICEMUTED || iVoice == -1) {
                playerCommentsQue.Enqueue(new PlayerComments(true, iPosition, slashComment, silentBidClip, true));
            }
            else {
                Debug.LogError("Voice is always muted");
            }
        }
    }

    /// <summary>
    /// Gives words for bids 3 to 13. Any other bid returns its digits, so 2 gives "2", and logs an
    /// error.
    /// </summary>
    private string GetBidString(int bid) {
        string bidString = string.Empty;
        if (bid == 3) {
            bidString = "Three.";
        }
        else if (bid == 4) {
            bidString = "Four.";
        }
        else if (bid == 5) {
            bidString = "Five.";
        }
        else if (bid == 6) {
            bidString = "Six.";
        }
        else if (bid == 7) {
            bidString = "Seven.";
        }
        else if (bid == 8) {
            bidString = "Eight.";
        }
        else if (bid == 9) {
            bidString = "Nine.";
        }
        else if (bid == 10) {
            bidString = "Ten.";
        }
        else if (bid == 11) {
            bidString = "Eleven.";
        }
        else if (bid == 12) {
            bidString = "Tweleve.";
        }
        else if (bid == 13) {
            bidString = "Thirteen.";
        }
        else {
            Debug.LogError("Didn't find common bid");
            bidString = bid.ToString();
        }
        return bidString;
    }
    #endregion
    //********************************************************
    //************** Taunt Based Functions *******************
    //********************************************************

    #region Specific Taunt Commentings

    private bool checkMuteTauntTimer(int iPosition, TauntType tauntComment, bool setTimer) {
        if (tauntComment < 0) {
            Debug.LogError("(tauntComment < 0)");//display ERROR
            return false;
        }
        if (PlayerProperties.SINGLE_PLAYER == false) {
            if (IsHuman[iPosition - 1]) {
                return true;
            }
            else {
                return false;
            }
        }
        bool playTaunt = true;
        if (iPosition == 2) {
            // A zero stamp means free. A stamp older than 30 seconds is cleared and the taunt
            // plays; a newer one blocks it.
            if (Pos2MuteTimers[(int)tauntComment] > 0) {
                if (Time.time > Pos2MuteTimers[(int)tauntComment] + MUTE_TIME_DELAY) {
                    Pos2MuteTimers[(int)tauntComment] = 0;
                    Debug.Log("Mute TImer for : " + tauntComment + " Mute Timer:  " + Pos2MuteTimers[(int)tauntComment] + " is Reset");
                }
                else {
                    playTaunt = false;
                }
                Debug.Log("Mute TImer for : " + tauntComment + " playTaunt: " + playTaunt + " Mute Timer:  " + Pos2MuteTimers[(int)tauntComment]);
            }
        }
        else if (iPosition == 3) {
            if (Pos3MuteTimers[(int)tauntComment] > 0) {
                if (Time.time > Pos3MuteTimers[(int)tauntComment] + MUTE_TIME_DELAY) {
                    Pos3MuteTimers[(int)tauntComment] = 0;
                    Debug.Log("Mute TImer for : " + tauntComment + " Mute Timer:  " + Pos3MuteTimers[(int)tauntComment] + " is Reset");
                }
                else {
                    playTaunt = false;
                }
                Debug.Log("Mute TImer for : " + tauntComment + " not Muted: " + playTaunt + " Mute Timer:  " + Pos3MuteTimers[(int)tauntComment]);
            }
        }
        else {
            // Seats other than 2 and 3 log an error and play without a stamp.
            Debug.LogError("no postiton found");
            Debug.Log("Mute TImer for : " + tauntComment + " not Muted: " + playTaunt + " Position:  " + iPosition);
            return true;
        }

        // The stamp is written only when the taunt will play, so a refused request does not extend
        // the block.
        if (setTimer && playTaunt) {
            setMuteTimer(iPosition, tauntComment);
        }
        return playTaunt;
    }

    //speaks the text and determines which speaker to turn on
    public bool AI_SpeakComment(int iPosition, int iVoice, TauntType tauntComment, bool setTimer = false, FlagType flag = FlagType.NO_FLAG, int tauntFXPos1 = -1, int tauntFXPos2 = -1, TauntFXType tauntFX = TauntFXType.NO_TAUNT_FX) {
        if (iPosition == 1) {
            Debug.LogError("iPosition == 1, Humans should not be calling this");
        }
        if (PlayerProperties.SINGLE_PLAYER) {
            if (PlayerProperties.VOICEMUTED) {
                if (PlayerProperties.SUBTITLESON == false) {
                    return false;
                }
            }

            if (PlayerProperties.FASTPLAY) {
                // Fast play keeps at most two comments waiting and never two in a row from the
                // same seat.
                if (playerCommentsQue.Count >= MAX_QUE) {
                    return false;
                }
                else if (playerCommentsQue.Count == 1 && playerCommentsQue.Peek().IPosition == iPosition) {
                    return false;
                }
            }
        }

        if (checkMuteTauntTimer(iPosition, tauntComment, setTimer)) {
            bool isOK = true;
            int iPos = 0;
            string text = string.Empty;
            // Emote 11 is the text-bubble code, the default when a branch sets no emote.
            byte aFase = (byte)11;
            bool isSilent = false;

            // Voice 0 reads its lines from the seat's dialogue, using ranges shifted by BIDOFFSET.
            // Voices 1 and 2 use fixed text with emotes, and their clip index is only logged,
            // though picking it still marks played flags.
            switch (iVoice) {
                case 0:
                    switch (tauntComment) {
                        case TauntType.TAUNTTYPE_AVERAGEHAND:
                            iPos = getRandomClipInt(iPosition, BIDOFFSET, 18);
                            aFase = 4;
                            break;
                        case TauntType.TAUNTTYPE_BADHAND:
                            iPos = getRandomClipInt(iPosition, 19, 22);
                            aFase = 3;
                            break;
                        case TauntType.TAUNTTYPE_BAG_JAB:
                            // A bag jab aimed at a named target uses a fixed index. Fixed indices
                            // like these and the rose and starting-hand ones are read without the
                            // BIDOFFSET shift.
                            if (flag == FlagType.FLAG_AT_CONSTANTOS) {
                                iPos = 23;
                            }
                            else if (flag == FlagType.FLAG_AT_PLAYER) {
                                iPos = 24;
                            }
                            else {
                                iPos = getRandomClipInt(iPosition, 23, 24);
                            }
                            aFase = 5;
                            break;

                        case TauntType.TAUNTTYPE_BID_EXCLAMATION:
                            iPos = getRandomClipInt(iPosition, 25, 26);
                            aFase = 4;
                            break;
                        case TauntType.TAUNTTYPE_DUMP_BAG:
                            iPos = getRandomClipInt(iPosition, 27, 28);
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_HAND_END_BAD:
                            iPos = getRandomClipInt(iPosition, 29, 31);
                            aFase = 1;
                            break;
                        case TauntType.TAUNTTYPE_HAND_END_GOOD:
                            iPos = getRandomClipInt(iPosition, 32, 34);
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_GOODHAND:
                            // When the flag marks the comment as coming from an AI, about one time
                            // in three (value at or below 0.33) it uses the average-hand range
                            // instead.
                            if (flag == FlagType.FLAG_FROM_AI && getRandomPercentBool(.33f)) {
                                iPos = getRandomClipInt(iPosition, BIDOFFSET, 18);
                            }
                            else {
                                iPos = getRandomClipInt(iPosition, 35, 38);
                            }
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_GREETING:
                            iPos = getRandomClipInt(iPosition, 39, 40);
                            aFase = 7;
                            break;
                        case TauntType.TAUNTTYPE_HURRY:
                            iPos = getRandomClipInt(iPosition, 41, 42);
                            text = "Hurry Up!";
                            aFase = 3;
                            break;
                        case TauntType.TAUNTTYPE_LAUGH:
                            iPos = getRandomClipInt(iPosition, 43, 45);
                            aFase = 6;
                            break;
                        case TauntType.TAUNTTYPE_RESPOND_AGREE:
                            iPos = getRandomClipInt(iPosition, 46, 47);
                            aFase = 2;
                            break;
                        case TauntType.TAUNTTYPE_MADE_BID:
                            iPos = getRandomClipInt(iPosition, 48, 49);
                            aFase = 2;
                            break;
                        case TauntType.TAUNTTYPE_RETORT:
                            iPos = getRandomClipInt(iPosition, 50, 52);
                            aFase = 1;
                            break;

                        case TauntType.TAUNTTYPE_SPECIAL_ROSE:
                            iPos = 36;
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_STARTING_HAND:
                            if (flag == FlagType.FLAG_CUTTHROAT_GREET) {
                                iPos = 37;
                            }
                            else {
                                iPos = 38;
                            }
                            aFase = 7;
                            break;
                        case TauntType.TAUNTTYPE_SPECIAL_KNAVE:
                            iPos = getRandomClipInt(iPosition, 56, 57);
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_TAUNT:
                            iPos = getRandomClipInt(iPosition, 58, 61);
                            aFase = 5;
                            break;
                        case TauntType.TAUNTTYPE_TAUNTGREET:
                            iPos = getRandomClipInt(iPosition, 58, 59);
                            aFase = 5;
                            break;
                        case TauntType.TAUNTTYPE_UPSET:
                            iPos = getRandomClipInt(iPosition, 62, 64);
                            aFase = 1;
                            break;

                        //client only custom types
                        case TauntType.TAUNTTYPE_SPECIAL_TAPCOMMENT:
                            iPos = getRandomClipInt(iPosition, 65, 67);
                            aFase = 5;
                            break;
                        
                        case TauntType.TAUNTTYPE_SPECIAL_OUTOF:
                            // Suit-out and all-spades lines are fixed text, so the dialogue lookup
                            // is skipped. A roll from 0 to 99 picks the first line below 25, the
                            // second below 75 and the third otherwise, so a roll of 30 gives the
                            // second. Other flags leave the text empty.
                            isSilent = true;
                            int rand = UnityEngine.Random.Range(0, 100);
                            if (flag == FlagType.FLAG_OUT_OF_SPADES) {
                                if (rand < 25) {
                                    text = "The stone thrown up to fall back on the thrower.";
                                }
                                else if (rand < 75) {
                                    text = "One’s happiness lies in vacant steppes.";
                                } else {
                                    text = "If you want to build high, you must dig deep with your spade.";
                                }
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_HEARTS) {
                                if (rand < 25) {
                                    text = "He who has a heart, dies; he who does not have a heart, dies as well.";
                                }
                                else if (rand < 75) {
                                    text = "If heart is clean, fate is good.";
                                }
                                else {
                                    text = "Who cleans up the dirt washes away happiness.";
                                }
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_CLUBS) {
                                if (rand < 25) {
                                    text = "It's difficult to take a wolf cub without bringing in the whole pack.";
                                }
                                else if (rand < 75) {
                                    text = "The last camel gets the heavy load.";
                                }
                                else {
                                    text = "Calf is not grown, but he thinks he can make bull’s dung.";
                                }
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_DIAMONDS) {
                                if (rand < 25) {
                                    text = "Knowledge is more valuable than diamonds.";
                                }
                                else if (rand < 75) {
                                    text = "A man sees not the danger—only the profit.";
                                } else {
                                    text = "Rich is he who has no debts.";
                                }
                            }
                            else if (flag == FlagType.FLAG_ALL_SPADES) {
                                if (rand < 25) {
                                    text = "Hoarding bones, the dog cannot gnaw.";
                                }
                                else if (rand < 75) {
                                    text = "Conquer one with your hands, a thousand with your head.";
                                }
                                else {
                                    text = "Wolves come during rain.";
                                }
                            }
                            break;
                        case TauntType.TAUNTTYPE_BID_COMMENT:
                            // Sandbag and overbid lines use the same 25/50/25 roll. Other flags
                            // leave the text empty.
                            isSilent = true;
                            int rand1 = UnityEngine.Random.Range(0, 100);
                            if (flag == FlagType.FLAG_SANDBAG) {
                                if (rand1 < 25) {
                                    text = "A tiger wearing a bell will starve.";
                                }
                                else if (rand1 < 75) {
                                    text = "To overlook the gold in your palms.";
                                } else {
                                    text = "The donkey recognizes the tracks of a horse.";
                                }
                            }
                            else if (flag == FlagType.FLAG_OVERBID) {
                                if (rand1 < 25) {
                                    text = "Two bears in one cave will not end up well.";
                                }
                                else if (rand1 < 75) {
                                    text = "You can't put two saddles on the same horse.";
                                }
                                else {
                                    text = "Like the mouse that hanged itself for the state.";
                                }
                            }
                            break;

                        default:
                            Debug.Log("Did not find matching taunt text: " + tauntComment);
                            break;
                    }
                    // Non-silent comments read the line picked above. Any non-empty text turns the
                    // comment into a text bubble, overriding the chosen emote.
                    if (!isSilent) {
                        text = GetPosDialoqueAt(iPos, iPosition);
                    }
                    if (!string.IsNullOrEmpty(text)) {
                        aFase = 11;
                    }
                    break;
                case 1:
                    switch (tauntComment) {
                        case TauntType.TAUNTTYPE_GREETING:
                        case TauntType.TAUNTTYPE_STARTING_HAND:
                            text = "Ohh ah ah ah!";
                            iPos = 9;
                            aFase = 7;
                            break;
                        case TauntType.TAUNTTYPE_UPSET:
                        case TauntType.TAUNTTYPE_HAND_END_BAD:
                            if (flag == FlagType.FLAG_OVERBID) {
                                iPos = 18;
                            }
                            else {
                                // This range starts below BIDOFFSET, so it stays unshifted. Its
                                // five indices need the arraySize of 5 passed here.
                                iPos = getRandomClipInt(iPosition, 14, 18, 5);
                            }
                            aFase = 1;
                            break;
                        case TauntType.TAUNTTYPE_BADHAND:
                            text = "Ooh ahhhh, waaa!";
                            iPos = 6;
                            aFase = 1;
                            break;
                        case TauntType.TAUNTTYPE_AVERAGEHAND:
                            text = "Ooh ahhhh, waaa!";
                            iPos = 7;
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_GOODHAND:
                        case TauntType.TAUNTTYPE_MADE_BID:
                            text = "Ooh ahhhh, waaa!";
                            iPos = getRandomClipInt(iPosition, 8, 9, 2);
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_RESPOND_AGREE:
                        case TauntType.TAUNTTYPE_BID_EXCLAMATION:
                        case TauntType.TAUNTTYPE_DUMP_BAG:
                        case TauntType.TAUNTTYPE_SPECIAL_KNAVE:
                            text = "Ouah, ah, oo aa.";
                            iPos = getRandomClipInt(iPosition, 10, 13);
                            aFase = 0;
                            break;
                        case TauntType.TAUNTTYPE_HURRY:
                            iPos = getRandomClipInt(iPosition, 12, 15);
                            text = "Ooo, ahh ahh, oo.";
                            aFase = 3;
                            break;
                        case TauntType.TAUNTTYPE_LAUGH:
                        case TauntType.TAUNTTYPE_BAG_JAB:
                        case TauntType.TAUNTTYPE_HAND_END_GOOD:
                        case TauntType.TAUNTTYPE_SPECIAL_ROSE:
                            iPos = getRandomClipInt(iPosition, 8, 11);
                            text = "Ooo ooo ahh ahh!";
                            aFase = 6;
                            break;
                        case TauntType.TAUNTTYPE_TAUNT:
                        case TauntType.TAUNTTYPE_RETORT:
                        case TauntType.TAUNTTYPE_TAUNTGREET:
                            iPos = getRandomClipInt(iPosition, 10, 13);
                            text = "Ahhh ahhh ough ahhh!";
                            aFase = 5;
                            break;
                        default:
                            Debug.Log("Did not find matching taunt text: " + tauntComment);
                            break;
                    }

                    break;
                case 2:
                    switch (tauntComment) {
                        case TauntType.TAUNTTYPE_SPECIAL_OUTOF:
                            if (flag == FlagType.FLAG_OUT_OF_SPADES) {
                                iPos = 0;
                                text = "Swauk, Out of Spades!";
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_HEARTS) {
                                iPos = 1;
                                text = "Swauk, Out of Hearts!";
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_CLUBS) {
                                iPos = 2;
                                text = "Swauk, Out of Clubs!";
                            }
                            else if (flag == FlagType.FLAG_OUT_OF_DIAMONDS) {
                                iPos = 3;
                                text = "Swauk, Out of Diamonds!";
                            }
                            else if (flag == FlagType.FLAG_ALL_SPADES) {
                                iPos = getRandomClipInt(iPosition, 20, 23);
                                text = "Swauk, All Spades!";
                            }
                            break;
                        case TauntType.TAUNTTYPE_BID_COMMENT:
                            if (flag == FlagType.FLAG_OVERBID) {
                                iPos = 13;
                                text = "OverBid";
                            }
                            else if (flag == FlagType.FLAG_SANDBAG) {
                                iPos = 15;
                                text = "SandBag'n";
                            }
                            break;
                        case TauntType.TAUNTTYPE_DUMP_BAG:
                            iPos = getRandomClipInt(iPosition, 6, 7);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_BADHAND:
                        case TauntType.TAUNTTYPE_HAND_END_BAD:
                            iPos = getRandomClipInt(iPosition, 26, 29);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_MADE_BID:
                            iPos = 12;
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_GOODHAND:
                        case TauntType.TAUNTTYPE_HAND_END_GOOD:
                            // For this voice, ranges starting at or above BIDOFFSET are shifted as
                            // well, so 30 to 40 marks flags 13 to 23. arraySize 11 covers all
                            // eleven.
                            iPos = getRandomClipInt(iPosition, 30, 40, 11);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_STARTING_HAND:
                            iPos = getRandomClipInt(iPosition, 16, BIDOFFSET);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_GREETING:
                            iPos = getRandomClipInt(iPosition, 8, 9);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_HURRY:
                            iPos = 10;
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_BAG_JAB:
                            iPos = getRandomClipInt(iPosition, 4, 5);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_LAUGH:
                        case TauntType.TAUNTTYPE_BID_EXCLAMATION:
                        case TauntType.TAUNTTYPE_AVERAGEHAND:
                            iPos = getRandomClipInt(iPosition, 30, 40, 11);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_RESPOND_AGREE:
                            iPos = 11;
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_SPECIAL_ROSE:
                            iPos = 14;
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_SPECIAL_KNAVE:
                            iPos = getRandomClipInt(iPosition, 18, 19);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_TAUNT:
                        case TauntType.TAUNTTYPE_RETORT:
                        case TauntType.TAUNTTYPE_TAUNTGREET:
                            iPos = getRandomClipInt(iPosition, 21, 25, 6);
                            text = "Swauk, Swauk";
                            break;
                        case TauntType.TAUNTTYPE_UPSET:
                            iPos = getRandomClipInt(iPosition, 26, 29);
                            text = "Swauk, Swauk";
                            break;
                        default:
                            Debug.Log("Did not find matching taunt text: " + tauntComment);
                            break;
                    }
                    break;
                default:
                    Debug.LogError("Did not find iVoice: " + iVoice);
                    break;
            }

            Debug.Log("Postion: " + iPosition + " playClip: " + iPos + " Voice: " + iVoice + " Comment: " + tauntComment);

            // FLAG_SIMUL comments play immediately on taunter1 instead of queueing. A simultaneous
            // laugh also shakes the local seat's panel with the hit sound.
            if (flag == FlagType.FLAG_SIMUL) {
                if (iPosition == 2) {
                    playSingleComment(iPosition, text, silentBidClip, aFase);
                }
                else if (iPosition == 3) {
                    playSingleComment(iPosition, text, silentBidClip, aFase);
                }

                if (tauntComment == TauntType.TAUNTTYPE_LAUGH) {
                    displayTantFX(1, -1, TauntFXType.TAUNT_FX_HIT);
                }
            }
            else if (tauntComment == TauntType.TAUNTTYPE_BID_COMMENT || tauntComment == TauntType.TAUNTTYPE_SPECIAL_OUTOF) {
                playerCommentsQue.Enqueue(new PlayerComments(iPosition, text, false, silentBidClip, aFase, tauntFXPos1, tauntFXPos2, tauntFX, isOK));
            }
            else if (iPosition == 2) {
                playerCommentsQue.Enqueue(new PlayerComments(iPosition, text, false, silentBidClip, aFase, tauntFXPos1, tauntFXPos2, tauntFX, isOK));
            }
            else if (iPosition == 3) {
                playerCommentsQue.Enqueue(new PlayerComments(iPosition, text, false, silentBidClip, aFase, tauntFXPos1, tauntFXPos2, tauntFX, isOK));
            }
        }
        else {
            return false;
        }
        return true;
    }
    #endregion
    //********************************************************
    //******************* Loops Taunts ***********************
    //********************************************************

    #region Loop Checking Taunts
    private int getRandomClipInt(int playerPos, int valueMin, int valueMax, int arraySize = 4) {
        int commentPos = 0;
        int count = 0;
        bool foundNotPlayed = false;
        if (valueMin >= BIDOFFSET) {
            valueMin -= BIDOFFSET;
            valueMax -= BIDOFFSET;
            if (valueMax < 0 || valueMax >= Pos2CommentsPlayed.Length) {
                Debug.LogError("valueMax < 0 || valueMax >= Pos2CommentsPlayed.Length valueMax: " + valueMin + " valueMax: " + valueMax);
                return BIDOFFSET;
            }
        }

        // Multiplayer uses the lowest unplayed index rather than a random one.
        if (!PlayerProperties.SINGLE_PLAYER) {
            return GetNextClipInt(playerPos, valueMin, valueMax, arraySize);
        }
        // Holds the unplayed candidates, so arraySize must be at least the number of indices in
        // the range or filling it overflows.
        int[] randomComs = new int[arraySize];
        if (playerPos == 2) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos2CommentsPlayed [i] == false) {
                    randomComs[count] = i;
                    foundNotPlayed = true;
                    count++;
                }
            }
            // Picks at random among unplayed indices. In range 2 to 5 with 3 and 5 played, the
            // candidates are 2 and 4.
            if (foundNotPlayed) {
                commentPos = UnityEngine.Random.Range (0, count);
                Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos2CommentsPlayed [commentPos] + " And the Count is: " + count);
                Pos2CommentsPlayed [randomComs [commentPos]] = true;
                return randomComs [commentPos];
            }

            // When the whole range is used, its flags are cleared and any index in it is picked.
            // valueMax is raised by one because the int form of Random.Range excludes its upper
            // bound.
            for (int i = valueMin; i <= valueMax; i++) {
                Pos2CommentsPlayed [i] = false;
            }
            valueMax++;
            commentPos = UnityEngine.Random.Range (valueMin, valueMax);
            Pos2CommentsPlayed [commentPos] = true;
            Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos2CommentsPlayed [commentPos] + " And the Count is: " + count);
        } else if (playerPos == 3) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos3CommentsPlayed [i] == false) {
                    randomComs[count] = i;
                    foundNotPlayed = true;
                    count++;
                }
            }
            if (foundNotPlayed) {
                commentPos = UnityEngine.Random.Range (0, count);
                Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos3CommentsPlayed [commentPos] + " And the Count is: " + count);
                Pos3CommentsPlayed [randomComs [commentPos]] = true;
                return randomComs [commentPos];
            }

            for (int i = valueMin; i <= valueMax; i++) {
                Pos3CommentsPlayed [i] = false;
            }
            valueMax++;
            commentPos = UnityEngine.Random.Range (valueMin, valueMax);
            Pos3CommentsPlayed [commentPos] = true;
            Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos3CommentsPlayed [commentPos] + " And the Count is: " + count);
        } else if (playerPos == 1) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos1CommentsPlayed [i] == false) {
                    randomComs[count] = i;
                    foundNotPlayed = true;
                    count++;
                }
            }
            if (foundNotPlayed == true) {
                commentPos = UnityEngine.Random.Range(0, count);
                Debug.Log("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos1CommentsPlayed[commentPos] + " And the Count is: " + count);
                Pos1CommentsPlayed[randomComs[commentPos]] = true;
                return (randomComs[commentPos]);
            }

            for (int i = valueMin; i <= valueMax; i++) {
                Pos1CommentsPlayed[i] = false;
            }
            valueMax++;
            commentPos = UnityEngine.Random.Range(valueMin, valueMax);
            Pos1CommentsPlayed[commentPos] = true;
            Debug.Log("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos1CommentsPlayed[commentPos] + " And the Count is: " + count);
        }

        // A seat other than 1, 2 or 3 returns 0.
        return commentPos;
    }

    /// <summary>
    /// Returns the lowest unplayed index in the range and marks it. When all are used it clears the
    /// range and restarts at the low end: with 22 to 23 both played, it returns 22 and then 23.
    /// arraySize is not used.
    /// </summary>
    private int GetNextClipInt(int playerPos, int valueMin, int valueMax, int arraySize = 4) {
        int commentPos = 0;
        int count = 0;
        if (playerPos == 2) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos2CommentsPlayed[i] == false) {
                    Pos2CommentsPlayed[i] = true;
                    return i;
                }
            }

            for (int i = valueMin; i <= valueMax; i++) {
                Pos2CommentsPlayed[i] = false;
            }
            Pos2CommentsPlayed[valueMin] = true;
            commentPos = valueMin;
            Debug.Log("GetNextClipInt Playing Clip: " + commentPos + " is it Played = " + Pos2CommentsPlayed[commentPos] + " And the Count is: " + count);
        }
        else if (playerPos == 3) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos3CommentsPlayed[i] == false) {
                    Pos3CommentsPlayed[i] = true;
                    return i;
                }
            }

            for (int i = valueMin; i <= valueMax; i++) {
                Pos3CommentsPlayed[i] = false;
            }
            Pos3CommentsPlayed[valueMin] = true;
            commentPos = valueMin;
            Debug.Log("GetNextClipInt Playing Clip: " + commentPos + " is it Played = " + Pos3CommentsPlayed[commentPos] + " And the Count is: " + count);
        }
        else if (playerPos == 1) {
            for (int i = valueMin; i <= valueMax; i++) {
                if (Pos1CommentsPlayed[i] == false) {
                    Pos1CommentsPlayed[i] = true;
                    return i;
                }
            }

            for (int i = valueMin; i <= valueMax; i++) {
                Pos1CommentsPlayed[i] = false;
            }
            Pos1CommentsPlayed[valueMin] = true;
            commentPos = valueMin;
            Debug.Log("GetNextClipInt Playing Clip: " + commentPos + " is it Played = " + Pos1CommentsPlayed[commentPos] + " And the Count is: " + count);
        }

        return commentPos;
    }

    /// <summary>
    /// Uses voice 0's ranges to get a line for a seat, without emotes, flags or mute stamps.
    /// SPECIAL_KNAVE and unlisted types leave the index at 0 and return the seat's first line. The
    /// fixed index 53 is read as given.
    /// </summary>
    public string GetAvatarCommentAt(TauntType tauntComment, int iPosition) {
        int iPos = 0;
        switch (tauntComment) {
            case TauntType.TAUNTTYPE_AVERAGEHAND:
                iPos = getRandomClipInt(iPosition, BIDOFFSET, 18);
                break;
            case TauntType.TAUNTTYPE_BADHAND:
                iPos = getRandomClipInt(iPosition, 19, 22);
                break;
            case TauntType.TAUNTTYPE_BAG_JAB:
                iPos = getRandomClipInt(iPosition, 23, 24);
                break;

            case TauntType.TAUNTTYPE_BID_EXCLAMATION:
                iPos = getRandomClipInt(iPosition, 25, 26);
                break;
            case TauntType.TAUNTTYPE_DUMP_BAG:
                iPos = getRandomClipInt(iPosition, 27, 28);
                break;
            case TauntType.TAUNTTYPE_HAND_END_BAD:
                iPos = getRandomClipInt(iPosition, 29, 31);
                break;
            case TauntType.TAUNTTYPE_HAND_END_GOOD:
                iPos = getRandomClipInt(iPosition, 32, 34);
                break;
            
            case TauntType.TAUNTTYPE_GOODHAND:
                iPos = getRandomClipInt(iPosition, 35, 38);
                break;
            case TauntType.TAUNTTYPE_GREETING:
                iPos = getRandomClipInt(iPosition, 39, 40);
                break;
            case TauntType.TAUNTTYPE_HURRY:
                iPos = getRandomClipInt(iPosition, 41, 42);
                break;
            case TauntType.TAUNTTYPE_LAUGH:
                iPos = getRandomClipInt(iPosition, 43, 45);
                break;
            case TauntType.TAUNTTYPE_RESPOND_AGREE:
                iPos = getRandomClipInt(iPosition, 46, 47);
                break;
            case TauntType.TAUNTTYPE_MADE_BID:
                iPos = getRandomClipInt(iPosition, 48, 49);
                break;
            case TauntType.TAUNTTYPE_RETORT:
                iPos = getRandomClipInt(iPosition, 50, 52);
                break;
            case TauntType.TAUNTTYPE_SPECIAL_ROSE:
                iPos = 53;
                break;
            case TauntType.TAUNTTYPE_STARTING_HAND:
                iPos = getRandomClipInt(iPosition, 54, 55);
                break;
            case TauntType.TAUNTTYPE_SPECIAL_KNAVE:
                break;
            case TauntType.TAUNTTYPE_TAUNT:
                iPos = getRandomClipInt(iPosition, 58, 61);
                break;
            case TauntType.TAUNTTYPE_TAUNTGREET:
                iPos = getRandomClipInt(iPosition, 58, 59);
                break;
            case TauntType.TAUNTTYPE_UPSET:
                iPos = getRandomClipInt(iPosition, 62, 64);
                break;
            //client only custom types
            case TauntType.TAUNTTYPE_SPECIAL_TAPCOMMENT:
                iPos = getRandomClipInt(iPosition, 65, 67);
                break;
            default:
                Debug.Log("Did not find matching taunt text: " + tauntComment);
                break;
        }
        return GetPosDialoqueAt(iPos, iPosition);
    }

    /// <summary>
    /// Single-player sequential pick: the first unplayed index from the low end, restarting at
    /// valueMin once all are used. Here seat 4 uses the seat 1 flags, and other seats return 0.
    /// </summary>
    private int GetNextClip(int playerPos, int valueMin, int valueMax, int arraySize = 4) {
        if (PlayerProperties.SINGLE_PLAYER == false) {
            return GetNextClipInt(playerPos, valueMin, valueMax, arraySize);
        }
        int commentPos = 0;
        bool foundNotPlayed = false;

        if (playerPos == 2) {
            commentPos = valueMin;
            while (commentPos <= valueMax) {
                if (Pos2CommentsPlayed [commentPos] == false) {
                    foundNotPlayed = true;
                    Pos2CommentsPlayed [commentPos] = true;
                    break;
                } else {
                    commentPos++;
                }
            }
            if (foundNotPlayed == false) {
                for (int i = valueMin; i <= valueMax; i++) {
                    Pos2CommentsPlayed [i] = false;
                }
                commentPos = valueMin;
                Pos2CommentsPlayed [commentPos] = true;
                Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos2CommentsPlayed [commentPos]);
            }
        }
        else if (playerPos == 3) {
            commentPos = valueMin;
            while (commentPos <= valueMax) {
                if (Pos3CommentsPlayed [commentPos] == false) {
                    foundNotPlayed = true;
                    Pos3CommentsPlayed [commentPos] = true;
                    break;
                } else {
                    commentPos++;
                }
            }
            if (foundNotPlayed == false) {
                for (int i = valueMin; i <= valueMax; i++) {
                    Pos3CommentsPlayed [i] = false;
                }
                commentPos = valueMin;
                Pos3CommentsPlayed [commentPos] = true;
                Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos3CommentsPlayed [commentPos]);
            }
        } else if (playerPos == 4) {
            commentPos = valueMin;
            while (commentPos <= valueMax) {
                if (Pos1CommentsPlayed [commentPos] == false) {
                    foundNotPlayed = true;
                    Pos1CommentsPlayed [commentPos] = true;
                    break;
                } else {
                    commentPos++;
                }
            }
            if (foundNotPlayed == false) {
                for (int i = valueMin; i <= valueMax; i++) {
                    Pos1CommentsPlayed [i] = false;
                }
                commentPos = valueMin;
                Pos1CommentsPlayed [commentPos] = true;
                Debug.Log ("foundNoPlayed Playing Clip: " + commentPos + " is it Played = " + Pos1CommentsPlayed [commentPos]);
            }
        }

        return commentPos;
    }

    /// <summary>
    /// Seats 2 and 3 use their own flags; every other seat number falls through to the seat 1
    /// flags.
    /// </summary>
    private bool IsCommentPlayed(int playerPos, int comment) {
        if (playerPos == 2) {
            return Pos2CommentsPlayed[comment];
        }
        else if (playerPos == 3) {
            return Pos3CommentsPlayed[comment];
        }
        else {
            return Pos1CommentsPlayed[comment];
        }
    }
    private void SetCommentPlayed(int playerPos, int comment, bool value) {
        if (playerPos == 2) {
            Pos2CommentsPlayed[comment] = value;
        }
        else if (playerPos == 3) {
            Pos3CommentsPlayed[comment] = value;
        }
        else {
            Pos1CommentsPlayed[comment] = value;
        }
    }

    /// <summary>
    /// Like getRandomClipInt but over two inclusive ranges, with no offset. If both 5 to 6 and 10
    /// to 11 are given, with 5 and 10 played, it picks between 6 and 11. arraySize must hold both
    /// ranges together. When all are used, both ranges are cleared and any index from them is
    /// picked.
    /// </summary>
    private int getRandFromValues(int playerPos, int rangeMin, int rangeMax, int extraCom0 = -1, int extraCom1 = -1, int arraySize = 4) {
        int commentPos = 0;
        int count = 0;
        bool foundNotPlayed = false;
        int[] randomComs = new int[arraySize];

        commentPos = rangeMin;

        for (; commentPos <= rangeMax; commentPos++) {
            if (IsCommentPlayed(playerPos, commentPos) == false) {
                randomComs[count] = commentPos;
                foundNotPlayed = true;
                count++;
            }
        }
        if (extraCom0 != -1) {
            commentPos = extraCom0;

            for (; commentPos <= extraCom1; commentPos++) {
                if (IsCommentPlayed(playerPos, commentPos) == false) {
                    randomComs[count] = commentPos;
                    foundNotPlayed = true;
                    count++;
                }
            }
        }
        if (foundNotPlayed) {
            commentPos = UnityEngine.Random.Range(0, count);
            Debug.Log("getRandFromValues Playing Clip: " + randomComs[commentPos] + " is it Played = " + IsCommentPlayed(playerPos, commentPos) + " And the Count is: " + count);
            SetCommentPlayed(playerPos, randomComs[commentPos], true);
            return randomComs[commentPos];
        }
        if (foundNotPlayed && count != arraySize) {
            Debug.LogError("count != arraySize");
        }

        commentPos = rangeMin;

        for (; commentPos <= rangeMax; commentPos++) {
            randomComs[count] = commentPos;
            SetCommentPlayed(playerPos, commentPos, false);
            count++;
        }
        if (extraCom0 != -1) {
            commentPos = extraCom0;
            for (; commentPos <= extraCom1; commentPos++) {
                randomComs[count] = commentPos;
                SetCommentPlayed(playerPos, commentPos, false);
                count++;
            }

        }

        commentPos = UnityEngine.Random.Range(0, count);
        SetCommentPlayed(playerPos, randomComs[commentPos], true);
        Debug.Log("foundNoPlayed so Playing Clip: " + randomComs[commentPos] + " is it Played = " + IsCommentPlayed(playerPos, commentPos) + " And the Count is: " + count);

        return randomComs[commentPos];
    }

    #endregion
    //********************************************************
    //******************* Auto Done Taunts *******************
    //********************************************************

    #region Auto Generated Taunts

    private string getTauntString(int tauntID) {
        string tauntText = "Default";
        switch (tauntID) {
            case 0:
                tauntText = "You're going down!";
                break;
            case 1:
                tauntText = "Ya ha ha!";
                break;
            case 2:
                tauntText = "Hail to ye!";
                break;
            case 3:
                tauntText = "Well ain't that fine!";
                break;
            case 4:
                tauntText = "Make no mistake!";
                break;	
            case 5:
                tauntText = "Ya ha ha ha!";
                break;
            case 6:
                tauntText = "I'll cut you open and show you the black stuff inside ya!";
                break;	
            case 7:
                tauntText = "Yaharrrrgh!";
                break;	
            case 8:
                tauntText = "Come right in I gota nice place all set up for ya, in Davy Jone's locker, huh huh huh!";
                break;	
            case 9:
                tauntText = "Something wicked is about to happend, I can feel it in me bones.";
                break;
            case 10:
                tauntText = "Fifteen men on a dead man's chest, yo ho ho and a bottle of rum!";
                break;	
            case 11:
                tauntText = "Avast, ye scurvy dog, heave to or I'll have your guts for garter!";
                break;	
            case 12:
                tauntText = "Hmm ha ha ha ha!";
                break;
            case 13:
                tauntText = "Move your carcas!";
                break;
            case 14:
                tauntText = "Let's get moving!";
                break;
            case 15:
                tauntText = "I approve.";
                break;
            case 16:
                tauntText = "I can do this.";
                break;
            case 17:
                tauntText = "Aarragh, shadow and heck!";
                break;


            case 18:
                tauntText = "Ohh ah ah ah!";
                break;
            case 19:
                tauntText ="Ooh ahhhh, waaa!";
                break;
            case 20:
                tauntText = "Ouah, ah, oo aa.";
                break;
            case 21:
                tauntText = "Ooo, ahh ahh, oo.";
                break;
            case 22:
                tauntText = "Ooo ooo ahh ahh!";
                break;
            case 23:
                tauntText = "Ahhh ahhh ough ahhh!";
                break;
            case 24:
                tauntText = "Swauk";
                break;
            default:
                Debug.Log("Did not find matching taunt text: " + tauntID);
                break;
        }
        return tauntText;
    }
    #endregion
    //********************************************************
    //**** Method called from GUICards to test voices ********
    public void testVoices(int iVoice) {
    }

    /// <summary>
    /// Loads the dialogue file and assigns lines for all three seats. The avatar id is cut at its
    /// first underscore, so "Name_2" matches "Name". An empty id or either of two named avatars
    /// uses "Default", and an avatar with no match gets the file's last entry.
    /// </summary>
    public void SetUpSinglePlayerDialoque() {
        CharacterDialogueXML loadedFile = CharacterDialogueXML.Load("CharacterDialogueXML");
        int setupCount = 0;
        string myAvatar = PlayerProperties.PlayerProp.myLogInInfo.avatarID;
        Pos1CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
        Debug.Log("myAvatar: " + myAvatar);

        if (myAvatar.Contains("_")) {
            int valuePos = myAvatar.IndexOf("_");
            myAvatar = myAvatar.Substring(0, valuePos);
        }

        if (string.IsNullOrEmpty(myAvatar) || myAvatar == "Grandfather" || myAvatar == "Mortimer") {
            myAvatar = "Default";
        }

        for (int i = 0; i < loadedFile.CharatersDialogueArray.Length; i++) {
            if (loadedFile.CharatersDialogueArray[i].CTName == myAvatar) {
                playerDialoquePos1 = loadedFile.CharatersDialogueArray[i].Dialogue;
                setupCount++;
            }
        }

        if (setupCount == 0) {
            playerDialoquePos1 = loadedFile.CharatersDialogueArray[loadedFile.CharatersDialogueArray.Length - 1].Dialogue;
        }

        string aiPos2Name = Game.CardGame.GetAIPlayerNameAtPos(2, true);
        string aiPos3Name = Game.CardGame.GetAIPlayerNameAtPos(3, true);
        Debug.Log("PlayerPos2: " + aiPos2Name + " PlayerPos3: " + aiPos3Name + " Table Level: " + PlayerProperties.PlayerProp.currentTableLevel);
        // Each entry is matched against seat 2 first. If both seats carry the same name, only seat
        // 2 gets lines because of the else-if.
        for (int i = 0; i < loadedFile.CharatersDialogueArray.Length; i++) {

            if (loadedFile.CharatersDialogueArray[i].CTName == aiPos2Name) {
                playerDialoquePos2 = loadedFile.CharatersDialogueArray[i].Dialogue;
                setupCount++;
            }
            else if (loadedFile.CharatersDialogueArray[i].CTName == aiPos3Name) {
                playerDialoquePos3 = loadedFile.CharatersDialogueArray[i].Dialogue;
                setupCount++;
            }
        }
        // One match per seat is expected. Duplicate entries in the file raise the count, and an
        // unmatched AI lowers it; either is only logged.
        if (setupCount != Dealer.MAXPLAYERS) {
            Debug.LogError("setupCount != Dealer.MAXPLAYERS - 1");
        }
    }
    /// <summary>
    /// Assigns lines by each player's GuiPos. Seat 1 always takes the local avatar (cut at its
    /// underscore) and gets fresh flags, while seats 2 and 3 are filled only for AI players, by
    /// their name. The first matching entry wins.
    /// </summary>
    public void SetUpMultiPlayerDialoque() {
        string aiCustomName = string.Empty;
        int aiPos = 0;
        CharacterDialogueXML loadedFile = CharacterDialogueXML.Load("CharacterDialogueXML");
        int setupCount = 0;
        for (int i = 0; i < Dealer.CardDealer.gamePlayers.Length; i++) {
            aiPos = Dealer.CardDealer.gamePlayers[i].GuiPos;
            if (aiPos == 1) {
                aiCustomName = PlayerProperties.PlayerProp.myLogInInfo.avatarID;
                if (aiCustomName.Contains("_")) {
                    int valuePos = aiCustomName.IndexOf("_");
                    aiCustomName = aiCustomName.Substring(0, valuePos);
                }

                Pos1CommentsPlayed = new bool[PLAYERCOMMENTSIZE];

                for (int j = 0; j < loadedFile.CharatersDialogueArray.Length; j++) {
                    if (loadedFile.CharatersDialogueArray[j].CTName == aiCustomName) {
                        playerDialoquePos1 = loadedFile.CharatersDialogueArray[j].Dialogue;
                        setupCount++;
                        break;
                    }
                }
            }
            else if (aiPos == 2) {
                if (Dealer.CardDealer.gamePlayers[i].IsHuman == false) {
                    aiCustomName = Dealer.CardDealer.gamePlayers[i].GetCutthroatName();
                    for (int j = 0; j < loadedFile.CharatersDialogueArray.Length; j++) {
                        if (loadedFile.CharatersDialogueArray[j].CTName == aiCustomName) {
                            playerDialoquePos2 = loadedFile.CharatersDialogueArray[j].Dialogue;
                            setupCount++;
                            break;
                        }
                    }
                }
            }
            else if (aiPos == 3) {
                if (!Dealer.CardDealer.gamePlayers[i].IsHuman) {
                    aiCustomName = Dealer.CardDealer.gamePlayers[i].GetCutthroatName();
                    for (int j = 0; j < loadedFile.CharatersDialogueArray.Length; j++) {
                        if (loadedFile.CharatersDialogueArray[j].CTName == aiCustomName) {
                            playerDialoquePos3 = loadedFile.CharatersDialogueArray[j].Dialogue;
                            setupCount++;
                            break;
                        }
                    }
                }
            }
            Debug.Log("aiName: " + aiCustomName + " setupCount: " + setupCount);
        }
        // One line set for the local seat plus one per AI is expected; a mismatch is only logged.
        if (setupCount != 1 + PlayerProperties.PlayerProp.NUM_AI_PLAYERS) {
            Debug.LogError("There should be setupCount : " + setupCount + " PlayerProperties.PlayerProp.NUM_AI_PLAYERS: " + PlayerProperties.PlayerProp.NUM_AI_PLAYERS);
        }
    }

    /// <summary>
    /// Gives seat 2 or seat 3 the lines of the named avatar, sizing its played flags to that line
    /// count. An id outside the player range, seat 1, or a name with no entry changes nothing.
    /// </summary>
    public void SetUpMultiPlayerDialoqueFor(int playerID, string avatarName) {
        if (playerID < 0 || playerID >= Dealer.MAXPLAYERS) {
            return;
        }
        if (avatarName.Contains("_")) {
            int valuePos = avatarName.IndexOf("_");
            avatarName = avatarName.Substring(0, valuePos);
        }
        int aiPos = 0;
        CharacterDialogueXML loadedFile = CharacterDialogueXML.Load("CharacterDialogueXML");
        aiPos = Dealer.CardDealer.gamePlayers[playerID].GuiPos;
        if (aiPos == 2) {
            for (int j = 0; j < loadedFile.CharatersDialogueArray.Length; j++) {
                if (loadedFile.CharatersDialogueArray[j].CTName == avatarName) {
                    Pos2CommentsPlayed = new bool[loadedFile.CharatersDialogueArray[j].Dialogue.Length];
                    playerDialoquePos2 = loadedFile.CharatersDialogueArray[j].Dialogue;
                    break;
                }
            }
        }
        else if (aiPos == 3) {
            for (int j = 0; j < loadedFile.CharatersDialogueArray.Length; j++) {
                if (loadedFile.CharatersDialogueArray[j].CTName == avatarName) {
                    Pos3CommentsPlayed = new bool[loadedFile.CharatersDialogueArray[j].Dialogue.Length];
                    playerDialoquePos3 = loadedFile.CharatersDialogueArray[j].Dialogue;
                    break;
                }
            }
        }
        Debug.LogWarning("SetUpMultiPlayerDialoqueFor: " + playerID + " avatarName: " + avatarName + " aiPos: " + aiPos);
    }

    /// <summary>
    /// Out-of-range indices and seats other than 1 to 3 return an empty string, which
    /// AI_SpeakComment treats as no text and so keeps the chosen emote.
    /// </summary>
    public string GetPosDialoqueAt(int dialoqueSpot, int pos) {
        Debug.Log("GetPosDialoqueAt: " + dialoqueSpot);
        if (pos == 1) {
            if (dialoqueSpot < 0 || dialoqueSpot >= playerDialoquePos1.Length) {
                return string.Empty;
            }
            else {
                return playerDialoquePos1[dialoqueSpot];
            }
        }
        else if (pos == 2) {
            if (dialoqueSpot < 0 || dialoqueSpot >= playerDialoquePos2.Length) {
                return string.Empty;
            }
            else {
                return playerDialoquePos2[dialoqueSpot];
            }
        }
        else if (pos == 3) {
            if (dialoqueSpot < 0 || dialoqueSpot >= playerDialoquePos3.Length) {
                return string.Empty;
            }
            else {
                return playerDialoquePos3[dialoqueSpot];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Loads every clip under the named Resources path for one seat and preloads its audio data.
    /// The seat's played flags are resized to the clip count, so earlier played state for that seat
    /// is lost.
    /// </summary>
    public void LoadVoiceClips(string playerName, int Pos) {
        if (Pos == 2) {
            playerPos2Clips = Resources.LoadAll<AudioClip>(playerName);
            Pos2CommentsPlayed = new bool[playerPos2Clips.Length];
            for (int i = 0; i < playerPos2Clips.Length; i++) {
                playerPos2Clips[i].LoadAudioData();
            }
        }
        else if (Pos == 3) {
            playerPos3Clips = Resources.LoadAll<AudioClip>(playerName);
            Pos3CommentsPlayed = new bool[playerPos3Clips.Length];
            for (int i = 0; i < playerPos3Clips.Length; i++) {
                playerPos3Clips[i].LoadAudioData();
            }
        }
        else if (Pos == 1) {
            playerPos1Clips = Resources.LoadAll<AudioClip>(playerName);
            Pos1CommentsPlayed = new bool[playerPos1Clips.Length];
            for (int i = 0; i < playerPos1Clips.Length; i++) {
                playerPos1Clips[i].LoadAudioData();
            }
        }
    }
    /// <summary>
    /// Voices 0 and 1 both get fresh 51-entry flags for the seat. Any other voice logs an error and
    /// leaves the flags as they were.
    /// </summary>
    public void LoadPlayerTextComments(int playerVoice, int Pos) {
        if (Pos == 2) {
            if (playerVoice == 0) {
                Pos2CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else if (playerVoice == 1) {
                Pos2CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else {
                Debug.LogError("There is no parrot!");
            }
        }
        else if (Pos == 3) {
            if (playerVoice == 0) {
                Pos3CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else if (playerVoice == 1) {
                Pos3CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else {
                Debug.LogError("There is no parrot!");
            }
        }
        else if (Pos == 1) {
            if (playerVoice == 0) {
                Pos1CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else if (playerVoice == 1) {
                Pos1CommentsPlayed = new bool[PLAYERCOMMENTSIZE];
            }
            else {
                Debug.LogError("There is no parrot!");
            }
        }
    }

    /// <summary>
    /// Random.value lies in 0 to 1 inclusive, so 0.33 returns true about a third of the time.
    /// </summary>
    private bool getRandomPercentBool(float percent) {
        float f = UnityEngine.Random.value;
        if (f <= percent) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Muting keeps both sources running, so isPlaying still holds back the queue for each clip's
    /// length.
    /// </summary>
    public void toggleVoices(bool value) {
        taunter0.mute = value;
        taunter1.mute = value;
    }

    /// <summary>
    /// Drops every queued comment and stops both sources. Bubbles already open close through their
    /// own coroutines: taunter0-based ones once playback has stopped, timed ones when their wait
    /// ends.
    /// </summary>
    public void stopVoices() {
        if (playerCommentsQue.Count > 0) {
            playerCommentsQue.Clear();
        }
        if (taunter0.isPlaying) {
            taunter0.Stop();
        }
        if (taunter1.isPlaying) {
            taunter1.Stop();
        }
    }

    /// <summary>
    /// Hides bubbles and emotes by fill amount while leaving the objects active, so the activeSelf
    /// checks that pace the queue still see them.
    /// </summary>
    public void SetSubtitles(bool subOff) {
        if (subOff) {
            LeftAdjustingChat.GetComponent<Image>().fillAmount = 0;
            RightAdjustingChat.GetComponent<Image>().fillAmount = 0;
            EmotePos2.GetComponent<Image>().fillAmount = 0;
            EmotePos3.GetComponent<Image>().fillAmount = 0;
        }
        else {
            LeftAdjustingChat.GetComponent<Image>().fillAmount = 1;
            RightAdjustingChat.GetComponent<Image>().fillAmount = 1;
            EmotePos2.GetComponent<Image>().fillAmount = 1;
            EmotePos3.GetComponent<Image>().fillAmount = 1;
        }
    }

    /// <summary>
    /// CanPlayNextComment relies on this before finishing bid comments: both bubbles and both
    /// emotes must be hidden.
    /// </summary>
    private bool AreAllBubblesClosed() {
        if (LeftAdjustingChat.activeSelf) {
            return false;
        }
        else if (RightAdjustingChat.activeSelf) {
            return false;
        }
        else if (EmotePos2.activeSelf) {
            return false;
        }
        else if (EmotePos3.activeSelf) {
            return false;
        }
        return true;
    }
}
