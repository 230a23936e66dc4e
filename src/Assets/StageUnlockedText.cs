/*
 * Keeps a blinking notice hidden until the game is over and the "StageWasUnlocked" PlayerPrefs
 * value is positive; once shown, it stays on.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageUnlockedText : MonoBehaviour
{
    public Text myText;

    public BlinkingColor blink;

    void Start ()
    {
        blink.enabled = false;
        myText.enabled = false;
    }

    void Update ()
    {
        if (GameManager.Instance.isGameOver())
        {
            if (PlayerPrefs.GetInt("StageWasUnlocked") > 0)
            {
                blink.enabled = true;
                myText.enabled = true;
            }
        }
    }
}
