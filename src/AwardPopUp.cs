/*
 * Shows a text popup under the Canvas, keeping its world position, and plays its assigned sound
 * clip. The text reads a plus sign followed by Dealer.CATCH_AWARD_MAX. When timer is above zero,
 * the object destroys itself after that many seconds; otherwise it stays until something else
 * removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardPopUp : MonoBehaviour {

    public float timer;
    private int Player;
    private AudioSource Audio;
    public AudioClip SoundFX;

	// Use this for initialization
	void Start () 
    {
        Audio = GetComponent<AudioSource>();
        Audio.clip = SoundFX;
        GameObject Canvas = GameObject.Find("Canvas");
        transform.SetParent(Canvas.transform, true);
        ChangeTextFor(Player);
        Audio.Play();
        if (timer > 0.0f)
            Destroy(gameObject, timer);
	}

    public void ChangeTextFor(int iPlayer)
    {
        Text Words = GetComponent<Text>();
        Words.text = "+" + Dealer.CATCH_AWARD_MAX;
    }

    public void setPlayer(int iPlayer)
    {
        Player = iPlayer;
    }
}
