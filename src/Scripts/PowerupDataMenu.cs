/*
 * Fills an info panel with a title, icon and text. Each frame it shows the panel only while the
 * last state reported by a button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PowerupDataMenu : MonoBehaviour
{

    public GameObject myPanel;
    public Text myTitle;
    public Image myImage;
    public Text myText;
    private bool isPressed = false;

    public void UpdateData(string title, Sprite sprite, string text)
    {
        this.myTitle.text = title;
        this.myImage.sprite = sprite;
        this.myText.text = text;
    }

    public void AnyButtonPressed(bool status)
    {
        this.isPressed = status;
    }

    public void Update()
    {
        myPanel.SetActive(this.isPressed);
    }

}
