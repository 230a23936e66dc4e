// The stages: StageLibrary's ground prefabs (StagePooler with its tiles) and each stage's SpawnWavesMaster with its waves.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Ground and wave prefabs are kept in static fields and rebuilt only when the first cached entry
/// is missing or destroyed. This file's P keeps no cache, so each call inside a build makes a new
/// prefab.
/// </summary>
public static class Stages
{
    /// <summary>
    /// Holds one entry per stage index from 0 to 101; many indices share the same four StagePooler
    /// objects.
    /// </summary>
    static StagePooler[] grounds;
    /// <summary>
    /// Each table is indexed by wave, then by the enemy prefabs spawned in that wave.
    /// </summary>
    static GameObject[][] tutorial, endless, bossA, bossB;
    /// <summary>
    /// Indexed as sets[set][wave]: four sets of four waves each, with the set chosen from the stage
    /// index the same way Grounds chooses a ground.
    /// </summary>
    static GameObject[][][] sets;

    // ---- ground ----

    public static StagePooler[] Grounds()
    {
        // Unity's overloaded null check also catches a destroyed object, so a missing first entry
        // rebuilds all four kinds.
        if (grounds != null && grounds[0] != null)
            return grounds;
        StagePooler[] kinds = { Ground("Meadow", 0), Ground("Desert", 1), Ground("City", 2), Ground("Ice", 3) };
        grounds = new StagePooler[102];
        for (int i = 0; i < grounds.Length; i++)
            grounds[i] = kinds[i == 0 ? 0 : i >= 100 ? 3 : ((i - 1) / 5) % 4];
        return grounds;
    }

    static StagePooler Ground(string name, int kind)
    {
        // The kind numbers follow Grounds: 0 Meadow, 1 Desert, 2 City, 3 Ice.
        GameObject root = P("Stage" + name, 0, 0f, typeof(StagePooler));
        StagePooler pooler = root.GetComponent<StagePooler>();
        pooler.starterPiece = Tile(name + "Start", true, 0);
        // Tile's last argument is the building count: tile A has 1, B has 2, C has none.
        pooler.variousPieces = new[] { Tile(name + "A", false, 1), Tile(name + "B", false, 2), Tile(name + "C", false, 0) };
        // Only Desert and Ice get a crater tile; other kinds get an empty array, not null.
        pooler.uncommonPieces = kind == 1 || kind == 3 ? new[] { Tile(name + "Crater", false, 3) } : new GameObject[0];
        // City and Ice also get a skyway tile with a flying car.
        pooler.uniquePieces = kind >= 2 ? new[] { SkyTile(name + "Skyway") } : new GameObject[0];
        pooler.takenGridPoints = new List<Vector2>();
        // Only City gets a LampChanger, holding a lamp prefab.
        if (kind == 2)
            root.AddComponent<LampChanger>().lamp = P("CityLamp", 0, 0f);
        return pooler;
    }

    // A 200x200 ground tile on the terrain layer with a few buildings: some shown at random, one only late in the game.
    static GameObject Tile(string name, bool starter, int buildings)
    {
        GameObject tile = P(name, 0, 0f, typeof(StagePopulate));
        StagePopulate pop = tile.GetComponent<StagePopulate>();
        pop.starterPiece = starter;
        // The ground slab is 200 wide and 2 thick, centred at the tile's origin.
        GameObject ground = Terrain("ground", tile, Vector3.zero, new Vector3(200f, 2f, 200f));
        List<GameObject> alt = new List<GameObject>();
        for (int i = 0; i < buildings; i++)
            alt.Add(Terrain("building" + i, tile, new Vector3(-60f + 50f * i, 15f, 40f - 30f * i), new Vector3(24f, 30f, 24f)));
        // allChildren holds only the ground; the buildings go into altObjects.
        pop.allChildren = new[] { ground };
        pop.altObjects = alt.ToArray();
        // Only tiles with two or more buildings, B and Crater, get the tower, 50 tall at (50, 25,
        // -50).
        pop.specialObjects = buildings > 1 ? new[] { Terrain("tower", tile, new Vector3(50f, 25f, -50f), new Vector3(16f, 50f, 16f)) } : new GameObject[0];
        return tile;
    }

    static GameObject SkyTile(string name)
    {
        // A one-building tile, marked as a special encounter whose ID is the tile's own name.
        GameObject tile = Tile(name, false, 1);
        StagePopulate pop = tile.GetComponent<StagePopulate>();
        pop.specialEncounter = true;
        pop.specialID = name;
        pop.waitForVisit = true;
        // The car sits 50 up near the tile's edge, and Setup turns its gravity off.
        GameObject car = C("skycar", tile, 0, 0f, new Vector3(0f, 50f, -90f), typeof(MeshRenderer), typeof(Rigidbody), typeof(SkycarCtrl));
        SkycarCtrl ctrl = car.GetComponent<SkycarCtrl>();
        ctrl.myTransform = car.transform;
        ctrl.rb = car.GetComponent<Rigidbody>();
        // Keeps the ground that Tile put at index 0 and adds the car, so both count as the tile's
        // children.
        pop.allChildren = new[] { pop.allChildren[0], car };
        return tile;
    }

