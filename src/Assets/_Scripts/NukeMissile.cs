/*
 * On start, unless the game is over, launches one homing nuke from the player's position. Its
 * target is the closest enemy GameManager finds when given 39000, and a flash is spawned at the
 * launch point.
 */
using UnityEngine;

public class NukeMissile : MonoBehaviour {
	public GameObject nukeMissile;
	
	void Start () {
		if (GameManager.Instance != null) {
			if (GameManager.Instance.isGameOver()) {
				return;
			}
		}
		GameObject target = GameManager.Instance.FindClosestEnemy(39000);
		
		if (target != null) {
			HomingMissile(GameManager.Instance.getPlayerPos(), target.transform);
		}
		
		// The object is destroyed whether or not a target was found, so each instance launches at
		// most once.
		Destroy(gameObject);
	}
	
	void HomingMissile (Vector3 start, Transform lockOnTarget) {
		print("launching nuke misssile");
		if (GameManager.Instance != null) {
			if (GameManager.Instance.isGameOver()) {
				return;
			}
		}
		GameObject missile = Instantiate(nukeMissile);
		if (missile == null) {
			return;
		}
		
		missile.GetComponent<BulletMovement>().SetHoming(lockOnTarget);
		missile.transform.position = start;
		// LookRotation(Vector3.up) points the missile's forward axis straight up at launch.
		missile.transform.rotation = Quaternion.LookRotation(Vector3.up);
		missile.SetActive(true);
		
		PoolManager.Instance.RespawnPrefab("flash", start);
	}
}
