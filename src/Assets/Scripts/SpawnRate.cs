/*
 * Spawns enemyType every rate seconds around the player while the game is started and not over,
 * using one of three patterns. playerVelocity places the enemy radius ahead along the player's
 * horizontal velocity, facing back, and falls back to randomCircle when the player is still.
 * randomCircle uses a random point on a circle of that radius. randomSquare steps through a
 * precomputed, optionally shuffled list of 40 points on a square around the player. NextPattern
 * cycles through the patterns. Only the square pattern uses heightLayer; the other two spawn at
 * the player's height.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnRate : MonoBehaviour {

	public GameObject enemyType;
    public float rate = 0.73f;
    public enum SpawnPattern { playerVelocity, randomCircle, randomSquare };
	public SpawnPattern spawnPattern;

	public float radius=180.0f;
    public float heightLayer = 40f;
    private float next, startTime;

    public int maxCount = -1;
    private int currentCount;

    List<PosRot> sijainnit = new List<PosRot>();
    private int squareSplit = 10;
    private int index;

    public bool doShuffle = true;

    public Transform player;

	void Start () {

        // Enforces a minimum interval, for example 0.05 becomes 0.08.
        if (rate < 0.08f) rate = 0.08f;
        // Destroy takes effect at the end of the frame, so the rest of Start still runs.
        if (GameManager.Instance == null) Destroy(this);

        startTime = Time.time;
        next = Time.time + rate;

        CreateSquare();
        if (doShuffle) shuffle(); 

    }
	
	// Update is called once per frame
	void Update () {


		// The timer only advances inside StartSpawning after the game checks pass, so a spawn
		// fires on the first frame the game is running.
		if (Time.time > next) {
            StartSpawning ();
        }
	}


    public void NextPattern() {
        if (spawnPattern == SpawnPattern.playerVelocity) spawnPattern = SpawnPattern.randomCircle;
        else if (spawnPattern == SpawnPattern.randomCircle) spawnPattern = SpawnPattern.randomSquare;
        else if (spawnPattern == SpawnPattern.randomSquare) spawnPattern = SpawnPattern.playerVelocity;
        else spawnPattern = SpawnPattern.playerVelocity;
    }

    void StartSpawning(){
        if (GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted()) return;

        next = Time.time + rate;
        if (!player) player = GameManager.Instance.getPlayerTransform();

        switch (spawnPattern) {
		case SpawnPattern.randomCircle:
            CircleSpawn ();
			break;
		case SpawnPattern.playerVelocity:
            PlayerVeloSpawn ();
			break;
		case SpawnPattern.randomSquare:
            SquareSpawn ();
			break;
		 }

        // A maxCount of 0 or below means no limit; with 3, the third spawn destroys this
        // component.
        if (maxCount > 0)
        {
            currentCount++;
            if (currentCount >= maxCount) Destroy(this);
        }

    }

    void PlayerVeloSpawn(){

        // Velocity (3, 0, 4) normalizes to (0.6, 0, 0.8), which gives an offset of (108, 0, 144)
        // at radius 180. Zeroing y afterwards shortens the offset when the player also moves
        // vertically.
        Vector3 veloDir = GameManager.Instance.getPlayerVelocity().normalized * radius;
        veloDir.y = 0;
        if (veloDir == Vector3.zero) { CircleSpawn(); return; }

        Vector3 spawnPoint = player.position + veloDir;
        Vector3 aim = -veloDir;

        GameObject obj = Instantiate(enemyType, spawnPoint, Quaternion.LookRotation(aim, transform.up));
    }

    void CircleSpawn(){

        // Normalizing the point inside the circle puts it on the rim; its x and y become the world
        // x and z.
        Vector2 xz = Random.insideUnitCircle.normalized * radius;

        Vector3 spawnPoint = player.position + new Vector3( xz.x, 0 , xz.y );
        Vector3 aim = player.position - spawnPoint;

        GameObject obj = Instantiate(enemyType, spawnPoint,  Quaternion.LookRotation(aim, transform.up));
    }

    void CreateSquare(){
        sijainnit = new List<PosRot>();

        // With radius 180, splitRadius is 18 and points are 36 apart: the top row runs x = -180,
        // -144 … 144 at z = +180, facing -z. The bottom and left rows are shifted back by half a
        // split (9).
        float splitRadius = radius / squareSplit;

        for(int x = 0; x < squareSplit; x++) {
            sijainnit.Add(new PosRot((Vector3.forward * radius) - Vector3.right*radius + x*(Vector3.right*2*splitRadius), Quaternion.LookRotation(-Vector3.forward, Vector3.up)));
        }

        for (int y = 0; y < squareSplit; y++)
        {
            sijainnit.Add(new PosRot((Vector3.right * radius) - Vector3.forward * radius + y * (Vector3.forward * 2 * splitRadius), Quaternion.LookRotation(-Vector3.right, Vector3.up)));
        }

        for (int z = 0; z < squareSplit; z++)
        {
            sijainnit.Add(new PosRot((-Vector3.forward * radius) - Vector3.right*radius + z*(Vector3.right * 2 * splitRadius) - Vector3.right*splitRadius/2, Quaternion.LookRotation(Vector3.forward, Vector3.up)));
        }

        for (int i = 0; i < squareSplit; i++)
        {
            sijainnit.Add(new PosRot((-Vector3.right * radius) - Vector3.forward * radius + i * (Vector3.forward * 2 * splitRadius) - Vector3.forward * splitRadius / 2, Quaternion.LookRotation(Vector3.right, Vector3.up)));
        }

    }

    void SquareSpawn(){

        // Offsets are added to the player's current position, and height is forced to heightLayer.
        Vector3 value = player.position + sijainnit[index].pos;
        value.y = heightLayer;

        GameObject obj = Instantiate(enemyType, value, sijainnit[index].rot);

        index++;
        // Wraps to the start and repeats the same order.
        if (index >= sijainnit.Count) index = 0;
    }

    void shuffle()
    {
        for (int i = 0; i < sijainnit.Count; i++)
        {
            PosRot tmp = sijainnit[i];
            // Fisher–Yates: each slot swaps with a random slot from i to the end, since the int
            // overload excludes Count.
            int value = Random.Range(i, sijainnit.Count);
            sijainnit[i] = sijainnit[value];
            sijainnit[value] = tmp;
        }
    }
}
