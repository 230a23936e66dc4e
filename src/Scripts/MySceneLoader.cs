/*
 * Wraps Unity scene loading. Reload and the string LoadLevel save the target in PlayerPrefs
 * "NextLevel", ask CameraBlack to blacken and load "blankLoader". The other overloads load the
 * given scene directly.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public static class MySceneLoader {

		public static void Reload() {

		string temp = SceneManager.GetActiveScene ().name;
		PlayerPrefs.SetString ("NextLevel", temp);
		Blacken ();
		//ladataan blank scengelaatikko

		SceneManager.LoadScene ("blankLoader");
	}
	public static void LoadLevel(string skene) {
	
		PlayerPrefs.SetString ("NextLevel", skene);

		// Objects are found by name, so if Camera_FX or CameraBlack is renamed, those messages are
		// skipped without error.
		if (GameObject.Find ("Camera_FX") != null) {
			GameObject msg = GameObject.Find ("Camera_FX");
			msg.gameObject.SendMessage ("Vaihto");
		}





		Blacken ();
		SceneManager.LoadScene ("blankLoader");

	}

	public static void Blacken(){
		if (GameObject.Find ("CameraBlack") != null) {
			GameObject msg = GameObject.Find ("CameraBlack");
			msg.gameObject.SendMessage ("Blacken");
		}

	}

	public static void LoadLevelDirectly(string skene) {

		SceneManager.LoadScene (skene);
	}
	public static void LoadLevel(int skene) {

		SceneManager.LoadScene (skene);
	}
	public static string loadedLevelName(){
		return SceneManager.GetActiveScene().name;
	}
	public static void LoadLevelAsync(string skene) {
		SceneManager.LoadSceneAsync (skene);
	}
	public static void LoadLevelAsync(int skene) {
		SceneManager.LoadSceneAsync  (skene);
	}
}
