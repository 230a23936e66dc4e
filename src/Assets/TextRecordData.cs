/*
 * Refreshes this Text every frame with record counters from GeneralManager: waves, wins, kills,
 * powerups used and highest unlocked stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextRecordData : MonoBehaviour
{
    private Text myText;

	void Start ()
    {
	    myText = GetComponent<Text>();
	}

	void Update ()
    {
        myText.text =   "WAVE COUNT: " + GeneralManager.Instance.getWaveCount() +
                        "\nWINS: " + GeneralManager.Instance.getStageCount() +
                        "\nKILL COUNT: " + GeneralManager.Instance.getKillCount() +
                        "\nPOWERUPS USED: " + GeneralManager.Instance.getPowerupCount() +
                        "\nHIGHEST STAGE: " + GeneralManager.Instance.getHighestStageUnlocked();
	}
}
