/*
 * Sets up a game-over panel each time it is enabled. Retry is shown, next and thumbs-up are hidden
 * and the credits label is filled, then one of two continue buttons is picked based on the
 * remove-ads purchase and remaining continues. Later checks hide both continue buttons through
 * CancelAd. Click handlers hide the buttons and show the black frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameOverButtons : MonoBehaviour {

	public GameObject retryButton;
	public GameObject nextButton;
	public GameObject continueButton;
	public GameObject continueButtonV2;
	public GameObject thumbsUp;
	public GameObject blackFrame;
	public Text creditsLeft;

	/// <summary>
	/// Runs on every activation, so it restores the visibility that earlier clicks turned off.
	/// </summary>
	void OnEnable () {
		retryButton.SetActive (true);
		blackFrame.SetActive (false);
		thumbsUp.SetActive (false);
		nextButton.SetActive (false);
		if (GeneralManager.Instance != null) {
			creditsLeft.text = "CREDITS: " + GeneralManager.Instance.countContinuesLeft ();
		}
		if (GeneralManager.Instance != null && GeneralManager.Instance.getCurrentStageIndex () == 0) {
			Debug.Log ("Cancelling ad because intro level.");
			CancelAd ();
		}
		if (GeneralManager.Instance != null) {
			if (GeneralManager.Instance.isRemoveAdsIAPPurchased ()) {
				continueButton.SetActive (false);
				if (!GeneralManager.Instance.isContinuesLeft ()) {
					CancelAd ();
				} else {
					continueButtonV2.SetActive (true);
				}
			} else if (!GeneralManager.Instance.isContinuesLeft ()) {
				CancelAd ();
			} else {
				continueButton.SetActive (true);
			}
		}
		// These checks run after a continue button is chosen, so they override it. For example,
		// wave 1 gives 1 < 2 and hides both buttons.
		if (GameManager.Instance != null) {
			if (GameManager.Instance.didPlayerWon ()) {
				CancelAd ();
				retryButton.SetActive (false);
				thumbsUp.SetActive (true);
				nextButton.SetActive (true);
			}
			if (!MainosManager.Instance.isRewardedVideoLoaded ()) {
				CancelAd ();
			}
			if (GameManager.Instance.getCurrentWave () < 2) {
				CancelAd ();
			}
		}
	}

	public void RetryClicked(){
		retryButton.SetActive (false);
		nextButton.SetActive (false);
		continueButton.SetActive (false);
		continueButtonV2.SetActive (false);
		thumbsUp.SetActive (false);
		blackFrame.SetActive (true);
	}

	public void ContinueClicked(){
		retryButton.SetActive (false);
		nextButton.SetActive (false);
		continueButton.SetActive (false);
		continueButtonV2.SetActive (false);
		thumbsUp.SetActive (false);
		blackFrame.SetActive (true);
	}

	/// <summary>
	/// Hides both continue variants; every condition that withdraws the continue offer uses it.
	/// </summary>
	private void CancelAd(){
		continueButton.SetActive (false);
		continueButtonV2.SetActive (false);
	}

	public void NoAdsContinueClicked(){
		continueButton.SetActive (false);
		continueButtonV2.SetActive (false);
		GameManager.Instance.PauseMenu (true);
		GameManager.Instance.Continue ();
	}

}
