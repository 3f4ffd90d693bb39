/*
 * Checks the on-screen keyboard on every physics step and tells HelpBubbles to show or hide its
 * keypad text. It only does this when visibility changes, and showInput holds the last state that
 * was sent.
 */
using UnityEngine;

public class KeypadTextDisplay : MonoBehaviour {

    private bool showInput;

    void FixedUpdate()
    {
        if (!showInput && TouchScreenKeyboard.visible)
        {
            showInput = true;
            HelpBubbles.HB.SetKeyPadDisplayTextActive(showInput);
        }
        else if (showInput && !TouchScreenKeyboard.visible)
        {
            showInput = false;
            HelpBubbles.HB.SetKeyPadDisplayTextActive(showInput);
        }
    }
}
