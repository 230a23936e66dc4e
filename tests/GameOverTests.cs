/*
 * Game-over tests drive the host with typed lines through Play. Play seeds Random, runs
 * Program.Run via Fresh.Play and captures the console with Fresh.Log. When Play returns, the
 * engine and its singletons are still live. Tests then read GameManager and GeneralManager, step
 * more frames with Program.Frames and press buttons through Click. Output is split on "scene: ",
 * so element 0 is everything before the first show and element n is the nth show. Endless builds
 * the select-menu input, and OwnRemoveAds sets the remove-ads state the way the shop would.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Play a stage: game over, retry and continue; endless survival; pause and its options.
public class GameOverTests
{
    // Select: endless survival from the chosen start wave (the first OK starts at wave 1).
    static string Endless(int wave)
    {
        // Endless(5) adds four WaveUpButton clicks (i = 1 to 4); Endless(1) adds none, so the run
        // starts at wave 1.
        string ups = "";
        for (int i = 1; i < wave; i++)
            ups += "click WaveUpButton\n";
        return "click EndlessButton\nclick WavesButton\n" + ups + "click WavesDoneButton\nclick StartButton\n";
    }

    // Runs the host on the typed input with Random seeded; returns what it printed, and in log the console (Debug.Log, ad events).
    static string Play(string scene, string input, out string log, int seed = 1)
    {
        string shown = null;
        int code;
        // Seeding before the run makes Random give the same sequence on every run, so a seed gives
        // the same game each time.
        UnityEngine.Random.InitState(seed);
        // Carriage returns are stripped so the "\n" in expected strings matches on every platform;
        // the exit code is discarded.
        log = Fresh.Log(() => shown = Fresh.Play(scene, input, out code).Replace("\r", ""));
        return shown;
    }

    static string Play(string scene, string input, int seed = 1)
    {
        string log;
        return Play(scene, input, out log, seed);
    }

    static void Click(string name, int frames)
    {
        // The button's onClick is invoked directly, then the frames run. FindButton returning null
        // would throw here, so the button must be on screen.
        UI.FindButton(name).onClick.Invoke();
        Program.Frames(frames);
    }

    // Remove-ads owned as the game learns it: the store has the receipt, the shop's restore writes RemoveAdsPurchased.
    static void OwnRemoveAds()
    {
        // The store flag is marked only for the shop run and cleared in finally even if Play
        // throws, so it cannot leak into later tests. The tests do not run in parallel.
        UnityPurchasing.TestMarkBought("heli100_remove_ads");
        try { Play("shop", "wait 60\nclick RestoreButton\nwait 10\n"); }
        finally { UnityPurchasing.TestUnmarkBought("heli100_remove_ads"); }
        // The key the shop's restore wrote stays in prefs after the store flag is cleared; that
        // key is what later runs rely on.
        Assert.True(PlayerPrefs.HasKey("RemoveAdsPurchased"));
    }

    [Fact]
    public void GameOverShowsTheMissionSavesTheDeathAndAnAdContinueRestoresTheWave()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        // Holding A for 1650 frames plays until the heli dies. The first show is the game-over
        // panel, and the second comes 140 frames after the ad continue.
        string[] shown = Play("game", "hold A 1650\nshow\nclick ContinueButton\nwait 140\nshow\n").Split("scene: ");
        Assert.Contains("GameOverText: GAME OVER", shown[1]);
        Assert.Contains("GameOverSubText: MISSION 1 : WAVE 3", shown[1]);
        Assert.Contains("RetryText: RETRY?", shown[1]);
        Assert.Contains("ContinueText: CONTINUE?", shown[1]);
        // At game over in wave 3, the death count (HeliSaves6) is saved as 1 and the wave count
        // (HeliSaves1) as 2.
        Assert.Equal(1, PlayerPrefsSerializer.Load<int>("HeliSaves6"));
        Assert.Equal(2, PlayerPrefsSerializer.Load<int>("HeliSaves1"));

        Assert.Contains("Infoboard: RESTARTING / * WAVE 3 *", shown[2]);
        Assert.Equal(3, GameManager.Instance.getCurrentWave());
        Assert.True(GameManager.Instance.isShieldActive());
        Assert.NotEmpty(GeneralManager.Instance.getRecentPowerups());
        // The board writes each space of a powerup name as " / ": for example, "SMART BOMB" is
        // shown as "SMART / BOMB".
        foreach (string p in GeneralManager.Instance.getRecentPowerups())
            Assert.Contains(": " + p.Replace(" ", " / "), shown[2]);
    }

    [Fact]
    public void EndlessLoopsTheWavesAndShowsTheWavesSurvived()
    {
        Fresh.Start();
        // Seed 3 with a start at wave 5; the 1100 frames of holding A end in game over after the
        // looped waves.
        string shown = Play("select", Endless(5) + "hold A 1100\nshow\n", 3);
        Assert.Equal(6, GameManager.Instance.getCurrentWave()); // past the last of the 5 waves: the loop
        Assert.Contains("GameOverSubText: SURVIVED 5 WAVES", shown);
        Assert.Contains("GameOverNote: MISSION: SURVIVAL", shown);
    }

    [Fact]
    public void CancelPausesAndResumesAndLosingFocusPauses()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        // Cancel toggles the pause: the first show is paused, and the second is back in the game
        // with the wave text.
        string[] shown = Play("game", "wait 30\npress Cancel\nshow\npress Cancel\nshow\n").Split("scene: ");
        Assert.Contains("PauseTitle: PAUSED", shown[1]);
        Assert.DoesNotContain("WaveText", shown[1]);
        Assert.DoesNotContain("PAUSED", shown[2]);
        Assert.Contains("WaveText: MISSION 1", shown[2]);
        Assert.Equal(1f, Time.timeScale);

        // Losing focus pauses by itself, without any key press, and the time scale drops to 0.
        Engine.SendApplicationFocus(false);
        Program.Frames(1);
        Assert.True(GameManager.Instance.isPaused());
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(UI.FindButton("ResumeButton"));
        Assert.True(SoundManager.Instance.musicSource.isPlaying); // the pause on a lost focus leaves the music on
        // Two clicks on MusicButton toggle off and back on, so the music must be playing again
        // after resume.
        Click("MusicButton", 1);
        Click("MusicButton", 1);
        Click("ResumeButton", 1);
        Assert.True(SoundManager.Instance.musicSource.isPlaying);
    }

    // Continues until the panel offers none: returns how many were taken; the other kind of button is never offered.
    static int ContinuesUntilNone(string button, string other)
    {
        // An endless run from wave 2; 200 frames let the game get going before the first death.
        Play("select", Endless(2) + "wait 200\n");
        int taken = 0;
        while (true)
        {
            // 99 damage ends the run; 90 frames let the game-over panel appear.
            GameManager.Instance.HurtPlayer(99);
            Program.Frames(90);
            Assert.Equal("GAME OVER", GameManager.Instance.gameOverText.text);
            // The other kind of continue button must not be offered on any round, including the
            // last.
            Assert.Null(UI.FindButton(other));
            if (UI.FindButton(button) == null)
                break;
            Assert.True(GeneralManager.Instance.isContinuesLeft());
            // Twenty frames after a continue, play has resumed, so the next HurtPlayer starts a
            // new round.
            Click(button, 20);
            taken++;
        }
        // The loop leaves only when the button is missing, and at that point no continues may
        // remain.
        Assert.False(GeneralManager.Instance.isContinuesLeft());
        Assert.Equal(0, GeneralManager.Instance.countContinuesLeft());
        return taken;
    }

    [Fact]
    public void ContinuesEndAfterThreeAdsOrFiveCreditsWhenRemoveAdsIsOwned()
    {
        Fresh.Start();
        // Both counts are taken in one prefs session. Owning remove-ads swaps the three ad
        // continues for five credit continues.
        Assert.Equal(3, ContinuesUntilNone("ContinueButton", "ContinueCreditsButton"));
        OwnRemoveAds();
        Assert.Equal(5, ContinuesUntilNone("ContinueCreditsButton", "ContinueButton"));
    }

    [Fact]
    public void RetryWaitsForTheUnlockNoticesReloadsAfterALossAndGoesToSelectAfterAWin()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        // Two waves are already saved, so the WaveDone below makes the third wave ever.
        PlayerPrefsSerializer.Save("HeliSaves1", 2);
        Play("game", "wait 30\n");
        GameManager first = GameManager.Instance;
        first.WaveDone(); // the third wave ever: SWIRL unlocks, its notice runs at game over
        first.HurtPlayer(99);
        Program.Frames(30);
        // While the unlock notice runs, GeneralManager is busy and Retry is ignored: 150 frames
        // later it is still the same GameManager.
        Assert.True(GeneralManager.Instance.isBusy());
        GeneralManager.Instance.Retry();
        Program.Frames(150);
        Assert.Same(first, GameManager.Instance);

        // Once the notice has passed, RetryButton reloads the game scene, which gives a new
        // GameManager instance.
        Click("RetryButton", 20);
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal("game", SceneManager.GetActiveScene().name);

        // After a win there is no retry button; NextButton leads to the select scene instead.
        GameManager.Instance.StageClear();
        Program.Frames(90);
        Assert.Null(UI.FindButton("RetryButton"));
        Click("NextButton", 20);
        Assert.Equal("select", SceneManager.GetActiveScene().name);
    }

    // Dies and retries three times in stage 1; returns the console of each loss and its retry.
    static string[] ThreeRetries()
    {
        // Each pass logs separately: a death, 70 frames for the panel, then a retry with 10 frames
        // to reload.
        Play("game", "wait 10\n");
        string[] logs = new string[3];
        for (int i = 0; i < 3; i++)
            logs[i] = Fresh.Log(() =>
            {
                GameManager.Instance.HurtPlayer(99);
                Program.Frames(70);
                Click("RetryButton", 10);
            });
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Engine.exceptionCount);
        return logs;
    }

    [Fact]
    public void ABannerAfterEachLossAnInterstitialEveryThirdRetryAndNeitherWhenRemoveAdsIsOwned()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        string[] retries = ThreeRetries();
        // Every loss loads a banner, but only the third retry opens and closes an interstitial.
        Assert.All(retries, r => Assert.Contains("HandleAdLoaded", r));
        Assert.DoesNotContain("HandleInterstitialOpened", retries[0] + retries[1]);
        Assert.Contains("HandleInterstitialOpened", retries[2]);
        Assert.Contains("HandleInterstitialClosed", retries[2]);
        // After the third retry's interstitial, mainosCounter reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("mainosCounter"));
        // A stage clear loads no banner.
        Assert.DoesNotContain("HandleAdLoaded", Fresh.Log(() => { GameManager.Instance.StageClear(); Program.Frames(90); }));

        // With remove-ads owned, the same three retries load no banner and open no interstitial.
        OwnRemoveAds();
        string owned = string.Concat(ThreeRetries());
        Assert.DoesNotContain("HandleAdLoaded", owned);
        Assert.DoesNotContain("HandleInterstitialOpened", owned);
    }

    [Fact]
    public void PauseOptionsCycleAtTheirEnds()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        Play("game", "wait 10\npress Cancel\n");
        // Each camera click saves the size and applies it to the main camera. After 185 the next
        // value is 125, so the sizes wrap at the end.
        foreach (float ortho in new[] { 185f, 125f, 155f })
        {
            Click("CameraButton", 1);
            Assert.Equal(ortho, PlayerPrefs.GetFloat("CameraOrtho"));
            Assert.Equal(ortho, Camera.main.orthographicSize);
        }
        Image vfxIcon = UI.FindButton("VFXButton").GetComponent<Image>();
        // VFX steps through 1, 2, 0, wrapping back to 0 after 2. Post-processing is on for any
        // step above 0. The VideoFX flag and quality level 1 come only at step 2.
        foreach (int vfx in new[] { 1, 2, 0 })
        {
            Click("VFXButton", 1);
            Assert.Equal(vfx, PlayerPrefs.GetInt("VideoFXSetting"));
            Assert.Equal("VFX" + vfx, vfxIcon.sprite.name);
            Assert.Equal(vfx > 0, Camera.main.GetComponent<SleekRender.SleekRenderPostProcess>().enabled);
            Assert.Equal(vfx == 2, PlayerPrefsX.GetBool("VideoFX"));
            Assert.Equal(vfx == 2 ? 1 : 0, QualitySettings.GetQualityLevel());
        }
        // Each toggle is clicked twice. On the first pass double tap and auto target turn on while
        // the SFX and music steps go to 0; the second pass reverses every one of them.
        foreach (bool on in new[] { true, false })
        {
            Click("DoubleTapButton", 1);
            Assert.Equal(on, PlayerPrefsX.GetBool("UseDoubleTap"));
            Click("AutoTargetButton", 1);
            Assert.Equal(on, GameManager.Instance.isAutoTarget());
            Click("SFXButton", 1);
            Assert.Equal(on ? 0 : 1, PlayerPrefs.GetInt("SfxVolStep"));
            Assert.Equal(on ? 0f : 1f, AudioListener.volume);
            Click("MusicButton", 1);
            Assert.Equal(on ? 0 : 1, PlayerPrefs.GetInt("MusicVolStep"));
        }
    }
}
