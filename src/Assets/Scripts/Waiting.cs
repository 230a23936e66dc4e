/*
 * Restores timeScale so the delayed Invoke fires. After six seconds it loads the scene named in
 * WaitForPurchase, or shop if that value is shorter than four characters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Waiting : MonoBehaviour {

	void Awake () {
		Time.timeScale = 1.0f;
		Invoke ("DelayLoad", 6.0f);
	}

	void DelayLoad () {
		string myLoadable = PlayerPrefs.GetString("WaitForPurchase");
		if (myLoadable == null || myLoadable.Length<4) {
			myLoadable = "shop";
		}
		MySceneLoader.LoadLevelDirectly(myLoadable);
	}
}
