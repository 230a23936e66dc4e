/*
 * Button handlers for rating, link and agreement panels. Each path plays a click sound when the
 * SoundManager exists, and most of them then load the whereTo scene.
 */
using UnityEngine;

public class RatePanels : MonoBehaviour {
	bool clicked = false;
	public string whereTo = "game";

	void Start () {
		clicked = false;
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) NotNow();
	}

	public void NotNow() {
		// clicked lets only the first of NotNow or RateApp run, so Escape plus a button press
		// cannot save the prefs and load the scene twice.
		if (clicked) return;
		clicked = true;
		PlayerPrefs.SetInt ("BootCount", 0); // create
		// RatingDone 0 together with a reset BootCount marks the prompt as postponed, not
		// answered.
		PlayerPrefs.SetInt ("RatingDone", 0);
		Onwards();
	}

	public void RateApp() {
		if (clicked) return;
		clicked = true;
		PlayerPrefs.SetInt ("BootCount", 999); // cancel forever
		PlayerPrefs.SetInt ("RatingDone", 1);
		string hakutieto = "market://details?id=com.example.heli";
		Application.OpenURL(hakutieto);
		Onwards();
	}

	public void Goto (string myUrl) {
		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		Application.OpenURL(myUrl);
	}

	public void Onwards () {
		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		MySceneLoader.LoadLevel (whereTo);
	}

	public void Quit () {
		Application.Quit();
	}

	public void AcceptAgreement () {
		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		PlayerPrefs.SetInt("AgreementDone",1);
		MySceneLoader.LoadLevel (whereTo);
	}

}
