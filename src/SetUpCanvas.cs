/*
 * Makes the CanvasScaler match width below a 1.62 aspect ratio and height above 2.1, also in the
 * editor; 1920x1080 (1.78) keeps its setting.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetUpCanvas : MonoBehaviour {

	void Awake ()
    {
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio < 1.62f)
        {
            gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0;
        }
	    else if(ratio > 2.1f)
        {
            gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;
        }
    }
}
