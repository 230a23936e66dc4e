using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {
	public bool randomize;
	public float lifespan = 1.9f;
	private bool isDone;
	public bool destroyInGameOver;

	void OnEnable () {
		if (randomize) {
			lifespan = Random.Range (lifespan/2.0f, lifespan);
		}
		Invoke("Destroy", lifespan);
	}

	void Destroy () {
		this.gameObject.SetActive(false);
	}

	void OnDisable () {
		CancelInvoke();
	}

}
