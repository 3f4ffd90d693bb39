/*
 * Tracks swashbuckling achievement progress, checks per-table and end-of-hand conditions, and
 * restarts a stalled multiplayer game. All of it reads and writes state shared through singletons
 * (PlayerProperties.PlayerProp, Dealer.dealer, PhotonNetworkManager.PNM) and fields of this
 * partial Game class. CheckForReSyncGame is the resync entry point: it stamps the play time and
 * then picks one recovery action from the summary panel state, the name of the last RPC received,
 * or the waitForServer flag. JumpStartFromMasterSwitch is one of those actions; it clears every
 * pause flag and then either marks the next player ready or closes the summary.
 */
using UnityEngine;

public partial class Game : MonoBehaviour {

    public void AddSwashBucklingAchievement()
    {
        // The shared count goes up once per call, and then the three tiers (indices 6, 7 and 8)
        // are checked in turn. Each tier has its own goal, so a single call can report progress on
        // more than one tier.
        PlayerProperties.PlayerProp.SwashBucklingCount++;

        // A tier is skipped once its flag is set or once the count has passed its goal, so no
        // progress is reported beyond the goal.
        if (!PlayerProperties.PlayerProp.myAchievementArray[6] &&
            PlayerProperties.PlayerProp.SwashBucklingCount <= CTAchievement.SinglePlayerAchievements[6].totalGoal) {
            double prog = PlayerProperties.PlayerProp.SwashBucklingCount /
                CTAchievement.SinglePlayerAchievements[6].totalGoal *
                100.0d;
            Debug.Log("Increment CTAchievement.ID_SB_COUNT_BRONZE: " + prog);
            SocialAPI.SocialMe.ReportAchievement(
                "SB_BRONZE_ACHIEVEMENT_ID",
                6, prog
            );

            // The tier is marked done only when the count equals the goal exactly. Because the
            // count rises by one per call, it passes through that value on the way up.
            if (PlayerProperties.PlayerProp.SwashBucklingCount ==
                CTAchievement.SinglePlayerAchievements[6].totalGoal) {
                PlayerProperties.PlayerProp.myAchievementArray[6] = true;
            }
        }

        if (!PlayerProperties.PlayerProp.myAchievementArray[7] &&
            PlayerProperties.PlayerProp.SwashBucklingCount <= CTAchievement.SinglePlayerAchievements[7].totalGoal) {
            double prog = PlayerProperties.PlayerProp.SwashBucklingCount /
                CTAchievement.SinglePlayerAchievements[7].totalGoal *
                100.0d;
            Debug.Log("Increment CTAchievement.ID_SB_COUNT_SILVER: " + prog);
            SocialAPI.SocialMe.ReportAchievement(
                "SB_SILVER_ACHIEVEMENT_ID",
                7, prog
            );

            if (PlayerProperties.PlayerProp.SwashBucklingCount ==
                CTAchievement.SinglePlayerAchievements[7].totalGoal) {
                PlayerProperties.PlayerProp.myAchievementArray[7] = true;
            }
        }

        if (!PlayerProperties.PlayerProp.myAchievementArray[8] &&
            PlayerProperties.PlayerProp.SwashBucklingCount <= CTAchievement.SinglePlayerAchievements[8].totalGoal) {
            double prog = PlayerProperties.PlayerProp.SwashBucklingCount /
                CTAchievement.SinglePlayerAchievements[8].totalGoal *
                100.0d;
            Debug.Log("Increment CTAchievement.ID_SB_COUNT_GOLD: " + prog);
            SocialAPI.SocialMe.ReportAchievement(
                "SB_GOLD_ACHIEVEMENT_ID",
                8, prog
            );

            if (PlayerProperties.PlayerProp.SwashBucklingCount ==
                CTAchievement.SinglePlayerAchievements[8].totalGoal) {
                PlayerProperties.PlayerProp.myAchievementArray[8] = true;
            }
        }
    }

    private bool CheckAchievementsLevel(int achiev)
    {
        // A level of -1 means the achievement applies at any table level. Any other level must
        // match the current table level.
        if (CTAchievement.SinglePlayerAchievements[achiev].level != -1 &&
            PlayerProperties.PlayerProp.currentTableLevel != CTAchievement.SinglePlayerAchievements[achiev].level) {
            return false;
        }
        return true;
    }

