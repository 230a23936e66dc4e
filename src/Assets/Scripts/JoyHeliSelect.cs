/*
 * Gamepad controls for helicopter selection: Dash starts the game, left trigger, bumper or d-pad
 * browses one back, the right ones browse one forward, and Powerup3 switches the submenu to index
 * 1.
 */
using UnityEngine;

public class JoyHeliSelect : MonoBehaviour {

    public ButtonHelper buttonHelper;
    public SelectionSubMenu subMenu;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing here runs without a connected gamepad.
        if (JoystickControl.Instance.isConnected() && gameObject.activeSelf)
        {
            if (JoystickControl.Instance.DashPressed())
            {
                buttonHelper.StartGame();
            }
            

            // Because of the else-if, pressing left and right in the same frame browses only to
            // the left.
            if (JoystickControl.Instance.wasLeftTriggerPressed() || JoystickControl.Instance.wasLeftBumperPressed() || JoystickControl.Instance.wasDPadLeftPressed())
            {
                buttonHelper.BrowseHeli(-1);
            }
            else if (JoystickControl.Instance.wasRightTriggerPressed() || JoystickControl.Instance.wasRightBumperPressed() || JoystickControl.Instance.wasDPadRightPressed())
            {
                buttonHelper.BrowseHeli(1);
            }

            // Checked apart from Dash, so Dash and Powerup3 in one frame both act.
            if(JoystickControl.Instance.Powerup3Pressed())
            {
                subMenu.SwitchMenuTo(1); 
            }
        }
    }
}
