/*
 * Runs a stage as a series of enemy waves, where each wave is the prefab array of one WaveList
 * entry. Awake sizes the wave count, can shuffle the wave order, and sets up the spawn-position
 * mover. Start then picks the first wave from GeneralManager (a continued run or a chosen start),
 * sets up the border, reports hitpoint totals and calls FirstWave to arm the timers. Update polls
 * the clock and calls Spawn, which instantiates one prefab per spawnDelay. When a wave's prefabs
 * run out, Spawn calls NextWave, which advances, wraps in endless mode or leaves the index at the
 * end so Spawn can clear the stage. State passes between these calls through nextSpawnAt,
 * nextWaveAt, waveStarts and waveSpawnDone.
 */
using UnityEngine;

public class SpawnWavesMaster : MonoBehaviour
{
    /// <summary>
    /// Every spawned enemy copies this transform's position and rotation; Awake replaces it with
    /// the "spawnPos" object when a GameManager exists.
    /// </summary>
    public Transform spawnTarget;

    /// <summary>
    /// CirclePos on spawnTarget; NextPos is called before each spawn to move the target, and its
    /// radius comes from the radius field.
    /// </summary>
    private CirclePos spawnTargetScript;

    /// <summary>
    /// Set to waves.Length in Awake, so the initial value is overwritten.
    /// </summary>
    private int waveCount = 1;

    /// <summary>
    /// Number of prefabs to spawn in the current wave, reloaded from
    /// waves[currentWave].enemyPrefab.Length whenever a wave is armed.
    /// </summary>
    private int waveEnemyCount = 2;

    public float spawnDelay = 1f;

    public float waveDelay = 5f;

    /// <summary>
    /// Stays true until the first wave is armed, so firstWaveDelay is applied once and waveDelay
    /// afterwards.
    /// </summary>
    private bool firstWave = true;

    public float firstWaveDelay = 2f;

    /// <summary>
    /// One-based wave number, clamped to 1..waves.Length in Start before it is used as an index.
    /// </summary>
    private int startFromWave;

    public bool doShuffle;

    public WaveList[] waves;

    /// <summary>
    /// Zero-based index into waves; equals waveCount once a non-endless stage has run out of waves.
    /// </summary>
    private int currentWave;

    private int currentEnemyIndex; // cicle enemies group vs spawnpos

    /// <summary>
    /// Offset added to the displayed wave number, growing by waveCount on each endless lap; with 5
    /// waves, index 0 on the second lap shows as wave 6.
    /// </summary>
    private int endlessModeAdd;

    /// <summary>
    /// Time.time after which Update calls Spawn again.
    /// </summary>
    private float nextSpawnAt;

    /// <summary>
    /// Time.time before which Spawn does nothing, giving the pause between waves.
    /// </summary>
    private float nextWaveAt;

    /// <summary>
    /// Set after a wave's last prefab is spawned; the next Spawn first checks the alive-enemy count
    /// before starting the next wave.
    /// </summary>
    private bool waveSpawnDone;

    /// <summary>
    /// Running counter used only to name spawned objects.
    /// </summary>
    private int enemyID;

    /// <summary>
    /// Set when a wave is armed; the wave's first Spawn clears it after resetting wave HP, showing
    /// the banner and updating the border.
    /// </summary>
    private bool waveStarts;

    /// <summary>
    /// When true, arming a wave advances the SpawnRate pattern on this object.
    /// </summary>
    private bool changeSpawnPattern;

    /// <summary>
    /// When true, a new wave waits until no enemies are alive; when false, spawning goes on while
    /// enemies remain.
    /// </summary>
    public bool waitUntilWaveEnemiesKilled = false;

    public Border borders;

    public bool borderMoving;

    public int borderShrinkSpeed = 10;

    public int borderRadius = 210;

    /// <summary>
    /// Applied to the scene's ambient light in Awake on both exit paths.
    /// </summary>
    public Color sceneAmbient = new Vector4(0.6690609f, 0.6764706f, 0.5421713f, 1f);

    public int radius = 140;

    /// <summary>
    /// When true and no GameManager exists, the component only sets the ambient light and removes
    /// itself.
    /// </summary>
    public bool destroyIfGMMissing = true;

