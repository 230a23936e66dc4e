/*
 * Shakes the camera through GameManager each time the object is enabled.
 */
using UnityEngine;

public class OnEnableShakeCamera : MonoBehaviour {
	void OnEnable () {
		GameManager.Instance.ShakeCamera();
	}
}
