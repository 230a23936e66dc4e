// The first scene (ResolutionPreset, FirstBootSettings) and the objects that live across scenes: GeneralManager with the powerups and
// helicopters, SoundManager, MainosManager, PoolManager with its prefabs, JoystickControl, CameraBlack, the Purchaser and GPManager.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every prefab and cross-scene object in code. BuildPersistent has to run before any scene
/// builder that reads GeneralManager, PoolManager or SoundManager fields; Scenes.Add runs it first
/// whenever GeneralManager.Instance is null.
/// </summary>
public static class Boot
{
    // Layers: the player (MarkerCtrl.cs:51), enemies (Salama.cs:106), powerup bubbles, bullets (BulletDestroyScript.cs:61), terrain.
    public const int PlayerLayer = 8;
    public const int EnemyLayer = 9;
    public const int PowerupLayer = 10;
    public const int BulletLayer = 11;
    public const int TerrainLayer = 13;
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer. The target seeker's large sphere is put
    /// there so raycasts using the default mask pass through it.
    /// </summary>
    const int IgnoreRaycastLayer = 2;
    /// <summary>
    /// These are bit masks built from the layer numbers: Enemies is 1 &lt;&lt; 9 = 512 and Player
    /// is 1 &lt;&lt; 8 = 256. They go into mask fields, while the plain layer numbers go to
    /// Make.Prefab and Make.Obj.
    /// </summary>
    const int Enemies = 1 << EnemyLayer;
    const int Player = 1 << PlayerLayer;

    /// <summary>
    /// Holds the prefabs made by P and the notifier, keyed by name. A later request for the same
    /// name returns the first object and ignores its new arguments. An entry whose object was
    /// destroyed compares equal to null under Unity's overloaded operator, so it is built again.
    /// </summary>
    static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    public static void BuildBoot()
    {
        // The boot object caps the resolution preset at 1280; FirstBootSettings goes on the same
        // object.
        Make.Obj("Boot", null, 0, typeof(ResolutionPreset), typeof(FirstBootSettings)).GetComponent<ResolutionPreset>().max = 1280;
    }

