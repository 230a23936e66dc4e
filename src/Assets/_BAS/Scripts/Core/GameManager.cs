/*
 * Runs one play session: Start spawns the player from GeneralManager's prefab at flightHeight,
 * wires the HUD sliders and resets the per-session counters and PlayerPrefs flags. Each unpaused
 * Update turns joystick, keyboard, mouse or touch input into a wanted velocity plus steering,
 * charges shots while both sides are held, and runs dashes, shields, godmode expiry and the
 * spawning of enemy missiles and powerups. LateUpdate then moves the camera root after the player.
 * Other objects report in through the public methods: enemies register in the target lists, border
 * code calls CheckPlayerDistance, wave code calls SetCurrentWave and WaveDone, and powerups call
 * PowerupPicked. StageClear or GameOver ends the session by setting gameOver, which stops input
 * handling, records best values and checks stage unlocks. Time.timeScale is driven from here by
 * StopTime, BulletTime and PauseMenu, and UpdateBulletTime reapplies it on every unpaused frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;
using DG.Tweening;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Singleton reference assigned in Awake; other scripts reach the session through it.
    /// </summary>
    public static GameManager Instance = null;

    public Nappisysteemi HUDNapit;
    public GameObject HUDPanel;
    public GameObject gameOverPanel;
    public Text gameOverText;
    public Text gameOverSubText;
    public Text retryText;
    public Text infoboard;
	/// <summary>
	/// Fetched in Start from the infoboard's own GameObject; WriteInfo rewinds and replays it for
	/// every new message.
	/// </summary>
	AnimMover infoboardAnimMove;
    public Text waveEndInfo;
    public Text waveText;
    public Text gameOverNote;

    public Text tEnemyCount;
    public Text tPlayerHP;
    public Text tDashTitle;

    public RectTransform crosshair;
	/// <summary>
	/// Cached in Start from the crosshair; crosshairSize keeps the starting size so UpdateCrosshair
	/// can switch between it and double its size.
	/// </summary>
	Image crosshairRend;
	RectTransform crosshairTransform;
	Vector2 crosshairSize;
    /// <summary>
    /// Absolute Time.time deadlines; InfoTimer blanks the infoboard and the wave-end text once they
    /// pass.
    /// </summary>
    float infoTimer;
    float waveEndInfoTimer;

    float powerupInfoTimer;

    public Transform mainCamRoot;
    public Shake cameraShake;

    GameObject player;
    PlayerSettings cachedPlayerSettings;

    public Transform arrowPrefab;
    Transform directionArrow;
    Hitpoints playerHp;

    Transform playerTransform;
    PlayerSteer playerSteer;
    Rigidbody playerRb;
    int currentWave;
    /// <summary>
    /// Seconds the stop-and-charge input has been held without a break; Update zeroes it as soon as
    /// the player moves again, and past turningTimeTreshold it lets CircleSpawn fire enemy
    /// missiles.
    /// </summary>
    float continuouslyStopped = 0f;
    /// <summary>
    /// Counts up toward chargedBulletFireRate while stopped and drops back to 0 after each charged
    /// shot, so getChargePercent reads it as charge progress.
    /// </summary>
    float stoppedTimer = 0f;

    [SerializeField] // DEBUG
    bool gameStarted = false;

    [SerializeField] // DEBUG
    bool gameOver = false;

    int playerSpeed = 60; 	// default = 60
    float rotSpeed = 220f; 
    float rotSpeedJoystick = 4f; 
    /// <summary>
    /// Stored as a squared distance: the default 10000 means 100 units, and it is compared directly
    /// against sqrMagnitude in the target searches.
    /// </summary>
    int playerFiringRange = 10000;   
    int dashDamage = 2; 	// default = 2
    /// <summary>
    /// While the stop input is held, one charged shot fires every chargedBulletFireRate seconds, as
    /// long as chargedBulletCount is above zero; each picked powerup adds one shot back, capped at
    /// maxChargedBulletCount.
    /// </summary>
    float chargedBulletFireRate = 0.75f; 			// default = 0.75f;
    int chargedBulletCount = 20; 			// default = 20;
    int maxChargedBulletCount = 20; 			// default = 20;

    /// <summary>
    /// Becomes the SmoothDamp smooth time as (1 / acceleration) * muuttujaX: at 4.7 with muuttujaX
    /// at 1 that is about 0.21 s, and once muuttujaX climbs toward 4 during a turn it grows to
    /// about 0.85 s.
    /// </summary>
    float acceleration = 4.7f; 	// default = 4.7
    Quaternion wantedRot = Quaternion.LookRotation(Vector3.forward);
    Vector3 wantedVelo = Vector3.zero;
    Vector3 wantedCameraPos = Vector3.zero;

    /// <summary>
    /// Fixed height for the player spawn, the camera root, powerups and AveragePos, so all
    /// horizontal work happens on this plane.
    /// </summary>
    public float flightHeight = 74f;

    float myTime;
    float gameStartTime;

    public Material baseMat, damageMat;
    bool playerWon;

    public Border borders;
    /// <summary>
    /// Spent in Update when hp falls below 1: the player's hitpoints are reset once and the count
    /// goes back to 0.
    /// </summary>
    int extraLives = 0;
    bool doDash = false;
    public bool debugGodMode = false;

    public Text itemGuide;
    int stageID;

    float minFingerDistance = 80f; // 80 default
    float maxFingerDistance = 480f; // 480 default
    /// <summary>
    /// Seconds spent steering without a break in one direction; GoingCircles turns true once either
    /// passes turningTimeTreshold (3.2 s), and Update then spawns missiles ahead of the player's
    /// velocity.
    /// </summary>
    float turningRight = 0f;
    float turningLeft = 0f;
    /// <summary>
    /// Teleport distance of one dash and the length of the damage and pickup raycasts; the effect
    /// spacing uses integer division, 120 / 5 = 24 units.
    /// </summary>
    int dashLength = 120;
    float turningTimeTreshold = 3.2f;
    public GameObject enemyMissile;
    /// <summary>
    /// After each enemy missile spawn, nextEnemyMissile moves 0.6 s ahead.
    /// </summary>
    float enemyMissilerate = 0.6f;
    float nextEnemyMissile = 0f;
    bool useDoubleTap = false;
    float rotDir;
    /// <summary>
    /// Sampled by UpdatePlayerDelayedPos every 0.9 s, so it lags the live position by up to 0.9 s;
    /// getPlayerPredictedPos extrapolates from it.
    /// </summary>
    Vector3 playerDelayedPos = Vector3.zero;
    Vector3 velocity = Vector3.zero;
    /// <summary>
    /// muuttujaX multiplies the SmoothDamp smooth time and muuttujaY multiplies the steering speed;
    /// while steering they lerp toward 4 and 1.05, and without steering they snap back to 1 and
    /// 0.55.
    /// </summary>
    float muuttujaX = 1f;
    float muuttujaY = 1f;
    float friction = 5f;
    Vector3 prevPVelo;
    /// <summary>
    /// When false, the joystick left stick sets the heading directly instead of only turning left
    /// or right.
    /// </summary>
    bool twinStickUsesLeftAndRightOnly = false;
    public LayerMask powerupLayer;
    public LayerMask enemyLayer;

    // BORDER
    Vector3 curVel = Vector3.zero;
    /// <summary>
    /// Set from outside through setCurrentOrigo and read back through getCurrentOrigo.
    /// </summary>
    Vector3 currentOrigo = Vector3.zero;
    /// <summary>
    /// Overwritten by each CheckPlayerDistance call during a wave; the enemy missile spawners also
    /// use it as their spawn distance from the player.
    /// </summary>
    float currentBorderRadius = 300f;
    /// <summary>
    /// Set when border crossings cause the lethal hit, so GameOver runs borders.Shrinken instead of
    /// TaaksePoistu.
    /// </summary>
    bool killedByBorder = false;
    /// <summary>
    /// Seconds of accumulated time outside the border before HurtPlayer(1) starts firing on every
    /// such frame.
    /// </summary>
    float borderKillTreshold = 5f;
    /// <summary>
    /// On the third counted crossing, CheckPlayerDistance deals 99 damage.
    /// </summary>
    int maxTimesLineCanBeCrossed = 3;
    float timeBeyondBorder = 0f;
    /// <summary>
    /// Time.time until which a new crossing is not counted; CheckPlayerDistance sets it 0.45 s
    /// ahead.
    /// </summary>
    float playerHitBorder = 0f;
    int timesLineCrossed;
    public float roundAboutSpeed = 1f;

    // SHIELD
    int shieldType = -1; // 0: mini, 1: normal, 2: max
    /// <summary>
    /// ActivateShield derives shieldType as (int)(duration / 2): 1.5 s gives 0, 3 s gives 1, 5 s
    /// gives 2.
    /// </summary>
    float shieldEndsAt;

    // DASH
    float doubleTouchMaxDelay = 0.2f;
    float doubleTouchMaxDist = 5f;
    /// <summary>
    /// Positions of the first and second tap of a double tap; DoubleTap resets them to far-apart
    /// values so a stale pair cannot match.
    /// </summary>
    Vector2 firstTouch;
    Vector2 secondTouch;
    /// <summary>
    /// Deadline for the second tap; it is set to Infinity while waiting for a first tap and to 0
    /// when paused.
    /// </summary>
    float nextTouchTime;
    int touchCounter = 0;

    // POST PROCESSS
    public SleekUserSettings cameraPostProcess;
    /// <summary>
    /// Last origin passed to CheckPlayerDistance, kept even between waves.
    /// </summary>
    Vector3 movingOrigo = Vector3.zero;
    /// <summary>
    /// True while the player is outside the border; Update then ignores steering input, and
    /// MovePlayer turns the player back.
    /// </summary>
    bool crossedTheLine = false;
    int totalWaves = 10;
    /// <summary>
    /// Hold time of the damage vignette; Vignette overwrites it before starting DoVignette.
    /// </summary>
    float vignetteDuration = 0.34f;

    public GameObject bossHealthbar;
    /// <summary>
    /// One health bar instance made in Start and then only shown or hidden through
    /// ShowBossHealthbar.
    /// </summary>
    GameObject cachedHpBar;
    bool finalWave = false;

    int powerupsPickedThisRound = 0;

    bool powerupPicked;
 
    /// <summary>
    /// Seconds between powerup spawns; Start lowers it to 5 in stage 0, and WaveDone lowers the
    /// tutorial value by 1 per wave down to 2 or puts other stages back at 7.
    /// </summary>
    float powerupSpawnRate = 7f;
    float nextPowerupPossibleAt = 7f;
    /// <summary>
    /// Radius, in world units, of the random circle around the player where SpawnPowerup places a
    /// powerup.
    /// </summary>
    int powerupDistance = 100; // dist from player where powerup can appear

    /// <summary>
    /// Each flag lets its tutorial step run only once per session: the first pick, then the picks
    /// that fill two and then three HUD slots, each freeze time for 15 s.
    /// </summary>
    bool OnePowerupTutorialized;
    bool TwoPowerupsTutorialized;
    bool ThreePowerupsTutorialized;

    // DASH cooldown
    float nextDash;
    /// <summary>
    /// nextDash holds the Time.time when a dash becomes ready again; latestPowerupName is the
    /// powerup that UsePowerup() fires first.
    /// </summary>
    string latestPowerupName = "?";
    float dashCooldown = 1.5f;
    /// <summary>
    /// True while DashSliderEffect is flashing the dash bar, which keeps Update from painting the
    /// bar white during that time.
    /// </summary>
    bool dashSliderEffect;

	public Slider wavesProgress;
	Image wavesProgressFill;
	public Slider dashSlider;
	Image dashSliderFill;

    /// <summary>
    /// Lock-on list capped at HeliSettings.maxTargets; AddTarget drops the oldest entry to make
    /// room.
    /// </summary>
    public List<GameObject> myTargets = new List<GameObject>();

    /// <summary>
    /// Registered live enemies; their count is the alive-enemy count, and each removal moves the
    /// wave progress slider forward.
    /// </summary>
    [SerializeField]
    public List<GameObject> myEnemyTargets = new List<GameObject>();
    /// <summary>
    /// Extra targets that the nearest-enemy searches consider, but only when they lie in front of
    /// the player.
    /// </summary>
    public List<GameObject> mySecondaryTargets = new List<GameObject>();
    /// <summary>
    /// Empty object kept 500 units above the player; getBackupTarget moves it there again on each
    /// call.
    /// </summary>
    Transform backupTarget;
    /// <summary>
    /// When set, AveragePos returns this position instead of the mean of the enemies.
    /// </summary>
    Transform boss;
    /// <summary>
    /// Position of the last target found by a search; UpdateCrosshair aims there while targetFound
    /// is true.
    /// </summary>
    private Vector3 targetLocation = Vector3.zero;
    private Vector3 screenPos = Vector3.zero;
    /// <summary>
    /// Handle to the enemy-clearing coroutine started by GameOver, so OnDisable can stop it.
    /// </summary>
    private Coroutine KillEmAll;
    bool targetFound;
    /// <summary>
    /// True while LaunchOneByOne is running; it blocks new launches, new lock-ons and
    /// MissilesReady.
    /// </summary>
    bool launchingBusy = false;
    Vector3 cameraVelocity = Vector3.zero;
    public Text debugText;
    /// <summary>
    /// waveEnded and wavesStarted are set by the wave code; before the first wave or after a wave
    /// ends, CheckPlayerDistance applies no border rules.
    /// </summary>
    bool waveEnded = false;
    bool wavesStarted = false;
    float waveStartTime = 0f;
    float waveCompletionTime = 0f;
    /// <summary>
    /// Seconds the infoboard text stays up; the wave-end text stays one second longer.
    /// </summary>
    float defaultTimer = 2f;
    /// <summary>
    /// amok pins the player at 200 units per second forward and doubles the turn rate; stopped
    /// brakes the player toward zero with a camera shake on every frame.
    /// </summary>
    bool amok = false;
    bool stopped = false;
    /// <summary>
    /// Temporary invulnerability: Update turns it off once Time.time passes godmodeEndsAt.
    /// </summary>
    bool isGodmode = false;
    float godmodeEndsAt = 0f;

    // TIME
    float origFixedDeltaTime = 0.02f;
    /// <summary>
    /// origFixedDeltaTime is the physics step captured in Start and put back whenever bullet time
    /// ends or time is stopped.
    /// </summary>
    float currentTimeScale = 1f;
    float regularTimeScale = 1f;
    /// <summary>
    /// Game speed during bullet time; BulletTime multiplies its duration by this so the slowdown
    /// lasts about the requested real seconds.
    /// </summary>
    float bulletTimeScale = 0.3f;
    bool paused = false;
    /// <summary>
    /// Full time stops are timed in real time (realtimeSinceStartup), because Time.time does not
    /// advance while timeScale is 0.
    /// </summary>
    bool stoppedTime = false;
    float stoppedTimeEnd = 0f;
    bool bulletTime = false;
    float bulletTimeEnd = 0f;
    public Color damageColor = Color.red;
    public Color slowmoColor = Color.cyan;

    // MENU
    public GameObject gameMenu;
    /// <summary>
    /// gameMenu and pauseMenu are swapped by PauseMenu.
    /// </summary>
    public GameObject pauseMenu;

    /// <summary>
    /// Auto-targeting widens both FindClosestEnemy ranges and doubles the crosshair size.
    /// </summary>
    bool playerAutoTarget = false;
    float nextAutoMissileAvailable;
    /// <summary>
    /// Minimum seconds between automatic missiles in AutoMissiles.
    /// </summary>
    float autoMissileRate = 0.8f;
    /// <summary>
    /// Nearby enemy transforms kept between frames by AutoMissiles; entries that are destroyed or
    /// inactive are pruned before use.
    /// </summary>
    List<Transform> nearbyFuckers = new List<Transform>();
    /// <summary>
    /// Values handed out in turn by getCircleAngle, wrapping after the twelfth entry.
    /// </summary>
    int[] circleLocations = new int[] { 0, 60, 120, 180, 240, 300, 390, 450, 510, 570, 630, 690 };
    int currentLocation = 0;

    /// <summary>
    /// Setting a new count refills the stock to the new maximum as well.
    /// </summary>
    public void SetupChargedFire(float rate = 0.75f, int cBulletCount = 20) {
        chargedBulletFireRate = rate;
        chargedBulletCount = cBulletCount;
        maxChargedBulletCount = cBulletCount; 
    }

    public void SetPlayerSpeed(int value, float accValue) {
        playerSpeed = value;
		acceleration = accValue;
    }

    public void SetPlayerRotSpeedJoystick(int value) {
        rotSpeedJoystick = value;
    }

    public void SetPlayerRotSpeed(int value) {
        rotSpeed = value;
    }

    public void SetPlayerDashDamage(int value) {
        dashDamage = value;
    }

    /// <summary>
    /// Squares the range so searches can compare squared distances without a square root: 100 is
    /// stored as 10000.
    /// </summary>
    public void SetPlayerFiringRange(int value) {
        playerFiringRange = value * value;
    }

    public int GetPlayerFiringRange() {
        return playerFiringRange;
    }

    public Transform getPlayerTransform() {
        return playerTransform;
    }

    /// <summary>
    /// Returns Vector3.zero until Start has marked the game as started, so early callers get the
    /// world origin instead of touching a missing transform.
    /// </summary>
    public Vector3 getPlayerPos() {
        if (gameStarted) {
            return playerTransform.position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Called through InvokeRepeating from Start; it is the only place that refreshes
    /// playerDelayedPos.
    /// </summary>
    void UpdatePlayerDelayedPos(){
        playerDelayedPos = playerTransform.position;
    }

    public Vector3 getPlayerDelayedPos() {
        if (gameStarted) {
            return playerDelayedPos;
        }
        return Vector3.zero;    
    }

    /// <summary>
    /// Extrapolates by adding the movement since the last sample: player at (10, 74, 0) with a
    /// delayed sample at (4, 74, 0) gives (16, 74, 0).
    /// </summary>
    public Vector3 getPlayerPredictedPos(){
        if (gameStarted) {
            return playerTransform.position + (playerTransform.position - playerDelayedPos);
        }
        return Vector3.zero;
    }

    public bool didPlayerWon() {
        return playerWon;
    }

    public bool isGameOver() {
        return gameOver;
    }

    public bool isGameStarted() {
        return gameStarted;
    }

    public void Awake() {
        // The first instance becomes Instance; any later instance destroys its own GameObject, and
        // DontDestroyOnLoad keeps the object across scene loads.
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start() {

        GC.Collect();

        // Reads the player's stored double-tap preference, which DoubleTapDash toggles and saves.
        useDoubleTap = PlayerPrefsX.GetBool("UseDoubleTap");

        // for option button
        UpdateVFXLevel();

        // reset HUD
        HUDNapit.Reset();
		infoboardAnimMove = infoboard.gameObject.GetComponent<AnimMover>();
        tDashTitle.text = "DASH";

        // turn off stuff
        itemGuide.gameObject.SetActive(false);

        // for wave advancing
		wavesProgress.value = 0;
        // Every change to the waves slider, whether from RemoveEnemyTarget, WaveDone or Continue,
        // starts the cyan and magenta flash.
        wavesProgress.onValueChanged.AddListener((float val) => {
            WavesProgressValueChangeCheck();
		});
		wavesProgressFill = wavesProgress.fillRect.gameObject.GetComponent<Image>();

        // for dash cooldown
        dashSliderFill = dashSlider.fillRect.gameObject.GetComponent<Image>();

        paused = false;

        timesLineCrossed = 0;
        timeBeyondBorder = 0f;
        doDash = false;

        // These outcome flags are zeroed at the start of each session; CheckStageUnlock sets the
        // first two to 1 on a win.
        PlayerPrefs.SetInt("StageWasUnlocked", 0);
        PlayerPrefs.SetInt("StageWasCompleted", 0);
        PlayerPrefs.SetInt("HeliWasUnlocked", 0);

        // Captured before any bullet time can change it, so the original physics step can be
        // restored later.
        origFixedDeltaTime = Time.fixedDeltaTime;

        crosshairRend = crosshair.GetComponent<Image>();
        crosshairTransform = crosshair.GetComponent<RectTransform>();
        crosshairSize = crosshairTransform.sizeDelta;

        // The tutorial (stage 0) spawns powerups every 5 s; the first spawn can come no sooner
        // than one interval after start.
        if (GeneralManager.Instance.getCurrentStageIndex() == 0) {
            powerupSpawnRate = 5f;
        }
        nextPowerupPossibleAt = Time.time + powerupSpawnRate;
        
        // The direction arrow is created once and stays hidden until Update finds a lone enemy
        // that is out of range.
        directionArrow = Transform.Instantiate(arrowPrefab);
        directionArrow.gameObject.SetActive(false);

        // Spawns the player at flight height with no rotation; the position is set once more below
        // after the components are fetched.
        player = Instantiate(GeneralManager.Instance.getPlayerPrefab(), Vector3.up * flightHeight, Quaternion.identity);
        player.name = "PELAAJA";

        cachedPlayerSettings = player.GetComponent<PlayerSettings>();

        HUDPanel.SetActive(true);
        gameOverPanel.SetActive(false);

        extraLives = 0;
        playerWon = false;
        gameOverText.text = string.Empty;
        gameOverSubText.text = string.Empty;

        gameOver = false;
        gameStarted = true;
        playerTransform = player.transform;
        // Created only when missing, so later calls reuse the same helper object.
        if (backupTarget == null) {
            backupTarget = new GameObject("backupTarget").transform;
            backupTarget.position = player.transform.position + Vector3.up * 500f;
        }
        playerSteer = player.GetComponent<PlayerSteer>();

        playerRb = player.GetComponent<Rigidbody>();
        playerHp = player.GetComponent<Hitpoints>();
        // The player hovers at flight height without gravity; GameOver turns gravity on so the
        // wreck falls.
        playerRb.useGravity = false;
        currentWave = 0;
        gameStartTime = Time.time;
        playerTransform.position = Vector3.up * flightHeight;

        WriteWaveEndInfo(string.Empty);

        GeneralManager.Instance.GameStart();
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlayAmbient(true);
        }

        if (SoundManager.Instance != null) {
            SoundManager.Instance.UpdateVolume();
        }

        if (debugGodMode) { // DEBUG PURPOSES ONLY
            player.GetComponent<BoxCollider>().enabled = false;
        }

        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlayMusic();
        }

        MainosManager.Instance.GameStarted();
        GeneralManager.Instance.ChangeMenu(MenuPhase.Game);

        // ObjectPools ready for instantiation
        ObjectPooler.current.Charger(getPlayerTransform());

        // STAGE INFO
        stageID = GeneralManager.Instance.getCurrentStageIndex();
        GeneralManager.Instance.NowPlayingStage(stageID);

        // Stage 0 is the tutorial, and ids 100 and 101 are the survival stages that isEndlessStage
        // checks.
        if (stageID == 0) {
            waveText.text = "TUTORIAL";

        } else if (stageID == 100 || stageID == 101) {
            waveText.text = "MISSION: SURVIVAL";
        } else {
            waveText.text = "MISSION " + stageID;
        }
        gameOverNote.text = waveText.text;

        if (bossHealthbar != null) {
            cachedHpBar = Instantiate(bossHealthbar);
            cachedHpBar.SetActive(false);
        }

        // First sample after 0.1 s, then every 0.9 s; OnDisable cancels it through CancelInvoke.
        InvokeRepeating("UpdatePlayerDelayedPos", 0.1f, 0.9f);

        MyDebug.Log("GAME STARTS. Mission: "+stageID + ", Wave: "+currentWave);

    }

    void Timescore() {
        myTime = Time.time - gameStartTime;
    }

    /// <summary>
    /// Fraction of the charge interval held so far: 0.375 s held at a 0.75 s rate gives 0.5; the
    /// timer drops back to 0 at each shot.
    /// </summary>
    public float getChargePercent() {
        return stoppedTimer / chargedBulletFireRate;
    }

    // Update is called once per frame
    void Update() {

        // While paused nothing below runs, including godmode expiry, time-scale upkeep and the
        // input handling.
        if (isPaused()) {
            return;
        }

        // Godmode expiry runs on Time.time, so it waits while time is stopped.
        if (isGodmode && Time.time > godmodeEndsAt) {
            ToggleGodmode(false);
        }

        // Shows the arrow only when exactly one enemy is registered and the default search does
        // not return it, for example because it lies outside 15000 squared units (about 122
        // units), or 40000 (200 units) with auto-targeting.
        if (getAliveEnemyCount() > 0 && myEnemyTargets.Count == 1 && myEnemyTargets[0] != FindClosestEnemy()) {
            directionArrow.gameObject.SetActive(true);
            directionArrow.position = playerTransform.position;

            if (myEnemyTargets[0] != null) {
                directionArrow.LookAt(myEnemyTargets[0].transform);
            }
        } else {
            directionArrow.gameObject.SetActive(false);
        }

        // PingPong over [0, 1] plus 0.3 keeps the value between 0.3 and 1.3, with a full cycle of
        // about 3.3 s.
        roundAboutSpeed = 0.3f + Mathf.PingPong(Time.time * 0.6f, 1f);
        UpdateCrosshair();

        // desktop automissile
        if (GeneralManager.Instance.seasonID > 0) {
            // Runs only when GeneralManager.Instance.seasonID is above 0.
            AutoMissiles();
        }

        InfoTimer();

        UpdateBulletTime();

        // Fills the dash bar from DashMeter and paints it white unless the pickup flash is
        // running.
        dashSlider.value = DashMeter();
        if (dashSliderEffect == false) {
        	dashSliderFill.color = Color.white;
        }

        // After the game ends no input is handled; a winning player only glides to a halt, and the
        // shield drawing is turned off.
        if (gameOver) {
            if (playerWon) {
                playerRb.velocity = Vector3.Lerp(playerRb.velocity, Vector3.zero, Time.deltaTime * 2f);
            }
            ObjectPooler.current.DrawShield(Vector3.zero, false); // deshield

            return;
        }

        // Losing all hitpoints spends the single extra life if there is one, otherwise the game
        // ends; the return skips the rest of this frame.
        if (playerHp.hp < 1) {
            if (extraLives > 0) {
                MyDebug.Log("EXTRA LIFE!");
                ObjectPooler.current.Write("EXTRA LIFE\nUSED!", null, 2f);
                extraLives = 0;
                playerHp.Reset();

            } else {
                GameOver();
            }
            return;
        }

        // Outside the tutorial, circling for more than 3.2 s spawns a missile ahead along the
        // player's velocity, and holding still for more than 3.2 s spawns one from a random side.
        if (GeneralManager.Instance.getCurrentStageIndex() != 0) {
            if (Time.time > nextEnemyMissile) {
                if (GoingCircles()) {
                    PlayerVeloSpawn();
                } else if (continuouslyStopped > turningTimeTreshold) {
                    CircleSpawn();
                }
            }
        }

        ObjectPooler.current.DrawShield(getPlayerPos(), isShieldActive());
        SpawnPowerup();

        // update time score
        Timescore();
        // Cleared on every frame so that it stays 0 unless this frame's input sets a direction.
        rotDir = 0f;

        // While outside the border, steering input is ignored and only the charge timer is reset
        // at the end.
        if (!crossedTheLine) {
            if (JoystickControl.Instance.isConnected()) {

                // Holding both triggers stops the player and charges: at a 0.75 s rate, holding
                // for about 2 s fires two shots, because the timer restarts after each shot.
                if (JoystickControl.Instance.isLeftTriggerPressed() && JoystickControl.Instance.isRightTriggerPressed()) {
                    wantedVelo = Vector3.zero;
                    continuouslyStopped += Time.deltaTime;
                    stoppedTimer += Time.deltaTime;
                    if (stoppedTimer > chargedBulletFireRate) {
                        stoppedTimer = 0f;
                        // With no shots left the timer still restarts, but nothing fires and the
                        // camera does not shake.
                        if (chargedBulletCount > 0) {
                            if(player!=null){
                            cachedPlayerSettings.ChargedShot();
                            chargedBulletCount--;
                            }
                            ShakeCamera();
                        }

                    }

                } else {
                    
					// A pressed left stick either turns the player (left/right mode) or aims the
					// heading along the stick.
					if (JoystickControl.Instance.isLeftStickPressed()) {
                        if (twinStickUsesLeftAndRightOnly) {

                            if (JoystickControl.Instance.getLeftStick().x < -0.1f) {
                                rotDir = -1f; //  Left
                            } else if (JoystickControl.Instance.getLeftStick().x > 0.1f) {
                                rotDir = 1f; //  Right
                            }

                            if (rotDir != 0f) {
                            // muuttujaX uses its own value as the lerp rate, so it climbs toward 4
                            // faster the higher it gets; this stretches the velocity smoothing
                            // during long turns.
                            muuttujaX = Mathf.Lerp(muuttujaX, 4f, Time.deltaTime * muuttujaX);
                                muuttujaY = Mathf.Lerp(muuttujaY, 1.05f, Time.deltaTime * 3f * muuttujaY);
                        } else {
                                muuttujaX = 1f;
                                muuttujaY = 0.55f;
                            }

                            // The turn speed is rotSpeed * muuttujaY * lakikerroin, where
                            // lakikerroin is 2 in amok and 1.3 when stopped: the default 220 *
                            // 1.05 * 1 gives about 231.
                            if (rotDir != 0f && !doDash) {
                                friction = Mathf.Lerp(friction, 0.4f, Time.deltaTime * 7f);
                                float lakikerroin = 1f;

								if (amok) {
									lakikerroin = 2f;
								} else if (stopped) {
									lakikerroin = 1.3f;
								}

                                if (!gameOver && gameStarted) {
                                    if (rotDir > 0f) {
                                        turningLeft = 0f;
                                        turningRight += Time.deltaTime;
                                    } else if (rotDir < 0f) {
                                        turningRight = 0f;
                                        turningLeft += Time.deltaTime;
                                    } else {
                                        turningRight = 0f;
                                        turningLeft = 0f;
                                    }

                                   // PlayerSteer applies the actual rotation; this block only
                                   // picks the direction and speed and keeps the circling timers
                                   // up to date.
                                   playerSteer.Steer(rotDir, rotSpeed * muuttujaY * lakikerroin);
                                } else {
                                    turningRight = 0f;
                                    turningLeft = 0f;
                                }

                            } else {
                                friction = Mathf.Lerp(friction, 5f, Time.deltaTime * 3f);
                                turningRight = 0f;
                                turningLeft = 0f;
                            }
                        } else { // forward and back are possible too
                            // Maps the stick onto the XZ plane and then turns it 45 degrees around
                            // Y; the player's rotation lerps toward that heading at
                            // rotSpeedJoystick per second.
                            Vector3 direction = Vector3.forward * JoystickControl.Instance.getLeftStick().y + Vector3.right * JoystickControl.Instance.getLeftStick().x;
                            direction = Quaternion.Euler(0, 45, 0) * direction; // rotate direction around Vectors

                            Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
                            playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, rotation, Time.deltaTime * rotSpeedJoystick);

                        }
                    }



                    // Unless both triggers are held, the player flies forward at playerSpeed
                    // whether or not the stick is pressed.
                    wantedVelo = playerTransform.forward * playerSpeed;

                    continuouslyStopped = 0f;
                    stoppedTimer = 0f;
                }
            } else { // android/ios/desktop control
                // Both() is true for two touches on opposite halves of the screen, or when Left()
                // and Right() are both true at once, for example with A and D held.
                if (Both()) {
                    wantedVelo = Vector3.zero;
                    continuouslyStopped += Time.deltaTime;
                    stoppedTimer += Time.deltaTime;
                    if (stoppedTimer > chargedBulletFireRate) {
                        stoppedTimer = 0f;
                        if (chargedBulletCount > 0) {
                            if(player!=null){
                            cachedPlayerSettings.ChargedShot();
                            chargedBulletCount--;
                            }
                            ShakeCamera();
                        }
                    }

                } else {
                    // Any input other than both sides together ends the stop-and-charge state.
                    continuouslyStopped = 0f;
                    stoppedTimer = 0f;
                    if (Left()) {
                        rotDir = -1f; //  Left
                    } else if (Right()) {
                        rotDir = 1f; //  Right
                    }
                    
                    if (rotDir != 0f) {
                      muuttujaX = Mathf.Lerp(muuttujaX, 4f, Time.deltaTime * muuttujaX);
                        muuttujaY = Mathf.Lerp(muuttujaY, 1.05f, Time.deltaTime * 3f * muuttujaY);
                    } else {
                        muuttujaX = 1f;
                        muuttujaY = 0.55f;
                    }

					wantedVelo = playerTransform.forward * playerSpeed;

                }

                // Same turning rules as the joystick branch: lakikerroin scales the turn, and the
                // circling timers feed GoingCircles.
                if (rotDir != 0f && !doDash) {
                    friction = Mathf.Lerp(friction, 0.4f, Time.deltaTime * 7f);
                    float lakikerroin = 1f;

					if (amok) {
						lakikerroin = 2f;
					} else if (stopped) {
						lakikerroin = 1.3f;
					}

                    if (!gameOver && gameStarted) {
                        if (rotDir > 0f) {
                            turningLeft = 0f;
                            turningRight += Time.deltaTime;
                        } else if (rotDir < 0f) {
                            turningRight = 0f;
                            turningLeft += Time.deltaTime;
                        } else {
                            turningRight = 0f;
                            turningLeft = 0f;
                        }

                        playerSteer.Steer(rotDir, rotSpeed * muuttujaY * lakikerroin);
                    } else {
                        turningRight = 0f;
                        turningLeft = 0f;
                    }

                } else {
                    friction = Mathf.Lerp(friction, 5f, Time.deltaTime * 3f);
                    turningRight = 0f;
                    turningLeft = 0f;
                }
            }


        } else {
            // Outside the border the charge does not build up.
            stoppedTimer = 0f;
        }

        if (useDoubleTap) {
            // Runs before the dash block below, so a dash started by a double tap on this frame is
            // carried out on the same frame.
            DoubleTap();
        }

        // PLAYER HORIZONTAL MOVEMENT
        if (!amok && !stopped) {
            // SmoothDamp eases the rigidbody toward wantedVelo; amok and stopped skip it and set
            // the velocity themselves below.
            playerRb.velocity = Vector3.SmoothDamp(playerRb.velocity, wantedVelo, ref velocity, (1f / acceleration)*muuttujaX);
        }

        if (amok) {
            playerRb.velocity = playerTransform.forward * 200f;
        } 

		if (stopped) {
			ShakeCamera();
            playerRb.velocity = Vector3.Lerp(playerRb.velocity, Vector3.zero, Time.deltaTime * 5f);
		}

        // A dash teleports the player dashLength units forward, then damages enemies and collects
        // a powerup along the path it skipped; the shield holds only while doDash is true, which
        // ends within this frame.
        if (doDash) {

            if (SoundManager.Instance != null) {
                SoundManager.Instance.Dash();
            }
            Vector3 lahtoPoint = getPlayerPos();
            Vector3 loppuPoint = getPlayerPos() + getPlayerTransform().forward * dashLength;
            getPlayerTransform().position = loppuPoint;
            HurtPossibleEnemies(lahtoPoint, loppuPoint);
            PickPossiblePowerups(lahtoPoint, loppuPoint);

            doDash = false;
        }

        // The HUD dash button shows its loading state until DashReady turns true.
        if (DashReady() == false) {
            HUDNapit.DashLoading();
        } else {
            HUDNapit.RestoreDash();
        }
    }

    /// <summary>
    /// Starts from the point before the teleport: five flashes at 0, 24, 48, 72 and 96 units along
    /// the facing, then every enemy-layer collider on the path that has Hitpoints takes dashDamage.
    /// </summary>
    void HurtPossibleEnemies(Vector3 lahtoPoint, Vector3 loppuPoint) {

        for (int i = 0; i < 5; i++) {

            Vector3 effectLocation = lahtoPoint + i * getPlayerTransform().forward * (dashLength / 5);
            PoolManager.Instance.RespawnPrefab("flash", effectLocation);
        }

        Vector3 dir = loppuPoint - lahtoPoint;

        RaycastHit[] hits = Physics.RaycastAll(lahtoPoint, dir, dashLength, enemyLayer);
        if (hits.Length > 0) {
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].collider.gameObject != null && hits[i].collider.gameObject.GetComponent<Hitpoints>() != null) {
                    hits[i].collider.gameObject.GetComponent<Hitpoints>().GotHit(dashDamage, "PlayerDash");
                }
            }
        }
    }

    /// <summary>
    /// A single raycast picks up at most the first powerup on the dash path.
    /// </summary>
    void PickPossiblePowerups(Vector3 lahtoPoint, Vector3 loppuPoint) {

        Vector3 dir = loppuPoint - lahtoPoint;

        RaycastHit hit;
        if (Physics.Raycast(lahtoPoint, dir, out hit, dashLength, powerupLayer)) {
            if (hit.collider.gameObject.GetComponent<PowerUp>() != null) {
                hit.collider.gameObject.GetComponent<PowerUp>().ManualPick();
            }
        }
    }

    public void setCurrentOrigo(Vector3 trg) {
        currentOrigo = trg;
    }

    public Vector3 getCurrentOrigo() {
        return currentOrigo;
    }

    public float getCurrentBorderRadius() {
        return currentBorderRadius;
    }

    public Vector3 getMovingOrigo() {
        return movingOrigo;
    }

    /// <summary>
    /// Called with the border centre and radius; it compares squared distances, so with radius 300
    /// a player 310 units away (96100 &gt; 90000) counts as outside.
    /// </summary>
    public void CheckPlayerDistance(Vector3 fromOrigo, float dist, bool applyDamage) {
        this.movingOrigo = fromOrigo;

        // Between waves, or before the first wave, the player is treated as inside and the radius
        // is left unchanged.
        if (waveEnded || !wavesStarted) {
            crossedTheLine = false;
            return;
        }
		currentBorderRadius = dist;

    Vector3 trg = fromOrigo - playerTransform.position;
		float trgDist = trg.sqrMagnitude;

		if (trgDist > dist * dist) {
			// Runs only on the first frame outside: a damage vignette (skipped during bullet
			// time), a counted crossing, sound, a flash and a camera shake.
			if (!crossedTheLine) {
                
                if (!bulletTime) {
                    Vignette(vignetteDuration);
                }

				// Crossings during amok, or within 0.45 s of the last counted hit, are not
				// counted, so a quick bounce off the line counts once.
				if (!amok && !didPlayerHitBorder()) {
					timesLineCrossed++;
				}
                // The count lasts across waves until WaveDone resets it; reaching 3 marks
                // killedByBorder and deals 99 damage.
                if (timesLineCrossed >= maxTimesLineCanBeCrossed) {
                    killedByBorder = true;
                    HurtPlayer(99);
                }
                
				if (SoundManager.Instance != null) {
					SoundManager.Instance.BorderHit();
				}
			    PoolManager.Instance.RespawnPrefab("flash", getPlayerPos());
				ShakeCamera();
				playerHitBorder = Time.time + 0.45f;

			}

			// With damage on, each frame outside adds its deltaTime; after more than 5 s in total,
			// 1 damage is dealt on every further frame outside. Both branches steer the player
			// back toward the centre.
			if (applyDamage && !amok) {
				timeBeyondBorder += Time.deltaTime;
			    PoolManager.Instance.RespawnPrefab("flash", getPlayerPos());

				if (timeBeyondBorder > borderKillTreshold) {
					HurtPlayer(1);
				}
				crossedTheLine = true;
				MovePlayer(trg); // ohjaa takaisin siis
			} else {
				crossedTheLine = true;
				MovePlayer(trg); // ohjaa takaisin siis
			}

        } else { // now player is inside wave area
            // Inside the border the total drains at 0.2 per second, so 5 s spent outside takes
            // about 25 s inside to clear.
            if (timeBeyondBorder > 0f) {
                timeBeyondBorder -= Time.deltaTime * 0.2f;
            } else {
                timeBeyondBorder = 0f;
            }
			crossedTheLine = false;
        }
    }

    public bool didPlayerHitBorder() {
		return Time.time < playerHitBorder;
    }

    /// <summary>
    /// Flattens the direction, slerps the rotation toward it, and uses the unnormalized vector as
    /// the wanted velocity, so the pull back grows with the distance from the centre, about 310
    /// units per second at 310 units out.
    /// </summary>
    public void MovePlayer(Vector3 dir) {

        dir.y = 0f;

        Quaternion rotation = Quaternion.LookRotation(dir, Vector3.up);
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, rotation, Time.deltaTime * 5f);

        wantedVelo = dir;
    }

    public void HurtPlayer(int damage) {
        playerHp.GotHit(damage, "HurtPlayer");

    }

    public Vector3 getPlayerVelocity() {
        return playerRb.velocity;
    }

    public void ShakeCamera() {
        cameraShake.ShakeMe(2.8f, 0.4f);
    }

    /// <summary>
    /// A dash in progress also counts as a shield.
    /// </summary>
    public bool isShieldActive() {
        return Time.time < shieldEndsAt || doDash;
    }    

    public float getSecondsShieldLeft() {
        if (Time.time < shieldEndsAt) {
            return shieldEndsAt - Time.time;
        }
        return 0f;
    }

    public int getActiveShieldType() {
        if (isShieldActive()) {
            return shieldType;
        }
        return -1;
    }

    /// <summary>
    /// Only extends: a shorter shield asked for while a longer one is running is ignored. A new
    /// shield also sets godmode for the same duration.
    /// </summary>
    public void ActivateShield(float duration) {
        if (Time.time + duration > shieldEndsAt) {
            shieldEndsAt = Time.time + duration;

            shieldType = (int) (duration / 2f);

            AddGodmode(duration);
        }
    }

    public bool GoingCircles() {
        if (turningRight > turningTimeTreshold || turningLeft > turningTimeTreshold) {
            return true;
        }
        return false;
    }

    public bool Both() {

        // Each touch must be strictly on one side of the midline; a touch exactly on Screen.width
        // / 2 counts for neither side.
        if (Input.touchCount == 2) {
            if ((Input.GetTouch(0).position.x < Screen.width / 2 && Input.GetTouch(1).position.x > Screen.width / 2) || (Input.GetTouch(0).position.x > Screen.width / 2 && Input.GetTouch(1).position.x < Screen.width / 2)) {
                return true;
            }
        }



        if (Left() && Right()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True for A or Left Arrow, a single touch on the left half, or the left mouse button held on
    /// the left half; Right() mirrors this for the right half.
    /// </summary>
    public bool Left() {

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) ||
            (Input.touchCount == 1 && Input.GetTouch(0).position.x < Screen.width / 2) ||
            (Input.GetMouseButton(0) && Input.mousePosition.x < Screen.width / 2)
        ) {

            return true;
        }

        return false;
    }

    public bool Right() {

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) ||
            (Input.touchCount == 1 && Input.GetTouch(0).position.x > Screen.width / 2) ||
            (Input.GetMouseButton(0) && Input.mousePosition.x > Screen.width / 2)
        ) {

            return true;
        }

        return false;
    }

    /// <summary>
    /// Double-tap state machine: a first tap opens a 0.2 s window, a second tap within it and
    /// within 120 pixels dashes, and a second tap too far away starts a new window. Pausing sets
    /// the deadline to 0, so the state resets on the first unpaused frame with no finger down.
    /// </summary>
    void DoubleTap() {

        if (paused) {
            nextTouchTime = 0f;
            return;
        }

        // With no finger down after the deadline, the state goes back to waiting, with an Infinity
        // deadline and reset positions.
        if (Input.touchCount < 1 && Time.time > nextTouchTime) {
            nextTouchTime = Mathf.Infinity;
            touchCounter = 0;
            firstTouch = Vector2.right * 9999f;
            secondTouch = Vector2.right * -9999f;
        }

        if (Time.time < nextTouchTime && Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Began && Time.time < nextTouchTime) {
                touchCounter++;
                if (touchCounter < 2) { /* First Tap Action */
                    firstTouch = Input.GetTouch(0).position;
                    nextTouchTime = Time.time + doubleTouchMaxDelay;

                } else { /* Second Tap Action */
                    secondTouch = Input.GetTouch(0).position;
                    // Only a second tap close to the first counts as a double tap; otherwise that
                    // tap becomes the new first tap.
                    if (Vector2.Distance(firstTouch, secondTouch) < 120f) {
                        nextTouchTime = Mathf.Infinity;
                        touchCounter = 0;
                        Dash();
                        return;
                    } else {
                        touchCounter = 1;
                        firstTouch = Input.GetTouch(0).position;
                        secondTouch = Vector2.right * -9999f;
                        nextTouchTime = Time.time + doubleTouchMaxDelay;
                    }
                }
            }
        }
    }



    /// <summary>
    /// The vignette starts only when the post-process component is present and enabled.
    /// </summary>
    void Vignette(float setVignetteDuration) {
        vignetteDuration = setVignetteDuration;

        if (cameraPostProcess != null && cameraPostProcess.enabled)
        {
            StartCoroutine(DoVignette());
        }
    }

    /// <summary>
    /// Shows the damage-coloured vignette for vignetteDuration seconds, then turns it off unless
    /// bullet time has taken over the vignette meanwhile.
    /// </summary>
    System.Collections.IEnumerator DoVignette() {
        cameraPostProcess.SetVignette(true, damageColor);
        yield return new WaitForSeconds(vignetteDuration);

        if (!bulletTime) {
            cameraPostProcess.SetVignette(false);

        }
    }

    public void SetTotalWaves(int count) {
        totalWaves = count;
    }

    /// <summary>
    /// Marks waves as started, which turns on the border checks in CheckPlayerDistance and the
    /// crosshair, and stores the wave start time used by WaveDone.
    /// </summary>
    public void SetCurrentWave(int mones) {
		wavesStarted = true;
        currentWave = mones;
		waveStartTime = Time.time;

        if (SoundManager.Instance != null) {
     		SoundManager.Instance.WaveStarts();
        }

        if (MainosManager.Instance != null) {
            MainosManager.Instance.DestroyBanner();
        }
    }

    public void SetFinalWave(bool status) {
        finalWave = status;
    }

    bool isBossLevel() {
        int id = GeneralManager.Instance.getCurrentStageIndex();
        int seasonId = GeneralManager.Instance.seasonID;
        // Stage ids 10 through 90 in steps of 10 count as boss levels.
        if (id == 10 || id == 20 || id == 30 || id == 40 || id == 50 || id == 60 || id == 70 || id == 80 || id == 90) {
            return true;
        }
        return false;
    }

    void CheckBossWave() {
        // Spawns a separate health bar instance when the final wave of a boss level begins.
        if (finalWave && isBossLevel() && bossHealthbar != null) {
            GameObject ekaHP = Instantiate(bossHealthbar);
        }
    }

    public void ShowBossHealthbar(bool status) {
        if (cachedHpBar != null) {
            cachedHpBar.SetActive(status);
        }
    }

    public int getCurrentWave() {
        return currentWave;
    }

    public void StageClear() {
        // The guard keeps a second end-of-game call, whether StageClear or GameOver, from running
        // the clear logic twice.
        if (gameOver) {
            return;
        }
        gameOver = true;
        MyDebug.Log("STAGE CLEAR");
        playerWon = true;
        DestroyAllBullets();
        RemoveAllExtras();

        if (SoundManager.Instance != null) {
            SoundManager.Instance.StopMusic();
        }

        if (GeneralManager.Instance.getCurrentStageIndex() != 0) {
            // Best time and best wave are updated only when this run beats the stored value, and
            // the tutorial is skipped here.
            if (myTime > PlayerPrefs.GetFloat("BestTime")) {
                PlayerPrefs.SetFloat("BestTime", myTime);
            }
            if (currentWave > PlayerPrefs.GetInt("BestWave")) {
                PlayerPrefs.SetInt("BestWave", currentWave);
            }
        }

        CheckStageUnlock();
        if (stageID == 1) {
            ReportAchievement("ACHIEVEMENT_STAGE_1_ID"); // stage 1 id
        } else if (stageID == 5) {
            ReportAchievement("ACHIEVEMENT_STAGE_5_ID"); // stage 5 id
        } else if (stageID == 10) {
            ReportAchievement("ACHIEVEMENT_STAGE_10_ID"); // stage 10 id
        }

        GeneralManager.Instance.StageClear();

        if (!MainosManager.Instance.isTestMode()) {
            // Analytics calls
            string eventName = "StageClear";
            // Analytics are sent only outside test mode, with the stage id, the whole seconds
            // played and the vehicle name.
            System.Collections.Generic.Dictionary<string, object> evtData = new System.Collections.Generic.Dictionary<string, object>();
            evtData.Add("StageID", stageID);
            evtData.Add("Time", Mathf.Floor(myTime));
            evtData.Add("Vehicle", GeneralManager.Instance.getHeliName());
            Analytics.CustomEvent(eventName, evtData);
        }

        // Android specific

        if (GPManager.Instance != null) {
            string stgId = stageID.ToString();
            // The score reported to the stage leaderboard is the stage id itself; seasonID picks
            // the regular or the seasonal board.
            long stgId_long = long.Parse(stgId);
            if (GeneralManager.Instance.seasonID < 1) {
                GPManager.Instance.ReportScore("LEADERBOARD_STAGE_ID", stgId_long); // stage score id
            } else {
                GPManager.Instance.ReportScore("LEADERBOARD_STAGE_CHRISTMAS_ID", stgId_long); // stage : christmas id
            }
        }
    }

    void GameOver() {
        // The same guard as StageClear, so only the first ending counts.
        if (gameOver) {
            return;
        }
        gameOver = true;

        GeneralManager.Instance.PlayerDeath();
        // The fullscreen explosion is instantiated at the player, and the HUD is hidden before the
        // outcome texts are set up later in GameOverInfo.
        Instantiate(PoolManager.Instance.explosionFullscreen, getPlayerPos(), Quaternion.identity);

        HUDPanel.SetActive(false);
        if (MainosManager.Instance != null) {
            MainosManager.Instance.RequestBanner();
        }

        // Border deaths shrink the border; any other death runs borders.TaaksePoistu.
        if (killedByBorder) {
            borders.Shrinken();
        } else {
            borders.TaaksePoistu();
        }

        WriteWaveEndInfo(string.Empty);

        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlayAmbient(false);
        }
        DestroyAllBullets();

        GeneralManager.Instance.DeactivateAllPowerups();
        latestPowerupName = string.Empty;
        // Turns gravity on so the player falls after death.
        playerRb.useGravity = true;

        // Unlike StageClear, a loss records bests in every stage, the tutorial included.
        if (myTime > PlayerPrefs.GetFloat("BestTime")) {
            PlayerPrefs.SetFloat("BestTime", myTime);
        }

        if (currentWave > PlayerPrefs.GetInt("BestWave")) {
            PlayerPrefs.SetInt("BestWave", currentWave);
        }

        CheckStageUnlock();
        RemoveAllExtras();
        // Clears the remaining enemies one at a time; the handle lets OnDisable stop the clearing.
        KillEmAll = StartCoroutine(KillAllEnemies());

        // game over info
        GeneralManager.Instance.GameOver();

        if (!MainosManager.Instance.isTestMode()) {
            // Analytics calls
            string eventName = "GameOver";
            System.Collections.Generic.Dictionary<string, object> evtData = new System.Collections.Generic.Dictionary<string, object>();
            evtData.Add("Stage", GeneralManager.Instance.getStageName(stageID));
            evtData.Add("StageID", stageID);
            evtData.Add("Wave", currentWave);
            evtData.Add("Time", Mathf.Floor(myTime));
            evtData.Add("Vehicle", GeneralManager.Instance.getHeliName());
            Analytics.CustomEvent(eventName, evtData);
        }


        // Survival stages report the reached wave to the endless leaderboard, and reaching past
        // wave 99 also reports the pilot achievement.
        if (isEndlessStage() && GPManager.Instance != null) {
            string waveNr = currentWave.ToString();
            long waveNr_long = long.Parse(waveNr);

            if (GeneralManager.Instance.seasonID < 1) {
                GPManager.Instance.ReportScore("LEADERBOARD_ENDLESS_ID", waveNr_long); // endless id
            } else {
                GPManager.Instance.ReportScore("LEADERBOARD_ENDLESS_CHRISTMAS_ID", waveNr_long); // endless : christmas id
            }

            if ( currentWave > 99 ) {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_SUPER_PILOT_ID", 100f); // super pilot
            }
        }
    }

    private void OnDisable() {
        // Stops the enemy-clearing coroutine and cancels the repeating delayed-position sampling.
        if (KillEmAll != null) {
            StopCoroutine(KillEmAll);
        }
	    CancelInvoke();
    }

    public bool isEndlessStage() {
        return stageID == 100 || stageID == 101;
    }

    void CheckStageUnlock() {

        int maxwave = 99; // fail: currentwave -1 , success: full wavecount

        // A win marks the stage completed and unlocks the next one unless this is the final stage;
        // StageWasUnlocked is set only when the next stage was still locked. Heli unlocks are
        // checked on both outcomes.
        if (playerWon) {
            maxwave = currentWave;
            PlayerPrefs.SetInt("StageWasCompleted", 1);
            GeneralManager.Instance.StageCompleted();
            GeneralManager.Instance.CheckHeliUnlocks(true);

            if (!GeneralManager.Instance.isFinalStage()) {

                if (!GeneralManager.Instance.isNextAlreadyUnlocked()) {
                    PlayerPrefs.SetInt("StageWasUnlocked", 1);
                }

                GeneralManager.Instance.UnlockNextStage();
            }
        } else {
            maxwave = currentWave - 1;
            GeneralManager.Instance.CheckHeliUnlocks(true);
        }
    }

    public void SpawnPowerup() {

        // Spawns only after the interval has passed and only while the pool for this stage (the
        // tutorial pool in stage 0) has entries.
        if (Time.time < nextPowerupPossibleAt) {
            return;
        }

        if (GeneralManager.Instance.getCurrentStageIndex() != 0) {

            if (GeneralManager.Instance.powerupPool.Count < 1) {
                return;
            }
        } else {
            if (GeneralManager.Instance.tutorialPool.Count < 1) {
                return;
            }
        }

        // Picks a random point within 100 units of the player on the XZ plane, at flight height.
        Vector2 rc = UnityEngine.Random.insideUnitCircle * powerupDistance;
        Vector3 pos = getPlayerPos() + new Vector3(rc.x, 0f, rc.y);
        pos.y = flightHeight;

        GameObject polttoaine = PoolManager.Instance.GetPrefab("powerup");

        if (polttoaine != null) {
            PoolManager.Instance.RespawnPrefab("birth", pos);
            polttoaine.transform.position = pos;
            polttoaine.SetActive(true);
            // The interval restarts only when a pooled powerup was available; otherwise the spawn
            // is tried again on the next frame.
            nextPowerupPossibleAt = Time.time + powerupSpawnRate;
        }

    }

    public void PowerupPicked(Vector3 pos, bool isSuper) {

        // Each pick returns one charged shot, up to the maximum; this happens even when the
        // empty-pool check below returns early.
        chargedBulletCount++;
        if (chargedBulletCount > maxChargedBulletCount) {
            chargedBulletCount = maxChargedBulletCount;
        }

        if (GeneralManager.Instance.getCurrentStageIndex() != 0) {
            if (GeneralManager.Instance.powerupPool.Count < 1) {
                Debug.Log("ERROR: no powerupPool available");
                return;
            }
        }

        powerupPicked = true;
        // A pick makes the dash ready at once and pushes the next powerup spawn a full interval
        // away.
        nextDash = 0f; // dash ready for instant use

        nextPowerupPossibleAt = Time.time + powerupSpawnRate;

        powerupsPickedThisRound++;
        PoolManager.Instance.RespawnPrefab("powerupPicked", pos);

        if (isSuper) {
            SuperPowerupPicked();
        } else {
            string getPowerup = "?";

            PowerupData npu = GeneralManager.Instance.GetNextPowerup();
            getPowerup = npu.myName;

            if (GeneralManager.Instance.getCurrentStageIndex() == 0) {
                foreach (PowerupData pu in GeneralManager.Instance.tutorialPool) {
                    if (pu.myName == getPowerup) // DISPLAY
                    {
                        pu.Picked();
                        latestPowerupName = getPowerup;
                        // Only names longer than one character are added to the HUD slots; the
                        // announcement plays for every match.
                        if (getPowerup.Length > 1) {
                            HUDNapit.AddPowerup(getPowerup);
                        }

                        if (SoundManager.Instance != null) {
                            SoundManager.Instance.Announce(GeneralManager.Instance.getPowerupAudio(getPowerup));
                        }
                    }
                }

            } else {
                foreach (PowerupData pu in GeneralManager.Instance.powerupPool) {
                    if (pu.myName == getPowerup) // DISPLAY
                    {
						pu.Picked();
                        latestPowerupName = getPowerup;
                        if (getPowerup.Length > 1) {
                            HUDNapit.AddPowerup(getPowerup);
                        }
                        
                        if (SoundManager.Instance != null) {
                            SoundManager.Instance.Announce(GeneralManager.Instance.getPowerupAudio(getPowerup));
                        }
                    }
                }
            }

            // Tutorialized powerup picks?
            if (GeneralManager.Instance.getCurrentStageIndex() == 0) {
                // Tutorial steps: the first pick, and then the picks that bring the HUD to two and
                // to three occupied slots, each show the powerup tutorial and freeze time for 15
                // real seconds.
                if (!OnePowerupTutorialized) {
                    OnePowerupTutorialized = true;

                    HUDNapit.TutorializePowerups();
                    StopTime(15f);
                } else if (!TwoPowerupsTutorialized && HUDNapit.numberOfSlotsOccupied() == 2) {
                    TwoPowerupsTutorialized = true;

                    HUDNapit.TutorializePowerups();
                    StopTime(15f);
                } else if (!ThreePowerupsTutorialized && HUDNapit.numberOfSlotsOccupied() == 3) {
                    ThreePowerupsTutorialized = true;

                    HUDNapit.TutorializePowerups();
                    StopTime(15f);
                }

            }
        }

		// The dash bar flashes after every pick, even when no HUD slot was free.
		StartCoroutine("DashSliderEffect"); // even if hud is full, still some fun
    }

	public void SliderFX() {
		StartCoroutine("WavesProgressSliderEffect"); 
    }

    /// <summary>
    /// Adds a named powerup from the regular pool to the HUD without touching charged shots or dash
    /// timing; SuperPowerupPicked calls it once for each free slot.
    /// </summary>
    public void PowerupPicked(string manualSelected, bool announce) {

        if (GeneralManager.Instance.powerupPool.Count < 1) {
            Debug.Log("ERROR: no powerupPool available");
            return;
        }

        string polttoaine = manualSelected;
		powerupPicked = true;

        foreach (PowerupData pu in GeneralManager.Instance.powerupPool) {
            if (pu.myName == polttoaine) // DISPLAY
            {
				pu.Picked();
                latestPowerupName = polttoaine;
                if (polttoaine.Length > 1) {
                    HUDNapit.AddPowerup(polttoaine);

                    if (announce && SoundManager.Instance != null) {
                        SoundManager.Instance.Announce(GeneralManager.Instance.getPowerupAudio(polttoaine));
                    }
                }
            }
        }
    }

    public void Dash() {
        if (DashReady()) {
            // StopTime(0) replaces any running time stop, such as a 15 s tutorial freeze, with one
            // that ends at once. The dash then starts its 1.5 s cooldown and grants 0.4 s of
            // godmode.
            StopTime(0f);
            HUDNapit.UseDash();
            nextDash = Time.time + dashCooldown;
            doDash = true;
            AddGodmode(0.4f);
            ObjectPooler.current.DebugTrail(getPlayerTransform());
        }

    }

    /// <summary>
    /// Ready only when no dash is pending and the cooldown has passed.
    /// </summary>
    bool DashReady() {
        return (!doDash && Time.time > nextDash);
    }
    
    public void WavesProgressValueChangeCheck() {
        StartCoroutine("WavesProgressSliderEffect");
    }

    IEnumerator DashSliderEffect() {

        Color[] values = new Color[2] { Color.cyan, Color.white };
        int iter = 0;
        dashSliderEffect = true;
        
        // Alternates cyan and white 19 times, 0.08 s apart (about 1.5 s of scaled time); once the
        // flag clears, Update paints the bar white again.
        for (int i = 0; i < 19; i++) {

            if (iter >= values.Length) {
                iter = 0;
            }

            dashSliderFill.color = values[iter];
            iter++;

            yield return new WaitForSeconds(0.08f); 
        }

        dashSliderEffect = false;
    }

	IEnumerator WavesProgressSliderEffect() {

		Color[] values = new Color[2] { Color.cyan, Color.magenta };
        int iter = 0;


		// Alternates cyan and magenta 23 times, 0.08 s apart (about 1.8 s), then leaves the fill
		// white.
		for (int i = 0; i < 23; i++) {

			if (iter >= values.Length) {
				iter = 0;
			}

			wavesProgressFill.color = values[iter];
            iter++;

			yield return new WaitForSeconds(0.08f);
		}

		wavesProgressFill.color = Color.white;
	}

	float DashMeter() {
         if (DashReady()) {
            return 1f;
        } else {

            // Fraction of the cooldown already passed: with 0.5 s of a 1.5 s cooldown left, (1.5 -
            // 0.5) / 1.5 is about 0.67.
            return (dashCooldown - (nextDash - Time.time)) / dashCooldown;

        }
    }
    
    public void UsePowerup() {
        StopTime(0f);

        // Every use increments the stored TutorialCount and hides the item guide.
        int row = PlayerPrefs.GetInt("TutorialCount");
        row++;
        PlayerPrefs.SetInt("TutorialCount", row);
        itemGuide.gameObject.SetActive(false);

        // With no remembered powerup, the last one in the HUD is used; with none in the HUD
        // either, the call dashes instead.
        if (latestPowerupName.Length < 2 || latestPowerupName == string.Empty) {
            if (HUDNapit.isAnyPowerupPicked()) {
                latestPowerupName = HUDNapit.getLastPowerup();
            } else {
                Dash();
                return;
            }
        }

        bool trigger = false;
        foreach (PowerupData pu in GeneralManager.Instance.powerupPool) {


            // A matching name in the regular pool activates that powerup, spawns its effect,
            // removes it from the HUD and starts the dash cooldown.
            if (pu.myName == latestPowerupName) {
                trigger = true;
                pu.Activate();
                PowerupSettings(latestPowerupName);

                HUDNapit.UsePowerup(latestPowerupName);

                if (HUDNapit.isAnyPowerupPicked()) {
                    latestPowerupName = HUDNapit.getLastPowerup();
                }
            
                nextDash = Time.time + dashCooldown;
                if (SoundManager.Instance) {
                    SoundManager.Instance.PowerupActivated();
                }
            }
        }

        powerupPicked = HUDNapit.isAnyPowerupPicked();

        // When no pool entry matched the name, the call falls back to a dash.
        if (!trigger) {
            Dash();
        }

        // Cleared so the next call reads the current HUD contents again.
        latestPowerupName = string.Empty;
    }

    /// <summary>
    /// Activates a powerup by name from the tutorial pool in stage 0, or from the regular pool
    /// elsewhere, without changing the HUD or the dash cooldown.
    /// </summary>
    public void UsePowerup(string puppi) {
        StopTime(0f);

        int row = PlayerPrefs.GetInt("TutorialCount");
        row++;
        PlayerPrefs.SetInt("TutorialCount", row);
        itemGuide.gameObject.SetActive(false);

        if (GeneralManager.Instance.getCurrentStageIndex() == 0) {
            foreach (PowerupData pu in GeneralManager.Instance.tutorialPool) {
                if (pu.myName == puppi) // DISPLAY
                {
                    pu.Activate();
                    PowerupSettings(puppi);
                    if (SoundManager.Instance) {
                        SoundManager.Instance.PowerupActivated();
                    }
                }
            }

        } else {
            foreach (PowerupData pu in GeneralManager.Instance.powerupPool) {
                if (pu.myName == puppi) // DISPLAY
                {
					pu.Activate();
					PowerupSettings(puppi);
                    if (SoundManager.Instance) {
                        SoundManager.Instance.PowerupActivated();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tells GeneralManager a powerup was used and spawns its effect at the player's position and
    /// rotation.
    /// </summary>
    private void PowerupSettings(string nameKey) {
        GeneralManager.Instance.PowerupUsed();

		GeneralManager.Instance.InstantiatePowerup(nameKey, getPlayerPos(), getPlayerTransform().rotation);
    }

    /// <summary>
    /// Moves the helper to 500 units above the player on each call before returning it.
    /// </summary>
    public Transform getBackupTarget() {
        backupTarget.position = player.transform.position + Vector3.up * 500f;
        return backupTarget;
    }

    void RuntimePowerupSettings() {

    }

    public void GameOverInfo() {

        // A win clears every text and plays the stage-clear sound.
        if (playerWon) {
            if (stageID == 0) {
                gameOverText.text = string.Empty;
            } else {
                gameOverText.text =  string.Empty;

                gameOverSubText.text = string.Empty;
            }

            gameOverSubText.text = string.Empty;
            retryText.text = string.Empty;
            if (SoundManager.Instance != null) {

                SoundManager.Instance.StageClear();
            }
        } else {
            gameOverText.text = "GAME OVER";
            if (stageID == 0) {
                gameOverSubText.text = "WAVE " + currentWave;
            } else if (isEndlessStage()) {
                // Survival shows the number of completed waves: dying on wave 2 gives "SURVIVED 1
                // WAVE", and on wave 5 "SURVIVED 4 WAVES".
                int wavesSurvived = currentWave - 1;
                string wavewordPlural = "WAVES";
                if (wavesSurvived == 1) {
                    wavewordPlural = "WAVE";
                }
                gameOverSubText.text = "SURVIVED " + wavesSurvived + " " + wavewordPlural;
            } else {
                gameOverSubText.text = "MISSION " + stageID + " : WAVE " + currentWave;
            }
            retryText.text = "RETRY?";
            if (SoundManager.Instance != null) {

                SoundManager.Instance.GameOver();
            }
        }
        HUDPanel.SetActive(false);
        gameOverPanel.SetActive(true);
    }

    // Executed after Update()
    public void LateUpdate() {

        // Runs after Update; after a loss the camera stops following.
        if (gameOver && !playerWon) {
            return;
        }

        wantedCameraPos = playerTransform.position;

        /* Kameran vaakatason seuranta */
        if (playerWon) {
            wantedCameraPos.y = flightHeight + 20f;
            mainCamRoot.position = Vector3.Lerp(mainCamRoot.position, wantedCameraPos, Time.deltaTime);
        } else if (Time.time < nextDash - (dashCooldown*0.95f)) {
            wantedCameraPos.y = flightHeight;
            mainCamRoot.position = Vector3.SmoothDamp(mainCamRoot.position, wantedCameraPos, ref cameraVelocity, 0.05f);
        } else {
            wantedCameraPos.y = flightHeight;
            mainCamRoot.position = wantedCameraPos;
        }
    }

    void HomingMissile(Vector3 start, Transform lockOnTarget) {

        // Does nothing after the game ends, without a target, or when the pool has no free
        // missile.
        if (gameOver || lockOnTarget == null) {
            return;
        }
        GameObject objektio = PoolManager.Instance.GetPrefab("missile");
        if (objektio == null) {
            return;
        }
        objektio.GetComponent<BulletMovement>().SetHoming(lockOnTarget);
        objektio.transform.position = start;
        objektio.transform.rotation = Quaternion.LookRotation(Vector3.up);
        objektio.SetActive(true);
        PoolManager.Instance.RespawnPrefab("flash", start);
    }

    public void setBoss(Transform t) {
        boss = t;
    }

    /// <summary>
    /// Returns the boss position when a boss is set, otherwise the mean XZ of all registered
    /// enemies at flight height: enemies at x = 0 and x = 10 average to x = 5.
    /// </summary>
    public Vector3 AveragePos() {
        if (myEnemyTargets.Count < 1) {
            return Vector3.zero;
        }

        Vector3 averagePos = Vector3.zero;
        if (boss != null) {
            averagePos = boss.position;

        } else {
            for (int i = 0; i < myEnemyTargets.Count; i++) {
                averagePos.x += myEnemyTargets[i].transform.position.x;
                averagePos.z += myEnemyTargets[i].transform.position.z;
            }
            averagePos = averagePos / myEnemyTargets.Count;
        }

        averagePos.y = flightHeight;
        return averagePos;
    }

    /// <summary>
    /// Nearest target in front of the player (a positive dot product with the facing, meaning
    /// within 90 degrees) inside the squared firing range; primary enemies are scanned first and
    /// secondary targets after them, and the search also stores the hit position for the crosshair.
    /// </summary>
    public GameObject FindClosestEnemyFront() {
        float minDist = 0f;
        GameObject nearestPersonYet = null;
        float treshold = Mathf.Infinity;

        foreach (GameObject trg in myEnemyTargets) {
            Vector3 toTarget = trg.transform.position - playerTransform.position;
            float dot = Vector3.Dot(playerTransform.forward, toTarget);
            if (dot > 0f) {
                float distSqr = toTarget.sqrMagnitude;
                if (distSqr < treshold && distSqr >= minDist && distSqr <= playerFiringRange) {
                    nearestPersonYet = trg;
                    treshold = distSqr;
                }
            }
        }

        if (mySecondaryTargets.Count > 0) {
            foreach (GameObject trg in mySecondaryTargets) {
                Vector3 toTarget = trg.transform.position - playerTransform.position;
                float dot = Vector3.Dot(playerTransform.forward, toTarget);
                if (dot > 0f) {
                    float distSqr = toTarget.sqrMagnitude;
                    if (distSqr < treshold && distSqr >= minDist && distSqr <= playerFiringRange) {
                        nearestPersonYet = trg;
                        treshold = distSqr;
                    }
                }
            }
        }

        if (nearestPersonYet != null && nearestPersonYet.activeSelf) {
            targetLocation = nearestPersonYet.transform.position;
            return nearestPersonYet;
        }
        return null;
    }

    /// <summary>
    /// The range is a squared distance: the default 15000 is about 122 units, and auto-targeting
    /// raises it to 40000, which is 200 units.
    /// </summary>
    public GameObject FindClosestEnemy(int rangeOfFire = 15000) {
        if (playerAutoTarget) {
            rangeOfFire = 40000;
        }

        float minDist = 0f;
		GameObject nearestPersonYet = null;
		float treshold = Mathf.Infinity;

        foreach (GameObject trg in myEnemyTargets) {
            if (trg != null) {
                Vector3 toTarget = trg.transform.position - playerTransform.position;
                float distSqr = toTarget.sqrMagnitude;
                if (distSqr < treshold && distSqr >= minDist && distSqr <= rangeOfFire) {
                    nearestPersonYet = trg;
                    treshold = distSqr;
                }
            }
        }

        // Secondary targets count only when they are in front of the player; primary enemies count
        // in any direction.
        if (mySecondaryTargets.Count > 0) {
            foreach (GameObject trg in mySecondaryTargets) {
                if (trg != null) {
                    Vector3 toTarget = trg.transform.position - playerTransform.position;
                    float dot = Vector3.Dot(playerTransform.forward, toTarget);
                    if (dot > 0f) {
                        float distSqr = toTarget.sqrMagnitude;
                        if (distSqr < treshold && distSqr >= minDist && distSqr <= rangeOfFire) {
                            nearestPersonYet = trg;
                            treshold = distSqr;
                        }
                    }
                }
            }
        }

        if (nearestPersonYet != null && nearestPersonYet.activeSelf) {
            targetLocation = nearestPersonYet.transform.position;
            return nearestPersonYet;
        }
        return null;
    }

    /// <summary>
    /// Searches from any transform, using the squared firing range, doubled under auto-targeting:
    /// 10000 becomes 20000, widening the radius from 100 to about 141 units.
    /// </summary>
    public GameObject FindClosestEnemy(Transform origoTransform) { // origoTransform could be the NPC, but also could be the player
        if (origoTransform == null) {
            return null;
        }
        int rangeOfFire = playerFiringRange;
        if (playerAutoTarget) {
            rangeOfFire *= 2;
        }
        float minDist = 0f;
        GameObject nearestPersonYet = null;
        float treshold = Mathf.Infinity;

        foreach (GameObject trg in myEnemyTargets) {

            Vector3 toTarget = trg.transform.position - origoTransform.position; // trg - player
            float distSqr = toTarget.sqrMagnitude;

            if (distSqr < treshold && distSqr >= minDist && distSqr <= rangeOfFire) {
                nearestPersonYet = trg;
                treshold = distSqr;
            }

        }

        if (nearestPersonYet != null && nearestPersonYet.activeSelf) {
            targetLocation = nearestPersonYet.transform.position;
            return nearestPersonYet;
        }
        return null;
    }

    /// <summary>
    /// Removes every PowerUp object found in the scene.
    /// </summary>
    void RemoveAllExtras() {
        PowerUp[] extras = FindObjectsOfType<PowerUp>();
        foreach (PowerUp p in extras) {
            p.Remove();
        }
    }

    public void RemoveLeftovers() {
        StartCoroutine(KillAllEnemies());
    }

    // for removing unkilled enemies on most of wave transitions
    public IEnumerator KillAllEnemies() {
        // Works on a copy because hitting an enemy can remove it from myEnemyTargets during the
        // loop; waiting 0.15 s before each hit clears 10 enemies in about 1.5 s of scaled time.
        List<GameObject> currentTargets = new List<GameObject>(myEnemyTargets);
        foreach (GameObject go in currentTargets) {
            yield return new WaitForSeconds(0.15f); // powerup may have altered target list

            if (go != null && go.activeSelf && go.GetComponent<Hitpoints>() != null) {
                go.GetComponent<Hitpoints>().GotHit(999, "KillAllEnemies");
            }
        }
    }

    /// <summary>
    /// Applies Stasis to every active enemy in a snapshot of the list, then freezes the bullets.
    /// </summary>
    public void FreezeAllEnemies(bool status) {
        List<GameObject> currentTargets = new List<GameObject>(myEnemyTargets);
        foreach (GameObject go in currentTargets) {
            if (go != null && go.activeSelf) {
                go.GetComponent<NPC>().Stasis(status);
            }
        }

        FreezeAllBullets();
    }

    /// <summary>
    /// Additions ignore duplicates, and removals ignore entries not in the list.
    /// </summary>
    public void AddSecondaryTarget(GameObject uusi) {
        if (!mySecondaryTargets.Contains(uusi)) {
            mySecondaryTargets.Add(uusi);
        }
    }

    public void RemoveSecondaryTarget(GameObject uusi) {
        if (mySecondaryTargets.Contains(uusi)) {
            mySecondaryTargets.Remove(uusi);
        }
    }
    
    public void AddEnemyTarget(GameObject uusi) {
        if (!myEnemyTargets.Contains(uusi)) {
            myEnemyTargets.Add(uusi);
        }
    }

    /// <summary>
    /// Each removal advances the slider by 0.035, or by 0.01 in survival, but the write is skipped
    /// once the result would reach 0.95: 0.93 + 0.035 = 0.965 leaves the slider at 0.93. WaveDone
    /// then sets the exact fraction.
    /// </summary>
    public void RemoveEnemyTarget(GameObject uusi) {

        if (myEnemyTargets.Contains(uusi)) {
            myEnemyTargets.Remove(uusi);

            // ADVANCE WAVES LOGIC

			float newHeight = wavesProgress.value + 0.035f;
            if (isEndlessStage()) {
            	newHeight = wavesProgress.value + 0.01f;	
            }
            if (newHeight < 0.95) {
            	wavesProgress.value = newHeight;
            }
        }
    }

    void DebugRays() {
        foreach (GameObject trg in myEnemyTargets) {
            Debug.DrawRay(trg.transform.position, playerTransform.position - trg.transform.position, Color.magenta);
        }
    }



    /// <summary>
    /// Sets targetFound, which UpdateCrosshair reads; the search runs a second time to get the
    /// returned transform.
    /// </summary>
    public Transform getEnemyTarget(int range = 15000) {
        if (myEnemyTargets != null && myEnemyTargets.Count > 0 && myEnemyTargets[0] != null && FindClosestEnemy(range) != null) {
            targetFound = true;
            return FindClosestEnemy(range).transform;
        }
        targetFound = false;
        return null;
    }

    public Transform getEnemyTargetFront() {
        if (myEnemyTargets != null && myEnemyTargets.Count > 0 && myEnemyTargets[0] != null && FindClosestEnemyFront() != null) {
            targetFound = true;
            return FindClosestEnemyFront().transform;
        }
        targetFound = false;
        return null;
    }

    public Transform getEnemyTargetForNPC(Transform npc) { // by choice of the npc distance and placemenet
        if (myEnemyTargets != null && myEnemyTargets.Count > 0 && myEnemyTargets[0] != null && FindClosestEnemy(npc) != null) {
            return FindClosestEnemy(npc).transform;
        }
        return null;
    }

    public void AddTarget(GameObject uusi) {
        // Lock-ons are refused during a launch or after the game ends; when the list is full the
        // oldest entry is dropped first.
        if (launchingBusy) {
            return;
        }
        if (gameOver) {
            return;
        }

        if (!myTargets.Contains(uusi)) {
            if (myTargets.Count >= HeliSettings.maxTargets) {
                myTargets.RemoveAt(0);
            }
            myTargets.Add(uusi);
        }
    }

    public void RemoveTarget(GameObject uusi) {
        if (myTargets.Contains(uusi)) {
            myTargets.Remove(uusi);
        }
    }

    public void RemoveAllTargets() {
        myTargets = new List<GameObject>();
    }

    public void WaveDone() {
        MyDebug.Log("Player survived the wave.");
		// Border crossings are counted per wave.
		timesLineCrossed = 0;

        // For a finite stage the slider shows completed waves out of the total: wave 3 of 10 gives
        // 0.3; survival and out-of-range counts keep the per-kill value.
        if (isEndlessStage() || currentWave > totalWaves || totalWaves < 1 ) {
	    } else {
		    wavesProgress.value = (float)currentWave / (float) totalWaves;
	    }

        doDash = false;
        DestroyAllBullets();
          waveCompletionTime = Time.time - waveStartTime;
 


        if (GeneralManager.Instance.getCurrentStageIndex() != 0) {
            // increase achievements
            GeneralManager.Instance.WaveDone();
            GeneralManager.Instance.CheckPowerupUnlocksForWave();
        }


        if (SoundManager.Instance != null) {
            SoundManager.Instance.WaveDone();
        }

        PoolManager.Instance.RespawnPrefab("bigOne", getPlayerPos());

        // The tutorial spawns powerups one second sooner after each wave, never below 2 s; other
        // stages go back to 7 s.
        if (GeneralManager.Instance.getCurrentStageIndex() == 0) {
            powerupSpawnRate -= 1f;
            if (powerupSpawnRate < 2f) {
                powerupSpawnRate = 2f;
            }
        } else {
            powerupSpawnRate = 7f; //default for normal levels
        }

        GC.Collect();
    }

    void FreezeAllBullets() {
        GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in gos) {
            // Scans every GameObject in the scene for layer 11 and freezes those carrying
            // BulletMovement.
            if (go.layer == 11) { // bullet layer
                BulletMovement bm = go.GetComponent<BulletMovement>();
                if (bm != null) {
                    bm.Freeze();
                }
            }
        }
    }

    public void DestroyAllBullets() {

        GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in gos) {
            // Only root objects on layer 11 are deactivated, with a flash at each, so objects
            // parented under others are left alone.
            if (go.layer == 11 && go.transform.parent == null) { // bullet layer
                PoolManager.Instance.RespawnPrefab("flash", go.transform.position);
                go.SetActive(false);
            }
        }
    }

    void UpdateCrosshair() {
        // The crosshair is visible only once waves have started and while the game is running.
        crosshairRend.enabled = (wavesStarted && isGameStarted() && !isGameOver());

        // A connected joystick aims 50 units along the right stick, or straight ahead when the
        // stick is idle; the colour and size are left unchanged in this branch.
        if (JoystickControl.Instance.isConnected()) {
            if (JoystickControl.Instance.isRightStickPressed()) {
				screenPos = Camera.main.WorldToScreenPoint(playerTransform.position + JoystickControl.Instance.getRightStickDir() * 50f);
            } else {
                screenPos = Camera.main.WorldToScreenPoint(playerTransform.position + playerTransform.forward * 50f);
            }
        } else if (targetFound) {
            // A target found by the last search draws a blinking crosshair on it, doubled in size
            // under auto-targeting.
            screenPos = Camera.main.WorldToScreenPoint(targetLocation);
	        crosshairRend.color = MyUtils.BlinkingColor();

            if (playerAutoTarget) {
		        crosshairTransform.sizeDelta = crosshairSize * 2f;
            } else {
		        crosshairTransform.sizeDelta = crosshairSize;
            }
        } else {
            screenPos = Camera.main.WorldToScreenPoint(playerTransform.position + playerTransform.forward * 50f);
        
            if (playerAutoTarget) {
	            crosshairRend.color = MyUtils.BlinkingColor();
                crosshairTransform.sizeDelta = crosshairSize * 2f;
            } else {
		        crosshairRend.color = Color.white;
		        crosshairTransform.sizeDelta = crosshairSize;
            }
        }

        // The screen depth is zeroed, and the crosshair eases toward the point at 9 times
        // deltaTime.
        screenPos.z = 0f;
        crosshair.position = Vector3.Lerp(crosshair.position, screenPos, Time.deltaTime * 9f);
    }

    public bool MissilesReady() {
        return (myTargets.Count > 0 && !launchingBusy && !gameOver);
    }

    /// <summary>
    /// Needs at least one registered enemy; the busy flag blocks a second launch until all four
    /// missiles are away.
    /// </summary>
    public void LaunchToAllTargets() {
        if (launchingBusy || myEnemyTargets == null || myEnemyTargets.Count < 1) {
            return;
        }
        launchingBusy = true;
        StartCoroutine(LaunchOneByOne());
    }

    IEnumerator LaunchOneByOne() {
        int missileCount = 4;
        int currentMissile = 0;
        for (int i = 0; i < missileCount; i++) {

            // Fires 4 missiles 0.1 s apart; with fewer enemies the extra missiles go to the last
            // index reached: 2 enemies get missiles at targets 0, 1, 1, 1.
            if (myEnemyTargets.Count > i) {
                currentMissile = i;
            }
            if (currentMissile < myEnemyTargets.Count && myEnemyTargets[currentMissile] != null) {
                HomingMissile(playerTransform.position, myEnemyTargets[currentMissile].transform);
            }
            yield return new WaitForSeconds(0.1f);
        }
        launchingBusy = false;
    }

    public void LaunchMissile() {
        if (myEnemyTargets.Count > 0) {
            HomingMissile(playerTransform.position, myEnemyTargets[0].transform);
        }
    }

    public void WriteInfo(string msg) {
        infoboardAnimMove.Rewind();
        infoboard.text = msg;
        infoTimer = Time.time + defaultTimer;
		infoboardAnimMove.Play();
        
    }

    void InfoTimer() {
        if (Time.time > infoTimer) {
            infoboard.text = string.Empty;
        }
        if (Time.time > waveEndInfoTimer) {
            waveEndInfo.text = string.Empty;
        }
    }

    public void WriteWaveEndInfo(string msg) {
        waveEndInfo.text = msg;
        // Wave-end messages stay one second longer than infoboard messages, 3 s against 2 s.
        waveEndInfoTimer = Time.time + defaultTimer + 1f;
    }

    public int getAliveEnemyCount() {
        return myEnemyTargets.Count;
    }

    public bool WavesStarted() {
        return wavesStarted;
    }

    public void WaveHasEnded(bool status) {
        waveEnded = status;
    }

    public bool isWaveEnded() {
        return waveEnded;
    }

    public float getTimeScore() {
        return myTime;
    }

    /// <summary>
    /// While amok, the player is forced forward at 200 units per second, turns twice as fast, and
    /// border crossings are not counted or damaging.
    /// </summary>
    public void ToggleAmok(bool status) {
        amok = status;
    }

	public bool isStopped() {
		return stopped;
	}

    public void ToggleStop(bool status) {
        stopped = status;
    }

    public void ToggleGodmode(bool status) {
        if(player && player.GetComponent<BoxCollider>()) {
            // Godmode disables the player's BoxCollider; with debugGodMode on, the collider stays
            // as Start left it. Without a player or collider, the flag does not change.
            if (!debugGodMode) {
                player.GetComponent<BoxCollider>().enabled = !status;
            }
            isGodmode = status;
        }
    }

    /// <summary>
    /// Sets the end to now plus the given duration, replacing any earlier end time, and turns
    /// godmode on.
    /// </summary>
    public void AddGodmode(float dur) {
        godmodeEndsAt = Time.time + dur;
        ToggleGodmode(true);
    }

    /// <summary>
    /// The HUD holds three powerup slots.
    /// </summary>
    public int freeSlotCount() {
        return 3 - HUDNapit.numberOfSlotsOccupied();
    }

    void SuperPowerupPicked() {
        string valikko = "SHIELD";

        string[] arr_of_Str = GeneralManager.Instance.strArrayPowerups();

        int slots = freeSlotCount();

        // Fills each free slot with a random name from the pool list, announced; repeats are
        // possible, and with 1 slot taken, 2 picks are made.
        for (int i = 0; i < slots; i++) {
            if (arr_of_Str != null && arr_of_Str.Length > 0) {
                valikko = arr_of_Str[UnityEngine.Random.Range(0, arr_of_Str.Length)];
                PowerupPicked(valikko, true);
            }
        }
    }

    void Developer() {

        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            SuperPowerupPicked();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            PowerupSettings("BOUNCY FIRE");
        }

        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            PowerupSettings("NUKE MISSILE");
        }

        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            PowerupSettings("BUBBLES");
        }

        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            PowerupSettings("MULTI ELECTRO");
        }

        if (Input.GetKeyDown(KeyCode.Alpha6)) {
            LaunchToAllTargets();
        } 

        if (Input.GetKeyDown(KeyCode.Alpha7)) {
            PowerupSettings("TAIL 180");
        }

        if (Input.GetKeyDown(KeyCode.Alpha8)) {
            PowerupSettings("WANDERERS");
        }

        if (Input.GetKeyDown(KeyCode.Alpha9)) {
            PowerupSettings("BACKUP");
        }

        if (Input.GetKeyDown(KeyCode.I)) {
            GameOver();
        }

        if (Input.GetKeyDown(KeyCode.K)) {
            StartCoroutine(KillAllEnemies());
            DestroyAllBullets();
        }

        if (Input.GetKeyDown(KeyCode.Alpha0)) {
            bool b = player.GetComponent<BoxCollider>().enabled;
            player.GetComponent<BoxCollider>().enabled = !b;
            Debug.Log("Toggle godmode: " + !b);
        }

		if(Input.GetKey(KeyCode.M)) {
			GeneralManager.Instance.CheckActivePowerups();
		}
    }

    void UpdateBulletTime() {
        // A full stop keeps timeScale at 0 until the real-time deadline passes; the return skips
        // the bullet time handling meanwhile.
        if (stoppedTime) {
            currentTimeScale = 0f;
            Time.timeScale = currentTimeScale;
            Time.fixedDeltaTime = origFixedDeltaTime;

            if (Time.realtimeSinceStartup > stoppedTimeEnd) {
                stoppedTime = false;
            }
            return;
        }

        // The pause menu owns timeScale while paused, so nothing is written here then.
        if (!paused) {

            if (bulletTime) {
                currentTimeScale = bulletTimeScale;
                // The physics step scales with the game speed: once timeScale is 0.3 it becomes
                // 0.006 s, so physics keeps stepping as often in real time.
                Time.fixedDeltaTime = Time.timeScale * 0.02f;
                if (Time.time > bulletTimeEnd) {
                    BulletTimeStop();
                }
            } else {
                currentTimeScale = regularTimeScale;
                Time.fixedDeltaTime = origFixedDeltaTime;
            }
            Time.timeScale = currentTimeScale;
        }
    }

    public void StopTime(float duration) {
        // Timed in real seconds; a 0 duration ends the stop on the next UpdateBulletTime run.
        stoppedTimeEnd = Time.realtimeSinceStartup + duration;
        stoppedTime = true;
    }

    public void BulletTime(float duration) {
        SoundManager.Instance.BulletTime(true);
        // Since Time.time runs at 0.3 speed, BulletTime(2) ends 0.6 game seconds later, which is
        // about 2 real seconds.
        duration *= bulletTimeScale;
        bulletTimeEnd = Time.time + duration;
        bulletTime = true;
		cameraPostProcess.SetVignette(true, slowmoColor);
    }

    void BulletTimeStop() {
        SoundManager.Instance.BulletTime(false);
        bulletTimeEnd = Time.time;
        bulletTime = false;
        currentTimeScale = regularTimeScale;
        Time.fixedDeltaTime = origFixedDeltaTime;
		cameraPostProcess.SetVignette(false, damageColor);
    }

    public float getCurrentTimeScale() {
        // Reports 0 while paused or stopped, 0.3 during bullet time, and 1 otherwise.
        if (paused || stoppedTime) {
            return 0f;
        }

        if (bulletTime) {
            return bulletTimeScale;
        }
        return 1f;
    }

    public void Continue() {
        // Fills the slider for survival or out-of-range counts, otherwise shows completed waves,
        // then unpauses and hands the wave and the held powerups to GeneralManager.
        if (isEndlessStage() || currentWave > totalWaves || totalWaves < 1) {
		    wavesProgress.value = 1f;
	    } else {
		    wavesProgress.value = (float)currentWave / (float) totalWaves;
	    }
        
        PauseMenu(false);

        List<string> listOfPowerups = new List<string>();
        if (HUDNapit.isAnyPowerupPicked()) {
            listOfPowerups = HUDNapit.CurrentPowerups();
        }

        GeneralManager.Instance.Continue(currentWave, totalWaves, listOfPowerups);
    }

    public void RestorePreviousWaveProgress(int mones, int yhteensa) {
        currentWave = mones;
        totalWaves = yhteensa;

        // The slider shows the wave before the restored one, never below 1: restoring wave 4 of 10
        // shows 0.3, and wave 1 shows 0.1. A 3 s shield (type 1) with godmode protects the
        // restart.
        int mones_edellinen = mones - 1;
        if (mones_edellinen < 1) {
            mones_edellinen = 1;
        }

        if (isEndlessStage() || currentWave > totalWaves || totalWaves < 1) {
            wavesProgress.value = 1f;
        } else {
            wavesProgress.value = (float)mones_edellinen / (float) totalWaves;
        }

        ActivateShield(3);
    }

    public void BackToTitle() {
    }

    public void PauseToggle() {
        PauseMenu(!paused);

        if (SoundManager.Instance != null) {

            if (paused) {
                SoundManager.Instance.PauseAudio();
            } else {
                SoundManager.Instance.UnPauseAudio();
            }
            SoundManager.Instance.MenuClick();
        }

        if (paused) {
            GeneralManager.Instance.ChangeMenu(MenuPhase.Paused);
        } else {
            GeneralManager.Instance.ChangeMenu(MenuPhase.Game);
        }
    }

    public void PauseMenu(bool status) {
        // Writes timeScale directly (0 or 1); the game menu is left alone once the game is over.
        Time.timeScale = status ? 0 : 1;
        if (!gameOver) {
            gameMenu.SetActive(!status);
        }
        paused = status;
        pauseMenu.SetActive(status);
    }

    public bool isPaused() {
        return paused;
    }

    public void CameraOrtho() {
SoundManager.Instance.MenuClick();
        
        GeneralManager.Instance.ToggleOrthoSize(); // PlayerPrefs set + apply
    }

    public void VFX() {
SoundManager.Instance.MenuClick();
        
        GeneralManager.Instance.ToggleQualityLevel();
        UpdateVFXLevel();
    }

    /// <summary>
    /// Applies the stored video effects setting to the post-process quality.
    /// </summary>
    void UpdateVFXLevel() {
        if (PlayerPrefs.GetInt("VideoFXSetting") > 0) {
            cameraPostProcess.ToggleQuality(true);
        } else {
            cameraPostProcess.ToggleQuality(false);
        }
    }

    public void DoubleTapDash() {
        SoundManager.Instance.MenuClick();

        useDoubleTap = !useDoubleTap;
        // Saved at once, so Start reads the same choice next session.
        PlayerPrefsX.SetBool("UseDoubleTap", useDoubleTap);
    }

    public void SFXVol() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.SFXVolume(1);
        }
    }

    public void MusicVol() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.MusicVolume(1);
        }
    }


    void ReportAchievement(string nimi) {
        MyDebug.Log("ReportAchievement " + nimi);
        if (GPManager.Instance != null) {
            GPManager.Instance.ReportAchievementProgress(nimi, 100);
        }
    }

    public bool isAutoTarget() {
        return playerAutoTarget;
    }

    /// <summary>
    /// Forwards the choice to the player's settings when a player exists, and keeps the local flag
    /// for the range and crosshair logic.
    /// </summary>
    public void ToggleAutoTarget(bool status) {
        if (player != null) {
            cachedPlayerSettings.ToggleAutoTarget(status);
        }
        playerAutoTarget = status;
    }


    void PlayerVeloSpawn() {
        nextEnemyMissile = Time.time + enemyMissilerate;

        // Spawns a missile at border-radius distance along the player's velocity, facing back
        // toward the player: with radius 300 and motion along +X it appears 300 units ahead on X.
        Vector3 vel = getPlayerVelocity().normalized * currentBorderRadius;
        vel.y = 0f;
        Vector3 spawnPos = getPlayerTransform().position + vel;
        Vector3 spawnDir = -vel;

        GameObject nro = Instantiate(enemyMissile, spawnPos, Quaternion.LookRotation(spawnDir, this.transform.up));
    }

    void CircleSpawn() {
        nextEnemyMissile = Time.time + enemyMissilerate;

        // A normalized random direction on the XZ plane at border-radius distance, aimed at the
        // player, so the missile comes from a random side.
        Vector3 vel = (Vector3)(UnityEngine.Random.insideUnitCircle.normalized * currentBorderRadius);
        Vector3 spawnPos = getPlayerTransform().position + new Vector3(vel.x, 0f, vel.y);
        Vector3 spawnDir = getPlayerTransform().position - spawnPos;

        GameObject nro = Instantiate(enemyMissile, spawnPos, Quaternion.LookRotation(spawnDir, this.transform.up));
    }

    void AutoMissiles() {
        // Enemies within 60 units: the first up to 5 colliders are added to the kept list, dead or
        // inactive entries are pruned, markers follow the list, and every 0.8 s a homing missile
        // goes to its first entry. No enemies nearby clears the list and hides the markers.
        Collider[] nearbyFuckersNow = Physics.OverlapSphere(playerTransform.position, 60f, enemyLayer);
        int nncLen = 0;

        if (nearbyFuckersNow.Length > 0) {
            for (nncLen = Mathf.Clamp(nearbyFuckersNow.Length, 0, 5); nncLen > 0; nncLen--) {
                int i = Mathf.Clamp(nearbyFuckersNow.Length, 0, 5) - nncLen;
                if (!nearbyFuckers.Contains(nearbyFuckersNow[i].transform)) {
                    nearbyFuckers.Add(nearbyFuckersNow[i].transform);
                }
            }

            if (nearbyFuckers.Count > 0 && nearbyFuckers != null) {

              
                for (int i = nearbyFuckers.Count - 1; i >= 0; i--) {
                    if (nearbyFuckers[i] == null || (nearbyFuckers[i].gameObject.activeSelf == false)) {
                        nearbyFuckers.Remove(nearbyFuckers[i]); // AT FIRST CLEAN UP THE LIST
                    }
                }

                if (nearbyFuckers.Count > 0 && nearbyFuckers != null){
                    PoolManager.Instance.UpdateMagnetPositions(nearbyFuckers);
                }

                if (Time.time > nextAutoMissileAvailable) {
                    nextAutoMissileAvailable = Time.time + autoMissileRate;

                if (nearbyFuckers != null && nearbyFuckers[0] != null && playerTransform != null) {
                    HomingMissile(playerTransform.position, nearbyFuckers[0]);
                }
                }

            } else {
                PoolManager.Instance.HideMarkers();
            }

        } else {
            nearbyFuckers.Clear();
            PoolManager.Instance.HideMarkers();
        }
    }

    /// <summary>
    /// Hands out circleLocations in turn: 0, then 60, and so on to 690, then back to 0.
    /// </summary>
    public int getCircleAngle() {
        int toret = currentLocation;
        currentLocation++;
        if (currentLocation >= circleLocations.Length) {
            currentLocation = 0;
        }
        return circleLocations[toret];
    }

}
