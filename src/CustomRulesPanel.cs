/*
 * Builds a read-only summary of the active custom rules from Dealer's static settings when the
 * panel starts. It shows one item for each active rule, and NoRulesText when none is active.
 */
using UnityEngine;
using System;

public class CustomRulesPanel : MonoBehaviour {

	public GameObject noBags, jackOfClubs, jackOfDiamonds, jackOfHearts, NoRulesText;

	// Use this for initialization
	void Start () {
		Boolean noRules = true;
		if (Dealer.BAGS_ADD_NEGATIVE_SCORE){
			noBags.SetActive(true);
			noBags.GetComponentInChildren<UnityEngine.UI.Text>().text = Dealer.CATCH_BAG_PENALTY.ToString();
			noRules = false;
		}else if (Dealer.MAX_BAGS > 0) {
			noBags.SetActive(true);
			if (Dealer.MAX_BAGS <= 10){
				noBags.GetComponentInChildren<UnityEngine.UI.Text>().text = Dealer.MAX_BAGS.ToString() + "/" + Dealer.BAGOUT_PENALTY.ToString();
			}else {
				noBags.GetComponentInChildren<UnityEngine.UI.Text>().text = "0";
			}
			noRules = false;
		}else {
			noBags.SetActive(false);
		}
		
		// "null" is the off marker written by CustomGameOptions. Each active jack gets its card
		// image from CardDeckChooser.
		if (Dealer.CATCH_AWARD_NAME0 != "null"){
			jackOfClubs.GetComponent<UnityEngine.UI.Image>().sprite = CardDeckChooser.CDC.GetCardFront();
			jackOfClubs.SetActive(true);
			noRules = false;
		}else {
			jackOfClubs.SetActive(false);
		}
		
		if (Dealer.CATCH_AWARD_NAME1 != "null"){
			jackOfDiamonds.GetComponent<UnityEngine.UI.Image>().sprite = CardDeckChooser.CDC.GetCardFront();
			jackOfDiamonds.SetActive(true);
			noRules = false;
		}else {
			jackOfDiamonds.SetActive(false);
		}
		
		if (Dealer.LOSE_BAG_NAME0 != "null"){
			jackOfHearts.GetComponent<UnityEngine.UI.Image>().sprite = CardDeckChooser.CDC.GetCardFront();
			jackOfHearts.SetActive(true);
			noRules = false;
		}else {
			jackOfHearts.SetActive(false);
		}
		
		if (noRules){
			NoRulesText.SetActive(true);
		}
	}
}
