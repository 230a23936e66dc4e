/*
 * Zeroes the stage-unlocked, stage-completed and heli-unlocked PlayerPrefs flags whenever the
 * title screen starts; StageUnlockedText reads the first of these.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt("StageWasUnlocked", 0);
        PlayerPrefs.SetInt("StageWasCompleted", 0);

        PlayerPrefs.SetInt("HeliWasUnlocked", 0);
    }
}
