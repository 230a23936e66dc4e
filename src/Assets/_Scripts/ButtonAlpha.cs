/*
 * Sets a UI image's alpha every frame to mirror a setting. With vfx on, it follows the VideoFX
 * toggle. Otherwise it follows the sound-effect or music volume from SoundManager.
 */
using UnityEngine;
public class ButtonAlpha : MonoBehaviour
{
	public bool sfx;
    public bool vfx; // overrules sfx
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
		// This check runs before the vfx branch, so even vfx buttons stay unchanged until
		// SoundManager exists.
		if (SoundManager.Instance == null)
        {
            return;
        }

        if (vfx)
        {
            if (PlayerPrefsX.GetBool("VideoFX"))
            {
                tmpAlpha = 1.0f;
            }
            else
            {
                tmpAlpha = minAlpha;
            }
        }
        else
        {
            if (sfx)
            {
                tmpAlpha = SoundManager.Instance.getSfxVolPercent() + 0.2f;
            }
            else
            {
                tmpAlpha = SoundManager.Instance.getMusVolPercent() + 0.2f;
            }
            // Example: volume 0.5 gives 0.7, while volume 0 gives 0.2, which is raised to 0.3.
            tmpAlpha = Mathf.Clamp(tmpAlpha, minAlpha, 1.0f);
        }
        myColor.a = tmpAlpha;
        myImage.color = myColor;
    }
}
