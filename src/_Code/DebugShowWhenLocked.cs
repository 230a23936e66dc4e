using UnityEngine;

public class DebugShowWhenLocked : MonoBehaviour {
    public GameObject obj;

    // Update is called once per frame
    void Update () {
	    // Polled every frame, so the object shows exactly while the chosen heli is locked.
	    obj.SetActive ( !GeneralManager.Instance.isChosenHeliUnlocked() );
	}
}
