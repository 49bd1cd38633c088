/*
 * Register maps scene names to builder methods, and resource paths to level builders and character
 * animator controllers. Each builder creates its objects with Build's helpers and wires the game
 * components' fields and listeners to one another. Loading creates the long-lived managers only
 * while SoundManager.Get() returns null, so later Loading builds reuse them. Map and Game each
 * assemble a UI canvas of panels and end with a PanelManager whose groups list those panels, while
 * levels and list rows are handed to EngineDriver.MakeAsset as factories. Shared helpers build the
 * lives store, loading overlay, toast, list rows, pickups, trigger volumes with delayed events,
 * procedural pieces and moving platforms.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;
using static MelriLio_Enums;

/// <summary>
/// One builder per scene and per level resource: each makes the scene's objects from the game's
/// components and sets their fields and listeners as the scene file would.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Horizontal distance between level points on the map; the path points and the scroller limits
    /// both scale with it, e.g. level 5 sits at x = 10.
    /// </summary>
    const float LEVEL_SPACING = 2.5f;

    /// <summary>
    /// The five lives packs in store order; LivesStorePanel puts a video entry before them, and
    /// Store_Panel lists them directly.
    /// </summary>
    static readonly PRODUCT_ID[] s_livesProducts =
    {
        PRODUCT_ID.LIVES_20, PRODUCT_ID.LIVES_50, PRODUCT_ID.LIVES_100, PRODUCT_ID.LIVES_150, PRODUCT_ID.LIVES_200
    };

    public static void Register()
    {
        EngineDriver.RegisterScene("Loading", BuildLoading);
        EngineDriver.RegisterScene("Map", BuildMap);
        EngineDriver.RegisterScene("Game", BuildGame);
        EngineDriver.RegisterScene("Procedural", BuildProcedural);

        // Levels are numbered from 1 to LevelCount to match the "Levels/Level n" resource paths.
        for (int level = 1; level <= LevelManagement.LevelCount; level++)
        {
            // n copies the loop variable because a for variable is one variable shared by all
            // iterations; capturing level itself would make every factory build level LevelCount +
            // 1.
            int n = level;
            EngineDriver.RegisterResource("Levels/Level " + n, EngineDriver.MakeAsset(() => BuildLevel(n)));
        }
        foreach (Character character in Data.Characters())
        {
            // The controller is named "<character> Map", which is the name Show prints for a
            // sprite using it.
            EngineDriver.RegisterResource(character.m_mapAnimatorPath, new RuntimeAnimatorController { name = character.m_charName + " Map" });
        }
    }

    static void BuildLoading()
    {
        // SoundManager.Get() is the test for whether the managers already exist; they are built
        // only when it returns null.
        if (SoundManager.Get() == null)
        {
            BuildManagers();
        }

        // Parent null puts the loading UI at the scene root with a Canvas of its own.
        LoadingScene loading = UI<LoadingScene>("Loading", null, typeof(Canvas));
        // A null listener is fine: MakeSlider skips null.
        loading.m_progressBar = MakeSlider("Progress", loading.transform, null);
        loading.m_hintText = Label("Hint", loading.transform);
        loading.m_hints = Data.Hints;
    }

    /// <summary>
    /// The managers that live from the first Loading scene on, with the alert dialog's canvas.
    /// </summary>
    static void BuildManagers()
    {
        // One root object carries every manager as a component.
        GameObject managers = Make("Managers", null);

        SoundManager sound = managers.AddComponent<SoundManager>();
        AudioClip[] clips = Data.Clips();
        // One audio element per clip, in SFX order, so element i holds the clip made for (SFX)i.
        sound.m_claps = new SoundManager.tAudioElement[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            sound.m_claps[i] = new SoundManager.tAudioElement { m_clip = clips[i] };
        }

        // IAPManager's purchase-success sound is COLLECTED_ALL; each manager below is one
        // component on the Managers object, fed from Data where it needs data.
        managers.AddComponent<IAPManager>().m_purchaseSuccessSFX = SFX.COLLECTED_ALL;
        managers.AddComponent<LivesManager>();
        managers.AddComponent<NotificationManager>().m_comeBackNotifications = Data.ComeBack();
        managers.AddComponent<AchievementManager>().m_achievements = Data.Achievements();
        // Data.Characters() is called again here and in Register, giving separate arrays with
        // equal contents.
        managers.AddComponent<CharacterManager>().m_characters = Data.Characters();
        managers.AddComponent<CurrencyManager>();
        managers.AddComponent<AppManager>();
        managers.AddComponent<SocialManager>().defaultProfileImage = new Texture2D { name = "profile" };
        managers.AddComponent<ScoreManager>();
        managers.AddComponent<NativeScoreManager>();

        AlertManager alert = managers.AddComponent<AlertManager>();
        // The dialog is a Canvas parented under Managers, and the button template gets a Label
        // child named "Label".
        alert.m_dialog = UI<Canvas>("Alert", managers.transform).gameObject;
        alert.m_titleText = Label("AlertTitle", alert.m_dialog.transform);
        alert.m_messageText = Label("AlertMessage", alert.m_dialog.transform);
        alert.m_buttonTemplate = UI<Button>("AlertButton", alert.m_dialog.transform);
        Label("Label", alert.m_buttonTemplate.transform);
    }

    static void BuildMap()
    {
        Make<LevelManagement>("LevelManagement", null);
        // Listing typeof(Camera) makes Make<Camera> reuse that Camera; the rect makes the camera
        // draw from x = 0.2 across the right 80% of the screen.
        Camera camera = Make<Camera>("MapCamera", null, typeof(Camera), typeof(ResizePanelCamera));
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.rect = new Rect(0.2f, 0f, 0.8f, 1f);

        MapScroller scroller = Make<MapScroller>("MapScroller", null);
        scroller.m_scrollType = MapScroller.ScrollType.Drag;
        scroller.m_mapCamera = camera;
        scroller.m_lowerPosLimits = new Vector2(-LEVEL_SPACING, 0f);
        // Scrolling runs from one spacing before the first level to LevelCount spacings on x with
        // y fixed at 0, e.g. for 10 levels from -2.5 to 25.
        scroller.m_upperPosLimits = new Vector2(LevelManagement.LevelCount * LEVEL_SPACING, 0f);

        Vector3[] points = new Vector3[LevelManagement.LevelCount];
        for (int i = 0; i < points.Length; i++)
        {
            // Levels alternate below and above the axis: level 1 at (0, -1), level 2 at (2.5, 1),
            // level 3 at (5, -1).
            points[i] = new Vector3(i * LEVEL_SPACING, i % 2 == 0 ? -1f : 1f, 0f);
        }
        MovementPath path = Make<MovementPath>("Path", null);
        path.m_pathPoints = points;

        // The mover follows the same path whose points place the level buttons, so character and
        // buttons share positions.
        PathController mover = Make<PathController>("Character", null, typeof(SpriteRenderer), typeof(Animator));
        mover.GetComponent<SpriteRenderer>().sprite = Art("map character");
        mover.m_path = path;
        mover.m_speed = 4f;
        mover.m_automatic = false;

        Transform ui = UI<UIManager>("UI", null, typeof(Canvas)).transform;
        CanvasGroup hud = UI<CanvasGroup>("HUD", ui);
        Canvas levelCanvas = UI<Canvas>("LevelButtons", hud.transform);
        // Level buttons sit on a world-space canvas seen through the map camera, so InView marks
        // the ones outside that camera's view as off screen; the canvas is under the HUD group and
        // is hidden with it.
        levelCanvas.renderMode = RenderMode.WorldSpace;
        levelCanvas.worldCamera = camera;

        MapButton[] buttons = new MapButton[LevelManagement.LevelCount];
        Sprite[] buttonTrophies = Trophies("no trophy", "bronze", "silver", "gold");
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons are named "Level 1" to "Level N", which is the name show prints and click
            // takes.
            MapButton button = UI<MapButton>("Level " + (i + 1), levelCanvas.transform, typeof(Button));
            button.transform.localPosition = points[i];
            button.m_button = button.GetComponent<Button>();
            // Each button's click calls its own MapButton.Pressed.
            button.m_button.onClick.AddListener(button.Pressed);
            button.m_trophyGraphic = UI<Image>("Trophy", button.transform);
            button.m_trophySprites = buttonTrophies;
            button.m_levelText = Label("Number", button.transform);
            button.m_pathPiece = MakeImage("Path", button.transform, "path");
            // Path pieces are 250 by 20 and start at fillAmount 0, so Show skips them until the
            // fill is raised.
            button.m_pathPiece.rectTransform.sizeDelta = new Vector2(250f, 20f);
            button.m_pathPiece.fillAmount = 0f;
            button.m_unlockParticles = Make<ParticleSystem>("Unlock", button.transform, typeof(ParticleSortAdjust));
            buttons[i] = button;
        }

        TempMapController map = Make<TempMapController>("MapController", null);
        Transform h = hud.transform;
        map.m_hud = hud;
        map.m_mapButtons = buttons;
        map.m_characterMover = mover;
        map.m_characterAnimator = mover.GetComponent<Animator>();
        map.m_levelProgressText = Label("LevelProgress", h);
        map.m_bronzeCountText = Label("BronzeCount", h);
        map.m_silverCountText = Label("SilverCount", h);
        map.m_goldCountText = Label("GoldCount", h);
        map.m_levelText = Label("Level", h);
        map.m_bestTimeText = Label("BestTime", h);
        map.m_achievedTrophy = UI<Image>("Trophy", h);
        // Three trophy sprites here, against four on the buttons, where "no trophy" comes first.
        map.m_trophySprites = Trophies("bronze", "silver", "gold");
        map.m_goldTimeText = Label("GoldTime", h);
        map.m_silverTimeText = Label("SilverTime", h);
        map.m_bronzeTimeText = Label("BronzeTime", h);
        map.m_rankText = Label("Rank", h, "N/A");

        UI<LivesDisplay>("Lives", h);
        // LivesTimer and HighScore get a Text on the same object, since Text is listed after
        // RectTransform.
        UI<LivesTimer>("LivesTimer", h, typeof(Text));
        UI<CoinDisplay>("Coins", h);
        HighScoreDisplay highScore = UI<HighScoreDisplay>("HighScore", h, typeof(Text));
        highScore.m_prefix = "LEVEL ";
        highScore.m_scoreType = ScoreContainer.SCORE_TYPE.LEVEL;
        Scoreboard scoreboard = UI<Scoreboard>("Scoreboard", h, typeof(ScrollList));
        scoreboard.m_list = scoreboard.GetComponent<ScrollList>();
        scoreboard.m_list.m_direction = ScrollList.ScrollDirection.Vertical;
        scoreboard.m_scoreType = ScoreContainer.SCORE_TYPE.LEVEL;
        // MakeAsset receives the ScoreRow method itself; no row is built here.
        scoreboard.m_entryPrefab = EngineDriver.MakeAsset(ScoreRow);
        NativeLeaderboard_Button leaderboard = UI<NativeLeaderboard_Button>("Leaderboard", h, typeof(Image), typeof(Button));
        leaderboard.m_googleGraphic = Art("leaderboard");
        leaderboard.GetComponent<Button>().onClick.AddListener(leaderboard.Pressed);
        MakeButton("Play", h, map.PlayPressed);

        // Built without Panel: a CanvasGroup at alpha 0, not a disabled Canvas, keeps it and its
        // children hidden, and it gets the same 0 to 1 and 1 to 0 fades; it becomes the Menu
        // group's background below.
        PanelBackground background = UI<PanelBackground>("Background", ui, typeof(Image));
        background.GetComponent<Image>().sprite = Art("shade");
        background.GetComponent<CanvasGroup>().alpha = 0f;
        Fades(background.GetComponent<TransitionManager>(), 1f);

        // One Info panel is shared by the character store, options and reward panels, and it has a
        // group of its own.
        InfoPanel info = Panel<InfoPanel>("Info", ui);
        info.m_infoText = Label("InfoText", info.transform);

        CharacterStore characters = Panel<CharacterStore>("Characters", ui);
        CarouselList carousel = Make<CarouselList>("Carousel", characters.transform);
        carousel.m_radius = 3f;
        carousel.m_speed = 20f;
        carousel.hideBeyondAngle = 50f;
        characters.m_characterList = carousel;
        characters.m_characterEntry = EngineDriver.MakeAsset(CharacterEntry);
        characters.m_infoPanel = info;
        Transform purchase = UI<RectTransform>("PurchaseScreen", characters.transform);
        characters.m_purchaseScreen = purchase.gameObject;
        characters.m_nameText = Label("CharacterName", purchase);
        characters.m_actionButton = MakeButton("Action", purchase, characters.Select_Pressed);
        characters.m_buttonText = Label("ActionLabel", characters.m_actionButton.transform);
        characters.m_achiProgressBar = MakeSlider("AchievementProgress", purchase, null);
        characters.m_achiProgressText = Label("ProgressText", characters.m_achiProgressBar.transform);
        // The spinner stays inactive as Spinner returns it.
        characters.m_loadingIcon = Spinner(characters.transform);
        MakeButton("Close", purchase, characters.Dismiss);

        OptionsPanel options = Panel<OptionsPanel>("Options", ui);
        Transform main = UI<RectTransform>("Main", options.transform);
        options.m_mainScreen = main.gameObject;
        options.m_infoPanel = info;
        // The lambdas discard the new slider value and call handlers that take no arguments.
        options.m_musicSlider = MakeSlider("Music", main, value => options.MusicSlider_Moved());
        options.m_sfxSlider = MakeSlider("Sfx", main, value => options.SoundSlider_Moved());
        Button replays = MakeButton("Replays", main, options.ToggleReplays_Pressed);
        // The Replays button gets an Image after creation; that Image is what m_replayButton
        // holds, with separate sprites for replays on and off.
        options.m_replayButton = replays.gameObject.AddComponent<Image>();
        options.m_replayText = Label("ReplaysLabel", replays.transform);
        options.m_replaysActiveSprite = Art("replays on");
        options.m_replaysInactiveSprite = Art("replays off");
        MakeButton("Restore", main, options.RestorePurchases_Pressed);
        MakeButton("Close", main, options.Dismiss);
        options.m_loadingIcon = Spinner(options.transform);

        AchievementsPanel achievements = Panel<AchievementsPanel>("Achievements", ui);
        achievements.m_achievementList = UI<ScrollList>("AchievementList", achievements.transform);
        achievements.m_achievementList.m_direction = ScrollList.ScrollDirection.Vertical;
        achievements.m_entryPrefab = EngineDriver.MakeAsset(AchievementRow);
        MakeButton("Close", achievements.transform, achievements.Dismiss);

        LivesStore livesStore = LivesStorePanel(ui);

        Store_Panel store = Panel<Store_Panel>("Store", ui);
        store.m_productsDisplay = UI<ScrollList>("ProductList", store.transform);
        store.m_productsDisplay.m_direction = ScrollList.ScrollDirection.Vertical;
        store.m_productPrefab = EngineDriver.MakeAsset(ProductRow);
        // One product entry per lives pack, with art named after the enum value, e.g. the LIVES_50
        // entry's image is "LIVES_50".
        store.m_productsToDisplay = System.Array.ConvertAll(s_livesProducts, id => new Store_Panel.ProductEntry { m_productID = id, m_productImage = Art(id.ToString()) });
        store.m_loadingIcon = Spinner(store.transform);
        MakeButton("Close", store.transform, store.Dismiss);

        RewardPanel reward = Panel<RewardPanel>("Reward", ui);
        reward.m_infoPanel = info;
        reward.m_panelTitleText = Label("RewardTitle", reward.transform, "NEW CHARACTER");
        reward.m_rewardNameText = Label("RewardName", reward.transform);
        reward.m_achName = Label("RewardAchievement", reward.transform);
        reward.m_rewardGraphic = UI<Image>("RewardGraphic", reward.transform);
        MakeButton("Select", reward.transform, reward.ActionButtonPressed);
        MakeButton("Close", reward.transform, reward.Dismiss);
        map.m_rewardPanel = reward;

        AchievementToast toast = Toast(ui);
        BasePanel loading = LoadingOverlay(ui);

        // These HUD buttons are created after the panels, whose instances their listeners need.
        MakeButton("Characters", h, characters.Toggle);
        MakeButton("Options", h, options.Toggle);
        MakeButton("Achievements", h, achievements.Toggle);
        MakeButton("Buy Lives", h, livesStore.Toggle);
        MakeButton("Store", h, store.Toggle);

        // Menu shares the dimming background across six panels; Info, Toast and Loading each stand
        // alone with no background.
        Make<PanelManager>("PanelManager", null).m_panelGroups = new[]
        {
            Group("Menu", background, characters, options, achievements, livesStore, store, reward),
            Group("Info", null, info),
            Group("Toast", null, toast),
            Group("Loading", null, loading),
        };
    }

    static void BuildGame()
    {
        // The player's tag Player is the one every level trigger volume activates on.
        GameObject player = Make("Player", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PhysicsToggle_Trigger), typeof(RaycastCharacterController));
        player.tag = "Player";
        player.transform.position = new Vector3(-4f, 2f, 0f);
        player.GetComponent<SpriteRenderer>().sprite = Art("player");
        TouchCharacterInput input = player.AddComponent<TouchCharacterInput>();
        // Touch input starts disabled and is handed to StartPanel as m_characterInput.
        input.enabled = false;
        // The Collector child, tagged Collector, is parented to the player and so moves with it.
        Make("Collector", player.transform, typeof(Collector_Trigger)).tag = "Collector";

        CameraFollow follow = Make<CameraFollow>("GameCamera", null, typeof(Camera));
        follow.tag = "MainCamera";
        follow.transform.position = new Vector3(0f, 0f, -10f);
        follow.target = player.transform;
        // The follow camera is bounded to x 0 to 24 and y 0 to 4; x 24 is where each level's exit
        // volume stands.
        follow.minX = 0f;
        follow.maxX = 24f;
        follow.minY = 0f;
        follow.maxY = 4f;
        Camera gameCamera = follow.GetComponent<Camera>();
        Camera uiCamera = Make<Camera>("UICamera", null, typeof(Camera), typeof(RescaleCamera));
        uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        CameraController backgroundCamera = Make<CameraController>("BackgroundCamera", null, typeof(Camera));
        backgroundCamera.transform.position = new Vector3(0f, 0f, -20f);
        backgroundCamera.m_target = player.transform;
        backgroundCamera.m_upperLimit = 4f;
        // SetUpPhysics is pointed at the player's raycast controller.
        Make<SetUpPhysics>("Physics", null).character = player.GetComponent<RaycastCharacterController>();

        LevelManagement levels = Make<LevelManagement>("LevelManagement", null);
        levels.m_playerObject = player;

        // A scene-level event that only plays COLLECTED_ALL; the Stars type below lists it to
        // trigger.
        _Event allStars = Make<_Event>("AllStarsCollected", null);
        allStars.m_triggerEvent = _Event._EventType.PlaySound;
        allStars.m_soundsToPlay = new[] { SFX.COLLECTED_ALL };
        // Type order matters: Stars is index 0 and Coins index 1, matching Pickup's managed IDs
        // and the Stars display's m_collectibleID of 0.
        Make<CollectibleManager>("CollectibleManager", null).m_collectibleTypes = new[]
        {
            new CollectibleManager.CollectibleType { m_name = "Stars", m_collectedSound = SFX.COLLECT, m_eventsToTrigger = new[] { allStars } },
            new CollectibleManager.CollectibleType { m_name = "Coins", m_collectedSound = SFX.COLLECT, m_isCurrency = true },
        };

        Transform ui = UI<UIManager>("UI", null, typeof(Canvas)).transform;
        GameObject hud = UI<RectTransform>("HUD", ui).gameObject;
        UI<PT_CollectibleDisplay>("Stars", hud.transform).m_collectibleID = 0;
        UI<CoinDisplay>("Coins", hud.transform);
        UI<LivesDisplay>("Lives", hud.transform);
        UI<LevelTimer>("Timer", hud.transform);
        UI<SceneTimeDisplay>("SceneTime", hud.transform);

        LivesStore livesStore = LivesStorePanel(ui);
        OutOfLivesPanel outOfLives = Panel<OutOfLivesPanel>("OutOfLives", ui);
        outOfLives.m_nextLifeText = Label("NextLife", outOfLives.transform);
        MakeButton("More Lives", outOfLives.transform, livesStore.BringIn);
        MakeButton("Close", outOfLives.transform, outOfLives.Dismiss);
        TalkText talk = UI<TalkText>("Talk", outOfLives.transform);
        talk.m_parentPanel = outOfLives;
        talk.m_textField = Label("Speech", talk.transform);
        talk.m_letterSound = SFX.BUTTON_CLICK;
        talk.m_initialText = "Out of lives! Wait for the next one or get more.";

        StartPanel start = Panel<StartPanel>("Start", ui);
        // Start is the one panel shown from the beginning: its Canvas is switched back on right
        // after Panel disabled it.
        start.m_startActive = true;
        start.GetComponent<Canvas>().enabled = true;
        start.m_characterInput = input;
        start.m_outOfLivesPanel = outOfLives;
        start.m_titleText = Label("Title", start.transform);
        start.m_bestTimeText = Label("BestTime", start.transform);
        start.m_goldTimeText = Label("GoldTime", start.transform);
        start.m_silverTimeText = Label("SilverTime", start.transform);
        start.m_bronzeTimeText = Label("BronzeTime", start.transform);
        MakeButton("Play", start.transform, start.ClosePanel);
        MakeButton("Map", start.transform, levels.LoadMapScene);

        AchievementToast toast = Toast(ui);
        BasePanel loading = LoadingOverlay(ui);

        Canvas results = UI<Canvas>("LevelComplete", ui);
        // The disabled Canvas hides the whole results screen, as Shown walks the chain up to it.
        results.enabled = false;
        Transform r = results.transform;
        LevelCompleteSequence sequence = Make<LevelCompleteSequence>("LevelCompleteSequence", null);
        sequence.LevelCompletePanel = results;
        sequence.m_levelCompletePanel = results.gameObject;
        sequence.m_levelCompleteArea = Make("LevelCompleteArea", null);
        // The HUD is the only object the sequence is given to disable.
        sequence.m_objectsToDisable = new[] { hud };
        sequence.m_cameraController = follow;
        sequence.m_gameCamera = gameCamera;
        sequence.m_uiCamera = uiCamera;
        sequence.m_titleText = Label("ResultTitle", r);
        sequence.m_timeText = Label("YourTime", r);
        sequence.m_bestTimeText = Label("ResultBestTime", r);
        sequence.m_goldTimeText = Label("ResultGoldTime", r);
        sequence.m_silverTimeText = Label("ResultSilverTime", r);
        sequence.m_bronzeTimeText = Label("ResultBronzeTime", r);
        sequence.m_trophyImage = Make<SpriteRenderer>("ResultTrophy", r);
        sequence.m_trophySprites = Trophies("bronze", "silver", "gold");
        // Hidden returns the now-inactive GameObject, so BestTimeStars and the three fireworks are
        // left out of show until something activates them.
        sequence.m_bestTimeStars = Hidden(Make<SpriteRenderer>("BestTimeStars", r), "stars");
        sequence.fireworks = new[]
        {
            Hidden(Make<SpriteRenderer>("Firework 1", r), "firework"),
            Hidden(Make<SpriteRenderer>("Firework 2", r), "firework"),
            Hidden(Make<SpriteRenderer>("Firework 3", r), "firework"),
        };
        sequence.m_replayButton = MakeButton("Watch Replay", r, sequence.PlaybackVideo);
        MakeButton("Replay", r, sequence.Replay);
        MakeButton("Next", r, sequence.ExitLevel);

        // Groups are Start, Lives (out-of-lives with the lives store), Toast and Loading, none
        // with a background.
        Make<PanelManager>("PanelManager", null).m_panelGroups = new[]
        {
            Group("Start", null, start),
            Group("Lives", null, outOfLives, livesStore),
            Group("Toast", null, toast),
            Group("Loading", null, loading),
        };
    }

    /// <summary>
    /// A level as its prefab: spawn, three stars, a coin, a trap volume whose events play a sound,
    /// stop a saw, wave a flag and later destroy a crate, the exit that completes the level, two
    /// moving platforms and a block that turns dynamic when the player walks into it.
    /// </summary>
    static GameObject BuildLevel(int n)
    {
        // The level root has no parent; every position below is local to it.
        Transform level = Make("Level " + n, null).transform;
        Make("Spawn", level).tag = "PlayerSpawn";
        for (int i = 1; i <= 3; i++)
        {
            // Stars at x 4, 8 and 12, managed type 0, worth 1 each.
            Pickup("Star " + i, level, 4f * i, 0, 1);
        }
        // One coin at x 16, managed type 1, worth 25.
        Pickup("Coin", level, 16f, 1, 25);

        SpriteRenderer crate = Place(Make<SpriteRenderer>("Crate", level), 21f, 1f, "crate");
        Animation flag = Place(Make<SpriteRenderer>("Flag", level, typeof(Animation), typeof(AnimSettings)), 22f, 0f, "flag").GetComponent<Animation>();
        flag.states.Add(new AnimationState { name = "wave" });
        flag.GetComponent<AnimSettings>().startOffset = 0.25f;
        flag.GetComponent<AnimSettings>().playbackSpeed = 2f;
        // The saw's LoadingIndicator is the component the trap's toggle event disables.
        LoadingIndicator saw = Place(Make<SpriteRenderer>("Saw", level, typeof(LoadingIndicator)), 23f, 2f, "saw").GetComponent<LoadingIndicator>();

        // Trap at x 20: plays SPRING and disables the saw with delay 0, waves the flag with delay
        // 0.5 and destroys the crate with delay 1.
        GameObject trap = Volume("Trap", level, 20f);
        Event(trap, _Event._EventType.PlaySound, 0f).m_soundsToPlay = new[] { SFX.SPRING };
        Event(trap, _Event._EventType.ToggleComponent, 0f).m_componentsToToggle = new[] { new _Event.ToggleableComponent { m_component = saw, m_disable = true } };
        Event(trap, _Event._EventType.PlayAnimation, 0.5f).m_animationsToPlay = new[] { flag };
        Event(trap, _Event._EventType.DestroyObject, 1f).m_objectsToDestroy = new[] { crate.gameObject };
        // Read after all four Event calls so the list holds every event; placed earlier it would
        // miss those added later.
        trap.GetComponent<EventTriggerVolume>().m_eventsToTrigger = trap.GetComponents<_Event>();

        // Lift goes back and forth between two points, Swing loops through three on a curve; each
        // starts at its first point.
        Platform("Lift", level, PathController.PathBehaviour.PingPong, MovementPath.PathType.Linear, new Vector3(2f, 3f, 0f), new Vector3(6f, 3f, 0f));
        Platform("Swing", level, PathController.PathBehaviour.Loop, MovementPath.PathType.Curve, new Vector3(8f, 3f, 0f), new Vector3(10f, 5f, 0f), new Vector3(12f, 3f, 0f));
        Rigidbody2D block = Place(Make<SpriteRenderer>("Block", level, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PhysicsToggle)), 18f, 0f, "block").GetComponent<Rigidbody2D>();
        // The block starts kinematic with gravity scale 0.
        block.isKinematic = true;
        block.gravityScale = 0f;

        // Exit at x 24, tagged Exit; its single event completes the level with delay 0.
        GameObject exit = Volume("Exit", level, 24f);
        exit.tag = "Exit";
        exit.GetComponent<EventTriggerVolume>().m_eventsToTrigger = new[] { Event(exit, _Event._EventType.LevelComplete, 0f) };
        return level.gameObject;
    }

    /// <summary>
    /// The procedural module's example: a spawner that sends crates, spikes and gems along a path
    /// by their rules, and the distance display.
    /// </summary>
    static void BuildProcedural()
    {
        // Each piece comes from a factory given to MakeAsset; spikes and gem name themselves in
        // their prevent rules, so those rules are set on the returned asset after MakeAsset,
        // outside the factory.
        ProceduralObject crate = EngineDriver.MakeAsset(() =>
        {
            // Crate uses a distance rule with minimum -1 and probability 1; its ResetObject resets
            // the rigidbody and is its only reset object.
            ProceduralObject piece = Piece("Crate", Allow(SpawnAllowRules.RuleType.Distance_Rule, -1f, 1f), typeof(Rigidbody2D), typeof(ResetObject));
            piece.GetComponent<ResetObject>().resetRigidbody = true;
            piece.m_resetObjects = new[] { piece.GetComponent<ResetObject>() };
            return piece;
        });
        // Spikes use a spawn-count rule with minimum 2 and probability 0.5, and the prevent rule
        // below names spikes with a minimum count of 2.
        ProceduralObject spikes = EngineDriver.MakeAsset(() => Piece("Spikes", Allow(SpawnAllowRules.RuleType.SpawnCount_Rule, 2f, 0.5f)));
        spikes.m_spawnPreventRules = new[] { new SpawnPreventRules { m_ruleType = SpawnPreventRules.RuleType.SpawnCount_Rule, m_objectType = spikes, m_minCount = 2 } };
        ProceduralObject gem = EngineDriver.MakeAsset(() =>
        {
            // Gem uses a distance rule with minimum 30 and probability 0.25, carries a Shine child
            // Collectible, and its prevent rule below keeps a minimum distance of 20.
            ProceduralObject piece = Piece("Gem", Allow(SpawnAllowRules.RuleType.Distance_Rule, 30f, 0.25f));
            piece.m_collectibles = new[] { Place(Make<SpriteRenderer>("Shine", piece.transform, typeof(Collectible)), 0f, 0f, "shine").GetComponent<Collectible>() };
            return piece;
        });
        gem.m_spawnPreventRules = new[] { new SpawnPreventRules { m_ruleType = SpawnPreventRules.RuleType.Distance_Rule, m_objectType = gem, m_minDist = 20f } };

        Transform objects = Make("Objects", null).transform;
        Transform[] movers = { Make("Mover A", null).transform, Make("Mover B", null).transform };

        // Manager, history and spawner share one object, so the distance display is handed the
        // history component that sits beside the spawner.
        GameObject spawnerObject = Make("Spawner", null, typeof(ProceduralObjectManager), typeof(ProceduralObjectHistory), typeof(ProceduralSpawner));
        ProceduralObjectManager manager = spawnerObject.GetComponent<ProceduralObjectManager>();
        manager.m_objects = new[] { crate, spikes, gem };
        manager.m_objectsParent = objects;
        manager.m_moveControllers = movers;
        manager.m_hasStarted = true;
        ProceduralSpawner spawner = spawnerObject.GetComponent<ProceduralSpawner>();
        spawner.m_isIndependent = true;
        // Pieces travel from x 12 to x -12, with speed going from 4 to 12 over an end-speed
        // distance of 300 and a minimum spawn gap of 2.
        spawner.m_startPos = new Vector3(12f, 0f, 0f);
        spawner.m_endPos = new Vector3(-12f, 0f, 0f);
        spawner.minSpawnGap = 2f;
        spawner.m_startSpeed = 4f;
        spawner.m_endSpeed = 12f;
        spawner.m_endSpeedDistance = 300f;

        Transform ui = UI<Canvas>("UI", null).transform;
        UI<PT_DistanceDisplay>("Distance", ui).m_proceduralGenerator = spawnerObject.GetComponent<ProceduralObjectHistory>();
        Make<PlayMusic>("Music", null).m_musicID = SFX.MUSICSTAGE2;
    }

    static PanelGroup Group(string id, PanelBackground background, params BasePanel[] panels)
    {
        // Every group plays PANEL_IN and PANEL_OUT on its transitions; background may be null.
        return new PanelGroup
        {
            m_groupID = id,
            m_panels = panels,
            m_background = background,
            m_playTransitionSound = true,
            m_inSound = SFX.PANEL_IN,
            m_outSound = SFX.PANEL_OUT
        };
    }

    static LivesStore LivesStorePanel(Transform parent)
    {
        LivesStore store = Panel<LivesStore>("LivesStore", parent);
        Transform products = UI<RectTransform>("Products", store.transform);
        store.m_purchaseScreen = products.gameObject;
        // One slot more than there are packs: index 0 is the video entry and indices 1 to 5 map to
        // s_livesProducts[0] to [4].
        store.m_listItems = new LivesStoreEntry[s_livesProducts.Length + 1];
        store.m_storeEntries = new LivesStore.StoreEntry[store.m_listItems.Length];
        for (int i = 0; i < store.m_listItems.Length; i++)
        {
            bool video = i == 0;
            // The video entry carries LIVES_20 as its product ID, with m_isVideo set to tell it
            // apart.
            PRODUCT_ID product = video ? PRODUCT_ID.LIVES_20 : s_livesProducts[i - 1];
            // Substring(6) drops the six characters "LIVES_", so LIVES_50 gives "Lives 50".
            string name = video ? "Video" : "Lives " + product.ToString().Substring(6);
            store.m_storeEntries[i] = new LivesStore.StoreEntry { m_isVideo = video, m_productID = product, m_productImage = Art(name) };

            // Each entry is named after its art, e.g. "Video" or "Lives 100", which is the name
            // show prints and click takes.
            LivesStoreEntry entry = UI<LivesStoreEntry>(name, products, typeof(Button));
            entry.GetComponent<Button>().onClick.AddListener(entry.Pressed);
            entry.m_productGraphic = UI<Image>("Graphic", entry.transform);
            entry.m_productName = Label("Name", entry.transform);
            entry.m_productPrice = Label("Price", entry.transform);
            store.m_listItems[i] = entry;
        }
        store.m_loadingIcon = Spinner(store.transform);
        MakeButton("Close", store.transform, store.Dismiss);
        return store;
    }

    /// <summary>
    /// The loading overlay: a panel with a spinner that LoadingScreen brings in and out.
    /// </summary>
    static BasePanel LoadingOverlay(Transform parent)
    {
        BasePanel panel = Panel<BasePanel>("LoadingPanel", parent);
        // The overlay's spinner is activated at once, while the panel's disabled Canvas still
        // hides it.
        Spinner(panel.transform).SetActive(true);
        // The LoadingScreen object sits at the scene root, outside the UI hierarchy.
        Make<LoadingScreen>("LoadingScreen", null).m_panel = panel;
        return panel;
    }

    static AchievementToast Toast(Transform parent)
    {
        AchievementToast toast = Panel<AchievementToast>("Toast", parent);
        toast.m_achiIcon = UI<Image>("ToastIcon", toast.transform);
        toast.m_achiName = Label("ToastName", toast.transform);
        return toast;
    }

    static GameObject ScoreRow()
    {
        Scoreboard_Entry row = UI<Scoreboard_Entry>("ScoreRow", null);
        // Score rows are fixed at 400 by 40 with rank, name and score labels.
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 40f);
        row.m_ranktext = Label("RowRank", row.transform);
        row.m_nameText = Label("RowName", row.transform);
        row.m_scoreValueText = Label("RowScore", row.transform);
        return row.gameObject;
    }

    static CharacterStore_Entry CharacterEntry()
    {
        // Character entries use SpriteRenderers instead of UI parts, with a Lock sprite as a
        // child.
        CharacterStore_Entry entry = Make<CharacterStore_Entry>("CharacterEntry", null, typeof(SpriteRenderer));
        entry.GetComponent<SpriteRenderer>().sprite = Art("character");
        entry.m_lock = Make<SpriteRenderer>("Lock", entry.transform);
        entry.m_lock.sprite = Art("lock");
        return entry;
    }

    static AchievementsList_Entry AchievementRow()
    {
        AchievementsList_Entry row = UI<AchievementsList_Entry>("AchievementRow", null);
        // Achievement rows are 600 by 80, with one icon image and a progress bar using the
        // "progress bar" art.
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 80f);
        row.m_background = UI<Image>("Background", row.transform);
        row.m_achiIconImages = new[] { UI<Image>("Icon", row.transform) };
        row.m_achiName = Label("Name", row.transform);
        row.m_achiState = Label("Description", row.transform);
        row.m_progressBar = MakeImage("Progress", row.transform, "progress bar");
        row.m_percentText = Label("Percent", row.transform);
        return row;
    }

    static GameObject ProductRow()
    {
        // Product rows are 600 by 100, and the row's own Button calls PurchasePressed.
        PurchaseEntry row = UI<PurchaseEntry>("Product", null, typeof(Button));
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 100f);
        row.GetComponent<Button>().onClick.AddListener(row.PurchasePressed);
        row.m_productImage = UI<Image>("Image", row.transform);
        row.m_productName = Label("Name", row.transform);
        row.m_productPrice = Label("Price", row.transform);
        return row.gameObject;
    }

    static void Pickup(string name, Transform level, float x, int type, int quantity)
    {
        // Type 0 gets star art and any other value coin art; type is also the managed ID that
        // indexes CollectibleManager's types.
        Collectible pickup = Place(Make<SpriteRenderer>(name, level, typeof(Collectible)), x, 0f, type == 0 ? "star" : "coin").GetComponent<Collectible>();
        // Collected with the Tween method and counted through the manager under m_managedID.
        pickup.m_destroyMethod = Collectible.CollectMethod.Tween;
        pickup.m_managed = true;
        pickup.m_managedID = type;
        pickup.m_quantity = quantity;
    }

    static GameObject Volume(string name, Transform level, float x)
    {
        // A trigger collider at y 0 and the given x; only objects tagged Player activate it.
        GameObject volume = Make(name, level, typeof(BoxCollider2D), typeof(EventTriggerVolume));
        volume.transform.localPosition = new Vector3(x, 0f, 0f);
        volume.GetComponent<BoxCollider2D>().isTrigger = true;
        volume.GetComponent<EventTriggerVolume>().m_activatorTags = new[] { "Player" };
        return volume;
    }

    static _Event Event(GameObject owner, _Event._EventType type, float delay)
    {
        // Each call adds another _Event to the same object, so one owner can carry several events
        // with their own types and delays.
        _Event e = owner.AddComponent<_Event>();
        e.m_triggerEvent = type;
        e.m_delay = delay;
        return e;
    }

    static ProceduralObject Piece(string name, SpawnAllowRules rule, params System.Type[] components)
    {
        // SpriteRenderer comes first; the art name is the piece name in lower case, e.g. "Spikes"
        // uses "spikes", and minDistanceModifier is 1 for all.
        ProceduralObject piece = Make<ProceduralObject>(name, null, [typeof(SpriteRenderer), .. components]);
        piece.GetComponent<SpriteRenderer>().sprite = Art(name.ToLower());
        piece.m_spawnAllowRules = new[] { rule };
        piece.minDistanceModifier = 1f;
        return piece;
    }

    static void Platform(string name, Transform level, PathController.PathBehaviour behaviour, MovementPath.PathType type, params Vector3[] points)
    {
        MovementPath path = Make<MovementPath>(name + " Path", level);
        path.m_pathPoints = points;
        path.m_pathType = type;
        // The platform starts at the path's first point; path and platform are siblings under the
        // level, moving at speed 2.
        PathController platform = Place(Make<SpriteRenderer>(name, level, typeof(PathController)), points[0].x, points[0].y, "platform").GetComponent<PathController>();
        platform.m_path = path;
        platform.m_behaviour = behaviour;
        platform.m_speed = 2f;
    }

    static SpawnAllowRules Allow(SpawnAllowRules.RuleType type, float min, float probability)
    {
        return new SpawnAllowRules { m_ruleType = type, m_minValue = min, m_probability = probability };
    }

    static SpriteRenderer Place(SpriteRenderer renderer, float x, float y, string sprite)
    {
        // Local position with z 0; the renderer is returned so callers can chain GetComponent.
        renderer.transform.localPosition = new Vector3(x, y, 0f);
        renderer.sprite = Art(sprite);
        return renderer;
    }

    static GameObject Hidden(SpriteRenderer renderer, string sprite)
    {
        // The object is deactivated after its sprite is set, and the GameObject is returned
        // because the sequence fields hold objects.
        renderer.sprite = Art(sprite);
        renderer.gameObject.SetActive(false);
        return renderer.gameObject;
    }
}
