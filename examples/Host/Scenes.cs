/*
 * Builds each game scene by hand when SceneManager loads it. Register ties a build index and one
 * or more names to a builder, and every builder clears Kit.Roots, directly or through BuildBattle,
 * so that path lookups see only the new scene. The battle builder makes the inactive prefab holder
 * first. It then makes the camera, input, battle controller, pools, the NGUI tree, the game
 * controller and the skin manager, and last it copies the panel references into BattleManager's
 * fields. The Prefabs and Ui classes only carry references from one build step to the next. The
 * upgrade scene reuses the whole battle build and adds two more panels under the same UI Root.
 */
using I2.Loc;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Kit;

/// <summary>
/// The game's scenes as the editor would have saved them: every object, tag, child name and component that
/// the scripts look up, the prefabs, and the inspector's references. Objects are made in an order in which
/// every Awake finds what it needs (Awakes run after the whole scene is built, in creation order).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Array sizes: Arts("st_bg_", ThemeCount) names sprites st_bg_00 to st_bg_10, and
    /// StoneSkinCount gives each stone size 20 skins, stone_small_00 to stone_small_19.
    /// </summary>
    public const int CarCount = 13, ThemeCount = 11, StoneSkinCount = 20;

    public static void Register()
    {
        // Program loads index 0 first. Index 1 takes two names, so loading "main02" or "main"
        // builds the same battle scene.
        SceneManager.Register(0, BuildSplash, "splash");
        SceneManager.Register(1, BuildBattle, "main02", "main");
        SceneManager.Register(-1, BuildTitle, "start");
        SceneManager.Register(-1, BuildUpgrade, "upgrade");
    }

    // ---------------------------------------------------------------- splash and title

    static void BuildSplash()
    {
        // Kit.Go adds every parentless object to Roots, so clearing here keeps the last scene's
        // roots out of Commands.Find.
        Roots.Clear();
        MainCamera();
        Add<SpanshSceneContro>(Go("SplashController"));
    }

    /// <summary>The title scene: a car drifting on the street, clouds, and a tap area that loads "main".</summary>
    static void BuildTitle()
    {
        Roots.Clear();
        // The holder is inactive, so the cars made under it are references for SkinManager and not
        // live objects in the scene.
        GameObject prefabs = PrefabHolder();
        var cars = new GameObject[CarCount];
        for (int i = 0; i < CarCount; i++) cars[i] = TitleCar(prefabs, i);

        MainCamera();
        GameObject sky = Go("Sky");
        GameObject building = Go("Building");
        for (int i = 0; i < 3; i++)
        {
            GameObject cloud = Go("Cloud" + i);
            // Three clouds stepping up and right: (-2, 4), (0, 4.5) and (2, 5).
            cloud.transform.position = new Vector3(-2f + 2f * i, 4f + 0.5f * i, 0);
            AddRenderer(cloud, "cloud");
            Add<CloudMove>(cloud);
        }
        GameObject tap = Go("StartInput");
        Add<BoxCollider2D>(tap);
        Add<StartInput>(tap);

        GameObject manager = Go("GameManager", null, "GameController");
        Add<NativePlantformCallHelper>(manager);
        Add<GamePoorManager>(manager);
        var skin = Add<SkinManager>(manager);
        skin.carArray = cars;
        // Eleven sprites, sky_00 to sky_10, one for each theme; the buildings follow the same
        // pattern.
        skin.skySprites = Arts("sky_", ThemeCount);
        skin.buildingSprites = Arts("building_", ThemeCount);
        skin.skyRender = AddRenderer(sky, "sky");
        skin.buildingRender = AddRenderer(building, "building");
    }

    static GameObject TitleCar(GameObject holder, int index)
    {
        // NormalCar-00 to NormalCar-12, each tagged PlayerNormal.
        GameObject car = Go("NormalCar-" + index.ToString("00"), holder, "PlayerNormal");
        Add<MeshRenderer>(car);
        Add<Animator>(car);
        Add<SkeletonAnimation>(car).AnimationName = "run";
        Wheels(car);
        Add<StartPlayerContro>(car);
        return car;
    }

    static void Wheels(GameObject car)
    {
        // Node creates the shared SkeletonUtility-Root/root steps on the first call and finds them
        // on the second, so both wheels hang under one root.
        Add<Wheel>(Node(car, "SkeletonUtility-Root/root/W1/Right-Wheel"));
        Add<Wheel>(Node(car, "SkeletonUtility-Root/root/W2/Left-Wheel"));
    }

    static GameObject MainCamera()
    {
        GameObject go = Go("Main Camera", null, "MainCamera");
        // Placed at z = -10 so that the camera sees objects at z = 0.
        go.transform.position = new Vector3(0, 0, -10);
        var camera = Add<Camera>(go);
        camera.orthographicSize = 6.67f;   // orthographic: 13.34 world units high, 7.5 wide, 100 screen pixels a unit
        return go;
    }

    // ---------------------------------------------------------------- battle

    /// <summary>Index 1 ("main02", "main"): the menu and the battle.</summary>
    static void BuildBattle()
    {
        Roots.Clear();
        // Prefabs come first, so their references exist for GamePoorManager and the skin manager
        // further down.
        Prefabs p = BuildPrefabs();

        GameObject camera = MainCamera();
        Add<CameraController>(camera);
        Add<CameraSizeContro>(camera);

        // A collider plus the tag "Input" on its own root object.
        GameObject input = Go("Input", null, "Input");
        Add<BoxCollider2D>(input);
        Add<UserInput>(input);

        GameObject controller = Go("BattleController", null, "BattleController");
        var battle = Add<BattleManager>(controller);
        Add<BulletManager>(controller);
        Add<BulletRecycler>(controller);
        // New stones start between these heights (less a margin of their radius), above the car.
        battle.HugeLineY = 5f;
        battle.SmallLineY = -1.5f;
        battle.StoneRadius = 0.5f;

        // Each pool's name is set as its SpawnPool.poolName; the effect prefabs name their pool
        // through recyclePool with these same strings.
        GameObject bulletPool = Pool("BulletPool");
        Add<BulletsPool>(bulletPool);
        foreach (string pool in new[] { "HitEffectPool", "ExplodeEffectPool", "MoneyEffectPool", "DustEffectPool", "ShadwEffectPool", "FireEffectPool" })
            Pool(pool);

        // The UI is built before the game controller, so the panels it returns can be put into
        // GamePoorManager's fields next.
        Ui ui = BuildUi();

        GameObject gameController = Go("GameController", null, "GameController");
        Add<NativePlantformCallHelper>(gameController);
        Add<AudioManager>(gameController).audioClips = Sounds();
        Add<RemoteHelper>(gameController);
        var gpm = Add<GamePoorManager>(gameController);
        // Copies every prefab reference into GamePoorManager's fields; see Prefabs.Assign.
        p.Assign(gpm);
        gpm.offLineCoinShowPanel = ui.OffLine;
        gpm.coinPanelContro = ui.Coin;

        // The skin manager is made after the UI, and the three panels that change skins get a
        // reference to it.
        BattleSkinManager skin = BuildSkinManager(p);
        ui.CarPool.skinManager = skin;
        ui.Themes.skinManager = skin;
        ui.UnLockThem.battleSkinManager = skin;

        // ContinueInput gets only a collider here; its BattleContinueInputWeight is added at the
        // end, when BattleManager's field is filled.
        GameObject next = Go("ContinueInput");
        Add<BoxCollider2D>(next);

        // BattleManager gets every panel it drives from the references that BuildUi collected.
        battle.mainUpperUIController = ui.MainUpper;
        battle.battleUpgradePanelController = ui.Upgrade;
        battle.bossShowPanel = ui.BossShow;
        battle.mainRunPanelUIController = ui.MainRun;
        battle.battleUpperUIController = ui.BattleUpper;
        battle.winPanelController = ui.Win;
        battle.losePanelController = ui.Lose;
        battle.diePanelContro = ui.Die;
        battle.unLockBackThemPanel = ui.UnLockThem;
        battle.upgradeGuideManager = ui.UpgradeGuide;
        battle.battleContinueInputWeight = Add<BattleContinueInputWeight>(next);
    }

    static AudioClip[] Sounds()
    {
        // Nine clips in this order; a clip's index in audioClips is its position here, so bgm is 0
        // and reward_coin is 8.
        string[] names = { "bgm", "hit", "behit", "stone_explode", "buy", "upgrade", "unlock", "laugh", "reward_coin" };
        var clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i] };
        return clips;
    }

    /// <summary>"upgrade": the battle scene plus the older NGUI tab bar and the uGUI upgrade panel.</summary>
    static void BuildUpgrade()
    {
        // The full battle scene, with Roots cleared, comes first; everything below is added to it.
        BuildBattle();
        // Finds the UI Root object among the roots that BuildBattle created.
        GameObject root = Roots.Find(r => r.name == "UI Root");
        GameObject tabs = Go("Panel-UpgradeTabs", root);
        // A disabled tween from y 0 down to y -600.
        AddTween(tabs, Vector3.zero, new Vector3(0, -600, 0));
        // false: the tabs keep the UISprite from AddButton as their widget and get no UITexture.
        UpgradeTabs(tabs, false);
        Add<UpgradePanelContro>(tabs);
        // A tutorial overlay that puts a pulsing copy of a highlighted button on top.
        Add<PanelGuide>(Go("Panel-HighlightGuide", root)).highlight = tabs.transform.Find("Button-Speed").gameObject;

        // The uGUI panel: UIBase gives each "*_N" child a UIBehaviour, which registers with UIManager.
        GameObject manager = Go("UIManager");
        Add<UIManager>(manager);
        GameObject canvas = Go("Canvas", manager);
        Add<Canvas>(canvas);
        GameObject panel = Go("Panel_Upgrade", canvas);
        // Only a bare node; the name ends in "_N" like the buttons below.
        Node(panel, "Image_BG_N");
        foreach (string name in new[] { "Button_SpeedUp_N", "Button_DamageUp_N", "Button_OnLineDegreenUp_N", "Button_OffLineDegreenUp_N" })
        {
            GameObject button = Node(panel, name);
            Add<UnityEngine.UI.Button>(button);
            // Each button's Text child shows the button's own name, for example
            // "Button_SpeedUp_N".
            Add<UnityEngine.UI.Text>(Node(button, "Text")).text = name;
        }
        // UpgradeCtr is added last, after all of the panel's children exist.
        Add<UpgradeCtr>(panel);
    }

    static GameObject Pool(string name)
    {
        GameObject go = Go(name);
        // The pool's name is the same as its object's name, for example "HitEffectPool".
        Add<SpawnPool>(go).poolName = name;
        return go;
    }

    static BattleSkinManager BuildSkinManager(Prefabs p)
    {
        GameObject go = Go("SkinManager");
        GameObject back = Go("Back", go);
        // The floor carries the BattleFloor tag, an Animator and the shake script; BottomTag sits
        // 5.2 units below it with a collider of its own.
        GameObject floor = Go("Floor", go, "BattleFloor");
        Add<Animator>(floor);
        Add<BattleFloorController>(floor);
        Add<FloorShake>(floor);
        GameObject bottom = Go("BottomTag", floor, "BottomTag");
        bottom.transform.localPosition = new Vector3(0, -5.2f, 0);
        Add<BoxCollider2D>(bottom);

        var skin = Add<BattleSkinManager>(go);
        // The same car prefab array that BuildPrefabs filled, not a copy.
        skin.carArray = p.Cars;
        skin.backSprites = Arts("st_bg_", ThemeCount);
        skin.floorSprites = Arts("st_floor_", ThemeCount);
        skin.bulletSkins = Arts("bullet_", ThemeCount);
        skin.hugeStoneSkins = Arts("stone_huge_", StoneSkinCount);
        skin.largeStoneSkins = Arts("stone_large_", StoneSkinCount);
        skin.centerStoneSkins = Arts("stone_center_", StoneSkinCount);
        skin.smallStoneSkins = Arts("stone_small_", StoneSkinCount);
        // The back and the floor start with placeholder sprites named st_bg and st_floor.
        skin.backRender = AddRenderer(back, "st_bg");
        skin.floorRender = AddRenderer(floor, "st_floor");
        return skin;
    }

    // ---------------------------------------------------------------- prefabs

    /// <summary>The prefabs GamePoorManager and BattleSkinManager hold, under an inactive holder.</summary>
    sealed class Prefabs
    {
        /// <summary>
        /// Single prefabs, filled by BuildPrefabs and copied to GamePoorManager by Assign.
        /// </summary>
        public GameObject Bullet, Shadow, Hit, Explode, Combo2, Combo3, Money, Dust, Fire, Match, GalleryItem;
        /// <summary>
        /// Stones and boss stones go from index 0 to 3 as Small, Center, Large and Huge; coins go
        /// from index 0 to 4 as A to E.
        /// </summary>
        public GameObject[] Stones = new GameObject[4], BossStones = new GameObject[4], Coins = new GameObject[5];
        public GameObject[] Cars = new GameObject[CarCount];

        public void Assign(GamePoorManager g)
        {
            g._bulletPrefab = Bullet;
            // The index order follows the sizes array in BuildPrefabs: 0 is Small and 3 is Huge.
            g._stoneSmallPrefab = Stones[0]; g._stoneCenterPrefab = Stones[1]; g._stoneLargePrefab = Stones[2]; g._stoneHugePrefab = Stones[3];
            g._bossStoneSmallPrefab = BossStones[0]; g._bossStoneCenterPrefab = BossStones[1];
            g._bossStoneLargePrefab = BossStones[2]; g._bossStoneHugePrefab = BossStones[3];
            g._hitEffectPrefab = Hit; g._explodeEffectPrefab = Explode; g._Combo2EffectPrefab = Combo2; g._Combo3EffectPrefab = Combo3;
            g._coinAPrefab = Coins[0]; g._coinBPrefab = Coins[1]; g._coinCPrefab = Coins[2]; g._coinDPrefab = Coins[3]; g._coinEPrefab = Coins[4];
            g._moneyPrefab = Money; g._dustPrefab = Dust; g._shadowPrefab = Shadow; g._firePrefab = Fire; g._matchEffectPrefab = Match;
            g._galleryItemPrefab = GalleryItem;
        }
    }

    static Prefabs BuildPrefabs()
    {
        GameObject h = PrefabHolder();
        var p = new Prefabs();
        // All prefabs go under the inactive holder h; each bullet gets a renderer, a box collider
        // and the Bullet script.
        p.Bullet = Go("Bullet", h, "Bullet");
        AddRenderer(p.Bullet, "bullet");
        Add<BoxCollider2D>(p.Bullet);
        Add<Bullet>(p.Bullet);

        p.Shadow = Go("Shadow", h);
        AddRenderer(p.Shadow, "shadow");
        Add<ShadonContro>(p.Shadow);

        // Pooled effects go back to their pool when they have played.
        p.Hit = EffectPrefab(h, "HitEffect", "HitEffectPool");
        p.Explode = EffectPrefab(h, "ExplodeEffect", "ExplodeEffectPool");
        // The combo effects return to ExplodeEffectPool, the pool the explosion uses.
        p.Combo2 = EffectPrefab(h, "Combo2Effect", "ExplodeEffectPool");
        p.Combo3 = EffectPrefab(h, "Combo3Effect", "ExplodeEffectPool");
        p.Money = EffectPrefab(h, "MoneyEffect", "MoneyEffectPool");
        p.Dust = EffectPrefab(h, "DustEffect", "DustEffectPool");
        p.Fire = EffectPrefab(h, "FireEffect", "FireEffectPool");
        p.Match = EffectPrefab(h, "MatchEffect", "MatchEffect");

        string[] sizes = { "Small", "Center", "Large", "Huge" };
        // Collider radius for each size, from 0.35 for Small to 0.95 for Huge.
        float[] radius = { 0.35f, 0.5f, 0.7f, 0.95f };
        for (int i = 0; i < 4; i++)
        {
            // The cast expects EStoneSizeType to list Small, Center, Large and Huge as consecutive
            // values starting at E_Small; i = 2 gives E_Small + 2 for Large.
            p.Stones[i] = StonePrefab(h, "Stone-" + sizes[i], (EStoneSizeType)((int)EStoneSizeType.E_Small + i), radius[i], false);
            p.BossStones[i] = StonePrefab(h, "BossStone-" + sizes[i], (EStoneSizeType)((int)EStoneSizeType.E_Small + i), radius[i], true);
        }

        string[] coins = { "A", "B", "C", "D", "E" };
        for (int i = 0; i < 5; i++)
        {
            // CoinA to CoinE, each tagged Coin, with a 0.2 radius collider and a Rigidbody2D.
            GameObject coin = Go("Coin" + coins[i], h, "Coin");
            AddRenderer(coin, "coin_" + coins[i]);
            Add<Rigidbody2D>(coin);
            Add<CircleCollider2D>(coin).radius = 0.2f;
            var c = Add<Coin>(coin);
            // The same consecutive order is expected of ECoinType: i = 4 gives E_CoinType_A + 4
            // for coin E.
            c.coinType = (ECoinType)((int)ECoinType.E_CoinType_A + i);
            // A 1-by-1 texture named coin_particle.
            c.particleImage = new Texture2D(1, 1) { name = "coin_particle" };
            p.Coins[i] = coin;
        }

        // Car-00 to Car-12 go in at their index.
        for (int i = 0; i < CarCount; i++) p.Cars[i] = BattleCar(h, i);

        // A boss gallery tile: a photo, or the camera tile, or the reward tile.
        p.GalleryItem = Go("GalleryItem", h);
        AddSprite(p.GalleryItem, "Sprite-Frame", "ui_hitboss_frame");
        Add<UITexture>(Go("Texture-Photo", p.GalleryItem));
        foreach (string mark in new[] { "Sprite-Selected", "Sprite-Delete", "Sprite-Camera", "Sprite-Reward" })
            AddSprite(p.GalleryItem, mark, mark);
        // The script is added after its frame, photo and four mark children exist.
        Add<GalleryItemContro>(p.GalleryItem);
        return p;
    }

    static GameObject EffectPrefab(GameObject holder, string name, string pool)
    {
        GameObject go = Go(name, holder);
        // The pool name is stored on the effect's ParticleController.
        Add<ParticleController>(go).recyclePool = pool;
        return go;
    }

    static GameObject StonePrefab(GameObject holder, string name, EStoneSizeType size, float radius, bool boss)
    {
        // Every stone and boss stone is tagged Stone, and its sprite is named after the prefab,
        // for example "BossStone-Huge".
        GameObject go = Go(name, holder, "Stone");
        AddRenderer(go, name);
        Add<Rigidbody2D>(go);
        Add<CircleCollider2D>(go).radius = radius;
        if (boss)
        {
            // The boss face spins with two animators (hit01/hit02) and shows the player's photo.
            GameObject face = Go("Spin-Face", go);
            Add<MeshRenderer>(face).material = new Material { name = "spin_face" };
            Add<Animator>(face);
            Add<Animator>(Go("Spin-Back", go));
        }
        // Each stone has a Canvas child holding an HP text with its own Animator, plus a
        // Damage-Trigger child with a renderer.
        GameObject canvas = Go("Canvas", go);
        Add<Canvas>(canvas);
        GameObject hp = Go("Text-Hp", canvas);
        Add<UnityEngine.UI.Text>(hp);
        Add<Animator>(hp);
        AddRenderer(Go("Damage-Trigger", go), "damage_trigger");
        // Stone is added last, when its children exist, and it is told its size.
        Add<Stone>(go).stoneSizeType = size;
        return go;
    }

    /// <summary>
    /// A battle car. Its animator's clips carry the events: the shoot clip (while "shoot") calls
    /// PlayFireAnimation, whose tween fires the bullets; the run clip alternates WillMoveLeft/WillMoveRight.
    /// </summary>
    static GameObject BattleCar(GameObject holder, int index)
    {
        // Battle cars are tagged Player, unlike the title cars, which are tagged PlayerNormal.
        GameObject car = Go("Car-" + index.ToString("00"), holder, "Player");
        Add<MeshRenderer>(car);
        var animator = Add<Animator>(car);
        Add<SkeletonAnimation>(car).AnimationName = "run";
        Add<BoxCollider2D>(car);
        Wheels(car);
        Add<ParticleController>(Go("Upgrade-Effect", car));
        Add<CarBodyContro>(car);
        Add<RunAnimListener>(car);
        Add<PlayerController>(car);
        // The shoot clip's event, at 0.3, calls PlayFireAnimation.
        animator.AddClipEvent("shoot", 0.3f, "PlayFireAnimation", 0.1f);
        // Every 2 s left, every 4 s right (after the left one): left at 2, right at 4, left at 6 ...
        animator.AddClipEvent(null, 2f, "WillMoveLeft", null);
        animator.AddClipEvent(null, 4f, "WillMoveRight", null);
        return car;
    }

    // ---------------------------------------------------------------- NGUI

    sealed class Ui
    {
        /// <summary>
        /// References collected while BuildUi runs, so BuildBattle can hand them to BattleManager,
        /// GamePoorManager and the skin manager.
        /// </summary>
        public OffLineCoinShowPanel OffLine;
        public CoinPanelContro Coin;
        public CarPoolPanelContro CarPool;
        public BackThemsPoolContro Themes;
        public UnLockBackThemPanel UnLockThem;
        public MainUpperUIController MainUpper;
        public MainRunPanelUIController MainRun;
        public BattleUpgradePanelController Upgrade;
        public UpgradeGuideManager UpgradeGuide;
        public BattleUpperUIController BattleUpper;
        public DiePanelContro Die;
        public LosePanelController Lose;
        public WinPanelController Win;
        public BossShowPanel BossShow;
    }

    /// <summary>"UI Root" with every panel. Panels that hide themselves in Start are built active.</summary>
    static Ui BuildUi()
    {
        var ui = new Ui();
        GameObject root = Go("UI Root");
        // 1500 units up; -off is 1500 down. Panels tween between zero and these off-screen
        // positions.
        Vector3 off = new Vector3(0, 1500, 0);

        // Coin counter: shown at start, slides up out of view (reverse) when idle.
        GameObject coin = Go("Panel-Coin", root);
        AddLabel(coin, "Sprite-Coin/Label-Coin", "0");
        // From off-screen to the centre, so playing in reverse moves the bar back up and out of
        // view.
        AddTween(coin, off, Vector3.zero);
        ui.Coin = Add<CoinPanelContro>(coin);

        // Offline earnings: slides in forward.
        GameObject offline = Go("Panel-OffLineCoin", root);
        AddTween(offline, off, Vector3.zero);
        AddLabel(offline, "Sprite-OffLineCoinBg/Label-OffLineCoin", "0");
        AddButton(offline, "Sprite-OffLineCoinBg/Button-Collection", "Collect");
        AddButton(offline, "Sprite-OffLineCoinBg/Button-Double", "x2", true);
        ui.OffLine = Add<OffLineCoinShowPanel>(offline);
        ui.OffLine.gainCoinParticle = Add<ParticleController>(Go("Effect-GainCoin", offline));

        // Menu top bar: in = reverse, out = forward.
        GameObject upper = Go("Panel-MainUpper", root);
        // From zero to off-screen, so reverse play brings the bar in; MenuShown waits for that
        // reverse to end.
        AddTween(upper, Vector3.zero, off);
        // AddButton gives each button a sprite named after itself, so Button-Setting uses sprite
        // "Button-Setting".
        foreach (string b in new[] { "Button-Setting", "Button-Car", "Button-BackThems", "Button-NoVabreting", "Button-SoundOff", "Button-Language", "Button-ResetBuy", "Button-BossIcon" })
            AddButton(upper, b);
        UISprite logo = AddSprite(upper, "Sprite-Logo", "main_logo");
        AddSprite(upper, "Sprite-Crown", "main_crown");
        UILabel best = AddLabel(upper, "Sprite-Crown/Label-BestScore", "0");
        AddSprite(upper, "Sprite-Back", "main_setting_back");
        var mainUpper = ui.MainUpper = Add<MainUpperUIController>(upper);

        // "Tap to play" panel: in = forward.
        GameObject run = Go("Panel-MainRun", root);
        // Comes up from below the screen.
        AddTween(run, -off, Vector3.zero);
        AddLabel(run, "Label-TapToPlay", "TAP TO PLAY");
        ui.MainRun = Add<MainRunPanelUIController>(run);

        // Upgrade bar: out = forward (its from is taken in Start).
        GameObject upgrade = Go("Panel-Upgrade", root);
        AddTween(upgrade, Vector3.zero, -off);
        // true: each tab also gets a UITexture with a material named after the tab.
        UpgradeTabs(upgrade, true);
        var upgradePanel = ui.Upgrade = Add<BattleUpgradePanelController>(upgrade);
        // The upgrade bar also gets the menu's logo sprite and best-score label.
        upgradePanel.highLighMaterial = new Material { name = "highlight" };
        upgradePanel.logoSprite = logo;
        upgradePanel.bestSocreText = best;

        // First-upgrade tutorial overlay (hides itself in Start).
        GameObject guideUp = Go("Panel-UpgradeGuide", root);
        AddButton(guideUp, "Button-Speed");
        AddButton(guideUp, "Button-Fire");
        AddSprite(guideUp, "Button-Speed/HandParent/Texture-HandRight", "hand");
        AddSprite(guideUp, "Button-Fire/HandParent/Texture-HandLeft", "hand");
        AddButton(guideUp, "Sprite-BottomBg/Container-SpeedUp/Button-UpGrade", "UPGRADE");
        AddSprite(guideUp, "Sprite-BottomBg/Container-SpeedUp/Button-UpGrade/HandParent/Texture-HandRight", "hand");
        AddButton(guideUp, "Sprite-BottomBg/Container-SpeedUp/Button-UpGradeDamage", "UPGRADE");
        var upgradeGuide = ui.UpgradeGuide = Add<UpgradeGuideManager>(guideUp);
        upgradeGuide.upgradePanelContro = upgradePanel;
        // These containers were made on the upgrade panel by UpgradeTabs, so this lookup depends
        // on that call coming first.
        upgradeGuide.speedUpContro = upgrade.transform.Find("Sprite-BottomBg/Container-SpeedUp").GetComponent<SpeedUpContro>();
        upgradeGuide.damageUpController = upgrade.transform.Find("Sprite-BottomBg/Container-DamageUp").GetComponent<DamageUpController>();

        // Battle top bar: score, level progress, pause. In = forward.
        GameObject battleUpper = Go("Panel-BattleUpper", root);
        AddTween(battleUpper, off, Vector3.zero);
        // ScoreContro sits on the score label itself.
        Add<ScoreContro>(AddLabel(battleUpper, "Label-Score", "0").gameObject);
        ExpBar(battleUpper, "Progress-Exp");
        AddButton(battleUpper, "Button-Pause");
        var battleUpperUi = ui.BattleUpper = Add<BattleUpperUIController>(battleUpper);

        // Pause panel: the panel itself is the resume button (hides itself in Start).
        GameObject pause = Go("Panel-Pause", root);
        Add<UISprite>(pause).spriteName = "pause_back";
        Add<UIButton>(pause);
        AddButton(pause, "Button-NoVabreting");
        AddButton(pause, "Button-SoundOff");
        // The pause panel's controller goes to the battle top bar, not to BattleManager.
        battleUpperUi.pausePanelContro = Add<PausePanelContro>(pause);

        // Death panel: revival offer with a countdown. In = forward.
        GameObject die = Go("Panel-Die", root);
        AddTween(die, off, Vector3.zero);
        // Both groups get an AGAIN button, a countdown sprite and a label; only the Again-Reward
        // sprite gets a FillContro.
        foreach (string group in new[] { "Again-Reward", "Again-RewardNoMulti" })
        {
            AddButton(die, group + "/Button-Again", "AGAIN", true);
            UISprite fill = AddSprite(die, group + "/Sprite-LockCountDown", "countdown");
            if (group == "Again-Reward") Add<FillContro>(fill.gameObject);
            AddLabel(die, group + "/Sprite-LockCountDown/Label-CountDown", "5");
        }
        AddButton(die, "Button-Continue", "NO THANKS");
        ui.Die = Add<DiePanelContro>(die);

        // Lose panel. In = forward.
        GameObject lose = Go("Panel-Lose", root);
        AddTween(lose, off, Vector3.zero);
        AddLabel(lose, "Label-Score", "0");
        // The {[score]} and {[progress]} parts of these texts are I2 parameters, so each label
        // gets a LocalizationParamsManager.
        Add<LocalizationParamsManager>(AddLabel(lose, "Label-BestScore", "BEST {[score]}").gameObject);
        Add<LocalizationParamsManager>(AddLabel(lose, "Label-CompletePercent", "{[progress]}% COMPLETED").gameObject);
        ExpBar(lose, "Progress-Exp");
        AddButton(lose, "Button-Continue", "CONTINUE");
        AddSprite(lose, "Sprite-BackBottom", "lose_bottom");
        AddLabel(lose, "Label-Bouns", "BONUS");
        AddButton(lose, "Button-GainCoin", "0", true);
        var losePanel = ui.Lose = Add<LosePanelController>(lose);
        losePanel.colorTailController = Add<ParticleController>(Go("Effect-ColorTail", lose));
        losePanel.gainCoinParticle = Add<ParticleController>(Go("Effect-GainCoin", lose));

        // Win panel. In = forward.
        GameObject win = Go("Panel-Win", root);
        AddTween(win, off, Vector3.zero);
        AddLabel(win, "Win/Label-BossLevelInfo", "BOSS DEFEATED");
        Add<LocalizationParamsManager>(AddLabel(win, "Win/Label-LevelInfo", "LEVEL {[level]} COMPLETED").gameObject);
        AddLabel(win, "Win/Label-Score", "0");
        ExpBar(win, "Win/Progress-Exp");
        ui.Win = Add<WinPanelController>(win);
        ui.Win.fireworkPaticle = Add<ParticleController>(Go("Effect-Firework", win));

        // Level guides One..Five; their buttons call GuideManager as the inspector had them.
        GameObject guides = Go("Panel-Guide", root, "GuideManager");
        var guideManager = Add<GuideManager>(guides);
        string[] steps = { "One", "Two", "Three", "Four", "Five" };
        foreach (string step in steps)
        {
            GameObject panel = Go("Panel-Guide" + step, guides);
            AddTween(panel, off, Vector3.zero);
            AddSprite(panel, "Sprite-Guide", "guide_" + step.ToLowerInvariant());
            UIButton ok = AddButton(panel, "Button-Guide", "OK");
            // Guide Five's OK calls OnGuideFiveBtnClick; the other four call OnGuideBtnClick.
            ok.onClick.Add(step == "Five" ? new EventDelegate(guideManager.OnGuideFiveBtnClick) : new EventDelegate(guideManager.OnGuideBtnClick));
        }

        ui.CarPool = CarPool(root);
        ui.Themes = Themes(root);
        var language = LanguagePanel(root);
        // The menu top bar opens the car shop, the theme picker and the language dialog through
        // these references.
        mainUpper.carPoolPanel = ui.CarPool;
        mainUpper.backThemsPoolContro = ui.Themes;
        mainUpper.langSettingPanel = language;

        // Camera / gallery choice for the boss photo (must be active when BossSelectPanel wakes: found by name).
        GameObject openGallery = Go("Panel-OpenGallery", root);
        AddButton(openGallery, "Sprite-Bg/Button-OpenCamera", "CAMERA");
        AddButton(openGallery, "Sprite-Bg/Button-OpenGalley", "GALLERY");
        AddButton(openGallery, "Sprite-Bg/Button-Close");
        var openCamera = Add<OpenCameraPanel>(openGallery);

        BossSelectPanel bossSelect = BossSelect(root);

        // Boss entrance on the menu. In = forward.
        GameObject bossShow = Go("Panel-BossShow", root);
        AddTween(bossShow, -off, Vector3.zero);
        AddButton(bossShow, "Button-HitBoss");
        AddSprite(bossShow, "HandParent/Texture-Hand", "hand");
        AddSprite(bossShow, "Sprite-Bg", "boss_guide_bg");
        // A spinning mesh under the HitBoss button, with the script that sets its render queue.
        GameObject spin = Node(bossShow, "Button-HitBoss/Spin");
        Add<MeshRenderer>(spin).material = new Material { name = "spin" };
        Add<SpinRenderQueueContro>(spin);
        var bossShowPanel = ui.BossShow = Add<BossShowPanel>(bossShow);
        // The boss entrance opens the picker and the camera choice made above it.
        bossShowPanel.bossSelectPanel = bossSelect;
        bossShowPanel.openCameraPanel = openCamera;

        // New theme unlocked: the panel is its own close button. In = forward.
        GameObject unlock = Go("Panel-UnLockThem", root);
        AddTween(unlock, off, Vector3.zero);
        // The unlock panel is a sprite and a button at once, so a click anywhere on it counts.
        Add<UISprite>(unlock).spriteName = "unlock_back";
        Add<UIButton>(unlock);
        Add<Animator>(Go("Panel-Them", unlock));
        AddSprite(unlock, "Panel-Them/Sprite-Them", "st_bg_01");
        Add<ParticleController>(Go("Effect-Unlock", unlock));
        ui.UnLockThem = Add<UnLockBackThemPanel>(unlock);
        return ui;
    }

    /// <summary>The four upgrade tabs and their containers (shared by the battle bar and the older tab bar).</summary>
    static void UpgradeTabs(GameObject panel, bool textures)
    {
        // The tabs get widget depths 10 to 13 in this order.
        string[] tabs = { "Button-Speed", "Button-Fire", "Button-OnlineMoney", "Button-OfflineMoney" };
        for (int i = 0; i < tabs.Length; i++)
        {
            UIButton tab = AddButton(panel, tabs[i]);
            // With textures, the widget is a new UITexture; without them, it is the sprite
            // AddButton made.
            UIWidget widget = textures ? (UIWidget)Add<UITexture>(tab.gameObject) : tab.GetComponent<UISprite>();
            widget.depth = 10 + i;
            if (textures) widget.material = new Material { name = tabs[i] };
        }
        // The four upgrade containers all go under Sprite-BottomBg.
        AddSprite(panel, "Sprite-BottomBg", "upgrade_bg");
        AddSprite(panel, "Sprite-BottomBg/Sprite-Line", "upgrade_line");
        // Only the speed label has a {[...]} text, so it is the only one of the four that gets I2
        // parameters.
        Container(panel, "Container-SpeedUp", "Label-FireSpeedNumber", "{[fire]} BULLETS/S");
        Container(panel, "Container-DamageUp", "Label-DamageNumber", "");
        Container(panel, "Container-OnLineCoinUp", "Label-OnLineCoinGainNumber", "");
        Container(panel, "Container-OffLineCoinUp", "Label-OffLineCoinGainNumber", "");
        Add<SpeedUpContro>(Node(panel, "Sprite-BottomBg/Container-SpeedUp"));
        Add<DamageUpController>(Node(panel, "Sprite-BottomBg/Container-DamageUp"));
        Add<OnLineCoinUpContro>(Node(panel, "Sprite-BottomBg/Container-OnLineCoinUp"));
        Add<OffLineCoinUpContro>(Node(panel, "Sprite-BottomBg/Container-OffLineCoinUp"));
    }

    /// <summary>An upgrade container; a number label with a {[parameter]} text gets I2's parameters.</summary>
    static void Container(GameObject panel, string name, string numberLabel, string text)
    {
        GameObject c = Node(panel, "Sprite-BottomBg/" + name);
        UILabel number = AddLabel(c, numberLabel, text);
        // Only text that contains "{[" gets a LocalizationParamsManager; an empty text gets none.
        if (text.Contains("{[")) Add<LocalizationParamsManager>(number.gameObject);
        // Each container has a paid upgrade button and a free ad button, both with animators.
        AddButton(c, "Button-UpGrade", "0", true);
        AddButton(c, "Button-AdUpdate", "FREE", true);
    }

    /// <summary>A level progress bar: percent label, boss icon and four level cells.</summary>
    static void ExpBar(GameObject parent, string path)
    {
        GameObject bar = Node(parent, path);
        // The bar starts empty, with value 0 and a "0%" label.
        Add<UIProgressBar>(bar).value = 0;
        AddLabel(bar, "Label-PercentValue", "0%");
        AddSprite(bar, "Sprite-Boss", "main_b_boss");
        for (int i = 0; i < 4; i++)
        {
            // Four level cells, Sprite-Cell0 to Sprite-Cell3, each with its own level label and
            // script.
            UISprite cell = AddSprite(bar, "Sprite-Cell" + i, "main_b_link01");
            AddLabel(cell.gameObject, "Label-Level", "");
            Add<LevelCellContro>(cell.gameObject);
        }
        // SliderExpContro is added after the cells and the boss icon exist.
        Add<SliderExpContro>(bar);
    }

    /// <summary>Car shop: 13 cars in a scroll view 300 apart; cars 1..12 have a purchase effect.</summary>
    static CarPoolPanelContro CarPool(GameObject root)
    {
        GameObject panel = Go("Panel-CarPool", root);
        GameObject view = Node(panel, "Sprite-CarBg/Scroll View");
        Add<UIScrollView>(view);
        for (int i = 0; i < CarCount; i++)
        {
            GameObject cell = Go("Car" + i.ToString("00"), view);
            // Car cells 300 units apart: Car12 sits at x = 3600.
            cell.transform.localPosition = new Vector3(300 * i, 0, 0);
            Add<SkeletonAnimation>(cell);
            // Cell 0 gets no Effect-Buy child.
            if (i > 0) Add<ParticleController>(Go("Effect-Buy", cell));
        }
        AddButton(panel, "Button-Ok", "OK");
        AddButton(panel, "Button-Buy", "0");
        AddButton(panel, "Button-Quit");
        AddLabel(panel, "Container-Upper/Sprite/Label-CarNumber", "");
        return Add<CarPoolPanelContro>(panel);
    }

    /// <summary>Theme picker: 11 themes 400 apart, each with a lock.</summary>
    static BackThemsPoolContro Themes(GameObject root)
    {
        GameObject panel = Go("Panel-BackThems", root);
        GameObject view = Node(panel, "Sprite-ThemsBg/Scroll View");
        Add<UIScrollView>(view);
        for (int i = 0; i < ThemeCount; i++)
        {
            GameObject item = Go("Them" + i.ToString("00"), view);
            // Theme items 400 units apart: Them10 sits at x = 4000.
            item.transform.localPosition = new Vector3(400 * i, 0, 0);
            // i = 0 gives "st_bg_01", i = 8 gives "st_bg_09", and i = 10 gives "st_bg_011".
            AddSprite(item, "Sprite-Back", "st_bg_0" + (i + 1));
            AddSprite(item, "Sprite-Clock", "lock");
            Add<BackThemItem>(item);
        }
        AddButton(panel, "Button-Ok", "OK");
        AddButton(panel, "Button-Quit");
        AddLabel(panel, "Container-Upper/Sprite/Label-Number", "");
        return Add<BackThemsPoolContro>(panel);
    }

    static LanguageSettingPanel LanguagePanel(GameObject root)
    {
        GameObject panel = Go("Panel-LanguageSetting", root);
        // Eleven buttons under Grid, each named Button- plus its code and labelled with the code.
        foreach (string code in new[] { "CN", "EN", "IT", "ES", "FR", "PT", "NL", "DT", "RU", "JP", "TR" })
            AddButton(panel, "Dialog-LanguageSetting/Grid/Button-" + code, code);
        AddButton(panel, "Dialog-LanguageSetting/Button-Close");
        AddLabel(panel, "Dialog-LanguageSetting/Label-LanguageTitle", "LANGUAGE");
        // Two scripts on one panel: SetLanguage and the settings panel controller.
        Add<SetLanguage>(panel);
        return Add<LanguageSettingPanel>(panel);
    }

    /// <summary>Boss picker: the photo grid ends with the camera tile and the reward tile.</summary>
    static BossSelectPanel BossSelect(GameObject root)
    {
        GameObject panel = Go("Panel-BossSelect", root);
        AddButton(panel, "Sprite-PanelBg/Button-Close");
        AddButton(panel, "Sprite-PanelBg/Button-Start", "START", true);
        // The sprite name is changed from the default, which is the button's own name.
        AddButton(panel, "Sprite-PanelBg/Button-Garbegr").normalSprite = "ui_hitboss_gc_1";
        // The list makes the photo tiles and the camera and reward tiles from the gallery item prefab.
        GameObject grid = Node(panel, "Sprite-PanelBg/Scroll View/Grid");
        var select = Add<BossSelectPanel>(panel);
        // The grid's list controller is handed to the panel, which fills the grid from the gallery
        // item prefab.
        select.galleryListContro = Add<GalleryListController>(grid);
        // Made after the panel, whose Start hides it: the toggle starts when the panel is first shown,
        // with the saved choice that FlushPanel puts in startsActive.
        GameObject toggle = Node(panel, "Sprite-PanelBg/Trogger-UseBall");
        Add<UISprite>(toggle).spriteName = "toggle";
        Add<UIToggle>(toggle);
        return select;
    }
}
