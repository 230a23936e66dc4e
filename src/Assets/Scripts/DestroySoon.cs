using UnityEngine;

// Added to leftover snake parts: removes the object after a short delay.
public class DestroySoon : MonoBehaviour {

	public float delay = 1.5f;

	void Start () {
		// The timer starts at Start, so later changes to delay have no effect.
		Destroy(gameObject, delay);
	}
}
