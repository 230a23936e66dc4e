/*
 * Each time the retry button is enabled, decides whether its scale animation runs.
 */
using UnityEngine;

public class RetryButtonAnimator : MonoBehaviour {

    public AnimScale myAnim;

    private void OnEnable()
    {
        // The animation is turned off only after a lost game past wave 1, outside stage index 0,
        // with continues still left. Every other case turns it on.
        if (GameManager.Instance.getCurrentWave() > 1 && GameManager.Instance.didPlayerWon() == false && GeneralManager.Instance.getCurrentStageIndex() != 0 && GameManager.Instance.isGameOver() == true && GeneralManager.Instance.isContinuesLeft() == true)
        {
            this.myAnim.enabled = false;
        }
        else
        {
            this.myAnim.enabled = true;
        }
    }
}
