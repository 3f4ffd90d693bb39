/*
 * Plays voice taunts and shows matching speech bubbles for three seats: tauntPlayer and
 * Player1Bubble belong to the local seat, and the 2 and 3 variants belong to the other two seats.
 * Start gathers the ChatBubble-tagged objects into chatBubbles, sorted by chatBubble ID, and each
 * bubble supplies the clip to play. playTaunt plays the chosen clip locally and passes it on to
 * playTauntID, which routes a player's taunt to the audio source for that player's seat. Update
 * polls the three sources every frame, opens or closes each bubble as its audio starts or stops,
 * and sets the text from getTauntString.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Taunt : MonoBehaviour
{
    public AudioSource tauntPlayer;
    public AudioSource tauntPlayer2;
    public AudioSource tauntPlayer3;

    public GameObject Player1Bubble;
    public GameObject Player2Bubble;
    public GameObject Player3Bubble;

    /// <summary>
    /// One flag per seat records whether its bubble is shown, so Update reacts only when playback
    /// starts or stops.
    /// </summary>
    private bool toggleBubble;
    private bool toggleBubble2;
    private bool toggleBubble3;

    public List<GameObject> chatBubbles;

    /// <summary>
    /// Shared by all seats; a bubble that opens takes its text from whichever taunt was requested
    /// last.
    /// </summary>
    private int playedtauntID;

    private void Start()
    {
        chatBubbles = new List<GameObject>();
        setupSortedChatBubbleObjects(true);
    }

    private void Update()
    {
        //custom turned off for Pos1
        if (!tauntPlayer.isPlaying && toggleBubble)
        {
            // The local seat's bubble closes through its Animator's CloseChatBubble trigger,
            // whereas the bubbles for seats 2 and 3 are deactivated.
            tauntPlayer.GetComponentInChildren<Animator>().SetTrigger("CloseChatBubble");
            toggleBubble = false;

        }

        if (!toggleBubble && tauntPlayer.isPlaying)
        {
            Player1Bubble.SetActive(true);
            // All seats write to the same Text, the first one found under this object, so it shows
            // the line that was set most recently.
            gameObject.GetComponentInChildren<Text>().text = getTauntString(playedtauntID);
            toggleBubble = true;
        }

        //custom turned off for Pos2
        if (!tauntPlayer2.isPlaying && toggleBubble2)
        {
            Player2Bubble.SetActive(false);
            toggleBubble2 = false;
            // Closing seat 2 or 3 also clears that shared text.
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }

        if (!toggleBubble2 && tauntPlayer2.isPlaying)
        {
            gameObject.GetComponentInChildren<Text>().text = getTauntString(playedtauntID);
            Player2Bubble.SetActive(true);
            toggleBubble2 = true;

        }

        //custom turned off for Pos3
        if (!tauntPlayer3.isPlaying && toggleBubble3)
        {
            Player3Bubble.SetActive(false);
            toggleBubble3 = false;
            gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }

        if (!toggleBubble3 && tauntPlayer3.isPlaying)
        {
            gameObject.GetComponentInChildren<Text>().text = getTauntString(playedtauntID);
            Player3Bubble.SetActive(true);
            toggleBubble3 = true;

        }
    }


    public void setupSortedChatBubbleObjects(bool sort)
    {
        // Finds only active objects tagged ChatBubble; when sort is true, each must carry a
        // chatBubble component or the comparison fails.
        GameObject[] chatBubbleObjects = GameObject.FindGameObjectsWithTag("ChatBubble");
        if (chatBubbleObjects.Length == 0)
        {
            Debug.Log("No game objects are tagged with ChatBubble");
        }

        List<GameObject> bubbleSortList = new List<GameObject>();
        for (int q = 0; q < chatBubbleObjects.Length; q++)
        {
            bubbleSortList.Add(chatBubbleObjects[q]);
        }

        //sort the chat bubbles by ID
        if (sort == true)
        {
            // Sorts by chatBubble.ID in ascending order; for IDs 0, 1, 2 each list index equals
            // its ID.
            bubbleSortList.Sort(delegate (GameObject Player1, GameObject Player2)
            {
                int ID1 = Player1.GetComponent<chatBubble>().ID;
                int ID2 = Player2.GetComponent<chatBubble>().ID;
                return ID1.CompareTo(ID2);
            });
        }
        // Appends without clearing chatBubbles, so a second call adds a second copy of each
        // bubble.
        for (int j = 0; j < chatBubbleObjects.Length; j++)
        {
            chatBubbles.Add(bubbleSortList[j]);
        }

    }

    /// <summary>
    /// bubbleID is a position in chatBubbles; that bubble's clip plays on the local source.
    /// </summary>
    public void playTaunt(int bubbleID)
    {
        tauntPlayer.clip = chatBubbles[bubbleID].GetComponent<chatBubble>().playClip;
        playedtauntID = bubbleID;
        tauntPlayer.Play();

        playTauntID(Dealer.CardDealer.DEALER_LOCALPLAYERID, chatBubbles[bubbleID].GetComponent<chatBubble>().ID);

    }

    /// <summary>
    /// Maps the sender to a seat by its offset from the local player: one step ahead (for local 0,
    /// player 1; for local 2, player 0) plays on tauntPlayer2, and two steps ahead plays on
    /// tauntPlayer3. Any other pairing finds no source and only logs. bubbleID serves both as the
    /// index into chatBubbles and as the text ID.
    /// </summary>
    public void playTauntID(int playerID, int bubbleID)
    {
        playedtauntID = bubbleID;
        AudioSource playerSource = null;

        if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 0)
        {
            if (playerID == 1)
            {
                playerSource = tauntPlayer2;
            }
            else if (playerID == 2)
            {
                playerSource = tauntPlayer3;
            }
        }
        else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 1)
        {
            if (playerID == 2)
            {
                playerSource = tauntPlayer2;
            }
            else if (playerID == 0)
            {
                playerSource = tauntPlayer3;
            }
        }
        else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 2)
        {
            if (playerID == 0)
            {
                playerSource = tauntPlayer2;
            }
            else if (playerID == 1)
            {
                playerSource = tauntPlayer3;
            }
        }


        if (playerSource != null)
        {
            playerSource.clip = chatBubbles[bubbleID].GetComponent<chatBubble>().playClip;
            playerSource.Play();
        }
        else
        {
            Debug.LogError("playerSource != null");
        }
    }

    /// <summary>
    /// IDs 0 to 17 have a line; 18 to 24 return "Default" silently, and any other ID returns
    /// "Default" and logs.
    /// </summary>
    private string getTauntString(int tauntID)
    {
        string returnString = "Default";

        switch (tauntID)
        {

            case 0:
                returnString = "You're going down!";
                break;
            case 1:
                returnString = "Ya ha ha!";
                break;
            case 2:
                returnString = "Hail to ye!";
                break;
            case 3:
                returnString = "Well ain't that fine!";
                break;
            case 4:
                returnString = "Make no mistake!";
                break;
            case 5:
                returnString = "Ya ha ha ha!";
                break;
            case 6:
                returnString = "I'll cut you open and show you the black stuff inside ya!";
                break;
            case 7:
                returnString = "Yaharrrrgh!";
                break;
            case 8:
                returnString = "Come right in I gota nice place all set up for ya, in Davy Jone's locker, huh huh huh!";
                break;
            case 9:
                returnString = "Something wicked is about to happend, I can feel it in me bones.";
                break;
            case 10:
                returnString = "Fifteen men on a dead man's chest, yo ho ho and a bottle of rum!";
                break;
            case 11:
                returnString = "Avast, ye scurvy dog, heave to or I'll have your guts for garter!";
                break;
            case 12:
                returnString = "Hmm ha ha ha ha!";
                break;
            case 13:
                returnString = "Move your carcas!";
                break;
            case 14:
                returnString = "Let's get moving!";
                break;
            case 15:
                returnString = "I approve.";
                break;
            case 16:
                returnString = "I can do this.";
                break;
            case 17:
                returnString = "Aarragh, shadow and heck!";
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                break;
            case 24:
                break;
            default:
                Debug.Log("Did not find matching taunt text");
                break;
        }
        return returnString;
    }
}
