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

    public void UpdateData(string o, Sprite s, string t)
    {
        this.myTitle.text = o;
        this.myImage.sprite = s;
        this.myText.text = t;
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
