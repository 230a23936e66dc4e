/*
 * On start, respawns bigOne at the player, clears all bullets, then destroys itself.
 */
using UnityEngine;
public class CleanseSettings : MonoBehaviour {



	// Use this for initialization
	void Start () 
	{
		PoolManager.Instance.RespawnPrefab ("bigOne", GameManager.Instance.getPlayerPos ());
		GameManager.Instance.DestroyAllBullets ();
		Destroy (gameObject);
	}
}
