/*
 * At start, places the menu button, the total-bid display and three player objects in screen
 * pixels, using fractions of the screen's height and width. The spacing and Y positions go into
 * static fields that other code can read once this has started.
 */
using UnityEngine;

/// <summary>
/// GUI position. 
/// Positions the score, menu and card backs on screen
/// </summary>
public class GUIPosition : MonoBehaviour {

    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject TotalBid;
    public GameObject MenuButton;

    public static float PlayerYSpace;
    public static float PlayerXSpace;

    public static float PlayerPos1Y;
    public static float PlayerPos2Y;
    public static float PlayerPos3Y;

    public static float BidPos;

    /// <summary>
    /// Set from Screen.height when the component starts.
    /// </summary>
    private float IconSPace;

	// Use this for initialization
	void Start () 
    {
        // Example: on a 1080-pixel-high screen this is 27, which puts the menu button 54 pixels in
        // from the top and right edges.
        IconSPace = Screen.height * 2.5f / 100f;

        // Screen sizes are integers, so this is integer division: a height of 1080 gives 108, and
        // a width of 1366 gives 136.
        PlayerYSpace = Screen.height * 10 / 100;
        PlayerXSpace = Screen.width * 10 / 100;

        BidPos = PlayerYSpace * 6f;

        MenuButton.transform.position = new Vector3(Screen.width - IconSPace * 2, Screen.height - IconSPace * 2);
        TotalBid.transform.position = new Vector3(IconSPace * 4, Screen.height - IconSPace * 4);
	
        // Player 1 sits at three tenths of the height on the left side. Players 2 and 3 share
        // seven tenths of the height, one near each side.
        PlayerPos1Y = PlayerYSpace * 3f;
        Player1.transform.position = new Vector3(PlayerXSpace, PlayerPos1Y);

        PlayerPos2Y = PlayerYSpace * 7f;
        Player2.transform.position = new Vector3(PlayerXSpace, PlayerPos2Y);

        PlayerPos3Y = PlayerYSpace * 7f;
        Player3.transform.position = new Vector3(Screen.width - PlayerXSpace, PlayerPos3Y);

	}

}