    static GameObject Terrain(string name, GameObject tile, Vector3 pos, Vector3 size)
    {
        // Terrain goes on layer 13 with no sphere. A box of size 1 is added and the object is then
        // scaled, so the box ends up the size given.
        GameObject go = C(name, tile, Boot.TerrainLayer, 0f, pos, typeof(MeshRenderer));
        Make.Box(go, 1f);
        go.transform.localScale = size;
        return go;
    }

    // ---- waves ----

    public static GameObject Waves(int stageIndex)
    {
        // Uses the same rebuild rule as Grounds, testing the first tutorial prefab.
        if (tutorial == null || tutorial[0][0] == null)
            BuildUnits();
        GameObject go = Make.Obj("SpawnWavesMaster", null, 0, typeof(SpawnWavesMaster));
        SpawnWavesMaster swm = go.GetComponent<SpawnWavesMaster>();
        // The set cycles every five stages: stages 1–5 give 0, 6–10 give 1, 11–15 give 2, 16–20
        // give 3, and 21 gives 0 again. Endless stage 101 gives 20 % 4 = 0.
        int set = stageIndex <= 0 ? 0 : ((stageIndex - 1) / 5) % 4;
        GameObject[][] waves;
        // A stage of 0 or below is the tutorial, above 100 is endless, and every fifth stage in
        // between is a boss stage.
        if (stageIndex <= 0)
            waves = tutorial;
        else if (stageIndex > 100)
            waves = endless;
        else if (stageIndex % 5 == 0)
            waves = new[] { sets[set][0], sets[set][2], set % 2 == 0 ? bossA[0] : bossB[0] };
        else
            waves = sets[set];
        swm.waves = Array.ConvertAll(waves, w => new WaveList { enemyPrefab = w });
        // Only exactly stage 0 gets the tutorial delays and radii. A negative index gets tutorial
        // waves with the normal values.
        swm.spawnDelay = stageIndex == 0 ? 1.5f : 1f;
        swm.waveDelay = stageIndex > 100 ? 3f : 4f;
        swm.firstWaveDelay = stageIndex == 0 ? 3f : 2f;
        swm.doShuffle = stageIndex > 100;
        // This is false only on ordinary stages of set 2, that is stages 11–14, 31–34 and so on;
        // everywhere else the master waits for each wave's enemies to die.
        swm.waitUntilWaveEnemiesKilled = stageIndex == 0 || stageIndex > 100 || stageIndex % 5 == 0 || set != 2;
        // The border moves on set 1 stages (6–10, 26–30…) and in endless.
        swm.borderMoving = set == 1 || stageIndex > 100;
        // By set, shrink speed is 10, 12, 14, 16, the border radius 210, 200, 190, 180 and the
        // spawn radius 130, 140, 150, 160. The tutorial uses 240 and 140, and endless, with set 0,
        // gets the first values.
        swm.borderShrinkSpeed = 10 + set * 2;
        swm.borderRadius = stageIndex == 0 ? 240 : 210 - set * 10;
        swm.radius = stageIndex == 0 ? 140 : 130 + set * 10;
        Color[] ambient = { new Color(0.67f, 0.68f, 0.54f), new Color(0.8f, 0.66f, 0.45f), new Color(0.5f, 0.55f, 0.7f), new Color(0.75f, 0.85f, 0.9f) };
        // Ambient colour is chosen by set, with a separate tint for endless.
        swm.sceneAmbient = stageIndex > 100 ? new Color(0.6f, 0.45f, 0.5f) : ambient[set];
        return go;
    }

