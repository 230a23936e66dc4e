// The menu scenes (blankLoader, agreement, rate, title, select, shop, waiting, exit), each built as its Unity scene file would hold it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each menu scene in its own method, using the shared helpers at the end.
/// </summary>
public static class Menus
{
    /// <summary>
    /// Opened by the agreement screen's PRIVACY POLICY button.
    /// </summary>
    public const string PrivacyUrl = "http://games.example/privacy-policy/";
    /// <summary>
    /// The shop shows one offer image per ID, in this order.
    /// </summary>
    static readonly string[] productIds = { "heli100_remove_ads", "heli100_vehicles", "heli100_powerups" };

    /// <summary>
    /// Only a camera and the BlankLoader; no canvas.
    /// </summary>
    public static void BuildBlankLoader()
    {
        Make.Camera("Main Camera");
        Make.Obj("BlankLoader", null, 0, typeof(BlankLoader));
    }

    // The third-party agreement: accept (then the title), read the policy, or quit.
    public static void BuildAgreement()
    {
        // The screen, a title-less phase and a RatePanels that the buttons and JoyAgreement share.
        Transform canvas = Screen();
        NoTitlePhase();
        // RatePanels' whereTo is set to "title".
        RatePanels panels = Panels(canvas);
        Label("AgreementText", canvas, "THIS GAME SHOWS ADS AND USES GOOGLE PLAY GAMES.\nPLEASE READ AND ACCEPT THE PRIVACY POLICY.", 640, 500);
        Btn("AcceptButton", canvas, "ACCEPT", () => panels.AcceptAgreement(), 640, 300);
        Btn("PrivacyButton", canvas, "PRIVACY POLICY", () => panels.Goto(PrivacyUrl), 640, 220);
        Btn("QuitButton", canvas, "QUIT", () => panels.Quit(), 640, 140);
        // JoyAgreement is handed the same RatePanels the buttons call.
        panels.gameObject.AddComponent<JoyAgreement>().ratePanels = panels;
    }

    // The rate-the-app prompt.
    public static void BuildRate()
    {
        Transform canvas = Screen();
        NoTitlePhase();
        RatePanels panels = Panels(canvas);
        Label("RateText", canvas, "ENJOYING THE GAME?\nPLEASE RATE IT!", 640, 480);
        Btn("RateButton", canvas, "RATE NOW", () => panels.RateApp(), 640, 300);
        Btn("NotNowButton", canvas, "NOT NOW", () => panels.NotNow(), 640, 200);
        panels.gameObject.AddComponent<JoyRate>().ratePanels = panels;
    }

