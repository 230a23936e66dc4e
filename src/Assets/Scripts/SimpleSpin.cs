using UnityEngine;

public class SimpleSpin : MonoBehaviour {

	Transform myTransform;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// 1080 degrees per second is three full turns a second, independent of frame rate.
		myTransform.Rotate(Vector3.up*1080f*Time.deltaTime);
	}
}
