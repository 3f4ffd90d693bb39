/*
 * Holds an ID number and an audio clip for other code to read; it has no behaviour of its own.
 */
using UnityEngine;

public class chatBubble : MonoBehaviour {

    public int ID;
    public AudioClip playClip;
}
