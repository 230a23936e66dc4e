using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Menus: boot routing, title, select, scene changes, exit; then the heli unlock, stage gate and boot routing rules.
public class MenuTests
{
    // Runs the host on the typed input; returns what it printed, and in log the console (Debug.Log, OpenURL).
    static string Play(string scene, string input, out string log)
    {
        string shown = null;
        int code;
        log = Fresh.Log(() => shown = Fresh.Play(scene, input, out code));
        return shown;
    }

    static string Play(string scene, string input)
    {
        string log;
        return Play(scene, input, out log);
    }

    // What each `show` printed, one entry per screen ("scene name\n  Object: text...").
    static string[] Screens(string shown)
    {
        // Dropping empty pieces makes entry 0 the first screen when nothing was printed before it.
        return shown.Replace("\r", "").Split("scene: ", StringSplitOptions.RemoveEmptyEntries);
    }

    // A returning player: agreement done, second boot, the highest stage unlocked and the waves cleared saved.
    static void Progress(int highestStage, int waves)
    {
        Fresh.Start();
        PlayerPrefs.SetInt("AgreementDone", 1);
        // BootCount 1 keeps the first scene away from the rate prompt, which needs a saved count
        // of 4 to 997.
        PlayerPrefs.SetInt("BootCount", 1);
        PlayerPrefsSerializer.Save("HeliSaves7", highestStage);
        PlayerPrefsSerializer.Save("HeliSaves1", waves);
    }

    [Fact]
    public void FirstBootAcceptsTheAgreementThenTitleWithDefaults()
    {
        Fresh.Start();
        string shown = Play(Program.FirstScene, "click AcceptButton\nwait 2\nshow\n");
        Assert.Contains("scene: title", shown);
        Assert.Contains("LevelsText: 0/100 LEVELS UNLOCKED", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("AgreementDone"));
        // The -1 default tells a stage index saved as 0 apart from one never saved.
        Assert.Equal(0, PlayerPrefs.GetInt("StageIndex", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("OrthoID"));
        Assert.Equal(155f, PlayerPrefs.GetFloat("CameraOrtho"));
        Assert.Equal(1, PlayerPrefs.GetInt("VideoFXSetting"));
        Assert.True(PlayerPrefs.HasKey("UseDoubleTap"));
        Assert.False(PlayerPrefsX.GetBool("UseDoubleTap"));
    }

    [Fact]
    public void TitleForcesTheTutorialThenOpensSeasonsAndShowsProgress()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("AgreementDone", 1);
        // With no progress saved, Start forces the tutorial (stage 0) instead of opening the
        // seasons.
        Assert.Contains("WaveText: TUTORIAL", Play("title", "click StartButton\nwait 3\nshow\n"));
        Assert.Equal(0, PlayerPrefs.GetInt("StageIndex"));

        Progress(6, 12);
        string shown = Play("title", "show\nclick StatsButton\nshow\nclick StartButton\nshow\nclick Season1Button\nwait 2\nshow\n");
        // Highest stage 6 reads as 6 levels unlocked and 5 missions done; the stats stay hidden
        // until StatsButton.
        Assert.Contains("LevelsText: 6/100 LEVELS UNLOCKED", Screens(shown)[0]);
        Assert.DoesNotContain("StatsText", Screens(shown)[0]);
        Assert.Contains("StatsText: MISSION PROGRESS: 5/100 /  / <color=#999999>TOTAL STATS</color> / WAVES: 12", shown);
        Assert.Contains("RecordText: WAVE COUNT: 12", shown);
        Assert.Contains("RankText: WORLD RANK: 1", shown);
        Assert.Contains("Season1Levels: 6/100 LEVELS UNLOCKED", shown);
        Assert.Contains("Season2Levels: 1/100 LEVELS UNLOCKED", shown);
        Assert.Contains("scene: select\n  SeasonText: SEASON 1", shown.Replace("\r", ""));
    }