    // The title: main panel (play, shop, stats, cloud load, rate) and the season panel; debug tools hidden outside test builds.
    public static void BuildTitle()
    {
        Transform canvas = Screen();
        // Unlike the menus that call NoTitlePhase, the title's phase component is set to
        // MenuPhase.Title.
        GameObject root = Make.Obj("Title", null, 0, typeof(TitleScreen), typeof(MenuMusic), typeof(TotalWaveCount));
        root.AddComponent<MyMenuPhase>().myPhase = MenuPhase.Title;
        TitlePhase phase = root.AddComponent<TitlePhase>();
        RestoreProgress restore = root.AddComponent<RestoreProgress>();
        // Built with no click handler so the listener can be added once DebugUnlocker is on the
        // logo's own object.
        Button logo = Btn("LogoButton", canvas, "HELI 100", null, 640, 640);
        DebugUnlocker unlocker = logo.gameObject.AddComponent<DebugUnlocker>();
        logo.onClick.AddListener(() => unlocker.Click());

        Transform main = Panel("MainPanel", canvas);
        // PLAY passes 1 and the season screen's BACK passes 0. phase.panels lists the main panel
        // first and the season panel second.
        Btn("StartButton", main, "PLAY", () => phase.SetPhase(1), 640, 480);
        Btn("ShopButton", main, "SHOP", () => GeneralManager.Instance.GoTo("shop"), 440, 380);
        // A child of the main panel, so it is hidden along with it; STATS flips its active state.
        GameObject stats = Panel("StatsPanel", main).gameObject;
        Btn("StatsButton", main, "STATS", () => stats.SetActive(!stats.activeSelf), 640, 380);
        Btn("CloudButton", main, "CLOUD LOAD", () => restore.CloudLoad(), 840, 380);
        // The RATE button is handed to HasPlayerRatedApp on the title root.
        root.AddComponent<HasPlayerRatedApp>().rateButton = Btn("RateButton", main, "RATE", () => GeneralManager.Instance.GoTo("rate"), 640, 300).gameObject;
        Text levels = Label("LevelsText", main, "", 640, 560);
        levels.gameObject.AddComponent<GetLevelProgress>().myText = levels;
        Text rank = Label("RankText", main, "", 640, 40);
        rank.gameObject.AddComponent<GetRank>().myText = rank;
        Text statsText = Label("StatsText", stats.transform, "", 300, 160);
        statsText.gameObject.AddComponent<StatsText>().myText = statsText;
        Label("RecordText", stats.transform, "", 980, 160).gameObject.AddComponent<TextRecordData>();
        stats.SetActive(false); // opened by the STATS button

        Transform season = Panel("SeasonPanel", canvas);
        ButtonHelper helper = root.AddComponent<ButtonHelper>();
        // Season buttons pass 0 and 1; the level texts under them use the same IDs at the same x
        // positions, 440 and 840.
        Btn("Season1Button", season, "SEASON 1", () => helper.SelectSeason(0), 440, 400);
        Btn("Season2Button", season, "SEASON 2", () => helper.SelectSeason(1), 840, 400);
        SeasonLevels("Season1Levels", season, 0, 440);
        SeasonLevels("Season2Levels", season, 1, 840);
        Label("NewSeasonBadge", season, "NEW!", 900, 450).gameObject.AddComponent<NewNotifier>();
        Btn("SeasonBackButton", season, "BACK", () => phase.SetPhase(0), 640, 200);
        phase.panels = new[] { main.gameObject, season.gameObject };

        // A debug panel whose TestVersionHide sits on the title root and targets the panel, with
        // hideWhenTest off as in the other debug panels.
        Transform debug = Panel("DebugPanel", canvas);
        Label("PowerupPoolText", debug, "", 1100, 360).gameObject.AddComponent<TextPowerupPool>();
        TestVersionHide hide = root.AddComponent<TestVersionHide>();
        hide.hideWhenTest = false;
        hide.target = debug.gameObject;
    }

