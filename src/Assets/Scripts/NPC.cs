/*
 * Drives one enemy each frame: Update turns it according to its movement mode, updates whether the
 * player is within closeDistance, sets the Rigidbody velocity, and fires when allowed. Start sets
 * the per-mode flags, caches the Rigidbody, and picks a random speed; Rotate and Move depend on
 * those values. Dasher mode is a small state machine shared by Move, PrepareShake,
 * PrepareTeleport, ShakeMe and Dash through aboutToDash, the two dash timers, stoppedPos and
 * teleportPos. Other scripts can freeze it with Stasis, pause the ping-pong mode with
 * ExternalCtrl, and read isClose and isBeyondBorder.
 */
using UnityEngine;

public class NPC : MonoBehaviour {
	
	public NPCMovement movement;
	[Space(10)]
	[Header("General")]
	public float minSpeed = 30f;
	public float maxSpeed = 50f;
	/// <summary>
	/// Replaced in Start by a random value between minSpeed and maxSpeed; 30 only holds until then.
	/// </summary>
	float speed = 30f;
	/// <summary>
	/// Negative turns off stopping in OnEnable and lets the gun fire whenever its cooldown allows;
	/// zero skips the distance check, so close stays false and the gun never fires.
	/// </summary>
	public int closeDistance = 70;
	public bool stopWhenClose = true;
	public float acceleration = 3f;

	public bool moveToOrigo;

	[Header("Homing movement")]
	public float homingSpeed = 3f;

	[Header("Sin movement")]
	public float sinSpeed = 1.5f;
	public float maxAngle = 50f;
	Vector3 startDir = Vector3.forward;

	[Header("Circle movement")]
	public float maxCircleSpeed = 50f;
	public float circleShrinkSpeed = 0.4f;
	float circleSpeed = 10f;

	[Header("Dasher movement")]
	public int dashLength = 60;
	public float dashUnsharp = 0.25f;
	public float dashWait = 0.85f;
	/// <summary>
	/// Minimum time from one dasher stop to the next, counted from when the NPC stops or dashes.
	/// </summary>
	float dashFrequence = 2.7f;
	bool aboutToDash;
	float nextDashPossible = 0f;
	float nextStopPossible;

	
	private bool close = false;
	[Header("Guns")]
	public bool disableGuns;
	public float fireRate = 0.3f;
	float nextFire;
	public GameObject myBullet;
	public Transform bulletStartPoint;


	bool stasis = false;
	bool externalCtrl;
	bool followPlayer;
	float birthTime;
	Rigidbody rb;
	/// <summary>
	/// Seconds between shake steps while a dasher waits to dash.
	/// </summary>
	float freq = 0.024f;
	/// <summary>
	/// Radius of the random shake offsets built in PrepareShake.
	/// </summary>
	float maxAmplitude = 3f;
	Vector3 stoppedPos;
	Vector3[] randomPos;
	float updateShakeAt;
	int posIndex = 0;
	Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Target velocity that PingPongMovement eases toward; set there or by MoveTarget.
	/// </summary>
	Vector3 wantedVelo;
	bool beyondBorder;

	Quaternion targetRotation;
	/// <summary>
	/// Time.time until which a pingPongCircle NPC skips Update; see timedExternalCtrl.
	/// </summary>
	float externalEnds;
	Vector3 teleportPos;

	public bool autoAim = false;


	/// <summary>
	/// Untimed pause that only affects pingPongCircle NPCs; OnDisable clears it.
	/// </summary>
	public void ExternalCtrl() {
		externalCtrl = true;
	}

	/// <summary>
	/// Timed pause, e.g. a call at time 10 with timer 2 makes a pingPongCircle NPC skip Update
	/// until time 12.
	/// </summary>
	public void ExternalCtrl(float timer) {
		externalEnds = Time.time + timer;
	}

	bool timedExternalCtrl() {
		return Time.time < externalEnds;
	}

	void OnDisable() {
		externalCtrl = false;
	}

	void OnEnable() {
		// The sin phase counts from here, so a re-enabled NPC restarts its swing.
		birthTime = Time.time;
		// Delays the first shot by one full fireRate after each enable.
		nextFire = Time.time + fireRate;
		startDir = transform.forward;

		if(closeDistance < 0) {
			stopWhenClose = false;
			close = false;
			
		}
	}