    // Every enemy, formation, spawner and weapon prefab; each wave-prefab root leaves GameManager's enemy list through
    // Hitpoints.Kill (shot, or kamikaze timer), SpawnRow/SpawnLine, NPCBoss or VolleyBullet.
    static void BuildUnits()
    {
        // This file's Bullet makes trigger bullets masked to the player, with a 3 s lifespan. The
        // three kinds differ in mover: BulletMovement at 90, a spinning Rigidbody bullet at 60,
        // and a velocity bullet at 130.
        GameObject bullet = Bullet("EnemyBullet", typeof(BulletMovement));
        bullet.GetComponent<BulletMovement>().speed = 90f;
        GameObject spinBullet = Bullet("SpinBullet", typeof(Rigidbody), typeof(SimpleBullet), typeof(SimpleSpin));
        spinBullet.GetComponent<SimpleBullet>().rb = spinBullet.GetComponent<Rigidbody>();
        spinBullet.GetComponent<SimpleBullet>().speed = 60;
        GameObject veloBullet = Bullet("VeloBullet", typeof(Rigidbody), typeof(SimpleVelo));
        veloBullet.GetComponent<SimpleVelo>().speed = 130;

        // effects left behind by enemies
        GameObject blast = P("Blast", 0, 0f, typeof(ParticleSystem), typeof(ParticleTree), typeof(ParticleColorOverride), typeof(ExplosionAudio), typeof(OnEnableShakeCamera), typeof(AnimScalePoolable), typeof(ObjectDestroyer));
        // There is no Tree helper in this file, so the particle parent is linked by hand.
        blast.GetComponent<ParticleTree>().psParent = blast.GetComponent<ParticleSystem>();
        blast.GetComponent<ObjectDestroyer>().lifespan = 1f;
        // BossBlast lists Blast three times, 0.3 s apart. Both bosses use it as every part's
        // SpawnOnDisable prefab.
        GameObject bossBlast = P("BossBlast", 0, 0f, typeof(MultiExplosion));
        bossBlast.GetComponent<MultiExplosion>().explosions = new[] { blast, blast, blast };
        bossBlast.GetComponent<MultiExplosion>().delay = 0.3f;
        GameObject bossDebris = P("BossDebris", 0, 0f, typeof(Debris), typeof(HitAudio), typeof(ObjectDestroyer));
        GameObject burst = P("Burst", 0, 0f, typeof(Rigidbody), typeof(MultiBullet));
        GameObject crosshair = P("TurretCrosshair", 0, 0f, typeof(MeshRenderer));
        // This 1.2 s object becomes the train's prepare object.
        GameObject warning = P("TrainWarning", 0, 0f, typeof(MeshRenderer), typeof(ObjectDestroyer));
        warning.GetComponent<ObjectDestroyer>().lifespan = 1.2f;
        GameObject shield = P("EnemyShield", 0, 0f, typeof(MeshRenderer), typeof(TextureAnimator));
        shield.GetComponent<TextureAnimator>().m_Renderer = shield.GetComponent<MeshRenderer>();
        shield.GetComponent<TextureAnimator>().m_Textures = new Texture[] { new Texture2D(1, 1) { name = "shieldA" }, new Texture2D(1, 1) { name = "shieldB" } };

        // NPC flyers, one for each movement
        GameObject tutorDrone = Npc("TutorDrone", NPCMovement.lookAt, 1, null);
        GameObject tutorHoming = Npc("TutorHoming", NPCMovement.homing, 2, null);
        GameObject tutorSin = Npc("TutorSin", NPCMovement.sin, 2, null);
        GameObject lookAt = Npc("Drone", NPCMovement.lookAt, 2, bullet);
        lookAt.GetComponent<NPC>().fireRate = 1.4f;
        GameObject homing = Npc("Hunter", NPCMovement.homing, 3, null);
        // The Hunter's 90 replaces Npc's default close distance of 60. Its gun uses
        // onCloseDistance firing at rate 1.2 with offset 0.3.
        homing.GetComponent<NPC>().closeDistance = 90;
        Gun(homing, bullet, NPCFiringType.onCloseDistance, 1.2f, 0.3f);
        GameObject sentry = Npc("Sentry", NPCMovement.lookAt, 3, null);
        sentry.GetComponent<NPC>().moveToOrigo = true;
        Gun(sentry, spinBullet, NPCFiringType.always, 2f, 1f);
        GameObject direct = Npc("Dart", NPCMovement.direct, 2, veloBullet, typeof(MyCollision));
        // The Dart sets close distance to -1 and turns autoAim on. As a direct mover, Npc already
        // gave it a 15 s kamikaze timer, and Collide points its MyCollision at the player layer.
        direct.GetComponent<NPC>().closeDistance = -1;
        direct.GetComponent<NPC>().autoAim = true;
        direct.GetComponent<NPC>().fireRate = 2.5f;
        Collide(direct);
        GameObject sin = Npc("Weaver", NPCMovement.sin, 3, bullet, typeof(SpawnOnDisable));
        // The Weaver's bullets start from a muzzle child 6 units ahead, and its SpawnOnDisable
        // drops the burst prefab.
        sin.GetComponent<NPC>().bulletStartPoint = C("muzzle", sin, 0, 0f, Vector3.forward * 6f).transform;
        sin.GetComponent<SpawnOnDisable>().prefab = burst;
        GameObject worm = Npc("Worm", NPCMovement.circle, 4, null, typeof(Mato));
        // The segments form a chain: segment1 is a child of the head, 12 back, and segment2 a
        // child of segment1, 10 further back. Each is on the enemy layer with its own Hitpoints,
        // and osa lists them head first.
        GameObject seg1 = C("segment1", worm, Boot.EnemyLayer, 4f, Vector3.back * 12f, typeof(MeshRenderer), typeof(Hitpoints));
        GameObject seg2 = C("segment2", seg1, Boot.EnemyLayer, 3f, Vector3.back * 10f, typeof(MeshRenderer), typeof(Hitpoints));
        worm.GetComponent<Mato>().osa = new[] { worm.transform, seg1.transform, seg2.transform };
        GameObject dasher = Npc("Dasher", NPCMovement.dasher, 3, null, typeof(SpawnOnDisable));
        dasher.GetComponent<SpawnOnDisable>().useDefaultExplosion = true;
        GameObject pingPong = Npc("Bouncer", NPCMovement.pingPongCircle, 4, bullet);
        Hitpoints bounceHp = pingPong.GetComponent<Hitpoints>();
        // The chained assignment sets all three nudge flags to true.
        bounceHp.doNudge = bounceHp.nudgeRecover = bounceHp.nudgeRotate = true;
        GameObject shielder = Npc("Shielder", NPCMovement.homing, 4, bullet, typeof(Shielder));
        shielder.GetComponent<Shielder>().shieldPrefab = shield;
        GameObject splitter = Npc("Splitter", NPCMovement.homing, 8, null);
        splitter.GetComponent<Hitpoints>().doSplit = true;
        splitter.transform.localScale = Vector3.one * 6f;
        // A SphereCollider's radius scales with its transform. After scaling by 6, a radius of 1
        // gives a world radius of 6, instead of the 30 that Npc's radius 5 would give.
        splitter.GetComponent<SphereCollider>().radius = 1f;

        // spawner-made enemies (not in the enemy list, so they time out)
        GameObject cloner = Npc("Cloner", NPCMovement.homing, 2, null, typeof(SplitCloner), typeof(CurrentVisibility), typeof(Hide));
        cloner.GetComponent<Hitpoints>().kamikaze = 15f;
        // The cloner is removed when not visible, and Hide links CurrentVisibility to an offscreen
        // mark 8 units above it.
        cloner.GetComponent<CurrentVisibility>().removeNotVisible = true;
        cloner.GetComponent<Hide>().other = cloner.GetComponent<CurrentVisibility>();
        cloner.GetComponent<Hide>().rend = C("offscreenMark", cloner, 0, 0f, Vector3.up * 8f, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        GameObject cop = Npc("Cop", NPCMovement.lookAt, 1, null, typeof(MyCollision));
        Collide(cop);
        // Flankers is an empty group. The Npc overload that takes a parent makes two flankers as
        // its children, at x -15 and 15 and 120 ahead.
        GameObject flankers = P("Flankers", 0, 0f);
        for (int i = 0; i < 2; i++)
            Npc("flanker" + i, NPCMovement.homing, 2, null, flankers, new Vector3(i * 30f - 15f, 0f, 120f)).GetComponent<Hitpoints>().kamikaze = 20f;

        // turret with a laser sight
        GameObject turret = Solid("Turret", 6f, 5, typeof(NPCGun), typeof(Turret), typeof(SpawnOnDisable));
        NPCGun turretGun = turret.GetComponent<NPCGun>();
        turretGun.firingType = NPCFiringType.always;
        turretGun.myBullet = bullet;
        turretGun.fireRate = 0.8f;
        turret.GetComponent<Turret>().myGun = turretGun;
        turret.GetComponent<Turret>().crosshairPrefab = crosshair;
        turret.GetComponent<SpawnOnDisable>().useDefaultExplosion = true;
        // The laser child, 10 units ahead, is given the turret's gun through LaserScaler.
        C("laser", turret, 0, 0f, Vector3.forward * 10f, typeof(MeshRenderer), typeof(LaserScaler)).GetComponent<LaserScaler>().gun = turretGun;

        // twins: plain line and electric
        GameObject twins = Twins("Twins", false, bullet);
        GameObject twinsElectric = Twins("TwinsElectric", true, spinBullet);

        // the border riders
        GameObject railTwins = Solid("RailTwins", 6f, 10, typeof(RailTwo), typeof(LineRenderer), typeof(TeslaCoil), typeof(RailTwins));
        // RailTwins has 10 hitpoints. Its script gets the rail, the hitpoints, a gun and the
        // player mask 256, and TeslaCoil gets the coil child's LineRenderer.
        RailTwins rails = railTwins.GetComponent<RailTwins>();
        rails.rail = railTwins.GetComponent<RailTwo>();
        rails.myHp = railTwins.GetComponent<Hitpoints>();
        rails.myGun = Gun(railTwins, bullet, NPCFiringType.always, 1.5f, 0f);
        rails.playerLayer = 1 << Boot.PlayerLayer;
        railTwins.GetComponent<TeslaCoil>().lineRenderer = C("coil", railTwins, 0, 0f, Vector3.zero, typeof(LineRenderer)).GetComponent<LineRenderer>();
        GameObject railRider = Solid("RailRider", 6f, 4, typeof(RailCtrl));
        Gun(railRider, spinBullet, NPCFiringType.always, 1f, 0.5f);
        GameObject tower = Solid("BorderTower", 8f, 6, typeof(KeepOnCircle), typeof(TowerCtrl));
        tower.GetComponent<KeepOnCircle>().auto = true;
        Gun(tower, bullet, NPCFiringType.always, 1.2f, 0f);
        // The radar on top of the tower swings 90° over 1 s, with a 0.5 s pause.
        AnimRotatorYoyoSeq radar = C("radar", tower, 0, 0f, Vector3.up * 10f, typeof(MeshRenderer), typeof(AnimRotatorYoyoSeq)).GetComponent<AnimRotatorYoyoSeq>();
        radar.y = 90f;
        radar.duration = 1f;
        radar.pauseDelay = 0.5f;
        GameObject marker = C("marker", tower, 0, 60f, Vector3.zero, typeof(LineRenderer), typeof(MarkerCtrl));
        // Setup adds a non-trigger sphere, so the marker's radius-60 collider is made a trigger
        // right after.
        marker.GetComponent<SphereCollider>().isTrigger = true;
        marker.GetComponent<MarkerCtrl>().myLine = marker.GetComponent<LineRenderer>();

        // snake: the lure leads, the head and body follow it
        GameObject snake = Npc("Snake", NPCMovement.homing, 5, null);
        // The snake root is a homing NPC that leads. The head sits 14 behind it and body parts at
        // 26, 38, 50, 62 and 74, 12 apart to match dist. All are kinematic direct children of the
        // root.
        GameObject head = C("head", snake, Boot.EnemyLayer, 5f, Vector3.back * 14f, typeof(MeshRenderer), typeof(Rigidbody), typeof(Hitpoints), typeof(Snake));
        head.GetComponent<Rigidbody>().isKinematic = true;
        head.GetComponent<Hitpoints>().kamikaze = 25f;
        Snake snakeHead = head.GetComponent<Snake>();
        snakeHead.isHead = snakeHead.headDeathDamagesBody = snakeHead.autoDestroyLeftovers = true;
        snakeHead.headTarget = snake.transform;
        snakeHead.dist = 12f;
        snakeHead.bodyPart = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            snakeHead.bodyPart[i] = C("body" + i, snake, Boot.EnemyLayer, 4f, Vector3.back * (26f + 12f * i), typeof(MeshRenderer), typeof(Rigidbody), typeof(Hitpoints));
            snakeHead.bodyPart[i].GetComponent<Rigidbody>().isKinematic = true;
        }

        // satellites around the player: the root only times out, the ring destroys itself at the end of its lifespan
        GameObject satellite = Solid("Satellite", 4f, 2, typeof(MyCollision), typeof(OtherTarget));
        // Each satellite has 2 hitpoints and a 13 s kamikaze timer, and its MyCollision is aimed
        // at the player.
        satellite.GetComponent<Hitpoints>().kamikaze = 13f;
        Collide(satellite);
        GameObject satellites = P("SatelliteRing", Boot.EnemyLayer, 0f, typeof(Hitpoints));
        satellites.GetComponent<Hitpoints>().kamikaze = 14f;
        // SatelliteRing was built with radius 0, so its root has no collider. The ring child
        // places satellites 40 out, with follow on, for 12 s.
        Satellites ring = C("ring", satellites, 0, 0f, Vector3.zero, typeof(Satellites)).GetComponent<Satellites>();
        ring.prefab = satellite;
        ring.radius = 40f;
        ring.follow = true;
        ring.lifespan = 12f;

        // wall builder and its pooled wall pieces
        GameObject wallPiece = Solid("WallPiece", 0f, 2, typeof(OtherTarget), typeof(SpawnOnDisable));
        // Radius 0 is passed here, so the wall piece gets a box of size 1 instead, scaled to a
        // 30-unit cube.
        Make.Box(wallPiece, 1f);
        wallPiece.transform.localScale = Vector3.one * 30f;
        wallPiece.GetComponent<SpawnOnDisable>().useDefaultExplosion = true;
        wallPiece.GetComponent<SpawnOnDisable>().defaultExplosionSize = 0;
        GameObject wallBuilder = Solid("WallBuilder", 8f, 6, typeof(WallBuilder));
        wallBuilder.GetComponent<Hitpoints>().kamikaze = 16f;
        wallBuilder.GetComponent<WallBuilder>().wallPiece = wallPiece;
        // The builder has 6 hitpoints and a 16 s kamikaze timer, and places wall pieces with freq
        // 0.3.
        wallBuilder.GetComponent<WallBuilder>().freq = 0.3f;

        // train with a coloured trail
        GameObject train = Solid("Train", 6f, 5, typeof(TrailRenderer), typeof(TrainMovement), typeof(TrailColorAnim), typeof(TrailColorOverride), typeof(MyCollision));
        // Solid made the body kinematic; the train switches that off, while its gravity stays off
        // from Setup.
        train.GetComponent<Rigidbody>().isKinematic = false;
        train.GetComponent<Hitpoints>().kamikaze = 20f;
        train.GetComponent<TrainMovement>().prepare = warning;
        train.GetComponent<TrailColorAnim>().tr = train.GetComponent<TrailRenderer>();
        Collide(train);

        // hammer chasing the player's tail: spikes hurt, its beam eats bullets
        GameObject hammer = Solid("Hammer", 6f, 6, typeof(Moukari), typeof(SpawnOnDisable));
        hammer.GetComponent<Hitpoints>().kamikaze = 30f;
        Moukari moukari = hammer.GetComponent<Moukari>();
        moukari.myCollider = hammer.GetComponent<SphereCollider>();
        moukari.child = C("hammerHead", hammer, 0, 0f, Vector3.forward * 5f, typeof(MeshRenderer)).transform;
        moukari.teslaBeam = C("beam", hammer, 0, 0f, Vector3.zero, typeof(LineRenderer), typeof(Salama)).GetComponent<Salama>();
        moukari.teslaBeam.lineRenderer = moukari.teslaBeam.GetComponent<LineRenderer>();
        moukari.teslaBeam.doDamage = true;
        // The enemy hammer's beam damages the bullet layer (1 << 11 = 2048), unlike the backup
        // powerup's beam, which targets enemies.
        moukari.teslaBeam.damageMask = 1 << Boot.BulletLayer;
        hammer.GetComponent<SpawnOnDisable>().prefab = burst;
        TriggerKiller spikes = C("spikes", hammer, 0, 7f, Vector3.zero, typeof(TriggerKiller)).GetComponent<TriggerKiller>();
        // Setup's sphere is not a trigger, so the radius-7 spikes set it themselves. Their
        // TriggerKiller is masked to the player, with useHitpoints on and hitpoints 3.
        spikes.GetComponent<SphereCollider>().isTrigger = true;
        spikes.mask = 1 << Boot.PlayerLayer;
        spikes.useHitpoints = true;
        spikes.hitpoints = 3;

        // volley: a slow missile that, once hit, blows up on what it touches
        GameObject volley = Npc("Volley", NPCMovement.direct, 2, null);
        // The volley moves at a speed between 35 and 45. As a direct mover, Npc gave it a 15 s
        // kamikaze timer.
        volley.GetComponent<NPC>().minSpeed = 35f;
        volley.GetComponent<NPC>().maxSpeed = 45f;
        VolleyBullet warhead = C("warhead", volley, 0, 6f, Vector3.zero, typeof(VolleyBullet)).GetComponent<VolleyBullet>();
        warhead.GetComponent<SphereCollider>().isTrigger = true;
        // The warhead is a radius-6 trigger masked to the player. It knows its volley root and
        // lasts 8 s.
        warhead.myRoot = volley;
        warhead.mask = 1 << Boot.PlayerLayer;
        warhead.useDefaultDebris = true;
        warhead.lifespan = 8f;

        // glider: weaves toward the player, then falls apart
        GameObject glider = Solid("Glider", 5f, 2, typeof(TestMover), typeof(MyCollision));
        // The glider has a 12 s kamikaze timer. TestMover moves it forward at 35 with a sideways
        // swing of speed 2 and size 20.
        glider.GetComponent<Hitpoints>().kamikaze = 12f;
        glider.GetComponent<TestMover>().forwardSpeed = 35f;
        glider.GetComponent<TestMover>().sidewaysSpeed = 2f;
        glider.GetComponent<TestMover>().sidewaysSize = 20f;
        Collide(glider);

        // formations
        GameObject rowTop = Row("RowTop", SpawnDir.top, lookAt, 5);
        GameObject rowBottom = Row("RowBottom", SpawnDir.bottom, sin, 4);
        GameObject rowLeft = Row("RowLeft", SpawnDir.left, direct, 4);
        GameObject rowRight = Row("RowRight", SpawnDir.right, homing, 3);
        // The right row also gets a RowSettings child that carries the flankers group.
        C("flank", rowRight, 0, 0f, Vector3.zero, typeof(RowSettings)).GetComponent<RowSettings>().prefab = flankers;
        // Each line spawns 4 enemies, 150 out, 1.2 s apart.
        GameObject lineTop = Line("LineTop", SpawnDir.top, dasher);
        GameObject lineRight = Line("LineRight", SpawnDir.right, direct);
        GameObject lineBottom = Line("LineBottom", SpawnDir.bottom, lookAt);
        GameObject lineLeft = Line("LineLeft", SpawnDir.left, pingPong);

        // spawners: a nest (SpawnRate) and a pooled cop spawner. The legacy SpawnWaves is placed nowhere, on purpose: it is a whole
        // wave driver of its own (SpawnWavesMaster's predecessor) that writes the wave number and the info board, so it cannot ride in a stage.
        GameObject nest = P("Nest", Boot.EnemyLayer, 0f, typeof(Hitpoints), typeof(SpawnRate));
        nest.GetComponent<Hitpoints>().kamikaze = 12f;
        SpawnRate rate = nest.GetComponent<SpawnRate>();
        rate.enemyType = cloner;
        rate.rate = 1.2f;
        rate.maxCount = 6;
        rate.radius = 150f;
        rate.heightLayer = 74f;
        GameObject copSpawner = P("CopSpawner", Boot.EnemyLayer, 0f, typeof(Hitpoints), typeof(SpawnerCS));
        copSpawner.GetComponent<Hitpoints>().kamikaze = 8f;
        copSpawner.GetComponent<SpawnerCS>().enemyType = new[] { cop };
        copSpawner.GetComponent<SpawnerCS>().maxCops = 4;

        // bosses
        GameObject bossBig = Boss("BossRing", 4, NPCBoss.BossRotationTarget.Target, NPCBoss.BossFireType.Both, bullet, bossBlast, bossDebris);
        GameObject bossSmall = Boss("BossTriad", 3, NPCBoss.BossRotationTarget.Origo, NPCBoss.BossFireType.Stopped, spinBullet, bossBlast, bossDebris);

        // The tutorial has three waves and is used for stage 0 and below.
        tutorial = new[]
        {
            new[] { tutorDrone, tutorDrone },
            new[] { tutorDrone, tutorHoming, tutorDrone },
            new[] { tutorSin, tutorHoming, tutorSin },
        };
        sets = new[]
        {
            new[]
            {
                new[] { lookAt, homing, lookAt, homing },
                new[] { rowTop, sin, rowBottom },
                new[] { turret, worm, worm, turret },
                new[] { twins, dasher, dasher },
            },
            new[]
            {
                new[] { lineRight, lineLeft, pingPong, pingPong },
                new[] { railTwins, tower, tower },
                new[] { railRider, shielder, railRider, shielder },
                new[] { snake, volley, volley, volley },
            },
            new[]
            {
                new[] { wallBuilder, train },
                new[] { satellites, hammer },
                new[] { nest, copSpawner, sentry },
                new[] { splitter, glider, glider, rowLeft, rowRight },
            },
            new[]
            {
                new[] { lineTop, lineBottom, sentry, direct },
                new[] { twinsElectric, dasher, shielder },
                new[] { turret, volley, hammer, pingPong },
                new[] { rowTop, splitter, tower, glider },
            },
        };
        bossA = new[] { new[] { bossBig } };
        bossB = new[] { new[] { bossSmall } };
        // Endless has five waves, shuffled because doShuffle is on above 100; the last wave is
        // BossTriad alone.
        endless = new[]
        {
            new[] { lookAt, homing, sin, direct },
            new[] { rowRight, turret, sentry },
            new[] { twins, dasher, worm },
            new[] { shielder, volley, pingPong, glider },
            new[] { bossSmall },
        };
    }

