/*
 * At start, sets the caption of the options entry whose option is 0: a save-and-exit caption in
 * single player, or an exit-game caption otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CT_OptionsText : MonoBehaviour 
{
    [SerializeField]
    int option;
	
    void Start()
    {
        if (option == 0)
        {
            if (PlayerProperties.SINGLE_PLAYER)
                GetComponent<Text>().text = "Save\n&Exit";
            else
                GetComponent<Text>().text = "Exit\nGame";
            
        }

    }

}
