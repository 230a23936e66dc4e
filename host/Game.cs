// The "game" scene: camera rig, HUD, pause menu and game-over panel, GameManager, spawn point, border, ground and the stage's waves.
using SleekRender;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole "game" scene in one call. The prefabs it needs are kept in static fields and
/// made at most once.
/// </summary>
public static class Game
{
    /// <summary>
    /// Prefabs made by BuildPrefabs. They are static and null-checked there, so a later Build
    /// reuses the ones the first Build made instead of making new copies.
    /// </summary>
    static GameObject charger, dashTrail, notifier, arrow, enemyMissile, bossHealthbar;

    /// <summary>
    /// The order of steps matters. BuildPrefabs must run first because the ObjectPooler and
    /// GameManager fields read the static prefabs. The HUD and menus are built before the
    /// GameManager exists, so their click handlers reach it through the captured local gm.
    /// </summary>
    public static void Build()
    {
        // Fills charger, dashTrail, notifier, arrow, enemyMissile and bossHealthbar before
        // anything below reads them.
        BuildPrefabs();

        // Camera rig: mainCamRoot follows the player; the camera looks down from above and shakes.
        Transform camRoot = Make.Obj("CameraRoot").transform;
        // The root stands 74 units up and the camera 150 above it in local space. With the root at
        // x = z = 0, the camera sits at world height 224.
        camRoot.position = Vector3.up * 74f;
        Camera cam = Make.Camera("Main Camera", camRoot);
        cam.transform.localPosition = Vector3.up * 150f;
        // Pitch 90 turns the view straight down. Yaw 45 turns it about the vertical axis, so the
        // screen's axes run diagonally across the world's X and Z axes.
        cam.transform.localRotation = Quaternion.Euler(90f, 45f, 0f);
        // The same Shake instance is handed to GameManager as cameraShake further down.
        Shake shake = cam.gameObject.AddComponent<Shake>();
        SleekRenderPostProcess post = cam.gameObject.AddComponent<SleekRenderPostProcess>();
        // The post-process settings asset is created in code with bloom switched on.
        post.settings = new SleekRenderSettings { name = "SleekRenderSettings", bloomEnabled = true };
        SleekUserSettings sleek = cam.gameObject.AddComponent<SleekUserSettings>();
        // Links the user-settings component to this post process; GameManager later receives
        // sleek, not post, as cameraPostProcess.
        sleek.behaviour = post;
        // CameraZoom is given only this one camera.
        cam.gameObject.AddComponent<CameraZoom>().cameras = new[] { cam };

        // HUD (built before GameManager so the buttons' tweens exist when GameManager.Start resets them).
        Transform canvas = Make.Canvas("Canvas").transform;
        // Each full-screen panel uses 640, 360, 1280, 720: the centre and size of a 1280x720
        // screen. GameMenu is the HUD's parent and is also handed to GameManager.
        GameObject gameMenu = Make.Ui("GameMenu", canvas, 640f, 360f, 1280f, 720f);
        GameObject hud = Make.Ui("HUDPanel", gameMenu.transform, 640f, 360f, 1280f, 720f);
        Text infoboard = Make.Text("Infoboard", hud.transform);
        infoboard.transform.position = new Vector3(640f, 560f, 0f);
        // The info board's tween is configured here: manual use, no auto-kill, doPaused on, Y as
        // its axis, 200 as its target coordinate, 0.4 s and an OutBack ease.
        AnimMover mover = infoboard.gameObject.AddComponent<AnimMover>();
        mover.duration = 0.4f;
        mover.loopCount = 1;
        mover.manualUse = true;
        mover.autoKill = false;
        mover.doPaused = true;
        mover.chosenAxis = AnimMover.MovementAxis.Y;
        mover.targetCoordinate = 200f;
        mover.myEase = DG.Tweening.Ease.OutBack;
        Text waveEndInfo = Make.Text("WaveEndInfo", hud.transform);
        Text waveText = Make.Text("WaveText", hud.transform);
        Text itemGuide = Make.Text("ItemGuide", hud.transform, "TAP THE ITEM TO USE IT");
        Slider wavesProgress = Make.Slider("WavesProgress", hud.transform);
        Slider dashSlider = Make.Slider("DashSlider", hud.transform);

        // Null for now. Every lambda below captures the variable itself, not its current value, so
        // a click calls the GameManager assigned further down.
        GameManager gm = null;
        Nappisysteemi napit = hud.AddComponent<Nappisysteemi>();
        napit.emptySprite = Make.Sprite("EmptySlot");
        // Four slots: index 0 is the dash button and 1 to 3 are powerups. GameManager's tDashTitle
        // is taken from slot 0's label.
        napit.napisto = new Nappisysteemi.Napisto[4];
        // Only the dash slot passes manual = false; the powerup slots pass true.
        napit.napisto[0] = Slot("DashButton", hud.transform, 1180f, 80f, false, () => gm.Dash());
        for (int i = 1; i < 4; i++)
        {
            // Copies the loop counter. If the lambda captured i itself, every button would call
            // UsePowerup(4), the value i holds once the loop ends.
            int id = i;
            // All slots share x = 1180, stacked at y = 80 + 120·i: the dash at 80, then 200, 320
            // and 440.
            napit.napisto[i] = Slot("PowerupButton" + i, hud.transform, 1180f, 80f + 120f * i, true, () => napit.UsePowerup(id));
        }
        napit.finger = (RectTransform)Make.Image("Finger", hud.transform).transform;
        Make.Button("PauseButton", hud.transform, () => gm.PauseToggle(), 1240f, 680f);
        // ButtonMissiles is given the button and its own image.
        Button missiles = Make.Button("MissileButton", hud.transform, () => gm.LaunchToAllTargets(), 1060f, 80f);
        ButtonMissiles bm = missiles.gameObject.AddComponent<ButtonMissiles>();
        bm.myImage = missiles.GetComponent<Image>();
        bm.myButton = missiles;
        // The crosshair sits on the canvas, not the HUD, at the screen centre. The cast at
        // gm.crosshair holds because Make.Ui always adds a RectTransform.
        Image crosshair = Make.Image("Crosshair", canvas, 640f, 360f);

        // Pause menu: resume and the options, each with its display script.
        GameObject pauseMenu = Make.Ui("PauseMenu", canvas, 640f, 360f, 1280f, 720f);
        Make.Text("PauseTitle", pauseMenu.transform, "PAUSED").transform.position = new Vector3(640f, 600f, 0f);
        // RESUME calls the same PauseToggle as the HUD's pause button.
        Labelled("ResumeButton", pauseMenu.transform, "RESUME", () => gm.PauseToggle(), 640f, 480f);
        Button camButton = Make.Button("CameraButton", pauseMenu.transform, () => gm.CameraOrtho(), 400f, 300f);
        ButtonCamera bc = camButton.gameObject.AddComponent<ButtonCamera>();
        bc.myImage = camButton.GetComponent<Image>();
        // Three blank sprites named Camera0, Camera1 and Camera2.
        bc.mySprites = Sprites("Camera");
        Button vfxButton = Make.Button("VFXButton", pauseMenu.transform, () => gm.VFX(), 560f, 300f);
        ButtonVFX bv = vfxButton.gameObject.AddComponent<ButtonVFX>();
        bv.myImage = vfxButton.GetComponent<Image>();
        bv.mySprites = Sprites("VFX");
        Button tapButton = Make.Button("DoubleTapButton", pauseMenu.transform, () => gm.DoubleTapDash(), 720f, 300f);
        tapButton.gameObject.AddComponent<ButtonDoubleTap>().myImage = tapButton.GetComponent<Image>();
        // The same helper serves both volume buttons; the flag is true for SFX and false for
        // music.
        Volume(Make.Button("SFXButton", pauseMenu.transform, () => gm.SFXVol(), 880f, 300f), true);
        Volume(Make.Button("MusicButton", pauseMenu.transform, () => gm.MusicVol(), 1040f, 300f), false);
        // Passes the negation of the current state read at click time, so each click flips
        // auto-targeting.
        Make.Button("AutoTargetButton", pauseMenu.transform, () => gm.ToggleAutoTarget(!gm.isAutoTarget()), 640f, 180f);
        // Deactivated only after all its children exist; GameManager gets the object as pauseMenu.
        pauseMenu.SetActive(false);

        // Game-over panel.
        GameObject panel = Make.Ui("GameOverPanel", canvas, 640f, 360f, 1280f, 720f);
        Text gameOverText = Make.Text("GameOverText", panel.transform);
        Text gameOverSubText = Make.Text("GameOverSubText", panel.transform);
        Text gameOverNote = Make.Text("GameOverNote", panel.transform);
        Text unlocked = Make.Text("StageUnlockedText", panel.transform, "NEW MISSION UNLOCKED!");
        StageUnlockedText sut = unlocked.gameObject.AddComponent<StageUnlockedText>();
        sut.myText = unlocked;
        sut.blink = unlocked.gameObject.AddComponent<BlinkingColor>();
        GameOverButtons gob = panel.AddComponent<GameOverButtons>();
        // RETRY and NEXT (below) run the same two calls in the same order and sit at the same
        // point, 640, 200.
        Button retry = Make.Button("RetryButton", panel.transform, () => { gob.RetryClicked(); GeneralManager.Instance.Retry(); }, 640f, 200f);
        // The label starts empty. It is named "RetryText" because Label swaps "Button" for "Text".
        // GameManager receives it as retryText.
        Text retryText = Label(retry, "");
        // A 0.5 s yoyo pulse, handed to RetryButtonAnimator on the same button.
        AnimScale pulse = retry.gameObject.AddComponent<AnimScale>();
        pulse.duration = 0.5f;
        pulse.myLoop = DG.Tweening.LoopType.Yoyo;
        retry.gameObject.AddComponent<RetryButtonAnimator>().myAnim = pulse;
        gob.retryButton = retry.gameObject;
        gob.nextButton = Labelled("NextButton", panel.transform, "NEXT", () => { gob.RetryClicked(); GeneralManager.Instance.Retry(); }, 640f, 200f);
        // The ad continue shows the rewarded video before ContinueClicked. The credits continue
        // calls NoAdsContinueClicked instead. Both share 640, 320 and start hidden.
        gob.continueButton = Labelled("ContinueButton", panel.transform, "CONTINUE?", () => { MainosManager.Instance.ShowRewardBasedVideo(); gob.ContinueClicked(); }, 640f, 320f);
        gob.continueButtonV2 = Labelled("ContinueCreditsButton", panel.transform, "CONTINUE", () => gob.NoAdsContinueClicked(), 640f, 320f);
        // A child of the credits continue button, so it is hidden and shown with it.
        gob.creditsLeft = Make.Text("CreditsLeft", gob.continueButtonV2.transform);
        gob.continueButton.SetActive(false);
        gob.continueButtonV2.SetActive(false);
        gob.thumbsUp = Make.Image("ThumbsUp", panel.transform, 640f, 420f).gameObject;
        gob.blackFrame = Make.Image("BlackFrame", panel.transform, 640f, 360f).gameObject;
        // The panel starts hidden; GameManager holds it as gameOverPanel.
        panel.SetActive(false);

        // Unity's objects that the game finds by name: the spawn point and the border.
        Make.Obj("spawnPos", null, 0, typeof(CirclePos));
        // The border's LineRenderer lives on a child object, "BorderLine".
        Border border = Make.Obj("border", null, 0, typeof(Border)).GetComponent<Border>();
        border.line = Make.Obj("BorderLine", border.transform).AddComponent<LineRenderer>();

        // The pooler's three prefab fields read the statics set by BuildPrefabs.
        ObjectPooler pooler = Make.Obj("ObjectPooler", null, 0, typeof(ObjectPooler)).GetComponent<ObjectPooler>();
        pooler.charger = charger;
        pooler.debugTrail = dashTrail;
        pooler.notifierPrefab = notifier;

        // GameManager: created before the SpawnWavesMaster, so its Awake and Start run first.
        gm = Make.Obj("GameManager", null, 0, typeof(GameManager)).GetComponent<GameManager>();
        // From here the GameManager created above is wired to every object built earlier; the
        // click lambdas now reach it.
        gm.HUDNapit = napit;
        gm.HUDPanel = hud;
        gm.gameOverPanel = panel;
        gm.gameOverText = gameOverText;
        gm.gameOverSubText = gameOverSubText;
        gm.retryText = retryText;
        gm.infoboard = infoboard;
        gm.waveEndInfo = waveEndInfo;
        gm.waveText = waveText;
        gm.gameOverNote = gameOverNote;
        // The dash slot's label.
        gm.tDashTitle = napit.napisto[0].buttonText;
        gm.itemGuide = itemGuide;
        // The cast holds because Make.Image builds on a RectTransform.
        gm.crosshair = (RectTransform)crosshair.transform;
        gm.mainCamRoot = camRoot;
        gm.cameraShake = shake;
        gm.cameraPostProcess = sleek;
        gm.arrowPrefab = arrow.transform;
        gm.enemyMissile = enemyMissile;
        // Two blank, named materials.
        gm.baseMat = Make.Mat("Base");
        gm.damageMat = Make.Mat("Damage");
        gm.borders = border;
        gm.bossHealthbar = bossHealthbar;
        gm.wavesProgress = wavesProgress;
        gm.dashSlider = dashSlider;
        gm.gameMenu = gameMenu;
        gm.pauseMenu = pauseMenu;
        // A shift gives a mask with only that layer's bit set. For example, a layer index of 9
        // gives 512.
        gm.enemyLayer = 1 << Boot.EnemyLayer;
        gm.powerupLayer = 1 << Boot.PowerupLayer;

        // PlayerPrefs.GetInt returns 0 when "StageIndex" was never saved, so the first stage's
        // waves are built then.
        Stages.Waves(PlayerPrefs.GetInt("StageIndex"));

        // The ground.
        StagePooler[] grounds = Stages.Grounds();
        // Both stage lists point at the same array returned by Stages.Grounds.
        StageLibrary library = Make.Obj("StageLibrary", null, 0, typeof(StageLibrary)).GetComponent<StageLibrary>();
        library.stages = grounds;
        library.stages2 = grounds;

        // The debug panel is built last, on the same canvas.
        DevTools.BuildGamePanel(canvas);
    }

