/*
 * At Awake, shows three Resources text assets, one per UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CT_TextManager : MonoBehaviour 
{
	/// <summary>
	/// Needs at least three entries, filled in order guide, credits, rules.
	/// </summary>
	[SerializeField] Text[] myTexts;

	// Use this for initialization
	void Awake () 
	{
				
		myTexts [0].text = GetText ("guide");
		myTexts [1].text = GetText ("credits");
		myTexts [2].text = GetText ("rules");

	}

	string GetText(string fileName)
	{
		TextAsset textResource = Resources.Load (fileName) as TextAsset;

		return textResource.text;
	}
}
