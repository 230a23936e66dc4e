/*
 * Sets the text and sprite together, hiding the Image when the sprite is null so no blank
 * rectangle is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notifier : MonoBehaviour {
	public Text myText;
	public Image myImage;
	
	public void UpdateTextImage (string teksti, Sprite kuva) {
		myText.text = teksti;
		myImage.sprite = kuva;
		if (myImage.sprite == null) {
			myImage.enabled = false;
		}
		else {
			myImage.enabled = true;
		}
	}
}