    private void Awake()
    {
        if (destroyIfGMMissing)
        {
            if (GameManager.Instance == null)
            {
                RenderSettings.ambientLight = sceneAmbient;
                // Removes only this component, and the return skips the setup that needs
                // GameManager and the spawnPos object.
                Destroy(this);
                return;
            }
        }

        waveCount = waves.Length;

        if (GameManager.Instance != null)
        {
            GameManager.Instance.SetTotalWaves(waveCount);
        }

        currentEnemyIndex = 0;
        currentWave = 0;

        // Shuffle enemy wave (optional)
        if (doShuffle) { ShuffleWaveOrder(); }

        if (GameManager.Instance != null)
        {
            spawnTarget = GameObject.Find("spawnPos").transform;
            spawnTargetScript = spawnTarget.gameObject.GetComponent<CirclePos>();
            spawnTargetScript.SetRadius(radius);
        }

        RenderSettings.ambientLight = sceneAmbient;
    }

    /// <summary>
    /// Fisher–Yates shuffle: position t swaps with a random position from t to the end, because the
    /// integer Random.Range excludes its maximum; with 3 waves, t=0 draws r from 0..2.
    /// </summary>
    private void ShuffleWaveOrder()
    {
        for (int t = 0; t < waves.Length; t++)
        {
            // Randomize one element
            WaveList tmp = waves[t];
            int r = Random.Range(t, waves.Length);
            waves[t] = waves[r];
            waves[r] = tmp;
        }
    }

    /// <summary>
    /// Runs after Awake. A continued run resumes from the saved wave and re-grants powerups,
    /// otherwise the chosen start wave is used, and ContinueDone is called in both cases.
    /// </summary>
    private void Start()
    {
        // Parameters
        if (GeneralManager.Instance != null)
        {
            if (GeneralManager.Instance.isContinueInProgress())
            {
                startFromWave = GeneralManager.Instance.getContinueWave();

                // Grant the recent powerups again, or a random one
                var recentPowerups = GeneralManager.Instance.getRecentPowerups();
                // A null list and an empty list both lead to one random powerup from
                // strArrayPowerups, falling back to "SHIELD" when that array is null or empty.
                if(recentPowerups != null)
                {
                    if (recentPowerups.Count > 0)
                    {
                        for (int i = 0; i < recentPowerups.Count; i++)
                        {
                            GameManager.Instance.PowerupPicked(recentPowerups[i], false);
                        }
                    }
                    else
                    {
                        string sPow = "SHIELD";
                        string[] arrStr = GeneralManager.Instance.strArrayPowerups();
                        if (arrStr != null && arrStr.Length > 0) { sPow = arrStr[Random.Range(0, arrStr.Length)]; };
                        MyDebug.Log("CONTINUE: granting player a " + sPow);
                        GameManager.Instance.PowerupPicked(sPow, true);
                    }
                }
                else // catch old version PlayerPrefs data
                {
                    string sPow = "SHIELD";
                    string[] arrStr = GeneralManager.Instance.strArrayPowerups();
                    if (arrStr != null && arrStr.Length > 0) { sPow = arrStr[Random.Range(0, arrStr.Length)]; };
                    MyDebug.Log("CONTINUE: granting player a " + sPow);
                    GameManager.Instance.PowerupPicked(sPow, true);
                }
            }
            else
            {
                startFromWave = GeneralManager.Instance.getStartWave();
            }

            GeneralManager.Instance.ContinueDone();
        }

        // Stage border size 
        if (GameManager.Instance != null)
        {
            borders = GameObject.Find("border").GetComponent<Border>();
            borders.SetShrinkSpeed(borderShrinkSpeed);
            borders.SetMoving(borderMoving);
            borders.SetRadius(borderRadius);
        }

        // Get start wave
        if (startFromWave > waves.Length)
        {
            startFromWave = waves.Length;
        }
        else if (startFromWave < 1)
        {
            startFromWave = 1;
        }

        if (GeneralManager.Instance)
        {
            // Current HP sums the waves from the zero-based start index onward, and the total
            // starts from wave 0; starting at wave 3 of 5 counts indices 2..4 as current.
            GeneralManager.Instance.SetupLevelHPCurrent(TotalHitpoints(startFromWave - 1));
            GeneralManager.Instance.SetupLevelHPTotal(TotalHitpoints(0));
        }

        FirstWave();
    }