    [Fact]
    public void CampaignGridRefusesALockedStageAndStartsTheChosenOne()
    {
        Progress(6, 12);
        string log;
        string shown = Play("select", "click CampaignButton\nwait 3\nshow\npress DownArrow\nwait 3\nclick ProceedButton\nshow\n", out log);
        Assert.Contains("StageNameText: MISSION 6", shown);
        // One row down is ten missions on: 6 to 16, which is locked until 15 is done.
        Assert.Contains("StageNameText: MISSION 16\n  StageUnlockText: LOCKED /  / COMPLETE MISSION 15\n  ProceedButtonLabel", shown.Replace("\r", ""));
        Assert.Contains("Stage 16 locked.", log);
        // Locked cells are drawn at alpha 0.4, open ones at full alpha.
        Assert.Equal(0.4f, GameObject.Find("row1__7").GetComponent<Image>().color.a);
        Assert.Equal(1f, GameObject.Find("row1__6").GetComponent<Image>().color.a);

        // Three steps right reach a locked heli and START is refused; a fourth lands on SPARROW,
        // which starts mission 3.
        shown = Play("select", "click CampaignButton\nwait 3\nclick row1__3\nwait 3\nshow\nclick ProceedButton\n"
            + "click HeliRightButton\nclick HeliRightButton\nclick HeliRightButton\nclick StartButton\nwait 3\nshow\nclick HeliRightButton\nclick StartButton\nwait 3\nshow\n");
        Assert.Contains("StageNameText: MISSION 3", shown);
        Assert.Contains("HeliUnlockText: LOCKED / (COMPLETE MISSION 30)", Screens(shown)[1]);   // START refused on the locked heli
        Assert.StartsWith("game", Screens(shown)[2]);
        Assert.Equal("SPARROW", GeneralManager.Instance.getHeliName());
        Assert.Equal(3, PlayerPrefs.GetInt("StageIndex"));
    }

    [Fact]
    public void EndlessSurvivalStartsAtTheChosenWave()
    {
        Progress(6, 12);
        // Two WaveUp clicks choose wave 3.
        string shown = Play("select", "click EndlessButton\nshow\nclick WavesButton\nclick WaveUpButton\nclick WaveUpButton\nshow\n"
            + "click WavesDoneButton\nclick StartButton\nwait 150\nshow\n");
        Assert.Contains("HeliBackEndlessButtonLabel: BACK", shown);
        Assert.Contains("WaveNumText: 3", shown);
        Assert.Contains("Infoboard: * WAVE 3 *", shown);
        // Endless survival runs as stage index 101.
        Assert.Equal(101, PlayerPrefs.GetInt("StageIndex"));
    }

    [Fact]
    public void NewStageNoteThenCancelGoesBackToTheTitle()
    {
        Progress(6, 12);
        // The flag makes select open with the new-mission note.
        PlayerPrefs.SetInt("StageWasUnlocked", 1);
        // The first Cancel leaves the heli choice for the grid, the second goes on to the title.
        string[] screens = Screens(Play("select", "show\nclick row1__2\nwait 3\nclick ProceedButton\npress Cancel\nwait 2\nshow\npress Cancel\nwait 2\nshow\n"));
        Assert.Contains("NewStageText: NEW MISSION UNLOCKED!", screens[0]);
        Assert.Contains("ProceedButtonLabel", screens[0]);
        Assert.Contains("StageNameText: MISSION 6", screens[1]); // back on the grid, at the highest stage
        Assert.DoesNotContain("HeliLeftButton", screens[1]);
        Assert.StartsWith("title", screens[2]);
    }

