/*
 * Fires a gun mounted on an NPC: in onCloseDistance mode only while its master reports isClose, in
 * always mode every frame unless the Varmistin flag is set. The first shot waits timeOffset, then
 * shots are spaced by fireRate. ForceFire shoots immediately, and getLoadingPercent reports how
 * much reload time is left.
 */
using UnityEngine;

public class NPCGun : MonoBehaviour {

	public NPC master;
	public float fireRate = 0.3f;
	float lastFire;
	float nextFire;
	public float timeOffset;
	public GameObject myBullet;
	public NPCFiringType firingType;

	bool xzSurface = true;

	bool firstBulletDone;

	bool varmistin;

	void Update() {
		switch(firingType) {
		case NPCFiringType.onCloseDistance:
			if(!master) {
				return;
			}

			if(master.isClose()) {
				if(!firstBulletDone) {
					// Only the first firing frame schedules the offset; later frames keep the
					// running cooldown.
					nextFire = Time.time + timeOffset;
				}
				firstBulletDone = true;

				Fire();
			}
			break;

		case NPCFiringType.always:
			if(!firstBulletDone) {
				nextFire = Time.time + timeOffset;
			}
			firstBulletDone = true;
			if(!varmistin) Fire();
			break;
		}
	}

	void Fire() { //CLASS SPECIFIC SHOOTING
		if(Time.time >= nextFire && !GameManager.Instance.isGameOver()) {
			GameObject bullet;
			
			bullet = Instantiate(myBullet);

			Vector3 startPoint = transform.position;
			// By default bullets spawn at the player's height; UseYAxis(true) keeps the gun's own
			// height.
			if(xzSurface) {
				startPoint.y = GameManager.Instance.getPlayerPos().y;
			}

			bullet.transform.position = startPoint;
			bullet.transform.rotation = transform.rotation;
			bullet.SetActive(true);
			lastFire = Time.time;
			nextFire = lastFire + fireRate;
			
		}
	}

	public void Varmistin(bool status) {
		varmistin = status;
	}

	public void UseYAxis(bool status) {
		xzSurface = !status;
	}

	public void ForceFire() {
		nextFire = Time.time;
		Fire();
	}

	public float getLoadingPercent() {
		if(fireRate <= 0f) return 1f;
		
		// With fireRate 0.3 and 0.15 seconds left this gives 0.5; a ready gun reads 0.2 because of
		// the clamp.
		return Mathf.Clamp((nextFire - Time.time) / fireRate, 0.2f, 1f);
	}

}
