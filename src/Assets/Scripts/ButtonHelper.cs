using UnityEngine;

// Select-screen buttons: start the chosen stage, browse the helicopters.
public class ButtonHelper : MonoBehaviour {

	public void StartGame () {
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
			SoundManager.Instance.PlayAmbient(false);
		}
		GeneralManager.Instance.GoTo("game");
	}

	public void BrowseHeli (int dir) {
		if (SoundManager.Instance != null) {
			SoundManager.Instance.MenuClick();
		}
		GeneralManager.Instance.BrowseHeli(dir);
	}
}