    [Fact]
    public void GalleryShowsThePowerupDataWhileHeld()
    {
        Progress(6, 0);
        // A 3-frame touch on the SHIELD cell fills the data panel; once released the panel is
        // hidden again.
        Play("select", "click GalleryButton\nwait 2\ntouch 263 620 3\n");
        PowerupDataMenu data = UnityEngine.Object.FindObjectOfType<PowerupDataMenu>();
        Assert.Equal("SHIELD", data.myTitle.text);
        Assert.Equal("UNLOCKED", data.myText.text);
        Assert.False(data.myPanel.activeSelf);
        // The panel shows only while a cell is held down.
        UI.PointerDown(new Vector2(573, 620));
        Fresh.Frames(1);
        Assert.True(data.myPanel.activeSelf);
        Assert.Equal("BLADE", data.myTitle.text);
        Assert.Equal("CLEAR 10 WAVES", data.myText.text);
        UI.PointerUp(new Vector2(573, 620));
        UI.PointerDown(new Vector2(449, 434));   // an empty cell, past the 18 powerups
        Fresh.Frames(1);
        Assert.False(data.myPanel.activeSelf);
        Make.Image("Cover", data.transform, 263, 620);   // an image drawn over SHIELD takes its presses
        UI.PointerDown(new Vector2(263, 620));
        Fresh.Frames(1);
        Assert.False(data.myPanel.activeSelf);
    }

