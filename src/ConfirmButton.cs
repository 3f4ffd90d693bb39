/*
 * Stores a callback and a message, then hands that message to the callback on click.
 * SetupConfimButton must run before the first click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmButton : MonoBehaviour {

    private ConfirmButtonDelegate ClickConfirmButton;
    private string buttonMessage;

    public delegate void ConfirmButtonDelegate(string mesg);


    public void SetupConfimButton(ConfirmButtonDelegate whatToDO, string mesg)
    {
        ClickConfirmButton = whatToDO;
        buttonMessage = mesg;
    }

    public void OnClickConfirmButton()
    {
        ClickConfirmButton(buttonMessage);
    }
}
