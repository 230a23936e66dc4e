/*
 * Launches itself forward with an impulse, then every freq seconds places a pooled "strong" bullet
 * at its current position, aimed along the player's rotation at Start. It destroys itself after
 * count spawns.
 */
using UnityEngine;

public class MultiBullet : MonoBehaviour {

	private Rigidbody rb;
	private Transform myTransform;
	public int count = 5;
	private int index = 0;
	private int speed = 390;
	private float freq = 0.027f;
	private Quaternion wantedRot = Quaternion.identity;
	private bool testing = false;
	void Start () {
		rb = GetComponent<Rigidbody> ();
		myTransform = transform;
		rb.isKinematic = true;
		rb.isKinematic = false;
		rb.useGravity = false;
		rb.AddForce (myTransform.forward * speed, ForceMode.Impulse);
		if (!testing) {
			SetRot (GameManager.Instance.getPlayerTransform ().rotation);
		}
		// The first spawn comes after freq seconds, so with count 5 and freq 0.027 the last one
		// appears about 0.135 s after Start.
		InvokeRepeating ("MetaBullet", freq, freq);
	}

	public void SetRot(Quaternion r){
		wantedRot = r;
	}
	private void MetaBullet(){
		index++;
		if (testing) {
			GameObject metabullet = GameObject.CreatePrimitive (PrimitiveType.Cube);
			metabullet.transform.position = transform.position;
			metabullet.transform.rotation = wantedRot;
			metabullet.name = "Metabullet_" + index;
		}
		else{
			GameObject metabullet = PoolManager.Instance.GetPrefab("strong");
			if (metabullet != null) {
				metabullet.transform.position = transform.position;
				
				metabullet.transform.rotation = wantedRot;
				metabullet.SetActive (true);
			}
		}
		// Destroying the object stops the repeating call along with it, but CancelInvoke ends it
		// immediately.
		if (index >= count){
			CancelInvoke ();
			Destroy (gameObject);
		}
	}
}
