/*
 * While a gamepad is connected, Dash on the rate panel calls RateApp and Powerup3 calls NotNow;
 * both can fire in the same frame.
 */
using UnityEngine;

public class JoyRate : MonoBehaviour
{
    public RatePanels ratePanels;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (JoystickControl.Instance.isConnected() && gameObject.activeSelf)
        {
            if (JoystickControl.Instance.DashPressed())
            {
                ratePanels.RateApp();
            }

            if (JoystickControl.Instance.Powerup3Pressed())
            {
                ratePanels.NotNow();
            }
        }

    }
}
