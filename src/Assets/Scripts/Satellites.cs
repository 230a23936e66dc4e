/*
 * Spawns six prefab copies that orbit a centre point on a horizontal circle, and tears them all
 * down when the group ends. Start fixes the centre at the player's position at flight height. When
 * follow is set, the centre instead tracks the player each frame. Each Update places every active
 * copy on the circle, spaced apart in phase, and counts the survivors. The group is destroyed once
 * none are active, its lifespan runs out or the game is over.
 */
using UnityEngine;
using System.Collections.Generic;

public class Satellites : MonoBehaviour {

	public GameObject prefab;
	List<GameObject> tinyFuckers;
	float offset;
	float xPos;
	float zPos;
	int count = 6;
	[SerializeField]
	int aliveCount;
	int totalCount;
	float padding = .35f;
	float lapSpeed = 3f;
	bool turn;
	public float radius = 10f;
	float minimumRadius = 35f;
	float radiusGrowth = -4f;
	public bool follow;
	Vector3 wantedOrigo = Vector3.zero;
	float ringLength = 10f;
	public float lifespan = 20f;
	/// <summary>
	/// Keeps the value 9999 when lifespan is zero or negative, so the group then ends only when
	/// every copy is lost or the game is over.
	/// </summary>
	float deathTime = 9999f;
	bool allDead;
	float birthTime;
	float myAngle;

	void Awake () {
		birthTime = Time.time;
		tinyFuckers = new List<GameObject>();
		for(int i = 0; i < count; i++){
			GameObject newFucker = Instantiate(prefab);
			newFucker.name = "satellite_" + i;
			tinyFuckers.Add(newFucker);
		}
		totalCount = count;

		// Radius is raised to at least 35, whatever value the Inspector gives.
		if(radius < minimumRadius)
			radius = minimumRadius;
	}

	// Use this for initialization
	void Start () {
		if(GameManager.Instance != null){
			wantedOrigo = GameManager.Instance.getPlayerPos();
			wantedOrigo.y = GameManager.Instance.flightHeight;
		}

		if(lifespan > 0)
			deathTime = Time.time + lifespan;
	}
	
	// Update is called once per frame
	void Update () {
		if(allDead)
			return;

		offset = 0f;
		aliveCount = 0;

		if(follow)
			wantedOrigo = GameManager.Instance.getPlayerPos();

		
		float a = 0f;

		foreach(GameObject tinyFucker in tinyFuckers){
			if(tinyFucker.activeSelf){
				// The phase offset drops by padding for every list entry, inactive ones included,
				// so survivors keep their own slots and do not close up the gaps.
				xPos = Mathf.Sin((offset+Time.time+birthTime) * lapSpeed) * radius;
				zPos = Mathf.Cos((offset+Time.time+birthTime) * lapSpeed) * radius;

				tinyFucker.transform.position = wantedOrigo + new Vector3(xPos, 0, zPos);
				aliveCount++;
			}

			offset -= padding;
		}

		KillCheck();
	}

	void KillCheck(){
		if(aliveCount <= 0 || Time.time > deathTime || (GameManager.Instance != null && GameManager.Instance.isGameOver())){
			allDead = true;
			DestroySatellites();
		}
	}

	void DestroySatellites(){
		foreach(GameObject tinyFucker in tinyFuckers){
			Destroy(tinyFucker);
		}
		Destroy(gameObject);
	}
}