    static GameObject Bullet(string name, params Type[] movers)
    {
        GameObject go = P(name, Boot.BulletLayer, 2f, movers);
        // Setup's sphere is not a trigger, so it is switched here. BulletDestroyScript is added
        // after P, with mask 256 (the player).
        go.GetComponent<SphereCollider>().isTrigger = true;
        BulletDestroyScript bds = go.AddComponent<BulletDestroyScript>();
        bds.mask = 1 << Boot.PlayerLayer;
        bds.useDefaultDebris = true;
        bds.lifespan = 3f;
        return go;
    }

    static GameObject Npc(string name, NPCMovement movement, int hp, GameObject bullet, params Type[] extra)
    {
        return Npc(name, movement, hp, bullet, null, Vector3.zero, extra);
    }

    static GameObject Npc(string name, NPCMovement movement, int hp, GameObject bullet, GameObject parent, Vector3 pos, params Type[] extra)
    {
        Type[] types = new Type[] { typeof(MeshRenderer), typeof(Rigidbody), typeof(Hitpoints), typeof(NPC) };
        // Without a parent the NPC becomes a standalone prefab; with one it becomes a child at
        // pos. Either way it gets a radius-5 sphere on the enemy layer.
        GameObject go = parent == null ? P(name, Boot.EnemyLayer, 5f, types) : C(name, parent, Boot.EnemyLayer, 5f, pos, types);
        // Extra components are added after Setup has run, so a Renderer or Rigidbody among them
        // does not get the named material or have its gravity turned off.
        foreach (Type t in extra)
            go.AddComponent(t);
        go.GetComponent<Hitpoints>().hp = hp;
        NPC npc = go.GetComponent<NPC>();
        npc.movement = movement;
        npc.myBullet = bullet;
        // This is the default close distance; callers that need another value set it after Npc
        // returns.
        npc.closeDistance = 60;
        if (movement == NPCMovement.direct || movement == NPCMovement.sin)
            go.GetComponent<Hitpoints>().kamikaze = 15f; // they fly on past the player and out of reach
        return go;
    }

