/*
 * Gives the player a shield for duration seconds when spawned, then removes itself.
 */
using UnityEngine;

public class ShieldSettings : MonoBehaviour {

	public float duration = 2.0f;
	
	void Start () {
		GameManager.Instance.ActivateShield(duration);
		Destroy(gameObject);
	}
}
