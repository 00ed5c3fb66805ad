// Builds the scene "Game" as the engine loads it: every object with its fields set, the buttons
// wired as in the scene, and the prefabs kept under an inactive parent. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
    // The panels that the screen lists when they are open.
    public static readonly List<GameObject> Panels = new List<GameObject>();

    public static void Register()
    {
        // Registering the same name again replaces its builder; a scene's build index is its place
        // in the order of first registration.
        EngineHost.RegisterScene("Game", Build);
    }

    /// <summary>
    /// Build runs anew on each load of "Game" and makes every object from scratch; the host wakes
    /// the new scripts only after Build returns, so every field set here is already in place when
    /// their Awake runs.
    /// </summary>
    static void Build()
    {
        // Panels is static and outlives a scene load, so it is emptied first; otherwise a reload
        // would keep the destroyed panels of the last build beside the new ones.
        Panels.Clear();
        // The host wakes, starts and updates scripts in the order their components were added, so
        // these managers come before the runner, camera and UI scripts.
        Script<SaveManager>("SaveManager");
        MusicManager music = Script<MusicManager>("MusicManager");
        // The music source sits on the MusicManager's own object, where GetComponent<AudioSource>
        // finds it.
        music.gameObject.AddComponent<AudioSource>().clip = new AudioClip("music");
        EffectAudioManager effects = Script<EffectAudioManager>("EffectAudioManager");
        // This source is made on the EffectAudioManager's object and also handed to MusicManager
        // as effectAudio, so both hold the same source; the move source below is shared the same
        // way with MoveSoundEffect, whose Start fetches it by GetComponent.
        music.effectAudio = effects.gameObject.AddComponent<AudioSource>();
        effects.coin = new AudioClip("coin");
        effects.tatum = new AudioClip("tatum");
        effects.jetpack = new AudioClip("jetpack");
        effects.tatum10 = new AudioClip("tatum10");
        MoveSoundEffect moves = Script<MoveSoundEffect>("MoveSoundEffect");
        music.moveAudio = moves.gameObject.AddComponent<AudioSource>();
        moves.whip = new AudioClip("whip");
        moves.jump = new AudioClip("jump");
        moves.slide = new AudioClip("slide");
        Script<PreloadingManager>("PreloadingManager");
        Script<MobileInput>("MobileInput");
        GameManager game = Script<GameManager>("GameManager");

        // The runner stands with its feet at its position.
        GameObject runner = Obj("Runner");
        runner.tag = "Player";
        runner.AddComponent<PlayerController>();
        // A center at y 1 puts the controller above the runner's feet, which rest at the object's
        // position.
        runner.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        runner.AddComponent<Animator>();
        // The head is a child at local height 1.8, so it moves with the runner.
        Obj("Head", runner, 0, 1.8f).AddComponent<HeadPlayerCollider>();
        CollectorTrigger collector = Script<CollectorTrigger>("Collector");
        collector.player = runner.transform;
        // The trigger spans y -1 to 2, and 0.75 each way in x and z, around the collector's own
        // position, which starts at the origin.
        Box(collector.gameObject, new Vector3(0, 0.5f, 0), new Vector3(1.5f, 3, 1.5f), true);
        CameraFollow cam = Script<CameraFollow>("Camera");
        // CameraFollow.Start takes its offset as this position minus the runner's; the runner
        // starts at the origin, so the offset is (0, 6, -10): six up and ten behind.
        cam.transform.position = new Vector3(0, 6, -10);
        cam.lookAt = runner.transform;
        // The GroundManager's prefab lists are filled here, before its Awake runs.
        BuildPrefabs(Script<GroundManager>("GroundManager"));
        Script<ScoreManager>("ScoreManager");

        UIGameManager ui = Script<UIGameManager>("UIGameManager");
        UIGameOverManager gameOver = Script<UIGameOverManager>("UIGameOverManager");
        UIPauseManager pause = Script<UIPauseManager>("UIPauseManager");
        UISettingManager settings = Script<UISettingManager>("UISettingManager");
        UIShopManager shop = Script<UIShopManager>("UIShopManager");
        UICookiesManager cookies = Script<UICookiesManager>("UICookiesManager");
        MoreCoinsManager moreCoins = Script<MoreCoinsManager>("MoreCoinsManager");
        TutoPanelManager tuto = Script<TutoPanelManager>("TutoPanelManager");
        Script<RewardVideoManager>("RewardVideoManager");
        InterstitialManager interstitial = Script<InterstitialManager>("InterstitialManager");
        Script<Admob>("AdmobInterstitialManager");

        GameObject canvas = Obj("Canvas");
        // Panel lists each panel in Panels and sets it active or not; the loading panel and the
        // top indicator start shown.
        GameObject loading = Panel("LoadingPanel", canvas, true);
        loading.AddComponent<LoadingPanelManager>();
        loading.AddComponent<Animator>();
        GameObject top = Panel("TopIndicator", canvas, true);
        top.AddComponent<Animator>();
        Label("TopIndicatorText", top);

        GameObject menu = Panel("Menu", canvas, true);
        // The menu fades through this CanvasGroup; Program counts anything under the menu or HUD
        // group as hidden while that group's alpha is 0.
        ui.menuGroup = menu.AddComponent<CanvasGroup>();
        game.highScoreText = Label("MenuHighScore", menu, "0");
        Click("ShopButton", menu, shop.ShowPanel);
        Click("CoinsButton", menu, cookies.ShowCoinsPanel);
        Click("SettingsButton", menu, settings.ShowSettingsPanel);
        // The tap button is a child of the canvas, not of the menu, so fading the menu does not
        // hide it.
        GameObject tap = Click("TapButton", canvas, ui.LaunchGameButton).gameObject;
        tap.AddComponent<TapPanel>();
        game.tapButton = tap;
        game.tapeToText = Label("TapText", tap, "Tap to Play");

        GameObject hud = Panel("HUD", canvas, true);
        ui.gameMenuGroup = hud.AddComponent<CanvasGroup>();
        // The HUD object is active but starts fully faded and takes no input, so it counts as
        // hidden until its alpha is raised.
        ui.gameMenuGroup.alpha = 0;
        ui.gameMenuGroup.interactable = ui.gameMenuGroup.blocksRaycasts = false;
        ui.scoreText = Label("Score", hud, "0");
        ui.highScoreText = Label("HighScore", hud, "0");
        ui.coinsText = Label("Coins", hud, "0");
        ui.tutamText = Label("Tatum", hud, "0/30");
        ui.scorePanel = Obj("ScorePanel", hud);
        ui.scorePanel.AddComponent<Image>();
        // These equal Unity's Color.yellow and Color.black, with alpha 1.
        ui.yellowColor = new Color(1, 0.92f, 0.016f);
        ui.blackColor = new Color(0, 0, 0);
        ui.modifier = Obj("Modifier", hud);
        // The modifier's Animator starts disabled and stays off until something enables it.
        ui.modifier.AddComponent<Animator>().enabled = false;
        ui.modifierText = Label("ModifierText", ui.modifier, "x1");
        ui.modifierTimeBar = Panel("ModifierTimeBar", hud, false);
        ui.modifierTimeBar.AddComponent<Slider>();
        Click("PauseButton", hud, ui.EnterPause);
        ui.modifierButton = Click("MultiplierButton", hud, game.GoMultiplier);
        // The multipliers label is a child of the multiplier button, so it shows and hides with
        // it.
        game.multipliersText = Label("Multipliers", ui.modifierButton.gameObject, "0");
        ui.indicatorPanel = Panel("IndicatorPanel", hud, false);
        ui.indicatorPanel.AddComponent<RectTransform>();
        ui.indicatorPanel.AddComponent<Animator>();
        Label("IndicatorText", ui.indicatorPanel);

        // TutoPanel is made with Obj, not Panel, so it never appears in Panels; its five hints do,
        // each starting closed.
        GameObject hints = Obj("TutoPanel", canvas);
        tuto.anim = hints.AddComponent<Animator>();
        tuto.swipeRight = Panel("SwipeRightHint", hints, false);
        tuto.swipeLeft = Panel("SwipeLeftHint", hints, false);
        tuto.swipeUp = Panel("SwipeUpHint", hints, false);
        tuto.swipeDown = Panel("SwipeDownHint", hints, false);
        tuto.fadeText = Panel("TutoFadeText", hints, false);

        GameObject over = Panel("GameOverPanel", canvas, false);
        // This CanvasGroup is neither of the two groups Program checks, so its alpha does not hide
        // the panel.
        over.AddComponent<CanvasGroup>();
        gameOver.gameOverPanel = over;
        gameOver.scoreText = Label("GameOverScore", over);
        gameOver.highScoreText = Label("GameOverHighScore", over);
        gameOver.continueButton = Click("ContinueButton", over, gameOver.Continue);
        // Two listeners: the interstitial is shown first, then the game restarts, since a
        // UnityEvent calls its listeners in the order they were added.
        Click("RestartButton", over, interstitial.ShowInterstitial, gameOver.Restart);
        Click("HomeButton", over, game.EndGame);
        Click("RateButton", over, gameOver.RateUs);
        Click("ShareButton", over, gameOver.Share);

        pause.pausePanel = Panel("PausePanel", canvas, false);
        pause.scoreText = Label("PauseScore", pause.pausePanel);
        pause.highScoreText = Label("PauseHighScore", pause.pausePanel);
        pause.coinsText = Label("PauseCoins", pause.pausePanel);
        pause.tatumText = Label("PauseTatum", pause.pausePanel);
        // These are the HUD's own Text objects, so the pause manager reads and writes the very
        // labels the HUD shows.
        pause.inGameScoreText = ui.scoreText;
        pause.inGameHighScoreText = ui.highScoreText;
        pause.inGameCoinsText = ui.coinsText;
        pause.inGameTatumText = ui.tutamText;
        Click("ResumeButton", pause.pausePanel, pause.ResumeButton);
        Click("MenuButton", pause.pausePanel, pause.GoBackToMenu);
        Click("PauseSettingsButton", pause.pausePanel, pause.SettingButton);

        settings.settingCoverPanel = Panel("SettingsPanel", canvas, false);
        settings.soundIconActive = Panel("SoundOnIcon", settings.settingCoverPanel, true);
        // Of the two sound icons, the on icon starts shown and the off icon hidden.
        settings.soundIconInactive = Panel("SoundOffIcon", settings.settingCoverPanel, false);
        Click("SoundButton", settings.settingCoverPanel, settings.ToggleAudioButton);
        Click("RateUsButton", settings.settingCoverPanel, settings.Rate);
        Click("MoreAppsButton", settings.settingCoverPanel, settings.MoreApps);
        Click("WorldsButton", settings.settingCoverPanel, settings.ShowMultipleWorlds);
        Click("ShareGameButton", settings.settingCoverPanel, settings.Share);
        Click("CloseSettingsButton", settings.settingCoverPanel, settings.HideSettingsPanel);
        // The worlds panel sits inside the settings panel, so it can only show while the settings
        // panel is active too.
        settings.multipleWorldsPanel = Panel("WorldsPanel", settings.settingCoverPanel, false);
        Click("CloseWorldsButton", settings.multipleWorldsPanel, settings.HideMultipleWorlds);

        shop.shopPanel = Panel("ShopPanel", canvas, false);
        shop.cookiesText = Label("ShopBottles", shop.shopPanel);
        shop.multipliersText = Label("ShopMultipliers", shop.shopPanel);
        // One top indicator panel is shared by the shop, more-coins and coins managers.
        shop.topIndicatorPanel = top;
        Click("BuyMultiplierButton", shop.shopPanel, shop.BuyMultiplier);
        Click("CloseShopButton", shop.shopPanel, shop.HidePanel);

        moreCoins.panel = Panel("MoreCoinsPanel", canvas, false);
        moreCoins.topIndicatorPanel = top;
        // The manager keeps the button's GameObject, not the Button itself.
        moreCoins.showVidButton = Click("WatchVideoButton", moreCoins.panel, moreCoins.GetMoreCoins).gameObject;
        moreCoins.disablePanel = Panel("VideoDisabledPanel", moreCoins.panel, false);
        moreCoins.multiplierImage = new Sprite("multiplier");
        moreCoins.itemImage = Obj("ItemImage", moreCoins.panel).AddComponent<Image>();
        moreCoins.descText = Label("MoreCoinsText", moreCoins.panel);
        Click("CloseMoreCoinsButton", moreCoins.panel, moreCoins.HidePanel);

        cookies.coinsPanel = Panel("CoinsPanel", canvas, false);
        cookies.cookiesText = Label("Bottles", cookies.coinsPanel);
        cookies.topIndicatorPanel = top;
        cookies.fbshareForCoins = Click("ShareForCoinsButton", cookies.coinsPanel, cookies.ShareFb);
        cookies.indicatorTextfbShareForCoins = Label("ShareForCoinsText", cookies.coinsPanel);
        cookies.rewardForCoins = Click("VideoForCoinsButton", cookies.coinsPanel, cookies.ShowRewardVideo);
        Click("CloseCoinsButton", cookies.coinsPanel, cookies.HideCoinsPanel);
    }

    // Pieces are 20 long with their floor's top at y 0; the lanes are at x -4, 0 and 4.
    static void BuildPrefabs(GroundManager ground)
    {
        // The parent is inactive, so no prefab script counts as live: the host gives none of them
        // Awake, Start or Update while they stay under it.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        // A plain piece's floor covers z -10 to 10 and y -1 to 0.
        ground.pieces.Add(PiecePrefab("Piece", prefabs, 0, 20));
        // This piece's own floor covers only z -10 to 0; the section, placed at z 5 with a floor
        // 10 long, covers z 0 to 10 of the piece.
        Piece falling = PiecePrefab("FallingPiece", prefabs, -5, 10);
        GameObject section = Obj("FallingGround", falling.gameObject, 0, 0, 5);
        section.AddComponent<Rigidbody>().useGravity = false;
        Box(section, new Vector3(0, -0.5f, 0), new Vector3(14, 1, 10));
        // At z -5 of the section, that is z 0 of the piece, the fall trigger is a thin wall 14
        // wide, 2 high and 0.5 deep where the falling section begins.
        GameObject fall = Obj("FallTrigger", section, 0, 0, -5);
        fall.AddComponent<GroudFallTrigger>();
        Box(fall, new Vector3(0, 1, 0), new Vector3(14, 2, 0.5f), true);
        ground.pieces.Add(falling);
        // A floor length of 0 leaves the sky piece with no floor collider at all.
        ground.skyPiece = PiecePrefab("SkyPiece", prefabs, 0, 0);

        // The block spans y 0 to 3 and x -1.5 to 1.5, filling one lane; the wall is 4 high and 1
        // deep.
        Box(ObstaclePrefab("Block", "Obstacle", prefabs, ground), new Vector3(0, 1.5f, 0), new Vector3(3, 3, 2));
        Box(ObstaclePrefab("Wall", "Obstacle", prefabs, ground), new Vector3(0, 2, 0), new Vector3(3, 4, 1));
        // The empty obstacle has its tag but no collider.
        ObstaclePrefab("Empty", "EmptyObstacle", prefabs, ground);
        // This obstacle's collider is on its Mesh child, 1 high; the child carries the tag too
        // because Program lists colliders by their own tag.
        GameObject mesh = Obj("Mesh", ObstaclePrefab("Jumpable", "JumpableObstacle", prefabs, ground));
        mesh.tag = "JumpableObstacle";
        Box(mesh, new Vector3(0, 0.5f, 0), new Vector3(3, 1, 1));
        GameObject barrier = Obj("Top", ObstaclePrefab("Barrier", "Obstacle", prefabs, ground));
        barrier.tag = "TopCollider";
        // The barrier's box runs from y 1.2 to 3.0, leaving a gap of 1.2 under it.
        Box(barrier, new Vector3(0, 2.1f, 0), new Vector3(3, 1.8f, 1));

        ground.jetpackPrefab = Obj("Jetpack", prefabs);
        ground.jetpackPrefab.tag = "Jetpack";
        ground.jetpackPrefab.AddComponent<JetPackTrigger>();
        Box(ground.jetpackPrefab, new Vector3(0, 1, 0), new Vector3(1, 2, 1), true);
        ground.bigObstaclePrefab = Obj("TallObstacle", prefabs);
        ground.bigObstaclePrefab.tag = "Obstacle";
        // The tall obstacle spans x -6 to 6, across all three lanes, and y -2.3 to 1.3.
        Box(ground.bigObstaclePrefab, new Vector3(0, -0.5f, 0), new Vector3(12, 3.6f, 2));
        // Sky coins are 3 coins 4 apart, at z -4, 0 and 4; the ground rows below are 2 apart.
        ground.skyCoinsPrefab = CoinRow("SkyCoins", prefabs, 3, 4);
        ground.coinContainerPrefab.Add(CoinRow("Coins3", prefabs, 3, 2));
        ground.coinContainerPrefab.Add(CoinRow("Coins5", prefabs, 5, 2));
        ground.coinContainerPrefab.Add(CoinRow("Coins7", prefabs, 7, 2));
        ground.tatumPrefab = Obj("Tatum", prefabs);
        ground.tatumPrefab.tag = "Tatum";
        Box(ground.tatumPrefab, Vector3.zero, new Vector3(1, 1, 1), true);
    }

    /// <summary>
    /// Every piece gets length 20 whatever its floor; floorZ and floorLength only shape the floor
    /// collider.
    /// </summary>
    static Piece PiecePrefab(string name, GameObject parent, float floorZ, float floorLength)
    {
        Piece piece = Script<Piece>(name, parent);
        piece.length = 20;
        if (floorLength > 0) Box(piece.gameObject, new Vector3(0, -0.5f, floorZ), new Vector3(14, 1, floorLength));
        return piece;
    }

    static GameObject ObstaclePrefab(string name, string tag, GameObject parent, GroundManager ground)
    {
        // Obstacles join the ground's list in the order made: Block, Wall, Empty, Jumpable,
        // Barrier.
        Obstacle obstacle = Script<Obstacle>(name, parent);
        obstacle.tag = tag;
        ground.obstacles.Add(obstacle);
        return obstacle.gameObject;
    }

    static GameObject CoinRow(string name, GameObject parent, int count, float spacing)
    {
        GameObject row = Obj(name, parent);
        for (int i = 0; i < count; i++)
        {
            // Offsets center the row on its parent: count 5 and spacing 2 give i 0 to 4 at z -4,
            // -2, 0, 2 and 4.
            GameObject coin = Obj("Coin", row, 0, 0, (i - (count - 1) / 2f) * spacing);
            coin.tag = "Coin";
            Box(coin, new Vector3(0, 1, 0), new Vector3(1, 1, 1), true);
        }
        return row;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        // The local position is set after parenting, so x, y and z are relative to the parent, or
        // world coordinates when there is none.
        if (parent != null) o.transform.SetParent(parent.transform);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Each script gets its own new GameObject with the given name.
    /// </summary>
    static T Script<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static GameObject Panel(string name, GameObject parent, bool open)
    {
        GameObject panel = Obj(name, parent);
        panel.SetActive(open);
        // Every panel is listed whether open or closed; Program filters the list by what is shown.
        Panels.Add(panel);
        return panel;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Script<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Click(string name, GameObject parent, params UnityAction[] onClick)
    {
        Button button = Script<Button>(name, parent);
        // Listeners are added in argument order; with none given, a click does nothing.
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    static void Box(GameObject o, Vector3 center, Vector3 size, bool trigger = false)
    {
        // Each call adds another BoxCollider, so two calls on one object stack two boxes.
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }
}
