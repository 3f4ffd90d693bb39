/*
 * Plays game sound effects through three AudioSources used as a small pool. PlaySoundFX,
 * PlaySingleClip and PlayingCard_FX take the first idle source and drop the sound when all are
 * busy, while the greeting, win and lose methods claim a source even if it is playing. Effects are
 * found by casting a GameSoundFX value to an index into the SoundFX clip array, and the Stop and
 * Check helpers spot a playing effect by comparing a source's clip with a fixed array slot. One
 * instance persists across scene loads and later copies destroy themselves; mute flags and music
 * volume come from PlayerProperties and MusicPlayer.
 */
using System;
using UnityEngine;

public class CardSoundFX : MonoBehaviour
{
    public AudioClip[] PlayingCard;
	public AudioSource SoundFX1;
	public AudioSource SoundFX2;
	public AudioSource SoundFX3;
	public AudioClip Win;
	public AudioClip Lose;

    // IMPORTANT: The arrangement of SoundFX in Unity Editor needs to *exactly* match the ordering in GameSoundFX!
	public AudioClip[] SoundFX;
    /// <summary>
    /// Values double as SoundFX indices 0 to 35; NO_SOUND (-1) is filtered out before indexing, and
    /// NUM_SOUND_FX equals the count of real effects.
    /// </summary>
    public enum GameSoundFX : int
    {
        NO_SOUND = -1,
        SOUND_FX_SUMMARY_OPEN = 0,
        SOUND_FX_SUMMARY_CLOSE = 1,
        SOUND_FX_PANEL_OPEN = 2,
        SOUND_FX_WOOD_BUTTON_CLICK = 3,
        SOUND_FX_CARD_FLIP0 = 4,
        SOUND_FX_BAG_FALL = 5,
        SOUND_FX_WOOD_TOGGLE = 6,
        SOUND_FX_WOOD_CLOSE = 7,
        SOUND_FX_SIGN_DROP = 8,
        SOUND_FX_FLAG_CLOSE = 9,
        SOUND_FX_PAPER_PAGE = 10,
        SOUND_FX_PICK_CARD = 11,
        SOUND_FX_SWORD_FLIP_UP = 12,
        SOUND_FX_SWORD_FLIP_OVER = 13,
        SOUND_FX_SHIP_WHEEL_CLICK = 14,
        SOUND_FX_PICK_DEAL = 15,
        SOUND_FX_HAND_FLIP = 16,
        SOUND_FX_FACE_SLAP0 = 17,
        SOUND_FX_SWORD_IMPACT0 = 18,
        SOUND_FX_CANNONFIRE0 = 19,
        SOUND_FX_TAKETRICK = 20,
        SOUND_FX_TAKEBAG = 21,
        SOUND_FX_DROPCOINS = 22,
        SOUND_FX_STORYBOARD_OPEN = 23,
        SOUND_FX_STORYBOARD_SLIDE = 24,
        SOUND_FX_SWASHBUCKLING = 25,
        SOUND_FX_BLACKSPOT = 26,
        SOUND_FX_FUSEBURN = 27,
        SOUND_FX_OPPONENT_FLIP = 28,
        SOUND_FX_SPEAK_BUBBLE_OPEN = 29,
        SOUND_FX_SPEAK_BUBBLE_NEXT = 30,
        SOUND_FX_SPEAK_BUBBLE_NEW = 31,
        SOUND_FX_PIRATE_CHEER = 32,
        SOUND_FX_SPADES_BROKE = 33,
        SOUND_FX_DRAIN_HEALTH = 34,
        SOUND_FX_GAIN_HEALTH = 35,
        NUM_SOUND_FX = 36,
    };

	private bool OPEN_LEVELSELECT;

	private static CardSoundFX soundFXPlayer;

	/// <summary>
	/// Lazily found on first use and cached; logs an error and returns null when no instance is
	/// active.
	/// </summary>
	public static CardSoundFX SoundFXPlayer
	{
		get
		{
			if (!CardSoundFX.soundFXPlayer)
			{
				CardSoundFX.soundFXPlayer = (UnityEngine.Object.FindObjectOfType(typeof(CardSoundFX)) as CardSoundFX);
				if (!CardSoundFX.soundFXPlayer)
				{
					Debug.LogError("There needs to be one active CardSoundFX script on a GameObject in your scene.");
				}
			}
			return CardSoundFX.soundFXPlayer;
		}
	}

