using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Playing a stage: the tutorial and a mission through the host, and the rules they rest on (wave end, stage clear, unlocks).
public class StageTests
{
    // The typed input, read by the host; at each "#frozen" line (a comment to the host) it notes whether the game stands still
    // with the tutorial finger on a HUD slot.
    class Typed : StringReader
    {
        public readonly List<bool> frozen = new List<bool>();
        public Typed(string s) : base(s) { }
        public override string ReadLine()
        {
            string line = base.ReadLine();
            // Only this exact line records; the host still receives it and goes on.
            if (line == "#frozen")
                frozen.Add(Time.timeScale == 0f && GameManager.Instance.HUDNapit.finger.position.y > 0f);
            return line;
        }
    }

    static void KillWave()
    {
        // A copy is walked, so the loop still holds if a hit takes the enemy out of
        // myEnemyTargets; a List changed under its own foreach throws.
        foreach (GameObject enemy in GameManager.Instance.myEnemyTargets.ToArray())
            enemy.GetComponent<Hitpoints>().GotHit(999, "test");
        // Two frames pass before callers assert on the wave count or the progress bar.
        Fresh.Frames(2);
    }

    [Fact]
    public void TutorialExplainsThePickupsAndItsClearUnlocksMission1()
    {
        Fresh.Start();
        // A fixed seed, so the scripted holds and waits meet the same spawns on every run.
        UnityEngine.Random.InitState(1);
        Typed input = new Typed("click AcceptButton\nwait 60\nclick StartButton\nhold A 600\n#frozen\nshow\nclick PowerupButton1\n"
            + "hold A 1100\n#frozen\nclick PowerupButton1\nhold A 400\nhold A 900\n#frozen\nclick PowerupButton3\nwait 300\nshow\n");
        StringWriter output = new StringWriter();
        Assert.Equal(0, Program.Run("boot", input, output));

        // One entry per "#frozen" line: at each of the three pauses the game must stand still with
        // the finger on a slot.
        Assert.Equal(new[] { true, true, true }, input.frozen);
        Assert.Contains("PowerupText1: SMART / BOMB", output.ToString());
        Assert.Contains("StageUnlockedText: NEW MISSION UNLOCKED!", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("StageIndex"));
        Assert.Equal(1, PlayerPrefsSerializer.Load<int>("HeliSaves7"));
        // The tutorial adds nothing to the kill, wave or stage counters.
        Assert.Equal(0, GeneralManager.Instance.getKillCount() + GeneralManager.Instance.getWaveCount() + GeneralManager.Instance.getStageCount());

        int code;
        // A second boot reads the progress saved by the first.
        string next = Fresh.Play("boot", "wait 30\nclick StartButton\nshow\n", out code);
        Assert.True(GeneralManager.Instance.isTutorialDone());
        Assert.Contains("Season1Levels: 1/100 LEVELS UNLOCKED", next);
    }

    [Fact]
    public void MissionFromItsFinalWaveIsClearedAndUnlocksTheNextMission()
    {
        Fresh.Start();
        UnityEngine.Random.InitState(1);
        PlayerPrefs.SetInt("AgreementDone", 1);
        PlayerPrefs.SetInt("StageIndex", 1);
        PlayerPrefsSerializer.Save("HeliSaves7", 1); // the tutorial is done: mission 1 open
        PlayerPrefsSerializer.Save("HeliSaves1", 2); // two waves cleared before: the next one unlocks SWIRL
        int code;
        string shown = Fresh.Play("boot", "wait 30\nclick StartButton\nclick Season1Button\nwait 60\nclick CampaignButton\n"
            + "click ProceedButton\nclick WavesButton\nclick WaveUpButton\nclick WaveUpButton\nclick WaveUpButton\nclick WavesDoneButton\n"
            + "click StartButton\nwait 150\nshow\nhold A 170\nhold A 170\nhold A 90\nshow\nhold A 90\nshow\nwait 90\nshow\nwait 90\nshow\n"
            + "wait 200\nclick NextButton\nwait 60\nshow\n", out code);

        Assert.Equal(0, code);
        Assert.Contains("Infoboard: * FINAL WAVE *", shown);
        Assert.Contains("NotifierText: \"SWIRL\" / UNLOCKED!", shown);
        Assert.Contains("StageUnlockedText: NEW MISSION UNLOCKED!", shown);
        Assert.Contains("StageNameText: MISSION 2", shown);
        Assert.Equal(2, PlayerPrefs.GetInt("StageIndex"));
        Assert.Equal(2, PlayerPrefsSerializer.Load<int>("HeliSaves7"));
    }

