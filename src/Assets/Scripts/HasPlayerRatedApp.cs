/*
 * Hides the rate button on enable, then 0.8 s later shows it only if PlayerPrefs records no rating
 * and the highest completed stage is at least 4.
 */
using UnityEngine;

public class HasPlayerRatedApp : MonoBehaviour 
{
    public GameObject rateButton;

	// Use this for initialization
	void OnEnable () 
    {
        rateButton.SetActive(false);

        Invoke("Check", 0.8f);
	}

    private void Check()
    {

        if (PlayerPrefs.GetInt("RatingDone") > 0 || GeneralManager.Instance.getHighestStageCompleted() < 4)
        {
            rateButton.SetActive(false);
        }
        else {
            rateButton.SetActive(true);
        }
    }

    void OnDisable()
    {
        // Cancelling the pending Check keeps it from turning the button back on after the panel is
        // disabled.
        CancelInvoke();
    }

}
