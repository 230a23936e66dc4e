/*
 * Shop tests run scenes through Run, which fails on any non-zero exit code. Run returns shows and
 * Debug.Log lines in the order they happened, because the host writes to Console.Out while
 * Fresh.Log has it redirected. Persistent builds the boot objects without loading a scene and
 * steps three frames. Store ownership is faked with TestMarkBought and always undone in finally,
 * because it outlives Fresh.Start. The tests then check GeneralManager, MainosManager, the prefs
 * values read through PlayerPrefsSerializer and the files the environment variables point to.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Shop, saves and tools; then the purchase and save rules.
public class ShopTests
{
    /// <summary>
    /// The products in the order the shop shows them: remove ads is 1/3 and vehicles 2/3.
    /// </summary>
    static readonly string[] products = { "heli100_remove_ads", "heli100_vehicles", "heli100_powerups" };

    // Runs the host on the typed input and returns what it printed, `show` and the log (Debug.Log) interleaved; no exception may be thrown.
    static string Run(string scene, string input)
    {
        // Console.Out is read inside the redirect, so it is the capturing writer, which
        // interleaves show output with log lines.
        return Fresh.Log(() => Assert.Equal(0, Program.Run(scene, new StringReader(input), Console.Out)));
    }

    // The objects the first scene makes (GeneralManager with the Purchaser, MainosManager, GPManager...), started and signed in.
    static GeneralManager Persistent()
    {
        Engine.Build(Boot.BuildPersistent);
        Fresh.Frames(3);
        return GeneralManager.Instance;
    }

    static int Saved(string key)
    {
        return PlayerPrefsSerializer.Load<int>(key);
    }

    static void Click(string name)
    {
        UI.FindButton(name).onClick.Invoke();
        Fresh.Frames(1);
    }

    static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void ShopShowsPricesBuysUnpaidAndRestoresTheOwnedProduct()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("AgreementDone", 1);
        UnityPurchasing.TestMarkBought("heli100_vehicles");
        try
        {
            // The first show lists product 1 with its price. BuyButton without a mark fails as
            // user-cancelled and passes through the waiting scene. Next moves to vehicles, and
            // after the restore the last show marks it OWNED.
            string s = Run("title", "click ShopButton\nwait 60\nshow\nclick BuyButton\nwait 2\nshow\nwait 450\nclick NextButton\nshow\n"
                + "click RestoreButton\nwait 480\nshow\n");
            Assert.Contains("ProductTitleText: REMOVE ADS  / 0,99 €\n  ProductIndexText: 1/3", s);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: heli100_remove_ads, PurchaseFailureReason: UserCancelled", s);
            Assert.Contains("scene: waiting", s);
            Assert.Contains("ProductTitleText: ALL VEHICLES  / 1,99 €", s);
            // Only the text from the last show onward is checked, so an earlier screen cannot
            // satisfy the OWNED assertion.
            string last = s.Substring(s.LastIndexOf("scene:"));
            Assert.Contains("scene: shop\n  ProductTitleText: <color=#14F8EEFF>OWNED</color>\n  ProductIndexText: 2/3", last);
            // Restoring vehicles sets unlockOverride on every vehicle but leaves the remove-ads
            // key unset.
            Assert.All(GeneralManager.Instance.vehicleData, v => Assert.True(v.unlockOverride));
            Assert.False(PlayerPrefs.HasKey("RemoveAdsPurchased"));

            // Buying twice in a row: the second tap within 1 s is ignored.
            BrowseIAP shop = UnityEngine.Object.FindObjectOfType<BrowseIAP>();
            // Two purchases in the same frame log only one attempt.
            string log = Fresh.Log(() => { shop.DoPurchase(); shop.DoPurchase(); });
            Assert.Single(Regex.Matches(log, "Attempt to buy"));
        }
        finally
        {
            UnityPurchasing.TestUnmarkBought("heli100_vehicles");
        }
    }

    [Fact]
    public void ProgressIsKeptAcrossRunsSavedToTheCloudAndRestoredOnANewDevice()
    {
        string dir = Fresh.Start();
        // These are the same paths Fresh.Start put into HELI_PREFS and HELI_GPGS, so the test can
        // edit the files directly.
        string prefs = Path.Combine(dir, "prefs.txt"), gpgs = Path.Combine(dir, "gpgs.txt");
        PlayerPrefs.SetInt("AgreementDone", 1);
        PlayerPrefs.SetInt("StageIndex", 3);
        PlayerPrefsSerializer.Save("HeliSaves1", 1000);
        File.WriteAllText(gpgs, "score\tLEADERBOARD_ID_PLACEHOLDER\trival\t5000\n");
        Run("game", "wait 30\n");
        GameManager.Instance.StageClear();
        Fresh.Frames(90);
        // A second run from the first scene reads the progress the game run saved.
        string next = Run(Program.FirstScene, "wait 30\nclick StatsButton\nshow\n");
        Assert.Contains("WAVES: 1000 / DEATHS: 0 / WINS: 1", next);
        Assert.Contains("RankText: WORLD RANK: 2", next);

        // Rewriting prefs with only the agreement acts as a new device. The stats and unlocked
        // levels come back although no local progress is left.
        File.WriteAllText(prefs, "i\tAgreementDone\t1\n");
        string restored = Run(Program.FirstScene, "wait 30\nclick StatsButton\nshow\n");
        Assert.Contains("WAVES: 1000 / DEATHS: 0 / WINS: 1", restored);
        Assert.Contains("LevelsText: 4/100 LEVELS UNLOCKED", restored);
    }

    [Fact]
    public void DebugToolsAreHiddenFromThePlayerAndTheAdTestSceneClosesIntoTheGame()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        // Closing the ad in the ad test scene moves on to the game scene.
        string s = Run(DevTools.MainosScene, "click CloseAdButton\nwait 30\nshow\n");
        Assert.Contains("scene: game", s);
        // In a normal build there is no OnGUI output, no enemy-follow text and no Turbulence, and
        // no videokaappaus folder is created in the working directory.
        Assert.DoesNotContain("OnGUI:", s);
        Assert.DoesNotContain("EnemyFollowText", s);
        Assert.False(GameManager.Instance.getPlayerTransform().Find("Turbulence").gameObject.activeSelf);
        Assert.False(Directory.Exists("videokaappaus"));
    }

    [Fact]
    public void InATestBuildEachDebugToolRuns()
    {
        string dir = Fresh.Start();
        Run("title", "wait 1\n");
        // In a normal build, one logo click does not unlock stage 50.
        Click("LogoButton");
        Assert.False(GeneralManager.Instance.isStageUnlocked(50));
        // The developer's test build: MainosManager's useTestAds on (no scene field sets it).
        typeof(MainosManager).GetField("useTestAds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MainosManager.Instance, true);
        string cwd = Directory.GetCurrentDirectory();
        // The working directory is moved to the test's temp folder so videokaappaus is created
        // there; finally puts it back even if an assertion fails.
        Directory.SetCurrentDirectory(dir);
        try
        {
            SceneManager.LoadScene("title");
            Fresh.Frames(2);
            Assert.StartsWith("UNLOCKED POWER-UPS", TextOf("PowerupPoolText"));
            // With test ads on, seven logo clicks unlock stage 50.
            for (int i = 0; i < 7; i++)
                Click("LogoButton");
            Assert.True(GeneralManager.Instance.isStageUnlocked(50));

            SceneManager.LoadScene("select");
            Fresh.Frames(2);
            Click("EndlessButton");
            // Browsing to heli 1 shows its lock; the debug unlock button removes the lock icon.
            GeneralManager.Instance.BrowseHeli(1);
            Fresh.Frames(1);
            Assert.True(GameObject.Find("HeliLockedIcon").activeSelf);
            Click("DebugStartItemButton");
            Assert.Equal("START WITH\nSHIELD", TextOf("DebugStartItemButtonLabel"));
            Click("DebugUnlockHelisButton");
            Assert.Null(GameObject.Find("HeliLockedIcon"));
            Click("HeliBackEndlessButton");
            Click("GalleryButton");
            Click("DebugPowerupNextButton");
            Click("DebugPowerupAudioButton");
            // One press of the next button moves the debug gallery to item 2, SMART BOMB, and the
            // audio button puts that powerup's clip on the announcer.
            Assert.Equal("2/" + GeneralManager.Instance.powerupData.Length + "\nSMART BOMB", TextOf("DebugPowerupText"));
            Assert.Same(GeneralManager.Instance.getPowerupAudio("SMART BOMB"), SoundManager.Instance.announcerSource.clip);

            SceneManager.LoadScene("game");
            // Holding the right arrow for 30 frames moves DevHeli off the origin. The same frames
            // leave one FPS label and more than 20 files in videokaappaus.
            Input.SetKey(KeyCode.RightArrow, true);
            Fresh.Frames(30);
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.Matches("^\\d+ FPS$", Assert.Single(GUI.LastFrameLabels()));
            Assert.StartsWith("ENEMIES\nFOLLOW:\n", TextOf("EnemyFollowText"));
            Assert.NotEqual(Vector3.zero, GameObject.Find("DevHeli").transform.position);
            Assert.True(Directory.GetFiles(Path.Combine(dir, "videokaappaus")).Length > 20);
            Assert.Equal(0, Engine.exceptionCount);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
    }

    [Fact]
    public void PurchaseFlagsOwnershipIsTheKeyAndEachProductUnlocksItsPart()
    {
        Fresh.Start();
        // PowerupsPurchased is stored as 0, yet every powerup comes up with unlockOverride set and
        // no vehicle does.
        PlayerPrefs.SetInt("PowerupsPurchased", 0);
        GeneralManager gm = Persistent();
        Assert.All(gm.powerupData, p => Assert.True(p.unlockOverride));
        Assert.DoesNotContain(gm.vehicleData, v => v.unlockOverride);

        // Restoring with nothing bought at the store changes nothing.
        gm.RestorePurchases();
        Fresh.Frames(2);
        Assert.False(MainosManager.Instance.isAlreadyPurchased());
        Assert.False(gm.isVehiclesIAPPurchased() || gm.isRemoveAdsIAPPurchased());

        foreach (string id in products)
            UnityPurchasing.TestMarkBought(id);
        try
        {
            // With all three products marked, one restore sets all three flags and unlocks every
            // vehicle, up to the last index.
            gm.RestorePurchases();
            Fresh.Frames(2);
            Assert.True(MainosManager.Instance.isAlreadyPurchased());
            Assert.True(gm.isRemoveAdsIAPPurchased() && gm.isVehiclesIAPPurchased() && gm.isPowerupsIAPPurchased());
            Assert.All(gm.vehicleData, v => Assert.True(v.unlockOverride));
            Assert.True(gm.isHeliUnlocked(gm.vehicleData.Length - 1));
        }
        finally
        {
            foreach (string id in products)
                UnityPurchasing.TestUnmarkBought(id);
        }
    }

    [Fact]
    public void SaveWritesOnlyLargerValuesAndTheCloudSaveMergesByMax()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        // HeliSaves1 is the wave count, HeliSaves3 the kills and HeliSaves6 the deaths, as the
        // asserts below read them.
        PlayerPrefsSerializer.Save("HeliSaves1", 1000);
        PlayerPrefsSerializer.Save("HeliSaves3", 50);
        PlayerPrefsSerializer.Save("HeliSaves5", 999);
        PlayerPrefsSerializer.Save("HeliSaves6", 30);
        GeneralManager gm = Persistent();
        Assert.Equal(50, gm.getKillCount());
        // The saved deaths are raised to 40 behind the manager's back. After the game over they
        // still read 40, while kills grow from 50 to 51: saving never lowers a stored value.
        PlayerPrefsSerializer.Save("HeliSaves6", 40);
        gm.AddKill();
        gm.GameOver();
        Fresh.Frames(1);
        Assert.Equal(51, Saved("HeliSaves3"));
        Assert.Equal(40, Saved("HeliSaves6"));
        string achievements = File.ReadAllText(Environment.GetEnvironmentVariable("HELI_GPGS"));
        Assert.Contains("ACHIEVEMENT_ID_WAVES", achievements);          // 1000 waves > 999
        Assert.DoesNotContain("ACHIEVEMENT_ID_POWERUPS_USED", achievements); // 999 is not
        string cloud = PlayerPrefs.GetString("MySaves");                 // kills 51, deaths 30

        // Another device with more kills and fewer deaths: the cloud save merges by max and is used up.
        Fresh.Start();
        PlayerPrefsSerializer.Save("HeliSaves3", 80);
        gm = Persistent();
        PlayerPrefs.SetString("MySaves", cloud);
        gm.LoadFromPrefs();
        Assert.Equal(80, gm.getKillCount());
        Assert.Equal(30, gm.getDeathCount());
        Assert.Equal(30, Saved("HeliSaves6"));
        Assert.False(PlayerPrefs.HasKey("MySaves"));

        // A leaderboard wave count above the local one raises it, and what those waves unlock opens.
        Fresh.Start();
        gm = Persistent();
        // Raising the wave count to 10 also adds BLADE to the powerup pool.
        gm.UnlockWavesUntil(10);
        Assert.Equal(10, gm.getWaveCount());
        Assert.Contains(gm.powerupPool, p => p.myName == "BLADE");
    }
}
