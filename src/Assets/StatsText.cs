/*
 * Rebuilds a stats panel every frame from GeneralManager counters: highest completed stage out of
 * 100, then total waves, deaths, wins and kills, with the header grey through a rich-text color
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsText : MonoBehaviour
{
    public Text myText;

    void Update ()
    {
        myText.text = "MISSION PROGRESS: " + GeneralManager.Instance.getHighestStageCompleted() + "/100\n" + 
        
        "\n<color=#999999>TOTAL STATS</color>\n" + 
            "WAVES: " + GeneralManager.Instance.getWaveCount() +
            "\nDEATHS: " + GeneralManager.Instance.getDeathCount() +
            "\nWINS: " + GeneralManager.Instance.getStageCount() +
            "\nKILLS: " + GeneralManager.Instance.getKillCount();
    }
}
