/*
 * While a gamepad is connected, maps buttons on the agreement panel: Dash accepts, Powerup2 opens
 * the privacy policy page through RatePanels.Goto, and Powerup3 quits.
 */
using UnityEngine;

public class JoyAgreement : MonoBehaviour {
    public RatePanels ratePanels;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Each button is checked on its own, so more than one action can fire in the same frame.
        if (JoystickControl.Instance.isConnected() && gameObject.activeSelf)
        {
            if (JoystickControl.Instance.DashPressed())
            {
                ratePanels.AcceptAgreement();
            }

            if (JoystickControl.Instance.Powerup2Pressed())
            {
                ratePanels.Goto("http://games.example/privacy-policy/");
            }

            if (JoystickControl.Instance.Powerup3Pressed())
            {
                ratePanels.Quit();
            }
        }

    }
}
