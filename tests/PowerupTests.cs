/*
 * Powerup tests play mission 1 through Mission, which resets the engine, sets the stage, seeds
 * Random and requires exit code 0. Input can be a fixed string or a Pilot. A Pilot is a TextReader
 * that calls a closure each time the host asks for the next line, so a test can choose its next
 * command from live game state. Toward and Traced build on the Pilot: Toward steers the heli at a
 * point, and Traced records the heli's position before each line. After the run, the engine is
 * still live and tests keep stepping frames and reading GameManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Play a stage: dash, powerups and the HUD slots, the border, the anti-camping missiles.
public class PowerupTests
{
    // The player at the keys: each next typed line is chosen from what the game shows at that moment (null, or 40 s of play, ends the run).
    class Pilot : TextReader
    {
        readonly Func<string> next;
        public Pilot(Func<string> next) { this.next = next; }
        /// <summary>
        /// Once Time.time passes 40, ReadLine returns null without calling the closure, which ends
        /// the run even if the closure never returns null.
        /// </summary>
        public override string ReadLine() { return Time.time > 40f ? null : next(); }
    }

    // Mission 1 on a fresh save, Random seeded.
    static string Mission(TextReader input, int seed = 1)
    {
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", 1);
        UnityEngine.Random.InitState(seed);
        StringWriter shown = new StringWriter();
        // Program.Run writes its shows to the StringWriter; any non-zero exit code fails the test.
        Assert.Equal(0, Program.Run("game", input, shown));
        return shown.ToString();
    }

    static string Mission(string input, int seed = 1)
    {
        return Mission(new StringReader(input), seed);
    }

    // Typed lines, with where the heli is before each one and at the end.
    static List<Vector3> Traced(string input)
    {
        List<Vector3> at = new List<Vector3>();
        // A string ending in "\n" splits with a trailing empty line, and an empty line is returned
        // as a line too.
        Queue<string> lines = new Queue<string>(input.Split('\n'));
        // A position is recorded before every read, including the final null read. For the
        // double-tap input, at[0] is before the first tap, at[2] after it, at[7] after the second
        // pair of taps, and at[12] after the last pair.
        Mission(new Pilot(() => { at.Add(Heli().position); return lines.Count > 0 ? lines.Dequeue() : null; }));
        return at;
    }

    static Transform Heli()
    {
        return GameManager.Instance.getPlayerTransform();
    }

    // Turn toward a point; once it is dead ahead and within range, do `act`.
    static string Toward(Vector3 point, string act, float range)
    {
        Vector3 to = point - Heli().position;
        // Height is dropped so only the heading in the plane decides the angle.
        to.y = 0f;
        float angle = Vector3.SignedAngle(Heli().forward, to, Vector3.up);
        // For turns over 2°, a positive signed angle gives D and a negative one gives A. The frame
        // count is |angle|/4 clamped to 1–20, so 30° gives "hold D 7" and 100° gives "hold D 20".
        if (Mathf.Abs(angle) > 2f)
            return (angle > 0f ? "hold D " : "hold A ") + Mathf.Clamp((int)(Mathf.Abs(angle) / 4f), 1, 20);
        // Once aimed, `act` is returned only within range; otherwise one frame of waiting closes
        // the distance.
        return to.magnitude < range ? act : "wait 1";
    }

    static int Missiles(string name)
    {
        int n = 0;
        // The prefix match also counts clones whose names add a suffix to the prefab's name.
        foreach (BulletDestroyScript b in UnityEngine.Object.FindObjectsOfType<BulletDestroyScript>())
            n += b.name.StartsWith(name) ? 1 : 0;
        return n;
    }

    [Fact]
    public void DashJumpsAheadThroughTheEnemyOnItsPath()
    {
        Vector3 from = Vector3.zero;
        // -1 means no dash yet. When the dash click is chosen, the kill count and start position
        // are captured, and the next call returns null to end the run.
        int kills = -1;
        Mission(new Pilot(() =>
        {
            if (kills >= 0)
                return null;
            GameObject enemy = GameManager.Instance.FindClosestEnemy(int.MaxValue);
            // The dash is clicked only with the enemy dead ahead and nearer than 110 units.
            string line = enemy == null ? "wait 5" : Toward(enemy.transform.position, "click DashButton", 110f);
            if (line.StartsWith("click"))
            {
                from = Heli().position;
                kills = GeneralManager.Instance.getKillCount();
            }
            return line;
        }));
        // The dash covers 120–123 units, more than the 110 it started within, and exactly one kill
        // is added on the way.
        Assert.InRange(Vector3.Distance(from, Heli().position), 120f, 123f);
        Assert.Equal(kills + 1, GeneralManager.Instance.getKillCount());
    }

    [Fact]
    public void DoubleTapDashesOnceTheOptionIsOnAndNotAgainUntilTheCooldownEnds()
    {
        string tap = "touch 300 300 1\ntouch 300 300 1\n";
        // Taps before the option is switched on, two pairs in a row once it is on, then a 90-frame
        // wait and a last pair.
        List<Vector3> at = Traced(tap + "click PauseButton\nclick DoubleTapButton\nclick ResumeButton\n" + tap + tap + "wait 90\n" + tap);
        Assert.True(Vector3.Distance(at[0], at[2]) < 10f);   // the option is off: no dash
        Assert.True(PlayerPrefsX.GetBool("UseDoubleTap"));
        // The first pair with the option on dashes the full distance.
        Assert.InRange(Vector3.Distance(at[5], at[7]), 120f, 126f);
        Assert.True(Vector3.Distance(at[7], at[9]) < 10f);   // refused while the cooldown runs
        // After the 90-frame wait the cooldown is over, and a pair dashes again.
        Assert.InRange(Vector3.Distance(at[10], at[12]), 120f, 126f);
    }

    [Fact]
    public void AutoTargetFromThePauseMenuAimsTheGunAtAnEnemyBehind()
    {
        Mission("wait 60\nclick PauseButton\nclick AutoTargetButton\nclick ResumeButton\n");
        GameManager gm = GameManager.Instance;
        // Up to 300 frames are allowed for at least one enemy to become a target.
        for (int i = 0; i < 300 && gm.myEnemyTargets.Count == 0; i++)
            Fresh.Frames(1);
        GameObject enemy = gm.myEnemyTargets[0];
        // The enemy is put 40 units straight behind the heli; ten frames later the gun must point
        // within 20° of it.
        enemy.transform.position = Heli().position - Heli().forward * 40f;
        Fresh.Frames(10);
        Vector3 toEnemy = enemy.transform.position - Heli().position;
        Assert.True(Vector3.Angle(Heli().GetComponentInChildren<PlayerGun>().transform.forward, toEnemy) < 20f);
    }

    [Fact]
    public void BubblesFlownIntoFillTheSlotsAndTheShieldSlotGivesTheShield()
    {
        // Circle until a bubble shows and fly into it, until one slot holds SHIELD; then use that slot.
        int slot = 0;
        Queue<string> then = new Queue<string>();
        string[] shown = Mission(new Pilot(() =>
        {
            Nappisysteemi hud = GameManager.Instance.HUDNapit;
            // Slots 1–3 are scanned, and the first holding SHIELD is stored in slot inside the
            // string being built. The queue then shows, uses that slot and shows again before null
            // ends the run.
            for (int i = 1; i < 4 && slot == 0; i++)
                if (hud.napisto[i].buttonName == "SHIELD")
                    then = new Queue<string>(new[] { "show", "click PowerupButton" + (slot = i), "show" });
            if (slot > 0)
                return then.Count > 0 ? then.Dequeue() : null;
            PowerUp bubble = UnityEngine.Object.FindObjectOfType<PowerUp>();
            // With no bubble, the heli circles. With one, Toward returns "wait 1" either way once
            // aimed, so the heli just flies straight into it.
            return bubble == null ? "hold A 30" : Toward(bubble.transform.position, "wait 1", 1000f);
        })).Split("scene: ");
        Assert.Contains("PowerupText" + slot + ": SHIELD", shown[1]);
        // The used slot's text has gone, and the shield is active.
        Assert.DoesNotContain("PowerupText" + slot, shown[2]);
        Assert.True(GameManager.Instance.isShieldActive());
        Assert.Equal(1, GeneralManager.Instance.getPowerupCount());
    }

    [Fact]
    public void HudSlotsHoldThreeSuperBubbleFillsTheFreeOnesAndAnEmptySlotDoesNothing()
    {
        // With no powerup held, clicking slot 1 only makes the host print that no such button is
        // active.
        Assert.Contains("no active button named PowerupButton1", Mission("wait 60\nclick PowerupButton1\n"));
        GameManager gm = GameManager.Instance;
        Nappisysteemi hud = gm.HUDNapit;
        gm.PowerupPicked("SHIELD", false);
        // Slot 2 is still empty, so this use does nothing: the TutorialCount check below confirms
        // no use happened.
        hud.UsePowerup(2);
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialCount"));   // nothing was used
        // The super pick at the heli's position fills the free slots, so all three are occupied.
        gm.PowerupPicked(gm.getPlayerPos(), true);
        Assert.Equal(3, hud.numberOfSlotsOccupied());
        Assert.Equal("SHIELD", hud.napisto[1].buttonName);
        // With every slot full, the later picks leave slot 1 as SHIELD. Slot 3's label breaks its
        // two-word name over two lines.
        gm.PowerupPicked("MISSILES", false);
        gm.PowerupPicked("SMART BOMB", false);
        Assert.Equal("SHIELD", hud.napisto[1].buttonName);
        Assert.Equal("SMART\nBOMB", hud.napisto[3].buttonText.text);
    }

    [Fact]
    public void MissilesLaunchAgainAfterTargetsDieMidLaunch()
    {
        Mission("wait 60\n");
        GameManager gm = GameManager.Instance;
        for (int i = 0; i < 300 && gm.myEnemyTargets.Count < 3; i++)
            Fresh.Frames(1);
        Assert.True(gm.myEnemyTargets.Count >= 3);
        gm.PowerupPicked("MISSILES", false);
        gm.HUDNapit.UsePowerup(1);
        Fresh.Frames(8);   // two missiles away, then all but one target die
        while (gm.myEnemyTargets.Count > 1)
            gm.myEnemyTargets[gm.myEnemyTargets.Count - 1].GetComponent<Hitpoints>().Kill();
        Fresh.Frames(30);
        // The count is taken after the target deaths and the wait, so the only change expected
        // next is the new launch: exactly one more missile within three frames.
        int flying = Missiles("HomingMissile");
        gm.PowerupPicked("MISSILES", false);
        gm.HUDNapit.UsePowerup(1);
        Fresh.Frames(3);
        Assert.Equal(flying + 1, Missiles("HomingMissile"));
    }

    [Fact]
    public void TheBorderTurnsTheHeliBackWithTheVignetteAndTheThirdCrossingOfAWaveKills()
    {
        List<float> facingIn = new List<float>();   // while outside: heading toward the centre (1) or away (-1)
        bool vignette = false, wasOut = false;
        int crossings = 0;
        Queue<string> then = new Queue<string>(new[] { "wait 200", "show" });   // after the notice of what the wave unlocked
        string shown = Mission(new Pilot(() =>
        {
            GameManager gm = GameManager.Instance;
            // After game over, the run waits 200 frames, shows the panel, then ends with null.
            if (gm.isGameOver())
                return then.Count > 0 ? then.Dequeue() : null;
            Vector3 back = gm.getMovingOrigo() - Heli().position;
            // The heli is outside when its distance from the moving centre exceeds the current
            // border radius.
            bool isOut = back.magnitude > gm.getCurrentBorderRadius();
            // Short-circuiting means a crossing is counted only on the frame the heli goes from
            // inside to outside. At the second crossing, WaveDone restarts the border's count.
            if (isOut && !wasOut && ++crossings == 2)
                gm.WaveDone();   // a wave done: the count starts again
            wasOut = isOut;
            if (isOut)
            {
                // A dot of 1 means heading straight at the centre and -1 straight away from it.
                facingIn.Add(Vector3.Dot(Heli().forward, back.normalized));
                vignette |= UnityEngine.Object.FindObjectOfType<SleekRender.SleekRenderPostProcess>().settings.vignetteEnabled;
            }
            return "wait 1";
        }));
        // The first sample outside is below -0.9, so the heli crossed while flying outward.
        Assert.True(facingIn[0] < -0.9f);
        Assert.Contains(facingIn, f => f > 0f);   // turned back while outside
        Assert.True(vignette);
        Assert.True(crossings >= 5);   // two before the wave was done, then three more
        Assert.Contains("GameOverText: GAME OVER", shown);
        Assert.True(Heli().GetComponent<Hitpoints>().hp < -90);   // the border's 99
    }

    [Fact]
    public void AntiCampingMissilesComeWhenTurningOrHoveringOverThreeSeconds()
    {
        // Two holds of 180 frames bring no enemy missiles, while one hold of 230 frames does. Each
        // Mission starts a fresh engine, so counts never carry over between runs.
        Mission("wait 130\nhold A 180\nhold A 180\n");
        Assert.Equal(0, Missiles("EnemyMissile"));
        Mission("wait 130\nhold A 230\n");
        Assert.True(Missiles("EnemyMissile") > 0);
        // A finger on each half makes the heli hover; 230 frames of hovering also bring missiles.
        Mission("wait 130\ntouch 300 300 900 300 230\n");
        Assert.True(Missiles("EnemyMissile") > 0);
    }
}
