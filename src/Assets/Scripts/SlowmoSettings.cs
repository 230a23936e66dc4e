/*
 * Starts bullet time for duration seconds when spawned, then removes itself.
 */
using UnityEngine;

public class SlowmoSettings : MonoBehaviour {

	public float duration = 4;
	
	void Start () {
		GameManager.Instance.BulletTime(duration);
		Destroy(gameObject);
	}
}
