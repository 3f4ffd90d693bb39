/*
 * Start either removes the DebugExit, ResetStory and DebugTools objects when Game.DebugMe is false
 * and IsAtCutthroat is true, or shows them and records world positions for seats 2 and 3. The
 * other methods are button handlers: one logs camera conversions, one drops the network
 * connection, and one shows the strategies of the players at seats 2 and 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class debug : MonoBehaviour {

    public Text PlayerPos2Strat;
    public Text PlayerPos3Strat;
    [SerializeField]
    GameObject StoryBoard;
    [SerializeField]
    GameObject DebugTools;

    public Vector3 Player2Cords;
    public Vector3 Player3Cords;

    private void Start()
    {
        if (!Game.DebugMe && LevelManager.LM.IsAtCutthroat)
        {
            // GetComponentInParent starts its search on this GameObject, so this call disables
            // this component.
            GetComponentInParent<debug>().enabled = false;
            Destroy(StoryBoard.transform.Find("StoryBoardAnimate/DebugExit").gameObject);
            Destroy(StoryBoard.transform.Find("StoryBoardAnimate/ResetStory").gameObject);
            Destroy(DebugTools);
            return;
        }

        Player2Cords = new Vector3(0.0f, 0.0f, 0.0f);
        Player3Cords = new Vector3(0.0f, 0.0f, 0.0f);

        // The seat markers' transform positions are treated as screen pixels and converted to
        // world space, then z is fixed at -1.
        Player2Cords = Camera.main.ScreenToWorldPoint(new Vector3(Game.CardGame.Player2Pos.transform.position.x, Game.CardGame.Player2Pos.transform.position.y));
        Player2Cords.z = -1f;

        Player3Cords = Camera.main.ScreenToWorldPoint(new Vector3(Game.CardGame.Player3Pos.transform.position.x, Game.CardGame.Player3Pos.transform.position.y));
        Player3Cords.z = -1f;

        StoryBoard.transform.Find("StoryBoardAnimate/DebugExit").gameObject.SetActive(true);
        StoryBoard.transform.Find("StoryBoardAnimate/ResetStory").gameObject.SetActive(true);
        DebugTools.SetActive(true);
    }

    public void ReDraw()
    {
        Debug.Log("*************************************************************");
        Debug.Log("Transport X: " + transform.position);

        Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        Debug.Log("WorldToScreenPoint: " + screenPosition);

        // Each conversion receives the raw transform.position, not the previous result, so the
        // logs compare five readings of the same vector.
        screenPosition = Camera.main.ScreenToWorldPoint(transform.position);
        Debug.Log("ScreenToWorldPoint: " + screenPosition);

        screenPosition = Camera.main.ScreenToViewportPoint(transform.position);
        Debug.Log("ScreenToViewportPoint: " + screenPosition);

        screenPosition = Camera.main.ViewportToWorldPoint(transform.position);
        Debug.Log("ViewportToWorldPoint: " + screenPosition);

        screenPosition = Camera.main.WorldToViewportPoint(transform.position);
        Debug.Log("WorldToViewportPoint : " + screenPosition);
    }

    public void DisconnectPlayer()
    {
        Debug.Log("debug DisconnectPlayer");
        PhotonNetworkManager.PNM.DisconnectPlayer();
    }

    public void ReconnectPlayer()
    {
    }

    public void updateDebugStats()
    {
        foreach (Player p in Dealer.dealer.gamePlayers)
        {
            // Players at seats other than 2 and 3 are skipped; if two players share a seat, the
            // last one's strategy is shown.
            if (p.GuiPos == 2)
            {
                PlayerPos2Strat.text = p.getStrategy().ToString();
            }
            else if (p.GuiPos == 3)
            {
                PlayerPos3Strat.text = p.getStrategy().ToString();
            }
        }
    }
}
