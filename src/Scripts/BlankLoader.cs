using UnityEngine;
using UnityEngine.SceneManagement;

// Script of the "blankLoader" scene: loads the scene MySceneLoader.LoadLevel stored in "NextLevel".
public class BlankLoader : MonoBehaviour {

	void Start () {
		string next = PlayerPrefs.GetString("NextLevel");
		if (next == null || next.Length < 1) {
			next = "title";
		}
		SceneManager.LoadSceneAsync(next);
	}
}
