using UnityEngine;
public class ButtonCamera : MonoBehaviour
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
		int id = PlayerPrefs.GetInt ("OrthoID");
		// The stored "OrthoID" indexes mySprites directly and defaults to 0 when unset.
		myImage.sprite = mySprites [id];
		myImage.color = myColor;
	}
}
