/*
 * Shows a world rank label: Start asks GPManager to load the rank only when a signed-in user
 * exists, then each frame shows the rank string or "N/A".
 */
using UnityEngine;
using UnityEngine.UI;

public class GetRank : MonoBehaviour
{
    public Text myText;
    public string prefix = "WORLD RANK: ";

    private bool onlineAvailability = true;

    void Start()
    {
        if (GPManager.Instance != null && GPManager.Instance.IsUserAuthenticated())
        {
            onlineAvailability = true;
            GPManager.Instance.LoadRank();
        }
        else {
            onlineAvailability = false; }
    }

    void Update()
    {
        // The flag is set only once in Start, so signing in later does not switch this label to
        // the online rank.
        if (onlineAvailability)
        {
            myText.text = prefix + GPManager.Instance.getRankString();
        }
        else
        {
            myText.text = prefix + "N/A";
        }
    }
}
