/*
 * Spawns count enemies one at a time, delay seconds apart, all at one point that is distance away
 * from the current origin in one of four diagonal directions. Every enemy is turned to face back
 * toward the origin. The coroutine reads the origin once, so every enemy in the line appears at
 * the same spot even if the origin moves later. Each enemy is registered with GameManager as a
 * target. After the last one, the spawner removes its own GameObject from the targets and destroys
 * this component.
 */
using UnityEngine;
using System.Collections;

public class SpawnLine: MonoBehaviour {

	public GameObject enemyType;
	public int count = 10;
    public float distance = 50f;
    public float delay = 5f;
    public float heightLayer = 74f;

    private int spawned;

	public Transform player;
	public SpawnDir spawnDir;

	void Start(){
		spawned = 0;
		// Spawn points come from the origin, not from this transform; the object itself is placed
		// at x = 9999.
		transform.position = Vector3.right * 9999;

		StartSpawning ();
	}

	void StartSpawning() {
        if (!player) player = GameManager.Instance.getPlayerTransform();
        // The origin is captured once here and reused for every spawn in the line.
        StartCoroutine(SpawnQueue(GameManager.Instance.getCurrentOrigo()));
	}

    public IEnumerator SpawnQueue(Vector3 startPos)
    {

        for (int x = 0; x < count; x++)
        {
            switch (spawnDir)
            {
                case SpawnDir.top:
                    // Each side maps to a rotation about y of the forward offset: top 45, right
                    // 135, bottom 225, left 315 degrees.
                    LineSpawn(startPos, 45);
                    break;
                case SpawnDir.right:
                    LineSpawn(startPos, 135);
                    break;
                case SpawnDir.bottom:
                    LineSpawn(startPos, 225);
                    break;
                case SpawnDir.left:
                    LineSpawn(startPos, 315);
                    break;
            }
            
            yield return new WaitForSeconds(delay);

                // This check runs after the wait, so the final spawn is followed by one more delay
                // before cleanup. Destroy(this) removes only this component.
                if (spawned >= count)
                {
                    if (GameManager.Instance != null) GameManager.Instance.RemoveEnemyTarget(gameObject);
                    Destroy(this);
                }
        }

    }

    void LineSpawn(Vector3 origo, int angle) {

        // The offset is distance along +z, rotated about y. For example, distance 50 at 45 degrees
        // gives about (35.4, 0, 35.4) from the origin.
        Vector3 oikealle = Vector3.forward * distance;
        Vector3 spawnPoint = origo + oikealle;
        Vector3 aim = spawnPoint - origo;

        if (angle != 0)
        {
            Quaternion controller = Quaternion.Euler(0f, angle, 0f);
            aim = controller * aim;
        }

        Vector3 newp = origo + aim;
        spawnPoint = newp;

        Quaternion face = Quaternion.identity;

        switch (spawnDir)
        {
            case SpawnDir.top:
                // Each facing points back toward the origin, for example top spawns at (+x, +z)
                // look along (-1, 0, -1).
                face = Quaternion.LookRotation((-Vector3.forward) - Vector3.right, Vector3.up);
                break;
            case SpawnDir.right:
                face = Quaternion.LookRotation(-Vector3.right + Vector3.forward, Vector3.up);
                break;
            case SpawnDir.bottom:
                face = Quaternion.LookRotation(Vector3.forward + Vector3.right, Vector3.up);
                break;
            case SpawnDir.left:
                face = Quaternion.LookRotation(Vector3.right - Vector3.forward, Vector3.up);
                break;
            
        }

        // Height is replaced by heightLayer regardless of the origin's y.
        spawnPoint.y = heightLayer;

        GameObject enemy = Instantiate(enemyType, spawnPoint, face);
        // The suffix is the running spawn count, starting at 0.
        enemy.name = "lineEnemy_" + spawned;
        if (GameManager.Instance != null) GameManager.Instance.AddEnemyTarget(enemy);

        spawned++;
    }
}
