using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Loads the scenes and tells which one is showing. Kept across scenes; a copy that arrives with
/// a later scene removes itself.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager LM;

    public const string STARTSCREEN = "StartScreen";
    public const string CUTTHROAT = "Cutthroat";

    // Set when the start screen is loaded again, so the lobby lists are refreshed with the next
    // sign-in data.
    public static bool REFRESH_GUI = false;

    // Set when a story chapter has been unlocked, so the start screen can offer the level select.
    public bool ShowLevelSelect = false;

    void Awake()
    {
        if (LM != null && LM != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        LM = this;
        DontDestroyOnLoad(gameObject);
        Debug.Log("LevelManager is Awake");
    }

    // The splash opens the start screen as "ForwardStart"; it is loaded as STARTSCREEN later.
    public bool IsAtStartScreen
    {
        get { return SceneManager.GetActiveScene().name == STARTSCREEN || SceneManager.GetActiveScene().name == "ForwardStart"; }
    }

    public bool IsAtCutthroat
    {
        get { return SceneManager.GetActiveScene().name == CUTTHROAT; }
    }

    public void LoadLevel(string levelName)
    {
        Debug.Log("LoadLevel: " + levelName);
        REFRESH_GUI = levelName == STARTSCREEN;
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// From the dealer picker: loads in the background while its loading panel shows.
    /// </summary>
    public void ChoosePickerLoadLevel(string levelName)
    {
        Debug.Log("ChoosePickerLoadLevel: " + levelName);
        StartCoroutine(LoadLevelAsync(levelName));
    }

    IEnumerator LoadLevelAsync(string levelName)
    {
        yield return SceneManager.LoadSceneAsync(levelName);
    }
}
