/*
 * Decides the end-of-game story-quest outcomes in single player and the win-streak statistic and
 * currency awards in multiplayer, and also keeps last-to-play seat order, last-trick card icons
 * and AI comment choices. CheckEndGameRewards is the entry point. In multiplayer it calls
 * GiveOutMultiplayerAwards. In single player it calls CheckQuestsCompleted, which loads the events
 * through GetChapterEvents, writes quest states into PP and queues page text into the shared
 * StoryBoard.QUEST_STRINGS through stackQuestStories. It then shows either the lose ending or the
 * story board, passing the value from GetRateAppValue. CheckEndGameRewards reads the queue count
 * only after CheckQuestsCompleted has rebuilt it, so the two must run in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Returns true only when the player made their bid. Then any one of these is enough: no bags
    /// this hand; exactly one bag and a catch award; exactly one bag and at least one tourney
    /// opponent who missed their bid; or two or more opponents who missed. For example, two bags
    /// with one opponent who missed gives false, and two bags with two such opponents gives true.
    /// </summary>
    private bool CheckForSwashbuckleAI(int playerID)
    {
        if (dealer.gamePlayers[playerID].hasMadeBidFinal())
        {
            bool hasCatch = dealer.gamePlayers[playerID].hasCatchAward();
            if (dealer.gamePlayers[playerID].GetBagsThisHand <= 0)
            {
                return true;
            }
            else if (dealer.gamePlayers[playerID].GetBagsThisHand == 1 && hasCatch)
            {
                return true;
            }
            else
            {
                // Counts the tourney opponents who did not make their bid. Only this count feeds
                // the last two rules.
                int sandbaggers = 0;
                for (int i = 0; i < dealer.gamePlayers[playerID].tourneyOpponents.Length; i++)
                {
                    if (!dealer.gamePlayers[playerID].tourneyOpponents[i].hasMadeBidFinal())
                    {
                        sandbaggers++;
                    }
                }
                if (dealer.gamePlayers[playerID].GetBagsThisHand == 1 && sandbaggers >= 1)
                {
                    return true;
                }
                else if (sandbaggers > 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Random.value lies in the inclusive range 0 to 1, so this gives true about half the time.
    /// </summary>
    private bool getRandomTrueFalse()
    {
        if (UnityEngine.Random.value >= 0.5f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// In single player, muted voice without subtitles always blocks a comment, and fast play
    /// blocks about half of them. Retorts also need at least three cards played, and bag-dump
    /// taunts pass about a quarter of the time. Any other taunt type, including the default, passes
    /// once the single-player filters allow it. For example, in single player with fast play on, a
    /// dump-bag taunt gets through about 0.5 × 0.25 = 12.5% of the time.
    /// </summary>
    private bool ShouldMakeComment(PlayerTaunts.TauntType taunt = PlayerTaunts.TauntType.NO_TAUNTTYPE)
    {

        if (PlayerProperties.SINGLE_PLAYER)
        {
            if (PlayerProperties.VOICEMUTED && !PlayerProperties.SUBTITLESON)
            {
                return false;
            }
            if (PlayerProperties.FASTPLAY && UnityEngine.Random.value >= 0.5f)
            {
                return false;
            }
        }

        if (taunt == PlayerTaunts.TauntType.TAUNTTYPE_RETORT)
        {
            if (Num_Cards_Played < 3)
            {
                return false;
            }
        }
        else if (taunt == PlayerTaunts.TauntType.TAUNTTYPE_DUMP_BAG)
        {
            if (UnityEngine.Random.value >= 0.25f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the first player at GUI position 2, whether that player is human or AI. When no
    /// player sits there it logs an error and returns null, so callers must check the result.
    /// </summary>
    Player getAIPlayerPos2()
    {
		
		foreach(Player player in dealer.gamePlayers) {
            if (player.GuiPos == 2)
            {
                return player;
            }
		}
		Debug.LogError ("AI found at pos 2");

		return null;
	}

	/// <summary>
	/// Returns the first non-human player whose GUI position differs from pos, in the iteration
	/// order of gamePlayers. When more than one AI qualifies, that order decides which one is
	/// returned. When none qualifies, it returns null.
	/// </summary>
	Player getOtherAIPlayerPos(int pos){
		foreach(Player player in dealer.gamePlayers) {
			if (player.IsHuman == false && player.GuiPos != pos)
            {
                return player;
            }

		}
		Debug.LogError ("No AI getOtherAIPlayerPos");
		return null;
	}

	/// <summary>
	/// Matches any player, human or AI, by GUI position. It returns null after an error log when
	/// the seat is empty.
	/// </summary>
	Player GetPlayerAtPos(int pos){
		foreach(Player player in dealer.gamePlayers) {
            if (player.GuiPos == pos)
            {
                return player;
            }

		}
		Debug.LogError ("AI found at pos 2");
		return null;
	}

	/// <summary>
	/// Matches on GetID rather than on the index in gamePlayers, so it still works if IDs and
	/// indices differ. It returns null when no player has the ID.
	/// </summary>
	Player GetPlayerByID(int playerID){
		foreach(Player player in dealer.gamePlayers) {
            if (player.GetID == playerID)
            {
                return player;
            }

		}
		Debug.LogError ("did not find player id GetPlayerByID");
		return null;
	}

	public void resetLevelQuests(){
		PP.resetLevelQuests ();
	}

	/// <summary>
	/// Same lookup as for position 2, but for GUI position 3. It also returns null when the seat is
	/// empty.
	/// </summary>
	Player getAIPlayerPos3()
	{

		foreach (Player player in dealer.gamePlayers)
		{
			if (player.GuiPos == 3)
			{
				return player;
			}

		}
		Debug.LogError ("AI found at pos 3");
		return null;
	}

	// used in audition for settings the end game story results
	public void DebugSimulateGameOver(int win){
		// Passes win unchanged to the shared PlayerProperties instance. No game state here is read
		// or changed.
		PlayerProperties.PlayerProp.ChangePlayerStoryLevel (win);
	}

    /// <summary>
    /// Needs WinningPlayer to be set and returns early without it. A local win short of
    /// DOUBLIN_WINS changes nothing. Only a local hustle win increments the streak, pushes it,
    /// checks daily achievements and adds ranked currency.
    /// </summary>
    public void GiveOutMultiplayerAwards()
    {
        if (WinningPlayer == null)
        {
            Debug.LogError("There needs to be an Winnginplayer");
            return;
        }
        // The Player only gets awards if the player WINS
        if (WinningPlayer.GetID == dealer.DEALER_LOCALPLAYERID)
        {
            // check to see if this multiplayer game is a HUSTLE win WINNING 2-0
            if (WinningPlayer.getDoublins() >= Dealer.DOUBLIN_WINS)
            {
                // Win Streak add a count
                PlayerProperties.PlayerProp.myStats.streakWins++;
                // Trace from 0: the first win makes 1, which is odd, so it becomes 2 before the
                // push. The next win makes 3, then 4.
                Debug.Log("PlayerProperties.PlayerProp.myStats.streakWins: " + PlayerProperties.PlayerProp.myStats.streakWins);
                // Each win adds 2 to the count, so 1 becomes 2 and 3 becomes 4; a win that leaves
                // an odd count (no ranked purchase marked the match) adds the other 1 as well.
                if (PlayerProperties.PlayerProp.myStats.streakWins % 2 == 0)
                {
                    PlayFabControls.PFC.UpdatePlayerStatistic(PlayerProperties.PlayerProp.myStats.streakWins, "SW");
                }
                else
                {
                    // Reached when the incremented count is odd, such as 1 or 3. It becomes 2 or
                    // 4 before being pushed, so the "SW" statistic only ever receives even values
                    // here.
                    PlayerProperties.PlayerProp.myStats.streakWins++;
                    PlayFabControls.PFC.UpdatePlayerStatistic(PlayerProperties.PlayerProp.myStats.streakWins, "SW");
                }
                // check for daily ach complete
                PlayFabControls.PFC.CheckUserDailyAchs(true);
                // add the cash awards
                PlayFabControls.PFC.AddRankedAwardPlayCurrency();
            }           
        }
        else
        {
            //The other players LOSE, they don't get any awards and LOSE their streak wins
            PlayerProperties.PlayerProp.myStats.streakWins = 0;
            // This branch covers every game the local player did not win, with or without a hustle
            // win. The streak is cleared both locally and in the "SW" statistic.
            PlayFabControls.PFC.UpdatePlayerStatistic(0, "SW");
        }
    }

    public void SetUpMultiplayerRewardPanel(string rewardType, int awardBonus, int awardTotalAmount)
    {
        // find what the player earned and fill in correct text set first
        SummaryPanel.GetComponent<Summary>().ShowRewardPanelAtSummary(rewardType, awardBonus, awardTotalAmount);
    }

    /// <summary>
    /// Works out the hustle flag and GameWinnerID from WinningPlayer. When WinningPlayer is null,
    /// GameWinnerID keeps whatever value it already held, and that older value drives the local win
    /// count below. In single player, CheckQuestsCompleted rebuilds QUEST_STRINGS before the count
    /// check at the end, so the story upload happens only when this game queued some text.
    /// </summary>
    public void CheckEndGameRewards()
	{
        bool hustlewin = false;
        if (WinningPlayer != null)
        {
            if(WinningPlayer.getDoublins() >= Dealer.DOUBLIN_WINS)
            {
                hustlewin = true;
            }
            GameWinnerID = WinningPlayer.getID();
        }

        if (!PlayerProperties.SINGLE_PLAYER)
        {
            GiveOutMultiplayerAwards();
        }
        else
        {
            if (Dealer.CardDealer.DEALER_LOCALPLAYERID == GameWinnerID)
            {
                // Every local win counts as a game win. A local hustle win counts as a tourney win
                // as well.
                PlayerProperties.PlayerProp.myStats.gameWins++;
                if (hustlewin)
                {
                    PlayerProperties.PlayerProp.myStats.tourneyWins++;
                }
            }
            CheckQuestsCompleted();
            if (hustlewin)
            {
                // ChangeStoryLevelCompletes runs after CheckQuestsCompleted, which has already
                // called GetRateAppValue. The rate value therefore sees the completion count as it
                // stood before this call. A null or empty reward string shows no panel.
                string rewardsString = PP.ChangeStoryLevelCompletes(PP.currentTableLevel);
                if (!String.IsNullOrEmpty(rewardsString))
                {
                    SummaryPanel.GetComponent<Summary>().ShowRewardPanelAtSummary(rewardsString,0,0);
                }
            }
            else if (StoryBoard.QUEST_STRINGS.Count > 0)
            {
                PlayFabControls.PFC.UpdatePlayerStory();
            }
        }
    }

    public bool CheckShowStoryBoard()
    {
        return StoryBoardPanel.GetComponent<StoryBoard>().ShouldShowStoryBoard();
    }

	/// <summary>
	/// Walks the non-intro events in file order. Only the first event at the current table level
	/// that passes canDoQuest and its prerequisites, and whose rule reaches an outcome, sets
	/// questFoundCurrent. After that, later events at the same level can only become QUEST_MISSED.
	/// Events at other levels are never changed. A successful outcome is stored as QUEST_COMPLETE
	/// when the local player won and QUEST_COMPLETE_LOST otherwise, and each decided outcome queues
	/// its pages.
	/// </summary>
	public void CheckQuestsCompleted()
	{
        bool hustlewin = false;
        int gameWinScore = 0;
        if (WinningPlayer != null)
        {
            gameWinScore = WinningPlayer.getPlayerScore();
            if (WinningPlayer.getDoublins() >= Dealer.DOUBLIN_WINS)
            {
                hustlewin = true;
            }
            GameWinnerID = WinningPlayer.getID();
        }

        Player localPlayer = GetLocalHumanPlayer();
        int localPlayerScore = localPlayer.getPlayerScore();
        bool gameWin = (WinningPlayer == localPlayer);
        // The event order matters, because the first event that reaches an outcome claims the
        // level.
        List<sideQuestPages> storyEvents = GetChapterEvents();
        // A fresh queue is created on every call, so pages from earlier games are dropped before
        // this game's pages are added.
        StoryBoard.QUEST_STRINGS = new Queue<string>();
        
	    bool questFoundCurrent = false;
        for (int i = 0; i < storyEvents.Count; i++)
        {
            // Enum.Parse throws ArgumentException when the StoryLevel text is not a member of
            // PlayerProperties.StoryLevel. That stops the whole evaluation.
            PlayerProperties.StoryLevel storyLevel = (PlayerProperties.StoryLevel)Enum.Parse(typeof(PlayerProperties.StoryLevel), storyEvents[i].StoryLevel);
            // Quest events have current story level match
            bool introEvent = (storyEvents[i].PrereqQuest == "INTRO");
            if (!questFoundCurrent && (int)storyLevel == PP.currentTableLevel && !introEvent)
            {
                if (PP.canDoQuest(storyEvents[i].EventID))
                {
                    // check PrereqQuest
                    if (storyEvents[i].PrereqQuest == "NONE"
                         || PP.isQuestCompletedSuccessful(storyEvents[i].PrereqQuest)
                         || (storyEvents[i].PrereqOrQuest != "NONE" && PP.isQuestCompletedSuccessful(storyEvents[i].PrereqOrQuest)))
                    {
                        // Applies only to hustle wins. Without a hustle win, an event with a
                        // tourney winner name falls through to the later branches of this chain.
                        if (hustlewin && storyEvents[i].TourneyWinnerName != "NOPLAYER")
                        {

                            if (WinningPlayer.GetCutthroatName() == storyEvents[i].TourneyWinnerName)
                            {
                                // A deficit limit applies only when the named character beat the
                                // local player. Example: winner 500 and local 440 with iMinDeficit
                                // 100 gives a gap of 60, so the quest completes. Local 350 gives a
                                // gap of 150, so it fails.
                                if (WinningPlayer != localPlayer && storyEvents[i].iMinDeficit != -1)
                                {
                                    if (gameWinScore - localPlayerScore <= storyEvents[i].iMinDeficit)
                                    {
                                        if (WinningPlayer == localPlayer)
                                        {
                                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                        }
                                        else
                                        {
                                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                        }
                                        
                                        Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                                        stackQuestStories(true, gameWin, storyEvents[i]);
                                        questFoundCurrent = true;

                                    }
                                    else
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_FAILED);
                                        stackQuestStories(false, gameWin, storyEvents[i]);
                                        questFoundCurrent = true;
                                        Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_Failed");
                                    }
                                }
                                else
                                {
                                    // Reached when the local player is the winner or when no
                                    // deficit limit is set (-1). Either way the quest succeeds.
                                    if (WinningPlayer == localPlayer)
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                    }
                                    else
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                    }                                    
                                    Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                                    stackQuestStories(true, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;
                                }

                            }
                            else // hustle win, but not correct character win
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_FAILED);
                                stackQuestStories(false, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                                Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_Failed");
                            }

                             // hustle win TOURNEYWINNERNAME
                        }
                        else if (hustlewin && storyEvents[i].TourneyLoserName != "NOPLAYER")
                        {

                            if (WinningPlayer.GetCutthroatName() != storyEvents[i].TourneyLoserName)
                            {
                                if (WinningPlayer == localPlayer)
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                }
                                Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                                stackQuestStories(true, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                            }
                            else // hustle win, but not correct character loses
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_FAILED);
                                stackQuestStories(false, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                                Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_Failed");
                            }

                            // hustle win TOURNEYLOSERNAME
                        }
                        else if (hustlewin && storyEvents[i].bCompleteTourney)
                        {
                            if ("SINGLEPLAYER" == storyEvents[i].WinningPlayerName)
                            {
                                if (gameWin)
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                    Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                                    stackQuestStories(true, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;

                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_FAILED);
                                    stackQuestStories(false, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;
                                    Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_Failed");
                                }

                            }
                            else // hustle win TOURNAMENTWINNER only
                            {
                                if (WinningPlayer == localPlayer)
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                }
                                Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                                stackQuestStories(true, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                            }

                        }
                        else if (storyEvents[i].WinningPlayerName != "NOPLAYER" && WinningPlayer.GetCutthroatName() == storyEvents[i].WinningPlayerName)
                        {
                            // If the local player is the winner, the gap is 0. That passes any
                            // limit of 0 or more.
                            if (storyEvents[i].iMinDeficit > -1)
                            {
                                if (gameWinScore - localPlayerScore <= storyEvents[i].iMinDeficit)
                                {
                                    if (WinningPlayer == localPlayer)
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                    }
                                    else
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                    }
                                    Debug.Log("checkQuestsCompleted WinningPlayerName: " + storyEvents[i].Name + " QUEST_COMPLETE");
                                    stackQuestStories(true, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;
                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_FAILED);
                                    Debug.Log("checkQuestsCompleted WinningPlayerName: " + storyEvents[i].Name + " QUEST_FAILED");
                                    stackQuestStories(false, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;
                                }

                            }
                            else
                            {
                                if (WinningPlayer == localPlayer)
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                }
                                Debug.Log("checkQuestsCompleted WinningPlayerName: " + storyEvents[i].Name + " QUEST_COMPLETE");
                                stackQuestStories(true, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                            }
                        }
                        else if(storyEvents[i].LosingPlayerName != "NOPLAYER" && WinningPlayer.GetCutthroatName() != storyEvents[i].LosingPlayerName){
                            if (WinningPlayer == localPlayer)
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                            }
                            else
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                            }
                            Debug.Log("checkQuestsCompleted Name: " + storyEvents[i].Name + " QUEST_COMPLETE");

                            stackQuestStories(true, gameWin, storyEvents[i]);
                            questFoundCurrent = true;
                        }
                        else if (storyEvents[i].bContinueStory)
                        {
                            if (WinningPlayer == localPlayer)
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                            }
                            else
                            {
                                PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                            }
                            Debug.Log("checkQuestsCompleted bContinueStory: " + storyEvents[i].Name + " QUEST_COMPLETE");

                            stackQuestStories(true, gameWin, storyEvents[i]);
                            questFoundCurrent = true;
                        }
                        else if (storyEvents[i].iRequiredGames > 0)
                        {

                            if (Dealer.CardDealer.GAMESPLAYED >= storyEvents[i].iRequiredGames)
                            {
                                if (storyEvents[i].iRequiredWins > 0)
                                {
                                    if (localPlayer.getDoublins() >= storyEvents[i].iRequiredWins)
                                    {
                                        if (WinningPlayer == localPlayer)
                                        {
                                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                        }
                                        else
                                        {
                                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                        }
                                        Debug.Log("checkQuestsCompleted iRequiredGames && iRequiredWins: " + storyEvents[i].Name + " QUEST_COMPLETE Dealer.CardDealer.GAMESPLAYED:" + Dealer.CardDealer.GAMESPLAYED);
                                        stackQuestStories(true, gameWin, storyEvents[i]);
                                        questFoundCurrent = true;
                                    }
                                }
                                else
                                {
                                    if (WinningPlayer == localPlayer)
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                    }
                                    else
                                    {
                                        PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                    }
                                    Debug.Log("checkQuestsCompleted iRequiredGames: " + storyEvents[i].Name + " QUEST_COMPLETE Dealer.CardDealer.GAMESPLAYED:" + Dealer.CardDealer.GAMESPLAYED);
                                    stackQuestStories(true, gameWin, storyEvents[i]);
                                    questFoundCurrent = true;
                                }
                            }

                        }
                        else if (storyEvents[i].iRequiredWins > 0)
                        {
                            if (localPlayer.getDoublins() >= storyEvents[i].iRequiredWins)
                            {
                                if (WinningPlayer == localPlayer)
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE);
                                }
                                else
                                {
                                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_COMPLETE_LOST);
                                }
                                Debug.Log("checkQuestsCompleted iRequiredGames && iRequiredWins: " + storyEvents[i].Name + " QUEST_COMPLETE Dealer.CardDealer.GAMESPLAYED:" + Dealer.CardDealer.GAMESPLAYED);
                                stackQuestStories(true, gameWin, storyEvents[i]);
                                questFoundCurrent = true;
                            }

                        }
                        else if (storyEvents[i].bOneShot)
                        {
                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_MISSED);
                            Debug.Log("checkQuestsCompleted bOneShot: " + storyEvents[i].Name + " QUEST_MISSED");

                        }
                        else if (storyEvents[i].QuestMakesInvalid != "NONE" && PP.isQuestCompletedSuccessful(storyEvents[i].QuestMakesInvalid))
                        {
                            PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_MISSED);
                            Debug.Log("checkQuestsCompleted QuestMakesInvalid: " + storyEvents[i].Name + " QUEST_MISSED");
                        }
                    }
                } // canDoQuest
            }
            else if (questFoundCurrent && (int)storyLevel == PP.currentTableLevel)
            {
                if (storyEvents[i].bOneShot)
                {
                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_MISSED);
                    Debug.Log("checkQuestsCompleted bOneShot: " + storyEvents[i].Name + " QUEST_MISSED");
                }
                else if (storyEvents[i].QuestMakesInvalid != "NONE" && PP.isQuestCompletedSuccessful(storyEvents[i].QuestMakesInvalid))
                {
                    PP.setQuestState(storyEvents[i].EventID, PlayerProperties.QuestState.QUEST_MISSED);
                    Debug.Log("checkQuestsCompleted QuestMakesInvalid: " + storyEvents[i].Name + " QUEST_MISSED");
                }
            }
        } // for end


        M_ReadyForReset = 0;
        // A hustle win by an AI always shows the lose ending, even if pages were queued. A game
        // that queued no pages and ended in no AI hustle win shows neither the ending nor the
        // story board.
        if (hustlewin && !WinningPlayer.IsHuman)
        {
            // The Player loses AGAINST an AI, check for ending
            Tutorial.tutorialPanel.DisplayLoseEnding();

        }
        else if (StoryBoard.QUEST_STRINGS.Count > 0)
        {
            // SaveForChooseDealer runs only when the tourney is still going, before the story
            // board opens.
            if (!hustlewin)
            {
                SaveForChooseDealer();
            }
            StoryBoardPanel.GetComponent<StoryBoard>().setupStoryBoard(hustlewin, false, GetRateAppValue(hustlewin));
		}
        Debug.Log("StoryBoard.QUEST_STRINGS.Count : " + StoryBoard.QUEST_STRINGS.Count);
	}

    /// <summary>
    /// Loads "CT_Story_Events" on every call and keeps the file order, which the first-match rule
    /// in CheckQuestsCompleted depends on. Events whose prerequisite is "INTRO" are left out.
    /// </summary>
    public List<sideQuestPages> GetChapterEvents()
    {
        sideQuestBook cardQuestCollection = sideQuestBook.Load("CT_Story_Events");
        
        List<sideQuestPages> returnList = new List<sideQuestPages>();
        for (int i = 0; i < cardQuestCollection.SideQuestPages.Length; i++)
        {
            if (cardQuestCollection.SideQuestPages[i].PrereqQuest != "INTRO")
            {                
                returnList.Add(cardQuestCollection.SideQuestPages[i]);
            }
        }
        Debug.Log("cardQuestCollection.SideQuestPages: " + cardQuestCollection.SideQuestPages.Length + " returnList: " + returnList.Count);

        return returnList;
    }

    /// <summary>
    /// Returns -1 unless the game is over and the rate-the-app setting is on. With zero completions
    /// of the current level, it returns 0 at level 4, 1 at level 6 and -1 elsewhere. Otherwise it
    /// returns 2 when the level is above 1 and the completions are a non-zero multiple of 4.
    /// Example: level 3 with 8 completions gives 2, and with 5 completions gives -1.
    /// </summary>
    int GetRateAppValue(bool over)
    {
        int rateApp = -1;
        if (over && PlayerProperties.RATETHEAPP)
        {

            if (PlayerProperties.PlayerProp.levelCompletes[PlayerProperties.PlayerProp.currentTableLevel] == 0)
            {
                // to rank the app in story mode
                if (PlayerProperties.PlayerProp.currentTableLevel == 4)
                {
                    rateApp = 0;
                }
                else if (PlayerProperties.PlayerProp.currentTableLevel == 6)
                {
                    rateApp = 1;
                }
            }
            else
            {
                // to rank the app when player doing well
                if (PlayerProperties.PlayerProp.currentTableLevel > 1 && PlayerProperties.PlayerProp.levelCompletes[PlayerProperties.PlayerProp.currentTableLevel] > 0 && PlayerProperties.PlayerProp.levelCompletes[PlayerProperties.PlayerProp.currentTableLevel] % 4 == 0)
                {
                    rateApp = 2;
                }
            }

            Debug.Log("))))))))))))))))))))))))))))))))): " + rateApp + " PlayerProperties.PlayerProp.currentTableLevel: " + PlayerProperties.PlayerProp.currentTableLevel + " levelCompletes: " + PlayerProperties.PlayerProp.levelCompletes[PlayerProperties.PlayerProp.currentTableLevel]);
        }
        return rateApp;

    }

    /// <summary>
    /// Enqueues the array back to front, so ["a","b","c"] is dequeued as c, b, a.
    /// </summary>
    void stackQuestStories(string[] addString)
	{
		for (int i = addString.Length - 1; i >= 0; i--)
		{
			StoryBoard.QUEST_STRINGS.Enqueue (addString[i]);
		}
	}

	/// <summary>
	/// Picks the win or lose music and intro from gameWin, and the page set from questComplete. The
	/// intro is joined only to the first page. Example: a win with intro "X" and complete pages
	/// ["A","B"] queues "XA" then "B". An empty page array queues nothing, so the intro is lost. A
	/// null intro passes the empty-string check, and joining null adds no text.
	/// </summary>
	void stackQuestStories(bool questComplete, bool gameWin, sideQuestPages SideQuestPages, bool debug = false)
	{
        string mssgString = string.Empty;
        if (gameWin)
        {
            StoryBoardPanel.GetComponent<StoryBoard>().setMusicPath(SideQuestPages.winMusicPath);
        }else
        {
            StoryBoardPanel.GetComponent<StoryBoard>().setMusicPath(SideQuestPages.loseMusicPath);
        }

            if (gameWin && SideQuestPages.WinIntroText != string.Empty){
            mssgString = SideQuestPages.WinIntroText;
        }else if (!gameWin && SideQuestPages.LoseIntroText != string.Empty)
        {
            mssgString = SideQuestPages.LoseIntroText;
        }

        if (questComplete)
        {
            
            for (int i = 0; i < SideQuestPages.CompleteStoryTexts.Length; i++)
            {
                if (i == 0)
                {
                    StoryBoard.QUEST_STRINGS.Enqueue(mssgString + SideQuestPages.CompleteStoryTexts[i]);
                }
                else
                {
                    StoryBoard.QUEST_STRINGS.Enqueue(SideQuestPages.CompleteStoryTexts[i]);                    
                }
            }
        }
        else
        {
            
            for (int i = 0; i < SideQuestPages.FailedStoryTexts.Length; i++)
            {
                if (i == 0)
                {
                    StoryBoard.QUEST_STRINGS.Enqueue(mssgString + SideQuestPages.FailedStoryTexts[i]);
                }
                else
                {
                    StoryBoard.QUEST_STRINGS.Enqueue(SideQuestPages.FailedStoryTexts[i]);                    
                }
            }
        }


	}

	/// <summary>
	/// For the three-seat game, given the leader's ID it sets the last seat to (leader + 2) % 3 and
	/// the middle seat to (leader + 1) % 3. Example: leader 1 gives last 0 and middle 2. Indices
	/// into gamePlayers are treated as player IDs. Any other value keeps iPlayer as passed and uses
	/// index 0 for the middle seat.
	/// </summary>
	public void setLastPlay(int iPlayer)
	{
		int idModifier = 0;
		switch (iPlayer)
		{
		case 0:
			idModifier = 1;
			iPlayer = 2;
			break;
		case 1:
			idModifier = 2;
			iPlayer = 0;
			break;
		case 2:
			idModifier = 0;
			iPlayer = 1;
			break;

		default:
			Debug.LogError ("No Last player set");
			break;
		}

		LastPlayerID = iPlayer;
		LastPlayer = dealer.gamePlayers [LastPlayerID];
        MidPlayer = dealer.gamePlayers[idModifier];
        foreach (Player player in dealer.gamePlayers)
        {
            if (player.getID() == iPlayer)
			{
				player.setLastPlayer (true);
			}
			else
			{
				player.setLastPlayer (false);
			}
		}
	}

    /// <summary>
    /// The four-seat version: last is (leader + 3) % 4 and MidPlayer is (leader + 2) % 4. Example:
    /// leader 2 gives last 1 and MidPlayer 0.
    /// </summary>
    public void setLastPlayPartner(int iPlayer)
    {
        int idModifier = 0;
        switch (iPlayer)
        {
            case 0:
                idModifier = 2;
                iPlayer = 3;
                break;
            case 1:
                idModifier = 3;
                iPlayer = 0;
                break;
            case 2:
                idModifier = 0;
                iPlayer = 1;
                break;
            case 3:
                idModifier = 1;
                iPlayer = 2;
                break;
            default:
                Debug.LogError("No Last player set");
                break;
        }

        LastPlayerID = iPlayer;
        LastPlayer = dealer.gamePlayers[LastPlayerID];
        MidPlayer = dealer.gamePlayers[idModifier];
        foreach (Player player in dealer.gamePlayers)
        {
            if (player.getID() == iPlayer)
            {
                player.setLastPlayer(true);
            }
            else
            {
                player.setLastPlayer(false);
            }
        }
    }

    // this is when playing a match again, game has already be set up, but cards have been removed from hands
    public void LoadGamePlayOrder()
	{
		PlayerCard card = getLeadCard ();
		int idModifier = 0;
		if (card != null) 
		{
			int iPlayer = card.getOwnerID ();
			switch (iPlayer)
			{
			case 0:
				idModifier = 1;
				iPlayer = 2;
				break;
			case 1:
				idModifier = 2;
				iPlayer = 0;
				break;
			case 2:
				idModifier = 0;
				iPlayer = 1;
				break;

			default:
				Debug.LogError ("No Last player set");
				break;
			}

			LastPlayerID = iPlayer;
			LastPlayer = dealer.gamePlayers [LastPlayerID];
			MidPlayer = dealer.gamePlayers [idModifier];
			foreach (Player player in dealer.gamePlayers)
			{
				if (player.getID () == iPlayer)
				{
					player.setLastPlayer (true);
				}
				else
				{
					player.setLastPlayer (false);
				}
			}
		}
	}

    // this is when playing a match again, game has already be set up, but cards have been removed from hands
    public void LoadGamePlayOrderPartner()
    {
        PlayerCard card = getLeadCard();
        int idModifier = 0;
        if (card != null)
        {
            int iPlayer = card.getOwnerID();
            switch (iPlayer)
            {
                case 0:
                    idModifier = 2;
                    iPlayer = 3;
                    break;
                case 1:
                    idModifier = 3;
                    iPlayer = 0;
                    break;
                case 2:
                    idModifier = 0;
                    iPlayer = 1;
                    break;
                case 3:
                    idModifier = 1;
                    iPlayer = 2;
                    break;
                default:
                    Debug.LogError("No Last player set");
                    break;
            }

            LastPlayerID = iPlayer;
            LastPlayer = dealer.gamePlayers[LastPlayerID];
            MidPlayer = dealer.gamePlayers[idModifier];
            foreach (Player player in dealer.gamePlayers)
            {
                if (player.getID() == iPlayer)
                {
                    player.setLastPlayer(true);
                }
                else
                {
                    player.setLastPlayer(false);
                }
            }
        }
    }

    //LAST CARD UI--------------

    void toggleLastCardImages(bool toggle)
	{
		lastCardImages [0].SetActive (toggle);
		lastCardImages [1].SetActive (toggle);
		lastCardImages [2].SetActive (toggle);
        if (Dealer.MAXPLAYERS == 4)
        {
            lastCardImages[3].SetActive(toggle);
        }
	}

	/// <summary>
	/// A -1 in the first slot means there is no last trick to show. Otherwise each slot's card ID
	/// is looked up in the deck, and the image shows that card's suit icon and rank label in the
	/// stored slot order.
	/// </summary>
	void loadLastCardImages()
	{
		if (iLastCardIDs[0] != -1)
		{
			for (int i = 0; i < Dealer.MAXPLAYERS; i++)
			{
				PlayerCard card = dealer.Deck[iLastCardIDs[i]];
				if (card != null)
				{
					lastCardImages [i].GetComponent<Image> ().sprite = suitIcons [card.getSuit ()];
					lastCardImages [i].GetComponentInChildren<Text> (true).text = getLastCardName (card.getRank ());
				}
				else
				{
					Debug.LogError ("card != null");
				}

			}
			toggleLastCardImages (true);

		}
	}

	/// <summary>
	/// Reorders the last-trick card IDs from play order into GUI slots. The player at GUI position
	/// 1 goes to slot 0, position 2 to slot 1 and position 3 to slot 2. Example: player IDs [2,0,1]
	/// with card IDs [17,5,30], where player 0 sits at position 1, put card 5 into slot 0. Slots
	/// that no position fills keep the default 0.
	/// </summary>
	void SendLoadLastCardImages()
	{
		if (iLastCardIDs [0] != -1)
		{
			int[] loadIDs = new int[iLastCardIDs.Length];
			for (int i = 0; i < Dealer.MAXPLAYERS; i++)
			{
				if (dealer.gamePlayers [i].GuiPos == 1) {
					for (int j = 0; j < Dealer.MAXPLAYERS; j++) {
						if (dealer.gamePlayers [i].GetID == iLastCardPlayerIDs [j]) {
							loadIDs [0] = iLastCardIDs [j];
							break;
						}
					}
				} else if (dealer.gamePlayers [i].GuiPos == 2) {
					for (int j = 0; j < Dealer.MAXPLAYERS; j++) {
						if (dealer.gamePlayers [i].GetID == iLastCardPlayerIDs [j]) {
							loadIDs [1] = iLastCardIDs [j];
							break;
						}
					}
				} else if (dealer.gamePlayers [i].GuiPos == 3) {
					for (int j = 0; j < Dealer.MAXPLAYERS; j++) {
						if (dealer.gamePlayers [i].GetID == iLastCardPlayerIDs [j]) {
							loadIDs [2] = iLastCardIDs [j];
							break;
						}
					}
				}
			}
			// Replaces the stored IDs with the GUI-ordered array, so iLastCardIDs stays in slot
			// order after this call.
			iLastCardIDs = loadIDs;
			for (int i = 0; i < Dealer.MAXPLAYERS; i++)
			{
				PlayerCard card = dealer.Deck[iLastCardIDs[i]];
				if (card != null)
				{
					lastCardImages [i].GetComponent<Image> ().sprite = suitIcons [card.getSuit ()];
					lastCardImages [i].GetComponentInChildren<Text> (true).text = getLastCardName (card.getRank ());
				}
				else
				{
					Debug.LogError ("card != null");
				}

			}
			toggleLastCardImages (true);

		}
	}





    /// <summary>
    /// Acts only for the first player whose cutthroat name matches the hard-coded character, then
    /// stops. It writes fixed memory and skill values onto the local player, then asks
    /// gamePlayers[playerID] for an AI bid estimate to compare with the real bid. The write and the
    /// estimate fall on the same player only when playerID is the local ID.
    /// </summary>
    public void CrackerBidComment(int humanBid, int playerID)
    {
        Player cpuPlayer = null;
        foreach (Player player in dealer.gamePlayers)
        {
            if (player.GetCutthroatName() == "Bat-Erdene")
            {
                cpuPlayer = player;

                PlayerTaunts.FlagType flag = PlayerTaunts.FlagType.NO_FLAG;
                dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].attributeMemory = 22;
                dealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID].attributeSkill = 6;
                float humanBidScore = dealer.gamePlayers[playerID].AI_makeBid(true);

                Debug.Log("Human Bid: " + humanBid + " humanBidScore: " + humanBidScore);
                // An estimate at least 3 above the bid counts as sandbagging. With one bidder
                // left, it is flagged only if this bid plus TOTAL_BID exceeds 2. Example: estimate
                // 6.5 against bid 3 is a gap of 3.5.
                if ((humanBidScore - humanBid) >= 3.0f)
                {
                    if (PlayersToBid == 1)
                    {
                        if ((humanBid + TOTAL_BID) > 2)
                        {
                            flag = PlayerTaunts.FlagType.FLAG_SANDBAG;
                        }
                    }
                    else if (PlayersToBid < 12)
                    {
                        flag = PlayerTaunts.FlagType.FLAG_SANDBAG;
                    }
                }
                else if ((humanBid - humanBidScore) >= 2.0f && humanBid >= 4)
                {
                    flag = PlayerTaunts.FlagType.FLAG_OVERBID;
                }

                if (flag != PlayerTaunts.FlagType.NO_FLAG)
                {
                    playerComments.AI_SpeakComment(cpuPlayer.GuiPos, cpuPlayer.PlayerVoice, PlayerTaunts.TauntType.TAUNTTYPE_BID_COMMENT, false, flag);
                }
                break;

            }
        }
     
    }
        
}
