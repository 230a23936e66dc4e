/*
 * Swaps a Text's colour between its colour at enable time and blinkColor every blinkRate seconds
 * of game time, and puts the enable-time colour back on disable.
 */
using UnityEngine;
using UnityEngine.UI;

// Blinks its Text between its own colour and blinkColor while enabled; restores the colour when disabled.
public class BlinkingColor : MonoBehaviour
{
    public Color blinkColor = Color.clear;
    public float blinkRate = 0.2f;
    Text myText;
    Color originalColor;
    float nextBlink;
    bool blinked;

    void OnEnable()
    {
        myText = GetComponent<Text>();
        // With no Text on the object, myText stays null, so Update and OnDisable do nothing.
        if (myText == null)
        {
            return;
        }
        originalColor = myText.color;
        blinked = false;
        nextBlink = Time.time + blinkRate;
    }

    void Update()
    {
        if (myText == null || Time.time < nextBlink)
        {
            return;
        }
        nextBlink = Time.time + blinkRate;
        blinked = !blinked;
        myText.color = blinked ? blinkColor : originalColor;
    }

    void OnDisable()
    {
        if (myText != null)
        {
            myText.color = originalColor;
        }
    }
}
