/*
 * Plays background music and ambient sound from one object that survives scene loads, with a
 * single live instance reached through the static musicPlayer field. LoadSoundTrack picks clip
 * sets from Resources by table level, and SetUpSounds starts the first track. After each track
 * ends, Update waits a delay and then calls SongUp to play the next track in order. Ambience loops
 * its first clip on a second AudioSource, while Update fires the other clips as one-shots at
 * random intervals. The public toggle and pause methods share the musicTurnedOff, musicPaused and
 * waitingOnSoundFX flags, which Update reads to decide whether it may advance the playlist.
 */
using UnityEngine;
using static CardSoundFX;

public class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// The single live instance, set in Awake; copies created by later scene loads destroy
    /// themselves.
    /// </summary>
    public static MusicPlayer musicPlayer = null;

    /// <summary>
    /// Replaced by LoadSoundTrack with the current table's clips; element 0 is the track
    /// SetUpSounds plays first.
    /// </summary>
    public AudioClip[] TrackList;
    /// <summary>
    /// Element 0 is the looping bed assigned to the ambience source; elements from index 1 on are
    /// the one-shots picked by the PlayRandom methods.
    /// </summary>
    public AudioClip[] AmbienceList;
    private AudioSource music;
    public AudioSource ambience;
    [SerializeField]
    private int bNextPlayList = -1;

    [SerializeField]
    float timeDelay = 30;
    [SerializeField]
    bool musicPaused = false;
    public bool musicTurnedOff = false;
    /// <summary>
    /// Set when a sound effect asked for a pause while no music was playing, so Update does not
    /// start the next track under the effect.
    /// </summary>
    public bool waitingOnSoundFX = false;
    [SerializeField]
    bool soundsSetup = false;
    [SerializeField]
    bool noTracks = false;

    [SerializeField]
    bool delayStarted = false;
    [SerializeField]
    bool delayOpeningTrack = false;
    [SerializeField]
    float delayTime = 0;

    [SerializeField]
    bool useAmbientSounds = false;
    [SerializeField]
    float waitForNextAmb = 20.0f;
    /// <summary>
    /// Time.time at or after which Update fires the next ambient one-shot, nextAmbClip being its
    /// index in AmbienceList.
    /// </summary>
    [SerializeField]
    float nextAmbTime = 0.0f;
    [SerializeField]
    int nextAmbClip = 1;

    [SerializeField]
    bool playOpening = false;

    void Awake ()
    {
     
		// Keeps one instance: any later copy destroys its whole GameObject at once, so its Start
		// and Update never run.
		if (musicPlayer != null && musicPlayer != this)         //Check if instance already exists     
        {
            DestroyImmediate(gameObject);                          //If instance already exists, destroy object
        }
        else
        {
            musicPlayer = this;                     //Set it
            DontDestroyOnLoad(gameObject);                      //Don't destroy when loading new scenes
            // The AudioSource must be fetched first because GetOpeningTrack writes music.clip.
            music = GetComponent<AudioSource>();
            GetOpeningTrack();
        }

      
    }

    // Use this for initialization
    void Start () {
        // Music starts only when neither the game nor the music is muted; otherwise musicTurnedOff
        // records that it stays off.
        if (PlayerProperties.GAMEMUTED == false)
        {
            if (PlayerProperties.MUSICMUTED == false)
            {
                if (!music.isPlaying)
                {
                    music.Play();
                    music.volume = 1.0f;
                    if (ambience.clip != null)
                    {
                        ambience.volume = 0.2f;
                        ambience.Play();
                    }
                    Debug.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%Mustic Started");
                }
            }
            else musicTurnedOff = true;
        }
        else musicTurnedOff = true;

    }
	
	// Update is called once per frame
	void Update () {

        // Muting game or music freezes both ambience scheduling and playlist advancing.
        if (PlayerProperties.MUSICMUTED || PlayerProperties.GAMEMUTED)
            return;


        // Only levels 0 and 1 schedule one-shots here; each PlayRandom method sets the next
        // nextAmbTime, so this fires once per interval.
        if (useAmbientSounds && PlayerProperties.EFFECTSMUTED == false)
            if (ambience.isPlaying && nextAmbTime <= Time.time)
            {
                if (PlayerProperties.PlayerProp.currentTableLevel == 0)
                    PlayRandomAmbienceSolo();
                else if (PlayerProperties.PlayerProp.currentTableLevel == 1)
                    PlayRandomFarmAmbience();
            }

        if (noTracks)
            return;

        // Playlist mode: when a track ends, start the timer; once it expires, play the next track.
        // Example: timeDelay 60 and a track ending at Time.time 100 gives delayTime 160, and the
        // first frame after 160 calls SongUp.
        if (bNextPlayList != -1)
        {
            if (!musicTurnedOff && !musicPaused && !waitingOnSoundFX)
            {
                if (!music.isPlaying)
                {
                    if (!delayStarted)
                    {
                        delayTime = Time.time + timeDelay;
                        delayStarted = true;
                    }
                    else if (Time.time > delayTime)
                    {
                        delayStarted = false;
                        delayTime = 0;

                        SongUp();
                    }
                }
                else if (delayStarted && music.isPlaying)
                {
                    // The music restarted during the wait, so the pending timer is cancelled.
                    delayStarted = false;
                    delayTime = 0;
                }

            }

        }
        else if (!musicTurnedOff && !musicPaused)
        {
            // Opening-track mode uses a fixed 20 second gap and replays TrackList[0] through
            // PlayNextOpeningTrack.
            if (!music.isPlaying)
            {
                if (!delayStarted)
                {
                    delayTime = Time.time + 20.0f;
                    delayStarted = true;
                }
                else if (Time.time > delayTime)
                {
                    delayStarted = false;
                    delayTime = 0;
                    PlayNextOpeningTrack();
                }
            }
            else if (delayStarted && music.isPlaying )
            {
                delayStarted = false;
                delayTime = 0;
            }
        }

}

    void GetOpeningTrack ()
    {
        if (playOpening)
        {
            music.clip = TrackList[0];
        }

        // noTracks is set to the same value as playOpening.
        noTracks = playOpening;

        if (AmbienceList.Length > 0 && ambience != null )
        {
            ambience.clip = AmbienceList[0];
        }
    }

    /// <summary>
    /// Replays the opening clip only when playOpening is set and TrackList[0] exists.
    /// </summary>
    void PlayNextOpeningTrack ()
    {
        if (!playOpening || TrackList[0] == null)
            return;

        music.clip = TrackList[0];
        music.Play();
    }

    /// <summary>
    /// Loads ambience and track clips for the table level, preloads their audio data, and starts
    /// the ambience bed. Returns true only when music tracks are available and noTracks is false;
    /// otherwise the music source is stopped.
    /// </summary>
    public bool LoadSoundTrack ()
    {
        ambience.volume = 0.5f;

        int tableLevel = PlayerProperties.PlayerProp.currentTableLevel;

        // In multiplayer the table comes from Dealer.TABLE_TOP_TYPE, not the player's own level.
        if (!PlayerProperties.SINGLE_PLAYER)
        {
            tableLevel = Dealer.TABLE_TOP_TYPE;
        }

        // Levels 0 and 1 and any unknown level load ambience only and set noTracks, so TrackList
        // is left as it was.
        if (tableLevel == 0)
        {
            noTracks = true;
            waitForNextAmb = Random.Range(25,50);
            AmbienceList = Resources.LoadAll<AudioClip>("TutorialSounds/Amb");
        }
        else if (tableLevel == 1)
        {
            noTracks = true;
            waitForNextAmb = Random.Range(5, 15);
            AmbienceList = Resources.LoadAll<AudioClip>("VikingSounds/Amb");
        }
        else if (tableLevel == 2)
        {
            AmbienceList = null;

            timeDelay = 60;
            AmbienceList = Resources.LoadAll<AudioClip>("ArabianSounds/Amb");
            TrackList = Resources.LoadAll<AudioClip>("ArabianSounds/Tracks");
        }
        else if (tableLevel == 3)
        {
            timeDelay = 120;
            AmbienceList = Resources.LoadAll<AudioClip>("MongolSounds/Amb");
            TrackList = Resources.LoadAll<AudioClip>("MongolSounds/Tracks");
        }
        else if (tableLevel == 4)
        {
            // Level 4 primes the between-tracks timer here with a 45 second deadline.
            // delayOpeningTrack then makes SetUpSounds set bNextPlayList to 0 without playing, so
            // Update's SongUp starts TrackList[0] once that deadline passes.
            delayStarted = true;

            timeDelay = 45;
            delayTime = Time.time + timeDelay;
            delayOpeningTrack = true;
            TrackList = Resources.LoadAll<AudioClip>("AztecSounds/Tracks");
            AmbienceList = Resources.LoadAll<AudioClip>("AztecSounds/Amb");
        }
        else if (tableLevel == 5)
        {
            // Level 5 has no ambience, so the null list makes the ambience source stop further
            // down.
            AmbienceList = null;
            timeDelay = 60;

            TrackList = Resources.LoadAll<AudioClip>("NinjaSounds/Tracks");
        }

        else if (tableLevel == 6)
        {
            AmbienceList = Resources.LoadAll<AudioClip>("PirateSounds/Amb");
            TrackList = Resources.LoadAll<AudioClip>("PirateSounds/Tracks");
        }

        else
        {
            Debug.LogError("No sounds found");
            noTracks = true;
            AmbienceList = Resources.LoadAll<AudioClip>("VikingSounds/Amb");
        }

        if (ambience != null)
        {
            if (AmbienceList != null)
            {
                // LoadAudioData preloads each clip so later Play calls need no load first.
                for (int i = 0; i < AmbienceList.Length; i++)
                {
                    AmbienceList[i].LoadAudioData();
                }

                if (AmbienceList.Length > 0)
                {
                    ambience.clip = AmbienceList[0];

                    if (PlayerProperties.GAMEMUTED == false && PlayerProperties.EFFECTSMUTED == false)
                    {
                        ambience.Play();
                    }

                    if (AmbienceList.Length > 1)
                    {
                        useAmbientSounds = true;
                        nextAmbTime = Time.time + waitForNextAmb;
                        // Range with int arguments excludes its upper bound, so the first one-shot
                        // index falls in 1 to Length-1 and never picks the looping bed at 0.
                        nextAmbClip = UnityEngine.Random.Range(1, AmbienceList.Length);
                    }
                
                }

            }
            else ambience.Stop();
        }

        // Stops SetUpSounds from reloading until a return to the start screen clears it.
        soundsSetup = true;

        if (!noTracks && TrackList.Length > 0)
        {     
            for (int i = 0; i < TrackList.Length; i++)
            {
                TrackList[i].LoadAudioData();
            }

            return true;
        }
        else
        {
           music.Stop();
        }

        return false;
    }

    /// <summary>
    /// Releases the audio data of every loaded track and ambience clip, skipping null lists and
    /// null entries.
    /// </summary>
    public void UnloadAudioData()
    {
        if (TrackList != null && TrackList.Length > 0)
        {
            for (int i = 0; i < TrackList.Length; i++)
            {
                if (TrackList[i] != null)
                {
                    TrackList[i].UnloadAudioData();
                }
            }
        }

        if (AmbienceList != null && AmbienceList.Length > 0)
        {
            for (int i = 0; i < AmbienceList.Length; i++)
            {
                if (AmbienceList[i] != null)
                {
                    AmbienceList[i].UnloadAudioData();
                }
            }
        }


    }

    /// <summary>
    /// Picks the next one-shot without an immediate repeat. A clash steps to the following index
    /// and wraps to 1. Example: Length 4, nextAmbClip 3, roll 3, so 4 equals Length and the index
    /// becomes 1.
    /// </summary>
    void PlayRandomAmbienceSolo()
    {
        if (AmbienceList.Length > 1)
        {
            SoundFXPlayer.PlaySingleClip(AmbienceList[nextAmbClip]);
            waitForNextAmb = UnityEngine.Random.Range(25, 50);
            nextAmbTime = Time.time + waitForNextAmb;

            int tempNextClip = UnityEngine.Random.Range(1, AmbienceList.Length);
            if (nextAmbClip == tempNextClip)
            {
                nextAmbClip = nextAmbClip + 1;
                if (nextAmbClip == AmbienceList.Length)
                    nextAmbClip = 1;
            }
            else
                nextAmbClip = tempNextClip;
        }
    }

    /// <summary>
    /// Rotates between clip groups 1-5, 6-10 and 11 up. After group 1 it picks from 6 up. After
    /// group 2 it picks 11 up or 1-5 with even odds. After group 3, a roll of 75-99 out of 0-99
    /// (25%) picks 1-10, else 1-5.
    /// </summary>
    void PlayRandomFarmAmbience()
    {
        if (AmbienceList.Length > 1)
        {
            SoundFXPlayer.PlaySingleClip(AmbienceList[nextAmbClip]);
            waitForNextAmb = UnityEngine.Random.Range(2, 15);
            nextAmbTime = Time.time + waitForNextAmb;

            int tempClip = 0;

            if(nextAmbClip <= 5)
            {
                tempClip = UnityEngine.Random.Range(6, AmbienceList.Length);
            }
            else if(nextAmbClip <= 10)
            {
                if(UnityEngine.Random.value < 0.5f)
                    tempClip = UnityEngine.Random.Range(11, AmbienceList.Length);
                else
                    tempClip = UnityEngine.Random.Range(1, 6);
            }
            else if(UnityEngine.Random.Range(0, 100) >= 75)
                tempClip = UnityEngine.Random.Range(1, 11);
            else
                tempClip = UnityEngine.Random.Range(1, 6);

            nextAmbClip = tempClip;
        }
    }

    /// <summary>
    /// Outside the start screen, this loads the level's sounds once and starts or resumes music. At
    /// the start screen, it clears noTracks and soundsSetup so the next level reloads, then resets
    /// the players.
    /// </summary>
    public void SetUpSounds()
    {
        musicTurnedOff = false;
        delayStarted = false;

        if (!LevelManager.LM.IsAtStartScreen)
        {
            // prevents music sound clicking when new level loads
            music.loop = false;


            if (!soundsSetup)
            {
                Debug.Log("+++++++++++++++++++++++++++++++++++ LOOKING for tracks! level: " + PlayerProperties.PlayerProp.currentTableLevel);

                if (LoadSoundTrack())
                {
                    if (PlayerProperties.GAMEMUTED || PlayerProperties.MUSICMUTED)
                        musicTurnedOff = true;

                    // A fresh playlist plays track 0 at once and queues index 1. With a single
                    // track, bNextPlayList stays -1. When the start is delayed or muted, index 0
                    // is queued so the first SongUp plays track 0.
                    if (bNextPlayList == -1)
                    {
                        music.Stop();

                        Debug.Log("music.Stop ();");
                        music.clip = TrackList[0];
                        if (delayOpeningTrack == false && musicTurnedOff == false)
                        {
                            music.Play();
                            if (TrackList.Length > 1)
                                bNextPlayList = 1;
                        }
                        else
                            bNextPlayList = 0;
                    }
                }
                else
                    noTracks = true;
            }

            // Resumes a paused track, or plays the current clip if stopped, unless a delayed start
            // is pending or sound is muted.
            if (!noTracks && TrackList.Length > 0 && delayStarted == false && PlayerProperties.GAMEMUTED == false && PlayerProperties.MUSICMUTED == false)
            {
                if (musicPaused)
                    music.UnPause();
                else
                {
                    if (!music.isPlaying)
                        music.Play();
                }
            }
          
        }
        else if (music)
        {
            noTracks = false;
            soundsSetup = false;
            ResetMusic();
        }
    }

    /// <summary>
    /// Stops both sources, clears the playlist index and reassigns the opening clip at half volume;
    /// music plays again only if start is true and tracks exist.
    /// </summary>
    void ResetMusic(bool start = false)
    {
        ambience.Stop();
        music.Stop();
        bNextPlayList = -1;
        GetOpeningTrack();
        music.volume = 0.5f;

        if (start && !noTracks)
        {
            music.Play();
        }
    }

    void shufflePlayList ()
    {
        for (int i = TrackList.Length - 1; i > 0; i--) {

            int j = UnityEngine.Random.Range(0, i);

            AudioClip tempClip = TrackList[i];
            TrackList[i] = TrackList[j];
            TrackList[j] = tempClip;
        }
    }

    /// <summary>
    /// Plays the queued track and advances the index with wraparound. Example: 3 tracks and index 2
    /// play TrackList[2], then 3 equals Length, so the index becomes 0.
    /// </summary>
    public void SongUp ()
    {
        if (!musicTurnedOff && !musicPaused && !noTracks)
        {
            music.clip = TrackList[bNextPlayList];
            music.Play();
           
            bNextPlayList = bNextPlayList + 1;
            if (bNextPlayList == TrackList.Length)
                bNextPlayList = 0;
        }
    }

    /// <summary>
    /// True pauses any playing music and marks it turned off. False resumes the paused clip or
    /// plays it from the start, then clears all three blocking flags.
    /// </summary>
    public void toggleSilenceMusic(bool value)
    {
        if (value == true)
        {
            musicTurnedOff = true;

            if (music.isPlaying)
            {
                music.Pause();
                musicPaused = true;
            }
        }
        else
        {
            if (noTracks == false)
            {
                if (musicPaused)
                {
                    music.UnPause();
                }
                else
                    music.Play();
            }

            waitingOnSoundFX = false;
            musicTurnedOff = false;
            musicPaused = false;
        }
    }

    /// <summary>
    /// Marks music turned off so Update and SongUp leave the loaded score alone while it plays.
    /// </summary>
    public void StartTheatricScore(string musicPath)
    {
        musicTurnedOff = true;
        waitingOnSoundFX = false;

        music.clip = Resources.Load<AudioClip>(musicPath);
        music.Play();
    }

    /// <summary>
    /// Flips music on or off and stores the result in PlayerProperties.MUSICMUTED.
    /// </summary>
    public void toggleSilenceAll ()
    {
        if (musicTurnedOff )
        {
            if (!noTracks)
                music.Play();
            
            musicTurnedOff = false;
            musicPaused = false;
        }
        else
        {
            musicTurnedOff = true;
            musicPaused = true;
            music.Pause();
        }

        PlayerProperties.MUSICMUTED = musicTurnedOff;

        Debug.Log("musicSilenced: " + musicTurnedOff);
    }

    public void toggleSilenceAmbience (bool value)
    {
        // Outside the start screen, a level with no ambience clips ignores the request.
        if (!LevelManager.LM.IsAtStartScreen && (AmbienceList == null || AmbienceList.Length == 0))
            return;

        if (value == true)
        {
          

            // A stopped source is started and then paused at once, so muting leaves it paused
            // whether it was playing or stopped.
            if (ambience.isPlaying == false)
                ambience.Play();

            ambience.Pause();
        }

        else
        {
            if (ambience.isPlaying == false)
                ambience.Play();
            else
                ambience.UnPause();
        }
    }

    public void togglePlayer ()
    {
        if (!musicTurnedOff)
        {
            if (music.isPlaying)
            {
                music.Pause();
                musicPaused = true;
            }
            else
            {
                music.UnPause();
                musicPaused = false;
            }
        }
    }

    /// <summary>
    /// If nothing is playing, waitingOnSoundFX holds the playlist until UnPauseMusic clears it.
    /// </summary>
    public void PauseForSoundFX ()
    {
        if (!musicTurnedOff)
        {
            if (music.isPlaying)
            {
                music.Pause();
                musicPaused = true;
            }
            else
            {
                waitingOnSoundFX = true;
            }
        }

    }

    /// <summary>
    /// Resumes paused music, or starts a stopped clip when no between-tracks delay is pending, but
    /// only when nothing mutes music.
    /// </summary>
    public void UnPauseMusic()
    {
        if (PlayerProperties.MUSICMUTED == false &&
            PlayerProperties.GAMEMUTED == false &&
            noTracks == false &&
            musicTurnedOff == false)
        {
            waitingOnSoundFX = false;
            if (musicPaused)
            {
                music.UnPause();
                musicPaused = false;
            }
            else if(!music.isPlaying && !delayStarted)
            {
                music.Play();
            }
        }
    }

    /// <summary>
    /// With checkPlayerProp, only volumes below PlayerProperties.MUSIC_VOLUME are applied; others
    /// leave the volume unchanged.
    /// </summary>
    public void ChangeMusicVolume (float volume, bool checkPlayerProp = false)
    {
        if (checkPlayerProp)
        {
            if (volume < PlayerProperties.MUSIC_VOLUME)
                music.volume = volume;
        }
        else music.volume = volume;
    }

    /// <summary>
    /// Flips the global mute and applies the new state to music and ambience alike.
    /// </summary>
    public void togglMainVolume ()
    {
        PlayerProperties.GAMEMUTED = !PlayerProperties.GAMEMUTED;

        toggleSilenceMusic(PlayerProperties.GAMEMUTED);
        toggleSilenceAmbience(PlayerProperties.GAMEMUTED);
    }

    bool getRandomTrueFalse ()
    {
        if (UnityEngine.Random.value >= 0.5f)
            return true;

        return false;
    }

}