    // The select screen: mode, stage grid, helicopter and start-wave sub-menus, and the powerup gallery.
    public static void BuildSelect()
    {
        Transform canvas = Screen();
        // SelectionSubMenu and ButtonHelper are children of the canvas.
        SelectionSubMenu ssm = Make.Obj("SelectionSubMenu", canvas).AddComponent<SelectionSubMenu>();
        ButtonHelper helper = Make.Obj("ButtonHelper", canvas).AddComponent<ButtonHelper>();
        Transform mode = Panel("ModeMenu", canvas), stagesMenu = Panel("StagesMenu", canvas), heli = Panel("HeliMenu", canvas),
            waves = Panel("WavesMenu", canvas);
        // A full-screen 1280×720 frame, hidden at first. It is shared by SelectionSubMenu,
        // StageLibrary and both UnlockInfo objects.
        GameObject black = Make.Image("BlackFrame", canvas, 640, 360).gameObject;
        ((RectTransform)black.transform).sizeDelta = new Vector2(1280, 720);
        black.SetActive(false);
        ssm.blackFrame = black;
        ssm.modeMenu = mode.gameObject;
        ssm.stagesMenu = stagesMenu.gameObject;
        ssm.heliMenu = heli.gameObject;
        ssm.wavesMenu = waves.gameObject;
        // Not under the canvas.
        ssm.heliMeshRoot = Make.Obj("HeliMeshRoot");
        ssm.season = Label("SeasonText", canvas, "", 640, 690);

        // Mode
        First(mode, Btn("CampaignButton", mode, "CAMPAIGN", () => ssm.SwitchMenuTo(1), 640, 420));
        // The indices passed here are: CAMPAIGN to 1, START WAVE to 3, the waves OK to 2 and the
        // endless BACK to 0. PROCEED and the stage BACK step by +1 and −1 instead.
        Btn("EndlessButton", mode, "ENDLESS SURVIVAL", () => ssm.EndlessSurvival(), 640, 320);
        // Made here so GalleryButton's lambda can capture it; it is filled near the end.
        GameObject gallery = Panel("GalleryPanel", canvas).gameObject;
        Btn("GalleryButton", mode, "POWER-UPS", () => gallery.SetActive(true), 640, 220);
        // Leaves for the title scene.
        Btn("ModeBackButton", mode, "BACK", () => GeneralManager.Instance.GoTo("title"), 120, 60);

        // Stage grid
        StageLibrary lib = stagesMenu.gameObject.AddComponent<StageLibrary>();
        lib.blackFrame = black;
        // Stages.Grounds is called again for this scene's library; stages2 is the same array.
        lib.stages = Stages.Grounds();
        lib.stages2 = lib.stages;
        StageIcons icons = Make.Obj("StageGrid", stagesMenu).AddComponent<StageIcons>();
        icons.myCanvas = canvas.GetComponent<Canvas>();
        // A 10×10 grid plus one extra sprite, giving 101 sprites named stage0 to stage100.
        icons.x = 10;
        icons.y = 10;
        icons.stageSprites = new Sprite[icons.x * icons.y + 1];
        for (int i = 0; i < icons.stageSprites.Length; i++)
            icons.stageSprites[i] = Make.Sprite("stage" + i);
        // The template icon is 64×64.
        icons.startIcon = Make.Image("StageIcon", icons.transform, 640, 620).gameObject;
        ((RectTransform)icons.startIcon.transform).sizeDelta = new Vector2(64, 64);
        icons.selector = Make.Image("Selector", stagesMenu, 640, 620);
        Text stageName = Label("StageNameText", stagesMenu, "", 1100, 500);
        stageName.gameObject.AddComponent<StageTitleName>().info = stageName;
        // Passes false for vehicle; the helicopter's info passes true.
        Info("StageUnlockText", stagesMenu, false, black, 1100, 420);
        NewStageNote note = stagesMenu.gameObject.AddComponent<NewStageNote>();
        note.notifier = Label("NewStageText", stagesMenu, "NEW MISSION UNLOCKED!", 1100, 600).gameObject;
        First(stagesMenu, Btn("ProceedButton", stagesMenu, "PROCEED", () => ssm.SwitchMenu(1), 1100, 200));
        Btn("StagesBackButton", stagesMenu, "BACK", () => ssm.SwitchMenu(-1), 120, 60);
        // JoyStageSelect gets the same helper, sub-menu and library the buttons use.
        JoyStageSelect joyStage = stagesMenu.gameObject.AddComponent<JoyStageSelect>();
        joyStage.buttonHelper = helper;
        joyStage.subMenu = ssm;
        joyStage.stageLib = lib;

        // Helicopter
        Btn("HeliLeftButton", heli, "<", () => helper.BrowseHeli(-1), 340, 360);
        Btn("HeliRightButton", heli, ">", () => helper.BrowseHeli(1), 940, 360);
        First(heli, Btn("StartButton", heli, "START MISSION", () => helper.StartGame(), 640, 120));
        Btn("WavesButton", heli, "START WAVE", () => ssm.SwitchMenuTo(3), 1100, 120);
        Info("HeliUnlockText", heli, true, black, 640, 560);
        // doUpdate and doAnim are both switched on for the helicopter unlock slider.
        UnlockProgressSlider heliSlider = Make.Slider("HeliUnlockSlider", heli).gameObject.AddComponent<UnlockProgressSlider>();
        heliSlider.doUpdate = true;
        heliSlider.doAnim = true;
        // DebugShowWhenLocked controls the locked icon at the screen centre.
        heli.gameObject.AddComponent<DebugShowWhenLocked>().obj = Make.Image("HeliLockedIcon", heli, 640, 360).gameObject;
        // Both back buttons sit at 120, 60. Campaign steps back one menu; endless jumps to menu 0.
        ModeBackButton back = heli.gameObject.AddComponent<ModeBackButton>();
        back.campaignBack = Btn("HeliBackButton", heli, "BACK", () => ssm.SwitchMenu(-1), 120, 60).gameObject;
        back.endlessBack = Btn("HeliBackEndlessButton", heli, "BACK", () => ssm.SwitchMenuTo(0), 120, 60).gameObject;
        JoyHeliSelect joyHeli = heli.gameObject.AddComponent<JoyHeliSelect>();
        joyHeli.buttonHelper = helper;
        joyHeli.subMenu = ssm;
        Transform debug = Panel("DebugPanel", heli);
        DebugStartItem startItem = debug.gameObject.AddComponent<DebugStartItem>();
        // GetComponentInChildren finds the label Btn created as the button's child. The button's
        // text starts empty.
        startItem.buttonText = Btn("DebugStartItemButton", debug, "", () => startItem.Next(), 1100, 600).GetComponentInChildren<Text>();
        Btn("DebugUnlockStagesButton", debug, "UNLOCK STAGES", () => startItem.UnlockStages(), 1100, 520);
        Btn("DebugUnlockHelisButton", debug, "UNLOCK HELIS", () => startItem.UnlockHelis(), 1100, 440);
        // TestVersionHide sits on the helicopter panel and targets the debug panel inside it.
        TestVersionHide hide = heli.gameObject.AddComponent<TestVersionHide>();
        hide.hideWhenTest = false;
        hide.target = debug.gameObject;

        // Start wave
        WaveSelector waveSelector = waves.gameObject.AddComponent<WaveSelector>();
        // The wave number label sits between the down and up buttons.
        waveSelector.waveNum = Label("WaveNumText", waves, "", 640, 360);
        Btn("WaveDownButton", waves, "<", () => waveSelector.BrowseWave(-1), 440, 360);
        Btn("WaveUpButton", waves, ">", () => waveSelector.BrowseWave(1), 840, 360);
        First(waves, Btn("WavesDoneButton", waves, "OK", () => ssm.SwitchMenuTo(2), 640, 200));

        // Powerup gallery (opened over the mode menu)
        PowerupDataMenu data = gallery.AddComponent<PowerupDataMenu>();
        // The data panel's title, image and text are children of the data panel.
        data.myPanel = Panel("PowerupDataPanel", gallery.transform).gameObject;
        data.myTitle = Label("PowerupNameText", data.myPanel.transform, "", 1100, 500);
        data.myImage = Make.Image("PowerupDataImage", data.myPanel.transform, 1100, 400);
        data.myText = Label("PowerupUnlockText", data.myPanel.transform, "", 1100, 300);
        // The gallery grid reuses the canvas found for the stage grid.
        IconsLayout layout = Make.Obj("PowerupGrid", gallery.transform).AddComponent<IconsLayout>();
        layout.myCanvas = icons.myCanvas;
        // The template icon is 76×76.
        layout.startIcon = Make.Image("PowerupIcon", layout.transform, 480, 620).gameObject;
        ((RectTransform)layout.startIcon.transform).sizeDelta = new Vector2(76, 76);
        layout.startIcon.GetComponent<Image>().raycastTarget = false; // IconsLayout turns it on for the icons with a powerup
        // Each copy of the template carries a button pointing at the same data panel.
        layout.startIcon.AddComponent<PowerupMenuButton>().dataPanel = data;
        // The same slider type as the helicopter's, flagged for powerups.
        Make.Slider("PowerupUnlockSlider", gallery.transform).gameObject.AddComponent<UnlockProgressSlider>().isPowerup = true;
        Image next = Make.Image("NextUnlockIcon", gallery.transform, 1100, 120);
        next.gameObject.AddComponent<NextUnlockIcon>().myImage = next;
        // A debug panel for the gallery, hidden through its own TestVersionHide.
        Transform galleryDebug = Panel("DebugPanel", gallery.transform);
        DebugPowerupUI powerupUi = galleryDebug.gameObject.AddComponent<DebugPowerupUI>();
        powerupUi.teksti = Label("DebugPowerupText", galleryDebug, "", 160, 500);
        powerupUi.ikoni = Make.Image("DebugPowerupIcon", galleryDebug, 160, 400);
        Btn("DebugPowerupNextButton", galleryDebug, ">", () => powerupUi.Browse(1), 160, 300);
        Btn("DebugPowerupAudioButton", galleryDebug, "PLAY", () => powerupUi.PlayAudio(), 160, 220);
        // Reuses the local hide for a second component, this one on the gallery.
        hide = gallery.AddComponent<TestVersionHide>();
        hide.hideWhenTest = false;
        hide.target = galleryDebug.gameObject;
        // The gallery stays hidden until POWER-UPS is clicked. Its BACK button is its first
        // selection.
        First(gallery.transform, Btn("GalleryBackButton", gallery.transform, "BACK", () => gallery.SetActive(false), 120, 60));
        gallery.SetActive(false);
    }

