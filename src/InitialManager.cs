/*
 * Sets up the card table when the scene starts. It decides how many humans and AI players take
 * part, spawns a CardPlayer prefab instance for each seat, and starts the first hand. The master
 * client chooses the counts and either builds a single-player game directly or waits for clients
 * before asking PhotonNetworkManager to start a multiplayer game. Other clients report their
 * connection to the master by RPC. RpcStartMultiPlayer receives the seat lists, with "-1" marking
 * the AI seat, places the local player at screen position 1 and arranges the others around it.
 * Static counters shared with other classes gate the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



public class InitialManager : MonoBehaviour
{

    [SerializeField]
    Text connectionText;


    /// <summary>
    /// Incremented once per spawned player; readyForSetup compares it with Dealer.MAXPLAYERS.
    /// </summary>
    public int AllPlayersReady = 0;
    public int AllCardsDealt = 0;

    private int GameIsReady = 0;
    public bool masterArrived = false;

	public GameObject CardPlayer;

    /// <summary>
    /// These statics are reset in Awake, so a reloaded scene does not keep counts from a previous
    /// game.
    /// </summary>
    public static int NUM_AI = 0;
    public static int MAX_HUMAN_PLAYERS = 0;
    public static int AllPlayersConnected = 0;
    public static int AllCardsSorted = 0;

    public static InitialManager IM;

    const int POS_2_LEFT = 2;
    const int POS_3_RIGHT = 3;

void Awake(){
	NUM_AI = 0;
    MAX_HUMAN_PLAYERS = 0;
    AllPlayersConnected = 0;
    AllCardsSorted = 0;
        // Clears the last RPC name recorded by PhotonNetworkManager, so nothing from an earlier
        // session carries over.
        PhotonNetworkManager.PNM.lastRPCRecieved = string.Empty;
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<  Initial Manager is Awake");
        IM = this;
    }

    void Start()
    {
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<  Initial Manager is Started");

        if (PhotonNetwork.isMasterClient)
        {

            if (PlayerProperties.PlayerProp.LOAD_SAVED == false)
            {
                // The master counts itself as the first connected player.
                AllPlayersConnected = 1;
             

                if (PlayerProperties.SINGLE_PLAYER)
                {
                    MAX_HUMAN_PLAYERS = 1;
                    // For example, with MAXPLAYERS of 3, a single-player game gets 2 AI players.
                    NUM_AI = Dealer.MAXPLAYERS - 1;
                }
                else {
                    // For example, a 2-player room with MAXPLAYERS of 3 gives 1 AI seat.
                    MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
                    NUM_AI = Dealer.MAXPLAYERS - MAX_HUMAN_PLAYERS;
                }
            }
            else
            {
                if (PlayerProperties.SINGLE_PLAYER)
                {
                    MAX_HUMAN_PLAYERS = 1;
                    NUM_AI = Dealer.MAXPLAYERS - MAX_HUMAN_PLAYERS;
                }
                else {
                    MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
                    NUM_AI = Dealer.MAXPLAYERS - MAX_HUMAN_PLAYERS;
                }
            }

            Debug.Log("onStart MAX_HUMAN_PLAYERS " + MAX_HUMAN_PLAYERS);

            // When a saved game is being loaded, no players are spawned here.
            if (PlayerProperties.SINGLE_PLAYER)
            {
                if (PlayerProperties.PlayerProp.LOAD_SAVED == false)
                {
                    StartSinglePlayer();
                }

            }
            else
            {

                if (PlayerProperties.PlayerProp.LOAD_SAVED == false)
                {
                    StartCoroutine(WaitForClients());
                }
            }
        }
        else
        {
            MAX_HUMAN_PLAYERS = PhotonNetwork.room.MaxPlayers;
            NUM_AI = Dealer.MAXPLAYERS - MAX_HUMAN_PLAYERS;
            // Clients take the room capacity as the connected count rather than counting players
            // themselves.
            AllPlayersConnected = MAX_HUMAN_PLAYERS;

            // Loading or reconnecting clients skip the RPC, so the master does not count them a
            // second time.
            if ((PlayerProperties.PlayerProp.LOAD_SAVED == false) && (PlayerProperties.PlayerProp.RECONNECTING == false))
            {
                PhotonNetworkManager.PV.RPC("CmdToServerIConnected", PhotonTargets.MasterClient, PlayFabControls.PFC.PlayFabID, PlayerProperties.PlayerProp.myName);
            }
        }

    }


    private IEnumerator WaitForClients()
    {
        // Polls every 0.3 s until the connect pause is lifted, then sends the AI count to start
        // the game.
        while (Game.CardGame.pausedToConnectPlayers == true)
        {
            Debug.Log("initial WaitForClients: " + AllPlayersConnected);
            yield return new WaitForSeconds(.3f);
        }

        PhotonNetworkManager.PNM.CmdStartMultiPlayer(NUM_AI);
    }




    public void StartNextGame()
    {
		// Replays the multiplayer setup locally, using the AI count, seat IDs and names stored
		// from the previous game.
		RpcStartMultiPlayer(PlayerProperties.PlayerProp.NUM_AI_PLAYERS, PhotonNetworkManager.PNM.gamePlayersNetworkID, PhotonNetworkManager.PNM.gamePlayersNames);
    }

    // returns new order for playerOrder[] array that includes
    // all human players and the ai player in the correct position
    private int getHandOrder(int order)
    {
        // Returns the index whose PlayerOrder value equals order. If no entry matches, the input
        // comes back unchanged. For example, with PlayerOrder {2,0,1}, getHandOrder(0) returns 1.
        for (int iX = 0; iX < PlayerProperties.PlayerProp.PlayerOrder.Length; iX++)
        {
            if (PlayerProperties.PlayerProp.PlayerOrder[iX] == order)
            {
                order = iX;
                break;
            }
        }
        return order;
    }



    bool readyForSetup()
    {
        return AllPlayersReady == Dealer.MAXPLAYERS;
    }

    /// <summary>
    /// In multiplayer only the master continues past this point. With three seats it shuffles and
    /// sets up players before waiting for the sort.
    /// </summary>
    void PrepareToStartGame()
    {
        if (PlayerProperties.SINGLE_PLAYER )
        {
            StartCoroutine(StartPlay());
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (Dealer.MAXPLAYERS == 3) {
                    Dealer.dealer.SetUpPlayersAndSuffle(false, false);

                    Debug.Log("Cards are suffled");
                }
                
                StartCoroutine(StartPlay());

                Debug.Log("StartCoroutine (StartPlay());");



            }
        }

    }

    IEnumerator StartPlay()
    {
        // Polls every 0.2 s until every human client has reported its cards sorted; in single
        // player that is 1.
        while (AllCardsSorted != MAX_HUMAN_PLAYERS)
        {
            yield return new WaitForSeconds(.2f);
        }
        Debug.Log("InitialManager StartPlay has run");
        PhotonNetworkManager.PNM.MasterStartNextHand(false);
    }

    void StartSinglePlayer()
    {
        Debug.Log("Start Single Player*****************************");

        //PlayerOrder[] holds information for where each player is positioned in relation to the local player: #0 is the local player;
        // #1 is left player; #2 is opposite player; #3 is right player


         //playerOrder 0 is you
        int playerOrder = getHandOrder(0);

        // The local player always takes screen position 1.
        SpawnScenePlayer(1, playerOrder, "You", "SinglePlayer", true);

        int playerid = 0;
        for (int iI = 0; iI < NUM_AI; iI++)
        {
            // Seats depend on the AI count: one AI sits opposite (order 2), two take orders 1 and
            // 2, three take orders 1, 2 and 3.
            if (NUM_AI == 1)
            {
                playerid = getHandOrder(2);
                
            }
            else if (NUM_AI == 2)
            {
                if (iI == 0)
                {
                    playerid = getHandOrder(1);
                }
                else if (iI == 1)
                {
                    playerid = getHandOrder(2);
                }
            }
            else if (NUM_AI == 3)
            {
                if (iI == 0)
                {
                    playerid = getHandOrder(1);
                }
                else if (iI == 1)
                {
                    playerid = getHandOrder(2);
                }
                else if (iI == 2)
                {
                    playerid = getHandOrder(3);
                }
            }

                // SpawnAIPlayer uses one fixed position for every AI; only the order differs
                // between them.
                SpawnAIPlayer(playerid);
        }


        SetupSingplePlayerGame();

    }

    void SetupSingplePlayerGame()
    {
        // Runs only after all players are spawned, because the shuffle and sorting work on the
        // spawned Player objects.
        Dealer.dealer.SetUpPlayersAndSuffle(false, false);

        List<Player>  ordertPlayers =  Dealer.dealer.GetSortedPlayers(true);
        
        
        foreach (Player p in ordertPlayers)
        {
            p.setupOpponents();
            p.GameStartSortCards();
        }
        // Reset to 1 before starting play, matching the single human.
        AllPlayersConnected = 1;
        Game.CardGame.startPlay(false);
    }

    /// <summary>
    /// Both arrays are indexed by seat, with "-1" in playerNetworkIDs marking the AI. playersNames
    /// must hold at least Dealer.MAXPLAYERS entries.
    /// </summary>
    public void RpcStartMultiPlayer(int numAIs, string[] playerNetworkIDs, string[] playersNames)
    {
        ScoreKeeper.gameScoreKeeper.SetUpTableAndScore();

        PlayerProperties.PlayerProp.NUM_AI_PLAYERS = numAIs;
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            PlayerProperties.PlayerProp.PlayersName[i] = playersNames[i];
            Debug.Log("PlayerProperties.PlayerProp.PlayersName [inames]: " + PlayerProperties.PlayerProp.PlayersName[i]);
        }



        NUM_AI = numAIs;

        //if we need to spawn the AI or not
        if (NUM_AI == 0)
        {
            int thisPlayerPosition = 0;
            //All players are humans
            //Spawn Player Order 1
            for (int i =0; i < playerNetworkIDs.Length; i++)
            {
                if (playerNetworkIDs[i] == PlayFabControls.PFC.PlayFabID)
                {
                    SpawnScenePlayer(1, i, playersNames[i], playerNetworkIDs[i]);
                    thisPlayerPosition = i;
                    
                    // The local seat becomes the dealer's local player ID and is published as the
                    // "OI" Photon player property.
                    Dealer.CardDealer.DEALER_LOCALPLAYERID = thisPlayerPosition;
                    PhotonNetworkManager.PNM.SetPhotonPlayerCustomProperties("OI", thisPlayerPosition.ToString(), true);
                    break;
                }
            }

            // spawn the other players in the right spot
            for (int i = 0; i < playerNetworkIDs.Length; i++)
            {
                if (playerNetworkIDs[i] != PlayFabControls.PFC.PlayFabID)
                {
                    // In all-human games only seats 0 to 2 are handled. The seat after yours,
                    // (you+1)%3, goes to position 2 and the one before, (you+2)%3, to position 3.
                    // For example, from seat 1, seat 2 is position 2 and seat 0 is position 3.
                    if (thisPlayerPosition == 0)
                    {
                        if (i == 1)
                        {
                            SpawnScenePlayer(2, i, playersNames[i], playerNetworkIDs[i]);
                        }
                        else if (i == 2)
                        {
                            SpawnScenePlayer(3, i, playersNames[i], playerNetworkIDs[i]);
                        }
                    }
                    else if (thisPlayerPosition == 1)
                    {
                        if (i == 0)
                        {
                            SpawnScenePlayer(3, i, playersNames[i], playerNetworkIDs[i]);
                        }
                        else if (i == 2)
                        {
                            SpawnScenePlayer(2, i, playersNames[i], playerNetworkIDs[i]);
                        }
                    }
                    else if (thisPlayerPosition == 2)
                    {
                        if (i == 0)
                        {
                            SpawnScenePlayer(2, i, playersNames[i], playerNetworkIDs[i]);
                        }
                        else if (i == 1)
                        {
                            SpawnScenePlayer(3, i, playersNames[i], playerNetworkIDs[i]);
                        }
                    }
                }
            }
        }
        else 
        {
            //we have AI's to spawn also
            int myPlayOrder = GetNetworkPlayerOrder(playerNetworkIDs, (PlayFabControls.PFC.PlayFabID));

            //spanw the local human player
            SpawnScenePlayer(1, myPlayOrder, playersNames[myPlayOrder], playerNetworkIDs[myPlayOrder]);

            // Same local-seat bookkeeping as in the all-human branch.
            Dealer.CardDealer.DEALER_LOCALPLAYERID = myPlayOrder;
            PhotonNetworkManager.PNM.SetPhotonPlayerCustomProperties("OI", myPlayOrder.ToString(), true);
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>myPlayOrder: " + myPlayOrder);



            // get the other human order
            int otherHumanPlayerOrder = GetOtherNetworkPlayerOrder(playerNetworkIDs, (PlayFabControls.PFC.PlayFabID));
            // Holds the screen position the AI will take: whichever of 2 or 3 the other human did
            // not get.
            int havePlayOrder = 0;

            //spawn the other human player in the right spot
            if (myPlayOrder == 0)
            {
                // Follows the same cyclic rule. For example, if you are seat 1 and the other human
                // is seat 2, they get position 2 and the AI gets position 3.
                if (otherHumanPlayerOrder == 1)
                {
                    SpawnScenePlayer(2, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 3;
                }
                else
                {
                    SpawnScenePlayer(3, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 2;
                }
            }
            else if(myPlayOrder == 1)
            {
                if (otherHumanPlayerOrder == 2)
                {
                    SpawnScenePlayer(2, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 3;
                }
                else
                {
                    SpawnScenePlayer(3, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 2;
                }

            }
            else if(myPlayOrder == 2)
            {
                if (otherHumanPlayerOrder == 0)
                {
                    SpawnScenePlayer(2, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 3;
                }
                else
                {
                    SpawnScenePlayer(3, otherHumanPlayerOrder, playersNames[otherHumanPlayerOrder], playerNetworkIDs[otherHumanPlayerOrder]);
                    havePlayOrder = 2;
                }
            }



            //spawan the AI player
            int AINetworkOrder = GetNetworkAIPlayerOrder(playerNetworkIDs);
            // The AI is spawned with network ID "-1" and isHuman false, taking its name from its
            // seat.
            SpawnScenePlayer(havePlayOrder, AINetworkOrder, playersNames[AINetworkOrder], "-1", false);
        }
        PrepareToStartGame();
    }

    /// <summary>
    /// Returns 0 when the ID is not found, so an unmatched player is treated as seat 0.
    /// </summary>
    int GetNetworkPlayerOrder(string[] networkOrder, string playerID)
    {
        for (int i = 0; i < networkOrder.Length; i++)
        {
            if (networkOrder[i] == playerID)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the first seat that is neither the given player nor the AI marker; 0 if there is
    /// none.
    /// </summary>
    int GetOtherNetworkPlayerOrder(string[] networkOrder, string playerID)
    {
        for (int i = 0; i < networkOrder.Length; i++)
        {
            if (networkOrder[i] != playerID && networkOrder[i] != "-1")
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the first seat marked "-1"; 0 if there is none.
    /// </summary>
    int GetNetworkAIPlayerOrder(string[] networkOrder)
    {
        for (int i = 0; i < networkOrder.Length; i++)
        {
            if (networkOrder[i] == "-1")
            {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// Maps posId to a fixed world position: 2 → (2.3, 8.2), 3 → (20.7, 8.62), 4 → (5.7, 10).
    /// Position 1 and any other value use (5.7, 0.7). A posId below 1 logs an error but still
    /// spawns. myName is only used in the log.
    /// </summary>
    void SpawnScenePlayer(int posId, int order, string myName, string networkID, bool isHuman = true)
    {
        //our postionID's arwe 2 for left player, 3 for right player, 4 for top player
        if (posId < 1)
        {
            Debug.LogError("id < 1");
        }
        float xf = 5.7f;
        float yf = 0.7f;
        if (posId == 2)
        {
            xf = 2.3f;
            yf = 8.2f;
        }
        else if (posId == 3)
        {
            xf = 20.7f;
            yf = 8.62f;
        }
        else if (posId == 4)
        {
            xf = 5.7f;
            yf = 10f;
        }
        Vector3 pos = new Vector3(xf, yf, 0);
        GameObject playerAvatar = Instantiate(CardPlayer, pos, Quaternion.identity) as GameObject;

        playerAvatar.GetComponent<Player>().setReadyForPlay(pos, order, isHuman, networkID);


        // Counted after setReadyForPlay, and checked against MAXPLAYERS by readyForSetup.
        AllPlayersReady++;

        Debug.Log("**************SPanwed new Player NetWork at Postion: " + posId + " With ID: " + order + " name: " + myName + " PlayfabID: "  + networkID);
    }

    void SpawnAIPlayer(int iplayer)
    {
        float xf = 20.3f;
        float yf = 8.62f;
        Vector3 pos = new Vector3(xf, yf, 0);

        GameObject playerAvatar = Instantiate(CardPlayer, pos, Quaternion.identity) as GameObject;

        AllPlayersReady++;

        playerAvatar.GetComponent<Player>().setReadyForPlay(pos, iplayer, false, "-1");

    }



}
