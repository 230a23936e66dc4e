using UnityEngine;

public class NPCBossGun : MonoBehaviour {

	public NPCBoss master;

	float nextFire;
	public GameObject myBullet;
	public float fireRate = 0.3f;
	
	// Update is called once per frame
	void Update () {
		// Without a master this gun never fires.
		if(!master) {
			return;
		}
		if(master.isFiring()) {
			Fire();
		}
	}

	void Fire() {
		//if gun has reloaded then fire
		if(Time.time >= nextFire) {
			GameObject bullet;

			bullet = Instantiate(myBullet);

			Vector3 startPoint = transform.position;
			bullet.transform.position = startPoint;
			bullet.transform.rotation = transform.rotation;
			bullet.SetActive(true);
			nextFire = Time.time + fireRate;

		}
	}
}
