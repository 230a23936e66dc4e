using UnityEngine;

// Blinks the renderers of its object on and off while enabled; puts them back as they were when disabled.
public class Blinky : MonoBehaviour {

	public float blinkRate = 0.1f;
	Renderer[] rends;
	bool[] wasEnabled;
	float nextBlink;
	bool shown;

	void OnEnable () {
		rends = GetComponentsInChildren<Renderer>();
		wasEnabled = new bool[rends.Length];
		for (int i = 0; i < rends.Length; i++) {
			wasEnabled[i] = rends[i].enabled;
		}
		shown = true;
		nextBlink = Time.time + blinkRate;
	}

	void Update () {
		if (Time.time < nextBlink) {
			return;
		}
		nextBlink = Time.time + blinkRate;
		shown = !shown;
		for (int i = 0; i < rends.Length; i++) {
			if (rends[i] != null) {
				rends[i].enabled = shown && wasEnabled[i];
			}
		}
	}

	void OnDisable () {
		if (rends == null) {
			return;
		}
		for (int i = 0; i < rends.Length; i++) {
			if (rends[i] != null) {
				rends[i].enabled = wasEnabled[i];
			}
		}
	}
}
