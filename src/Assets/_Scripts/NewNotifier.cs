/*
 * Deactivates its own object when enabled if GeneralManager reports getHighestStage(1) above 4.
 */
using UnityEngine;

public class NewNotifier : MonoBehaviour {
	void OnEnable () {
		if (GeneralManager.Instance != null) {
			if (GeneralManager.Instance.getHighestStage(1) > 4) {
				gameObject.SetActive(false);
			}
		}
	}
}
