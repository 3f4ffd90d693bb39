/*
 * Runs once when the game scene starts: it applies the stored audio mute settings, picks how to
 * start play from the PlayerProperties load flags, and then raises the static GameIsFinalized
 * flag. The load checks are nested in order, so reconnecting wins over a multiplayer save, which
 * wins over a single-player, cloud or leaderboard save, and at most one load path runs.
 * GameIsFinalized is set on every path, including after a failed cloud load.
 */
using PlayFab;
using PlayFab.ClientModels;
using Photon;
using UnityEngine;


public class FinalizeGame : MonoBehaviour {

    public static bool GameIsFinalized = false;

    // Use this for initialization
    void Start () {

        Debug.Log("Finlalized Started");

        // A global mute clears the three separate mute flags and calls toggleVoices with true, the
        // same argument the VOICEMUTED branch below passes. Each separate toggle below runs only
        // when its flag is true, so it always receives true.
        if (PlayerProperties.GAMEMUTED)
        {
            PlayerProperties.MUSICMUTED = false;
            PlayerProperties.VOICEMUTED = false;
            PlayerProperties.EFFECTSMUTED = false;

            PlayerTaunts.PlayerVoices.toggleVoices(true);
        }
        else
        {
            if (PlayerProperties.MUSICMUTED)
            {
                MusicPlayer.musicPlayer.toggleSilenceMusic(PlayerProperties.MUSICMUTED);
            }

            if (PlayerProperties.VOICEMUTED)
            {
                PlayerTaunts.PlayerVoices.toggleVoices(PlayerProperties.VOICEMUTED);
            }

            if (PlayerProperties.EFFECTSMUTED)
            {
                MusicPlayer.musicPlayer.toggleSilenceAmbience(PlayerProperties.EFFECTSMUTED);
            }
        }

        if (PlayerProperties.PlayerProp.RECONNECTING)
        {
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<< PlayerProperties.PlayerProp.RECONNECTING");
            PhotonNetworkManager.PNM.LoadOnGameInitilaized();
        }
        else
        {
            if (PlayerProperties.PlayerProp.LOAD_MULTI_SAVED)
            {
                Debug.Log("Game.CardGame.LoadGame " + PlayerProperties.PlayerProp.LOAD_SAVE_FILE);

                // we are the master client and have the information to start the game with the proper variables/ settings intact
                if(PhotonNetwork.isMasterClient)
                {
                    // RECONNECTING is already known to be false here, so the third argument is
                    // false. Non-master clients instead hand loading to PhotonNetworkManager.
                    Game.CardGame.LoadGame(true, PlayerProperties.PlayerProp.LOAD_SAVE_FILE, PlayerProperties.PlayerProp.RECONNECTING);
                }
                else
                {
                    PhotonNetworkManager.PNM.LoadOnGameInitilaized();
                }
            }
            else
            {
                if (PlayerProperties.PlayerProp.LOAD_SAVED)
                {
                    Debug.Log("All objects have started");

                    // A named load only runs in single-player; otherwise this path starts without
                    // loading anything.
                    if (PlayerProperties.PlayerProp.loadType == LoadType.LOAD_NAMED)
                    {
                        if (PlayerProperties.SINGLE_PLAYER)
                        {
                            Game.CardGame.LoadGame(false, PlayerProperties.PlayerProp.LOAD_SAVE_FILE, false);
                        }
                    }
                    else
                    {
                        if (PlayerProperties.PlayerProp.loadType == LoadType.LOAD_CLOUD)
                        {
                            try
                            {
                                // For cloud loads LOAD_SAVE_FILE holds a base-64 string rather
                                // than a file name. It is cleared after success and after failure,
                                // so a later start does not load it again.
                                Game.CardGame.LoadSavedGameFrom64BaseString(PlayerProperties.PlayerProp.LOAD_SAVE_FILE);

                                PlayerProperties.PlayerProp.LOAD_SAVE_FILE = string.Empty;
                            } catch(System.Exception e)
                            {
                                // Any exception resets loadType to NO_LOAD and leaves through
                                // QuitGameFailedToLoad.
                                PlayerProperties.PlayerProp.loadType = LoadType.NO_LOAD;
                                Debug.Log("Failed to load save: " + e);

                                PlayerProperties.PlayerProp.LOAD_SAVE_FILE = string.Empty;

                                Game.CardGame.QuitGameFailedToLoad();
                            }

                            
                        } else if(PlayerProperties.PlayerProp.loadType == LoadType.LOAD_GAME || PlayerProperties.PlayerProp.loadType == LoadType.LOAD_LEADERBOARD)
                        {
                            Debug.Log("Laoding game: " + PlayerProperties.PlayerProp.LOAD_SAVE_FILE);

                            // Inside this branch LOAD_MULTI_SAVED and RECONNECTING are both false,
                            // so both flags passed here are false.
                            Game.CardGame.LoadGame(PlayerProperties.PlayerProp.LOAD_MULTI_SAVED, PlayerProperties.PlayerProp.LOAD_SAVE_FILE, PlayerProperties.PlayerProp.RECONNECTING);
                        }
                    }
                }
            }
        }

        GameIsFinalized = true;
    }

}
