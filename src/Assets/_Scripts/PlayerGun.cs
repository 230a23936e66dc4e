/*
 * Spawns the player's bullets from PoolManager in three ways. A primary weapon is aimed by
 * targeting mode on a fireRate timer, a secondary volley runs on a machinegunFireRate timer, and
 * one charged bullet fires when ChargedShot is called. With a gamepad, both triggers fire the
 * secondary and the right stick aims and fires the primary. Without one, the primary fires
 * automatically unless GameManager.Both() selects the secondary. Nothing fires while noGuns is
 * set, the game is over or GameManager reports stopped.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerGun : MonoBehaviour {
	/// <summary>
	/// autoTarget aims at the nearest enemy within firing range, autoFrontSide at GameManager's
	/// front target, and forward along the gun's own facing.
	/// </summary>
	public enum TargetingMode {autoTarget, autoFrontSide, forward};

	// PRIMARY WEAPON
	[Header("Primary weapon")]
	public BulletType primaryBullet;
	public TargetingMode myTargetingMode;
	/// <summary>
	/// Inspector value saved in Start and restored by ToggleAutoTarget(false).
	/// </summary>
	TargetingMode originalTargetingMode;
	public FireMode myFireMode;
	public float fireRate = 0.14f;
	float nextFire;

	// SECONDARY WEAPON
	[Header("Secondary weapon")]
	public BulletType secondaryBullet;
	/// <summary>
	/// Twelve yaws 30° apart for loop mode, shared by primary and secondary. Start shuffles them
	/// only when the primary fire mode is loop.
	/// </summary>
	private int[] loopRotations = { 0, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330 };
	public FireMode secFireMode;
	public float machinegunFireRate = 0.09f;
	float nextMachinegunFire;

	// BONUS WEAPON
	[Header("Charged shot")]
	public BulletType chargedBullet;
	public float chargedFireRate = 0.75f;
	/// <summary>
	/// Only passed to GameManager.SetupChargedFire together with chargedFireRate.
	/// </summary>
	public int bulletCount = 20;

	Transform rootTransform;
	Transform gunTransform;

	/// <summary>
	/// Index into loopRotations shared by primary and secondary loop fire. It is incremented before
	/// use, so the first loop shot takes index 1.
	/// </summary>
	int currentAngle = 0;
	public bool noGuns; // used for PowerupThrust & tutorial, overrides gunshots

	/// <summary>
	/// Update overwrites myTargetingMode from GameManager.isAutoTarget on every frame that gets
	/// past its early returns, so the value set here lasts only until then.
	/// </summary>
	public void ToggleAutoTarget (bool status) {
		if (status) {
			myTargetingMode = TargetingMode.autoTarget;
		}
		else {
			myTargetingMode = originalTargetingMode;
		}
	}
	
	
	void Start() {
		originalTargetingMode = myTargetingMode;
		rootTransform = transform.root;
		gunTransform = transform;
		if (myFireMode == FireMode.loop) {
			loopRotations = MyUtils.shuffledIntegers(loopRotations);
		}
		
		GameManager.Instance.SetupChargedFire(chargedFireRate, bulletCount);
	}
	/// <summary>
	/// Steps through the six spread angles in Machinegun, wrapping after index 5.
	/// </summary>
	int rotID = 0;
	
	void Update () {
		if (noGuns) {
			return;
		}
		if (GameManager.Instance.isGameOver()) {
			return;
		}
		if (GameManager.Instance.isStopped()) {
			return;
		}
		
		if (JoystickControl.Instance.isConnected()) {
			myTargetingMode = GameManager.Instance.isAutoTarget() ? TargetingMode.autoTarget : TargetingMode.forward;
			if (JoystickControl.Instance.isLeftTriggerPressed() && JoystickControl.Instance.isRightTriggerPressed()) {
				if (Time.time > nextMachinegunFire) {
					Machinegun ();
				}
			}
			else if (JoystickControl.Instance.isRightStickPressed()) {
				
				// Stick x maps to world right and stick y to forward, then the vector is turned
				// 45° about Y. For example, pushing straight up gives (0, 0, 1), which becomes
				// about (0.71, 0, 0.71).
				Vector3 suunta = Vector3.forward * JoystickControl.Instance.getRightStick().y + Vector3.right * JoystickControl.Instance.getRightStick().x;
				
				Quaternion qrot = Quaternion.Euler (0,45f,0);
				suunta = qrot * suunta;
				
				Quaternion rot = Quaternion.LookRotation(suunta, Vector3.up);
				// The gun is turned before firing, so forward mode shoots along the stick.
				transform.rotation = rot;
				
				if (Time.time > nextFire) {
					MyTargetingMode();
					// nextFire advances even when auto-targeting found nothing, so the next
					// attempt waits a full fireRate.
					nextFire = Time.time + fireRate;
				}
			}
		}
		else {
			myTargetingMode=GameManager.Instance.isAutoTarget() ? TargetingMode.autoTarget : TargetingMode.autoFrontSide;
			if (GameManager.Instance.Both()) {
				if (Time.time > nextMachinegunFire) {
					Machinegun ();
				}
			}
			else {
				if (Time.time > nextFire) {
					MyTargetingMode();
					nextFire = Time.time + fireRate;
				}
			}
		}
	}
	
	public void ChargedShot () {
		// Aims along the root object's forward, not the gun's last aimed direction.
		CreateBullet(chargedBullet, gunTransform.position, Quaternion.LookRotation(rootTransform.forward));
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlayerGun((int)chargedBullet);
		}
	}
	
	void Machinegun () {
		// Yaw offsets in degrees, one per volley, so successive centre shots fan out by up to 8°
		// either side.
		int[] angles = new int[]{-8,5,-2,2,-5,8};
		Quaternion sensRotation = Quaternion.LookRotation(rootTransform.forward);
		sensRotation = sensRotation * Quaternion.Euler (Vector3.up*angles[rotID]);
		
		Vector3 suunta = rootTransform.forward;
		
		switch (secFireMode) {
		case FireMode.single:
			// The spawn point jitters within 3 units of the gun.
			CreateBullet(secondaryBullet, gunTransform.position+UnityEngine.Random.insideUnitSphere*3f, sensRotation);
			break;
			
		case FireMode.doubleFire:
			CreateBullet(secondaryBullet, gunTransform.position-rootTransform.right*4f, sensRotation);
			CreateBullet(secondaryBullet, gunTransform.position+rootTransform.right*4f, sensRotation);
			break;
			
		case FireMode.triple:
			// rootTransform.forward has length 1, so adding ten times right turns each side shot
			// about 84° (atan 10) from forward.
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(suunta-rootTransform.right*10f));
			CreateBullet(secondaryBullet, gunTransform.position, sensRotation);
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(suunta+rootTransform.right*10f));
			break;
			
		case FireMode.sides:
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(rootTransform.right));
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(-rootTransform.right));
			break;
			
		case FireMode.oneEighty:
			int[] tahot = new int[] {0, 30, 55, 80, 280, 305, 330}; // frontal angles for which the robodrone is programmed to shoot
			for (int i = 0; i < tahot.Length; i++) {
				Quaternion rot = Quaternion.Euler(0f, tahot[i], 0);
				// base.transform is this gun, so the fan follows the direction Fire last aimed at,
				// not the root's forward.
				Vector3 dir = rot*base.transform.forward;
				CreateBullet (secondaryBullet, gunTransform.position, Quaternion.LookRotation(dir));
			}
			break;
			
		case FireMode.threeSixty:
			int[] tahot2 = new int[] {0, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330}; // twelve
			for (int i = 0; i < tahot2.Length; i++) {
				Quaternion rot = Quaternion.Euler(0f, tahot2[i], 0);
				// Built from world forward, so this ring ignores which way the player faces.
				Vector3 dir = rot*Vector3.forward;
				CreateBullet (secondaryBullet, gunTransform.position, Quaternion.LookRotation(dir));
			}
			break;
			
		case FireMode.loop:
			currentAngle++;
			if (currentAngle >= loopRotations.Length) {
				currentAngle = 0;
			}
			// Also in world space; each call fires a single bullet at the next angle of the
			// shuffled twelve.
			Quaternion ulkokulma = Quaternion.Euler(0, loopRotations[currentAngle],0);
			Vector3 ulkodir = ulkokulma * Vector3.forward;
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(ulkodir));
			break;
			
		case FireMode.yShape:
			CreateBullet(secondaryBullet, gunTransform.position, sensRotation);
			
			// The two extra shots go out at 135° and 225° from the root's forward, which are the
			// back diagonals.
			Quaternion katkokulma = Quaternion.Euler(0, 135, 0);
			Vector3 katdir = katkokulma * rootTransform.forward;
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(katdir));
			katkokulma = Quaternion.Euler(0, 225, 0);
			katdir = katkokulma * rootTransform.forward;
			CreateBullet(secondaryBullet, gunTransform.position, Quaternion.LookRotation(katdir));
			
			break;
		}
		// One sound plays per volley, however many bullets it spawned.
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlayerMachinegun();
		}
		
		rotID++;
		if (rotID >= angles.Length) {
			rotID = 0;
		}
		nextMachinegunFire = Time.time + machinegunFireRate;
	}
	
	void MyTargetingMode () {
		switch (myTargetingMode) {
		case TargetingMode.autoTarget: // FIRES TO THE CLOSEST TARGET WITHIN RFIRE
			// getEnemyTarget is called twice with the same range; with no target, nothing fires.
			if (GameManager.Instance.getEnemyTarget(GameManager.Instance.GetPlayerFiringRange()) != null) {
				Fire(GameManager.Instance.getEnemyTarget(GameManager.Instance.GetPlayerFiringRange()).position - gunTransform.position);
			}
			break;
			
		case TargetingMode.autoFrontSide: // FIRES TO THE CLOSEST TARGET IN FRONT AND/OR SIDE
			Transform frontTarget = GameManager.Instance.getEnemyTargetFront();
			if (frontTarget != null) {
				Fire(frontTarget.position - gunTransform.position);
			}
			break;
			
		case TargetingMode.forward: // shoots forward with the current rotation
			Fire(gunTransform.forward);
			break;
		}
	}
	
	void Fire (Vector3 suunta) {
		if (suunta == Vector3.zero) return;	// the vector had no worth
		// This rotates the same transform that later Machinegun volleys read through
		// base.transform.
		gunTransform.rotation = Quaternion.LookRotation(suunta);
		
		switch (myFireMode) {
			
		case FireMode.single:
			CreateBullet(primaryBullet, gunTransform.position, gunTransform.rotation);
			break;
			
		case FireMode.doubleFire:
			CreateBullet(primaryBullet, gunTransform.position-gunTransform.right*4f, gunTransform.rotation);
			CreateBullet(primaryBullet, gunTransform.position+gunTransform.right*4f, gunTransform.rotation);
			break;
			
		case FireMode.triple:
			// suunta is the raw offset to the target, so the side spread shrinks with distance. A
			// target 100 units ahead gives about 5.7°, one 10 units ahead gives 45°, and in
			// forward mode (length 1) the spread is about 84°.
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(suunta-gunTransform.right*10f));
			CreateBullet(primaryBullet, gunTransform.position, gunTransform.rotation);
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(suunta+gunTransform.right*10f));
			break;
			
		case FireMode.sides:
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(gunTransform.right));
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(-gunTransform.right));
			break;
			
		case FireMode.oneEighty:
			int[] tahot = new int[] {0, 30, 55, 80, 280, 305, 330}; // frontal angles for which the robodrone is programmed to shoot
			for (int i = 0; i < tahot.Length; i++) {
				Quaternion rot = Quaternion.Euler(0f, tahot[i], 0);
				Vector3 dir = rot*base.transform.forward;
				CreateBullet (primaryBullet, gunTransform.position, Quaternion.LookRotation(dir));
			}
			break;
			
		case FireMode.threeSixty:
			int[] tahot2 = new int[] {0, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330}; // twelve
			for (int i = 0; i < tahot2.Length; i++) {
				Quaternion rot = Quaternion.Euler(0f, tahot2[i], 0);
				Vector3 dir = rot*Vector3.forward;
				CreateBullet (primaryBullet, gunTransform.position, Quaternion.LookRotation(dir));
			}
			break;
			
		case FireMode.loop:
			currentAngle++;
			if (currentAngle >= loopRotations.Length) {
				currentAngle = 0;
			}
			Quaternion ulkokulma = Quaternion.Euler(0, loopRotations[currentAngle],0);
			Vector3 ulkodir = ulkokulma * Vector3.forward;
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(ulkodir));
			break;
			
		case FireMode.yShape:
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(suunta));
			
			Quaternion katkokulma = Quaternion.Euler(0, 135, 0);
			Vector3 katdir = katkokulma * base.transform.forward;
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(katdir));
			katkokulma = Quaternion.Euler(0, 225, 0);
			katdir = katkokulma * base.transform.forward;
			CreateBullet(primaryBullet, gunTransform.position, Quaternion.LookRotation(katdir));
			
			break;
		}
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlayerGun((int)primaryBullet);
		}
	}
	
	/// <summary>
	/// Maps each bullet type to its PoolManager key. A null from the pool, an unlisted type or
	/// missile leaves nothing to place, so the method returns.
	/// </summary>
	void CreateBullet (BulletType id, Vector3 pos, Quaternion rot) {
		GameObject g = null;
		switch (id) {
		case BulletType.playerBullet:
			g = PoolManager.Instance.GetPrefab("playerBullet");
			break;
		case BulletType.standard:
			g = PoolManager.Instance.GetPrefab("standard");
			break;
		case BulletType.strong:
			g = PoolManager.Instance.GetPrefab("strong");
			break;
		case BulletType.homing:
			g = PoolManager.Instance.GetPrefab("homing");
			if (g != null) {
				// A homing bullet locks onto the enemy closest at spawn time, found by passing
				// 15000; if none is found, SetHoming is not called.
				GameObject closestEnemy = GameManager.Instance.FindClosestEnemy(15000);
				if (closestEnemy != null) {
					g.GetComponent<BulletMovement>().SetHoming (closestEnemy.transform);
				}
			}
			break;
		case BulletType.laser:
			g = PoolManager.Instance.GetPrefab("laser");
			break;
		case BulletType.nuke:
			g = PoolManager.Instance.GetPrefab("nuke");
			break;
		case BulletType.fast:
			g = PoolManager.Instance.GetPrefab("fast");
			break;
		case BulletType.hyper:
			g = PoolManager.Instance.GetPrefab("hyper");
			break;
		case BulletType.wanderer:
			g = PoolManager.Instance.GetPrefab("wanderer");
			break;
		case BulletType.swirl:
			g = PoolManager.Instance.GetPrefab("swirl");
			break;
		case BulletType.spin:
			g = PoolManager.Instance.GetPrefab("spin");
			break;
		case BulletType.mine:
			g = PoolManager.Instance.GetPrefab("mine");
			break;
		case BulletType.blade:
			g = PoolManager.Instance.GetPrefab("blade");
			break;
		case BulletType.tiny:
			g = PoolManager.Instance.GetPrefab("tiny");
			break;
		case BulletType.electric:
			g = PoolManager.Instance.GetPrefab("electric");
			break;
		case BulletType.missile:
			// GameManager launches the missile itself, so pos and rot go unused.
			GameManager.Instance.LaunchMissile();
			break;
		}
		if (g == null) {
			return;
		}
		// The pose is set before SetActive, so code that runs on activation sees the final
		// position and rotation.
		g.transform.position = pos;
		g.transform.rotation = rot;
		g.SetActive(true);
	}
}
