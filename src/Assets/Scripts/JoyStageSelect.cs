/*
 * Stage selection input: the up and down arrow keys browse by 10 with or without a gamepad; with a
 * gamepad, Dash calls SwitchMenu(1), left and right inputs step one stage, d-pad up and down step
 * 10, and Powerup3 switches to submenu 0.
 */
using UnityEngine;

public class JoyStageSelect : MonoBehaviour {

    public ButtonHelper buttonHelper;
    public SelectionSubMenu subMenu;
    public StageLibrary stageLib;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Keyboard arrows are read before the connection check, so they work even though gamepad
        // input is off.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            stageLib.Browse(-10);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            stageLib.Browse(10);
        }

        if (JoystickControl.Instance.isConnected() && gameObject.activeSelf)
        {

            if (JoystickControl.Instance.DashPressed())
            {
                subMenu.SwitchMenu(1);
            }

            // When left and right inputs come in the same frame, only the left step happens.
            if (JoystickControl.Instance.wasLeftTriggerPressed() || JoystickControl.Instance.wasLeftBumperPressed() || JoystickControl.Instance.wasDPadLeftPressed())
            {
                stageLib.Browse(-1);
            }
            else if(JoystickControl.Instance.wasRightTriggerPressed() || JoystickControl.Instance.wasRightBumperPressed() || JoystickControl.Instance.wasDPadRightPressed())
            {
                stageLib.Browse(1);
            }

            // at least for development purposes..
            if(JoystickControl.Instance.wasDPadUpPressed())
            {
                // Same step as the up arrow key, so keyboard and d-pad move the same distance.
                stageLib.Browse(-10);
            }
            else if(JoystickControl.Instance.wasDPadDownPressed())
            {
                stageLib.Browse(10);
            }
            

            if (JoystickControl.Instance.Powerup3Pressed())
            {
                subMenu.SwitchMenuTo(0);

            }

        }
    }
}