    // A HUD slot: a button with its image, label and pulse tween.
    static Nappisysteemi.Napisto Slot(string name, Transform parent, float x, float y, bool manual, UnityEngine.Events.UnityAction onClick)
    {
        // Builds one HUD slot. The button gets a 0.5 s yoyo AnimScale with autoKill off; manualUse
        // comes from the caller.
        Button b = Make.Button(name, parent, onClick, x, y);
        AnimScale anim = b.gameObject.AddComponent<AnimScale>();
        anim.manualUse = manual;
        anim.duration = 0.5f;
        anim.myLoop = DG.Tweening.LoopType.Yoyo;
        anim.autoKill = false;
        // Every slot starts named "EMPTY" with an empty label.
        return new Nappisysteemi.Napisto
        {
            buttonName = "EMPTY",
            buttonText = Label(b, ""),
            buttonImage = b.GetComponent<Image>(),
            buttonScript = b,
            buttonAnim = anim
        };
    }

    /// <summary>
    /// Derives the label's name from the button's, for example "RetryButton" becomes "RetryText"
    /// and "PowerupButton2" becomes "PowerupText2". It then places the label at the button's world
    /// position.
    /// </summary>
    static Text Label(Button b, string text)
    {
        Text t = Make.Text(b.name.Replace("Button", "Text"), b.transform, text);
        t.transform.position = b.transform.position;
        return t;
    }

