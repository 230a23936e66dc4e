/*
 * Sends the rigidbody forward at speed, but first removes itself on the select scene after the
 * first season when onlyFirstSeason is set.
 */
using UnityEngine;

public class SkycarCtrl : MonoBehaviour {

	public Transform myTransform;
	public Rigidbody rb;
	public float speed = 20f;
	public bool onlyFirstSeason = true;

	void Start(){
		if(onlyFirstSeason && MySceneLoader.loadedLevelName() == "select" && GeneralManager.Instance.seasonID > 0){
			Destroy(gameObject);
		}

		rb.velocity = myTransform.forward * speed;
	}
}
