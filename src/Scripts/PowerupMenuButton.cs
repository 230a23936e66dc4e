/*
 * Makes a UI object into a press-and-hold info button. A press plays a menu click, fills the
 * shared data panel with the name, icon and unlock info for the button's ID, and shows the panel.
 * A release hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PowerupMenuButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    private Button myButton;
    private int myID;
    private bool _pressed = false;
    public PowerupDataMenu dataPanel;
	
	// Use this for initialization
	void Start ()
	{
        // Adds a Button component when the object has none. Its transition is set to None so
        // pressing causes no visual state change.
        if (this.gameObject.GetComponent<Button>() == null)
        {
            this.gameObject.AddComponent<Button>();
        }
        myButton = this.gameObject.GetComponent<Button>();
        myButton.transition = Selectable.Transition.None;
	}

    public void SetID(int wantedID)
    {
        this.myID = wantedID;
    }

    public bool isPressed()
    {
        return this._pressed;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Click runs only on the first down event of a press, so extra down events before an up
        // replay neither the sound nor the panel update.
        if (this._pressed == false)
        {
            Click();
        }

        this._pressed = true;
        dataPanel.AnyButtonPressed(this._pressed);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this._pressed = false;
        dataPanel.AnyButtonPressed(this._pressed);
    }

    private void Click()
    {
        SoundManager.Instance.MenuClick();
        dataPanel.UpdateData(GeneralManager.Instance.getPowerupName(this.myID), GeneralManager.Instance.getPowerupIcon(this.myID), GeneralManager.Instance.getPowerupUnlockInfo(this.myID));
    }
}
