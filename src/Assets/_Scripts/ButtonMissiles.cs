using UnityEngine;
public class ButtonMissiles : MonoBehaviour
{
	public UnityEngine.UI.Image myImage;
	public UnityEngine.UI.Button myButton;

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The image and the button are hidden and disabled together while missiles aren't ready.
		myImage.enabled = GameManager.Instance.MissilesReady ();
		myButton.enabled = GameManager.Instance.MissilesReady ();
	}
}
