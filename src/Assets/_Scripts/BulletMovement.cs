using UnityEngine;

// Carries a bullet or missile along its forward axis; steers onto a target given by SetHoming.
public class BulletMovement : MonoBehaviour {

	public float speed = 200f;
	public float turnSpeed = 270f; // degrees per second while homing
	Transform target;
	bool frozen;

	public void SetHoming (Transform trg) {
		target = trg;
	}

	public void Freeze () {
		frozen = true;
	}

	void OnEnable () {
		frozen = false; // the target may already be set: SetHoming comes before SetActive(true)
	}

	void OnDisable () {
		target = null;
	}

	void Update () {
		if (frozen) {
			return;
		}
		if (target != null) {
			if (!target.gameObject.activeInHierarchy) {
				target = null;
			}
			else {
				Vector3 dir = target.position - transform.position;
				if (dir != Vector3.zero) {
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.deltaTime);
				}
			}
		}
		transform.position = transform.position + transform.forward * speed * Time.deltaTime;
	}
}
