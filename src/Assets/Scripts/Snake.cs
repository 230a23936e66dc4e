/*
 * Links a head and its body parts into a chain that follows headTarget, with each part trailing
 * the one before it at distance dist. The head builds the chain in Start: it detaches the body
 * parts, gives each a Snake component that points back to the head, lines them up behind it and
 * links each to its predecessor. When a part is disabled, the head drops it and relinks the rest.
 * When the head itself is disabled, the first remaining part becomes the head, takes over the list
 * and follows headTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class Snake : MonoBehaviour {

	public bool isHead;
	public float dist = 18f;
	public GameObject[] bodyPart;
	private float partsSpeed = 7f;
	public Transform headTarget;
	public List<GameObject> parts = new List<GameObject>();
	Transform myParentLink;
	GameObject snakeHead;
	bool isDying;
	public bool headDead;
	public bool linkDead;
	public bool headDeathDamagesBody;
	public bool autoDestroyLeftovers;
	
	void Start () {

		if(isHead){
			gameObject.name += "_head";
			parts.Add(gameObject);
			SetSnakeHead(gameObject);
			CreateBody();
			MakeLinks();
		}
	}

	public void SetSnakeHead(GameObject head){
		snakeHead = head;
	}

	public void SetMaster(Transform myLeader){
		myParentLink = myLeader;
	}

	void CreateBody(){
		for(int i = 0; i < bodyPart.Length; i++){
			if(bodyPart[i].GetComponent<Snake>() == null)
				bodyPart[i].AddComponent<Snake>();
			
			Snake snake = bodyPart[i].GetComponent<Snake>();
			bodyPart[i].transform.parent = null;
			snake.isHead = false;
			snake.headTarget = headTarget;
			snake.SetSnakeHead(gameObject);
			snake.dist = dist;
			// Places part i back along the head's forward axis by (i+1)*(dist+1). For example,
			// with dist 18 the first part sits 19 units back and the second 38.
			bodyPart[i].transform.position = transform.position - transform.forward * (i+1+((i+1)*dist));
			parts.Add(bodyPart[i]);
			bodyPart[i].name = "bodyPart"+i;
		}
		transform.parent = null;
	}

	void MakeLinks(){
		for(int i = 1; i < parts.Count; i++){
			parts[i].GetComponent<Snake>().SetMaster(parts[i-1].transform);
			parts[i].GetComponent<Snake>().SetMaster(parts[i-1].transform);
		}
		// The head follows headTarget, and every later part follows the part before it.
		parts[0].GetComponent<Snake>().SetMaster(headTarget);
	}

	public void AddPart(GameObject part){
		if(part.GetComponent<Snake>() == null)
			part.AddComponent<Snake>();
		
		Snake snake = part.GetComponent<Snake>();
		part.transform.parent = null;
		snake.isHead = false;
		snake.headTarget = headTarget;
		snake.SetSnakeHead(gameObject);
		snake.dist = dist;
		Transform ancestor = parts[parts.Count-1].transform;
		snake.SetMaster(ancestor);
		// A new part appears on the current tail and drifts back to its spacing through the lerp
		// in Update.
		part.transform.position = ancestor.position;
		parts.Add(part);
		part.name = "new_bodyPart";
		part.SetActive(true);
	}

	void OnDisable(){
		if(!isHead){
			snakeHead.GetComponent<Snake>().KillMember(gameObject);
		}else{
			if(headDeathDamagesBody){
				WeakenBody(2);
			}
			isHead = false;
			// Removes the dying head from its own list before handing that list to the new head.
			if(parts.Contains(gameObject))
				parts.Remove(gameObject);

			if(parts.Count > 0){
				parts[0].GetComponent<Snake>().isHead = true;
				for(int i = 0; i < parts.Count; i++){
					// With autoDestroyLeftovers set, every surviving part gets a DestroySoon
					// component.
					if(autoDestroyLeftovers)
						parts[i].gameObject.AddComponent<DestroySoon>();
					parts[i].GetComponent<Snake>().SetSnakeHead(parts[0]);
				}
				parts[0].GetComponent<Snake>().parts = parts;
				parts[0].GetComponent<Snake>().SetMaster(headTarget);
			}
		}
	}

	public void KillMember(GameObject deadPart){
		if(parts.Contains(deadPart)){
			parts.Remove(deadPart);
			MakeLinks();
		}
	}

	void Update () {
		if(!isHead){
			linkDead = isLinkDead();
			headDead = isHeadDead();
		}

		if(isDying)
			return;

		Vector3 dir = myParentLink.position - transform.position;
		// A body part heads for a point dist short of its leader on the line between them, while
		// the head moves straight onto headTarget's position.
		Vector3 wantedPos = myParentLink.position - dir.normalized * dist;
		if(isHead){
			wantedPos = myParentLink.position;
		}
		transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * partsSpeed);
		// Flattening dir keeps body parts level when they turn toward their leader.
		dir.y = 0;
		if(!isHead)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 200);
	}

	public Transform getParentLink(){
		return myParentLink;
	}

	bool isHeadDead(){
		return snakeHead == null || !snakeHead.activeSelf;
	}

	bool isLinkDead(){
		return myParentLink == null || !myParentLink.gameObject.activeSelf;
	}

	void WeakenBody(int toHealth){
		// Starts at 1 so that the head, at index 0, is not weakened.
		for(int i = 1; i < parts.Count; i++){
			if(parts[i].GetComponent<Hitpoints>() != null){
				parts[i].GetComponent<Hitpoints>().Weaken(toHealth);
			}
		}
	}
	
	void KillBody(){
		isDying = true;
		for(int i = 1; i < parts.Count; i++){
			Destroy(parts[i]);
		}
		Destroy(gameObject);
	}

	void Developer(){
		if(!isDying && Input.GetKeyDown(KeyCode.K)){
			KillBody();
		}
	}
}
