/*
 * Sets the rigidbody's velocity to speed along its forward axis every frame.
 */
using UnityEngine;

public class SimpleBullet : MonoBehaviour {

	public Rigidbody rb;
	public int speed = 19;

	void Start(){
	}

	void Update(){
		Move();
	}

	void Move(){
		rb.velocity = transform.forward * speed;
	}
}