    // The shop: one offer shown at a time, browse, buy, restore, back.
    public static void BuildShop()
    {
        Transform canvas = Screen();
        NoTitlePhase();
        // BrowseIAP takes the product IDs and one offer image per ID.
        BrowseIAP shop = Make.Obj("BrowseIAP", canvas).AddComponent<BrowseIAP>();
        shop.avaimet = productIds;
        // The array length follows productIds; all offer images share 640, 420.
        shop.obut = new GameObject[productIds.Length];
        for (int i = 0; i < productIds.Length; i++)
            shop.obut[i] = Make.Image("Offer_" + productIds[i], canvas, 640, 420).gameObject;
        shop.otsikko = Label("ProductTitleText", canvas, "", 640, 600);
        shop.indeksiNumero = Label("ProductIndexText", canvas, "", 640, 260);
        // BrowseIAP's timer particle system sits under the canvas.
        shop.timerParticle = Make.Obj("TimerParticle", canvas).AddComponent<ParticleSystem>();
        Btn("PrevButton", canvas, "<", () => shop.Browse(-1), 340, 420);
        Btn("NextButton", canvas, ">", () => shop.Browse(1), 940, 420);
        Btn("BuyButton", canvas, "BUY", () => shop.DoPurchase(), 640, 160);
        Btn("RestoreButton", canvas, "RESTORE PURCHASES", () => shop.RestorePurchases(), 1100, 60);
        Btn("BackButton", canvas, "BACK", () => shop.GoBack(), 120, 60);
    }

