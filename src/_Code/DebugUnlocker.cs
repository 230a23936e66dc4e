/*
 * Counts clicks only while the ad manager reports test mode. On the seventh click it plays the
 * stage-clear sound and asks the general manager to unlock stages.
 */
using UnityEngine;

public class DebugUnlocker : MonoBehaviour {
    int counter = 0;
    bool isDone = false;

	// Use this for initialization
	void Start () {
        counter = 0;	
	}
	
	public void Click () {
        if (!MainosManager.Instance.isTestMode())
            return;
        counter ++;
        Debug.Log ("clicked "+ counter);
        // isDone stops later clicks from repeating the unlock.
        if (!isDone && counter >= 7) {
            Unlock ();
        }
	}

    void Unlock () {
        isDone = true;
        SoundManager.Instance.StageClear();
        GeneralManager.Instance.UnlockStages();
    }
}
