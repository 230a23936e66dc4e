using UnityEngine;

public class ResolutionPreset : MonoBehaviour {

    public int max = 1280;

    void Start () {
        // Only downscales, and only when either side exceeds max. The longer side becomes max and
        // the shorter keeps the aspect. For example, 2560x1440 has a ratio of 1.777, and 1280 /
        // 1.777 = 720, giving 1280x720.
        if (Screen.width > this.max || Screen.height > this.max)
        {
            int max = this.max; // If adjustments are needed in the future.
            float scrWidth = (float)Screen.width;
            float scrHeight = (float)Screen.height;

            float landscapeModeWidth;
            float landscapeModeHeight;
            if (scrWidth > scrHeight) // Make orientation.
            {
                landscapeModeWidth = scrWidth;
                landscapeModeHeight = scrHeight;
            }
            else
            {
                landscapeModeWidth = scrHeight;
                landscapeModeHeight = scrWidth;
            }

            float screenRatio = landscapeModeWidth / landscapeModeHeight;

            int secondSize = (int)Mathf.Round(max / screenRatio);

            Debug.Log("RESO: " + max + " : " + secondSize);

            if (scrWidth > scrHeight)
            {
                Screen.SetResolution(max, secondSize, true);
            }
            else
            {
                Screen.SetResolution(secondSize, max, true);
            }

            string newResolution = scrWidth > scrHeight ? max + "x" + secondSize : secondSize + "x" + max;
            PlayerPrefs.SetString("CurrentResolution", newResolution); // Temporal value, not to override original value from settings.
        }
        
        int bootCount = PlayerPrefs.GetInt("BootCount");

        // The count stops at 999. Reaching 999 also ends the rating prompt.
        if (bootCount < 999)
        {
            bootCount++;
            PlayerPrefs.SetInt("BootCount", bootCount);
        }

        string slevel = "title"; // For first time empty savedData and PlayerPrefs. Will be forced to the other listed levels "rate" and "agreement" in order.

        // The rating screen shows from the 5th boot until it is rated.
        if (PlayerPrefs.GetInt("BootCount") < 999 && PlayerPrefs.GetInt("RatingDone") < 1 && PlayerPrefs.GetInt("BootCount") >= 5)
        {
            slevel = "rate"; // Rateus screen.
        }

        // Checked last, so an unaccepted agreement always wins over title and rate.
        if (!PlayerPrefs.HasKey("AgreementDone") || PlayerPrefs.GetInt("AgreementDone") < 1)
        {
            slevel = "agreement"; // Chance to read third party rules.
        }

        MySceneLoader.LoadLevel(slevel);
    }
}
