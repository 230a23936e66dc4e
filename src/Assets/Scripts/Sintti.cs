/*
 * Homes in on a random point 30 to 50 units from the player, chosen again every second. It turns
 * smoothly toward that point and eases its velocity toward full forward speed.
 */
using UnityEngine;

public class Sintti : MonoBehaviour {

	Transform target;
	Vector3 dir;
	Rigidbody rb;
	int speed = 150;
	float rotSpeed = 7;
	float accel = 12;
	Vector3 randomPos;
	Quaternion wantedRot;
	Vector3 wantedVelo;

	void OnEnable(){
		if(GameManager.Instance){
			target = GameManager.Instance.getPlayerTransform();
		}else{
			// Without a GameManager there is no target, so the object deactivates itself.
			gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		InvokeRepeating("Randomize", 0f, 1f);
	}

	// Update is called once per frame
	void Update () {

		if(!target)
			return;

		dir = (target.position + randomPos) - transform.position;
		wantedRot = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.Slerp(transform.rotation, wantedRot, Time.deltaTime * rotSpeed);

		wantedVelo = transform.forward * speed;
		rb.velocity = Vector3.Lerp (rb.velocity, wantedVelo, Time.deltaTime * accel);
	}

	void Randomize(){
		randomPos = Random.onUnitSphere * Random.Range(30, 50);
	}
}