    public bool CheckForJackLegend()
    {
        // Returns false as soon as any card of rank 9 is held by someone other than the local
        // player. An empty deck returns true.
        for (int i = 0; i < Dealer.dealer.Deck.Length; i++) {
            if (Dealer.dealer.Deck[i].iRank == 9 && Dealer.dealer.Deck[i].getCaptorID() != Dealer.CardDealer.DEALER_LOCALPLAYERID) {
                return false;
            }
        }
        return true;
    }

    public bool TutorialStagesComplete()
    {
        // Multiplayer games, and scenes with no tutorial panel, never block progress.
        if (!PlayerProperties.SINGLE_PLAYER) {
            return true;
        }
        if (Tutorial.tutorialPanel != null) {
            if (PlayerProperties.TAKE_TUTORIAL) {
                // Table 0 needs tutorial stage 6 or later and table 1 needs stage 9 or later.
                // Other table levels pass.
                if (PlayerProperties.PlayerProp.currentTableLevel == 0) {
                    if ((int)PlayerProperties.TUTORIAL_STAGE < 6) {
                        return false;
                    }
                } else if (PlayerProperties.PlayerProp.currentTableLevel == 1) {
                    if ((int)PlayerProperties.TUTORIAL_STAGE < 9) {
                        return false;
                    }
                }
            } else if (PlayerProperties.PlayerProp.storyComments) {
                return dealer.CheckIfStoryCommentsComplete(HandsPlayed);
            }
        }
        return true;
    }

    public string GetCardSuitName(int suit)
    {
        string ret = string.Empty;
        switch (suit) {
            case (int)JSwVars.Suit.SPADES:
                ret += "Spades";
                break;
            case (int)JSwVars.Suit.HEARTS:
                ret += "Hearts";
                break;
            case (int)JSwVars.Suit.CLUBS:
                ret += "Clubs";
                break;
            case (int)JSwVars.Suit.DIAMONDS:
                ret += "Diamonds";
                break;
            // An unknown suit logs an error and returns the empty string, so callers get no
            // exception.
            default:
                Debug.LogError("No Suit found");
                break;
        }
        return ret;
    }

    private bool CheckForGameTiedEndOfHand()
    {
        // Only the first MAXPLAYERS entries are scanned. Returns true if any of them has reached
        // the winning score.
        for (int i = 0; i < Dealer.MAXPLAYERS; i++) {
            if (Dealer.dealer.gamePlayers[i].getPlayerScore() >= Dealer.WINNING_SCORE) {
                return true;
            }
        }
        return false;
    }

    public int GetWinningScore()
    {
        // In a game won by hands, the target is the highest current score, starting from 0, so
        // negative scores give 0. Otherwise the fixed winning score is returned.
        if (Dealer.WINNING_HANDS > 0) {
            int newWinner = 0;
            for (int i = 0; i < dealer.gamePlayers.Length; i++) {
                if (dealer.gamePlayers[i].getPlayerScore() > newWinner) {
                    newWinner = dealer.gamePlayers[i].getPlayerScore();
                }
            }
            return newWinner;
        } else {
            return Dealer.WINNING_SCORE;
        }
    }

