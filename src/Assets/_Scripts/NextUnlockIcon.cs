/*
 * On start, sets the image to the icon GeneralManager returns for 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextUnlockIcon : MonoBehaviour {
	public Image myImage;

	// Use this for initialization
	void Start () {
		myImage.sprite = GeneralManager.Instance.getPowerupIcon(0);
	}
}
