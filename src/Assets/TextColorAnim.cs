/*
 * Cycles this Text's color through colors, stepping once every freq seconds and wrapping to the
 * start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColorAnim : MonoBehaviour
{
    private Text myText;

	void Start ()
    {
        myText = GetComponent<Text>();
	}

    public Color[] colors = new Color[] { Color.cyan, Color.magenta, Color.yellow };

    private int current;

    private float next;

    public float freq = 0.08f;

	void Update ()
    {
	    if(Time.time > next)
        {
            next = Time.time + freq;

            // Incremented before use, so the first color shown is colors[1], magenta with the
            // defaults.
            current++;
            if (current >= colors.Length)
            {
                current = 0;
            }

            myText.color = colors[current];
        }
	}
}