    /// <summary>
    /// Sums Hitpoints.hp over waves from fromWave to the end. For each prefab it adds its own
    /// Hitpoints components and, for every SpawnRow and SpawnLine below it, the enemyType's
    /// hitpoints multiplied by that row's or line's count. It returns 0 when fromWave is past the
    /// last wave.
    /// </summary>
    private int TotalHitpoints(int fromWave)
    {
        if (fromWave >= waves.Length)
        {
            return 0;
        }

        int total = 0;

        int waveCalc;

        for (int i = fromWave; i < waves.Length; i++)
        {
            for (int e = 0; e < waves[i].enemyPrefab.Length; e++)
            {
                GameObject ene = waves[i].enemyPrefab[e];

                if (ene != null)
                {
                    // enemies under mother
                    total += getChildrenHP(ene.transform);

                    // drilled rows
                    SpawnRow[] sprs = ene.transform.GetComponentsInChildren<SpawnRow>();
                    if (sprs != null)
                    {
                        foreach (SpawnRow spr in sprs)
                        {
                            waveCalc = 0;

                            var rowEnemy = spr.enemyType;

                            if (rowEnemy != null)
                            {
                                waveCalc += getChildrenHP(rowEnemy.transform);
                            }
                            // Example: a row whose enemyType totals 3 hp with count 5 adds 15.
                            waveCalc *= spr.count;
                            total += waveCalc;
                        }
                    }

                    // drilled lines
                    SpawnLine[] spls = ene.transform.GetComponentsInChildren<SpawnLine>();
                    if (spls != null)
                    {
                        foreach (SpawnLine spl in spls)
                        {
                            waveCalc = 0;

                            var lineEnemy = spl.enemyType;

                            if (lineEnemy != null)
                            {
                                waveCalc += getChildrenHP(lineEnemy.transform);
                            }
                            waveCalc *= spl.count;
                            total += waveCalc;
                        }
                    }
                } else
                {
                    MyDebug.Log("WARNING: *NO ENEMY SPECIFIED* -" + i);
                }
            }
        }

        return total;
    }

    /// <summary>
    /// GetComponentsInChildren includes the mother object itself, so its own Hitpoints counts along
    /// with those of its descendants.
    /// </summary>
    private int getChildrenHP(Transform mother)
    {
        int ret = 0;
        Hitpoints[] childHitpoints = mother.GetComponentsInChildren<Hitpoints>();
        if (childHitpoints != null)
        {
            foreach (Hitpoints hp in childHitpoints)
            {
                ret += hp.hp;
            }
        }
        else
        {
            MyDebug.Log("WARNING: *NO HITPOINTS FOUND* -" + mother.gameObject.name);
        }
        return ret;
    }

    /// <summary>
    /// Spawn is called every frame once nextSpawnAt has passed, and it handles wave pauses and the
    /// end of the stage itself.
    /// </summary>
    private void Update()
    {
        // check/quit if we're done
        if (currentWave > waveCount || GameManager.Instance.isGameOver())
        {
            return;
        }

        // keep checking timing to see when to deploy the next ship
        if (Time.time > nextSpawnAt)
        {
            Spawn();
        }
    }

    /// <summary>
    /// Checks its gates in order: the wave pause, the end-of-wave wait, running out of waves, and
    /// running out of prefabs. After that it shows the banner once per wave and spawns one enemy.
    /// </summary>
    private void Spawn()
    {
        // wave interval etc
        if (Time.time < nextWaveAt)
        {
            return;
        }

        // if wave was spawned, wait for all enemies to be killed
        if (waveSpawnDone)
        {
            // With enemies still alive and no waiting, the flag is cleared and the code falls
            // through to spawn the next wave's first enemy in this same call.
            if (GameManager.Instance.getAliveEnemyCount() > 0)
            {
                if (waitUntilWaveEnemiesKilled)
                {
                    return;
                }
                else
                {
                    waveSpawnDone = false;
                }
            }
            else
            {
                Debug.Log("<color=#00FF66>All this wave enemies killed. Next wave starts in " + waveDelay + "s</color>");

                // In waiting mode, the wave delay restarts from the moment the last enemy dies,
                // replacing the time NextWave set. The return means spawning resumes on a later
                // call.
                if (waitUntilWaveEnemiesKilled)
                {
                    nextWaveAt = Time.time + waveDelay;
                    borders.TaaksePoistu();
                    GameManager.Instance.WaveDone();
                }

                waveSpawnDone = false;
                return;
            }
        }

        // No more waves? Continue till the last enemy is dead - then finish
        if (currentWave >= waveCount)
        {
            MyDebug.Log("No more waves defined.");

            if (!GameManager.Instance.isGameOver() && GameManager.Instance.getAliveEnemyCount() < 1)
            {
                GameManager.Instance.StageClear();
            }

            return;
        }

        // No more enemy prefabs to spawn?
        if (currentEnemyIndex >= waves[currentWave].enemyPrefab.Length)
        {
            Debug.Log("No more enemyPrefabs defined for this wave.");
            return;
        }

        // Wave start info
        if (waveStarts)
        {
            GeneralManager.Instance.SetupWaveHPCurrent(0);
            GeneralManager.Instance.SetupWaveHPTotal(0);

            // First/Final Wave boss info for GameManager
            int currentWaveno = currentWave + 1 + endlessModeAdd;

            if (GeneralManager.Instance.wasContinueJustUsed())
            {
                // The final-wave banner appears only when the number reaches waveCount and the
                // stage is not endless.
                if (currentWaveno < waveCount || GameManager.Instance.isEndlessStage())
                {
                    GameManager.Instance.SetFinalWave(false);
                    GameManager.Instance.WriteInfo("RESTARTING\n* WAVE " + currentWaveno + " *");
                }
                else
                {
                    GameManager.Instance.SetFinalWave(true);
                    GameManager.Instance.WriteInfo("RESTARTING\n* FINAL WAVE *");
                    GameManager.Instance.SliderFX();
                }
            }
            else
            {
                if (currentWaveno < waveCount || GameManager.Instance.isEndlessStage())
                {
                    GameManager.Instance.SetFinalWave(false);
                    GameManager.Instance.WriteInfo("* WAVE " + currentWaveno + " *");
                }
                else
                {
                    GameManager.Instance.SetFinalWave(true);
                    GameManager.Instance.WriteInfo("* FINAL WAVE *");
                    GameManager.Instance.SliderFX();
                }
            }
            

            GameManager.Instance.setBoss(null);

            GameManager.Instance.SetCurrentWave(currentWaveno);

            waveStarts = false;

            borders.UpdateCircle();
        }

        // Incremented before use, so the first enemy is named with ID 1.
        enemyID++;

        // next spawnPos / ideal cicle point
        spawnTargetScript.NextPos();

        // spawn new enemy unit by wave index
        GameObject go = Instantiate(waves[currentWave].enemyPrefab[currentEnemyIndex], spawnTarget.position, spawnTarget.rotation);
        string nam = waves[currentWave].enemyPrefab[currentEnemyIndex].name;
        // Example name: "enemy_ID1__0 _Tank" for the first prefab of a wave whose asset is named
        // Tank.
        go.name = "enemy_ID" + enemyID + "__" + currentEnemyIndex + " _" + nam;

        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.Tick();
        }