    public static void BuildWaiting()
    {
        Transform canvas = Screen();
        // The Waiting object is not under the canvas.
        Make.Obj("Waiting", null, 0, typeof(Waiting));
        Label("WaitingText", canvas, "PLEASE WAIT...", 640, 360);
    }

    public static void BuildExit()
    {
        Transform canvas = Screen();
        NoTitlePhase();
        // ConfirmExit is not under the canvas; QUIT is the first selection.
        ConfirmExit exit = Make.Obj("ConfirmExit", null, 0).AddComponent<ConfirmExit>();
        Label("ExitText", canvas, "QUIT THE GAME?", 640, 480);
        First(canvas, Btn("QuitButton", canvas, "QUIT", () => exit.Quit(), 440, 300));
        Btn("CancelButton", canvas, "CANCEL", () => exit.Cancel(), 840, 300);
    }

    // Shared shapes
    static Transform Screen()
    {
        // Every canvas menu starts with its own camera and a screen-sized canvas.
        Make.Camera("Main Camera");
        return Make.Canvas().transform;
    }

    // A menu without a title phase, so "Cancel" is handled only by the scene's own script (not by GeneralManager's title/quit rule).
    static void NoTitlePhase()
    {
        Make.Obj("MenuPhase").AddComponent<MyMenuPhase>().myPhase = MenuPhase.Main;
    }

    static RatePanels Panels(Transform canvas)
    {
        RatePanels panels = Make.Obj("RatePanels", canvas).AddComponent<RatePanels>();
        // Every RatePanels built here has whereTo set to "title".
        panels.whereTo = "title";
        return panels;
    }

    static Transform Panel(string name, Transform parent)
    {
        // Full-screen: the centre and size of 1280×720.
        return Make.Ui(name, parent, 640, 360, 1280, 720).transform;
    }

    static Text Label(string name, Transform parent, string text, float x, float y)
    {
        Text t = Make.Text(name, parent, text);
        // Set after parenting, so x and y are screen points.
        t.transform.position = new Vector3(x, y, 0f);
        return t;
    }

    static Button Btn(string name, Transform parent, string label, UnityAction onClick, float x, float y)
    {
        Button b = Make.Button(name, parent, onClick, x, y);
        // The label is named after the button plus "Label" and is placed at the button's point.
        Label(name + "Label", b.transform, label, x, y);
        return b;
    }

    static void First(Transform menu, Button button)
    {
        // The CanvasFirstButton goes on the menu object and names the given button.
        menu.gameObject.AddComponent<CanvasFirstButton>().firstSelected = button;
    }

    static void Info(string name, Transform parent, bool vehicle, GameObject other, float x, float y)
    {
        // Two siblings under the parent: the UnlockInfo object and its label.
        UnlockInfo info = Make.Obj(name + "Info", parent).AddComponent<UnlockInfo>();
        info.info = Label(name, parent, "", x, y);
        info.vehicle = vehicle;
        info.other = other;
    }

    static void SeasonLevels(string name, Transform parent, int season, float x)
    {
        // Every season text sits at y = 330. Its GetLevelProgress has autoGet off and is given its
        // season ID.
        Text t = Label(name, parent, "", x, 330);
        GetLevelProgress progress = t.gameObject.AddComponent<GetLevelProgress>();
        progress.myText = t;
        progress.autoGet = false;
        progress.seasonID = season;
    }
}
