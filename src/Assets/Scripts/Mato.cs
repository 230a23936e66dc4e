using UnityEngine;

public class Mato : MonoBehaviour {
	public Transform[] osa;
	private float speed = 30f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < osa.Length; i++){
			if (i > 0){
				// Each segment orbits the one before it at 30 degrees per second; segment 0 stays
				// put.
				osa[i].RotateAround(osa[i-1].position, Vector3.up, speed * Time.deltaTime);

			}
		}


	}
}
