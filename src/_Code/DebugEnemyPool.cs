/*
 * On start, finds every GameObject in the scene and registers each one on layer 9 with the game
 * manager as an enemy target. If there is no game manager, nothing is registered.
 */
using UnityEngine;

public class DebugEnemyPool : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in allObjects)
        {
            if (go.layer == 9 && GameManager.Instance != null ) // enemies
            {
                GameManager.Instance.AddEnemyTarget(go);
            }
        }
	}
}
