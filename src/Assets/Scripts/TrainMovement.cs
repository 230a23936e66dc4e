/*
 * Pushes the object forward at a constant velocity. When it is farther than sqrt(700000) from the
 * player and at least a second has passed since the last move, Relocate teleports it. The new spot
 * is a random point on a circle around the world origin; the object is aimed at the player and the
 * prepare object is spawned there.
 */
using UnityEngine;

public class TrainMovement : MonoBehaviour
{
	public Transform origo;
	private Transform transform;
	private Rigidbody rb;
	public GameObject prepare;
	private float next;
	private float maxDistSqr = 700000;
	private float maxDist = 500;
	private int speed = 220;
	private float rate = 1;
	public bool doMove = true;
	
	void Start ()
	{
		transform = GetComponent<Transform>();
		rb = GetComponent<Rigidbody>();
		MyUtils.ShuffleCircle();
		
		// This overwrites the initial 500 with about 836.7, so Relocate places the object on a
		// circle of radius about 795.
		maxDist = Mathf.Sqrt( maxDistSqr );
		origo = GameManager.Instance.getPlayerTransform();
		
		Relocate();
	}
	
	void Update ()
	{
		if( doMove == true )
			rb.velocity = transform.forward * speed;
		
		float distToOrigoSqr = ( origo.position - transform.position ).sqrMagnitude;
		if( Time.time > next && distToOrigoSqr > maxDistSqr )
			Relocate();
	}
	
	private void Relocate()
	{	
		next = Time.time + rate;
		
		Vector3 rndPos = MyUtils.RandomOnCircle( Vector3.zero, maxDist * 0.95f );
		rndPos.y = origo.position.y;
		transform.position = rndPos;
		
		Vector3 diff = origo.position - rndPos;
		transform.rotation = Quaternion.LookRotation( diff, transform.up );
		
		Instantiate( prepare, transform.position, transform.rotation );
	}
}