    // A shootable enemy that moves by its own script: kinematic body, collider and Hitpoints on the root.
    static GameObject Solid(string name, float radius, int hp, params Type[] extra)
    {
        // Radius 0 gives no sphere, and callers add a box instead, as WallPiece does.
        GameObject go = P(name, Boot.EnemyLayer, radius, typeof(MeshRenderer), typeof(Rigidbody), typeof(Hitpoints));
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.GetComponent<Hitpoints>().hp = hp;
        foreach (Type t in extra)
            go.AddComponent(t);
        return go;
    }

    static NPCGun Gun(GameObject owner, GameObject bullet, NPCFiringType type, float fireRate, float offset)
    {
        NPCGun gun = C("gun", owner, 0, 0f, Vector3.forward * 6f, typeof(NPCGun)).GetComponent<NPCGun>();
        // A Solid owner carries no NPC, so GetComponent returns null there and master stays unset.
        gun.master = owner.GetComponent<NPC>();
        gun.myBullet = bullet;
        gun.firingType = type;
        gun.fireRate = fireRate;
        gun.timeOffset = offset;
        return gun;
    }

    static void Collide(GameObject go)
    {
        go.GetComponent<MyCollision>().mask = 1 << Boot.PlayerLayer;
        go.GetComponent<MyCollision>().myHp = go.GetComponent<Hitpoints>();
    }

