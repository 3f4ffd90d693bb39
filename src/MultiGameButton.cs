/*
 * A button for one saved multiplayer game. Setup stores the save name, the label text and a
 * callback. A click sets the button's colour and passes the save name to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiGameButton : MonoBehaviour 
{
    public string multiSaveName = "NoFile";
    [SerializeField]
    private Text nameLabel;
    /// <summary>
    /// Dark brown normal colour used when the click is a selection.
    /// </summary>
    Color selectedColor = new Color(0.26f, 0.157f, 0.157f, 1.0f);

    public delegate void MultiRoomDelegate(string roomName);
    MultiRoomDelegate MultiRoomCallback;

    public void Setup(string fileName, MultiRoomDelegate savedDelegate, string buttonName)
    {
        MultiRoomCallback = savedDelegate;
        multiSaveName = fileName;
        nameLabel.text = buttonName;
    }

    public void SetSaveToLoad()
    {
        // Clicking the save that is already chosen deselects it.
        if (MultiLobbyButtons.MULTI_SAVE_FILE_NAME == multiSaveName)
        {
            // ColorBlock is a struct, so it is copied, edited and assigned back for the change to
            // show.
            ColorBlock cb = gameObject.GetComponentInChildren<Button>().colors;
            cb.normalColor = Color.white;
            gameObject.GetComponentInChildren<Button>().colors = cb;

            Debug.Log("SetSaveToLoad: Deselect and change to white");

        }
        else
        {
            ColorBlock cb = gameObject.GetComponentInChildren<Button>().colors;
            cb.normalColor = selectedColor;
            gameObject.GetComponentInChildren<Button>().colors = cb;
            Debug.Log("SetSaveToLoad: Select and change to brown");
        }

        // Runs for both selecting and deselecting, after the colour has been set; Setup must have
        // supplied the callback first.
        MultiRoomCallback(multiSaveName);
    }
}
