/*
 * Shows the notifier once when the StageWasUnlocked preference is above zero. It clears that flag,
 * plays the unlock sound, then destroys the notifier and this component after lifespan seconds.
 */
using UnityEngine;

public class NewStageNote : MonoBehaviour {
	public GameObject notifier;
	public float lifespan = 3f;


	void Start () {
		notifier.SetActive(false);
		
		if (PlayerPrefs.GetInt("StageWasUnlocked") > 0) {
			PlayerPrefs.SetInt("StageWasUnlocked", 0);
			notifier.SetActive(true);
			
			if (SoundManager.Instance != null) {
				SoundManager.Instance.StageUnlocked();
			}
			
			Invoke("Remove", lifespan);
		}
	}
	
	
	void Remove () {
		Destroy(notifier);
		Destroy(this);
	}
}
