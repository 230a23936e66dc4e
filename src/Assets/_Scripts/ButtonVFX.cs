/*
 * Shows the sprite indexed by the VideoFXSetting pref and sets the image alpha from it each frame:
 * full above 1, 0.7 at 1, else 0.2.
 */
using UnityEngine;
public class ButtonVFX : MonoBehaviour
{
	public UnityEngine.UI.Image myImage;
	public Sprite[] mySprites;

	private float tmpAlpha;
	private Color myColor = Color.white;

	// Use this for initialization
	void Start () 
	{
		myColor = myImage.color;
	}

	// Update is called once per frame
	void Update ()
	{
		// A missing key reads as 0, which picks the first sprite.
		int vfxLvl = PlayerPrefs.GetInt ("VideoFXSetting");
		myImage.sprite = mySprites [vfxLvl];

		if (vfxLvl > 1)
		{
			tmpAlpha = 1.0f;
		}
		else if (vfxLvl == 1)
		{
			tmpAlpha = 0.7f;
		}
		else
		{
			tmpAlpha = 0.2f;
		}
		myColor.a = tmpAlpha;
		myImage.color = myColor;
	}
}
