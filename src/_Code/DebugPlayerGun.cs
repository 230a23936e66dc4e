/*
 * Fires pooled bullets from this object's transform on a timer, and the number keys pick the
 * firing mode. Each frame, Update reads the key choice first and then, once the cooldown has
 * passed, fires either one shot forward or a three-shot spread, then moves the next fire time on
 * by fireRate. Each bullet is taken from the pool manager's "standard" entry, placed at the
 * player, turned to face its direction and then activated.
 */
using UnityEngine;

public class DebugPlayerGun : MonoBehaviour {
    public float fireRate = 0.4f;
    float nextFire;
    public GameObject[] bulletPrefabs;
    int currentBullet = 0;
    Transform playerTransform;

	// Use this for initialization
	void Start () {
	    playerTransform = transform;

    }
	
	// Update is called once per frame
	void Update () {
        ChangeBullet();

        if (Time.time > nextFire)
        {
            // Mode 0 fires a single shot, and every other mode fires the same triple spread.
            if (currentBullet == 0) 
                Fire(playerTransform.forward);
            else 
                TripleFire(playerTransform.forward, playerTransform.forward-playerTransform.right*0.3f, playerTransform.forward+playerTransform.right*0.3f);

            // With fireRate 0.4, shots come at most once every 0.4 seconds and never more than
            // once per frame.
            nextFire = Time.time + fireRate;
	    }
	}

    void ChangeBullet()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            currentBullet = 0;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            currentBullet = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            currentBullet = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            currentBullet = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            currentBullet = 4;
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            currentBullet = 5;
        }

        if (Input.GetKeyDown(KeyCode.Alpha7)) {
            currentBullet = 6;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8)) {
            currentBullet = 7;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9)) {
            currentBullet = 8;
        }

        // bulletPrefabs only limits which modes can be chosen. With 3 prefabs, pressing 5 sets
        // mode 4, which is out of range and falls back to 0.
        if (currentBullet < 0 || currentBullet >= bulletPrefabs.Length) 
            currentBullet = 0;

    }

    void Fire(Vector3 suunta)
    {
        // LookRotation needs a direction that is not zero, so a zero vector fires nothing.
        if (suunta == Vector3.zero)
            return;

        GameObject kuula = PoolManager.Instance.GetPrefab("standard");
        
        // The pool may have no bullet to give, and then the shot is skipped.
        if (kuula == null)
            return;

        kuula.transform.position = playerTransform.position;
        kuula.transform.rotation = Quaternion.LookRotation(suunta);

        kuula.SetActive(true);
    }



    /// <summary>
    /// Each side direction is forward plus or minus 0.3 times right, which points about 17 degrees
    /// off centre.
    /// </summary>
    void TripleFire(Vector3 suunta, Vector3 suunta2, Vector3 suunta3) {
        Fire(suunta);
        Fire(suunta2);
        Fire(suunta3);
    }

}
