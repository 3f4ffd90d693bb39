/*
 * Meant only for the start screen and logs an error when found elsewhere. Whenever its rect size
 * changes, it centres its Text if the RectTransform is under 60 units tall and left-aligns it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextManager : MonoBehaviour
{
	void Start()
    {
        if (!LevelManager.LM.IsAtStartScreen)
        {
            UnityEngine.Debug.LogError("There should not be this anywhere else at the moment");
        }
    }

    void OnRectTransformDimensionsChange()
    {
        Debug.Log("OnRectTransformDimensionsChange: "+transform.GetComponent<RectTransform>().rect.height);
        // Alignment is assigned only when it differs from the wanted value.
        if ( transform.GetComponent<RectTransform>().rect.height < 60)
        {
            if(gameObject.GetComponent<Text>().alignment != TextAnchor.MiddleCenter )
            {
                gameObject.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            }
        }
        else
        {
            if ( gameObject.GetComponent<Text>().alignment != TextAnchor.MiddleLeft )
            {
                gameObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            }
        }
    }
}
