using UnityEngine;
public class ButtonDoubleTap : MonoBehaviour
{
	public UnityEngine.UI.Image myImage;

	private float tmpAlpha;
	private Color myColor = Color.black;

	private float minAlpha = 0.3f;
	// Use this for initialization
	void Start ()
	{
		myColor = myImage.color;
	}

	// Update is called once per frame
	void Update ()
	{
		// The setting is re-read every frame, so the alpha follows changes immediately.
		if (PlayerPrefsX.GetBool ("UseDoubleTap"))
		{
			tmpAlpha = 1.0f;
		}
		else
		{
			tmpAlpha = minAlpha;
		}
		myColor.a = tmpAlpha;
		myImage.color = myColor;
	}
}
