/*
 * Follows the player from offset units behind its facing, steering with a smoothed velocity and
 * striking it with the tesla beam each frame. After game over, its drive and speed ease to zero
 * and the line end is drawn back into it.
 */
using UnityEngine;

public class Moukari : MonoBehaviour {


	public Transform target;
	private Vector3 curVel;
	private Vector3 targetDir;
	public SphereCollider myCollider;
	private float friction = 1.25f;
	private float speed = 5f;
	private float offset = 45f;
	public LineRenderer lineRenderer;
	private Vector3 wantedPos;
	private Vector3 lineEndPos;

	public Transform child;
	public Salama teslaBeam;
	public void SetTarget (Transform targetti, int pelaaja)
	{
		target = targetti;
		// Places it directly at the follow point, so it starts without a catch-up flight.
		transform.position = target.position - (target.forward * offset);
	}

	void Start ()
	{
		target = GameManager.Instance.getPlayerTransform ();

		// Gives each instance a friction between 0.95 and 1.55, which changes how fast it eases
		// toward its goal.
		friction +=  UnityEngine.Random.Range (-0.3f, 0.3f);
	}

	void OnDisable(){
		target = null;
	}

	void Update ()
	{
		if (!GameManager.Instance.isGameOver ()) {
			wantedPos = target.position - (target.forward * offset);
			targetDir = wantedPos - transform.position;
			DrawLine();

		} 
		else {
			targetDir = Vector3.Lerp(targetDir, Vector3.zero, Time.deltaTime);
			speed = Mathf.Lerp(speed, 0, Time.deltaTime);
			RemoveLine();

		}
		// The blend factor is friction squared times delta time: at 1.25 and 60 fps it is about
		// 1.5625 / 60 ≈ 0.026 of the gap per frame.
		curVel = Vector3.Lerp(curVel, targetDir, Mathf.Pow(friction,2) * Time.deltaTime);

		transform.Translate (curVel * speed * Time.deltaTime, Space.World);


		// Distance left to the goal drives the child's spin. Facing is updated only while that
		// distance is above zero.
		float rotMagnitude = targetDir.magnitude * 0.9f;
		if (rotMagnitude > 0) {
			transform.rotation = Quaternion.LookRotation(curVel, Vector3.up);
		}
		child.Rotate (child.right* Mathf.Clamp(rotMagnitude, 0, 30) * Time.deltaTime * 60f, Space.World); // 30 degrees per frame at 60 fps

	}
	void RemoveLine(){
		lineEndPos = Vector3.Lerp (lineEndPos, transform.position, Time.deltaTime* 8);
		if (lineRenderer) {
			lineRenderer.SetPosition (0, transform.position);
			lineRenderer.SetPosition (1, lineEndPos);
		}
	}
	void DrawLine(){
		teslaBeam.Strike (target, 0.4f);
	}


}