    static GameObject Twins(string name, bool electric, GameObject bullet)
    {
        // Twins have 8 hitpoints. The rotor turns 90° every 0.5 s as an incremental linear loop, a
        // steady 180° per second.
        GameObject go = Solid(name, 6f, 8, typeof(LineRenderer), typeof(Twins));
        Twins twins = go.GetComponent<Twins>();
        twins.electric = electric;
        twins.myHp = go.GetComponent<Hitpoints>();
        twins.myGun = Gun(go, bullet, NPCFiringType.always, 1f, 0f);
        twins.myAnim = C("rotor", go, 0, 0f, Vector3.up * 4f, typeof(MeshRenderer), typeof(AnimRotator)).GetComponent<AnimRotator>();
        twins.myAnim.y = 90f;
        twins.myAnim.duration = 0.5f;
        twins.myAnim.myLoop = LoopType.Incremental;
        twins.myAnim.myEase = Ease.Linear;
        return go;
    }

    static GameObject Row(string name, SpawnDir dir, GameObject enemy, int count)
    {
        SpawnRow row = P(name, 0, 0f, typeof(SpawnRow)).GetComponent<SpawnRow>();
        row.enemyType = enemy;
        row.count = count;
        row.distance = 130f;
        row.spacing = 22f;
        row.spawnDir = dir;
        return row.gameObject;
    }