    public static void BuildPersistent()
    {
        // Ads first: MainosManager.Start must run before GeneralManager.Start, which marks remove-ads owned (MainosManager.Start then skips the ad setup).
        Make.Obj("MainosManager", null, 0, typeof(MainosManager));
        // GeneralManager (with the store listener on the same object, so it lives as long as GeneralManager does).
        GameObject gmObject = Make.Obj("GeneralManager", null, 0, typeof(GeneralManager), typeof(Purchaser));
        // The Purchaser was added to the GeneralManager object itself, so myPurchase points at a
        // sibling component.
        GeneralManager gm = gmObject.GetComponent<GeneralManager>();
        gm.myPurchase = gmObject.GetComponent<Purchaser>();
        gm.seasonID = 0;
        gm.cameraOrtho = 155f;
        gm.dashIcon = Make.Sprite("DashIcon");
        // Each vehicle pairs an unlock rule with its helicopter prefab. SPARROW is open at wave
        // count 0; the others need a highest stage of 5, 15 and 30. Heli's arguments are, in
        // order: primary bullet and fire mode, fire rate, secondary bullet and mode, charged
        // bullet and its count.
        gm.vehicleData = new[]
        {
            Vehicle("SPARROW", UnlockType.waveCount, 0, Heli("HeliFast", HeliType.fast, BulletType.playerBullet, FireMode.single, 0.14f, BulletType.standard, FireMode.doubleFire, BulletType.strong, 20)),
            Vehicle("HORNET", UnlockType.highestStage, 5, Heli("HeliAgile", HeliType.agile, BulletType.playerBullet, FireMode.doubleFire, 0.16f, BulletType.fast, FireMode.single, BulletType.homing, 20)),
            Vehicle("GUNSHIP", UnlockType.highestStage, 15, Heli("HeliGunner", HeliType.gunner, BulletType.playerBullet, FireMode.triple, 0.18f, BulletType.standard, FireMode.triple, BulletType.laser, 25)),
            Vehicle("TITAN", UnlockType.highestStage, 30, Heli("HeliHeavy", HeliType.heavy, BulletType.strong, FireMode.single, 0.22f, BulletType.playerBullet, FireMode.sides, BulletType.nuke, 10)),
        };

        // PoolManager: bullets (layer 11 triggers), effects, the powerup bubble, the shield and the auto-missile markers.
        PoolManager pm = Make.Obj("PoolManager", null, 0, typeof(PoolManager)).GetComponent<PoolManager>();
        // Bullet's arguments are target mask, damage, speed and lifespan. The player bullet hits
        // enemies (damage 1, speed 260, 1.2 s). The enemy bullet hits only the player and is
        // slower but lasts longer (80, 4 s).
        pm.playerBullet = Bullet("PlayerBullet", Enemies, 1, 260f, 1.2f);
        pm.enemyBullet = Bullet("EnemyBullet", Player, 1, 80f, 4f);
        // The optional action runs after the shared fields are set, so per-bullet extras such as
        // the 360 turn speed of the homing kinds land on top of them.
        pm.homingMissile = Bullet("HomingMissile", Enemies, 3, 160f, 3f, b => b.GetComponent<BulletMovement>().turnSpeed = 360f);
        pm.weakPowerupBullet = Bullet("WeakBullet", Enemies, 1, 240f, 1.2f);
        pm.strongPowerupBullet = Bullet("StrongBullet", Enemies, 2, 220f, 1.4f);
        pm.homingPowerupBullet = Bullet("HomingBullet", Enemies, 1, 180f, 2f, b => b.GetComponent<BulletMovement>().turnSpeed = 360f);
        pm.laserPowerupBullet = Bullet("LaserBullet", Enemies, 1, 400f, 0.8f, b => b.piercing = true);
        pm.nukePowerupBullet = Bullet("NukeBullet", Enemies, 10, 120f, 3f, b => b.alwaysDebris = true);
        pm.fastPowerupBullet = Bullet("FastBullet", Enemies, 1, 360f, 1f);
        pm.hyperPowerupBullet = Bullet("HyperBullet", Enemies, 2, 420f, 1f, b => b.piercing = true);
        pm.wandererPowerupBullet = Bullet("WandererBullet", Enemies, 1, 60f, 4f);
        pm.swirlPowerupBullet = Bullet("SwirlBullet", Enemies, 1, 150f, 1.5f);
        pm.spinPowerupBullet = Bullet("SpinBullet", Enemies, 1, 150f, 1.5f);
        // A speed of 0 with a 6 s lifespan and damage 3: the mine bullet trades movement for
        // staying power.
        pm.minePowerupBullet = Bullet("MineBullet", Enemies, 3, 0f, 6f);
        pm.bladePowerupBullet = Bullet("BladeBullet", Enemies, 2, 200f, 1.5f, b => b.piercing = true);
        pm.electricPowerupBullet = Bullet("ElectricBullet", Enemies, 1, 250f, 1f, b => b.hitBullets = true);
        pm.chargedPowerupBullet = Bullet("ChargedBullet", Enemies, 5, 300f, 1.5f, b => { b.charged = true; b.piercing = true; });
        pm.tinyPowerupBullet = Bullet("TinyBullet", Enemies, 1, 300f, 0.8f);
        // The trailing type goes into Bullet's params list, so Sintti is added along with the
        // three base components. The action then adds a Rigidbody with gravity turned off.
        pm.sinttiPowerupBullet = Bullet("SinttiBullet", Enemies, 1, 150f, 3f, b => b.gameObject.AddComponent<Rigidbody>().useGravity = false, typeof(Sintti));
        pm.bouncyPowerupBullet = Bullet("BouncyBullet", Enemies, 1, 200f, 2f);
        pm.bubblePowerupBullet = Bullet("BubbleBullet", Enemies, 1, 50f, 3f, b => { b.piercing = true; b.hitBullets = true; });
        // Fx takes the lifetime in seconds; any trailing types become extra components, such as
        // the audio on Debris and Explosion.
        pm.flash = Fx("Flash", 0.3f);
        pm.debris = Fx("Debris", 0.8f, typeof(HitAudio));
        pm.enemyTeleport = Fx("EnemyTeleport", 1f);
        pm.explosion = Fx("Explosion", 1.2f, typeof(ExplosionAudio));
        pm.bigFlash = Fx("BigFlash", 0.6f, typeof(AnimScalePoolable));
        pm.powerupPicked = Fx("PowerupPicked", 0.5f, typeof(AnimScalePoolable));
        pm.defaultBirthParticle = Fx("BirthParticle", 0.8f);
        // Unlike the Fx effects, the fullscreen explosion ends through DestroySoon after 2 s
        // rather than an ObjectDestroyer lifespan, and it carries OnEnableShakeCamera.
        pm.explosionFullscreen = P("ExplosionFullscreen", 0, 0f, go => Tree(go).AddComponent<DestroySoon>().delay = 2f, typeof(ParticleSystem), typeof(ParticleTree), typeof(ExplosionAudio), typeof(OnEnableShakeCamera));
        // The pickup bubble gets a radius-6 trigger on the powerup layer, and both visual children
        // are put on that layer too. Its PowerUp lifespan is 6 s.
        pm.powerup = P("PowerUp", PowerupLayer, 6f, go =>
        {
            PowerUp p = go.GetComponent<PowerUp>();
            p.rendi = go.GetComponent<MeshRenderer>();
            p.blinker = go.GetComponent<Blinky>();
            p.gos = new[] { Visual("Bubble", go.transform, PowerupLayer), Visual("SuperBubble", go.transform, PowerupLayer) };
            p.lifespan = 6f;
        }, typeof(MeshRenderer), typeof(Blinky), typeof(PowerUp));
        pm.shield = P("Shield", 0, 0f, go =>
        {
            ShieldVisuals v = go.GetComponent<ShieldVisuals>();
            v.rendi = go.GetComponent<MeshRenderer>();
            v.myMesh = go.GetComponent<MeshFilter>();
            v.myMaterias = new[] { Make.Mat("Shield1"), Make.Mat("Shield2"), Make.Mat("Shield3") };
            v.shieldMeshes = new[] { new Mesh { name = "Shield1" }, new Mesh { name = "Shield2" }, new Mesh { name = "Shield3" } };
            ShieldTexture t = go.GetComponent<ShieldTexture>();
            // ShieldTexture is given the same MeshRenderer that ShieldVisuals uses, and each of
            // their arrays holds three entries.
            t.rendi = v.rendi;
            t.myTextures = new[] { new Texture2D(1, 1) { name = "Shield1" }, new Texture2D(1, 1) { name = "Shield2" }, new Texture2D(1, 1) { name = "Shield3" } };
        }, typeof(MeshRenderer), typeof(MeshFilter), typeof(ShieldVisuals), typeof(ShieldTexture));
        pm.autoMissileMarker = P("AutoMissileMarker", 0, 10f, go =>
        {
            // A single LineRenderer child is created and its reference is handed to both
            // MarkerCtrl and MarkerTexture.
            LineRenderer line = Make.Obj("Bolt", go.transform, 0, typeof(LineRenderer)).GetComponent<LineRenderer>();
            go.GetComponent<MarkerCtrl>().myLine = line;
            MarkerTexture m = go.GetComponent<MarkerTexture>();
            m.rendi = go.GetComponent<MeshRenderer>();
            m.particles = go.GetComponent<ParticleSystem>();
            m.line = line;
            m.myTextures = new[] { new Texture2D(1, 1) { name = "Marker1" }, new Texture2D(1, 1) { name = "Marker2" } };
            m.myColors = new[] { Color.cyan, Color.red };
            m.myGradients = new[] { new Gradient(), new Gradient() };
            m.lineMat = new[] { Make.Mat("Bolt1"), Make.Mat("Bolt2") };
        }, typeof(MeshRenderer), typeof(ParticleSystem), typeof(MarkerCtrl), typeof(MarkerTexture));

        // Powerups, in unlock order (waves cleared); the first three are there from the start. Each prefab carries its effect.
        gm.powerupData = new[]
        {
            Powerup("SHIELD", 0, P("PuShield", 0, 0f, go => go.GetComponent<ShieldSettings>().duration = 6f, typeof(ShieldSettings))),
            Powerup("SMART BOMB", 0, P("PuSmartBomb", 0, 0f, go =>
            {
                MultiExplosion m = go.GetComponent<MultiExplosion>();
                // SmartBlast is built inside the smart bomb's setup. It is a radius-40 trigger
                // that kills anything in the Enemies mask and ends through DestroySoon after 0.4
                // s. The explosions array lists it four times, with delay 0.15 and area 60.
                GameObject blast = P("SmartBlast", 0, 40f, b =>
                {
                    b.GetComponent<TriggerKiller>().mask = Enemies;
                    Tree(b).AddComponent<DestroySoon>().delay = 0.4f;
                }, typeof(ParticleSystem), typeof(ParticleTree), typeof(TriggerKiller), typeof(ExplosionAudio), typeof(OnEnableShakeCamera));
                m.explosions = new[] { blast, blast, blast, blast };
                m.delay = 0.15f;
                m.area = 60f;
            }, typeof(MultiExplosion))),
            Powerup("MISSILES", 0, P("PuMissiles", 0, 0f, null, typeof(MissileSettings))),
            Powerup("SWIRL", 3, GunPowerup("PuSwirl", pm.swirlPowerupBullet, 0.04f, true, 0f)),
            Powerup("DRONE", 6, P("PuDrone", 0, 0f, go =>
            {
                go.GetComponent<Rigidbody>().useGravity = false;
                go.GetComponent<DestroySoon>().delay = 12f;
                // Gun returns the gun child, and the FollowPlayer on that child takes rotation but
                // not position. The drone body moves on its own while its gun turns as the player
                // does.
                FollowPlayer aim = Gun(go.transform, pm.weakPowerupBullet, 0.3f, 0f).AddComponent<FollowPlayer>();
                aim.followPosition = false;
                aim.followRotation = true;
            }, typeof(MeshRenderer), typeof(Rigidbody), typeof(Sintti), typeof(DestroySoon))),
            Powerup("BLADE", 10, GunPowerup("PuBlade", pm.bladePowerupBullet, 0.3f, false, 0f)),
            Powerup("LASER SWORD", 15, P("PuLaserSword", 0, 0f, go =>
            {
                go.GetComponent<DestroySoon>().delay = 3f;
                GameObject blade = Visual("Blade", go.transform, 0);
                // The blade sits 20 units ahead of the holder. The collider returned by Make.Box
                // is resized afterwards to 4 by 4 by 40, so the 1f passed in is overridden.
                blade.transform.localPosition = Vector3.forward * 20f;
                Make.Box(blade, 1f, true).size = new Vector3(4f, 4f, 40f);
                blade.AddComponent<TriggerKiller>().mask = Enemies;
            }, typeof(FollowPlayer), typeof(SimpleSpin), typeof(StoppedWhenActive), typeof(GodmodeWhenActive), typeof(DestroySoon))),
            Powerup("SWARM", 20, P("PuSwarm", 0, 0f, go =>
            {
                Satellites s = go.GetComponent<Satellites>();
                // Each swarm orb is a radius-4 trigger prefab whose TriggerKiller hits enemies.
                // Satellites places them on a radius-35 ring, with follow on, for 12 s.
                s.prefab = P("SwarmOrb", 0, 4f, o => o.GetComponent<TriggerKiller>().mask = Enemies, typeof(MeshRenderer), typeof(TriggerKiller));
                s.follow = true;
                s.radius = 35f;
                s.lifespan = 12f;
            }, typeof(Satellites))),
            Powerup("BOUNCY FIRE", 25, P("PuBouncyFire", 0, 0f, go => go.GetComponent<MultiBullet>().count = 15, typeof(Rigidbody), typeof(MultiBullet))),
            Powerup("WANDERERS", 30, GunPowerup("PuWanderers", pm.wandererPowerupBullet, 0.12f, true, 0f)),
            Powerup("TAIL 180", 40, GunPowerup("PuTail180", pm.fastPowerupBullet, 0.1f, false, 180f)),
            Powerup("MULTI ELECTRO", 50, GunPowerup("PuMultiElectro", pm.electricPowerupBullet, 0.08f, true, 0f)),
            Powerup("BUBBLES", 60, P("PuBubbles", 0, 0f, go => go.GetComponent<RowSettings>().prefab = pm.bubblePowerupBullet, typeof(RowSettings))),
            Powerup("NUKE MISSILE", 75, P("PuNukeMissile", 0, 0f, go => go.GetComponent<NukeMissile>().nukeMissile = pm.nukePowerupBullet, typeof(NukeMissile))),
            Powerup("SLOW MOTION", 90, P("PuSlowMotion", 0, 0f, go => go.GetComponent<SlowmoSettings>().duration = 4f, typeof(SlowmoSettings))),
            Powerup("CLEANSE", 110, P("PuCleanse", 0, 0f, null, typeof(CleanseSettings))),
            Powerup("BACKUP", 130, P("PuBackup", 0, 6f, go =>
            {
                Moukari m = go.GetComponent<Moukari>();
                m.myCollider = go.GetComponent<SphereCollider>();
                m.child = Visual("Hammer", go.transform, 0).transform;
                Salama beam = Make.Obj("Beam", go.transform, 0, typeof(LineRenderer), typeof(Salama)).GetComponent<Salama>();
                beam.lineRenderer = beam.GetComponent<LineRenderer>();
                beam.doDamage = true;
                beam.damageMask = Enemies;
                m.teslaBeam = beam;
                go.GetComponent<TriggerKiller>().mask = Enemies;
                go.GetComponent<DestroySoon>().delay = 12f;
            }, typeof(Moukari), typeof(TriggerKiller), typeof(DestroySoon))),
            Powerup("INVINCIBLE", 150, P("PuInvincible", 0, 0f, go =>
            {
                go.GetComponent<GodmodeTimer>().duration = 6f;
                go.GetComponent<DestroySoon>().delay = 6f;
            }, typeof(GodmodeTimer), typeof(DestroySoon))),
        };

        // SoundManager with its sources and clips.
        GameObject smObject = Make.Obj("SoundManager", null, 0, typeof(SoundManager));
        SoundManager sm = smObject.GetComponent<SoundManager>();
        sm.musicSource = Source("Music", smObject, true);
        sm.ambientSource = Source("Ambient", smObject, true);
        // Only the ambient source gets a clip up front. Clip lengths default to 1 s; the ambient
        // and music clips are given 60 or 120.
        sm.ambientSource.clip = Clip("Ambient", 60f);
        sm.sfxSource = Source("Sfx", smObject, false);
        sm.sfxAltSource = Source("SfxAlt", smObject, false);
        sm.sfxExplosionSource = Source("SfxExplosion", smObject, false);
        sm.sfxHitsSource = Source("SfxHits", smObject, false);
        sm.announcerSource = Source("Announcer", smObject, false);
        sm.menuMusic = Clip("MenuMusic", 120f);
        sm.menuClick = Clip("MenuClick");
        sm.explosion = Clip("Explosion");
        sm.gameOverSFX = Clip("GameOverSfx");
        sm.playerHurt = Clip("PlayerHurt");
        sm.playerGun = Clip("PlayerGun");
        sm.playerHits = Clip("PlayerHits");
        sm.playerLaser = Clip("PlayerLaser");
        sm.playerHeavy = Clip("PlayerHeavy");
        sm.playerElectro = Clip("PlayerElectro");
        sm.playerMachinegun = Clip("PlayerMachinegun");
        sm.powerupPicked = Clip("PowerupPicked");
        sm.powerupActivated = Clip("PowerupActivated");
        sm.borderHit = Clip("BorderHit");
        sm.tick = Clip("Tick");
        sm.dash = Clip("Dash");
        sm.musicTrack = new[] { Clip("Track1", 120f), Clip("Track2", 120f), Clip("Track3", 120f) };
        // Holds one clip per powerup in powerupData order, so a powerup's index selects the
        // matching entry in both arrays.
        sm.powerups = Array.ConvertAll(gm.powerupData, p => p.powerupAudio);
        sm.congrats = Clip("Congrats");
        sm.gameOver = Clip("GameOver");
        sm.itemUnlocked = Clip("ItemUnlocked");
        sm.stageUnlocked = Clip("StageUnlocked");
        sm.newHighscore = Clip("NewHighscore");
        sm.prepare = Clip("Prepare");
        sm.waveDone = Clip("WaveDone");

        // Gamepad (with its notice prefab), the black fade camera, Google Play Games.
        Make.Obj("JoystickControl", null, 0, typeof(JoystickControl)).GetComponent<JoystickControl>().notifierPrefab = NotifierPrefab();
        CameraBlack black = Make.Obj("CameraBlack", null, 0, typeof(CameraBlack)).GetComponent<CameraBlack>();
        // The fade camera is a child of CameraBlack and is tagged "Untagged", so Camera.main,
        // which looks for the MainCamera tag, does not return it.
        black.myCam = Make.Camera("BlackCamera", black.transform, "Untagged");
        Make.Obj("GPManager", null, 0, typeof(GPManager));
    }