        GameManager.Instance.AddEnemyTarget(go);

        currentEnemyIndex++;

        nextSpawnAt = Time.time + spawnDelay;

        // No more enemies to spawn in this wave
        if (currentEnemyIndex >= waveEnemyCount)
        {
            waveSpawnDone = true;
            NextWave();
            return;
        }
    }

    /// <summary>
    /// Converts the one-based startFromWave to an index and arms that wave with firstWaveDelay,
    /// since firstWave is still true here.
    /// </summary>
    private void FirstWave()
    {
        currentWave = startFromWave - 1;
        if (currentWave < 0)
        {
            currentWave = 0;
        }

        currentEnemyIndex = 0;

        waveEnemyCount = waves[currentWave].enemyPrefab.Length; // careful with spawn patterns...

        // Not enough waves defined
        if (currentWave >= waveCount)
        {
            Debug.Log("Not enough waves defined.");
            return;
        }

        waveStarts = true;

        if (firstWave)
        {
            firstWave = false;
            nextWaveAt = Time.time + firstWaveDelay;
        }
        else
        {
            nextWaveAt = Time.time + waveDelay;
        }

        // Change spawn pattern?
        if (changeSpawnPattern)
        {
            base.GetComponent<SpawnRate>().NextPattern();
        }

        nextSpawnAt = Time.time + spawnDelay;
    }

    /// <summary>
    /// Advances to the next wave. Past the end it either wraps to 0 in endless mode, adding
    /// waveCount to the display offset, or returns with currentWave equal to waveCount, which Spawn
    /// treats as the end of the stage.
    /// </summary>
    private void NextWave()
    {
        currentEnemyIndex = 0;

        currentWave++;

        if (currentWave >= waveCount)
        {
            if (GameManager.Instance.isEndlessStage())
            {
                MyDebug.Log("Lets go endless -->");
                currentWave = 0;
                endlessModeAdd += waveCount; 
            }
            else
            {
                MyDebug.Log("No more waves defined.");
                return;
            }            
        }

        waveEnemyCount = waves[currentWave].enemyPrefab.Length; // change this for patterns/drills...

        waveStarts = true;

        // FirstWave has already cleared firstWave, so this normally takes the waveDelay branch.
        if (firstWave)
        {
            firstWave = false;
            nextWaveAt = Time.time + firstWaveDelay;
        }
        else
        {
            nextWaveAt = Time.time + waveDelay;
        }

        // Change spawn pattern?
        if (changeSpawnPattern)
        {
            base.GetComponent<SpawnRate>().NextPattern();
        }

        nextSpawnAt = Time.time + spawnDelay;
    }
}
