/*
 * Runs a boss's timed cycle: Start registers each boss part as an enemy target, optionally moves
 * to the current origo, and after one second begins an Invoke chain DelayStart, Pause, Play, Pause
 * that alternates moving and stopped phases. In each frame the phase decides, per bossFireType and
 * bossRotationType, whether firing is set and whether the parts turn toward origo or target.
 * NPCBossGun polls isFiring to shoot. OnDisable cancels the pending Invoke, which ends the chain.
 */
using UnityEngine;

public class NPCBoss : MonoBehaviour {

	public enum BossFireType {
		None, 
		Stopped, 
		Moving,
		/// <summary>
		/// Both means the boss fires in either phase, as Still and Movement check.
		/// </summary>
		Both }; //ordered in severety 
	public enum BossRotationType {
		None, 
		Stopped, 
		Moving, 
		Both
	}
	public enum BossMovementPhase {
		Stopped, 
		Moving
	}
	public enum BossRotationTarget {
		Origo,
		Target
	}

	public AnimRotator animRot;
	public AnimMover moveAnim;
	public BossMovementPhase bossMovement;
	public BossFireType bossFireType;
	public BossRotationType bossRotationType;
	public BossRotationTarget bossRotationTarget;

	public Transform[] boss;
	public Transform origo;
	public Transform target;

	bool reverse;
	bool firing;
	public float movingDuration = 3f;
	public float pauseDuration = 2f;
	/// <summary>
	/// Chance that each Play runs the rotation animation backwards; 0.5 is half the time.
	/// </summary>
	public float reverseProbability = 0.5f;
	/// <summary>
	/// Chance per stop that moveAnim plays and isChangingSide flips.
	/// </summary>
	public float moveProbability = 0.07f;

	/// <summary>
	/// Slerp rate used by LookAt when turning the parts.
	/// </summary>
	int rotSpeed = 10;
	Quaternion wantedRot;
	Vector3 wantedEuler;

	bool isChangingSide;
	public bool spawnIntoOrigo = true;
	
	public bool isFiring() {
		return firing;
	}

	void OnDisable() {
		this.CancelInvoke();
	}
	
	// Use this for initialization
	void Start () {
		bossMovement = BossMovementPhase.Stopped;

		if(!target) {
			// Without an assigned target the boss aims at the player.
			target = GameManager.Instance.getPlayerTransform();
		}

		if(GameManager.Instance != null) {
			for(int i = 0; i < boss.Length; i++) {
				GameManager.Instance.AddEnemyTarget(boss[i].gameObject);
				// Shots should hit the parts, so the root object is taken off the target list.
				GameManager.Instance.RemoveEnemyTarget(this.gameObject);
			}
		}

		if(spawnIntoOrigo) {
			this.transform.position = GameManager.Instance.getCurrentOrigo();
		}

		// Starts stopped for one second before the first move.
		Invoke("DelayStart", 1f);
	}

	void DelayStart() {
		bossMovement = BossMovementPhase.Moving; //start moving in the beginning
		animRot.Play();
		Invoke("Pause", movingDuration); //then just start pausing and contining with random lengths
	}

	void Pause() {
		// Play always leaves the boss Moving, so this toggle stops it; with defaults the boss
		// moves 3 seconds, stops 2, and repeats.
		ToggleMovement();
		Invoke("Play", pauseDuration);
	}

	void Play() {
		if(reverseProbability > 0f && Random.value < reverseProbability) {
			animRot.PlayBackwards();
		}
		else {
			animRot.Play();
		}
		bossMovement = BossMovementPhase.Moving;
		Invoke("Pause", movingDuration);
	}
	
	// Update is called once per frame
	void Update () {
		switch(bossMovement) {
		case BossMovementPhase.Moving:
			Movement();
			break;

		case BossMovementPhase.Stopped:
			Still();
			break;
		}
	}

	void ToggleMovement() {
		if(bossMovement == BossMovementPhase.Stopped) {
			bossMovement = BossMovementPhase.Moving;
			animRot.Play();
		}
		else {
			bossMovement = BossMovementPhase.Stopped;
			animRot.Pause();
			// A side change only starts on the switch into the stopped phase.
			if(moveAnim != null && Random.value < moveProbability) {
				moveAnim.Play();
				isChangingSide = !isChangingSide;
			}
		}
	}

	void ChangeDirection() {
		reverse = !reverse;
		if(reverse) {
			animRot.PlayBackwards();
		}
		else {
			animRot.Play();
		}
	}

	void LookAt() { //INTERNAL CALCULATING ROTATION WHICH IS DIFFERENT FROM ORBIT ROTATION
		switch(bossRotationTarget) {
			case BossRotationTarget.Origo:
			for(int i = 0; i < boss.Length; i++) {
				// Each part turns only around the vertical axis because the euler x and z are
				// cleared.
				wantedRot = Quaternion.LookRotation(origo.position - boss[i].position);
				wantedEuler = wantedRot.eulerAngles;
				wantedEuler.x = 0;
				wantedEuler.z = 0;


				wantedRot = Quaternion.Euler(wantedEuler);

				boss[i].rotation = Quaternion.Slerp(boss[i].rotation, wantedRot, Time.deltaTime * rotSpeed);
			}
			
			break;

			case BossRotationTarget.Target:
			for(int i = 0; i < boss.Length; i++) {
				wantedRot = Quaternion.LookRotation(target.position - boss[i].position);
				wantedEuler = wantedRot.eulerAngles;
				wantedEuler.x = 0;
				wantedEuler.z = 0;


				wantedRot = Quaternion.Euler(wantedEuler);

				boss[i].rotation = Quaternion.Slerp(boss[i].rotation, wantedRot, Time.deltaTime * rotSpeed);
			}
			
			break;
		}

	}

	void Still() {//CLASS SPECIFIC SHOOTING
		switch(bossFireType) {
		case BossFireType.Stopped:
			// Stopped and Both are the fire types that shoot while stopped.
			firing = true;
			break;
		case BossFireType.Both:
			firing = true;
			break;
		default:
			firing = false;
			break;
		}

		switch(bossRotationType) {
		case BossRotationType.Stopped:
			LookAt();
			break;
		case BossRotationType.Both:
			LookAt();
			break;
		}
	}
	
	void Movement() {//CLASS SPECIFIC SHOOTING
		switch(bossFireType) {
		case BossFireType.Moving:
			// Moving and Both are the fire types that shoot while moving.
			firing = true;
			break;
		case BossFireType.Both:
			firing = true;
			break;
		default:
			firing = false;
			break;
		}

		switch(bossRotationType) {
		case BossRotationType.Moving:
			LookAt();
			break;
		case BossRotationType.Both:
			LookAt();
			break;
		}
	}

	void Fire() {
	}
}