	// Use this for initialization
	void Start() {
		// Lerp clamps a non-positive rate to zero, which would leave the velocity unchanged
		// forever.
		if(acceleration <= 0) acceleration = 0.1f;

		switch(movement) {
		case NPCMovement.homing:
			followPlayer = true;
			if(homingSpeed < 1) homingSpeed = 1;
			break;

		case NPCMovement.direct:
			homingSpeed = 0f;
			followPlayer = false;
			stopWhenClose = false;
			break;

		case NPCMovement.sin:
			followPlayer = false;
			stopWhenClose = false;
			break;

		case NPCMovement.circle:
			followPlayer = false;
			stopWhenClose = false;
			// Turns the NPC 90 degrees about the up axis before it starts circling.
			this.transform.Rotate(-90 * Vector3.up);
			break;

		case NPCMovement.dasher:
			stopWhenClose = true;
			followPlayer = true;
			if(homingSpeed < 1) homingSpeed = 1;
			break;

		case NPCMovement.pingPongCircle:
			// In this mode acceleration is the SmoothDamp time in seconds, not a Lerp rate.
			acceleration = 0.5f;
			followPlayer = false;
			break;
		}


		// set disableGuns if myBullet is null
		if(myBullet == null) {
			disableGuns = true;
		}


		// init stasis
		stasis = false;


		if(bulletStartPoint == null) {
			bulletStartPoint = this.transform;
		}


		// cache stuff
		rb = GetComponent<Rigidbody>();

		// Velocity is written directly every frame, so gravity must not pull it down.
		rb.useGravity = false;


		// speed
		speed = Random.Range(minSpeed, maxSpeed);

		// Faces the NPC correctly before its first Move.
		Rotate();
	}


	// Update is called once per frame
	void Update() {
		if(movement == NPCMovement.pingPongCircle) {
			// While under external control a pingPongCircle NPC neither turns, moves nor fires.
			if(externalCtrl || timedExternalCtrl()) {
				return;
			}
		}

		Rotate();

		// Rotation still runs above, so a frozen NPC keeps tracking its target.
		if(stasis) {
			rb.velocity = Vector3.zero;
			return;
		}

		if(closeDistance > 0) {
			// During a dash wind-up close keeps its last value.
			if(!aboutToDash) {
				CheckDistance();
			}
		}
		else {
			close = false;
		}
		Move();


		if(!disableGuns) {
			//when closeDistance is below zero the gun fires always, otherwise only when the enemy is close
			if(closeDistance < 0 || close) {
				Fire();
			}
		}

	}


	void Rotate() {// CLASS SPECIFIC ROTATION 

		switch(movement) {
		// HOMING AND TURNING
		case NPCMovement.lookAt:
			// Clearing the x and z quaternion components keeps the NPC turning only around the
			// vertical axis.
			if(moveToOrigo) {
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getCurrentOrigo() - transform.position);
			}
			else {
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getPlayerPos() - transform.position);
			}

			this.targetRotation.x = 0;
			this.targetRotation.z = 0;

			transform.rotation = this.targetRotation;

			break;

		case NPCMovement.homing:

