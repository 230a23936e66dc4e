/*
 * Switches a shield on and off at intervals on an NPC that has Hitpoints. While shielded the NPC
 * is invulnerable and held in stasis, and a separate shield object follows its position. Each
 * switch schedules the next one frequence plus up to one second later. The component removes
 * itself if NPC or Hitpoints is missing, and destroys the shield object when disabled.
 */
using UnityEngine;

public class Shielder : MonoBehaviour {

	NPC npc;
	Hitpoints hp;
	public float frequence = 3f;
	float next = 2;
	public GameObject shieldPrefab;
	GameObject visualShield;
	Transform tShield;
	bool shieldActive;

	void OnEnable(){
		if(GetComponent<NPC>() != null){
			npc = GetComponent<NPC>();
		}else{
			Destroy(this);
			return;
		}

		if(GetComponent<Hitpoints>() != null){
			hp = GetComponent<Hitpoints>();
		}else{
			Destroy(this);
			return;
		}
		visualShield = Instantiate(shieldPrefab, transform.position, Quaternion.identity);
		tShield = visualShield.transform;
		ActivateShield(false);
	}

	// Update is called once per frame
	void Update () {
		tShield.position = transform.position;

		if(Time.time > next){
			ActivateShield(!shieldActive);
		}
	}

	void ActivateShield(bool status){
		next = Time.time + frequence + Random.value;
		shieldActive = status;
		visualShield.SetActive(shieldActive);
		hp.SetGodmode(shieldActive);
		npc.Stasis(shieldActive);
	}

	void OnDisable(){
		if(visualShield != null){
			tShield = null;
			Destroy(visualShield);
		}
	}
}
