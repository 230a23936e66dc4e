/*
 * Runs waveCount waves of enemies at positions taken from a CirclePos on spawnTarget. Each wave
 * spawns one more enemy than the last, spawnDelay apart, and then a boss. The next wave starts
 * after waveDelay, or after 2 seconds for the first wave. WaveList only holds a serializable array
 * of prefabs.
 */
using UnityEngine;

[System.Serializable]
public class WaveList {
	public GameObject[] enemyPrefab;
}

public class SpawnWaves : MonoBehaviour {

	public Transform spawnTarget;
	private CirclePos spawnTargetScript;
	public GameObject enemyPrefab, enemyBossPrefab;

	public bool changeSpawnPattern;
	private int currentWave;
	private float nextSpawnAt;
	private float nextWaveAt;

	private int enemyID;
	/// <summary>
	/// NextWave increments this before wave 1, so wave 1 spawns 3 enemies, wave 2 spawns 4, and so
	/// on.
	/// </summary>
	private int waveEnemyCount = 2; //the starting point of waveEnemyCount
	private int thisWaveEnemiesSpawned;
	private int totalEnemyCount;

	private bool waveStarts;
	public int waveCount = 5;
	public float spawnDelay = 1f;
	public float waveDelay = 5f;
	private bool firstWave = true;
	private float firstWaveDelay = 2f; //for the first wave

	void Awake() {
		spawnTargetScript = spawnTarget.gameObject.GetComponent<CirclePos> ();
	}

	// Use this for initialization
	void Start () {
		NextWave ();
	}
	
	// Update is called once per frame
	void Update () {

		// After the last wave currentWave is waveCount + 1, which stops all spawning.
		if (currentWave > waveCount || GameManager.Instance.isGameOver()) return;

		if (Time.time > nextSpawnAt) Spawn ();

	}



	void Spawn() {
		// During a wave delay this returns without moving nextSpawnAt, so the check repeats every
		// frame until the wave opens.
		if (Time.time < nextWaveAt) return;

		if (waveStarts) {

			Debug.Log ("<color=#FF3333FF>WAVE " + currentWave + "/" + waveCount + " STARTS!</color>");

            GameManager.Instance.WriteInfo("* WAVE " + currentWave + " *");
            GameManager.Instance.SetCurrentWave(currentWave);

			waveStarts = false;
		}

		thisWaveEnemiesSpawned++;
		enemyID++;

		// NextPos is called before and after each regular spawn, and again before the boss.
		spawnTargetScript.NextPos ();

		GameObject enemyClone = Instantiate (enemyPrefab, spawnTarget.position, spawnTarget.rotation);
		enemyClone.name = "enemy_ID" + enemyID;

        spawnTargetScript.NextPos();

		totalEnemyCount++;

		nextSpawnAt = Time.time + spawnDelay;
        

        // For example, in wave 1 the third regular enemy triggers the boss in the same frame, and
        // then the next wave is scheduled.
        if (thisWaveEnemiesSpawned >= waveEnemyCount) {

            SpawnBoss();
            NextWave();
		}
	}

    void SpawnBoss() {
        spawnTargetScript.NextPos();

        GameObject enemyClone = Instantiate(enemyBossPrefab, spawnTarget.position, spawnTarget.rotation);
        enemyClone.name = "enemyBoss_ID" + enemyID;
        totalEnemyCount++;
    }




	void NextWave(){
		currentWave++;
		// Past the last wave nothing is scheduled, and Update's guard stops further calls.
		if (currentWave > waveCount) return; //this way we don't call this script repeatibly
		
		waveStarts = true;


		waveEnemyCount++;
		thisWaveEnemiesSpawned = 0;


		if (firstWave) {
			firstWave = false;
			nextWaveAt = Time.time + firstWaveDelay;
		}
		else {
			nextWaveAt = Time.time + waveDelay;
		}

		// Requires a SpawnRate on the same GameObject when changeSpawnPattern is set.
		if (changeSpawnPattern) GetComponent<SpawnRate>().NextPattern();

		nextSpawnAt = Time.time + spawnDelay;

	}

	public void Death() {
		// totalEnemyCount counts spawned regulars and bosses minus the deaths reported here.
		totalEnemyCount--;
	}


}
