/*
 * Menu button handlers that play the click sound only when a SoundManager exists, then act through
 * GeneralManager; SelectSeason stores the season ID before moving to the select scene.
 */
using UnityEngine;

// Menu buttons: choose a season, start the chosen stage, browse the helicopters.
public class ButtonHelper : MonoBehaviour {

	public void StartGame () {
		// A locked heli only logs: no click sound and no scene change.
		if (!GeneralManager.Instance.isChosenHeliUnlocked()) {
			Debug.Log("Chosen heli locked.");
			return;
		}
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
			SoundManager.Instance.PlayAmbient(false);
		}
		GeneralManager.Instance.GoTo("game");
	}

	public void SelectSeason (int id) {
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		GeneralManager.Instance.seasonID = id;
		GeneralManager.Instance.GoTo("select");
	}

	public void BrowseHeli (int dir) {
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		GeneralManager.Instance.BrowseHeli(dir);
	}
}
