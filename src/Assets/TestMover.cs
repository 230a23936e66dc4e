/*
 * Moves the object forward at forwardSpeed while swaying sideways. Start shifts it left by half
 * sidewaysSize, and each frame adds a sideways step scaled by a sine of its age; a debug ray shows
 * its heading.
 */
using UnityEngine;

public class TestMover : MonoBehaviour
{
    private float birthTime;

    public float forwardSpeed = 10;
    public float sidewaysSpeed = 1f;
    public float sidewaysSize = 15f;

	// Use this for initialization
	void Start ()
    {
        birthTime = Time.time;
        if(sidewaysSpeed > 0)
        {
            transform.Translate(-Vector3.right * sidewaysSize / 2);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        this.transform.Translate(Vector3.forward * Time.deltaTime * forwardSpeed);

        if(sidewaysSpeed > 0)
        transform.Translate(Vector3.right * Time.deltaTime * Mathf.Sin((Time.time - birthTime) * sidewaysSpeed) * sidewaysSize);

        Debug.DrawRay(transform.position, transform.forward * forwardSpeed, Color.green);
	}
}
