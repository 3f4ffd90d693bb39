using UnityEngine;

/// <summary>
/// The leaderboard tourneys: the tourney level being played, its table rules and the posting of
/// its scores. Kept across scenes, since the lobby starts the tourney and the table reports it; a
/// copy that arrives with a later scene removes itself.
/// </summary>
public class LeaderBoardUI : MonoBehaviour
{
    public static LeaderBoardUI LB;

    public enum TourneyLevel { TOURNEYLEVEL_SWABS, TOURNEYLEVEL_BUCCANEERS, TOURNEYLEVEL_CAPTAINS }

    public static TourneyLevel MyTourneyLevel = TourneyLevel.TOURNEYLEVEL_SWABS;

    public static string SwabLBBest = "SwabsBest";
    public static string SwabLBAverage = "SwabsAverage";
    public static string BuccaneerLBBest = "BuccaneersBest";
    public static string BuccaneerLBAverage = "BuccaneersAverage";
    public static string CaptainsLBBest = "CaptainsBest";
    public static string CaptainsLBAverage = "CaptainsAverage";

    void Awake()
    {
        if (LB != null && LB != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        LB = this;
        DontDestroyOnLoad(gameObject);
        Debug.Log("LeaderBoardUI is Awake");
    }

    /// <summary>
    /// Posts a score to its board. A score that cannot be posted (not signed in, or refused) is
    /// queued in the profile for SocialAPI to send later; saveProfile stores the profile after the
    /// last score of a tourney.
    /// </summary>
    public void ReportScore(long score, string board, bool saveProfile)
    {
        Debug.Log("ReportScore: " + score + " to " + board);
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, board, (bool success) =>
            {
                if (!success)
                {
                    PlayerProperties.PlayerProp.AddOfflineTourneyScores(board, score);
                }
            });
        }
        else
        {
            PlayerProperties.PlayerProp.AddOfflineTourneyScores(board, score);
        }
        if (saveProfile)
        {
            PlayerProperties.PlayerProp.SavePlayerInfo();
        }
    }

    public string GetLBName()
    {
        if (MyTourneyLevel == TourneyLevel.TOURNEYLEVEL_CAPTAINS)
        {
            return "Captains";
        }
        else if (MyTourneyLevel == TourneyLevel.TOURNEYLEVEL_BUCCANEERS)
        {
            return "Buccaneers";
        }
        return "Swabs";
    }

    /// <summary>
    /// A tourney level button: a new tourney at that level against two different characters drawn
    /// at random, which the dealer picker then reveals. Set up for single player and loaded as
    /// LobbyButtons.loadLeaderBoardGame loads a saved tourney.
    /// </summary>
    public void StartLeaderBoardGame(int level)
    {
        string[] names = { CharacterNames.Name1Level0, CharacterNames.Name2Level0, CharacterNames.Name1Level1, CharacterNames.Name2Level1,
            CharacterNames.Name1Level2, CharacterNames.Name2Level2, CharacterNames.Name1Level3, CharacterNames.Name2Level3,
            CharacterNames.Name1Level4, CharacterNames.Name2Level4, CharacterNames.Name1Level5, CharacterNames.Name2Level5,
            CharacterNames.Name1Level6, CharacterNames.Name2Level6 };
        int first = Random.Range(0, names.Length);
        PlayerProperties.PlayerProp.setupTableCustomNames(names[first], names[(first + Random.Range(1, names.Length)) % names.Length]);
        CTLobbyManager.LM.SetUpPhotonForSinglePlayer();
        setupTableLeaderBoardGame(level, true);
        PlayerProperties.PlayerProp.GameInitiated = true;
        LobbyButtons.LB.LoadScene("ChooseDealer");
    }

    /// <summary>
    /// Sets the Dealer rules of a tourney level: every level plays to 300 with the clubs and
    /// diamonds jacks worth 10 and 5 bags costing 50; Buccaneers add the hearts jack (takes a bag
    /// off) and a third jack; Captains play to 500 with 10 bags costing 100 and blind six unlimited.
    /// A new tourney also starts its leaderboard records in the profile.
    /// </summary>
    public void setupTableLeaderBoardGame(int level, bool newGame)
    {
        MyTourneyLevel = (TourneyLevel)level;
        PlayerProperties.PlayerProp.LBSave.leaderBoardlevel = level;

        Dealer.WINNING_SCORE = 300;
        Dealer.WINNING_HANDS = 0;
        Dealer.DOUBLIN_WINS = 3;
        Dealer.MAX_BAGS = 5;
        Dealer.BAGOUT_PENALTY = -50;
        Dealer.CATCH_BAG_PENALTY = -10;
        Dealer.BAGS_ADD_NEGATIVE_SCORE = false;
        Dealer.CATCH_AWARD_MAX = 10;
        Dealer.CATCH_AWARD_NAME0 = "Jack_Clubs";
        Dealer.CATCH_AWARD_NAME1 = "Jack_Diamonds";
        Dealer.LOSE_BAG_NAME0 = "null";
        Dealer.LOSE_BAG_AWARD = 0;
        Dealer.MAX_JACKS = 2;
        Dealer.MAX_BLIND6 = 1;
        Dealer.BLIND_SIX_MIN = 50;
        if (MyTourneyLevel >= TourneyLevel.TOURNEYLEVEL_BUCCANEERS)
        {
            Dealer.LOSE_BAG_NAME0 = "Jack_Hearts";
            Dealer.LOSE_BAG_AWARD = -1;
            Dealer.MAX_JACKS = 3;
        }
        if (MyTourneyLevel == TourneyLevel.TOURNEYLEVEL_CAPTAINS)
        {
            Dealer.WINNING_SCORE = 500;
            Dealer.MAX_BAGS = 10;
            Dealer.BAGOUT_PENALTY = -100;
            Dealer.MAX_BLIND6 = 0;
        }

        if (newGame)
        {
            PlayerProperties.PlayerProp.ResetLeaderBoardGame();
            PlayerProperties.PlayerProp.SetUpLeaderBoardItems();
        }
        Debug.Log("setupTableLeaderBoardGame: " + GetLBName() + " newGame: " + newGame);
    }
}
