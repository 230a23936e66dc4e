/*
 * Registers this transform with GameManager as the boss whenever it is enabled.
 */
using UnityEngine;

public class MarkBoss : MonoBehaviour {

	void OnEnable(){
		if (GameManager.Instance != null) {
            GameManager.Instance.setBoss(transform);
        }
	}
}
