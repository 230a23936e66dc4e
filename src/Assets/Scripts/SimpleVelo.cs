/*
 * Launches the rigidbody once along its forward axis at speed when it starts.
 */
using UnityEngine;

public class SimpleVelo : MonoBehaviour {

	public int speed = 100;

	void Start(){
		GetComponent<Rigidbody>().velocity = speed * transform.forward;
	}
}
