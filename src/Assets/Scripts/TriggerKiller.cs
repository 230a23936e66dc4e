/*
 * Hits objects on the mask layers that enter this trigger and, with useHitpoints, spends its own
 * hitpoints until it deactivates. On enter, a target with Hitpoints takes 1 damage at most once
 * per damageRate. With useTriggerStay, the enter handler does nothing. The stay handler instead
 * spends a hitpoint every stayTreshold seconds inside, without damaging the target.
 */
using UnityEngine;

public class TriggerKiller : MonoBehaviour {
	public LayerMask mask = -1; // everything by default
	public int hitpoints = 5;
	private float damageRate = 0.15f;
	private float nextDamage;
	public bool useHitpoints;
	public bool destroyerKillsMe;
	public bool overkill;
	public bool countEnemyHits;
	private int enemyHits;
	public bool useTriggerStay;
	public float stayTreshold = 0.9f;
	private float stayed;

	void Start () {
		enemyHits = 0;
	}


	void OnTriggerEnter (Collider other) {
		// Shifts 1 by the layer index and ANDs it with the mask; for example, layer 8 gives 256,
		// which passes if bit 8 is set.
		if (((1 << other.gameObject.layer) & mask) != 0) {
			bool isMorrisheli = true;
			stayed = 0.0f;
			if (useTriggerStay) return;
			if (other.gameObject.GetComponent<Hitpoints>() == null) return;
			if (Time.time < nextDamage) {
				return;
			}
			nextDamage = Time.time + damageRate;
			other.gameObject.GetComponent<Hitpoints>().GotHit(1, "Bullet");
			if (isMorrisheli && useHitpoints) {
				hitpoints--;
				if (hitpoints < 1) this.gameObject.SetActive(false);
			}
		}
	}

	void OnTriggerStay (Collider other) {
		if (!useTriggerStay) return;
		if (((1 << other.gameObject.layer) & mask) != 0) {
			stayed += Time.deltaTime;

			if (stayed < stayTreshold) return;
			stayed = 0.0f;
			if (useHitpoints) {
				hitpoints--;
				if (hitpoints < 1) this.gameObject.SetActive(false);
			}
		}
	}
}
