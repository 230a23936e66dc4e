/*
 * Shows the endless back button when the saved StageIndex exceeds 100, otherwise the campaign one.
 * A missing key reads as 0, so the campaign button shows.
 */
using UnityEngine;

public class ModeBackButton : MonoBehaviour {

	public GameObject campaignBack;
	public GameObject endlessBack;
	private bool altBack = false;

	void OnEnable(){
		if (PlayerPrefs.GetInt ("StageIndex") > 100) {
			altBack = true;
		} 
		else {
			altBack = false;
		}
		campaignBack.SetActive (!altBack);
		endlessBack.SetActive (altBack);
	}
}
