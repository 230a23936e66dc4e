/*
 * Singleton that tracks play statistics (waves, stage clears, kills, powerups used, deaths), the
 * stage lists of two seasons, and which vehicles and powerups have been earned against thresholds
 * set in the Inspector. Awake builds default stage lists. Start merges saved counters from
 * PlayerPrefs, rebuilds unlock flags, validates stages and recomputes unlocks. During play,
 * gameplay code reports events through AddKill, WaveDone, PlayerDeath and similar methods;
 * GameOver then checks achievements, adds newly earned powerups, shows the queued unlock notices
 * and saves. Saving and loading merge by keeping the larger of the in-memory and stored value, and
 * the current stage index lives in the "StageIndex" preference that most stage methods read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The order of powerupData and vehicleData, as set in the Inspector, defines the integer ids used
/// by getPowerupName, getPowerupIcon(int), isHeliUnlocked, BrowseHeli and the other index-based
/// methods. Reordering those arrays changes which entry each stored id or chosenHeli value refers
/// to.
/// </summary>
public class GeneralManager : MonoBehaviour
{
	public static GeneralManager Instance = null; //Static instance of GeneralManager which allows it to be accessed by any other script.
	
	/// <summary>
	/// One powerup definition. powerupName is the key matched against PowerupData.myName in
	/// powerupPool and against the name tags passed to InstantiatePowerup, getPowerupAudio and
	/// getPowerupIcon. unlockType picks which cumulative counter is compared with unlockStep, and
	/// unlockOverride bypasses that comparison.
	/// </summary>
	[System.Serializable]
	public class PowerupList
	{
		public string powerupName;
		public Sprite powerupIcon;
        public AudioClip powerupAudio;
        public UnlockType unlockType;
		/// <summary>
		/// Threshold compared with &gt;= against the counter chosen by unlockType; for example,
		/// waveCount with unlockStep 20 qualifies once cumulativeWaveCount reaches 20.
		/// </summary>
		public int unlockStep = 1;
		public bool unlockOverride = false;
		public GameObject prefab;
	}

    /// <summary>
    /// One vehicle definition using the same threshold scheme as PowerupList. Unlike powerups, a
    /// vehicle's unlocked state is never stored: isHeliUnlocked derives it on each call from the
    /// counters or unlockOverride, and prefab is what getPlayerPrefab hands out for chosenHeli.
    /// </summary>
    [System.Serializable]
    public class VehicleList
    {
        public string vehicleName;
        public Sprite vehicleIcon;
        public GameObject prefab;
        public UnlockType unlockType;
        public int unlockStep = 1;
        public bool unlockOverride = false;
    }

    public PowerupList[] powerupData;

    public VehicleList[] vehicleData;

    /// <summary>
    /// Lifetime counters, raised one at a time by AddKill, WaveDone, PlayerDeath, StageClear and
    /// PowerupUsed, but not while StageIndex is 0. They are persisted under the HeliSaves keys and
    /// the MySaves bundle, and they drive every unlock check.
    /// </summary>
    public int cumulativeWaveCount = 0;
    public int cumulativeDeathCount = 0;
    public int cumulativeStageCount = 0;
    public int cumulativeKillCount = 0;
    public int cumulativePowerupCount = 0;

    /// <summary>
    /// Zero selects season one (stageList, highestStageSeason[0]); any value of one or more selects
    /// stageList2 in the list-based methods. Start clamps it to 0..9, and strSeasonID shows it
    /// one-based.
    /// </summary>
    public int seasonID = 1;

    /// <summary>
    /// Names of powerups and vehicles newly unlocked during the current run, shown one by one by
    /// Ilmoittelut at game over. Bulk unlock paths replace it with an empty list so restored
    /// progress does not produce notices.
    /// </summary>
    private List<string> thisRoundUnlocks = new List<string>();
    /// <summary>
    /// Vehicle names already unlocked when a run started; UnlockHeli does not queue a notice for
    /// names in this list.
    /// </summary>
    private List<string> previousUnlocks = new List<string>();

    /// <summary>
    /// Season one's stages: index 0 is the intro and indices 1..100 are missions, so a stage's
    /// index equals its mission number.
    /// </summary>
    public List<StageData> stageList = new List<StageData>();
    /// <summary>
    /// Season two's stages, with the same layout as stageList but with MISSION 1 unlocked from the
    /// start.
    /// </summary>
    public List<StageData> stageList2 = new List<StageData>();
    [SerializeField]
    private int highestStage = 0;
    [SerializeField]
    private int highestCompletedStage = 0;
    /// <summary>
    /// Highest unlocked stage index per season, persisted under HeliSaves7 and HeliSaves8. Season
    /// two starts at 1 because its first mission is unlocked by CreateStages, and RestoreUnlocks
    /// marks every index up to these values as unlocked.
    /// </summary>
    private int[] highestStageSeason = new int[2] { 0, 1 };
    /// <summary>
    /// Highest completed stage per season. It is raised only by UpdateSaveSystem and reset by
    /// HardReset.
    /// </summary>
    private int[] highestCompletedStageSeason = new int[2] { 0, 0 };
    /// <summary>
    /// True while the Ilmoittelut coroutine is showing notices; Retry refuses to act while it is
    /// set.
    /// </summary>
    private bool ilmoittelutBusy = false;

    /// <summary>
    /// Stage index recorded by NowPlayingStage; only StageClear reads it, while the other counters
    /// check the StageIndex preference instead.
    /// </summary>
    private int nowPlayingStageIndex = 0;

    /// <summary>
    /// Index into vehicleData for the selected vehicle, changed by BrowseHeli and by UnlockHeli
    /// when it notifies.
    /// </summary>
    private int chosenHeli = 0;

    /// <summary>
    /// Powerups the player has unlocked, holding at most one entry per name because
    /// AddItemToPowerupPool checks for duplicates; GameStart shuffles its order for each run.
    /// </summary>
    public List<PowerupData> powerupPool = new List<PowerupData>();
    /// <summary>
    /// Fixed set of six powerups handed out when StageIndex is 0, built and shuffled by
    /// CreateTutorialPool.
    /// </summary>
    public List<PowerupData> tutorialPool = new List<PowerupData>();

    /// <summary>
    /// Cursor for GetNextPowerup, shared by both pools. Because GetNextPowerup increments before
    /// reading, the first call after GameStart returns index 1 of a pool with two or more entries.
    /// </summary>
    private int currentPowerupIndex = 0;

    public MenuPhase menuPhase;

    /// <summary>
    /// Orthographic size applied by CameraZoom; ToggleOrthoSize cycles it through 125, 155 and 185,
    /// and a saved value is clamped into 125..185 on Start.
    /// </summary>
    public float cameraOrtho = 185f;

    /// <summary>
    /// First wave for a run, kept in 1..30 when changed through BrowseStartWave.
    /// </summary>
    private int startWave = 1;

    /// <summary>
    /// Set by Continue after its scene load and cleared by WaveDone, GoTo and Retry, so it is true
    /// only between a continue and the end of the next wave or navigation.
    /// </summary>
    private bool wasContinueUsed = false;

    /// <summary>
    /// While true, entering MenuPhase.Game replays continueWave and totalWaveCount into
    /// GameManager; ContinueDone clears it.
    /// </summary>
    private bool continueInProgress = false;
    /// <summary>
    /// Continues spent in the current attempt, reset by Retry through ResetContinueCount and
    /// compared against maxContinues or maxCredits.
    /// </summary>
    private int continuesUsed = 0;
    private int continueWave = 1;
    /// <summary>
    /// Wave position captured by Continue so the reloaded scene can restore it.
    /// </summary>
    private int totalWaveCount = 10;
    /// <summary>
    /// Continue allowance without the remove-ads purchase; with it, maxCredits applies instead.
    /// </summary>
    private int maxContinues = 3;
    private int maxCredits = 5;

    /// <summary>
    /// Powerup names handed to Continue, kept as the same list reference and returned by
    /// getRecentPowerups after the reload.
    /// </summary>
    private List<string> recentPowerups = new List<string>();

    /// <summary>
    /// Purchase handler that BuyNonConsumable, RestorePurchases, getNameString and getPriceString
    /// forward to.
    /// </summary>
    public Purchaser myPurchase;

    /// <summary>
    /// Flag that OpenSeasonMenu sets and isSeasonMenuOpen reads back; nothing else in this class
    /// acts on it.
    /// </summary>
    private bool seasonMenuOpen = false;

    public Sprite dashIcon;

    /// <summary>
    /// Copies the single-value highestStage and highestCompletedStage into season one's slots when
    /// those are larger, so both forms agree after Load; season two's slots are untouched.
    /// </summary>
    private void UpdateSaveSystem()
    {
        if (highestStageSeason[0] < highestStage)
        {
            highestStageSeason[0] = highestStage;
        }
        if (highestCompletedStageSeason[0] < highestCompletedStage)
        {
            highestCompletedStageSeason[0] = highestCompletedStage;
        }
    }

    /// <summary>
    /// Display form of the season, one-based: seasonID 0 gives "1".
    /// </summary>
    public string strSeasonID()
    {
        return (seasonID+1).ToString();
    }

    /// <summary>
    /// Returns the stored per-season value rather than scanning the stage list; UnlockNextStage,
    /// Load and UpdateHighestStageStatus keep it current.
    /// </summary>
    public int getHighestStage()
    {
        return highestStageSeason[seasonID];
    }

    public int getHighestStage(int sid)
    {
        return highestStageSeason[sid];
    }

    /// <summary>
    /// Relies on chosenHeli being a valid vehicleData index, which BrowseHeli keeps by wrapping.
    /// </summary>
    public GameObject getPlayerPrefab()
    {
        return vehicleData[chosenHeli].prefab;
    }

    /// <summary>
    /// Records the new phase. Entering Game aborts any pending SpawnOnDisable spawns, replays saved
    /// wave progress if a continue is pending, and reapplies the camera zoom; other phases are only
    /// stored.
    /// </summary>
    public void ChangeMenu (MenuPhase to)
    {
        menuPhase = to;

        switch (menuPhase)
        {
            case MenuPhase.Game:
                CancelSpawn();
                if (continueInProgress)
                {
                    GameManager.Instance.RestorePreviousWaveProgress(continueWave, totalWaveCount);                    
                }
                FindAndUpdateCamera();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds every active SpawnOnDisable in the scene and calls Abort on each. This runs before
    /// Retry, Continue and game-phase entry so spawns queued by the old scene do not fire.
    /// </summary>
    private void CancelSpawn()
    {
        SpawnOnDisable[] spawner = FindObjectsOfType<SpawnOnDisable>();
        if (spawner.Length > 0)
        {
            foreach (var item in spawner)
            {
                item.Abort();
            }
        }
    }

    public bool isGamePhase()
    {
        if (menuPhase == MenuPhase.Game)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Polled every frame from Update. The same Cancel press means back, pause, resume or quit
    /// depending on menuPhase. Options and Vehicle only log, and this method never changes
    /// menuPhase itself.
    /// </summary>
    private void CancelButton()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            switch (menuPhase)
            {
                case MenuPhase.Options:
                    Debug.Log("cancel was pressed to go back from Options");
                    break;
                case MenuPhase.Vehicle:
                    Debug.Log("cancel was pressed to go back from Vehicle Select");
                    break;
                case MenuPhase.Stage:
                    Debug.Log("cancel was pressed to go back from Stage Select");
                    MySceneLoader.LoadLevel("title");
                    break;
                case MenuPhase.Game:
                    //pause game
                    if (GameManager.Instance != null)
                    {
                        // Pausing and resuming both go through PauseToggle, so the Game and Paused
                        // branches differ only in their log text.
                        GameManager.Instance.PauseToggle();
                    }
                    Debug.Log("cancel was pressed to Pause");
                    break;
                case MenuPhase.Paused:
                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.PauseToggle();
                    }
                    Debug.Log("cancel was pressed to Resume");
                    break;
                case MenuPhase.Title:
                    Debug.Log("cancel was pressed to QUIT");
                    MySceneLoader.LoadLevel("exit");
                    break;
                default:
                    Debug.Log("cancel was pressed with no consequenses");
                    break;
            }
            
        }
    }

    /// <summary>
    /// Names in Inspector order, so position i matches getPowerupName(i) and getPowerupIcon(i).
    /// </summary>
    public string[] getPowerupList()
    {
        string[] list = new string[powerupData.Length];
        for (int i = 0; i < powerupData.Length; i++)
        {
            list[i] = powerupData[i].powerupName;
        }
        return list;
    }

    /// <summary>
    /// Out-of-range ids, including negatives, return "?" instead of throwing.
    /// </summary>
    public string getPowerupName(int id)
    {
        if (id >= 0 && id < powerupData.Length)
        {
            return powerupData[id].powerupName;
        }
        return "?";
    }

    /// <summary>
    /// Spawns the prefab of the first entry whose name matches exactly; an unknown name spawns
    /// nothing.
    /// </summary>
    public void InstantiatePowerup (string nameTag, Vector3 pos, Quaternion rot)
    {
        foreach (var item in powerupData)
        {
            if (item.powerupName == nameTag)
            {
                Instantiate(item.prefab, pos, rot);
                break;
            }
        }
    }

    /// <summary>
    /// Returns null when no entry has the given name.
    /// </summary>
    public AudioClip getPowerupAudio(string nameTag)
    {
        foreach (var item in powerupData)
        {
            if (item.powerupName == nameTag)
            {
                return item.powerupAudio;
            }
        }
        return null;
    }

    /// <summary>
    /// Name lookup; returns null when nothing matches, as Ilmoittelut can ask for names that belong
    /// to vehicles.
    /// </summary>
    public Sprite getPowerupIcon(string nameTag)
    {
        foreach (var item in powerupData)
        {
            if (item.powerupName == nameTag)
            {
                return item.powerupIcon;
            }
        }
        return null;
    }

    public Sprite getDashIcon()
    {
        return dashIcon;
    }

    /// <summary>
    /// Index overload; out-of-range ids return null.
    /// </summary>
    public Sprite getPowerupIcon(int id)
    {
        if (id >= 0 && id < powerupData.Length)
        {
            return powerupData[id].powerupIcon;
        }
        return null;
    }

    /// <summary>
    /// Sets up the singleton; Destroy takes effect at the end of the frame, so a duplicate still
    /// runs the lines after this check before it is removed.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)   //Check if instance already exists
        {
            Instance = this;    //if not, set instance to this
        }
        else if (Instance != this)  //If instance already exists and it's not this:
        {
            Debug.Log("<color=#ff8800>Removing extra GeneralManager</color>");
            Destroy(gameObject);    //Then destroy this. This enforces singleton status.
        }
        // Builds default stage lists before Start, so Load and RestoreUnlocks have entries to mark
        // unlocked.
        CreateStages();
        DontDestroyOnLoad(gameObject);  //keep through level changes
    }

    /// <summary>
    /// The order matters. Load merges saved counters and unlocks stages up to the saved highs. The
    /// ValidateStages calls then mark stages before each unlocked one as completed.
    /// UpdateSaveSystem aligns the season-one highs, and the unlock checks run with notify false so
    /// no vehicle notice is queued at launch.
    /// </summary>
    void Start ()
    {
        seasonID = Mathf.Clamp(seasonID, 0, 9);
        Application.targetFrameRate = 60;
        Load();
        ValidateStages();
        ValidateStages2();
        UpdateSaveSystem();
        CheckHeliUnlocks(false);
        CheckPowerupUnlocks();
        CreateTutorialPool();
        // A saved value outside the zoom range is pulled back in; for example, 200 becomes 185.
        if (PlayerPrefs.HasKey("CameraOrtho"))
        {
            cameraOrtho = PlayerPrefs.GetFloat("CameraOrtho");
            cameraOrtho = Mathf.Clamp(cameraOrtho, 125f, 185f);
        }
        // Reapplies the remove-ads purchase to the ad manager on every launch, based only on the
        // presence of the RemoveAdsPurchased key.
        if (isRemoveAdsIAPPurchased() && MainosManager.Instance != null)
        {
            MainosManager.Instance.RestoreRemoveAdsIAP();
        }
    }

    //reset things here that need to be reset when starting a new game
    public void GameStart()
    {
        // Shuffles the pool and resets the cursor so each run hands out powerups in a new order,
        // then starts an empty notice list for this run.
        ShufflePowerupList();
        currentPowerupIndex = 0;
        thisRoundUnlocks = new List<string>();
        // Records vehicles that are already unlocked, so UnlockHeli only announces vehicles that
        // become unlocked during this run.
        if (vehicleData != null && vehicleData.Length > 0)
        {
            for (int i = 0; i < vehicleData.Length; i++)
            {
                if (isHeliUnlocked(i))
                {
                    if (!previousUnlocks.Contains(vehicleData[i].vehicleName))
                    {
                        Debug.Log("Adding to unlocked helis: " + vehicleData[i].vehicleName);
                        previousUnlocks.Add(vehicleData[i].vehicleName);
                    }
                }
            }
        }
        // Reapplies the stored quality level without advancing it.
        CheckQualitySetting();
    }

    /// <summary>
    /// Counts a kill unless StageIndex is 0.
    /// </summary>
    public void AddKill()
    {
        if (getCurrentStageIndex() == 0) //tutorial doesn't count
        {
            return;
        }
        cumulativeKillCount++;
    }

    /// <summary>
    /// Counts a powerup use unless StageIndex is 0.
    /// </summary>
    public void PowerupUsed()
    {
        if (getCurrentStageIndex() == 0) //tutorial doesn't count
        {
            return;
        }
        cumulativePowerupCount++;
    }

    public void WaveDone()
    {
        // Cleared before the tutorial check, so finishing any wave, even in the tutorial, ends the
        // just-continued state.
        wasContinueUsed = false;
        if (getCurrentStageIndex() == 0) //tutorial doesn't count
        {
            return;
        }
        cumulativeWaveCount++;
    }
    /// <summary>
    /// Counts a death unless StageIndex is 0.
    /// </summary>
    public void PlayerDeath()
    {
        if (getCurrentStageIndex() != 0) //tutorial doesn't count
        {
            cumulativeDeathCount++;
        }
    }

    public void StageClear()
    {
        // Uses nowPlayingStageIndex rather than StageIndex, so the tutorial check depends on
        // NowPlayingStage having been called. GameOver runs whether or not the clear was counted.
        if (nowPlayingStageIndex != 0) //tutorial doesn't count
        {
            cumulativeStageCount++;
        }
        GameOver();
    }

    /// <summary>
    /// Achievements are checked against the counters first. Powerup unlocks are then added, filling
    /// thisRoundUnlocks before the notice coroutine copies it. Save and SaveToCloud run immediately
    /// while the coroutine continues over later frames. Without ObjectPooler.current, no notices
    /// are shown and GameOverInfo is not called from here.
    /// </summary>
    public void GameOver()
    {
        //Check Achievements first
        CheckAchievements();
        CheckPowerupUnlocks();
        if (ObjectPooler.current != null)
        {
            StartCoroutine(Ilmoittelut());
        }
        Save();
        SaveToCloud();
    }

    /// <summary>
    /// Each condition reports 100 percent progress every time GameOver runs after the threshold is
    /// passed: over 999 waves, kills, powerups used or deaths; 30 or more unlocked powerups; 500 or
    /// more wins; and a highest unlocked stage of 100 or more in the current season.
    /// </summary>
    private void CheckAchievements()
    {
        if (GPManager.Instance != null)
        {
            if (getWaveCount() > 999)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_WAVES", 100.0f);
            }
            if (getKillCount() > 999)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_KILLS", 100.0f);
            }
            if (getPowerupCount() > 999)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_POWERUPS_USED", 100.0f);
            }
            if (powerupPool.Count > 29)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_POWERUPS_UNLOCKED", 100.0f);
            }
            if (getDeathCount() > 999)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_DEATHS", 100.0f);
            }
            if (getStageCount() > 499)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_WINS", 100.0f);
            }
            if (getHighestStageUnlocked() > 99)
            {
                GPManager.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_HIGHEST_STAGE", 100.0f);
            }
        }
    }

    /// <summary>
    /// Shows each queued unlock for about 2.5 seconds: 2 seconds of text, a wait of 2.3 seconds,
    /// then 0.2 seconds of clearing. For example, three unlocks delay GameOverInfo by 7.5 seconds,
    /// and with no unlocks it waits 1 second.
    /// </summary>
    private IEnumerator Ilmoittelut()
    {
        ilmoittelutBusy = true;

        // Iterates over a copy, so names added to thisRoundUnlocks during the waits cannot
        // invalidate the foreach enumerator.
        List<string> copyList = new List<string>(thisRoundUnlocks);

        if (copyList != null && copyList.Count > 0 && ObjectPooler.current != null)
        {
            foreach (var item in copyList)
            {
                ObjectPooler.current.Write("\"" + item + "\"\n" + "UNLOCKED!", getPowerupIcon(item), 2f);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.ItemUnlocked();
                }
                yield return new WaitForSeconds(2.3f);
                // Writing an empty message clears the previous notice before the next one appears.
                ObjectPooler.current.Write(string.Empty, null, 0.2f);
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        // Runs only after every notice has finished, so the game-over info never overlaps an
        // unlock message.
        GameManager.Instance.GameOverInfo();

        ilmoittelutBusy = false;
    }

    public bool isBusy()
    {
        return ilmoittelutBusy;
    }

    /// <summary>
    /// Rebuilding discards all unlocked and completed flags, which is why HardReset calls it. Both
    /// lists end with 101 entries, and index x is named "MISSION x" for x of 1 or more.
    /// </summary>
    private void CreateStages()
    {
        // intro, stage1, stage2,....
        stageList = new List<StageData>();
        // The intro is unlocked from the start in both seasons.
        stageList.Add(new StageData("INTRO", true));
        for (int x = 1; x < 101; x++)
        {
            stageList.Add(new StageData("MISSION " + x, false));
        }

        stageList2 = new List<StageData>();
        stageList2.Add(new StageData("INTRO", true));
        //unlock 2nd stage in season2
        stageList2.Add(new StageData("MISSION 1", true));
        for (int x = 2; x < 101; x++)
        {
            stageList2.Add(new StageData("MISSION " + x, false));
        }
    }

    /// <summary>
    /// Skipped until the tutorial is done, meaning season one's MISSION 1 is unlocked. The method
    /// pads the list to 101 entries, then marks as completed every stage whose next stage is
    /// unlocked; for example, unlocked stages 0..5 make stages 0..4 completed. Save runs only if
    /// something changed.
    /// </summary>
    private void ValidateStages()
    {
        if (!isTutorialDone())
        {
            return;
        }

        //stage number is updated, insert new item.
        bool modified = false;
        // CreateStages already builds 101 entries, so padding happens only when the list is
        // shorter.
        if (stageList.Count<101)
        {
            int start = stageList.Count;
            int amount = 101 - stageList.Count;
            int info = 0;
            if (amount > 0) //add stages
            {
                info = start+1;
                modified = true;
                
                for (int t = 0; t < amount; t++)
                {
                    stageList.Add(new StageData("MISSION " + info, false));
                    info++;
                }
            }
            
        }

        // Completed flags are not saved by Save, so this pass is what rebuilds them from the
        // unlocked flags that RestoreUnlocks restores.
        for (int t = 0; t < stageList.Count; t++) //validate previous Season1 status
        {
            int after = t + 1;
            if (after >= stageList.Count)
            { //the last stage has no next stage to validate against
                continue;
            }
            if (stageList[after] != null && stageList[t] != null && stageList[after].unlocked && !stageList[t].completed)
            {
                stageList[t].completed = true;
                modified = true;
            }
            
        }
        if (modified)
        {
            Save();
        }
    }

    /// <summary>
    /// Same padding and completion pass as ValidateStages, for season two and without the tutorial
    /// check. Because MISSION 1 is unlocked there from the start, the intro at index 0 is marked
    /// completed on the first run.
    /// </summary>
    private void ValidateStages2()
    {
        bool modified = false;
        if (stageList2.Count < 101)
        {
            int start = stageList2.Count;
            int amount = 101 - stageList2.Count;
            int info = 0;
            if (amount > 0) //add stages
            {
                info = start + 1;
                modified = true;

                for (int t = 0; t < amount; t++)
                {
                    stageList2.Add(new StageData("MISSION " + info, false));
                    info++;
                }
            }

        }

        for (int t = 0; t < stageList2.Count; t++) //validate previous Season2 status
        {
            int after = t + 1;
            if (after >= stageList2.Count)
            { //the last stage has no next stage to validate against
                continue;
            }
            if (stageList2[after] != null && stageList2[t] != null && stageList2[after].unlocked && !stageList2[t].completed)
            {
                stageList2[t].completed = true;
                modified = true;
            }

        }
        if (modified)
        {
            Save();
        }
    }

    /// <summary>
    /// Does not change whether the vehicle counts as unlocked, since isHeliUnlocked derives that.
    /// With notify set, and the vehicle not in previousUnlocks, it queues a notice, sets
    /// HeliWasUnlocked so Retry returns to the stage list, and selects the vehicle.
    /// </summary>
    public void UnlockHeli (int heliid, bool notify)
    {

        if (notify && heliid < vehicleData.Length && !previousUnlocks.Contains(vehicleData[heliid].vehicleName))
        {
            thisRoundUnlocks.Add(vehicleData[heliid].vehicleName);
            PlayerPrefs.SetInt("HeliWasUnlocked", 1);
            chosenHeli = heliid;
        }
    }

    /// <summary>
    /// Sets the override on every vehicle; isHeliUnlocked checks the override first.
    /// </summary>
    public void UnlockHelis()
    {
        for (int i = 0; i < vehicleData.Length; i++)
        {
            vehicleData[i].unlockOverride = true;
        }
    }

    /// <summary>
    /// Sets every powerup's override and adds all of them to the pool; names not already there are
    /// queued as notices for this run.
    /// </summary>
    public void UnlockPowerups()
    {
        for (int i = 0; i < powerupData.Length; i++)
        {
            powerupData[i].unlockOverride = true;
        }
        DebugAddAllPowerups();
    }

    /// <summary>
    /// Marks every stage in both seasons unlocked, but not completed, then recomputes the
    /// per-season highs from the lists.
    /// </summary>
    public void UnlockStages()
    {
        foreach (var item in stageList)
        {
            if (item.unlocked != true)
            {
                Debug.Log("CHEAT: <color=#00FF00>Unlock stage: </color>" + item.myName);
                item.unlocked = true;
            }
        }
        foreach(var item in stageList2)
        {
            if (item.unlocked != true)
            {
                item.unlocked = true;
            }
        }
        UpdateHighestStageStatus();
    }

    /// <summary>
    /// Temporarily switches seasonID so getHighestStageUnlocked scans each list in turn, then
    /// restores it. The values are overwritten, not maxed; for example, season one unlocked through
    /// index 12 sets highestStageSeason[0] to 12.
    /// </summary>
    public void UpdateHighestStageStatus()
    {
        int original = seasonID;
        seasonID = 0;
        highestStageSeason[0] = getHighestStageUnlocked();
        seasonID = 1;
        highestStageSeason[1] = getHighestStageUnlocked();

        seasonID = original;
    }

    /// <summary>
    /// Raises the wave counter to an externally supplied total and rechecks unlocks; a total that
    /// is not larger than the current count changes nothing.
    /// </summary>
    public void UnlockWavesUntil(int lbCount)
    {
        if (cumulativeWaveCount >= lbCount)
        { //if cumulative count already bigger than what's in the leaderboard, skip
            return;
        }
        // Unlock notices produced by the rechecks below are discarded afterwards, so they are
        // never announced.
        cumulativeWaveCount = lbCount;
        CheckHeliUnlocks(false);
        CheckPowerupUnlocks();
        thisRoundUnlocks = new List<string>(); //can't use same unlocks multiple times
    }

    /// <summary>
    /// Season one only. Id 0 and out-of-range ids return early. Otherwise stages 0..id become
    /// completed and unlocked, and the next stage is unlocked and selected; for example, id 5
    /// completes 0..5, unlocks 6 and sets StageIndex to 6, while id 100 sets StageIndex to 100
    /// because there is no next stage.
    /// </summary>
    public void UnlockStagesUntil(int id)
    {
        if (id == 0) //can't unlock tutorial
        {
            return;
        }
        Debug.Log("<color=#00FF00>UnlockStagesUntil</color> " + id);
        if (id < 0 || id >= stageList.Count)
        {
            return;
        }
        for (int i = 0; i <= id; i++)
        {
            stageList[i].completed = true;
            if (stageList[i].unlocked != true)
            {
            Debug.Log("CHEAT: <color=#00FF00>1Unlock stage: </color>" + stageList[i].myName);
            }
            stageList[i].unlocked = true;
        }
        // The CheckHeliUnlocks call below also refreshes highestStage from the list when seasonID
        // is 0.
        int nextId = id + 1;

        if (nextId < stageList.Count)
        {

            if (stageList[nextId].unlocked != true)
            {
                Debug.Log("CHEAT: <color=#00FF00>2Unlock stage: </color>" + stageList[nextId].myName);
            }
            stageList[nextId].unlocked = true;
            PlayerPrefs.SetInt("StageIndex", nextId); //unlock next stage if possible
        }
        else
        {
            PlayerPrefs.SetInt("StageIndex", id); //last stage reached, make sure to close stage list properly
        }

        CheckHeliUnlocks(false);
        CheckPowerupUnlocks();
        thisRoundUnlocks = new List<string>(); //can't use same unlocks multiple times
    }

    /// <summary>
    /// Season-specific form used by LoadFromPrefs's counterpart paths. A season other than 0 or 1
    /// skips the stage marking but still runs the unlock rechecks and UpdateHighestStageStatus.
    /// </summary>
    public void UnlockStagesUntil(int id, int season)
    {
        if (id == 0) //can't unlock tutorial
        {
            return;
        }
        Debug.Log("Unlock season: " + season + " stages until: " + id);
        if (season == 0)
        {
            if (id < 0 || id >= stageList.Count)
            {
                return;
            }
            for (int i = 0; i <= id; i++)
            {
                stageList[i].completed = true;
                stageList[i].unlocked = true;
            }
            int nextId = id + 1;

            if (nextId < stageList.Count)
            {
                stageList[nextId].unlocked = true;
                PlayerPrefs.SetInt("StageIndex", nextId); //unlock next stage if possible
            }
            else
            {
                PlayerPrefs.SetInt("StageIndex", id); //last stage reached, make sure to close stage list properly
            }
        }    
        else if (season == 1)
        {
            if (id < 0 || id >= stageList2.Count)
            {
                return;
            }
            for (int i = 0; i <= id; i++)
            {
                stageList2[i].completed = true;
                stageList2[i].unlocked = true;
            }
            int nextId = id + 1;

            if (nextId < stageList2.Count)
            {
                stageList2[nextId].unlocked = true;
                PlayerPrefs.SetInt("StageIndex", nextId); //unlock next stage if possible
            }
            else
            {
                PlayerPrefs.SetInt("StageIndex", id); //last stage reached, make sure to close stage list properly
            }
        }
            
        // Recheck with notify false, then drop any queued notices, so restored progress is not
        // announced.
        CheckHeliUnlocks(false);
        CheckPowerupUnlocks();
        thisRoundUnlocks = new List<string>(); //can't use same unlocks multiple times
        UpdateHighestStageStatus();
    }

    public int getWaveCount()
    {
        return cumulativeWaveCount;
    }

    public int getStageCount()
    {
        return cumulativeStageCount;
    }

    public int getDeathCount()
    {
        return cumulativeDeathCount;
    }

    public int getKillCount()
    {
        return cumulativeKillCount;
    }

    public int getPowerupCount()
    {
        return cumulativePowerupCount;
    }

    /// <summary>
    /// Highest completed index across both seasons, taken from the last completed entry in each
    /// list. For example, season one completed through 8 and season two through 3 gives 8, and no
    /// completed stage gives 0.
    /// </summary>
    public int getHighestStageCompleted()
    {
        int retur = 0;
        int retur2 = 0;
        for (int i = 0; i < stageList.Count; i++)
        {
            if (stageList[i].completed)
            {
                retur = i;
            }
        }
        for (int i = 0; i < stageList2.Count; i++)
        {
            if (stageList2[i].completed)
            {
                retur2 = i;
            }
        }
        if (retur2>retur)
        {
            retur = retur2;
        }
        return retur;
    }

    /// <summary>
    /// Per-season version; sid below 1 selects stageList and anything else selects stageList2.
    /// </summary>
    private int getHighestStageCompleted(int sid)
    {
        int retur = 0;
        List<StageData> list = sid < 1 ? stageList : stageList2;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].completed)
            {
                retur = i;
            }
        }
        return retur;
    }

    /// <summary>
    /// The tutorial counts as done once season one's MISSION 1 is unlocked; a list with fewer than
    /// two entries gives false.
    /// </summary>
    public bool isTutorialDone()
    {
        bool ret = false;
        if (stageList != null && stageList.Count>1 && stageList[1] != null)
        {
            ret = stageList[1].unlocked;
        }
        return ret;
    }

    /// <summary>
    /// Index of the last unlocked entry in the current season's list, or 0 when none is unlocked.
    /// </summary>
    public int getHighestStageUnlocked()
    {
        int retur = 0;
        if (seasonID < 1)
        {
            for (int i = 0; i < stageList.Count; i++)
            {
                if (stageList[i].unlocked)
                {
                    retur = i;
                }
            }
        }
        else
        {
            for (int i = 0; i < stageList2.Count; i++)
            {
                if (stageList2[i].unlocked)
                {
                    retur = i;
                }
            }
        }
        return retur;
    }

    /// <summary>
    /// Same scan as getHighestStageUnlocked but over both seasons, returning the larger index.
    /// </summary>
    private int getHighestStageUnlockedAllSeasons()
    {
        int retur = 0;
        int retur2 = 0;
        for (int i = 0; i < stageList.Count; i++)
        {
            if (stageList[i].unlocked)
            {
                retur = i;
            }
        }
        for (int i = 0; i < stageList2.Count; i++)
        {
            if (stageList2[i].unlocked)
            {
                retur2 = i;
            }
        }
        if (retur2>retur)
        {
            retur = retur2;
        }

        return retur;
    }

    /// <summary>
    /// Indices at or past the end of the current season's list return false.
    /// </summary>
    public bool isStageUnlocked(int num)
    {
        
        if (seasonID < 1)
        {
            if (num < stageList.Count)
            {
                return stageList[num].unlocked;
            }
        }
        else
        {
            if (num < stageList2.Count)
            {
                return stageList2[num].unlocked;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks the StageIndex stage completed in the current season. Save does not store this flag;
    /// on the next launch it is rebuilt by the ValidateStages passes from the unlocked neighbours.
    /// </summary>
    public void StageCompleted()
    {
        if (seasonID < 1)
        {
            if (stageList.Count > getCurrentStageIndex() && stageList[getCurrentStageIndex()] != null)
            {
                stageList[getCurrentStageIndex()].completed = true;
                Save();
            }
        }
        else
        {
            if (stageList2.Count > getCurrentStageIndex() && stageList2[getCurrentStageIndex()] != null)
            {
                stageList2[getCurrentStageIndex()].completed = true;
                Save();
            }
        }
    }

    /// <summary>
    /// Unlocks StageIndex + 1 in the current season and moves StageIndex to it. For example,
    /// StageIndex 4 unlocks and selects 5. Raising highestStageSeason is what makes the unlock
    /// survive a restart, because Save writes that value under HeliSaves7 or HeliSaves8.
    /// </summary>
    public void UnlockNextStage()
    {
        int id = getCurrentStageIndex() + 1;
        if (seasonID < 1)
        {
            if (stageList.Count > id && stageList[id] != null)
            {
                stageList[id].unlocked = true;
                PlayerPrefs.SetInt("StageIndex", id); //unlock next stage if possible
                if (id>highestStageSeason[0])
                {
                    highestStageSeason[0] = id;
                }
                Save();
            }
        }
        else
        {
            if (stageList2.Count > id && stageList2[id] != null) 
            {
                stageList2[id].unlocked = true;
                PlayerPrefs.SetInt("StageIndex", id); //unlock next stage if possible
                if (id > highestStageSeason[1])
                {
                    highestStageSeason[1] = id;
                }
                Save();
            }
        }
    }

    /// <summary>
    /// Completion of the StageIndex stage in the current season; an index past the end gives false.
    /// </summary>
    public bool isCurrentStageCompleted()
    {
        List<StageData> list = seasonID < 1 ? stageList : stageList2;
        if(list.Count > getCurrentStageIndex() && list[getCurrentStageIndex()] != null)
        {
            return list[getCurrentStageIndex()].completed;
        }
        return false;
    }

    /// <summary>
    /// Whether the stage after StageIndex is already unlocked in the current season, which lets
    /// callers tell a first clear from a replay.
    /// </summary>
    public bool isNextAlreadyUnlocked()
    {
        int id = getCurrentStageIndex()+1;
        List<StageData> list = seasonID < 1 ? stageList : stageList2;

        if (list.Count > id && list[id] != null) 
        {
            return list[id].unlocked;
        }
        return false;
    }

    /// <summary>
    /// Compares against season one's list length, which equals season two's, so index 100 is final
    /// in both.
    /// </summary>
    public bool isFinalStage()
    {
        if (getCurrentStageIndex() == stageList.Count - 1)
        {
            return true;
        }
        return false;
    }

    public void NowPlayingStage(int id)
    {
        nowPlayingStageIndex = id;
    }

    /// <summary>
    /// A missing key reads as 0, so a fresh install starts on the intro, and every tutorial
    /// exclusion in this class depends on this value.
    /// </summary>
    public int getCurrentStageIndex()
    {
        return PlayerPrefs.GetInt("StageIndex");
    }

    /// <summary>
    /// Names come from season one's list; both seasons use the same names. An index past the end
    /// gives an empty string.
    /// </summary>
    public string getStageName(int id)
    {
        if (stageList.Count > id && stageList[id] != null)
        {
            return stageList[id].myName;
        }
        return string.Empty;
    }

    /// <summary>
    /// "ENDLESS MODE" when GameManager reports an endless stage, otherwise an empty string.
    /// </summary>
    public string WaveCountInfo()
    {
        string retur = string.Empty;
        if (GameManager.Instance.isEndlessStage())
        {
            retur = "ENDLESS MODE";
        }
        return retur;
    }

    /// <summary>
    /// Empty when the selected vehicle is usable; otherwise a two-line locked label followed by its
    /// requirement from chosenHeliUnlockInfo.
    /// </summary>
    public string VehicleUnlockInfo()
    {
        if (isChosenHeliUnlocked())
        {
            return string.Empty;
        }
        else
        {
            return "LOCKED\n(" + chosenHeliUnlockInfo() + ")";
        }
    }

    /// <summary>
    /// Finds the stage matching StageIndex among indices 1..100 and, if it is locked in the current
    /// season, names the stage before it; for example, a locked StageIndex 7 gives
    /// "LOCKED\n\nCOMPLETE MISSION 6". The intro never produces a message.
    /// </summary>
    public string StageUnlockInfo()
    {
        string retur = string.Empty;
        if (getCurrentStageIndex() == 0)
        { //Always enable tutorial
            retur = string.Empty;
        }

        for (int i = 1; i < stageList.Count; i++)
        {

            if (getCurrentStageIndex() == i && !isStageUnlocked(i))
            { //this is the locked stage
                retur = "LOCKED\n\nCOMPLETE " + getStageName(i-1);
            }
        }
        return retur;
    }

    private void Update()
    {
        CancelButton();
    }

    private void Developer()
    {
        //toggle orthografic camera size
        if (Input.GetKeyDown(KeyCode.U))
        {
            ToggleOrthoSize();
        }

        //unlock stages with pressing "P"
        if (Input.GetKeyDown(KeyCode.P))
        {
            UnlockStages();
        }
    }

    /// <summary>
    /// Steps to the next preset and wraps: 125 to 155, 155 to 185, 185 to 125. A current value that
    /// matches no preset, such as 170, leaves idx at 0, so it moves to 155. Both the preset index
    /// and the size are saved before the camera is refreshed.
    /// </summary>
    public void ToggleOrthoSize()
    {
        int idx = 0;
        float[] zoomArray = new float[3];
        zoomArray[0] = 125f;
        zoomArray[1] = 155f;
        zoomArray[2] = 185f;
        for (int i = 0; i < zoomArray.Length; i++)
        {
            if (cameraOrtho == zoomArray[i])
            {
                idx = i;
            }
        }
        idx++;
        if (idx >= zoomArray.Length || idx < 0)
        {
            idx = 0;
        }
        cameraOrtho = zoomArray[idx];
        PlayerPrefs.SetInt("OrthoID", idx);
        PlayerPrefs.SetFloat("CameraOrtho", cameraOrtho);
        FindAndUpdateCamera();
    }

    /// <summary>
    /// Refreshes the first CameraZoom found; if none is in the scene, nothing happens.
    /// </summary>
    private void FindAndUpdateCamera()
    {
        CameraZoom comp = (CameraZoom)FindObjectOfType(typeof(CameraZoom));
        if (comp != null)
        {
            comp.UpdateOrtho();
        }
    }

    public float getOrthoSize()
    {
        return cameraOrtho;
    }

    /// <summary>
    /// Wraps at both ends; with four vehicles, index 3 plus 1 gives 0 and index 0 minus 1 gives 3.
    /// A step that overshoots the end lands on 0 rather than wrapping by the excess.
    /// </summary>
    public void BrowseHeli(int dir)
    {
        chosenHeli += dir;
        if (chosenHeli > vehicleData.Length-1)
        {
            chosenHeli = 0;
        }
        else if (chosenHeli < 0)
        {
            chosenHeli = vehicleData.Length-1;
        }
    }

    public bool isChosenHeliUnlocked ()
    {
        return isHeliUnlocked(chosenHeli);
    }

    /// <summary>
    /// Derived on each call rather than stored. Out-of-range ids give false, the override wins, and
    /// otherwise the counter chosen by unlockType is compared with unlockStep. An unlockType not
    /// listed here gives false.
    /// </summary>
    public bool isHeliUnlocked(int id)
    {
        if (id < 0 || id >= vehicleData.Length)
        {
            return false;
        }
        if (vehicleData[id].unlockOverride)
        {
            return true;
        }
        if (vehicleData[id].unlockType == UnlockType.waveCount)
        {
            if (cumulativeWaveCount >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        else if (vehicleData[id].unlockType == UnlockType.stageClearCount)
        {
            if (cumulativeStageCount >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        else if (vehicleData[id].unlockType == UnlockType.killCount)
        {
            if (cumulativeKillCount >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        else if (vehicleData[id].unlockType == UnlockType.powerupsUsed)
        {
            if (cumulativePowerupCount >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        else if (vehicleData[id].unlockType == UnlockType.highestStage)
        {
            // Mission requirements count completions in either season, through
            // getHighestStageCompleted.
            if (getHighestStageCompleted() >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        else if (vehicleData[id].unlockType == UnlockType.deathCount)
        {
            if (cumulativeDeathCount >= vehicleData[id].unlockStep)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Requirement text for the selected vehicle, built from its unlockStep; death-count unlocks
    /// are hidden behind "*SECRET*".
    /// </summary>
    public string chosenHeliUnlockInfo ()
    {
        if (vehicleData[chosenHeli].unlockType == UnlockType.waveCount)
        {
            return "CLEAR " + vehicleData[chosenHeli].unlockStep + " WAVES";
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.stageClearCount)
        {
            return "COLLECT " + vehicleData[chosenHeli].unlockStep + " WINS";
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.killCount)
        {
            return "KILL " + vehicleData[chosenHeli].unlockStep + " ENEMIES";
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.powerupsUsed)
        {
            return "USE " + vehicleData[chosenHeli].unlockStep + " POWERUPS";
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.highestStage)
        {
            return "COMPLETE MISSION " + vehicleData[chosenHeli].unlockStep;
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.deathCount)
        {
            return "*SECRET*";
        }

        return string.Empty;
    }

    /// <summary>
    /// Unlocked status comes from pool membership, not from the counters. For a locked powerup it
    /// returns the same requirement wording as chosenHeliUnlockInfo, and an out-of-range id gives
    /// an empty string.
    /// </summary>
    public string getPowerupUnlockInfo(int id)
    {
        if (id < 0 || id >= powerupData.Length)
        {
            return string.Empty;
        }
        if (isPowerupUnlocked(powerupData[id].powerupName))
        {
            return "UNLOCKED";
        }
        if (powerupData[id].unlockType == UnlockType.waveCount)
        {
            return "CLEAR " + powerupData[id].unlockStep + " WAVES";
        }
        if (powerupData[id].unlockType == UnlockType.stageClearCount)
        {
            return "COLLECT " + powerupData[id].unlockStep + " WINS";
        }
        if (powerupData[id].unlockType == UnlockType.killCount)
        {
            return "KILL " + powerupData[id].unlockStep + " ENEMIES";
        }
        if (powerupData[id].unlockType == UnlockType.powerupsUsed)
        {
            return "USE " + powerupData[id].unlockStep + " POWERUPS";
        }
        if (powerupData[id].unlockType == UnlockType.highestStage)
        {
            return "COMPLETE MISSION " + powerupData[id].unlockStep;
        }
        if (powerupData[id].unlockType == UnlockType.deathCount)
        {
            return "*SECRET*";
        }
        return string.Empty;
    }

    public int getChosenHeli()
    {
        return chosenHeli;
    }

    /// <summary>
    /// Falls back to "N/A" when chosenHeli is past the end of vehicleData.
    /// </summary>
    public string getHeliName()
    {
        string retur = "N/A";
        if (chosenHeli < vehicleData.Length)
        {
            retur = vehicleData[chosenHeli].vehicleName;
        }
        return retur;
    }

    /// <summary>
    /// Repeats merkki luku times; for example, (3, '*') gives "***", and zero or a negative count
    /// gives an empty string.
    /// </summary>
    public string IntToString(int luku, char merkki)
    {
        string retur = string.Empty;
        for (int i = 0; i < luku; i++)
        {
            retur += merkki;
        }
        return retur;
    }

    /// <summary>
    /// Any scene load through here ends the just-continued state; a null or empty destination goes
    /// to "title".
    /// </summary>
    public void GoTo(string destination)
    {
        wasContinueUsed = false;
        if (destination == null || destination.Length < 1)
        {
            destination = "title";
        }
        
        MySceneLoader.LoadLevel(destination);
    }

    /// <summary>
    /// Losing focus during a game pauses it and records the Paused phase; regaining focus does not
    /// resume, so the player resumes through the pause menu or Cancel.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (GameManager.Instance != null)
        {
            if (!hasFocus)
            {
                GameManager.Instance.PauseMenu(true);
                ChangeMenu(MenuPhase.Paused);
            }
        }
    }

    /// <summary>
    /// Uses the tutorial pool when StageIndex is 0 and the unlocked pool otherwise, with one cursor
    /// for both. The cursor advances before reading and wraps; with a pool of 4, a cursor at 3
    /// moves to 0.
    /// </summary>
    public PowerupData GetNextPowerup()
    {
        if (getCurrentStageIndex()==0)
        {
            currentPowerupIndex++;
            if (currentPowerupIndex >= tutorialPool.Count)
            {
                currentPowerupIndex = 0;
            }
            return tutorialPool[currentPowerupIndex];
        }
        else
        {
            currentPowerupIndex++;
            if (currentPowerupIndex >= powerupPool.Count)
            {
                currentPowerupIndex = 0;
            }
            return powerupPool[currentPowerupIndex];
        }
    }

    /// <summary>
    /// Numbers entries by their stage index and lists only unlocked season-one stages; for example,
    /// "0. INTRO\n1. MISSION 1\n".
    /// </summary>
    public string ListOfStages()
    {
        string retur = string.Empty;
        int i = 0;
        if (stageList != null && stageList.Count>0)
        {
            foreach (var item in stageList)
            {
                if (item.unlocked)
                {
                    retur += i+". "+item.myName + "\n";
                }
                i++;
            }
        }
        return retur;
    }

    /// <summary>
    /// Numbers unlocked vehicles consecutively from 1, skipping locked ones.
    /// </summary>
    public string ListOfVehicles()
    {
        string retur = string.Empty;
        int j = 1;
        if (vehicleData != null && vehicleData.Length > 0)
        {
            for (int i = 0; i < vehicleData.Length; i++)
            {
                if (isHeliUnlocked(i))
                {
                    retur += j + ". " + vehicleData[i].vehicleName + "\n";
                    j++;
                }
            }
        }
        return retur;
    }

    /// <summary>
    /// Returns null, not an empty array, when the pool is empty.
    /// </summary>
    public string[] strArrayPowerups()
    {
        string[] array = null;
        int i = 0;
        if (powerupPool != null && powerupPool.Count > 0)
        {
            array = new string[powerupPool.Count];
            foreach (var item in powerupPool)
            {
                array[i] = item.myName;
                i++;
            }
        }
        return array;
    }

    /// <summary>
    /// Numbers the pool from 1 in its current, possibly shuffled order.
    /// </summary>
    public string ListOfPowerups()
    {
        string retur = string.Empty;
        int i = 1;
        if (powerupPool != null && powerupPool.Count > 0)
        {
            foreach (var item in powerupPool)
            {
                retur += i + ". " + item.myName + "\n";
                i++;
            }
        }
        return retur;
    }

    /// <summary>
    /// Fisher-Yates shuffle: each position is swapped with a random position at or after it.
    /// </summary>
    private void ShufflePowerupList()
    {
        for (int i = 0; i < powerupPool.Count; i++)
        {
            PowerupData temp = powerupPool[i];
            // The integer Random.Range excludes its maximum, so rand falls in i..Count-1.
            int rand = Random.Range(i, powerupPool.Count);
            powerupPool[i] = powerupPool[rand];
            powerupPool[rand] = temp;
        }
        Debug.Log("Shuffled list:\n" + ListOfPowerups());
    }

    /// <summary>
    /// Clears the pool and counters in memory. Because Save only overwrites a key with a larger
    /// value, the stored counters are left as they were; HardReset deletes all PlayerPrefs first.
    /// </summary>
    public void ResetUnlocks()
    {
        powerupPool = new List<PowerupData>();
        cumulativeWaveCount = 0;
        cumulativeStageCount = 0;
        cumulativeDeathCount = 0;
        cumulativeKillCount = 0;
        cumulativePowerupCount = 0;
        Save();
    }

    public void HardReset()
    {
        // This removes every preference, including StageIndex, camera and quality settings, and
        // the purchase flags that RestoreUnlocks and isRemoveAdsIAPPurchased read.
        PlayerPrefs.DeleteAll();
        ResetUnlocks();
        CreateStages();
        highestStage = 0;
        highestStageSeason[0] = 0;
        highestStageSeason[1] = 1;
        highestCompletedStage = 0;
        highestCompletedStageSeason[0] = 0;
        highestCompletedStageSeason[1] = 0;
        Save();
    }

    /// <summary>
    /// Writes each value only when it exceeds what is already stored, so saved progress never goes
    /// down through this path. The keys map as follows: HeliSaves1 waves, 2 stage clears, 3 kills,
    /// 4 highestStage, 5 powerups used, 6 deaths, 7 and 8 the per-season highest unlocked stage.
    /// Completed flags and the pool are not written.
    /// </summary>
    private void Save()
    {
        if (cumulativeWaveCount > PlayerPrefsSerializer.Load<int>("HeliSaves1"))
        {
            PlayerPrefsSerializer.Save("HeliSaves1", cumulativeWaveCount);
        }
        if (cumulativeStageCount > PlayerPrefsSerializer.Load<int>("HeliSaves2"))
        {
            PlayerPrefsSerializer.Save("HeliSaves2", cumulativeStageCount);
        }
        if (cumulativeKillCount > PlayerPrefsSerializer.Load<int>("HeliSaves3"))
        {
            PlayerPrefsSerializer.Save("HeliSaves3", cumulativeKillCount);
        }
        if (highestStage > PlayerPrefsSerializer.Load<int>("HeliSaves4"))
        {
            PlayerPrefsSerializer.Save("HeliSaves4", highestStage);
        }
        if (cumulativePowerupCount > PlayerPrefsSerializer.Load<int>("HeliSaves5"))
        {
            PlayerPrefsSerializer.Save("HeliSaves5", cumulativePowerupCount);
        }
        if (cumulativeDeathCount > PlayerPrefsSerializer.Load<int>("HeliSaves6"))
        {
            PlayerPrefsSerializer.Save("HeliSaves6", cumulativeDeathCount);
        }
        if (highestStageSeason[0] > PlayerPrefsSerializer.Load<int>("HeliSaves7"))
        {
            PlayerPrefsSerializer.Save("HeliSaves7", highestStageSeason[0]);
        }
        if (highestStageSeason[1] > PlayerPrefsSerializer.Load<int>("HeliSaves8"))
        {
            PlayerPrefsSerializer.Save("HeliSaves8", highestStageSeason[1]);
        }
    }

    /// <summary>
    /// Packs the counters into a SaveData stored under "MySaves", which LoadFromPrefs reads back,
    /// then asks GPManager to sync when it exists.
    /// </summary>
    private void SaveToCloud()
    {
        SaveData tmp = new SaveData();
        tmp.waves = cumulativeWaveCount;
        tmp.wins = cumulativeStageCount;
        tmp.kills = cumulativeKillCount;
        tmp.highestCompletedStage = getHighestStageCompleted(0); //restored into the first season
        tmp.powerups = cumulativePowerupCount;
        tmp.deaths = cumulativeDeathCount;
        PlayerPrefsSerializer.Save("MySaves", tmp);
        if (GPManager.Instance != null)
        {
            GPManager.Instance.SaveToCloud();
        }
    }

    /// <summary>
    /// Each key is read only when it exists and holds a string longer than one character, and a
    /// stored value replaces the in-memory one only if it is larger. RestoreUnlocks then turns the
    /// loaded highs and counters into unlocked stages and pool entries.
    /// </summary>
    private void Load()
    {
        if (PlayerPrefs.HasKey("HeliSaves1")
            && PlayerPrefs.GetString("HeliSaves1").Length > 1)
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves1");
            if (tmp > cumulativeWaveCount)
            {
                cumulativeWaveCount = tmp;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves2")
            && PlayerPrefs.GetString("HeliSaves2").Length > 1)
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves2");
            if (tmp > cumulativeStageCount)
            {
                cumulativeStageCount = tmp;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves3")
            && PlayerPrefs.GetString("HeliSaves3").Length > 1)
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves3");
            if (tmp > cumulativeKillCount)
            {
                cumulativeKillCount = tmp;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves4")
            && PlayerPrefs.GetString("HeliSaves4").Length > 1) 
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves4");
            if (tmp > highestStage)
            {
                highestStage = tmp;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves5")
            && PlayerPrefs.GetString("HeliSaves5").Length > 1)
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves5");
            if (tmp > cumulativePowerupCount)
            {
                cumulativePowerupCount = tmp;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves6")
            && PlayerPrefs.GetString("HeliSaves6").Length > 1) 
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves6");
            if (tmp > cumulativeDeathCount)
            {
                cumulativeDeathCount = tmp;
            }
        }
        // Season one's high also absorbs highestStage, so a value saved only under HeliSaves4
        // still unlocks those stages.
        if (PlayerPrefs.HasKey("HeliSaves7")
            && PlayerPrefs.GetString("HeliSaves7").Length > 1) 
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves7");
            if (tmp > highestStageSeason[0])
            {
                highestStageSeason[0] = tmp;
            }
            if (highestStage > highestStageSeason[0])
            {
                highestStageSeason[0] = highestStage;
            }
        }
        if (PlayerPrefs.HasKey("HeliSaves8")
            && PlayerPrefs.GetString("HeliSaves8").Length > 1)
        {
            int tmp = PlayerPrefsSerializer.Load<int>("HeliSaves8");
            if (tmp > highestStageSeason[1])
            {
                highestStageSeason[1] = tmp;
            }
        }
        RestoreUnlocks();
    }

    /// <summary>
    /// Merges a "MySaves" bundle into the counters, keeping the larger of each value. It then
    /// unlocks season-one stages through the bundle's highest completed stage, writes the merged
    /// values back to the HeliSaves keys using Save's only-if-larger rule, and restores unlocks.
    /// </summary>
    public void LoadFromPrefs()
    {
        if (PlayerPrefs.HasKey("MySaves") && PlayerPrefs.GetString("MySaves").Length>1)
        {
            SaveData tmp = PlayerPrefsSerializer.Load<SaveData>("MySaves");
            if (tmp.waves > cumulativeWaveCount)
            {
                cumulativeWaveCount = tmp.waves;
            }
            if (tmp.wins > cumulativeStageCount)
            {
                cumulativeStageCount = tmp.wins;
            }
            if (tmp.kills > cumulativeKillCount)
            {
                cumulativeKillCount = tmp.kills;
            }
            if (tmp.highestCompletedStage > getHighestStageCompleted())
            {
                highestCompletedStage = tmp.highestCompletedStage;
            }
            if (tmp.powerups > cumulativePowerupCount)
            {
                cumulativePowerupCount = tmp.powerups;
            }
            if (tmp.deaths > cumulativeDeathCount)
            {
                cumulativeDeathCount = tmp.deaths;
            }
            // Deleting the bundle after merging means it is applied only once.
            PlayerPrefs.DeleteKey("MySaves"); //delete played game data

            UnlockStagesUntil(tmp.highestCompletedStage);
            if (highestStage > highestStageSeason[0])
            {
                highestStageSeason[0] = highestStage;
            }
            //It's considered cheating if wave count can be saved less

            if (cumulativeWaveCount > PlayerPrefsSerializer.Load<int>("HeliSaves1"))
            {
                PlayerPrefsSerializer.Save("HeliSaves1", cumulativeWaveCount);
            }
            if (cumulativeStageCount > PlayerPrefsSerializer.Load<int>("HeliSaves2"))
            {
                PlayerPrefsSerializer.Save("HeliSaves2", cumulativeStageCount);
            }
            if (cumulativeKillCount > PlayerPrefsSerializer.Load<int>("HeliSaves3"))
            {
                PlayerPrefsSerializer.Save("HeliSaves3", cumulativeKillCount);
            }
            if (highestStage > PlayerPrefsSerializer.Load<int>("HeliSaves4"))
            {
                PlayerPrefsSerializer.Save("HeliSaves4", highestStage);
            }
            if (cumulativePowerupCount > PlayerPrefsSerializer.Load<int>("HeliSaves5"))
            {
                PlayerPrefsSerializer.Save("HeliSaves5", cumulativePowerupCount);
            }
            if (cumulativeDeathCount > PlayerPrefsSerializer.Load<int>("HeliSaves6"))
            {
                PlayerPrefsSerializer.Save("HeliSaves6", cumulativeDeathCount);
            }
            if (highestStageSeason[0] > PlayerPrefsSerializer.Load<int>("HeliSaves7"))
            {
                PlayerPrefsSerializer.Save("HeliSaves7", highestStageSeason[0]);
            }
            if (highestStageSeason[1] > PlayerPrefsSerializer.Load<int>("HeliSaves8"))
            {
                PlayerPrefsSerializer.Save("HeliSaves8", highestStageSeason[1]);
            }
        }
        RestoreUnlocks();
    }

    /// <summary>
    /// Adds the name with a duration of 0 only if no pool entry already has it. Each new entry
    /// triggers a Save and is queued as an unlock notice; duplicates do nothing.
    /// </summary>
    public void AddItemToPowerupPool(string pName)
    {
        bool unlocked = false;
        foreach (var item in powerupPool)
        { //check name in the powerup pool
            if (item.myName == pName)
            {
                unlocked = true;
            }
        }
        if (!unlocked)
        {
            powerupPool.Add(new PowerupData(pName, 0f));
            Save();
            thisRoundUnlocks.Add(pName);
        }
    }

    /// <summary>
    /// Delegates to the first pool entry with that name; unknown names and a null pool give false.
    /// </summary>
    public bool isPowerupActive(string nameTag)
    {
        if (powerupPool == null)
        {
            return false;
        }
        foreach (var item in powerupPool)
        {
            if (item.myName == nameTag)
            {
                return item.isActive();
            }
        }
        return false;
    }

    /// <summary>
    /// Logs the active state of entries whose duration is above zero.
    /// </summary>
    public void CheckActivePowerups ()
    {
        if (powerupPool.Count < 1)
        {
            return;
        }
        foreach (var item in powerupPool)
        {
            if (item.duration > 0f)
            {
                Debug.Log(item.myName + " is active: " + item.isActive());
            }
        }
    }

    /// <summary>
    /// Returns null for an empty pool, but an empty list when the pool has entries and none is
    /// active.
    /// </summary>
    public List<string> ActivePowerups()
    {
        List<string> ret = new List<string>();
        if (powerupPool.Count < 1)
        {
            return null;
        }
        foreach (var item in powerupPool)
        {
            if (item.isActive())
            {
                ret.Add(item.myName);
            }
        }
        return ret;
    }

    /// <summary>
    /// Calls Deactivate on every pool entry.
    /// </summary>
    public void DeactivateAllPowerups()
    {
        if (powerupPool.Count < 1)
        {
            return;
        }
        foreach (var item in powerupPool)
        {
            item.Deactivate();
        }
    }

    /// <summary>
    /// Pool membership only: a powerup whose override is set counts as unlocked only after it has
    /// been added to the pool.
    /// </summary>
    public bool isPowerupUnlocked(string nameTag)
    {
        foreach (var item in powerupPool)
        {
            if (item.myName == nameTag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when fewer than margin steps remain before the threshold. For example, unlockStep 50
    /// with 46 waves leaves 4 and gives true, while 45 waves leaves 5 and gives false. A threshold
    /// already passed gives a negative difference and also returns true, and overridden powerups
    /// return false.
    /// </summary>
    public bool isPowerupAboutToUnlock (int i)
    {
        int margin = 5;
        if (powerupData[i].unlockOverride)
        {
            return false;
        }
        if (powerupData[i].unlockType == UnlockType.waveCount)
        {
            if (powerupData[i].unlockStep - cumulativeWaveCount < margin)
            { //when wave difference is closer than something  
                return true;
            }
        }
        else if (powerupData[i].unlockType == UnlockType.stageClearCount)
        {
            if (powerupData[i].unlockStep - cumulativeStageCount < margin)
            {
                return true;
            }
        }
        else if (powerupData[i].unlockType == UnlockType.killCount)
        {
            if (powerupData[i].unlockStep - cumulativeKillCount < margin)
            {
                return true;
            }
        }
        else if (powerupData[i].unlockType == UnlockType.powerupsUsed)
        {
            if (powerupData[i].unlockStep - cumulativePowerupCount < margin)
            {
                return true;
            }
        }
        else if (powerupData[i].unlockType == UnlockType.highestStage)
        {
            if (powerupData[i].unlockStep - getHighestStageCompleted() < margin)
            {
                return true;
            }
        }
        else if (powerupData[i].unlockType == UnlockType.deathCount)
        {
            if (powerupData[i].unlockStep - cumulativeDeathCount < margin)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Index of the first powerup whose unlockStep exceeds the wave count, whatever its unlockType.
    /// For example, steps [1, 10, 25] with 12 waves give 2, and when none exceeds it the result is
    /// 0.
    /// </summary>
    public int getNextPowerupID()
    {
        int maara = 0;
        for (int i = 0; i < powerupData.Length; i++)
        {
            if (getWaveCount() < powerupData[i].unlockStep)
            {
                maara = i;
                return maara;
            }
        }
        return maara;
    }

    /// <summary>
    /// Fixed list of six names, shuffled with the same swap-forward method as ShufflePowerupList;
    /// it is rebuilt and reshuffled on each Start.
    /// </summary>
    private void CreateTutorialPool()
    {
        tutorialPool = new List<PowerupData>();

        tutorialPool.Add(new PowerupData("SMART BOMB", 0f));
        tutorialPool.Add(new PowerupData("LASER SWORD", 0f));
        tutorialPool.Add(new PowerupData("SWARM", 0f));
        tutorialPool.Add(new PowerupData("BLADE", 0f));
        tutorialPool.Add(new PowerupData("SWIRL", 0f));
        tutorialPool.Add(new PowerupData("DRONE", 0f));

        for (int i = 0; i < tutorialPool.Count; i++)
        { //list shuffled for a number of times equal to list size
            PowerupData temp = tutorialPool[i];
            int rand = Random.Range(i, tutorialPool.Count);
            tutorialPool[i] = tutorialPool[rand];
            tutorialPool[rand] = temp;
        }
    }

    public void RestoreUnlocks()
    {
        Debug.Log("RestoreUnlocks, highest stage: " + getHighestStageUnlocked());

        // Purchases are applied first, so their overrides are set before the loop below decides
        // which powerups to add.
        if (isPowerupsIAPPurchased())
        {
            RestorePowerupsIAP();
        }
        if (isVehiclesIAPPurchased())
        {
            RestoreVehiclesIAP();
        }

        // Same threshold rules as CheckPowerupUnlocks, but the override is honoured here; each
        // qualifying name goes through AddItemToPowerupPool and is queued as a notice if it is
        // new.
        for (int i = 0; i < powerupData.Length; i++)
        {
            bool unlock = false;
            if (powerupData[i].unlockOverride)
            {
                unlock = true;
            }
            else if (powerupData[i].unlockType == UnlockType.waveCount)
            {
                    if (cumulativeWaveCount >= powerupData[i].unlockStep)
                {
                    unlock = true;
                }
            }
            else if (powerupData[i].unlockType == UnlockType.stageClearCount)
            {
                    if (cumulativeStageCount >= powerupData[i].unlockStep)
                {
                    unlock = true;
                }
            }
            else if (powerupData[i].unlockType == UnlockType.killCount)
            {
                    if (cumulativeKillCount >= powerupData[i].unlockStep)
                {
                    unlock = true;
                }
            }
            else if (powerupData[i].unlockType == UnlockType.powerupsUsed)
            {
            if (cumulativePowerupCount >= powerupData[i].unlockStep)
            {
                unlock = true;
            }
            }
            else if (powerupData[i].unlockType == UnlockType.highestStage)
            {
            if (getHighestStageCompleted() >= powerupData[i].unlockStep)
            {
                unlock = true;
            }
            }
            else if (powerupData[i].unlockType == UnlockType.deathCount)
            {
            if (cumulativeDeathCount >= powerupData[i].unlockStep)
            {
                unlock = true;
            }
            }
            if (unlock)
            {
                AddItemToPowerupPool(powerupData[i].powerupName);
            }
        }

        // Marks every index up to the stored per-season high as unlocked; for example,
        // highestStageSeason[0] of 7 unlocks 0..7. Flags are only ever set here, never cleared.
        for (int i = 0; i < stageList.Count; i++)
        {
            if (highestStageSeason[0] >= i)
            {
                stageList[i].unlocked = true;
            }
        }
        for (int i = 0; i < stageList2.Count; i++)
        {
            if (highestStageSeason[1] >= i)
            {
                stageList2[i].unlocked = true;
            }
        }
    }

    /// <summary>
    /// Adds every defined powerup to the pool, queuing notices for any that are new.
    /// </summary>
    public void DebugAddAllPowerups()
    {
        for (int i = 0; i < powerupData.Length; i++)
        {
            AddItemToPowerupPool(powerupData[i].powerupName);
        }
    }

    /// <summary>
    /// Refreshes highestStage, only in season one, and highestCompletedStage across both seasons,
    /// then calls UnlockHeli for every vehicle whose counter threshold is met. With notify set, the
    /// last newly qualifying vehicle in Inspector order ends up selected.
    /// </summary>
    public void CheckHeliUnlocks(bool notify)
    {
        if (seasonID < 1) //highestStage is saved and loaded as the first season's
        {
            highestStage = getHighestStageUnlocked();
        }
        // chosenHeliUnlockPercent reads this field, so it reflects the state as of the latest call
        // here.
        highestCompletedStage = getHighestStageCompleted();
        if (vehicleData != null && vehicleData.Length > 0)
        {
            for (int i = 0; i < vehicleData.Length; i++)
            {
                if (vehicleData[i].unlockType == UnlockType.waveCount)
                {
                    if (cumulativeWaveCount >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
                else if (vehicleData[i].unlockType == UnlockType.stageClearCount)
                {
                    if (cumulativeStageCount >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
                else if (vehicleData[i].unlockType == UnlockType.killCount)
                {
                    if (cumulativeKillCount >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
                else if (vehicleData[i].unlockType == UnlockType.powerupsUsed)
                {
                    if (cumulativePowerupCount >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
                else if (vehicleData[i].unlockType == UnlockType.highestStage)
                {
                    if (highestCompletedStage >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
                else if (vehicleData[i].unlockType == UnlockType.deathCount)
                {
                    if (cumulativeDeathCount >= vehicleData[i].unlockStep)
                    {
                        UnlockHeli(i, notify);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds every powerup whose counter threshold is met; unlike RestoreUnlocks, it ignores
    /// unlockOverride.
    /// </summary>
    public void CheckPowerupUnlocks()
    {
        for (int i = 0; i < powerupData.Length; i++)
        {
            if (powerupData[i].unlockType == UnlockType.waveCount)
            {
                if (cumulativeWaveCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
            else if (powerupData[i].unlockType == UnlockType.stageClearCount)
            {
                if (cumulativeStageCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
            else if (powerupData[i].unlockType == UnlockType.killCount)
            {
                if (cumulativeKillCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
            else if (powerupData[i].unlockType == UnlockType.highestStage)
            {
                if (getHighestStageCompleted() >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
            else if (powerupData[i].unlockType == UnlockType.powerupsUsed)
            {
                if (cumulativePowerupCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
            else if (powerupData[i].unlockType == UnlockType.deathCount)
            {
                if (cumulativeDeathCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
        }
    }

    /// <summary>
    /// Narrow version of CheckPowerupUnlocks that considers only wave-count thresholds.
    /// </summary>
    public void CheckPowerupUnlocksForWave()
    {
        for (int i = 0; i < powerupData.Length; i++)
        {
            if (powerupData[i].unlockType == UnlockType.waveCount)
            {
                if (cumulativeWaveCount >= powerupData[i].unlockStep)
                {
                    AddItemToPowerupPool(powerupData[i].powerupName);
                }
            }
        }
    }

    /// <summary>
    /// unlockStep of the first powerup, in Inspector order, that is not yet in the pool, whatever
    /// its type; 0 when all are unlocked.
    /// </summary>
    public int nextPowerupStep()
    {
        int step = 0;
        for (int i = 0; i < powerupData.Length; i++)
        {
            if (!isPowerupUnlocked(powerupData[i].powerupName))
            {
                step = powerupData[i].unlockStep;
                break;
            }
        }
        return step;
    }

    /// <summary>
    /// unlockStep of the first locked vehicle in Inspector order; 0 when all are unlocked.
    /// </summary>
    public int nextStageStep()
    {
        int step = 0;
        for (int i = 0; i < vehicleData.Length; i++)
        {
            if (!isHeliUnlocked(i))
            {
                step = vehicleData[i].unlockStep;
                break;
            }
        }
        return step;
    }

    /// <summary>
    /// Returns 1 divided by the steps still needed, with at least 1 step. A type below 1 measures
    /// powerups against the wave count; for example, next step 30 with 26 waves gives 0.25. Any
    /// other type measures vehicles against the highest unlocked stage in the current season.
    /// </summary>
    public float getUnlockPercent(int type)
    {
        if (type < 1)
        {
            int stepsToUnlock = nextPowerupStep() - cumulativeWaveCount;
            if (stepsToUnlock < 1)
            {
                stepsToUnlock = 1;
            }
            return 1f / stepsToUnlock;
        }
        else 
        {
            int stepsToUnlock = nextStageStep() - getHighestStageUnlocked();
            if (stepsToUnlock < 1)
            {
                stepsToUnlock = 1;
            }
            return 1f / stepsToUnlock;
        }
    }

    /// <summary>
    /// Progress ratio for the selected vehicle's requirement; for example, 12 kills out of 40 gives
    /// 0.3. Unlocked vehicles report 1.
    /// </summary>
    public float chosenHeliUnlockPercent ()
    {
        if (isChosenHeliUnlocked())
        {
            return 1f;
        }

        float retur = 0.03f;

        if (vehicleData[chosenHeli].unlockType == UnlockType.waveCount)
        {
            retur = ((float)cumulativeWaveCount) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.stageClearCount)
        {
            retur = ((float)cumulativeStageCount) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.killCount)
        {
            retur = ((float)cumulativeKillCount) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.powerupsUsed)
        {
            retur = ((float)cumulativePowerupCount) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.highestStage)
        {
            retur = ((float)highestCompletedStage) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else if (vehicleData[chosenHeli].unlockType == UnlockType.deathCount)
        {
            retur = ((float)cumulativeDeathCount) / ((float)vehicleData[chosenHeli].unlockStep);
        }
        else
        {
            retur = 0.03f;
        }
        // Clamped so the bar never drops below 0.03; 0 kills still shows 0.03.
        retur = Mathf.Clamp(retur, 0.03f, 1f);
        return retur;
    }

    /// <summary>
    /// Refused while unlock notices are showing. It clears the continue state and aborts pending
    /// spawns. In every branch GameManager's object is destroyed and ambient sound stopped before a
    /// scene load; it goes to the stage list if progress changed, and otherwise reloads the current
    /// scene, showing an interstitial first when MainosKatko returns true.
    /// </summary>
    public void Retry()
    {
        if (isBusy())
        {//prevent using retry button while unlock notifications are still running
            return;
        }
        wasContinueUsed = false;
        CancelSpawn();
        ResetContinueCount();
        // Preference flags set elsewhere during the run; a vehicle unlock redirects to the stage
        // list only outside the tutorial.
        if (PlayerPrefs.GetInt("StageWasUnlocked") > 0 || PlayerPrefs.GetInt("StageWasCompleted") > 0 || (PlayerPrefs.GetInt("HeliWasUnlocked") > 0 && Instance.getCurrentStageIndex()!=0))
        { //go to stage list
            if (PoolManager.Instance != null)
            {
                PoolManager.Instance.Reset();
            }
            if (GameManager.Instance != null)
            {
                Destroy(GameManager.Instance.gameObject);
            }
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlayAmbient(false);
            }
            GoTo("select");
        }
        else if (MainosManager.Instance != null)
        {
            //Mainos (ad) manager
            MainosManager.Instance.Retry();
            if (MainosManager.Instance.MainosKatko())
            {//if ad is due, take off game manager, load game scene, show ad
                if (GameManager.Instance != null)
                {
                    Destroy(GameManager.Instance.gameObject);
                }
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlayAmbient(false);
                }
                MainosManager.Instance.ShowInterstitial();
                GoTo(MySceneLoader.loadedLevelName());
            }
            else
            {
                //load game scnene
                if (GameManager.Instance != null)
                {
                    Destroy(GameManager.Instance.gameObject);
                }
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlayAmbient(false);
                }
                GoTo(MySceneLoader.loadedLevelName());
            }
        } else { 
            //load game scnene
            if (GameManager.Instance != null)
            {
                Destroy(GameManager.Instance.gameObject);
            }
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlayAmbient(false);
            }
            GoTo(MySceneLoader.loadedLevelName());
        }
    }

    /// <summary>
    /// Stores the wave position and powerup names for the reloaded scene, counts the continue, and
    /// reloads the current scene; ChangeMenu(MenuPhase.Game) later replays the position while
    /// continueInProgress is set.
    /// </summary>
    public void Continue(int fromWave, int totalWaves, List<string> powers)
    {
        CancelSpawn();
        if (MainosManager.Instance != null)
        {
            MainosManager.Instance.Continue();
        }

        if (GameManager.Instance != null)
        {
            Destroy(GameManager.Instance.gameObject);
        }
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayAmbient(false);
        }

        recentPowerups = powers;
        totalWaveCount = totalWaves;
        continueWave = fromWave;
        continueInProgress = true;
        continuesUsed++;
        GoTo(MySceneLoader.loadedLevelName());
        // Set after GoTo because GoTo clears this flag; reversing the two lines would leave it
        // false.
        wasContinueUsed = true;
    }

    public List<string> getRecentPowerups()
    {
        return recentPowerups;
    }

    public void ResetContinueCount()
    {
        continuesUsed = 0;
    }

    public void ContinueDone()
    {
        continueInProgress = false;
    }

    public bool wasContinueJustUsed()
    {
        return wasContinueUsed;
    }

    public bool isContinueInProgress()
    {
        return continueInProgress;
    }

    /// <summary>
    /// Without remove-ads, 3 continues are allowed; with it, 5. For example, after 3 continues this
    /// is false without the purchase and true with it.
    /// </summary>
    public bool isContinuesLeft()
    {
        if (isRemoveAdsIAPPurchased())
        {
            return continuesUsed < maxCredits;
        }
        return continuesUsed < maxContinues;
    }

    /// <summary>
    /// Remaining continues against the same limit as isContinuesLeft; for example, 1 continue used
    /// without remove-ads leaves 2.
    /// </summary>
    public int countContinuesLeft()
    {
        if (isRemoveAdsIAPPurchased())
        {
            return maxCredits - continuesUsed;
        }
        return maxContinues - continuesUsed;
    }

    /// <summary>
    /// Clamps to 1..30; for example, 30 plus 1 stays 30 and 1 minus 1 stays 1.
    /// </summary>
    public void BrowseStartWave(int dir)
    {
        int maxWave = 30;
        int newWave = startWave;
        newWave += dir;
        if (newWave > maxWave)
        {
            newWave = maxWave;
        }
        else if (newWave < 1)
        {
            newWave = 1;
        }
        SetStartWave(newWave);
    }

    /// <summary>
    /// Stores the value as given; only BrowseStartWave enforces the 1..30 range.
    /// </summary>
    public void SetStartWave(int wav)
    {
        startWave = wav;
    }

    public int getStartWave()
    {
        return startWave;
    }

    public int getContinueWave()
    {
        return continueWave;
    }

    /// <summary>
    /// Reads the VideoFX flag written by ToggleQualityLevel and CheckQualitySetting: 1 for high and
    /// 0 for low.
    /// </summary>
    public int getQualityLevel()
    {
        if (PlayerPrefsX.GetBool("VideoFX"))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Cycles VideoFXSetting through 0, 1 and 2, wrapping to 0; only 2 maps to quality level 1,
    /// while 0 and 1 both use level 0. For example, 1 advances to 2 (high) and 2 wraps to 0 (low).
    /// Passing true to SetQualityLevel also applies expensive changes.
    /// </summary>
    public void ToggleQualityLevel()
    {
        int setting = PlayerPrefs.GetInt("VideoFXSetting");
        setting++;
        if (setting > 2 || setting < 0)
        {
            setting = 0;
        }
        PlayerPrefs.SetInt("VideoFXSetting", setting);
        bool val = false;
        if (setting > 1)
        {
            val = true;
        }
        else
        {
            val = false;
        }

        PlayerPrefsX.SetBool("VideoFX", val);
        int value = 0;
        if (val)
        {
            value = 1; //high quality
        }
        QualitySettings.SetQualityLevel(value, true);
    }

    /// <summary>
    /// Same mapping as ToggleQualityLevel, applied to the stored setting without advancing it;
    /// out-of-range values count as 0.
    /// </summary>
    private void CheckQualitySetting()
    {
        int setting = PlayerPrefs.GetInt("VideoFXSetting");
        if (setting > 2 || setting < 0)
        {
            setting = 0;
        }

        bool val = false;
        if (setting > 1)
        {
            val = true;
        }
        else
        {
            val = false;
        }

        PlayerPrefsX.SetBool("VideoFX", val);
        int value = 0;
        if (val)
        {
            value = 1; //high quality
        }

        QualitySettings.SetQualityLevel(value, true);
    }

    /// <summary>
    /// Forwards the product id to the Purchaser component set in the Inspector.
    /// </summary>
    public void BuyNonConsumable(string iapID)
    {
        Debug.Log("Purchase "+iapID);
        myPurchase.BuyNonConsumable(iapID);
    }

    public void RestorePurchases()
    {
        Debug.Log("RestorePurchases");
        myPurchase.RestorePurchases();
    }

    /// <summary>
    /// Purchase state is the presence of the key, whatever its value; HardReset's DeleteAll removes
    /// it.
    /// </summary>
    public bool isRemoveAdsIAPPurchased()
    {
        if (PlayerPrefs.HasKey("RemoveAdsPurchased"))
        {
            return true;
        }
        return false;
    }

    public bool isPowerupsIAPPurchased()
    {
        if (PlayerPrefs.HasKey("PowerupsPurchased"))
        {
            return true;
        }
        return false;
    }

    public bool isVehiclesIAPPurchased()
    {
        if (PlayerPrefs.HasKey("VehiclesPurchased"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Setting the flag makes RestoreUnlocks reapply the vehicle unlock on every later launch.
    /// </summary>
    public void RestoreVehiclesIAP()
    {
        UnlockHelis();
        PlayerPrefs.SetInt("VehiclesPurchased", 1);
    }

    /// <summary>
    /// Overrides and adds every powerup, and sets the flag that RestoreUnlocks checks on later
    /// launches.
    /// </summary>
    public void RestorePowerupsIAP()
    {
        UnlockPowerups();
        PlayerPrefs.SetInt("PowerupsPurchased", 1);
    }

    /// <summary>
    /// Store display name for a product id, as reported by the Purchaser.
    /// </summary>
    public string getNameString(string code)
    {
        return myPurchase.getNameString(code);
    }

    public string getPriceString(string code)
    {
        return myPurchase.getPriceString(code);
    }

    /// <summary>
    /// Plain flag shared with menu scripts; setting it has no other effect here.
    /// </summary>
    public void OpenSeasonMenu(bool status)
    {
        seasonMenuOpen = status;
    }

    public bool isSeasonMenuOpen()
    {
        return seasonMenuOpen;
    }

    /// <summary>
    /// Level-wide HP bar: the total set once through SetupLevelHPTotal, and the current value
    /// lowered by DecreaseLevelHP.
    /// </summary>
    private int totalLevelHP=0;
    private int currentLevelHP = 0;

    /// <summary>
    /// Per-wave HP bar; SetupWaveHPCurrent resets both values, and AddWaveHPCurrent grows both when
    /// enemies join mid-wave.
    /// </summary>
    private int totalWaveHP = 0;
    private int currentWaveHP = 0;

    public void SetupWaveHPTotal (int val)
    {
        totalWaveHP = val;
    }

    public void SetupWaveHPCurrent (int val)
    {
        currentWaveHP = val;
        totalWaveHP = val; //should be always called before wave hp total updates
    }

    /// <summary>
    /// Raises the total and current values together, so the bar's ratio moves toward full; for
    /// example, 60 of 100 plus 20 gives 80 of 120.
    /// </summary>
    public void AddWaveHPCurrent(int val)
    {
        totalWaveHP += val;
        currentWaveHP += val;
    }

    public int getWaveHPTotal()
    {
        return totalWaveHP;
    }
    public int getWaveHPCurrent()
    {
        return currentWaveHP;
    }

    /// <summary>
    /// Fraction of wave HP remaining; for example, 30 of 120 gives 0.25.
    /// </summary>
    public float getPercentWaveHP()
    {
        return (float)currentWaveHP / (float)totalWaveHP;
    }

    public void SetupLevelHPTotal (int val)
    {
        totalLevelHP = val;
    }

    public void SetupLevelHPCurrent(int val)
    {
        currentLevelHP = val;
    }

    /// <summary>
    /// One hit lowers both the level and the wave bars; for example, 500 level HP and 100 wave HP
    /// minus 10 give 490 and 90.
    /// </summary>
    public void DecreaseLevelHP(int val, string whoIsThis)
    {
        currentLevelHP -= val;
        currentWaveHP -= val;
    }

    public int getLevelHPTotal()
    {
        return totalLevelHP;
    }
    public int getLevelHPCurrent()
    {
        return currentLevelHP;
    }

    /// <summary>
    /// Fraction of level HP remaining; for example, 250 of 1000 gives 0.25.
    /// </summary>
    public float getPercentLevelHP()
    {
        return (float)currentLevelHP / (float)totalLevelHP;
    }
}
