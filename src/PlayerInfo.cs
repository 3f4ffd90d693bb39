/*
 * Holds one player's saved profile as a serializable bundle: identity, settings, progress,
 * currencies, story state and leaderboard data. It holds other serializable records
 * (CTPlayerStats, LeaderBoardSave, StoredLogInInfo, LBScoreInfo) as members. Field initializers
 * supply a new profile's defaults, and warning 414 is suppressed around the class for those inline
 * assignments.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


#region SaveAndLoadClasses
#pragma warning disable 414  //remove warning from public variable assigned inline

[System.Serializable]
public class playerInfo {

	public string myName = string.Empty;
	public string favRoomName = string.Empty;
  public string socialID; //our Facebook ID unique for each user
	public bool rateTheApp = true;
  public string systemLanguage = "English";
  public bool takeTutorial = true;
  public int singlePlayerLevel = 0;
	public int multiPlayerRank = 0;
  /// <summary>
  /// Fixed at eight entries, so any index used with it must stay below 8.
  /// </summary>
  public int[] levelAttempts =  new int[8];
  public int gameDifficulty = 1;
  /// <summary>
  /// Ten flags, all false on a new profile.
  /// </summary>
  public bool[] achievementArray = new bool[10];

  public int playCurrency = 0;
  public int vanityCurrency = 0;
  public int lastGameTypePlayed = 0;

	public float playSpeed;

	public float musicVolume;
  
  public short versionflag;
  public bool mainMenuHelp = false;
  public bool cutthroatMenuHelp = false;
  public bool resetHelpMenus;
  public bool highlightPlayable;
  public bool gameMuted = false;
  public bool effectsMuted = false;
  public bool voiceMuted = false;
  public bool musicMuted = false;
  public bool fastBid = false;
  public bool fastPlay = false;
  public bool simpleGUI = false;
  public byte AI_Chatter_level = 0;
  public bool doubleTap = false;
	public bool turnoffSubtitles = false;
  public bool adsRemoved = false;
  public bool customGameUnlocked = false;
  public bool customGamePurchased = false;
  public bool continueStory = false;
  public bool grandfather = false;
  public bool skipAuthentication = false;

  public float lb_bombTimer;

 
  public bool shouldShowUnityAd = false;

  //Story Mode:
  public int[] cardQuestStates;
  /// <summary>
  /// Not initialized here, so it is null until something assigns it.
  /// </summary>
  public Dictionary<string, PlayerProperties.QuestState> storyEventStates; //persistent data for story events

  /// <summary>
  /// Created inline along with lbsave below, so these nested records exist on a new profile without
  /// a separate setup step.
  /// </summary>
  public CTPlayerStats myStats = new CTPlayerStats();
  public LeaderBoardSave lbsave = new LeaderBoardSave();

  //leader board hands and scores
  public string[] offlineAchievements;
  public string[] offlineTourneyScores;
  public LBScoreInfo lbScoreInfo;
  public int leaderBoardVictoryTokens = 0;
  
  /// <summary>
  /// Four name slots, each null until set.
  /// </summary>
  public string[] leaderBoardNameWins = new string[4];

  public long[] gameLBScores;
  public long[] handLBScores;

  public int leaderboardHands = 0;
  public int leaderBoardWins = 0;
	public long leaderBoardHighScore = 0;

  public  StoredLogInInfo storedLogIn = new StoredLogInInfo();
	
}

#pragma warning restore 414
#endregion SaveAndLoadClasses
