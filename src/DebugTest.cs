/*
 * Reads the saved player record from playerInfo.dat in the persistent data folder when
 * testButtonHelp is called, and shows its single-player level in a text field. Nothing happens if
 * the file is absent.
 */
using PlayFab;
using PlayFab.ClientModels;
using Photon;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

public class DebugTest : MonoBehaviour
{
    [SerializeField]
    Text resetHelpMenusText;
    [SerializeField]
    Text mainMenuHelpText;
    [SerializeField]
    Text cutthroatMenuHelpText;
    [SerializeField]
    Text singlePlayerLevelText;

    [SerializeField]
    Text resetHelpMenusSavedText;
    [SerializeField]
    Text mainMenuHelpSavedText;
    [SerializeField]
    Text cutthroatMenuHelpSavedText;

    public void testButtonHelp()
    {
        if (File.Exists(Application.persistentDataPath + "/" + "playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + "playerInfo.dat", FileMode.Open);
            // BinaryFormatter returns an object, so the cast requires the file to hold a
            // serialized playerInfo; any other content makes the cast throw.
            playerInfo data = (playerInfo)bf.Deserialize(file);

            singlePlayerLevelText.text = "singlePlayerLevel: " + data.singlePlayerLevel;
            file.Close();
        }
    }
}