			if(moveToOrigo) {
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getCurrentOrigo() - transform.position);
			}
			else {
				// Aims at the predicted player position, turning gradually at homingSpeed per
				// second via Slerp.
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getPlayerPredictedPos() - transform.position);
			}

			this.targetRotation.x = 0;
			this.targetRotation.z = 0;


			if(homingSpeed > 0f) {
				transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, homingSpeed * Time.deltaTime);
			}

			break;

		case NPCMovement.direct:
			break;

		case NPCMovement.pingPongCircle:
			break;

		case NPCMovement.sin:

			// The angle swings between -maxAngle and +maxAngle around startDir; with sinSpeed 1.5
			// one full swing takes about 4.19 seconds.
			float angle = Mathf.Sin((Time.time - birthTime) * sinSpeed) * maxAngle;

			this.targetRotation = Quaternion.LookRotation(startDir) * Quaternion.Euler(0, angle, 0);

			this.targetRotation.x = 0;
			this.targetRotation.z = 0;

			transform.rotation = this.targetRotation;
			break;


		case NPCMovement.circle:
			// Turn speed eases from 10 toward maxCircleSpeed degrees per second, so the circle
			// tightens over time.
			circleSpeed = Mathf.Lerp(circleSpeed, maxCircleSpeed, Time.deltaTime * circleShrinkSpeed);

			transform.Rotate((circleSpeed * Vector3.up) * Time.deltaTime);

			break;

		case NPCMovement.dasher:
			if(moveToOrigo) {
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getCurrentOrigo() - transform.position);
			}
			else {
				this.targetRotation = Quaternion.LookRotation(GameManager.Instance.getPlayerPos() - transform.position);
			}

			this.targetRotation.x = 0;
			this.targetRotation.z = 0;

			// The branches only differ when homingSpeed is not positive, where the wind-up snaps
			// to the target; Start keeps dasher homingSpeed at least 1.
			if(aboutToDash) {
				if(homingSpeed > 0f) {
					transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, homingSpeed * Time.deltaTime);
				}
				else {
					transform.rotation = this.targetRotation;
				}
			}
			else {
				if(homingSpeed > 0f) {
					transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, homingSpeed * Time.deltaTime);
				}
			}

			break;
		}
	}


	void CheckDistance() {
		Vector3 dir = GameManager.Instance.getPlayerPos() - transform.position;
		float sqrDist = dir.sqrMagnitude;
		// Compares squared lengths to avoid a square root; closeDistance 70 gives 4900.
		if(sqrDist < closeDistance * closeDistance) {
			close = true;
		}
		else {
			close = false;
		}
	}

	void Move() {
		if(stopWhenClose) {
			switch(movement) {
			case NPCMovement.dasher:
				// Dasher cycle: approach while far, stop and shake once close, then teleport after
				// dashWait; with defaults a stop at time t dashes just after t+0.85 and the next
				// stop waits until 2.7 seconds after the dash.
				if(!close && !aboutToDash) {
					rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * speed, Time.deltaTime * acceleration);
				}
				else if(!aboutToDash) {
					if(Time.time > nextStopPossible) {
						aboutToDash = true;
						rb.velocity = Vector3.zero;
						PrepareShake();
						PrepareTeleport();

						nextStopPossible = Time.time + dashFrequence;
						nextDashPossible = Time.time + dashWait;
					}
				}
				else {
					if(Time.time > nextDashPossible) {
						nextDashPossible = Time.time + dashWait;
						nextStopPossible = Time.time + dashFrequence;
						Dash();
					}
					else if(Time.time > updateShakeAt) {
						ShakeMe();
					}
				}

				break;

			case NPCMovement.pingPongCircle:
				PingPongMovement();
				break;

			default:
				// Once the game is over the NPC slows to a stop instead of chasing.
				if(!close && !GameManager.Instance.isGameOver()) {

					rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * speed, Time.deltaTime * acceleration);
				}
				else {
					rb.velocity = Vector3.Lerp(rb.velocity, Vector3.zero, Time.deltaTime * acceleration);
				}
				break;
			}
		}
		else {
			switch(movement) {
			case NPCMovement.pingPongCircle:
				PingPongMovement();
				break;

			default:
				if(!GameManager.Instance.isGameOver()) {
					rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * speed, Time.deltaTime * acceleration);
				}
				else {
					// Here the slowdown rate is plain deltaTime, independent of acceleration.
					rb.velocity = Vector3.Lerp(rb.velocity, Vector3.zero, Time.deltaTime);
				}
				break;
			}
		}
	}

	void PingPongMovement() {

		Vector3 dir = GameManager.Instance.getMovingOrigo() - transform.position;

		float sqrDist = dir.sqrMagnitude;
		// The returned radius is squared on the next line to match sqrDist.
		float sqrBorderRadius = GameManager.Instance.getCurrentBorderRadius();

		if(sqrDist > sqrBorderRadius * sqrBorderRadius) {
			beyondBorder = true;

			// Leaving the border cancels both timed and untimed external control.
			externalEnds = Time.time; //this resets possible external controls
			externalCtrl = false;

			if(moveToOrigo) {
				MoveTarget(dir);
			}
			else {
				MoveTarget(GameManager.Instance.getPlayerPredictedPos() - transform.position);
			}
		}
		else {
			beyondBorder = false;
			if(stopWhenClose && close) {
				wantedVelo = Vector3.zero;
			}
			else {
				// Inside the border the NPC keeps flying straight ahead at its own speed.
				wantedVelo = transform.forward * speed;
			}
		}

		// The velocity field holds SmoothDamp's internal state between frames.
		rb.velocity = Vector3.SmoothDamp(rb.velocity, wantedVelo, ref velocity, acceleration);
	}

	public bool isBeyondBorder() {
		return beyondBorder;
	}

	/// <summary>
	/// Flattens dir, turns toward it at homingSpeed, and uses the unnormalised dir as the target
	/// velocity, so the pull grows with distance; only PingPongMovement's SmoothDamp applies it.
	/// </summary>
	public void MoveTarget(Vector3 dir) {
		dir.y = 0;
		Quaternion wantedRot = Quaternion.LookRotation(dir, Vector3.up);

		transform.rotation = Quaternion.Slerp(transform.rotation, wantedRot, Time.deltaTime * homingSpeed);
		wantedVelo = dir;
	}

	void PrepareTeleport() {
		// With dashUnsharp above zero the dash heading is re-aimed at the player and jittered by
		// up to that amount.
		if(dashUnsharp > 0f) {
			Vector3 playerPos = GameManager.Instance.getPlayerPos();

			this.targetRotation = Quaternion.LookRotation(playerPos - transform.position);
			this.targetRotation.y += Random.Range(-dashUnsharp, dashUnsharp);
			this.targetRotation.x = 0;
			this.targetRotation.z = 0;

			transform.rotation = this.targetRotation;
		}

		float yAxis = transform.position.y;
		// The destination lies dashLength units ahead at the current height.
		teleportPos = transform.position + (transform.forward * dashLength);
		teleportPos.y = yAxis;

		// Shows the teleport effect at the destination while the NPC still shakes at its stop.
		PoolManager.Instance.RespawnPrefab("enemyTeleport", teleportPos);
	}

	void PrepareShake() {
		stoppedPos = transform.position;
		// Ten offsets are built once per stop and cycled by ShakeMe.
		randomPos = new Vector3[10];

		for(int i = 0; i < randomPos.Length; i++) {
			randomPos[i] = Random.insideUnitSphere * maxAmplitude;
			randomPos[i].y = stoppedPos.y;
		}
	}

	void ShakeMe() {
		Vector3 n = stoppedPos + randomPos[posIndex];
		n.y = stoppedPos.y;

		// Each step jumps to stoppedPos plus one offset, so the shake never drifts.
		transform.position = n;

		posIndex++;
		if(posIndex >= randomPos.Length) posIndex = 0;
		updateShakeAt = Time.time + freq;
	}


	void Dash() {
		// Only acts during a wind-up, since teleportPos is only valid then.
		if(!aboutToDash) return;

		transform.position = teleportPos;
		stoppedPos = teleportPos;

		aboutToDash = false;
	}

	public void Stasis(bool status) {
		stasis = status;
	}

	void Fire() { //CLASS SPECIFIC SHOOTING

		if(Time.time >= nextFire && !GameManager.Instance.isGameOver()) {
			GameObject bullet;

			// A new bullet object is created for every shot.
			bullet = Instantiate(myBullet);

			Vector3 startPoint = bulletStartPoint.position;
			if(autoAim) { //shoot towards player
				// With autoAim the bullet starts 35 units from the NPC on the XZ line toward the
				// player.
				startPoint = GameManager.Instance.getPlayerPos() - transform.position;
				startPoint.y = 0;
				startPoint.Normalize();
				startPoint = transform.position + (startPoint * 35);
			}

			// Bullets always spawn at the player's height so they fly in the player's plane.
			startPoint.y = GameManager.Instance.getPlayerPos().y;

			bullet.transform.position = startPoint;
			bullet.transform.rotation = bulletStartPoint.rotation;
			bullet.SetActive(true);
			nextFire = Time.time + fireRate;

		}

	}

	public bool isClose() {
		return close;
	}
}
