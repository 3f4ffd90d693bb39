using UnityEngine;



/// <summary>
/// GUI position. 
/// Positions the score, menu and card backs on screen
/// </summary>
public class GUICutCards : MonoBehaviour 
{

    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject MenuButton;
    public GameObject HighCardPanel;

    public static float PlayerYSpace;
    public static float PlayerXSpace;

    public float PlayerPos1Y;
    public float PlayerPos2Y;
    public float PlayerPos3Y;

    public float BidPos;

    /// <summary>
    /// This is set from Screen.height in Start.
    /// </summary>
    private float IconSPace;

	// Use this for initialization
	void Start () 
    {
        IconSPace = Screen.height * 2.5f / 100f;
        // Integer division happens before the value becomes a float, so for example a height of
        // 1015 gives 101, not 101.5.
        PlayerYSpace = Screen.height * 10 / 100;
        PlayerXSpace = Screen.width * 10 / 100;

        // With a height of 1000, bids sit at 600 pixels.
        BidPos = PlayerYSpace * 6f;

        // With a height of 1000, IconSPace is 25, so the menu sits 50 pixels in from the top-right
        // corner.
        MenuButton.transform.position = new Vector3(Screen.width - IconSPace * 2, Screen.height - IconSPace * 2);

        // Player 1 sits lower and further in than on the main table; at 1000 by 2000 that is 220
        // high and 600 across.
        PlayerPos1Y = PlayerYSpace * 2.2f;
        Player1.transform.position = new Vector3(PlayerXSpace * 3, PlayerPos1Y);

        PlayerPos2Y = PlayerYSpace * 7f;
        Player2.transform.position = new Vector3(PlayerXSpace, PlayerPos2Y);

        PlayerPos3Y = PlayerYSpace * 7f;
        Player3.transform.position = new Vector3(Screen.width - PlayerXSpace, PlayerPos3Y);

	}
}
