/*
 * Keeps a fixed, shuffled pool of enemies. Every 0.73 seconds while a game is running, it
 * activates one free enemy on a circle of radius 110 around the player and, if lookAtPlayer is
 * set, turns it toward the player. When all maxCops enemies are active, that tick spawns nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerCS : MonoBehaviour
{

    public GameObject[] enemyType;
    public Transform player;
    [SerializeField]
    List<GameObject> mediumCops;
    float delay = 0.73f;
    public int maxCops = 15;
    public bool lookAtPlayer = true;
    void Start()
    {
        mediumCops = new List<GameObject>();
        for (int i = 0; i < maxCops; i++)
        {
            // Only the first entry of enemyType is ever used.
            var enemy = Instantiate(enemyType[0]);
            enemy.SetActive(false);
            enemy.name = "ENEMY_" + i;
            mediumCops.Add(enemy);
        }
        for (int t = 0; t < mediumCops.Count; t++)
        {
            GameObject tmp = mediumCops[t];
            // This is a Fisher–Yates shuffle: Random.Range(int, int) excludes its upper bound, so
            // r falls in t..Count-1 and every order is equally likely.
            int r = Random.Range(t, mediumCops.Count);
            mediumCops[t] = mediumCops[r];
            mediumCops[r] = tmp;
        }
        InvokeRepeating("StartSpawning", delay, delay);
    }
    void StartSpawning()
    {
        if (GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted()) return;
        // The player is found by its tag at the first spawn, so an object tagged Player must exist
        // by then.
        if (!player) player = GameObject.FindWithTag("Player").transform;
        CircleSpawn();
    }
    void CircleSpawn()
    {
        // Normalizing gives a unit direction on the circle; for example, (0.6, 0.8) becomes the
        // ground offset (66, 0, 88).
        Vector3 randomCirclePoint = Random.insideUnitCircle.normalized * 110;
        Vector3 spawnPos = player.position + new Vector3(randomCirclePoint.x, 0, randomCirclePoint.y);
        Vector3 spawnThisWay = player.position - spawnPos;
        var pooled = GetPooledObject();
        if (pooled == null) return;
        pooled.transform.position = spawnPos;
        // Faces the enemy's forward axis toward where the player is at the moment it spawns.
        if (lookAtPlayer) pooled.transform.rotation = Quaternion.LookRotation(spawnThisWay, transform.up);
        pooled.SetActive(true);
    }
    public GameObject GetPooledObject()
    {
        // The list was shuffled once in Start, so free enemies are taken in that fixed random
        // order.
        for (int i = 0; i < mediumCops.Count; i++)
        {
            if (!mediumCops[i].activeInHierarchy)
            {
                if (mediumCops[i].GetComponent<Rigidbody>())
                {
                    Rigidbody porkkana = mediumCops[i].GetComponent<Rigidbody>();
                    porkkana.isKinematic = true;
                    porkkana.isKinematic = false;
                }
                return mediumCops[i];
            }
        }
        return null;
    }
}
