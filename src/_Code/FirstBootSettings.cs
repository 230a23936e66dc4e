/*
 * On start, clears the stage-completed and stage-unlocked flags, sets VideoFX from the current
 * quality level, and writes default values for any keys that are not stored yet.
 */
using UnityEngine;

public class FirstBootSettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // First boot has to be judged here, because VideoFX is written below and that write makes
        // the key exist.
        bool firstBoot = !PlayerPrefs.HasKey("VideoFX");
        if (PlayerPrefs.HasKey("StageWasCompleted")) {
            PlayerPrefs.DeleteKey("StageWasCompleted");
        }

		if (PlayerPrefs.HasKey("StageWasUnlocked")) {
			PlayerPrefs.DeleteKey("StageWasUnlocked");
		}

        // Any quality level above 0 counts as VideoFX on.
        if (QualitySettings.GetQualityLevel() > 0) {
            PlayerPrefsX.SetBool("VideoFX", true);
        } else {
            PlayerPrefsX.SetBool("VideoFX", false);
        }

        //first boot
        if (!PlayerPrefs.HasKey("StageIndex"))
        {
            PlayerPrefs.SetInt("StageIndex", 0);
        }

        if (!PlayerPrefs.HasKey("OrthoID")) {
            PlayerPrefs.SetInt("OrthoID", 1);
        }

        if (!PlayerPrefs.HasKey("CameraOrtho")) {
            PlayerPrefs.SetFloat("CameraOrtho", 155f);
        }

        if (!PlayerPrefs.HasKey("VideoFXSetting"))
        {
            PlayerPrefs.SetInt("VideoFXSetting", 1);
        }

        if (firstBoot) {
            // On first boot the quality is set to the lowest level only after VideoFX has been
            // stored, so VideoFX reflects the level that was active before this change.
            QualitySettings.SetQualityLevel(0, true);
        }

        if (!PlayerPrefs.HasKey("UseDoubleTap")) {
            PlayerPrefsX.SetBool("UseDoubleTap", false);
        }

    }
}
