/*
 * Spawns a whole row of count enemies at once on Start. The row is spaced spacing apart, centred,
 * and set distance out from the current origin. It is then rotated to one of four diagonal sides,
 * and every enemy is given the same facing back toward the origin. Each enemy is registered as a
 * GameManager target, and then this spawner's GameObject is removed from the targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnRow: MonoBehaviour {

	public GameObject enemyType;
	public int count = 10;
	public float distance = 50f;
	public float spacing = 5f;
    public float heightLayer = 74f;


    public Transform player;
	public SpawnDir spawnDir;

	List<PosRot> sijainnit = new List<PosRot>();

    void Start()
    {
        CreateRow();
        StartSpawning();
    }

    void CreateRow() {
        sijainnit = new List<PosRot>();

        for (int x = 0; x < count; x++)
        {
            // Centres the row: with count 10 and spacing 5, x = 5i − 22.5, which runs from -22.5
            // to 22.5, at z = distance.
            sijainnit.Add(new PosRot((Vector3.forward * distance) + (Vector3.right * spacing)*x - (Vector3.right * ((count*spacing/2) - spacing/2)), Quaternion.LookRotation(-Vector3.forward, Vector3.up)));
        }
    }

    void StartSpawning()
    {
        transform.position = GameManager.Instance.getCurrentOrigo();

        switch (spawnDir){
		case SpawnDir.top:
                // Same angle mapping as the line spawner: top 45, right 135, bottom 225, left 315
                // degrees about y.
                SideSpawn(GameManager.Instance.getCurrentOrigo(), 45);
			break;
		case SpawnDir.right:
            SideSpawn(GameManager.Instance.getCurrentOrigo(), 135);
			break;
		case SpawnDir.bottom:
                SideSpawn(GameManager.Instance.getCurrentOrigo(), 225);
			break;
		case SpawnDir.left:
                SideSpawn(GameManager.Instance.getCurrentOrigo(), 315);
			break;
		}
	}

	void SideSpawn(Vector3 origo, int angle){


		for (int i = 0; i < sijainnit.Count; i++) {

			Vector3 oikealle = sijainnit [i].pos;
			Vector3 spawnPoint = origo + oikealle;
			Vector3 aim = spawnPoint - origo;


			if (angle != 0) {
				Quaternion controller = Quaternion.Euler (0f, angle, 0f);
				// Rotates the whole row offset about the origin, so the row keeps its shape on the
				// chosen diagonal.
				aim = controller * aim;
			}

			Vector3 newp = origo + aim;
			spawnPoint = newp;

			Quaternion face = Quaternion.identity;

			switch (spawnDir) {
			case SpawnDir.top:
			face = Quaternion.LookRotation ((-Vector3.forward) - Vector3.right, Vector3.up);
				break;
			case SpawnDir.right:
				face = Quaternion.LookRotation (-Vector3.right + Vector3.forward, Vector3.up);
				break;
			case SpawnDir.bottom:
				face = Quaternion.LookRotation (Vector3.forward + Vector3.right, Vector3.up);
				break;
			case SpawnDir.left:
				face = Quaternion.LookRotation (Vector3.right - Vector3.forward, Vector3.up);
				break;
			}

			// Height is replaced by heightLayer regardless of the origin's y.
			spawnPoint.y = heightLayer;

		
			// Assigning a member through the list indexer compiles only because PosRot is a class,
			// so the stored entry keeps this facing.
			sijainnit [i].rot = face;

            GameObject enemy = Instantiate (enemyType, spawnPoint, sijainnit [i].rot);
            enemy.name = "rowEnemy_" + i;
            if (GameManager.Instance != null) GameManager.Instance.AddEnemyTarget(enemy);
        }

        if (GameManager.Instance != null) GameManager.Instance.RemoveEnemyTarget(gameObject);
    }

}
