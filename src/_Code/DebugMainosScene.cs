using UnityEngine;

public class DebugMainosScene : MonoBehaviour {

    public void CloseAd()
    {
        Debug.Log("Close ad");
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlayAmbient(false); //next PlayAmbient is false -> volume down, reset audio when scene closed
        }

        if (GeneralManager.Instance != null) {
            // Both managers are optional here; without a GeneralManager the ad scene stays open.
            GeneralManager.Instance.GoTo("game");
        }
    }
    
}
