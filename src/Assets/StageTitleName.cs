/*
 * Shows the current stage's name, re-read from GeneralManager every frame so it follows the
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageTitleName : MonoBehaviour
{
    public Text info;

    void Start ()
    {
        info.text = string.Empty;
    }

    void Update ()
    {
        info.text = GeneralManager.Instance.getStageName(GeneralManager.Instance.getCurrentStageIndex());
    }
}
