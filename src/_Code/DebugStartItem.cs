/*
 * A debug button cycles through the powerup list and stores the chosen name in PlayerPrefs under
 * "DebugStartPowerup". Two other buttons pass unlock requests to the general manager. Start
 * deletes any stored choice, so every load begins with none, shown as "-".
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugStartItem : MonoBehaviour {

    string wantedPowerup = "-";

    string[] powerupNames;

    int index = -1;
    public Text buttonText;

	void Start () {
        if (PlayerPrefs.HasKey ("DebugStartPowerup")) {
            PlayerPrefs.DeleteKey ("DebugStartPowerup");
        }
        buttonText.text = "START WITH\n"+wantedPowerup;
        powerupNames = GeneralManager.Instance.getPowerupList();
	}

    /// <summary>
    /// The list is read again on each press. Index -1 means no choice. Stepping past the last entry
    /// goes back to -1 and deletes the key, so with 3 powerups the presses give 0, 1, 2, none, 0.
    /// </summary>
    public void Next() {
        powerupNames = GeneralManager.Instance.getPowerupList();
        index++;

        if (index >= powerupNames.Length) {
            index = -1;
            if (PlayerPrefs.HasKey ("DebugStartPowerup")) {
                PlayerPrefs.DeleteKey ("DebugStartPowerup");
            }

            wantedPowerup = "-";
            buttonText.text = "START WITH\n"+wantedPowerup;
        } else {
            wantedPowerup = powerupNames[index];
            buttonText.text = "START WITH\n"+wantedPowerup;
            PlayerPrefs.SetString("DebugStartPowerup",wantedPowerup);
        }
    }

    public void UnlockStages() {
        GeneralManager.Instance.UnlockStages();
    }

    public void UnlockHelis() {
        GeneralManager.Instance.UnlockHelis();
    }

}
