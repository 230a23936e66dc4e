/*
 * Each frame rewrites a UI text as prefix, unlocked level count, "/", a fixed total of 100 and
 * suffix, reading the highest stage from GeneralManager either in general or for one season.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetLevelProgress : MonoBehaviour {

    public Text myText;

    private int unlockedLevels;
    public int seasonID;
    public string prefix = "";
    public string suffix = " LEVELS UNLOCKED";
    private int totalLevels = 100;

    public bool autoGet = true;

    void Update()
    {
        // When autoGet is false, seasonID picks which season's highest stage is shown.
        if (autoGet)
        {
            unlockedLevels = GeneralManager.Instance.getHighestStage();
        }
        else
        {
            unlockedLevels = GeneralManager.Instance.getHighestStage(seasonID);
        }
	    myText.text = prefix + unlockedLevels.ToString() + "/"+ totalLevels + suffix;
        
    }
}