    /// <summary>
    /// Returns the GameObject rather than the Button because GameOverButtons' fields take
    /// GameObjects.
    /// </summary>
    static GameObject Labelled(string name, Transform parent, string text, UnityEngine.Events.UnityAction onClick, float x, float y)
    {
        Button b = Make.Button(name, parent, onClick, x, y);
        Label(b, text);
        return b.gameObject;
    }

    static void Volume(Button b, bool sfx)
    {
        // ButtonAlpha drives the button's own image; sfx picks between the two volume buttons.
        ButtonAlpha a = b.gameObject.AddComponent<ButtonAlpha>();
        a.myImage = b.GetComponent<Image>();
        a.sfx = sfx;
    }

    static Sprite[] Sprites(string name)
    {
        // Always returns three sprites, suffixed 0, 1 and 2.
        return new[] { Make.Sprite(name + "0"), Make.Sprite(name + "1"), Make.Sprite(name + "2") };
    }

    // The scene's prefabs: charge glow, dash trail, unlock notifier, direction arrow, anti-camping missile, boss bar.
    static void BuildPrefabs()
    {
        // Each prefab is made only when its static is still null. Unity's overloaded == also
        // treats a destroyed object as null, so a destroyed prefab is rebuilt.
        if (charger == null)
        {
            charger = Make.Prefab("Charger", 0, typeof(FollowPlayer), typeof(ParticleSystem), typeof(ChargingParticle));
            // The particle script is pointed at the system on the same object.
            charger.GetComponent<ChargingParticle>().myParticles = charger.GetComponent<ParticleSystem>();
        }
        if (dashTrail == null)
        {
            // DestroySoon's delay is set to 0.5 s.
            dashTrail = Make.Prefab("DashTrail", 0, typeof(TrailRenderer), typeof(TrailColorAnim), typeof(DestroySoon));
            dashTrail.GetComponent<TrailColorAnim>().tr = dashTrail.GetComponent<TrailRenderer>();
            dashTrail.GetComponent<DestroySoon>().delay = 0.5f;
        }
        if (notifier == null)
        {
            // Adding RectTransform first makes the notifier a UI object, so its text and icon
            // children can be laid out.
            notifier = Make.Prefab("Notifier", 0, typeof(RectTransform), typeof(Notifier));
            Notifier n = notifier.GetComponent<Notifier>();
            n.myText = Make.Text("NotifierText", notifier.transform);
            n.myImage = Make.Image("NotifierIcon", notifier.transform);
        }
        if (arrow == null)
        {
            arrow = Make.Prefab("DirectionArrow", 0, typeof(MeshRenderer));
        }
        if (enemyMissile == null)
        {
            // The missile is on the bullet layer, with a 4×4×4 trigger box. Its
            // BulletDestroyScript masks only the player layer.
            enemyMissile = Make.Prefab("EnemyMissile", Boot.BulletLayer, typeof(MeshRenderer));
            Make.Box(enemyMissile, 4f, true);
            BulletDestroyScript bds = enemyMissile.AddComponent<BulletDestroyScript>();
            bds.mask = 1 << Boot.PlayerLayer;
            bds.useDefaultDebris = true;
            bds.lifespan = 6f;
            // criticalChange is set to 0.
            bds.criticalChange = 0f;
            enemyMissile.AddComponent<BulletMovement>().speed = 90f;
        }
        if (bossHealthbar == null)
        {
            // The boss bar carries its own Canvas. LevelHP gets the bar's RectTransform as
            // myCanvas and the slider's as myTransform.
            bossHealthbar = Make.Prefab("BossHealthbar", 0, typeof(RectTransform), typeof(Canvas), typeof(LevelHP));
            LevelHP hp = bossHealthbar.GetComponent<LevelHP>();
            hp.mySlider = Make.Slider("BossSlider", bossHealthbar.transform);
            hp.myText = Make.Text("BossText", bossHealthbar.transform);
            hp.myCanvas = (RectTransform)bossHealthbar.transform;
            hp.myTransform = (RectTransform)hp.mySlider.transform;
        }
    }
}