    static GameObject Line(string name, SpawnDir dir, GameObject enemy)
    {
        SpawnLine line = P(name, 0, 0f, typeof(SpawnLine)).GetComponent<SpawnLine>();
        line.enemyType = enemy;
        line.count = 4;
        line.distance = 150f;
        line.delay = 1.2f;
        line.spawnDir = dir;
        return line.gameObject;
    }

    // A boss rig: the root orbits (AnimRotator), the arm may slide aside (AnimMover); the parts are the targets, each with a gun.
    static GameObject Boss(string name, int parts, NPCBoss.BossRotationTarget aim, NPCBoss.BossFireType fire, GameObject bullet, GameObject blast, GameObject debris)
    {
        // The root has no collider, so only the parts can be hit.
        GameObject root = P(name, 0, 0f, typeof(Rigidbody), typeof(AnimRotator), typeof(NPCBoss), typeof(HitpointsMaster), typeof(LineRenderer), typeof(SimpleLine));
        root.GetComponent<Rigidbody>().isKinematic = true;
        AnimRotator orbit = root.GetComponent<AnimRotator>();
        // The orbit turns 90° per 2.5 s as an incremental loop, a steady 36° per second; manualUse
        // is on, and NPCBoss holds this animator.
        orbit.y = 90f;
        orbit.duration = 2.5f;
        orbit.manualUse = true;
        orbit.myLoop = LoopType.Incremental;
        orbit.myEase = Ease.Linear;
        GameObject arm = C("arm", root, 0, 0f, Vector3.zero, typeof(AnimMover));
        AnimMover slide = arm.GetComponent<AnimMover>();
        slide.manualUse = true;
        slide.duration = 2f;
        // The arm slides through two yoyo loops toward coordinate 40.
        slide.loopCount = 2;
        slide.myLoop = LoopType.Yoyo;
        slide.targetCoordinate = 40f;
        NPCBoss boss = root.GetComponent<NPCBoss>();
        boss.animRot = orbit;
        boss.moveAnim = slide;
        boss.origo = root.transform;
        boss.bossRotationTarget = aim;
        boss.bossFireType = fire;
        // Rotation type follows fire type: Both when fire is Both, Moving otherwise.
        boss.bossRotationType = fire == NPCBoss.BossFireType.Both ? NPCBoss.BossRotationType.Both : NPCBoss.BossRotationType.Moving;
        boss.reverseProbability = 0.6f;
        boss.moveProbability = 0.5f;
        boss.boss = new Transform[parts];
        Hitpoints[] hps = new Hitpoints[parts];
        for (int i = 0; i < parts; i++)
        {
            // The parts are spaced evenly on a radius-50 circle. With 4 parts the yaws are 0, 90,
            // 180 and 270, putting part1 at (50, 0, 0); with 3 parts they are 0, 120 and 240.
            Vector3 pos = Quaternion.Euler(0f, 360f / parts * i, 0f) * Vector3.forward * 50f;
            GameObject part = C("part" + i, arm, Boot.EnemyLayer, 8f, pos, typeof(MeshRenderer), typeof(Hitpoints), typeof(SpawnOnDisable));
            hps[i] = part.GetComponent<Hitpoints>();
            hps[i].hp = 10;
            hps[i].isBoss = true;
            // Each part's SpawnOnDisable uses the blast passed in, which is BossBlast for both
            // bosses.
            part.GetComponent<SpawnOnDisable>().prefab = blast;
            NPCBossGun gun = C("gun", part, 0, 0f, Vector3.forward * 8f, typeof(NPCBossGun)).GetComponent<NPCBossGun>();
            gun.master = boss;
            gun.myBullet = bullet;
            gun.fireRate = 0.7f;
            boss.boss[i] = part.transform;
        }
        // Part 0 is the core. It gets MarkBoss, an armor sub-object with health 4, the guide
        // arrow, and one end of the line.
        GameObject core = boss.boss[0].gameObject;
        core.AddComponent<MarkBoss>();
        hps[0].subObjects = new[] { new SubGO { obj = C("armor", core, 0, 0f, Vector3.up * 4f, typeof(MeshRenderer), typeof(SimpleShake)), health = 4 } };
        GuideArrow pointer = C("pointer", root, 0, 0f, Vector3.zero, typeof(MeshRenderer), typeof(GuideArrow)).GetComponent<GuideArrow>();
        pointer.followPosition = core.transform;
        pointer.LookAtPosition = root.transform;
        root.GetComponent<SimpleLine>().line = root.GetComponent<LineRenderer>();
        // The line joins parts 0 and 1, so a boss needs at least two parts; both callers pass 3 or
        // 4.
        root.GetComponent<SimpleLine>().points = new[] { boss.boss[0], boss.boss[1] };
        HitpointsMaster master = root.GetComponent<HitpointsMaster>();
        // The master gets every part's Hitpoints and renderer, the pointer as its breakable, and
        // the debris prefab, with doReset off.
        master.slaveHP = hps;
        master.rend = Array.ConvertAll(boss.boss, t => (Renderer)t.GetComponent<MeshRenderer>());
        master.breakable = new[] { pointer.gameObject };
        master.debris = debris;
        master.doReset = false;
        return root;
    }

    // ---- the object helpers ----

    static GameObject P(string name, int layer, float radius, params Type[] components)
    {
        // There is no cache here, unlike Boot's P: each call builds a new prefab.
        return Setup(Make.Prefab(name, layer, components), radius);
    }

    static GameObject C(string name, GameObject parent, int layer, float radius, Vector3 pos, params Type[] components)
    {
        GameObject go = Make.Obj(name, parent.transform, layer, components);
        go.transform.localPosition = pos;
        return Setup(go, radius);
    }

    static GameObject Setup(GameObject go, float radius)
    {
        // The sphere is made without a trigger flag; callers that need a trigger set isTrigger
        // afterwards.
        if (radius > 0f)
            Make.Sphere(go, radius);
        // Every renderer present at this point gets the material named after the object, and every
        // Rigidbody has gravity turned off.
        foreach (Renderer r in go.GetComponents<Renderer>())
            r.sharedMaterial = Make.Mat(go.name);
        foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
            rb.useGravity = false;
        return go;
    }
}
