/*
 * Shop screen that shows one in-app product at a time. Each key in avaimet pairs by index with a
 * panel in obut, and only the current panel is active. Awake restores the last viewed index from
 * PlayerPrefs. Start shows a placeholder, and MyCheck fills in the real name and price 0.9 s
 * later. Browse steps through the products with wrap-around. Buying or restoring hands off to
 * GeneralManager and loads the waiting scene, which returns to the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.Purchasing;

public class BrowseIAP : MonoBehaviour {
	private int currentIndex = 1;
	private float clickRate = 1.0f;
	public ParticleSystem timerParticle;
	public string currentKey;
	public string[] avaimet;
	public GameObject[] obut;
	public Text otsikko;
	public Text indeksiNumero;
	/// <summary>
	/// Real-time stamp before which DoPurchase ignores taps.
	/// </summary>
	private float nextClickPossibleAt = 0.0f;

	void Awake () {
		HideAll();
		currentIndex = 0;
		if (PlayerPrefs.HasKey("ManualBrowseIndex")) currentIndex = PlayerPrefs.GetInt("ManualBrowseIndex");
		// avaimet and obut must be non-empty and the same length, since both are indexed by
		// currentIndex; for example, a saved 5 with three keys clamps to 2.
		currentIndex = Mathf.Clamp(currentIndex, 0, avaimet.Length-1);
		currentKey = avaimet[currentIndex];
		obut[currentIndex].SetActive(true);
		otsikko.text = string.Empty;
		indeksiNumero.text = string.Empty;
	}

	void Start () {
		string titleFit = GeneralManager.Instance.getNameString(currentKey);
		// These three fixed fragments are stripped before upper-casing, and the same cleanup
		// repeats in MyCheck and Browse, so a change must be made in all three.
		titleFit = titleFit.Replace("(HELI 100)",string.Empty);
		titleFit = titleFit.Replace("(Heli 100)",string.Empty);
		titleFit = titleFit.Replace("Fake title for heli100_",string.Empty);
		titleFit = titleFit.ToUpper();

		otsikko.text = titleFit + "\n" + GeneralManager.Instance.getPriceString(currentKey);
		indeksiNumero.text = (currentIndex+1) + "/" + avaimet.Length;
		// The composed title is replaced by an ellipsis until MyCheck runs, so only the counter
		// shows real data at first.
		otsikko.text = "...";
		Invoke ("MyCheck", 0.9f);

	}

	void Update () {
		if (Input.GetButtonDown("Cancel")) {
			GoBack ();
		}
	}

	void MyCheck () {
		HideAll();
		if (currentIndex < 0 ) currentIndex = obut.Length-1;
		else if (currentIndex >= obut.Length) currentIndex = 0;

		currentKey = avaimet[currentIndex];
		obut[currentIndex].SetActive(true);

		string titleFit = GeneralManager.Instance.getNameString(currentKey);
		titleFit = titleFit.Replace("(HELI 100)",string.Empty);
		titleFit = titleFit.Replace("(Heli 100)",string.Empty);
		titleFit = titleFit.Replace("Fake title for heli100_",string.Empty);
		titleFit = titleFit.ToUpper();

		otsikko.text = titleFit + "\n" + GeneralManager.Instance.getPriceString(currentKey);

		Teippi ();

		indeksiNumero.text = (currentIndex+1) + "/" + avaimet.Length;
	}

	public void Browse (int dir) {
		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		HideAll();
		currentIndex += dir;
		// Wraps around by obut.Length: stepping -1 from 0 goes to the last panel, and stepping
		// past the last goes to 0.
		if (currentIndex < 0 ) currentIndex = obut.Length-1;
		else if (currentIndex >= obut.Length) currentIndex = 0;

		currentKey = avaimet[currentIndex];
		obut[currentIndex].SetActive(true);
		string titleFit = GeneralManager.Instance.getNameString(currentKey);
		titleFit = titleFit.Replace("(HELI 100)",string.Empty);
		titleFit = titleFit.Replace("(Heli 100)",string.Empty);
		titleFit = titleFit.Replace("Fake title for heli100_",string.Empty);
		titleFit = titleFit.ToUpper();

		otsikko.text = titleFit + "\n" + GeneralManager.Instance.getPriceString(currentKey);
		Teippi ();
		indeksiNumero.text = (currentIndex+1) + "/" + avaimet.Length;
		// Saved so that Awake reopens the shop on this product.
		PlayerPrefs.SetInt ("ManualBrowseIndex", currentIndex);
	}

	/// <summary>
	/// Replaces the name and price with an OWNED label for the three products whose ownership the
	/// managers report. It must run after otsikko is set, since it overwrites that text.
	/// </summary>
	void Teippi () {
		if (currentKey == "heli100_remove_ads" && MainosManager.Instance != null && MainosManager.Instance.isAlreadyPurchased()) {
			otsikko.text = "<color=#14F8EEFF>" + "OWNED" + "</color>";
		} else if (currentKey == "heli100_vehicles" && GeneralManager.Instance != null && GeneralManager.Instance.isVehiclesIAPPurchased()) {
			otsikko.text = "<color=#14F8EEFF>" + "OWNED" + "</color>";
		} else if (currentKey == "heli100_powerups" && GeneralManager.Instance != null && GeneralManager.Instance.isPowerupsIAPPurchased()) {
			otsikko.text = "<color=#14F8EEFF>" + "OWNED" + "</color>";
		}

	}

	void HideAll () {
		for(int i = 0;i<obut.Length;i++) {
			obut[i].SetActive(false);
		}
	}

	public void DoPurchase() {
		// Real time is used so the one-second guard also works with timeScale at 0.
		if (Time.realtimeSinceStartup < nextClickPossibleAt) return;
		nextClickPossibleAt = Time.realtimeSinceStartup + clickRate;


		Debug.Log ("Attempt to buy: " + currentKey);
		GeneralManager.Instance.BuyNonConsumable(currentKey);
		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		// Tells the waiting scene which scene to load back.
		PlayerPrefs.SetString("WaitForPurchase","shop");
		MySceneLoader.LoadLevel ("waiting");
	}

	public void RestorePurchases() {
		Debug.Log ("Attempt to restore previous purchases");

		GeneralManager.Instance.RestorePurchases();

		timerParticle.Play();
		PlayerPrefs.SetString("WaitForPurchase","shop");
		MySceneLoader.LoadLevel ("waiting");
	}

	public void GoBack () {
		if (PlayerPrefs.HasKey("FirstBootDone")) PlayerPrefs.DeleteKey("FirstBootDone");

		if (SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		if (MainosManager.Instance != null) MainosManager.Instance.DestroyBanner();
		MySceneLoader.LoadLevel ("game");
	}
}
