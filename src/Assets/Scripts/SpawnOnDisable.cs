/*
 * When disabled during the game phase, leaves an effect at its position. With useDefaultExplosion
 * set it uses a pooled "explosion" (size 1 or more) or "flash". Otherwise it creates an instance
 * of prefab, or a pooled "flash" when no prefab is set. Abort suppresses this until the component
 * is next enabled.
 */
using UnityEngine;

public class SpawnOnDisable : MonoBehaviour {

	public bool useDefaultExplosion;
    public GameObject prefab;
    public int defaultExplosionSize = 1;

    private bool abort;


    void OnEnable() {
		abort = false;
	}

	void OnDisable() {

        if (abort) return;
        if (!GeneralManager.Instance.isGamePhase()) return;

        if (useDefaultExplosion) {
            if (defaultExplosionSize >= 1) PoolManager.Instance.RespawnPrefab("explosion", transform.position);
            else PoolManager.Instance.RespawnPrefab("flash", transform.position);
           
        }
        else if (prefab) {
            GameObject newPrefab = Instantiate (prefab, transform.position, Quaternion.identity);

			if (!newPrefab.activeSelf) {
				// Instances of a prefab that was saved inactive are switched on.
				newPrefab.SetActive (true);

			}
            

        } else PoolManager.Instance.RespawnPrefab("flash", transform.position);
	}

	public void Abort() {
		abort = true;
	}
}
