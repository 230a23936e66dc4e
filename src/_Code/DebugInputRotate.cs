using UnityEngine;

public class DebugInputRotate : MonoBehaviour {

    float rotSpeed = 140f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Yaws about world up at up to 140 degrees per second, scaled by the horizontal axis.
        this.transform.Rotate(Input.GetAxis("Horizontal") * Vector3.up * Time.deltaTime * rotSpeed, Space.World);
	}
}
