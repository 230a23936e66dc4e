/*
 * Enemy tests either spawn a wave prefab into a running stage through Spawn or build an effect by
 * hand with Fresh.Start and Make. After that, they step the shared Engine with Fresh.Frames and
 * check the objects, GameManager.Instance and Engine.exceptionCount. Spawn starts a fresh engine
 * and sets the stage, then lets the host run the game scene for 60 frames and makes the heli
 * immortal. Only then does it copy an enemy prefab out of the scene's SpawnWavesMaster.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Enemies, their spawners and weapons, and the effects they leave, each spawned into a running stage or made on its own.
public class EnemyTests
{
    // A copy of a prefab of the stage's waves, with the heli in godmode.
    static GameObject Spawn(int stage, int wave, int index)
    {
        // Must run before SetInt: the reset points PlayerPrefs at a new empty file, and a key
        // written earlier would go to the previous test's file.
        Fresh.Start();
        PlayerPrefs.SetInt("StageIndex", stage);
        int code;
        // Sixty frames of the game scene let the managers and the wave master exist before
        // FindObjectOfType. The exit code is not checked.
        Fresh.Play("game", "wait 60\n", out code);
        // Godmode keeps the heli alive through the long frame loops the tests run after this.
        GameManager.Instance.getPlayerTransform().GetComponent<Hitpoints>().SetGodmode(true);
        // The prefab is copied straight from the wave's enemyPrefab array, outside the spawner's
        // own timing, so the test controls when the enemy appears.
        return Object.Instantiate(Object.FindObjectOfType<SpawnWavesMaster>().waves[wave].enemyPrefab[index]);
    }

    [Fact]
    public void NestSpawnsAwayFromTheHeliWhileItHovers()
    {
        Spawn(12, 2, 0);
        Transform heli = GameManager.Instance.getPlayerTransform();
        // Keyed by object, so a cloner's distance is stored only on the first frame it is seen,
        // which is where it was placed; later movement cannot change it.
        Dictionary<SplitCloner, float> bornAt = new Dictionary<SplitCloner, float>();   // each cloner's distance when first seen
        Input.SetTouches(new Vector2(300f, 300f), new Vector2(900f, 300f));   // a finger on each half: the heli stops and hovers
        // One frame per pass, so every new cloner is measured on the frame it appears.
        for (int i = 0; i < 300; i++)
        {
            Fresh.Frames(1);
            foreach (SplitCloner cloner in Object.FindObjectsOfType<SplitCloner>())
                if (!bornAt.ContainsKey(cloner))
                    bornAt[cloner] = Vector3.Distance(cloner.transform.position, heli.position);
        }
        Input.SetTouches();
        Assert.Equal(0f, GameManager.Instance.getPlayerVelocity().magnitude);
        // Checked first so that Assert.All below cannot pass on an empty collection.
        Assert.NotEmpty(bornAt);
        Assert.All(bornAt.Values, d => Assert.True(d > 100f));
    }

    [Fact]
    public void ClonerSeenAndThenOutOfSightIsRemoved()
    {
        GameObject nest = Spawn(12, 2, 0);
        Transform heli = GameManager.Instance.getPlayerTransform();
        // A cloner is made from the nest's enemyType 40 units ahead of the heli, where it can be
        // seen. The nest is destroyed so it adds no other cloners.
        GameObject cloner = Object.Instantiate(nest.GetComponent<SpawnRate>().enemyType, heli.position + heli.forward * 40f, Quaternion.identity);
        Object.Destroy(nest);
        // A few frames in front of the heli mark the cloner as seen.
        Fresh.Frames(5);
        // Moving it 5000 units sideways takes it out of sight; 330 frames then give the removal
        // time to happen.
        cloner.transform.position = heli.position + Vector3.right * 5000f;
        Fresh.Frames(330);
        // Removal here means deactivation: the object still exists, but activeSelf is false.
        Assert.False(cloner.activeSelf);
    }

    [Fact]
    public void TeslaCoilBoltGoesToTheTargetItIsGivenAndOutWhenThatTargetIsGone()
    {
        TeslaCoil coil = Spawn(7, 1, 0).GetComponent<TeslaCoil>();   // rail twins
        Fresh.Frames(2);
        Transform target = new GameObject("target").transform;
        target.position = new Vector3(50f, 74f, 50f);
        coil.Strike(target, 1f);
        // After two frames, the last vertex of the line renderer must sit on the target, so the
        // bolt ends at the point it was given.
        Fresh.Frames(2);
        Assert.Equal(target.position, coil.lineRenderer.positions[coil.lineRenderer.positionCount - 1]);
        // With the target destroyed, the coil must switch the line off within two frames, rather
        // than keep drawing to a missing transform.
        Object.Destroy(target.gameObject);
        Fresh.Frames(2);
        Assert.False(coil.lineRenderer.enabled);
    }

    [Fact]
    public void RailTwinsWithoutTheirHitpointsSetLiveAndDieTogether()
    {
        GameObject twins = Spawn(7, 1, 0);
        // Clearing myHp runs the twins without their hitpoints assigned.
        twins.GetComponent<RailTwins>().myHp = null;
        // Thirty frames let the clone appear; GameObject.Find then gets it by its exact name,
        // cloned_rail_twin.
        Fresh.Frames(30);
        GameObject.Find("cloned_rail_twin").GetComponent<Hitpoints>().Kill();
        Fresh.Frames(2);
        // Killing the clone must throw nothing in any script, and it must also deactivate the
        // original twins.
        Assert.Equal(0, Engine.exceptionCount);
        Assert.False(twins.activeSelf);
    }

    [Fact]
    public void RandomLifespanDoesNotShrinkEachTimeThePooledObjectComesBack()
    {
        Fresh.Start();
        GameObject blast = new GameObject("Blast");
        // The blast starts inactive. Each SetActive pair below runs its enable and disable, as
        // reuse from a pool would.
        blast.SetActive(false);
        ObjectDestroyer destroyer = blast.AddComponent<ObjectDestroyer>();
        destroyer.randomize = true;
        destroyer.lifespan = 2f;
        // Ten reuse cycles; a randomized lifespan that built on its previous value each time would
        // have shrunk by the eleventh enable.
        for (int i = 0; i < 10; i++)
        {
            blast.SetActive(true);
            blast.SetActive(false);
        }
        blast.SetActive(true);
        // After 54 frames the blast must still be active, so the lifespan drawn from 2f on this
        // last enable was not cut down by the earlier cycles.
        Fresh.Frames(54);
        Assert.True(blast.activeSelf);
    }

    // A trigger killer with its defaults (every layer) over a wall that has no hitpoints.
    static TriggerKiller KillerOnAWall()
    {
        Fresh.Start();
        Make.Box(Make.Obj("Wall"), 10f);
        // The Rigidbody has gravity off, so the killer stays where it was made, over the wall, for
        // the whole run.
        GameObject killer = Make.Obj("Killer", null, 0, typeof(Rigidbody));
        killer.GetComponent<Rigidbody>().useGravity = false;
        Make.Sphere(killer, 5f, true);
        return killer.AddComponent<TriggerKiller>();
    }

    [Fact]
    public void TriggerKillerTouchingAColliderWithoutHitpointsThrowsNothing()
    {
        KillerOnAWall();
        Fresh.Frames(3);
        Assert.Equal(0, Engine.exceptionCount);
    }

    [Fact]
    public void TriggerKillerInStayModeLosesAHitpointForEachStayOverTheThreshold()
    {
        TriggerKiller killer = KillerOnAWall();
        // The chained assignment sets both flags to true.
        killer.useTriggerStay = killer.useHitpoints = true;
        Fresh.Frames(120);
        Assert.True(killer.gameObject.activeSelf);
        // After 120 frames of staying in contact with the wall, the killer is still active and its
        // hitpoints read exactly 3.
        Assert.Equal(3, killer.hitpoints);
    }
}
