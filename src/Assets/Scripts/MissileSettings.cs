/*
 * Launches missiles at all targets once on Start, then destroys itself.
 */
using UnityEngine;

public class MissileSettings : MonoBehaviour {

	void Start(){
		GameManager.Instance.LaunchToAllTargets ();
		Destroy (gameObject);
	}
}
