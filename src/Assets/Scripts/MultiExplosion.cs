/*
 * Spawns each explosion prefab in turn after initDelay, spaced delay seconds apart at random
 * horizontal offsets, then destroys itself. With no prefabs it is destroyed at once.
 */
using UnityEngine;
using System.Collections;

public class MultiExplosion : MonoBehaviour {
	public GameObject[] explosions;
	public float initDelay = 0.01f;
	public float delay = 0.6f;
	public float area = 10;
	private Vector3 wantedPos = Vector3.zero;
	// Use this for initialization
	void Start () {
		if (explosions.Length > 0) {
			StartCoroutine (MasterExploder ());
		} 
		else {
			Destroy(gameObject);
		}
	}

	private IEnumerator MasterExploder(){
		yield return new WaitForSeconds (initDelay);
		for (int i = 0; i < explosions.Length; i++){
			// Only x and z vary, within ±area, so every blast keeps this object's height.
			wantedPos.x = Random.Range (-area, area);
			wantedPos.z = Random.Range (-area, area);
			Instantiate (explosions [i],transform.position + wantedPos, Quaternion.identity);
			yield return new WaitForSeconds (delay);
		}
		Destroy (gameObject);
	}
}