	private void Awake()
	{
		// The getter runs first: with none cached it finds an instance, and if that is another
		// object this one destroys itself. When a new scene brings a second CardSoundFX, the
		// cached survivor from the earlier scene is returned, so only the newcomer is removed.
		if (CardSoundFX.SoundFXPlayer != this)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
		else
		{
			CardSoundFX.soundFXPlayer = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
	}

	public void SetupHealthSounds()
	{
		// Slots 34 and 35 are DRAIN_HEALTH and GAIN_HEALTH; this preloads their audio data before
		// they are played.
		this.SoundFX[34].LoadAudioData();
		this.SoundFX[35].LoadAudioData();
	}

	public void toggleSoundFX()
	{
		// Flips only SoundFX1 and SoundFX2; SoundFX3 keeps its own mute state.
		this.SoundFX1.mute = !this.SoundFX1.mute;
		this.SoundFX2.mute = !this.SoundFX2.mute;
	}

	public void PlaySoundFX(CardSoundFX.GameSoundFX effect)
	{
		// Returns with nothing played when game or effects are muted or NO_SOUND is passed.
		if (PlayerProperties.GAMEMUTED || PlayerProperties.EFFECTSMUTED || effect == CardSoundFX.GameSoundFX.NO_SOUND)
		{
			return;
		}
		if (!this.SoundFX1.isPlaying)
		{
			this.SoundFX1.clip = this.SoundFX[(int)effect];
			this.SoundFX1.Play();
			Debug.Log("PlaySoundFX(GameSoundFX effect): " + effect + " on Sound Player: 1");
		}
		else if (!this.SoundFX2.isPlaying)
		{
			this.SoundFX2.clip = this.SoundFX[(int)effect];
			this.SoundFX2.Play();
			Debug.Log("PlaySoundFX(GameSoundFX effect): " + effect + " on Sound Player: 2");
		}
		else if (!this.SoundFX3.isPlaying)
		{
			this.SoundFX3.clip = this.SoundFX[(int)effect];
			this.SoundFX3.Play();
			Debug.Log("PlaySoundFX(GameSoundFX effect): " + effect + " on Sound Player: 3");
		}
		else if (this.SoundFX3.clip == this.SoundFX[20])
		{
			this.SoundFX3.Stop();
			this.SoundFX3.clip = this.SoundFX[(int)effect];
			this.SoundFX3.Play();
			Debug.Log("PlaySoundFX(SOUND_FX_TAKETRICK): " + effect + " on Sound Player: 3");
		}
	}

	public bool CheckShipWheelClick()
	{
		// Slot 14 is SHIP_WHEEL_CLICK; only SoundFX1 is checked.
		return this.SoundFX1.isPlaying && this.SoundFX1.clip == this.SoundFX[14];
	}

	public void StopFuse()
	{
		// Stops the first source found playing the fuse clip (slot 27), searching in order 1, 2,
		// 3.
		if (this.SoundFX1.isPlaying && this.SoundFX1.clip == this.SoundFX[27])
		{
			this.SoundFX1.Stop();
		}
		else if (this.SoundFX2.isPlaying && this.SoundFX2.clip == this.SoundFX[27])
		{
			this.SoundFX2.Stop();
		}
		else if (this.SoundFX3.isPlaying && this.SoundFX3.clip == this.SoundFX[27])
		{
			this.SoundFX3.Stop();
		}
	}

	public void StopOpponentFlip()
	{
		// Same search as StopFuse, for the opponent-flip clip in slot 28.
		if (this.SoundFX1.isPlaying && this.SoundFX1.clip == this.SoundFX[28])
		{
			this.SoundFX1.Stop();
		}
		else if (this.SoundFX2.isPlaying && this.SoundFX2.clip == this.SoundFX[28])
		{
			this.SoundFX2.Stop();
		}
		else if (this.SoundFX3.isPlaying && this.SoundFX3.clip == this.SoundFX[28])
		{
			this.SoundFX3.Stop();
		}
	}

	public void PlaySingleClip(AudioClip clip)
	{
		// Tries sources in order 2, 3, 1 and ignores the mute flags.
		if (!this.SoundFX2.isPlaying)
		{
			this.SoundFX2.clip = clip;
			this.SoundFX2.Play();
		}
		else if (!this.SoundFX3.isPlaying)
		{
			this.SoundFX3.clip = clip;
			this.SoundFX3.Play();
		}
		else if (!this.SoundFX1.isPlaying)
		{
			this.SoundFX1.clip = clip;
			this.SoundFX1.Play();
		}
	}

	public int PlayGreeingClip(AudioClip clip)
	{
		// Never drops the clip: if sources 1 and 2 are busy it replaces whatever SoundFX3 plays.
		// The returned source number can be passed to IsSoundFXPlayerPlaying to poll the clip.
		if (!this.SoundFX1.isPlaying)
		{
			this.SoundFX1.clip = clip;
			this.SoundFX1.Play();
			return 1;
		}
		if (!this.SoundFX2.isPlaying)
		{
			this.SoundFX2.clip = clip;
			this.SoundFX2.Play();
			return 2;
		}
		this.SoundFX3.clip = clip;
		this.SoundFX3.Play();
		return 3;
	}

	private void VolumesDown()
	{
		// Sets music volume to 0.07; VolumesUp restores PlayerProperties.MUSIC_VOLUME.
		MusicPlayer.musicPlayer.ChangeMusicVolume(0.07f, true);
	}

	private void VolumesUp()
	{
		MusicPlayer.musicPlayer.ChangeMusicVolume(PlayerProperties.MUSIC_VOLUME, false);
	}

	public bool IsSoundFXPlayerPlaying(int player)
	{
		// Any number other than 1 or 2 reports SoundFX3.
		if (player == 1)
		{
			return this.SoundFX1.isPlaying;
		}
		if (player == 2)
		{
			return this.SoundFX2.isPlaying;
		}
		return this.SoundFX3.isPlaying;
	}

	public bool isSoundFX1Playing()
	{
		return this.SoundFX1.isPlaying;
	}

	public void PlaySoundFX(int effect)
	{
		if (!PlayerProperties.GAMEMUTED && !PlayerProperties.EFFECTSMUTED && effect != -1)
		{
			// A wood-button click always takes SoundFX1, restarting it if busy; any other effect
			// uses SoundFX1 when idle and otherwise SoundFX2, replacing what it plays.
			if (!this.SoundFX1.isPlaying || effect == ((int)CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK))
			{
				this.SoundFX1.clip = this.SoundFX[effect];
				this.SoundFX1.Play();
			}
			else if (!this.SoundFX2.isPlaying || effect != ((int)CardSoundFX.GameSoundFX.SOUND_FX_WOOD_BUTTON_CLICK))
			{
				this.SoundFX2.clip = this.SoundFX[effect];
				this.SoundFX2.Play();
			}
			else if (!this.SoundFX3.isPlaying)
			{
				this.SoundFX3.clip = this.SoundFX[effect];
				this.SoundFX3.Play();
			}
		}
		// Logged even when muted or given -1.
		Debug.Log("Clicked PlaySoundFX(GameSoundFX effect): " + effect);
	}

	public void PlayingCard_FX()
	{
		if (!PlayerProperties.GAMEMUTED && !PlayerProperties.EFFECTSMUTED)
		{
			if (!this.SoundFX1.isPlaying)
			{
				// Integer Random.Range excludes the upper bound, so any index 0..Length-1 can be
				// picked.
				this.SoundFX1.clip = this.PlayingCard[UnityEngine.Random.Range(0, this.PlayingCard.Length)];
				this.SoundFX1.Play();
			}
			else if (!this.SoundFX2.isPlaying)
			{
				this.SoundFX2.clip = this.PlayingCard[UnityEngine.Random.Range(0, this.PlayingCard.Length)];
				this.SoundFX2.Play();
			}
			else if (!this.SoundFX3.isPlaying)
			{
				this.SoundFX3.clip = this.PlayingCard[UnityEngine.Random.Range(0, this.PlayingCard.Length)];
				this.SoundFX3.Play();
			}
		}
	}

	public void WinningCheer(bool winTune = false)
	{
		// Plays only when winTune is true; it pauses music and takes SoundFX2 without checking
		// EFFECTSMUTED.
		if (!PlayerProperties.GAMEMUTED && winTune)
		{
			MusicPlayer.musicPlayer.PauseForSoundFX();
			this.SoundFX2.clip = this.Win;
			this.SoundFX2.Play();
		}
	}

	public void LosingSound()
	{
		// Pauses music and forces SoundFX1; only the global mute stops it.
		if (!PlayerProperties.GAMEMUTED)
		{
			MusicPlayer.musicPlayer.PauseForSoundFX();
			this.SoundFX1.clip = this.Lose;
			this.SoundFX1.Play();
		}
	}

	public void ChangeSoundFXVolume(float volume)
	{
		// SoundFX3 keeps its own volume.
		this.SoundFX1.volume = volume;
		this.SoundFX2.volume = volume;
	}

	public void stopPlayers()
	{
		if (this.SoundFX1.isPlaying)
		{
			this.SoundFX1.Stop();
		}
		if (this.SoundFX2.isPlaying)
		{
			this.SoundFX2.Stop();
		}
		if (this.SoundFX3.isPlaying)
		{
			this.SoundFX3.Stop();
		}
	}
}
