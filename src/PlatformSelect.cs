/*
 * Runs once in Awake to deactivate, enable or just log about this object, based on a platform tag
 * set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformSelect : MonoBehaviour 
{
    [SerializeField]
    private string platform;

    void Awake()
    {
        // Tags are matched exactly and case-sensitively, and any unlisted tag logs an error.
        if(platform == "fb")
			this.gameObject.SetActive(false);
        else if(platform == "ed")
			this.gameObject.SetActive(false);
		else if(platform == "st")
			this.gameObject.SetActive(false);
		else if(platform == "mo" || platform == "an" || platform == "gsi")
		{
		}
		else if(platform == "ip")
		{
			this.gameObject.SetActive(false);
		}
		else if(platform == "b_mo")
		{
			// Needs a Button on this object, or GetComponent returns null and this line throws.
			this.gameObject.GetComponent<Button>().interactable = true;
		}
		else if(platform == "all")
		{
			Debug.Log("Tapped this button: " + gameObject.name);
		}
		else
			Debug.LogError("No Platform found for: " + gameObject.name);
	}
}
