/*
 * When the object is disabled, asks the pool manager to respawn a "debris" prefab at its last
 * position.
 */
using UnityEngine;

public class Debris : MonoBehaviour {

    void OnDisable()
    {
        PoolManager.Instance.RespawnPrefab("debris",this.transform.position);
    }
}