    [Fact]
    public void SceneChangesGoThroughBlankLoaderBehindTheBlackCamera()
    {
        Fresh.Start();
        string shown = Play(Program.FirstScene, "click AcceptButton\nshow\nwait 1\nshow\n").Replace("\r", "");
        // The switch passes through blankLoader, which loads the scene named in NextLevel.
        Assert.Contains("scene: blankLoader\nscene: title", shown);
        Assert.Equal("title", PlayerPrefs.GetString("NextLevel"));
        Camera black = CameraBlack.Instance.myCam;
        Assert.False(black.enabled);
        UI.FindButton("ShopButton").onClick.Invoke();
        // The black camera covers the switch from the click and is off again two frames later.
        Assert.True(black.enabled);
        Fresh.Frames(2);
        Assert.False(black.enabled);
        Assert.Equal("shop", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CancelOnTheTitleAsksToExitThenCancelOrQuit()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("AgreementDone", 1);
        string[] screens = Screens(Play("title", "press Cancel\nwait 2\nshow\nclick CancelButton\nwait 2\nshow\n"
            + "press Cancel\nwait 2\npress Cancel\nwait 2\nshow\nclick QuitButton\nshow\n"));
        // Only three screens: the last show prints nothing because QuitButton ends the run.
        Assert.Equal(3, screens.Length);
        Assert.StartsWith("exit\n  ExitText: QUIT THE GAME?", screens[0]);
        Assert.StartsWith("title", screens[1]);
        // A second Cancel on the exit screen leaves it open; only CancelButton goes back.
        Assert.StartsWith("exit", screens[2]);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void HeliUnlocksFollowTheirTypeAndStepOrTheOverride()
    {
        Progress(6, 12); // mission 5 completed, 12 waves cleared
        Play("title", "");
        GeneralManager gm = GeneralManager.Instance;
        // Heli 0 unlocks by waves cleared, 1 and 2 by missions done.
        Assert.True(gm.isHeliUnlocked(0));  // waveCount 0
        Assert.True(gm.isHeliUnlocked(1));  // highestStage 5
        Assert.False(gm.isHeliUnlocked(2)); // highestStage 15
        Assert.False(gm.isHeliUnlocked(4));
        // Mission 5 no longer completed locks heli 1 again, so its rule reads that stage's
        // completed flag, not only the saved highest stage.
        gm.stageList[5].completed = false;
        Assert.False(gm.isHeliUnlocked(1));
        gm.vehicleData[0].unlockStep = 13;
        Assert.False(gm.isHeliUnlocked(0));
        Assert.Equal("LOCKED\n(CLEAR 13 WAVES)", gm.VehicleUnlockInfo());
        // 12 waves of the 13 needed: about 0.923.
        Assert.Equal(12f / 13f, gm.chosenHeliUnlockPercent(), 3);
        gm.BrowseHeli(-1);
        gm.BrowseHeli(-1);
        // Two steps back from heli 0 land on heli 2.
        Assert.Equal(2, gm.getChosenHeli());
        Assert.Equal("LOCKED\n(COMPLETE MISSION 15)", gm.VehicleUnlockInfo());
        // 5 of the 15 missions needed: about 0.333.
        Assert.Equal(5f / 15f, gm.chosenHeliUnlockPercent(), 3);
        gm.UnlockHelis();
        Assert.True(gm.isHeliUnlocked(0));
        Assert.Equal("", gm.VehicleUnlockInfo());
        Assert.Equal(1f, gm.chosenHeliUnlockPercent());
    }

    [Fact]
    public void StagesOpenUpToTheHighestUnlockedPerSeason()
    {
        Progress(6, 12);
        Play("title", "");
        GeneralManager gm = GeneralManager.Instance;
        Assert.True(gm.isTutorialDone());
        Assert.True(gm.isStageUnlocked(6));
        Assert.False(gm.isStageUnlocked(7));
        // Stage 101 is not opened by the campaign progress.
        Assert.False(gm.isStageUnlocked(101));
        PlayerPrefs.SetInt("StageIndex", 7);
        // The unlock text follows the saved StageIndex, not an argument.
        Assert.Equal("LOCKED\n\nCOMPLETE MISSION 6", gm.StageUnlockInfo());
        PlayerPrefs.SetInt("StageIndex", 6);
        Assert.Equal("", gm.StageUnlockInfo());
        // In season 2 only its first stage is open, matching "1/100" on the title.
        gm.seasonID = 1;
        Assert.True(gm.isStageUnlocked(1));
        Assert.False(gm.isStageUnlocked(2));
    }

    // The scene the first scene routes to, for the saved BootCount / AgreementDone / RatingDone (-1: not saved).
    static string BootTo(int boots, int agreement, int rated, string input = "show\n")
    {
        Fresh.Start();
        // -1 leaves that key unsaved.
        if (boots >= 0) PlayerPrefs.SetInt("BootCount", boots);
        if (agreement >= 0) PlayerPrefs.SetInt("AgreementDone", agreement);
        if (rated >= 0) PlayerPrefs.SetInt("RatingDone", rated);
        return Play(Program.FirstScene, input);
    }

    [Fact]
    public void BootRoutesToAgreementBeforeRateAndRateOnlyOnBoots5To998()
    {
        // The agreement comes first: without it saved as 1, neither rate nor title is reached,
        // whatever the count.
        Assert.StartsWith("agreement", Screens(BootTo(4, -1, -1))[0]);
        Assert.StartsWith("agreement", Screens(BootTo(10, 0, 0))[0]);
        Assert.StartsWith("title", Screens(BootTo(3, 1, -1))[0]);
        // The saved count is of earlier boots: saved 4 routes as boot 5, saved 997 as boot 998,
        // saved 998 as boot 999 and so to the title.
        Assert.StartsWith("rate", Screens(BootTo(4, 1, -1))[0]);
        Assert.StartsWith("rate", Screens(BootTo(997, 1, 0))[0]);
        Assert.StartsWith("title", Screens(BootTo(998, 1, 0))[0]);
        Assert.StartsWith("title", Screens(BootTo(4, 1, 1))[0]);

        // Quitting from the agreement prints no screen at all.
        Assert.Empty(BootTo(-1, -1, -1, "click QuitButton\nshow\n"));
        Assert.True(Application.quitRequested);

        string log;
        Fresh.Start();
        PlayerPrefs.SetInt("AgreementDone", 1);
        PlayerPrefs.SetInt("BootCount", 4);
        Assert.StartsWith("title", Screens(Play(Program.FirstScene, "click RateButton\nwait 2\nshow\n", out log))[0]);
        Assert.Contains("OpenURL: market://details?id=com.example.heli", log);
        // Rating sets the count to 999, past the last boot that asks, and marks RatingDone.
        Assert.Equal(999, PlayerPrefs.GetInt("BootCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("RatingDone"));

        Assert.StartsWith("title", Screens(BootTo(4, 1, -1, "click NotNowButton\nwait 2\nshow\n"))[0]);
        // "Not now" resets the count to 0, so the prompt comes back once it climbs to boot 5
        // again.
        Assert.Equal(0, PlayerPrefs.GetInt("BootCount"));
    }
}