    [Fact]
    public void WaveEndsOnlyWhenItsEnemiesAreDeadAndTheStageClearsAfterTheLastWave()
    {
        Fresh.Start();
        UnityEngine.Random.InitState(2);
        PlayerPrefs.SetInt("StageIndex", 1); // waits for each wave's enemies
        int code;
        Fresh.Play("title", "", out code);
        // Set before GoTo, so the game scene starts at wave 4, the final one.
        GeneralManager.Instance.SetStartWave(4);
        GeneralManager.Instance.GoTo("game");
        Fresh.Frames(10);
        GameManager gm = GameManager.Instance;
        gm.getPlayerTransform().GetComponent<Hitpoints>().SetGodmode(true);
        Fresh.Frames(500); // the final wave spawned and its delay over, its enemies alive
        Assert.Equal(4, gm.getCurrentWave());
        Assert.True(gm.getAliveEnemyCount() > 0);
        // No wave counts as done while its enemies live.
        Assert.Equal(0, GeneralManager.Instance.getWaveCount());

        KillWave();
        Assert.Equal(1, GeneralManager.Instance.getWaveCount());
        Assert.Equal(1f, gm.wavesProgress.value);
        Assert.False(gm.isGameOver());
        // The clear comes after a delay; 250 frames cover it.
        Fresh.Frames(250);
        Assert.True(gm.isGameOver());
        Assert.Equal(2, PlayerPrefs.GetInt("StageIndex"));

        // a stage that does not wait: the next wave comes while the last one's enemies live, and no wave is counted done
        Fresh.Start();
        // This stage does not wait for a wave's enemies.
        PlayerPrefs.SetInt("StageIndex", 11);
        Fresh.Play("game", "wait 450\n", out code);
        Assert.Equal(2, GameManager.Instance.getCurrentWave());
        // More enemies alive than the first wave's alone would leave, so wave 2 came while wave 1
        // still lived.
        Assert.True(GameManager.Instance.getAliveEnemyCount() > 2);
        Assert.Equal(0, GeneralManager.Instance.getWaveCount());
    }

    [Fact]
    public void StartWaveBelowOneStartsTheStageAtItsFirstWave()
    {
        Fresh.Start();
        int code;
        Fresh.Play("title", "", out code);
        PlayerPrefs.SetInt("StageIndex", 1);
        // Zero must be raised to wave 1 and must not throw.
        GeneralManager.Instance.SetStartWave(0);   // below the waves menu's least
        GeneralManager.Instance.GoTo("game");
        Fresh.Frames(200);
        Assert.Equal(0, Engine.exceptionCount);
        Assert.Equal(1, GameManager.Instance.getCurrentWave());
    }

    [Fact]
    public void ClearUnlocksTheNextStageOnlyOnceAndALossUnlocksNothing()
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        int code;
        Fresh.Play("game", "wait 5\n", out code);
        GameManager.Instance.StageClear();
        Assert.Equal(1, PlayerPrefs.GetInt("StageWasUnlocked"));
        Assert.Equal(2, PlayerPrefs.GetInt("StageIndex"));
        Assert.True(GeneralManager.Instance.isStageUnlocked(2));

        // mission 1 again, mission 2 already open: completed, but no new unlock
        PlayerPrefs.SetInt("StageIndex", 1);
        Fresh.Play("game", "wait 5\n", out code);
        GameManager.Instance.StageClear();
        // The flag is set again on every clear, so a repeat clear reads 0 here.
        Assert.Equal(0, PlayerPrefs.GetInt("StageWasUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("StageWasCompleted"));
        Assert.Equal(2, PlayerPrefsSerializer.Load<int>("HeliSaves7"));

        // mission 2 lost: mission 3 stays locked
        Fresh.Play("game", "wait 5\n", out code);
        GameManager.Instance.HurtPlayer(99);
        Fresh.Frames(2);
        Assert.True(GameManager.Instance.isGameOver());
        Assert.Equal(0, PlayerPrefs.GetInt("StageWasUnlocked"));
        Assert.False(GeneralManager.Instance.isStageUnlocked(3));
        Assert.Equal(2, PlayerPrefs.GetInt("StageIndex"));

        // the second season has its own unlocks: its mission 2 is new there though the first season's is open
        PlayerPrefs.SetInt("StageIndex", 1);
        Fresh.Play("game", "wait 5\n", out code);
        // Set after the scene loads and before the clear, so the clear counts toward the second
        // season.
        GeneralManager.Instance.seasonID = 1;
        GameManager.Instance.StageClear();
        Assert.Equal(1, PlayerPrefs.GetInt("StageWasUnlocked"));

        // and its progress stays its own across a reload: the first season stays at mission 2
        PlayerPrefsSerializer.Save("HeliSaves8", 5);
        Fresh.Play("game", "wait 5\n", out code);
        GeneralManager.Instance.seasonID = 1;
        GameManager.Instance.StageClear();
        // Going to the title reloads the saved progress before the checks.
        Fresh.Play("title", "", out code);
        Assert.Equal(2, GeneralManager.Instance.getHighestStage(0));
        Assert.Equal(5, GeneralManager.Instance.getHighestStage(1));
    }
}
