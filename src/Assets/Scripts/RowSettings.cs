/*
 * Spawns two copies of the prefab at the player's position, one facing the player's right and one
 * the left, then removes itself.
 */
using UnityEngine;

public class RowSettings : MonoBehaviour {

	public GameObject prefab;
	
	void Start () {
		Instantiate(prefab, GameManager.Instance.getPlayerPos(), Quaternion.LookRotation(GameManager.Instance.getPlayerTransform().right));
		Instantiate(prefab, GameManager.Instance.getPlayerPos(), Quaternion.LookRotation(-GameManager.Instance.getPlayerTransform().right));
		Destroy(gameObject);
	}
}
