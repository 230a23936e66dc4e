/*
 * Moves its object around a circle centred on GameManager's moving origin, with the current border
 * radius. GameManager's left or right input sets the direction, and a pressed joystick left stick
 * can override it. Update calls GetInput before Relocate so a direction change takes effect in the
 * same frame. A change drops the lap speed to the minimum, and SmoothDamp then eases it back up
 * toward the maximum.
 */
using UnityEngine;

public class RailCtrl : MonoBehaviour {

    private float birthTime;
    private Vector3 origo;
    private Vector3 rotateVector;
    private Vector3 checkedPos;
    private Quaternion rotation;
    private float angle;
    private float lapSpeed = 75f;
    private float minLapSpeed = 10f;
    private float maxLapSpeed = 70f;
    private float radius = 100f;
    private float lapSpeedVelocity;

    private int rotDir;
    private int previousRotDir;
    private bool wasChanged = false;
	
	// Use this for initialization
	void Start () {
        // Overwrites the 70 in the field initializer, so the speed eases back toward 75 degrees
        // per second.
        this.maxLapSpeed = this.lapSpeed;
        this.birthTime = Time.time;
        this.Relocate();
	}
	
	// Update is called once per frame
	void Update () {
        GetInput();
        this.Relocate();
	}

    void Relocate()
    {
        if(wasChanged)
        {
            this.lapSpeed = minLapSpeed;
        }

        this.lapSpeed = Mathf.SmoothDamp(this.lapSpeed, this.maxLapSpeed, ref lapSpeedVelocity, 1.5f);
        this.origo = GameManager.Instance.getMovingOrigo(); // For completing the order of method calls.

        this.radius = GameManager.Instance.getCurrentBorderRadius();

        // The angle is in degrees, and rotDir starts at 0, so nothing moves until the first input.
        // At 75 degrees per second a lap takes 4.8 s.
        this.angle += Time.deltaTime * this.lapSpeed * rotDir;
        this.rotation = Quaternion.Euler(0f, this.angle, 0f); // Apply the angle.
        this.rotateVector = this.rotation * Vector3.forward;
        // Angle 0 gives origo plus (0, 0, radius), and angle 90 gives origo plus (radius, 0, 0).
        this.checkedPos = this.origo + this.rotateVector * this.radius;
        this.transform.position = this.checkedPos;
    }

    void GetInput()
    {
        this.wasChanged = false;
        this.previousRotDir = this.rotDir;

        if (GameManager.Instance.Left() == true)
        {
            this.rotDir = 1;
        }
        else if (GameManager.Instance.Right() == true)
        {
            this.rotDir = -1;
        }

        // The stick is checked after the other input and wins, using a ±0.1 dead zone on x. With
        // no input the previous direction is kept.
        if(JoystickControl.Instance.isConnected() == true && JoystickControl.Instance.isLeftStickPressed() == true)
        { 
            if(JoystickControl.Instance.getLeftStick().x < -0.1f)
            {
            this.rotDir = 1;
            }
            else if (JoystickControl.Instance.getLeftStick().x > 0.1f)
            {
                this.rotDir = -1;
            }
        }

        if(this.previousRotDir != this.rotDir)
        {
            this.wasChanged = true;
        }
    }
}