    // One prefab: a name, a layer, a trigger sphere when radius > 0, and components; setup sets their fields once when it is made.
    static GameObject P(string name, int layer, float radius, Action<GameObject> setup, params Type[] components)
    {
        GameObject go;
        // When a name is already cached, the object is returned at once and this call's radius,
        // setup and components are ignored. Two different prefabs therefore must not share a name.
        if (cache.TryGetValue(name, out go) && go != null)
            return go;
        go = Make.Prefab(name, layer, components);
        // With radius 0 no sphere is added; the helicopters and most powerup carriers are built
        // that way.
        if (radius > 0f)
            Make.Sphere(go, radius, true);
        // Only the first Renderer that GetComponent finds gets the material named after the
        // prefab; renderers on children get theirs from Visual.
        Renderer r = go.GetComponent<Renderer>();
        if (r != null)
            r.sharedMaterial = Make.Mat(name);
        // Setup runs before this prefab enters the cache. Prefabs built inside it, such as
        // SmartBlast or SwarmOrb, are therefore cached before their owner.
        if (setup != null)
            setup(go);
        cache[name] = go;
        return go;
    }

    /// <summary>
    /// Creates a child with a MeshRenderer on the given layer, whose shared material is looked up
    /// by the child's own name.
    /// </summary>
    static GameObject Visual(string name, Transform parent, int layer)
    {
        GameObject go = Make.Obj(name, parent, layer, typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().sharedMaterial = Make.Mat(name);
        return go;
    }

    static GameObject Bullet(string name, int mask, int damage, float speed, float life, Action<BulletDestroyScript> extra = null, params Type[] more)
    {
        // Slots 0 to 2 hold the fixed bullet components and any extra types follow from slot 3.
        // For SinttiBullet, with one extra, the array has four entries.
        Type[] components = new Type[more.Length + 3];
        components[0] = typeof(MeshRenderer);
        components[1] = typeof(BulletDestroyScript);
        components[2] = typeof(BulletMovement);
        more.CopyTo(components, 3);
        // Bullets built here sit on layer 11 with a radius-2 trigger, and useDefaultDebris is set
        // for all of them. The extra action runs last, so it can override any field set before it.
        return P(name, BulletLayer, 2f, go =>
        {
            BulletDestroyScript b = go.GetComponent<BulletDestroyScript>();
            b.mask = mask;
            b.damage = damage;
            b.lifespan = life;
            b.useDefaultDebris = true;
            go.GetComponent<BulletMovement>().speed = speed;
            if (extra != null)
                extra(b);
        }, components);
    }

    // A pooled particle effect that switches itself off after its life.
    static GameObject Fx(string name, float life, params Type[] more)
    {
        // Uses the same layout as Bullet: particle system, tree and destroyer first, with extras
        // from slot 3.
        Type[] components = new Type[more.Length + 3];
        components[0] = typeof(ParticleSystem);
        components[1] = typeof(ParticleTree);
        components[2] = typeof(ObjectDestroyer);
        more.CopyTo(components, 3);
        // Tree links the ParticleTree to the root ParticleSystem, then the destroyer's lifespan is
        // set to life.
        return P(name, 0, 0f, go => Tree(go).GetComponent<ObjectDestroyer>().lifespan = life, components);
    }

    /// <summary>
    /// Points ParticleTree.psParent at the object's own ParticleSystem and returns the object so
    /// the call can be chained.
    /// </summary>
    static GameObject Tree(GameObject go)
    {
        go.GetComponent<ParticleTree>().psParent = go.GetComponent<ParticleSystem>();
        return go;
    }

    // A gun child that keeps firing its bullet along its own facing (yaw degrees from its parent's).
    static GameObject Gun(Transform parent, GameObject bullet, float rate, float yaw)
    {
        GameObject go = Make.Obj("Gun", parent, 0, typeof(NPCGun));
        // Yaw is a local rotation about Y, so 0 fires along the parent's forward and 180 along its
        // back.
        go.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        NPCGun gun = go.GetComponent<NPCGun>();
        gun.myBullet = bullet;
        gun.fireRate = rate;
        gun.firingType = NPCFiringType.always;
        return go;
    }

    // A weapon powerup: stays on the player for a while, firing its bullet where the player faces, or all around when it spins.
    static GameObject GunPowerup(string name, GameObject bullet, float rate, bool spin, float yaw)
    {
        // Every gun powerup lasts 6 s through DestroySoon. followRotation is the opposite of spin,
        // so a spinning one takes its turning from SimpleSpin instead of from the player.
        return P(name, 0, 0f, go =>
        {
            go.GetComponent<FollowPlayer>().followRotation = !spin;
            go.GetComponent<DestroySoon>().delay = 6f;
            Gun(go.transform, bullet, rate, yaw);
            if (spin)
                go.AddComponent<SimpleSpin>();
        }, typeof(FollowPlayer), typeof(DestroySoon));
    }

    static GeneralManager.PowerupList Powerup(string name, int wavesToUnlock, GameObject prefab)
    {
        // Powerups unlock only by wave count, and wavesToUnlock 0 makes them available from the
        // start. The icon and audio are looked up by the display name, so names like "SMART BOMB"
        // must match those assets.
        return new GeneralManager.PowerupList { powerupName = name, powerupIcon = Make.Sprite(name), powerupAudio = Make.Clip(name), unlockType = UnlockType.waveCount, unlockStep = wavesToUnlock, prefab = prefab };
    }

    static GeneralManager.VehicleList Vehicle(string name, UnlockType type, int step, GameObject prefab)
    {
        return new GeneralManager.VehicleList { vehicleName = name, vehicleIcon = Make.Sprite(name), prefab = prefab, unlockType = type, unlockStep = step };
    }

    // The player helicopter: body collider, hitpoints, shield blink, steering, a gun child, the target seeker and the charge particles.
    static GameObject Heli(string name, HeliType type, BulletType primary, FireMode mode, float rate, BulletType secondary, FireMode secMode, BulletType charged, int chargedCount)
    {
        // Radius 0 is passed here because the body collider is a size-8 box added in setup. The
        // helicopter sits on layer 8 with the tag "Player".
        return P(name, PlayerLayer, 0f, go =>
        {
            go.tag = "Player";
            go.GetComponent<Rigidbody>().useGravity = false;
            BoxCollider body = Make.Box(go, 8f);
            go.GetComponent<Hitpoints>().isPlayer = true;
            go.GetComponent<Hitpoints>().remove = false; // the wreck stays and falls at game over
            Blinky blinky = go.GetComponent<Blinky>();
            // Blinky starts disabled and is handed, together with the body collider, to
            // PlayerShieldTimer.
            blinky.enabled = false;
            PlayerShieldTimer shield = go.GetComponent<PlayerShieldTimer>();
            shield.colli = body;
            shield.blinker = blinky;
            go.GetComponent<PlayerSteer>().mesh = Visual("Mesh", go.transform, PlayerLayer).transform;
            PlayerGun gun = Make.Obj("Gun", go.transform, PlayerLayer, typeof(PlayerGun)).GetComponent<PlayerGun>();
            // The gun child sits 4 units ahead of the body. Its fields come straight from Heli's
            // parameters, with chargedCount going to bulletCount.
            gun.transform.localPosition = Vector3.forward * 4f;
            gun.primaryBullet = primary;
            gun.myFireMode = mode;
            gun.fireRate = rate;
            gun.secondaryBullet = secondary;
            gun.secFireMode = secMode;
            gun.chargedBullet = charged;
            gun.bulletCount = chargedCount;
            PlayerSettings settings = go.GetComponent<PlayerSettings>();
            settings.heliType = type;
            settings.myGun = gun;
            // The seeker's radius-104 trigger sits on layer 2, so raycasts using the default mask
            // pass through it. Its mask is 512, so it looks only at enemies.
            TargetSeeker seeker = Make.Obj("TargetSeeker", go.transform, IgnoreRaycastLayer, typeof(TargetSeeker)).GetComponent<TargetSeeker>();
            seeker.mask = Enemies;
            seeker.mySphere = Make.Sphere(seeker.gameObject, 104f, true);
            GameObject charge = Make.Obj("ChargingParticle", go.transform, 0, typeof(ParticleSystem), typeof(ChargingParticle));
            charge.GetComponent<ChargingParticle>().myParticles = charge.GetComponent<ParticleSystem>();
            go.AddComponent<RemoveIfAndroid>().obu = Visual("Turbulence", go.transform, PlayerLayer); // the firing turbulence, not used on mobile
        }, typeof(Rigidbody), typeof(Hitpoints), typeof(Blinky), typeof(PlayerShieldTimer), typeof(PlayerSettings), typeof(PlayerSteer));
    }

    static AudioSource Source(string name, GameObject parent, bool loop)
    {
        AudioSource s = Make.Audio(name, parent.transform);
        s.loop = loop;
        return s;
    }

    static AudioClip Clip(string name, float length = 1f)
    {
        // The length defaults to 1 s; only the music and ambient clips pass longer values.
        AudioClip c = Make.Clip(name);
        c.length = length;
        return c;
    }

    // The gamepad notice: a UI prefab with a Notifier, its text and icon.
    static GameObject NotifierPrefab()
    {
        GameObject go;
        // NotifierPrefab shares P's cache under the key "Notifier" but does not go through P: it
        // builds a 600 by 80 UI object and adds the Notifier, text and image by hand.
        if (cache.TryGetValue("Notifier", out go) && go != null)
            return go;
        go = Make.Ui("Notifier", null, 0f, 0f, 600f, 80f);
        Engine.MakePrefab(go);
        Notifier n = go.AddComponent<Notifier>();
        n.myText = Make.Text("NotifierText", go.transform);
        n.myImage = Make.Image("NotifierImage", go.transform);
        cache["Notifier"] = go;
        return go;
    }
}