    public void CheckForReSyncGame()
    {
        // Updated on every call, before any branch is taken.
        timeOfLastPlay = Time.time;

        // The branches are tested in order, and only the first match acts. Several RPC names have
        // empty branches: they do nothing here, but they still keep the waitForServer recovery
        // below from running.
        if (SummaryPanel.activeSelf) {
            if (!PlayerTaunts.PlayerVoices.checkSummary) {
                Debug.LogError("!PlayerTaunts.PlayerVoices.checkSummary");
                PlayerTaunts.PlayerVoices.SetTimerAtSummary(true);
            }
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcSendSavedGameInfo") {
            JumpStartFromMasterSwitch();
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcFromMasterStartNextHand") {
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RcpGetNextHandStarted") {
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcNextHandNetworkShuffle") {
            // Sets the sorted count to the full human player count, as if every player had
            // reported, before asking the master to start the next hand without the shuffle flag.
            AllCardsSorted = InitialManager.MAX_HUMAN_PLAYERS;
            PhotonNetworkManager.PNM.MasterStartNextHand(false);
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "CmdSetNextBidPlayerReady") {
            if (autoPlay || dealer.gamePlayers[NextPlayerToBid].IsSpectator) {
                Debug.Log("*******************kickstarting spectator bidder*********************");
                // The IsInvoking guard stops repeated resync calls from stacking more than one
                // delayed auto-bid for the same turn.
                if (!dealer.gamePlayers[NextPlayerToBid].hasBidThisTurn() && !IsInvoking("InvokeHumanAutoBid")) {
                    Invoke("InvokeHumanAutoBid", 2f);
                }
            }
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcSetNextHumanPlayerReady") {
            if (autoPlay || dealer.gamePlayers[NextPlayer].IsSpectator) {
                Debug.Log("*******************kickstarting spectator bidder*********************");
                // The same guard is used for play, so only one delayed auto-play is pending at a
                // time.
                if (!dealer.gamePlayers[NextPlayer].HasPlayedCard() && !IsInvoking("MultiHumanPlaysBasic")) {
                    Invoke("MultiHumanPlaysBasic", 2f);
                }
            }
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcSetAIPlayersBid") {
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcHuman_PlayCard") {
        } else if (PhotonNetworkManager.PNM.lastRPCRecieved == "RpcAI_PlaysCard") {
        } else if (PhotonNetworkManager.PNM.waitForServer) {
            if (PlayersToBid > 0) {
                // While bids are outstanding, the bid menu is reopened only if the local player is
                // next, has not bid and is not a spectator. The flag is cleared either way.
                if (!dealer.gamePlayers[dealer.DEALER_LOCALPLAYERID].hasBidThisTurn() && NextPlayerToBid == dealer.DEALER_LOCALPLAYERID && !dealer.gamePlayers[NextPlayerToBid].IsSpectator) {
                    ShowPlayerBidMenu(!dealer.gamePlayers[dealer.DEALER_LOCALPLAYERID].isHandRevealed);
                }
                PhotonNetworkManager.PNM.waitForServer = false;
            } else if (dealer.DEALER_LOCALPLAYERID == NextPlayer && !dealer.gamePlayers[dealer.DEALER_LOCALPLAYERID].HasPlayedCard()) {
                if (autoPlay || dealer.gamePlayers[NextPlayer].IsSpectator) {
                    Debug.Log("*******************kickstarting spectator bidder*********************");
                    if (!IsInvoking("MultiHumanPlaysBasic")) {
                        Invoke("MultiHumanPlaysBasic", 2f);
                    }
                } else {
                    MultiHumanPlaysBasic();
                }
            } else {
                PhotonNetworkManager.PNM.waitForServer = false;
            }
        }
    }

    public void JumpStartFromMasterSwitch()
    {
        Debug.LogWarning("Attempting to JumpStartFromMasterSwitch");
        Debug.Log("lastREcievedRPC: " + lastRecievedRPC + "pausedToConnectPlayers: " + pausedToConnectPlayers + " playerReconnecting: " + playerReconnecting
            + " NextPlayerReady: " + NextPlayerReady + " gamePausedAutoWin" + gamePausedAutoWin);

        //Getting ready to start	
        InitialManager.AllPlayersConnected = InitialManager.MAX_HUMAN_PLAYERS;
        gamePausedAutoWin = false;
        //Players can jump back in
        pausedToConnectPlayers = false;
        playerReconnecting = false;
        //nobody waiting
        pausedType = MultPausedType.MULTIPAUSED_NOTYPE;

        //kickstart game
        if (PlayersToBid > 0) {
            Debug.LogWarning("PlayersToBid > 0 M_PlayersReady == 0");
            NextPlayerReady = true;
        } else {
            Debug.LogWarning("PlayersToBid = 0");
            if (SummaryPanel.activeSelf) {
                CloseSummaryPanel();
            } else {
                NextPlayerReady = true;
            }
        }
        Debug.Log("After pausedToConnectPlayers: " + pausedToConnectPlayers + " playerReconnecting: " + playerReconnecting + " NextPlayerReady: " + NextPlayerReady);
    }

    public void ForceGameStartMulti()
    {
        // ForcedGameStart is set together with NextPlayerReady, so the ready flag is not the only
        // signal of a forced start.
        ForcedGameStart = true;
        NextPlayerReady = true;
    }

    public static int recallAdPlayed;
    /// <summary>
    /// Static, so this one value is shared by every Game instance.
    /// </summary>
    public static Vector3 DebugCardVector = new Vector3(0.4f, 0.76f, 0f);
}
