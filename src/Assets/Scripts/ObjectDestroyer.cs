/*
 * Deactivates this object after lifespan seconds, or after a random time between half and full
 * lifespan, and cancels the timer if the object is disabled first.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {
	public bool randomize;
	public float lifespan = 1.9f;
	private bool isDone;
	public bool destroyInGameOver;

	void OnEnable () {
		float life = lifespan;
		if (randomize) {
			life = Random.Range (lifespan/2.0f, lifespan);
		}
		Invoke("Destroy", life);
	}

	void Destroy () {
		this.gameObject.SetActive(false);
	}

	void OnDisable () {
		CancelInvoke();
	}

}
