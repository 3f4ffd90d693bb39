/*
 * Builds a fixed table of 26 single-player achievement definitions and keeps it in a static array
 * that other code reads by index. MyAchievements is a plain serializable record. When the
 * component starts, BuildAchievements fills one record per index with a title and description.
 * Level-clear entries also get a level number and levelComplete, and count-based entries get a
 * percentID and a totalGoal. The ID_ constants name the indices of the count-based entries, so
 * they must stay in step with the switch cases.
 */
using System;
using UnityEngine;

[Serializable]
public class MyAchievements
{
    /// <summary>
    /// -1 marks an entry not tied to a level; the level-clear entries at indices 0–5 set it to 1
    /// through 6.
    /// </summary>
    public int level = -1;
    /// <summary>
    /// Target count for the progress entries, e.g. 10, 100 and 500 at indices 6–8 and 20 at index
    /// 9; it stays 0 for every other entry.
    /// </summary>
    public double totalGoal = 0;
    public bool levelComplete = false;
    public bool endOfHand = false;
    public bool endOfGame = false;
    public bool endOfTourney = false;
    public bool setBothPlayers = false;
    public bool pirateTalk = false;
    public bool jackTheLegend = false;
    public string winFirstHand = string.Empty;
    public string setPlayer1 = string.Empty;
    public string setPlayer2 = string.Empty;
    public string helpPlayerWinGame = string.Empty;
    public string helpPlayerWinTourney = string.Empty;
    public string description = string.Empty;
    public string title = string.Empty;
    public int bagOutIntWin = 0;
    public int swashBucklingSpree = 0;
    public int winDeficit = 0;
    /// <summary>
    /// Identifier string set only on the count-based entries at indices 6–9; empty on all others.
    /// </summary>
    public string percentID = string.Empty;

}

public class CTAchievement : MonoBehaviour
{
    /// <summary>
    /// BuildAchievements replaces this array each time a CTAchievement starts, so it stays null
    /// until the first Start has run.
    /// </summary>
    public static MyAchievements[]  SinglePlayerAchievements;
    /// <summary>
    /// Length of the array; valid indices run 0–25, and the switch in BuildAchievements relies on
    /// that range.
    /// </summary>
    public const int NUM_ACHIEVEMENTS = 26;
    /// <summary>
    /// Index of the Bronze Finesse entry; the Silver and Gold constants that follow are 7 and 8,
    /// matching cases 6–8 in BuildAchievements.
    /// </summary>
    public const int ID_SB_COUNT_BRONZE = 6;
    public const int ID_SB_COUNT_SILVER = 7;
    public const int ID_SB_COUNT_GOLD = 8;
    /// <summary>
    /// Index of the Bags and Beyond entry built by case 9.
    /// </summary>
    public const int ID_BAG_OUT_COUNT_BRONZE = 9;

    // Use this for initialization
    void Start ()
    {
        BuildAchievements();
    }

    private void BuildAchievements()
    {
        // Each slot gets a fresh record before the switch runs, so indices 10–21, which have no
        // case, still hold defaults: empty title and description, level -1 and goal 0.
        SinglePlayerAchievements = new MyAchievements[NUM_ACHIEVEMENTS];
        for (int i = 0; i < NUM_ACHIEVEMENTS; ++i)
        {
            SinglePlayerAchievements[i] = new MyAchievements();
            switch (i)
            {
                case 0:
                    SinglePlayerAchievements[i].title = "Viking Raiders";
                    SinglePlayerAchievements[i].description = "Defeat Ragnus and Gunder";
                    SinglePlayerAchievements[i].level = 1;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 1:
                    SinglePlayerAchievements[i].title = "Arabian Sands";
                    SinglePlayerAchievements[i].description = "Defeat the Humayra and Akil";
                    SinglePlayerAchievements[i].level = 2;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 2:
                    SinglePlayerAchievements[i].title = "Mongol Steppes";
                    SinglePlayerAchievements[i].description = "Defeat Bat-Erdene and Ganbataar";
                    SinglePlayerAchievements[i].level = 3;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 3:
                    SinglePlayerAchievements[i].title = "Aztec Jaguar";
                    SinglePlayerAchievements[i].description = "Defeat Icnoyotl and Zolin";
                    SinglePlayerAchievements[i].level = 4;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 4:
                    SinglePlayerAchievements[i].title = "Ninja Blade";
                    SinglePlayerAchievements[i].description = "Defeat Soke Rin and Ami";
                    SinglePlayerAchievements[i].level = 5;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 5:
                    SinglePlayerAchievements[i].title = "Swashbuckler";
                    SinglePlayerAchievements[i].description = "Defeat Constantos";
                    SinglePlayerAchievements[i].level = 6;
                    SinglePlayerAchievements[i].levelComplete = true;
                    break;
                case 6:
                    SinglePlayerAchievements[i].title = "Bronze Finesse";
                    SinglePlayerAchievements[i].description = "Score Finesse 10 times.";
                    SinglePlayerAchievements[i].percentID = "ACHIEVEMENT_ID_BRONZE_FINESSE";
                    SinglePlayerAchievements[i].totalGoal = 10;
                    break;
                case 7:
                    SinglePlayerAchievements[i].title = "Silver Finesse";
                    SinglePlayerAchievements[i].description = "Score Finesse 100 times.";
                    SinglePlayerAchievements[i].percentID = "ACHIEVEMENT_ID_SILVER_FINESSE";
                    SinglePlayerAchievements[i].totalGoal = 100;
                    break;
                case 8:
                    SinglePlayerAchievements[i].title = "Gold Finesse";
                    SinglePlayerAchievements[i].description = "Score Finesse 500 times.";
                    SinglePlayerAchievements[i].percentID = "ACHIEVEMENT_ID_GOLD_FINESSE";
                    SinglePlayerAchievements[i].totalGoal = 500;
                    break;
                case 9:
                    SinglePlayerAchievements[i].title = "Bags and Beyond";
                    SinglePlayerAchievements[i].description = "Bag out 20 times.";
                    SinglePlayerAchievements[i].percentID = "ACHIEVEMENT_ID_BAGS_AND_BEYOND";
                    SinglePlayerAchievements[i].totalGoal = 20;
                    break;
                // Indices 22 and 23 carry only a title and description, used as success and
                // failure messages for posting an achievement; they have no level, goal or
                // percentID.
                case 22:
                    SinglePlayerAchievements[i].title = "Achievement Posted";
                    SinglePlayerAchievements[i].description = "Your achievement was posted to Google Play Games.";
                    break;
                case 23:
                    SinglePlayerAchievements[i].title = "Achievement Not Posted";
                    SinglePlayerAchievements[i].description = "Your achievement could not be posted to Google Play Games.";
                    break;
                // Indices 24 and 25 set only a title, with no description, level or goal.
                case 24:
                    SinglePlayerAchievements[i].title = "LB";
                    break;
                case 25:
                    SinglePlayerAchievements[i].title = "FB";
                    break;
            }
        }   
    }
}
