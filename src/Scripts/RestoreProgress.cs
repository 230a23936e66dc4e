using UnityEngine;

public class RestoreProgress : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Restores progress as soon as this object starts.
        GPManager.Instance.RestoreMyProgress();
    }

    /// <summary>
    /// GpManager or GeneralManager have autoaload, but this method is to call manual loading when the player wants to.
    /// </summary>
    public void CloudLoad()
    {
        SoundManager.Instance.MenuClick();
        GPManager.Instance.showUI();
    }
}
