/*
 * Keeps the player's saved progress, upgrade levels, costs and settings in PlayerPrefs, reuses
 * pooled effects, bullets and coins, and offers shared movement and number-formatting helpers.
 * Awake stores the instance, applies the frame rate and logging switch, then runs PreLoad, where
 * LoadAll fills every field from PlayerPrefs and CheckShowOffline may show the offline-coin panel.
 * Most property setters write their value back to PlayerPrefs at once, and several getters reread
 * storage while the field still holds its starting value. InitPool must run before any pooled
 * effect or bullet call, because the SpawnPool references are only fetched there; the coin and
 * match-fire queues need no setup. OnApplicationQuit saves state and stamps the quit time that
 * LoadTime reads on the next launch.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using PathologicalGames;
using System.Text;

public class GamePoorManager : MonoBehaviour {
    public static float SCREEN_SAFE_WIDTH = 750;
    public static float SCREEN_SAFE_HEIGHT = 1334;
    /// <summary>
    /// Scale applied to the speed passed into MoveTo: a speed of 5 becomes 0.05 world units per
    /// call.
    /// </summary>
    public static float PARAMS_UNIT = 0.01f;
    public static float PARAMS_HALF = 0.5f;
    public static int OVER_RECYCLE_LINE_Y = 20;
    public static int BREAK_STONE_VABRATE = -1;
    public static int USE_VIBRATE = -2;
    public static string TAG_PLAYER = "Player";
    public static string TAG_BULLET = "Bullet";
    public static string TAG_STONE = "Stone";
    public static string TAG_BOTTOM_BORD = "BottomTag";
    public static string TAG_BOTTOM_LINE = "BottomLine";
    public static string TAG_GAME_CONTROLLER = "GameController";
    public static string TAG_COIN = "Coin";
    public static string TAG_BATTLE_CONTROLLER = "BattleController";
    public static string TAG_BATTLE_FLOOR = "BattleFloor";
    public static string TAG_GUIDE_MANAGER = "GuideManager";
    public static string Warning_Anim_Name = "animation";
    /// <summary>
    /// Copied into Debug.unityLogger.logEnabled in Awake, so false silences every Debug.Log call,
    /// including the ones in this class.
    /// </summary>
    public bool canLogger = true;
    /// <summary>
    /// Target frame rate applied in Awake, on iPhone, Android and the Windows editor only.
    /// </summary>
    public int gameFrame = 45;
    #region 子弹/石块/的对象池预设体
    /// <summary>
    /// Spawned through the "BulletPool" SpawnPool by GetBulletFromPoor.
    /// </summary>
    public GameObject _bulletPrefab;                                                        //子弹的prefab            ---====== (1)
    public GameObject _stoneHugePrefab;                                                     //Huge石块prefab
    public GameObject _stoneLargePrefab;                                                    //Large石块
    public GameObject _stoneCenterPrefab;                                                   //CenterPrefab
    public GameObject _stoneSmallPrefab;                                                    //StoneSmallPrefab
    public GameObject _bossStoneHugePrefab;
    public GameObject _bossStoneLargePrefab;
    public GameObject _bossStoneCenterPrefab;
    public GameObject _bossStoneSmallPrefab;
    /// <summary>
    /// Spawned through HitEffectPool by GetHitEffectFromPoor.
    /// </summary>
    public GameObject _hitEffectPrefab;                                                     //击中爆炸效果的prefab
    /// <summary>
    /// Explosion used for combo one and two and for any unmatched combo type.
    /// </summary>
    public GameObject _explodeEffectPrefab;
    /// <summary>
    /// GetExplodeEffectFromPoor uses this prefab for combos three to five, and the next one for
    /// combo six only.
    /// </summary>
    public GameObject _Combo2EffectPrefab;
    public GameObject _Combo3EffectPrefab;
    /// <summary>
    /// Each coin prefab is instantiated by GetCoinFromPoor only when its queue is empty; the
    /// instance's Coin.coinType later decides which queue SaveCoinToPoor puts it back into.
    /// </summary>
    public GameObject _coinAPrefab;                     //1
    public GameObject _coinBPrefab;                     //2
    public GameObject _coinCPrefab;                     //3
    public GameObject _coinDPrefab;                     //5
    public GameObject _coinEPrefab;                     //8
    public GameObject _moneyPrefab;
    public GameObject _dustPrefab;
    public GameObject _shadowPrefab;
    public GameObject _firePrefab;
    /// <summary>
    /// Instantiated by GetMatchEffectFromPoor only when matchFirePoor holds no reusable object.
    /// </summary>
    public GameObject _matchEffectPrefab;
    #endregion
    #region 特殊Boss对象池预设体
    [Header("Boss")]
    public GameObject _galleryItemPrefab;
    #endregion
    /// <summary>
    /// Pool names are looked up in PoolManager.Pools by InitPool, so each string must match the
    /// name of a SpawnPool in the scene exactly as spelled here.
    /// </summary>
    private string hitEffectPoolName = "HitEffectPool";
    private string explodeEffectPoolName = "ExplodeEffectPool";
    private string moneyEffectPoolName = "MoneyEffectPool";
    private string dustEffectPoolName = "DustEffectPool";
    private string shadowEffectPoolName = "ShadwEffectPool";
    private string fireEffectPoolName = "FireEffectPool";
    bool isDied = false;
    /// <summary>
    /// Set in InitPool; spawns bullets and is walked by ChangeBulletSprite, while SaveBullet hides
    /// bullets without despawning them into this pool.
    /// </summary>
    private SpawnPool bulletPool;                                                       // ---=== (2)
    /// <summary>
    /// Loaded with GetHurtDamagePerSecond as its default, so a fresh save starts from the current
    /// damage per second.
    /// </summary>
    private float levelTempHurt = 0;                                                    //当前关卡自带的伤害值
    private int currentPlayCounter = 0;                                                 //当前的玩耍次数
    private string languageSetting;                                                     //游戏语言设置
    /// <summary>
    /// Starts at 3; the BulletNumberPerSecond getter rereads PlayerPrefs whenever the field equals
    /// 3.
    /// </summary>
    private int bulletNumberPerSecond = 3;                                              //子弹的射速
    private float bulletDamage = 1;                                                     //子弹的伤害
    /// <summary>
    /// Zero means not yet loaded: the property getter rereads it then, and LoadLevelIndex clamps
    /// any stored value below 1 up to 1.
    /// </summary>
    private int currentLevelIndex;
    /// <summary>
    /// Zero makes the PlayerCoinNumber getter reread PlayerPrefs; LoadCoinNumber gives a new save
    /// 10 coins, while the getter's own fallback is 0.
    /// </summary>
    private int playerCoinNumber;
    private int bestScore = 0;
    private int curreltLvDieNumber = 0;
    private int carIndex = 0;
    /// <summary>
    /// Online and offline coin multipliers; each paid upgrade adds 0.1, and CheckShowOffline scales
    /// the offline reward and its cap by the offline one.
    /// </summary>
    private float onLineCoinGainDegreen = 1;
    private float offLineCoinGainDegreen = 1;
    private int backThemsIndex = 0;
    /// <summary>
    /// Whole minutes since the stored quit time, computed by LoadTime.
    /// </summary>
    private int durationMinutes = 0;
    private int totalLevel = 1;
    private int carCost = 0;
    /// <summary>
    /// CanShowInstitialAd refuses until CurrentPlayCounter is greater than this value, so with 3
    /// the fourth play is the first that can pass.
    /// </summary>
    private int gapCounter = 3;
    /// <summary>
    /// Current prices of the four upgrades; each starts at 1 and is raised by the matching upgrade
    /// method after the charge.
    /// </summary>
    private int speedUpCoser = 1;
    private int damageUpCoser = 1;
    private int onLineUpCoser = 1;
    private int offLineUpCoser = 1;
    /// <summary>
    /// Multiplier persisted under "MultiDiffcult"; every upgrade resets it to 1.1, and
    /// CheckMultiDiffcult squares it past level 5 (1.1, then 1.21, then 1.4641).
    /// </summary>
    private float multiDiffcult = 1.1f;
    /// <summary>
    /// Stored as 1 for on and 0 for off rather than as bools.
    /// </summary>
    private int useVebrating = 1;
    private int soundOn = 1;
    private int unLockedThemIndex = 1;
    /// <summary>
    /// Flags of 1 (unlocked) or 0 read by LoadCarAndThemsPool, 13 cars and 14 themes; each load
    /// appends to these lists without clearing them.
    /// </summary>
    private System.Collections.Generic.List<int> carPool = new List<int>();
    private System.Collections.Generic.List<int> themsPool = new List<int>();
    private SpawnPool hitEffectPool;
    private SpawnPool explodeEffectPool;
    private SpawnPool moneyEffectPool;
    private SpawnPool dustEffectPool;
    private SpawnPool shadowEffectPool;
    private SpawnPool fireEffectPool;
    /// <summary>
    /// Rolling history of the last 20 results, oldest at index 0 and newest at the end, 1 for a win
    /// and 0 for a loss.
    /// </summary>
    private int[] winOrDieData = new int[20];
    private int fireSpeedAddParams = 5;                                                                         //每种类型添加一次射速的数值
    private int bossHpMulti = 3;                                                                                //Boss的Hp的倍增数值
    /// <summary>
    /// These three factors are multiplied together by MultiReduceDiffculty and set back to 1 by
    /// ClearReduceDiffcultyParams, and both persist them.
    /// </summary>
    private float reduceDiffcultyHpParam = 1;                                                                   //降低游戏难度 :体力的系数
    private float reduceDiffcultyExpMin = 1;                                                                    //降低游戏难度 :经验小球的系数
    private float reduceDiffcultyExpMax = 1;                                                                    //降低游戏难度 :经验小球的系数
    /// <summary>
    /// Plain queues rather than SpawnPools: SaveCoinToPoor hides a coin and queues it by type, and
    /// GetCoinFromPoor reactivates the oldest queued coin first.
    /// </summary>
    private Queue<GameObject> coinA_Poor = new Queue<GameObject>();                                                         //钱币的回收池
    private Queue<GameObject> coinB_Poor = new Queue<GameObject>();
    private Queue<GameObject> coinC_Poor = new Queue<GameObject>();
    private Queue<GameObject> coinD_Poor = new Queue<GameObject>();
    private Queue<GameObject> coinE_Poor = new Queue<GameObject>();
    /// <summary>
    /// Match-fire objects reused by GetMatchEffectFromPoor in first-in, first-out order.
    /// </summary>
    private Queue<GameObject> matchFirePoor = new Queue<GameObject>();
    /// <summary>
    /// Raised after every AddCoin and ReduceCoin, once the coin panel has been updated; a null
    /// delegate is skipped.
    /// </summary>
    public UpdateCoinDelegate UpdateCoin;
    public FlushSeletedPanelDelegate updateDelegate;
    
    /// <summary>
    /// When this isn't assigned in the inspector, CheckShowOffline finds it by hierarchy path the
    /// first time it is needed.
    /// </summary>
    public OffLineCoinShowPanel offLineCoinShowPanel;                   //离线掉落金币的对象
    /// <summary>
    /// When not assigned, AddCoin and ReduceCoin find it under "UI Root/Panel-Coin" on first use.
    /// </summary>
    public CoinPanelContro coinPanelContro;                             //钱币面板的脚本
    /// <summary>
    /// Minimum number of seconds between interstitials, compared with the elapsed time in
    /// CanShowInstitialAd; it isn't saved.
    /// </summary>
    private float gapTime;                                              //插屏时间间隔
    private ECurrentShpwPanel_Type currentPanelType;                    //当前面板类型
    /// <summary>
    /// Selects which explosion prefab GetExplodeEffectFromPoor spawns.
    /// </summary>
    private EComboType eComboType;                                      //当前的combo类型 {1, 2, 3, 4, 5, 6}
    public static bool isMovingLeft = false;                            //飞板已经向左移动
    private ELevelType currentLevelType;                                //当前游戏方块类型
    /// <summary>
    /// Filled by LoadImage once a stored boss picture has loaded.
    /// </summary>
    private Texture currentSelectedBossTexure = null;                   //当前选中的Boss的贴图
    private int isFirstBossOpen = 0;                                    //Boss界面是否第一次打开
    private int readyPhotoTimes = 0;                                    //已经裁剪固定次数为 20次以下不允许关闭方块插入新的Boss图片
    private bool isCheckedBoss;                                         //是否选择Boss
    private int checkBossIndex = 0;                                     //选中的Boss的索引
    /// <summary>
    /// Makes CheckShowOffline act once per instance, whether or not a panel was actually shown.
    /// </summary>
    private bool isShowedOffinePanel = false;                           //用来设置离线的ui是否弹出过; 当点开界面的时候就会加载金币的数量-->但是离线系统应该需要在File界面加载的时候就需要加载出来
    private CameraController cameraController;                          //相机控制

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static GamePoorManager _instance;

    /// <summary>
    /// Persisted fire rate. Because the value 3 also means not loaded yet, a getter call while it
    /// is 3 rereads PlayerPrefs; the setter stores every new value at once.
    /// </summary>
    public int BulletNumberPerSecond
    {
        get
        {
            if (bulletNumberPerSecond == 3)
            {
                bulletNumberPerSecond = PlayerPrefs.GetInt("bulletNumberPerSecond", 3);
            }
            return bulletNumberPerSecond;
        }
        set
        {
            bulletNumberPerSecond = value;
            PlayerPrefs.SetInt("bulletNumberPerSecond", bulletNumberPerSecond);
        }
    }

    /// <summary>
    /// The setter does not persist; SaveBulletDamage must follow a change, as DamageUp and
    /// GuideDamageUp do.
    /// </summary>
    public float BulletDamage { get => bulletDamage;
        set => bulletDamage = value;
    }
    /// <summary>
    /// Setter persists the multiplier through SaveOnLineCoinGainDeGreen, so upgrade methods need no
    /// separate save.
    /// </summary>
    public float OnLineCoinGainDegreen
    {
        get
        {
            return onLineCoinGainDegreen;
        }

        set
        {
            onLineCoinGainDegreen = value;
            SaveOnLineCoinGainDeGreen();
        }
    }
    public float OffLineCoinGainDegreen
    {
        get
        {
            return offLineCoinGainDegreen;
        }

        set
        {
            offLineCoinGainDegreen = value;
            SaveOffLineCoinGainDegreen();
        }
    }
    /// <summary>
    /// A field of 0 triggers a reread with default 1. The setter does not persist; AddLvIndex and
    /// SaveAll write it through SaveLevelIndex.
    /// </summary>
    public int CurrentLevelIndex {
        get {
            if (currentLevelIndex == 0)
            {
                currentLevelIndex = PlayerPrefs.GetInt("lvIndex", 1);
            }
            return currentLevelIndex;
        }
        set => currentLevelIndex = value;
    }
    /// <summary>
    /// A balance of 0 makes every get reread storage; because the setter also saves, the stored
    /// value and the field stay equal after any change made through this property.
    /// </summary>
    public int PlayerCoinNumber {
        get {

            if (playerCoinNumber == 0 )
            {
                playerCoinNumber = PlayerPrefs.GetInt("PlayerCoinNumber", 0);
            }
            return playerCoinNumber;
        }
        set
        {
            playerCoinNumber = value;
            SaveCoinNumber();
        }
    }
    public int BestScore {
        get => bestScore;
        set {
            bestScore = value;
            SaveBestScore();
        }
    }
    /// <summary>
    /// Getter reloads when the cost is still 1; the setter does not save, so SpeedUp and
    /// GuideSpeedUp call SaveSpeedUpCoser themselves.
    /// </summary>
    public  int SpeedUpCoser
    {
        get {
            if (speedUpCoser == 1)
            {
                LoadSpeedUpCoser();
            }
            return speedUpCoser; 
        }

        set
        {
            speedUpCoser = value;
        }
    }
    /// <summary>
    /// Same lazy reload at a value of 1; DamageUp grows the cost through this property and then
    /// saves it explicitly.
    /// </summary>
    public int DamageUpCoser { get {
            if(damageUpCoser == 1)
            {
                LoadDamageUpCoser();
            }
            return damageUpCoser; } set => damageUpCoser = value; }
    /// <summary>
    /// Every assignment is written to PlayerPrefs immediately.
    /// </summary>
    public float MultiDiffcult {
        get => multiDiffcult;
        set {
            multiDiffcult = value;
            SaveMultiDiffcult();
        }
    }
    /// <summary>
    /// Reads the field, not the property, so the level index must already be loaded; at index 6 a
    /// value of 1.1 becomes 1.21 and is saved.
    /// </summary>
    public void CheckMultiDiffcult()
    {
        if (currentLevelIndex > 5)
        {
            MultiDiffcult *= MultiDiffcult;
        }
    }
    public int CurreltLvDieNumber {
        get => curreltLvDieNumber;
        set {
            curreltLvDieNumber = value;
            SaveCurrentLvDieNumber();
        }
    }
    /// <summary>
    /// The getter rereads PlayerPrefs on every call, so the stored value always wins over the
    /// field; the setter writes it back.
    /// </summary>
    public int UseVebrating {
        get {
            LoadUseVebratingState();
            return useVebrating;
        }
        set {
            useVebrating = value;
            SaveUseVebratingState();
        }
    }
    public int SoundOn
    {
        get => soundOn;
        set {
            soundOn = value;
            SaveSoundState();
        }
    }
    public int OnLineUpCoser
    {
        get => onLineUpCoser;
        set 
        {
            onLineUpCoser = value;
            SaveOnLineCoinGainCoser();
        }
    }
    public int OffLineUpCoser {
        get => offLineUpCoser;
        set {
            offLineUpCoser = value;
            SaveOffLineUpCoser();
        }
    }
    /// <summary>
    /// Since 0 is both the stored default and the starting field value, choosing car 0 makes each
    /// get reread storage; the setter saves.
    /// </summary>
    public int CarIndex {
        get {
            if (carIndex == 0)
            {
                LoadCarIndex();
            }
            return carIndex; 
        }
        set {
            carIndex = value;
            SaveCarIndex();
        }
    }
    /// <summary>
    /// Same lazy reload at 0 as CarIndex; the setter saves.
    /// </summary>
    public int BackThemsIndex {
        get {
            if (backThemsIndex == 0)
            {
                LoadBackThemsIndex();
            }
            return backThemsIndex;
        }
        set {
            backThemsIndex = value;
            SaveBackThemsIndex(); 
        }
    }
    /// <summary>
    /// Computed by LoadTime and read by CheckShowOffline; nothing persists it directly.
    /// </summary>
    public int DurationMinutes { get => durationMinutes;
        set => durationMinutes = value;
    }
    public float LevelTempHurt {
        get => levelTempHurt;
        set {
            levelTempHurt = value;
            SaveTempHurt();
        }
    }
    public bool IsDie { get => isDied; set => isDied = value; }
    public float ReduceDiffcultyHpParam { get => reduceDiffcultyHpParam; set => reduceDiffcultyHpParam = value; }
    public float ReduceDiffcultyExpMin { get => reduceDiffcultyExpMin; set => reduceDiffcultyExpMin = value; }
    public float ReduceDiffcultyExpMax { get => reduceDiffcultyExpMax; set => reduceDiffcultyExpMax = value; }
    /// <summary>
    /// The setter replaces the list reference, so other code holding the old list keeps stale
    /// flags.
    /// </summary>
    public List<int> CarPool { get => carPool; set => carPool = value; }
    public List<int> ThemsPool { get => themsPool; set => themsPool = value; }
    public int CarCost { get => carCost; set {
            carCost = value;
            SaveCarCost();
        } }
    public int TotalLevel { get => totalLevel; set {
            totalLevel = value;
            SaveTotalLevelNumber();
        } }
    public int StillPlayLevel { get => stillPlayLevel; set {
            stillPlayLevel = value;
            SaveStillLevel();
        } }
    public int UnLockedThemIndex { get => unLockedThemIndex; set {
            unLockedThemIndex = value;
            SaveUnLockedThemIndex();
        } }
    /// <summary>
    /// Second accessor for the same UpdateCoin field, not a separate event.
    /// </summary>
    public UpdateCoinDelegate UpdateCoinEvent { get => UpdateCoin; set => UpdateCoin = value; }
    public float GapTime { get => gapTime; set => gapTime = value; }
    /// <summary>
    /// The enum is stored as its int value under "CurrentPanelType".
    /// </summary>
    public ECurrentShpwPanel_Type CurrentPanelType { get => currentPanelType;
        set {
            currentPanelType = value;
            SaveCurrentShowPanelType();
        } 
    }
    public EComboType EComboType { get => eComboType; set => eComboType = value; }
    /// <summary>
    /// Persisted on every change; AddTotalLevel raises it and ClearCurrentPlayCounter sets it back
    /// to 0.
    /// </summary>
    public int CurrentPlayCounter { get => currentPlayCounter; set {
            currentPlayCounter = value;
            SaveCurrentPlayCounter();
        } }
    public int GapCounter { get => gapCounter; set => gapCounter = value; }
    public string LanguageSetting { get => languageSetting; 
        set 
        {
            languageSetting = value;
            SaveLanguageSetting();
        } 
    }
    /// <summary>
    /// Not persisted; it is reset by CheckChangeLevelStoneSkin and by LoadImage when a picture
    /// fails to load.
    /// </summary>
    public ELevelType CurrentLevelType {
        get => currentLevelType;
        set {
            currentLevelType = value;
        }
    }
    public Texture CurrentSelectedBossTexure {
        get => currentSelectedBossTexure;
        set {
            currentSelectedBossTexure = value;
        }
    }

    public int FireSpeedAddParams
    {
        get
        {
            return fireSpeedAddParams;
        }
        set
        {
            fireSpeedAddParams = value;
        }
    }

    public int BossHpMulti
    {
        get
        {
            return bossHpMulti;
        }
        set
        {
            bossHpMulti = value;
        }
    }

    /// <summary>
    /// Read by LoadReadyPhotoTimes, so it must be loaded first; the setter saves.
    /// </summary>
    public int IsFirstBossOpen {
        get {
            return isFirstBossOpen;
        }
        set {
            isFirstBossOpen = value;
            SaveBossOpenFirstparams();
        }
    }
    /// <summary>
    /// Changed one step at a time by IncreaseReadyPhotoTimes and ReDuceReadyPhotoTimes, each step
    /// saved by the setter.
    /// </summary>
    public int ReadyPhotoTimes
    {
        get
        {
            return readyPhotoTimes;
        }
        set
        {
            readyPhotoTimes = value;
            SaveReadyPhotoTimes();
        }
    }
    /// <summary>
    /// Stored as 1 or 0 under "checkState"; CheckChangeLevelStoneSkin only looks for a boss picture
    /// when this is true.
    /// </summary>
    public bool IsCheckedBoss
    {
        get
        {
            return isCheckedBoss;
        }
        set
        {
            isCheckedBoss = value;
            SaveBossCheckParams();
        }
    }
    /// <summary>
    /// Selects the picture name "image" plus this index plus ".jpg"; CheckChangeLevelStoneSkin only
    /// uses it when it is below the number of jpg files found.
    /// </summary>
    public int CheckBossIndex
    {
        get
        {
            return checkBossIndex;
        }
        set
        {
            checkBossIndex = value;
            SaveBossCheckIndex();
        }
    }

    /// <summary>
    /// Order matters: the instance is published first, the logging switch is applied before
    /// PreLoad, and PreLoad then reads all saved data.
    /// </summary>
    private void Awake()
    {
        _instance = this;                                                           //引用指向自己
        SetGameFrameTarget(gameFrame);                                              //设置游戏的帧率
        Debug.unityLogger.logEnabled = canLogger;
        PreLoad();                                                                  //加载游戏数据
    }
    /// <summary>
    /// LoadAll must finish first, because CheckShowOffline reads the minutes computed by LoadTime
    /// and the loaded offline multiplier.
    /// </summary>
    public void PreLoad()
    {
        LoadAll();                                 //加载游戏数据
        CheckShowOffline();
    }

    /// <summary>
    /// Reward is two coins per offline minute times the offline multiplier, capped at 240 times
    /// that multiplier. With multiplier 1, 30 minutes gives 60 and 200 minutes is capped at 240;
    /// with 1.5, 200 minutes gives 600, capped at 360. Under 20 minutes no panel appears, yet the
    /// once-only flag is still set. The coins are handed to the panel, not added here.
    /// </summary>
    private void CheckShowOffline()
    {
        if (!isShowedOffinePanel)
        {
            print("持续时间为" + DurationMinutes + "离线系数" + offLineCoinGainDegreen);
            if (DurationMinutes >= 20)
            {
                int offLineCoin = (int)(DurationMinutes * 2 * offLineCoinGainDegreen);
                if (offLineCoin >= 240 * offLineCoinGainDegreen)
                    offLineCoin = (int)(240 * offLineCoinGainDegreen);
                if (offLineCoinShowPanel == null)
                {
                    // Looks the panel up by its full hierarchy path, so renaming or moving it
                    // under "UI Root" breaks this lookup.
                    offLineCoinShowPanel = GameObject.Find("UI Root/Panel-OffLineCoin").GetComponent<OffLineCoinShowPanel>();
                }
                offLineCoinShowPanel.ShowPanel(offLineCoin);
            }
            isShowedOffinePanel = true;
        }
    }

    /// <summary>
    /// 游戏开始自带的对象池初始化
    /// </summary>
    public void InitPool()
    {
        // Each pool is fetched by name from PoolManager.Pools; until this runs every pooled Get
        // and Save method below has a null pool.
        hitEffectPool = PoolManager.Pools[hitEffectPoolName];                       //击中特效的初始化
        explodeEffectPool = PoolManager.Pools[explodeEffectPoolName];               //方块爆炸特效的初始化
        moneyEffectPool = PoolManager.Pools[moneyEffectPoolName];                   //金币特效的初始化
        dustEffectPool = PoolManager.Pools[dustEffectPoolName];                     //尘土特效的初始化
        shadowEffectPool = PoolManager.Pools[shadowEffectPoolName];                 //阴影特效的初始化
        fireEffectPool = PoolManager.Pools[fireEffectPoolName];                     //火焰特效
        bulletPool = PoolManager.Pools["BulletPool"];                               //子弹池，与BulletRecycler同名
    }

    #region 特效对象池的操作
    /// <summary>
    /// 打击特效
    /// </summary>
    /// <param name="hitEffectParticleToSave"></param>
    public void SaveHitEffectParticle(Transform hitEffectParticleToSave)
    {
        // Returns the effect to its SpawnPool for reuse instead of destroying it.
        hitEffectPool.Despawn(hitEffectParticleToSave);
    }
    public Transform GetHitEffectFromPoor()
    {
        // Spawns far off screen at (-100, -100, -100); the caller is expected to move it into
        // place.
        return hitEffectPool.Spawn(_hitEffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);
    }

    /// <summary>
    /// 爆炸特效
    /// </summary>
    /// <param name="explodeEffectParticleToSave"></param>
    public void SaveExplodeEffectParticle(Transform explodeEffectParticleToSave)
    {
        explodeEffectPool.Despawn(explodeEffectParticleToSave);
    }
    public Transform GetExplodeEffectFromPoor()
    {
        // Combo one, two and any unlisted type use the base explosion, combos three to five the
        // first combo prefab, and combo six the second.
        switch (EComboType)
        {
            case EComboType.Combo_One:
                return explodeEffectPool.Spawn(_explodeEffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);

            case EComboType.ComBo_Two:
                return explodeEffectPool.Spawn(_explodeEffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);

            case EComboType.Combo_Three:
                return explodeEffectPool.Spawn(_Combo2EffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);

            case EComboType.Combo_Four:
                return explodeEffectPool.Spawn(_Combo2EffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);

            case EComboType.Combo_Five:
                return explodeEffectPool.Spawn(_Combo2EffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);

            case EComboType.Combo_Six:
                return explodeEffectPool.Spawn(_Combo3EffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);
            default:
                return explodeEffectPool.Spawn(_explodeEffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);
        }
    }

    /// <summary>
    /// 火焰特效
    /// </summary>
    /// <param name="matchEffectParticle"></param>
    public void SaveMatchEffectParticle(Transform matchEffectParticle)
    {
        // Only queues the object; nothing here deactivates it, while GetMatchEffectFromPoor sets
        // it active again when it is reused.
        matchFirePoor.Enqueue(matchEffectParticle.gameObject);
    }
    public Transform GetMatchEffectFromPoor()
    {
        GameObject matchGo = null;
        // Reuses the oldest queued object first and only instantiates a new one when the queue is
        // empty.
        if (matchFirePoor.Count > 0)
        {
            matchGo = matchFirePoor.Dequeue();
        }
        else
        {
            matchGo = Instantiate(_matchEffectPrefab, new Vector3(-100, -100, -100), Quaternion.identity);
        }
        matchGo.SetActive(true);
        return matchGo.transform;
    }

    /// <summary>
    /// 子弹特效
    /// </summary> 
    /// <param name="bulletToSave"></param>
    public void SaveBullet(Bullet bulletToSave)
    {
        // Hides the bullet and drops it from BulletsPool's live list; it is not despawned through
        // bulletPool.
        bulletToSave.gameObject.SetActive(false);
        BulletsPool.bulletsPoolInstance.aLiveBullets.Remove(bulletToSave);                             //子弹的索引去除
    }
    public Transform GetBulletFromPoor()
    {
        return bulletPool.Spawn(_bulletPrefab, new Vector3(-100, -100, -100), Quaternion.identity);    //需要加载子弹的时候 
    }
    //改变子弹的贴图
    public void ChangeBulletSprite(Sprite sprite)
    {
        // Every direct child of the pool's transform gets the sprite, active or not, so parked
        // bullets also change; each child needs a SpriteRenderer.
        for (int i = 0; i < bulletPool.transform.childCount; i++)
        {
            bulletPool.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    /// <summary>
    /// 特殊特效的回收---金币的回收
    /// </summary>
    /// <param name="moneyEffectToSave"></param>
    public void SaveMoneyEffect(Transform moneyEffectToSave)
    {
        // Returns the coin effect to its SpawnPool instead of destroying it.
        moneyEffectPool.Despawn(moneyEffectToSave);         //删除加亮的效果
    }

    /// <summary>
    /// 特殊特效的回收---尘土回收
    /// </summary>
    /// <param name="dustEffectToSave"></param>
    public void SaveDustEffect(Transform dustEffectToSave)
    {
        dustEffectPool.Despawn(dustEffectToSave);           //尘土特效回收至对象池
    }
    //用来获取特效
    public Transform GetMoneyEffect()
    {
        // Like the other spawns, the effect appears at (-100, -100, -100) until the caller places
        // it.
        return moneyEffectPool.Spawn(_moneyPrefab, new Vector3(-100, -100, -100), Quaternion.identity);  //返回作为纪念的效果
    }
    public Transform GetDustEffect()
    {
        return dustEffectPool.Spawn(_dustPrefab, new Vector3(-100, -100, -100), Quaternion.identity);        //返回一个尘土特效
    }
    public Transform GetShadowEffect()
    {
        return shadowEffectPool.Spawn(_shadowPrefab, new Vector3(-100, -100, -100), Quaternion.identity);        //返回一个阴影特效
    }

    public void SaveShadowEffect(Transform shadowToSave)
    {
        shadowEffectPool.Despawn(shadowToSave);         //删除阴影的效果
    }

    public Transform GetFireEffect()
    {
        return fireEffectPool.Spawn(_firePrefab, new Vector3(-100, -100, -100), Quaternion.identity);        //返回一个火特效
    }

    public void SaveFireEffect(Transform fireToSave)
    {
        fireEffectPool.Despawn(fireToSave);         //删除火特效
    }
    #endregion

    public void RecycleAllBullets()
    {

    }

    /// <summary>
    /// Only empties the queues: queued coins are not destroyed, they are just no longer reused, and
    /// later requests instantiate new ones.
    /// </summary>
    public void ClearAllCoins()
    {
        coinA_Poor.Clear();
        coinB_Poor.Clear();
        coinC_Poor.Clear();
        coinD_Poor.Clear();
        coinE_Poor.Clear();
    }

    //得到一个狗币预设体
    public GameObject GetCoinFromPoor(ECoinType eCoinType)
    {
        // An ECoinType outside A to E leaves ret null, and the SetActive call after the switch
        // then throws.
        GameObject ret = null;
        switch (eCoinType)
        {
            case ECoinType.E_CoinType_A:
                if (coinA_Poor.Count > 0)
                {
                    ret = coinA_Poor.Dequeue();
                }
                else
                {
                    // Coins are created at z 0, unlike the effects, which spawn at z -100.
                    ret = Instantiate(_coinAPrefab, new Vector3(-100, -100, 0), Quaternion.identity);
                }
                break;
            case ECoinType.E_CoinType_B:
                if (coinB_Poor.Count > 0)
                {
                    ret = coinB_Poor.Dequeue();
                }
                else
                {
                    ret = Instantiate(_coinBPrefab, new Vector3(-100, -100, 0), Quaternion.identity);
                }
                break;
            case ECoinType.E_CoinType_C:
                if (coinC_Poor.Count > 0)
                {
                    ret = coinC_Poor.Dequeue();
                }
                else
                {
                    ret = Instantiate(_coinCPrefab, new Vector3(-100, -100, 0), Quaternion.identity);
                }
                break;
            case ECoinType.E_CoinType_D:
                if (coinD_Poor.Count  > 0)
                {
                    ret = coinD_Poor.Dequeue();
                }
                else
                {
                    ret = Instantiate(_coinDPrefab, new Vector3(-100, -100, 0), Quaternion.identity);
                }
                break;
            case ECoinType.E_CoinType_E:
                if (coinE_Poor.Count> 0)
                {
                    ret = coinE_Poor.Dequeue();
                }
                else
                {
                    ret = Instantiate(_coinEPrefab, new Vector3(-100, -100, 0), Quaternion.identity);
                }
                break;
            default:
                break;
        }
        // Reused coins were hidden by SaveCoinToPoor, so both reused and new coins are activated
        // here.
        ret.gameObject.SetActive(true);
        return ret;
    }
    //保存一个狗币预设体回到池子中
    public void SaveCoinToPoor(GameObject coinToSave)
    {
        coinToSave.SetActive(false);           //将狗币进行隐藏
        // The Coin component's type, not the caller, picks the queue; a type outside A to E leaves
        // the coin hidden and queued nowhere.
        switch (coinToSave.GetComponent<Coin>().coinType)
        {
            case ECoinType.E_CoinType_A:
                coinA_Poor.Enqueue(coinToSave);
                break;
            case ECoinType.E_CoinType_B:
                coinB_Poor.Enqueue(coinToSave);
                break;
            case ECoinType.E_CoinType_C:
                coinC_Poor.Enqueue(coinToSave);
                break;
            case ECoinType.E_CoinType_D:
                coinD_Poor.Enqueue(coinToSave);
                break;
            case ECoinType.E_CoinType_E:
                coinE_Poor.Enqueue(coinToSave);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Two gates: the play counter must exceed GapCounter, then the seconds since the stored
    /// "GapTimer" stamp must reach GapTime. A pass stores a new stamp and returns true; the play
    /// counter is not cleared here.
    /// </summary>
    public bool CanShowInstitialAd()
    {
        if (CurrentPlayCounter <= GapCounter)
        {
            Debug.Log("未达到插屏播放 当前的连续游玩次数 ： " + currentPlayCounter + "当前的插屏Gap_Counter  : " + GapCounter);
            return false;
        }

        // Timestamps are whole seconds (ticks divided by 10,000,000). With no stored stamp the
        // default is now, so the first check sees a gap of 0; a stored value that isn't a number
        // makes long.Parse throw.
        long lastTimerSeconds = long.Parse(PlayerPrefs.GetString("GapTimer", (DateTime.Now.Ticks / 10000000).ToString()));     //获得GapTimer时间戳
        long nowTimeSeconds = (DateTime.Now.Ticks / 10000000);                                                                 //获得现在时间戳

        long gapSeconds = nowTimeSeconds - lastTimerSeconds;                                                      //获得两次的时间插值
        // A gap of 2 seconds or less, including the first check with no stamp, restarts the timer
        // so later checks measure from now.
        if (gapSeconds <= 2)
        {
            ResetPlayInstitialAdTime();
        }
        Debug.Log("插屏播放检测 ： GapTimer 为-->" + gapSeconds);

        // Example: stamp 100 seconds old and GapTime 90, so it passes, the stamp is refreshed and
        // the next interstitial waits another 90 seconds.
        if (gapSeconds >= GapTime)
        {
            ResetPlayInstitialAdTime();
            return true;
        }

        return false;                                               //当前的播放产生时间间隔没有超过两分钟
    }
    public void ResetPlayInstitialAdTime()
    {
        PlayerPrefs.SetString("GapTimer", (DateTime.Now.Ticks / 10000000).ToString());                                  //将两次播放之间的间隔重新设置
    }
    public void SetGameFrameTarget(int targetFrame)                                     //安卓平台设置
    {
        // Other platforms keep Unity's default frame rate.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.Android)
        {
            Application.targetFrameRate = gameFrame;
        }
    }

    #region 玩家属性信息存储器设置
    /// <summary>
    /// The property setter persists the new balance before the panel and the UpdateCoin listeners
    /// are told about it.
    /// </summary>
    public void AddCoin(int coinNumber)
    {
        PlayerCoinNumber += coinNumber;
        if (coinPanelContro == null)
        {
            coinPanelContro = GameObject.Find("UI Root/Panel-Coin").GetComponent<CoinPanelContro>();
        }
        coinPanelContro.UpdateCoin(playerCoinNumber);
        if (UpdateCoin != null) UpdateCoin();
    }
    public void ReduceCoin(int coinNumber)
    {
        // No affordability check here: the balance is floored at 0 instead, so 5 coins minus 8
        // leaves 0, which is also saved; CouldPay is the separate test.
        PlayerCoinNumber -= coinNumber;
        if (playerCoinNumber <= 0) PlayerCoinNumber = 0;
        if (coinPanelContro == null)
        {
            coinPanelContro = GameObject.Find("UI Root/Panel-Coin").GetComponent<CoinPanelContro>();
        }
        coinPanelContro.UpdateCoin(playerCoinNumber);
        if (UpdateCoin != null) UpdateCoin();
    }
    /// <summary>
    /// Both counters are raised through their properties, so both are saved immediately.
    /// </summary>
    public void AddTotalLevel()
    {
        TotalLevel++;
        CurrentPlayCounter++;
    }
    /// <summary>
    /// Counts entries equal to 1 in the loaded flags, that is the number of unlocked cars.
    /// </summary>
    public int GetCarNumber()
    {
        int number = 0;
        for (int i = 0; i < carPool.Count; i++)
        {
            if (carPool[i] == 1)
            {
                number++;
            }
        }
        return number;  
    }
    /// <summary>
    /// Counts unlocked themes the same way.
    /// </summary>
    public int GetThemNumber()
    {
        int number = 0;
        for (int i = 0; i < themsPool.Count; i++)
        {
            if (themsPool[i] == 1)
            {
                number++;
            }
        }
        return number;
    }
    public void AddLvIndex()
    {
        // Boss levels do not advance the index. The field is changed directly, so SaveLevelIndex
        // is needed to keep storage in step.
        if (CurrentLevelType != ELevelType.Boss)
        {
            currentLevelIndex += 1;                                                                     //防止玩死的状态
            SaveLevelIndex();                                                  //将等级存储
        }
    }
    /// <summary>
    /// Charges the current price before raising it. Up to 23 the price rises by 1; above that it
    /// grows by 8 percent, truncated, so 24 becomes 25 and 50 becomes 54. The new rate is saved by
    /// its property and by SaveFireSpeed, the price by SaveSpeedUpCoser, and MultiDiffcult goes
    /// back to 1.1.
    /// </summary>
    public void SpeedUp(bool needCoser)
    {
        BulletNumberPerSecond += 1;
        if (needCoser)
        {
            ReduceCoin(speedUpCoser);             //扣除金币
        }
        if (speedUpCoser <= 23)
        {
            speedUpCoser += 1;
        }
        else
        {
            speedUpCoser += (int)(speedUpCoser * 0.08f);
        }
        SaveFireSpeed();                                                      //将发射的子弹进行存储
        SaveSpeedUpCoser();                                                   //急速提升子弹发射的消耗
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
        Debug.Log("当前子弹的速度 : " + bulletNumberPerSecond + "当前的消耗值:" + speedUpCoser);
    }
    //--------------------引导速度强化--------------------
    public void GuideSpeedUp()
    {
        // Tutorial version: sets the rate to 12 and the price to 10 outright, with no charge, then
        // saves both and resets MultiDiffcult.
        BulletNumberPerSecond = 12;
        speedUpCoser = 10;
        SaveFireSpeed();
        SaveSpeedUpCoser();
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
        Debug.Log("当前子弹的速度 : " + bulletNumberPerSecond + "当前的消耗值:" + speedUpCoser);

    }

    /// <summary>
    /// Tutorial version: sets damage to 2 and its price to 50 with no charge, saves both and resets
    /// MultiDiffcult.
    /// </summary>
    public void GuideDamageUp()
    {
        BulletDamage = 2f;
        damageUpCoser = 50;
        SaveBulletDamage();
        SaveDamageUpCoser();
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
        Debug.Log("当前子弹的速度 : " + bulletDamage + "当前的消耗值:" + damageUpCoser);

    }
    //--------------------引导攻击力强化--------------------
    public void DamageUp(bool needCoser)
    {
        // Each purchase adds 0.1 damage. Its price rises by 2 while at most 23, then by a
        // truncated 8 percent, so 24 becomes 25 and 100 becomes 108; the charge uses the price
        // before the raise.
        BulletDamage += 0.1f;
        if (needCoser)
        {
            ReduceCoin(damageUpCoser);            //扣除金币
        }
        if (DamageUpCoser <= 23)
        {
            DamageUpCoser += 2;
        }
        else
        {
            DamageUpCoser += (int)(DamageUpCoser * 0.08f);
        }        
        SaveBulletDamage();
        SaveDamageUpCoser();
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
    }
    /// <summary>
    /// Adds 0.1 to the online multiplier. Both the multiplier and the price are changed through
    /// saving setters, so no explicit save follows; the price grows by 2 up to 23, then by a
    /// truncated 8 percent.
    /// </summary>
    public void OnLineCoinGainUp(bool needCoser)
    {
        OnLineCoinGainDegreen += 0.1f;
        if (needCoser)
        {
            ReduceCoin(onLineUpCoser);            //扣除金币
        }
        if (OnLineUpCoser <= 23)
        {
            OnLineUpCoser += 2;
        }
        else
        {
            OnLineUpCoser += (int)(OnLineUpCoser * 0.08f);
        }
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
    }
    /// <summary>
    /// Same pricing as the online upgrade, applied to the offline multiplier that scales
    /// CheckShowOffline's reward and cap.
    /// </summary>
    public void OffLineCoinGainUp(bool needCoser)
    {
        OffLineCoinGainDegreen += 0.1f;
        if (needCoser)
        {
            ReduceCoin(offLineUpCoser);            //扣除金币
        }
        if (OffLineUpCoser <= 23)
        {
            OffLineUpCoser += 2;
        }
        else
        {
            OffLineUpCoser += (int)(OffLineUpCoser * 0.08f);
        }
        AudioManager.Instance.PlayNormalSound("upgrade", 1);
        ClearMultiDiffcult();
    }


    //-------------------- 序列化 反序列化 --------------------

    public void MultiReduceDiffculty(float hpParams,float expMin, float expMax)
    {
        // Factors compound rather than replace: two calls with 0.9 leave the factor at 0.81, saved
        // each time.
        reduceDiffcultyHpParam *= hpParams;
        reduceDiffcultyExpMin *= expMin;
        reduceDiffcultyExpMax *= expMax;
        Debug.Log("难度降低的系数为: 生命值:" + reduceDiffcultyHpParam + "经验球数min" + reduceDiffcultyExpMin + "经验球数Max" + reduceDiffcultyExpMax);
        SaveReduceDiffcultyParams();
    }
    public void ClearReduceDiffcultyParams()
    {
        reduceDiffcultyHpParam = 1;
        reduceDiffcultyExpMin = 1;
        reduceDiffcultyExpMax = 1;
        SaveReduceDiffcultyParams();
    }
    public void SaveUnLockedThemIndex()
    {
        // The key is spelled as shown, and LoadUnLockedThemIndex must use the same spelling.
        PlayerPrefs.SetInt("UnLocakedThemIndex", UnLockedThemIndex);
    }
    public void LoadUnLockedThemIndex()
    {
        // Loads through the property, so the value read is immediately written back.
        UnLockedThemIndex = PlayerPrefs.GetInt("UnLocakedThemIndex", 1);
    }
    public void SaveCoinNumber()
    {
        PlayerPrefs.SetInt("PlayerCoinNumber", playerCoinNumber);
    }

    void LoadCoinNumber()
    {
        // A new save starts with 10 coins.
        playerCoinNumber = PlayerPrefs.GetInt("PlayerCoinNumber", 10);
    }

    void LoadFireSpeed()
    {
        bulletNumberPerSecond = PlayerPrefs.GetInt("bulletNumberPerSecond", 3);
    }
    public void SaveFireSpeed()
    {
        PlayerPrefs.SetInt("bulletNumberPerSecond", bulletNumberPerSecond);
    }

    public void SaveBulletDamage()
    {
        PlayerPrefs.SetFloat("bulletDamage", bulletDamage);
    }

    public void LoadBulletDamage()
    {
        bulletDamage = PlayerPrefs.GetFloat("bulletDamage", 1f);
    }

    public void SaveOffLineCoinGainDegreen()
    {
        PlayerPrefs.SetFloat("OffLineCoinGainDeGreen", offLineCoinGainDegreen);
    }
    public void LoadOffLineCoinGainDegreen()
    {
        offLineCoinGainDegreen = PlayerPrefs.GetFloat("OffLineCoinGainDeGreen", 1);
    }

    public void SaveOnLineCoinGainDeGreen()
    {
        PlayerPrefs.SetFloat("OnLineCoinGainDeGreen", onLineCoinGainDegreen);
    }
    public void LoadOnLineCoinGainDegreen()
    {
        onLineCoinGainDegreen = PlayerPrefs.GetFloat("OnLineCoinGainDeGreen", 1);
    }
    public void SaveBestScore()
    {
        PlayerPrefs.SetInt("BestScore", bestScore);
    }
    void LoadBestScore()
    {
        bestScore = PlayerPrefs.GetInt("BestScore", 0);
    }

    public void SaveLevelIndex()
    {
        PlayerPrefs.SetInt("lvIndex", currentLevelIndex);
    }
    void LoadLevelIndex()
    {
        // A stored value of 0 or less is treated as level 1.
        currentLevelIndex = PlayerPrefs.GetInt("lvIndex", 1);            //初始值为1  第一个次出现boss
        if (currentLevelIndex <= 0)
        {
            currentLevelIndex = 1;
        }
    }
    void LoadStillLevel()
    {
        stillPlayLevel = PlayerPrefs.GetInt("StillLevel", 0);
    }
    void SaveStillLevel()
    {
        PlayerPrefs.SetInt("StillLevel", stillPlayLevel);
    }

    void SaveSpeedUpCoser()
    {
        PlayerPrefs.SetInt("SpeedUpCoser", speedUpCoser);
    }
    void LoadSpeedUpCoser()
    {
        speedUpCoser = PlayerPrefs.GetInt("SpeedUpCoser", 1);
    }
    public void LoadTempHurt()
    {
        // The default depends on fire rate, damage and level index, so LoadAll loads those first.
        levelTempHurt = PlayerPrefs.GetFloat("LevelTempHurt", GetHurtDamagePerSecond());
    }
    public void SaveTempHurt()
    {
        PlayerPrefs.SetFloat("LevelTempHurt", levelTempHurt);
    }
    void SaveDamageUpCoser()
    {
        PlayerPrefs.SetInt("DamageUpCoser", damageUpCoser);
    }
    void LoadDamageUpCoser()
    {
        // Goes through the property, whose getter and setter leave PlayerPrefs untouched.
        DamageUpCoser = PlayerPrefs.GetInt("DamageUpCoser", 1);
    }
    void SaveOnLineCoinGainCoser()
    {
        PlayerPrefs.SetInt("OnLineUpCoser", onLineUpCoser);
    }
    void LoadOnLineCoinGainCoser()
    {
        onLineUpCoser = PlayerPrefs.GetInt("OnLineUpCoser", 1);
    }
    void SaveOffLineUpCoser()
    {
        PlayerPrefs.SetInt("OffLineUpCoser", offLineUpCoser);
    }
    void LoadOffLineUpCoser()
    {
        OffLineUpCoser = PlayerPrefs.GetInt("OffLineUpCoser", 1);
    }
    void SaveCurrentLvDieNumber()
    {
        PlayerPrefs.SetInt("CurrentLvDieNumner", curreltLvDieNumber);
    }
    void LoadCurrentLvDieNumber()
    {
        curreltLvDieNumber = PlayerPrefs.GetInt("CurrentLvDieNumner", 0);
    }
    void SaveUseVebratingState()
    {
        PlayerPrefs.SetInt("VebratingState", useVebrating);
    }
    void LoadUseVebratingState()
    {
        useVebrating = PlayerPrefs.GetInt("VebratingState", 1);
    }
    void SaveSoundState()
    {
        PlayerPrefs.SetInt("soundOn", soundOn);
    }
    void LoadSoundState()
    {
        soundOn = PlayerPrefs.GetInt("soundOn", 1);
    }
    void LoadCarIndex()
    {
        carIndex = PlayerPrefs.GetInt("CarIndex", 0);
    }
    void SaveCarIndex()
    {
        PlayerPrefs.SetInt("CarIndex", carIndex);
    }
    void LoadBackThemsIndex()
    {

        backThemsIndex = PlayerPrefs.GetInt("BackThemsIndex", 0);

    }
    void SaveBackThemsIndex()
    {
        PlayerPrefs.SetInt("BackThemsIndex", backThemsIndex);
    }
    public void SaveTime()
    {
        PlayerPrefs.SetString("QuitTime", (DateTime.Now.Ticks / 10000000).ToString());              //保存当前的时间为 退出时间 （当前的时间戳）
    }
    void LoadTime()
    {
        // Without a stored quit time the default is now, so a first launch gets 0 minutes and no
        // offline reward.
        string time = PlayerPrefs.GetString("QuitTime", (DateTime.Now.Ticks / 10000000).ToString());                                                        //默认应该对数据做出赋值 不使用这种加载的方式
        // Example: a quit stamp 1,500 seconds old gives 25 minutes; the integer division drops
        // partial minutes.
        durationMinutes = (int)((DateTime.Now.Ticks / 10000000 - long.Parse(time)) / 60);              //用当前时间时间戳 - 上次离开游戏的时间戳 / 60 得到的是其中的分钟值
        // The quit time is refreshed while no offline reward is due (under 20 minutes). After a longer
        // absence the old stamp stays until the reward is collected, so the reward is computed from it.
        if (durationMinutes < 20)
        {
            SaveTime();
        }
    }
    void LoadCarAndThemsPool()
    {
        // Unlocks car 0 and theme 0 in storage before reading, so the first car and theme are
        // always owned.
        SaveCarUnLock(0);
        for (int i = 0; i < 13; i++)
        {
            int car = PlayerPrefs.GetInt("Car" + i, 0);
            CarPool.Add(car);
        }
        SaveThemsUnLock(0);
        for (int i = 0; i < 14; i++)
        {
            int them = PlayerPrefs.GetInt("Them" + i, 0);
            ThemsPool.Add(them);
        }
    }
    /// <summary>
    /// Writes the flag to PlayerPrefs only; CarPool in memory isn't updated here.
    /// </summary>
    public void SaveCarUnLock(int index)
    {
        PlayerPrefs.SetInt("Car" + index, 1);
    }
    public void SaveThemsUnLock(int index)
    {
        // Writes the theme flag to PlayerPrefs only, leaving ThemsPool unchanged.
        PlayerPrefs.SetInt("Them" + index, 1);               //1为解锁  0为没有解锁
    }
    public void SaveCarCost()
    {
        PlayerPrefs.SetInt("CarCost", carCost);
    }
    public void LoadCarCost()
    {
        // A new save starts with a car price of 100.
        carCost = PlayerPrefs.GetInt("CarCost", 100);
    }
    public void LoadTotalLevelNumber()
    {
        totalLevel = PlayerPrefs.GetInt("TotalLevelNumber", 0);
    }
    public void SaveTotalLevelNumber()
    {
        PlayerPrefs.SetInt("TotalLevelNumber", totalLevel);
    }
    public void LoadCurrentPlayCounter()
    {
        currentPlayCounter = PlayerPrefs.GetInt("CurrentPlayCount", 0);
    }
    public void SaveCurrentPlayCounter()
    {
        PlayerPrefs.SetInt("CurrentPlayCount", currentPlayCounter);
    }
    public void LoadLanguageSetting()
    {
        // Without a stored choice the system language's enum name is used, and the property setter
        // saves it at once.
        LanguageSetting = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());             //根据系统的语言来设置游戏的语音
    }
    public void SaveLanguageSetting()
    {
        PlayerPrefs.SetString("Language", LanguageSetting);
    }
    public void ClearCurrentPlayCounter()
    {
        CurrentPlayCounter = 0;
    }
    public void SaveReduceDiffcultyParams()
    {
        PlayerPrefs.SetFloat("reduce_diffculty_hp_param", ReduceDiffcultyHpParam);                  //降低难度
        PlayerPrefs.SetFloat("reduce_diffculty_exp_min", ReduceDiffcultyExpMin);
        PlayerPrefs.SetFloat("reduce_diffculty_exp_max", ReduceDiffcultyExpMax);
    }
    void SaveMultiDiffcult()
    {
        PlayerPrefs.SetFloat("MultiDiffcult", multiDiffcult);                          //将多重难度累计乘子保存
    }
    void LoadMultiDiffcult()
    {
        // Goes through the property, so the loaded value is saved straight back.
        MultiDiffcult = PlayerPrefs.GetFloat("MultiDiffcult", 1.1f);                     //用于在每次倍增速度 和 攻击力
    }
    //加载Boss开放的第一个流程值
    void LoadBossOpenFirstparams()
    {
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            IsFirstBossOpen = PlayerPrefs.GetInt("FirstBossOpen", 0);
        }
        else
        {
            IsFirstBossOpen = PlayerPrefs.GetInt("FirstBossOpen", 0);
        }
    }
    void SaveBossOpenFirstparams()
    {
        PlayerPrefs.SetInt("FirstBossOpen", IsFirstBossOpen);                       
    }
    void LoadReadyPhotoTimes()
    {
        readyPhotoTimes = PlayerPrefs.GetInt("ReadyPhotoTimes", 0);                       
        // Relies on isFirstBossOpen having been loaded before; while it is 0 the count is forced
        // to 1 and saved.
        if(isFirstBossOpen == 0)
        {
            ReadyPhotoTimes = 1;
        }
    }

    void SaveReadyPhotoTimes()
    {
        PlayerPrefs.SetInt("ReadyPhotoTimes", readyPhotoTimes);
    }

    void LoadBossCheckParams()
    {
        // Any stored value other than 1 reads as false.
        isCheckedBoss = PlayerPrefs.GetInt("checkState", 0) == 1 ? true : false;
    }

    void SaveBossCheckParams()
    {
        PlayerPrefs.SetInt("checkState", isCheckedBoss == true ? 1 : 0);
    }

    void LoadBossCheckIndex()
    {
        checkBossIndex = PlayerPrefs.GetInt("checkBossIndex", 0);
    }
    void SaveBossCheckIndex()
    {
        PlayerPrefs.SetInt("checkBossIndex", checkBossIndex);
    }
    public void LoadCurrentShowPanelType()
    {
        // Without a stored value the panel type is the enum member with value 1.
        currentPanelType = (ECurrentShpwPanel_Type)PlayerPrefs.GetInt("CurrentPanelType", 1);                 //默认界面的类型为HitNo
        Debug.Log("当前的Panel类型为: " + currentPanelType);

    }
    public void SaveCurrentShowPanelType()
    {
        PlayerPrefs.SetInt("CurrentPanelType", (int)currentPanelType);
    }
    //读取胜利或者失败的数据 1 为成功 0  为失败
    public void LoadWinOrDieData()
    {
        // Without a stored history a default 20-character string is used; each character fills one
        // slot.
        string winOrDieValue = PlayerPrefs.GetString("DieOrWinData", "00100010000100010000");

        for (int i = 0; i < winOrDieValue.Length; i++)
        {
            int oneValue = -1;
            // TryParse sets oneValue to 0 when a character is not a digit, so bad characters count
            // as losses; a string longer than 20 characters would index past the array.
            int.TryParse(winOrDieValue[i].ToString(), out oneValue);
            winOrDieData[i] = oneValue;
        }
    }
    //保存胜利或者失败的数据 1 为成功 0  为失败
    public void SaveWinOrDieData()
    {
        // Appending each 0 or 1 rebuilds the same 20-character form that LoadWinOrDieData reads.
        StringBuilder winOrDieValue = new StringBuilder();
        for (int i = 0; i < winOrDieData.Length; i++)
        {
            winOrDieValue.Append(winOrDieData[i]);
        }
        Debug.Log("当前的胜率数据为 : " + winOrDieValue.ToString());
        PlayerPrefs.SetString("DieOrWinData", winOrDieValue.ToString());                                  //保存死亡数据表               
    }
    //改变胜利或者失败数据包
    public void ChangeWinOrDiePointerData(bool isWin)
    {
        Debug.Log("改变胜率 : " + (isWin ? "增加" : "减少"));
        int winValue = isWin ? 1 : 0;
        // Shifts every result one slot towards the start, dropping the oldest, then writes the new
        // one at the end: 0,1,…,1 plus a loss becomes 1,…,1,0.
        for (int i = 1; i < winOrDieData.Length; i++)
        {
            winOrDieData[i - 1] = winOrDieData[i];
        }
        winOrDieData[winOrDieData.Length - 1] = winValue;
        SaveWinOrDieData();
    }

    /// <summary>
    /// get方法 提供数据
    /// </summary>
    /// <returns></returns>
    public float GetHurtDamagePerSecond()
    {
        // Example: 3 bullets per second at 1 damage gives 3, but at level 8 the result is raised
        // to 8, since the level index is the floor.
        float damagePerSecond = BulletNumberPerSecond * BulletDamage;
        //保证最低伤害存在
        if (damagePerSecond <= currentLevelIndex)
        {
            damagePerSecond = currentLevelIndex;                                                               //设置最低的伤害
        }
        return damagePerSecond;
    }
    #endregion

    public EStoneType GetStoneType()
    {
        // Boss-type levels always take priority; otherwise every fifth level index gets the hidden
        // stone type.
        if(currentLevelType == ELevelType.Boss || currentLevelType == ELevelType.BossAndTrmp)
        {
            return EStoneType.Boss;
        }else if(currentLevelIndex % 5 == 0)
        {
            return EStoneType.HidenBoth;
        }
        else
        {
            return EStoneType.Normal;
        }
    }

    /// <summary>
    /// 检查设置关卡的贴图皮肤
    /// </summary>
    public void CheckChangeLevelStoneSkin()
    {
        // Only levels at multiples of 5 are touched; a Boss level keeps its type but still gets
        // the skin change at the end.
        if (currentLevelIndex % 5 == 0)             //当前的关卡是5的倍数
        {
            if(CurrentLevelType != ELevelType.Boss)
            {
                if (isCheckedBoss)                                                                                   //Boss被选中了
                {
                    //第一步先计算出有多少张图片
                    int imageCount = 0;
                    //获取应用的data路径
                    string rootPath = Application.persistentDataPath;
                    //判断该路径是否存在
                    if (Directory.Exists(rootPath))
                    {
                        //获取该路径下的所有文件
                        DirectoryInfo directory = new DirectoryInfo(rootPath);
                        // Counts files matching "*jpg" directly in persistentDataPath; the index
                        // test below assumes the pictures are named image0, image1 and so on.
                        FileInfo[] files = directory.GetFiles("*jpg", SearchOption.TopDirectoryOnly);
                        imageCount = files.Length;
                    }
                    if (CheckBossIndex < imageCount)                       //首先检查当前需要使用的Boss的索引
                    {
                        //图片的命名规则为 image + index + .jpg
                        StartCoroutine(LoadImage("image" + checkBossIndex + ".jpg"));          //协程加载此图片
                        CurrentLevelType = ELevelType.BossAndTrmp;                  //类型设置为最终
                    }
                    else                                                        //没有这么多图片
                    {
                        CurrentLevelType = ELevelType.Trump;
                    }
                }
                else
                {
                    CurrentLevelType = ELevelType.Trump;
                }
            }
            // The stone skin is always switched to Trump whichever type was chosen above, and the
            // BattleSkinManager is looked up anew on each call.
            GameObject.FindObjectOfType<BattleSkinManager>().ChangeStoneSkin(ELevelType.Trump);  
        }
    }
    /// <summary>
    /// 从本地加载Boss图片
    /// </summary>
    /// <param name="imageName"></param>
    /// <returns></returns>
    public IEnumerator LoadImage(string imageName)
    {
        // Reads the picture from local storage through a file URL; the yield waits until the
        // request completes.
        WWW www = new WWW("file://" + Application.persistentDataPath + "/" + imageName);
        yield return www;
        if (www.error == null && www.isDone)                                                        //加载完毕且没有失败
        {
            Debug.Log("协程 ---> 图片裁剪对象加载完毕");
            CurrentSelectedBossTexure = www.texture;
        }
        else                                                                                    //加载失败重置设置
        {
            Debug.LogError("LoadImage>>>www.error:" + www.error);
            // A failed load falls back to Trump, so a level set to BossAndTrmp continues without a
            // boss picture.
            CurrentLevelType = ELevelType.Trump;
        }
    }
    /// <summary>
    /// 修改已经裁剪的次数
    /// </summary>
    public void IncreaseReadyPhotoTimes()
    {
        // Each step goes through the property, so the new count is saved at once.
        ReadyPhotoTimes++;
    }
    public void ReDuceReadyPhotoTimes()
    {
        ReadyPhotoTimes--;
    }

    private void OnApplicationQuit()
    {
        // SaveAll persists the values whose setters don't; SaveTime then stamps the quit time
        // LoadTime uses for the offline reward, and the play counter is cleared and saved so
        // interstitial counting restarts each launch.
        SaveAll();                          //做一次保存操作
        SaveTime();
        ClearCurrentPlayCounter();          //连续播放强插次数重置
    }
    /// <summary>
    /// save方法 保存数据 外部点击保存按钮
    /// </summary>
    public void SaveAll()
    {
        // Values whose setters already save, such as best score or total levels, are not repeated
        // here.
        SaveCoinNumber();
        SaveLevelIndex();
        SaveFireSpeed();
        SaveBulletDamage();
        SaveOffLineCoinGainDegreen();
        SaveOnLineCoinGainDeGreen();
        SaveSpeedUpCoser();
        SaveDamageUpCoser();            
        SaveOnLineCoinGainCoser();
        SaveOffLineUpCoser();
        SaveCurrentLvDieNumber();
        SaveSoundState();
        SaveUseVebratingState();
        SaveCarIndex();                                                         //更换背景的记录
        SaveBackThemsIndex();
        SaveCarCost();                                                          
        SaveStillLevel();                                                       //当前的游玩数据      
        SaveWinOrDieData();                                                     //胜率数据保存完毕
    }
    /// <summary>
    /// Load 方法 加载数据
    /// </summary>
    public void LoadAll()
    {
        // Order matters: LoadTime must run before CheckShowOffline, LoadTempHurt after fire speed,
        // damage and level index, and LoadReadyPhotoTimes after LoadBossOpenFirstparams.
        LoadCoinNumber();
        LoadBestScore();
        LoadLevelIndex();
        LoadFireSpeed();
        LoadBulletDamage();
        LoadSpeedUpCoser();
        LoadDamageUpCoser();
        LoadOnLineCoinGainCoser();
        LoadOffLineUpCoser();
        LoadCurrentLvDieNumber();
        LoadSoundState();
        LoadUseVebratingState();
        LoadOnLineCoinGainDegreen();
        LoadOffLineCoinGainDegreen();
        LoadCarIndex();
        LoadBackThemsIndex();
        LoadTime();
        LoadCarAndThemsPool();
        LoadCarCost();
        LoadTotalLevelNumber();
        LoadStillLevel();
        LoadUnLockedThemIndex();
        LoadCurrentShowPanelType();
        LoadWinOrDieData();
        LoadCurrentPlayCounter();
        LoadLanguageSetting();
        LoadTempHurt();             //用在Boss关卡 用于结算奖励
        LoadMultiDiffcult();
        LoadBossOpenFirstparams();
        LoadReadyPhotoTimes();
        LoadBossCheckParams();
        LoadBossCheckIndex();
        // The difficulty factors are read straight into fields, so nothing is written back during
        // loading.
        reduceDiffcultyHpParam = PlayerPrefs.GetFloat("reduce_diffculty_hp_param", 1);             //降低难度
        reduceDiffcultyExpMin = PlayerPrefs.GetFloat("reduce_diffculty_exp_min", 1);
        reduceDiffcultyExpMax = PlayerPrefs.GetFloat("reduce_diffculty_exp_max", 1);
    }

    public bool CouldPay(int coinCoser)
    {
        // Reads the field directly; an exact balance counts as affordable.
        return playerCoinNumber >= coinCoser;
    }

    /// <summary>
    /// Counts plays since the last ad upgrade; InCreaseStillLevel and ClearStillLevel change it
    /// through the saving property.
    /// </summary>
    int stillPlayLevel;                     //不流畅的游戏状态  如果死了之后下一局游戏提升速度和伤害过后才流畅起来  
    bool hadAdUpgrade = false;          //是否已经有强化包过 有的话就显示强化按钮不再显示
    /// <summary>
    /// 可以显示强化按钮的总状态
    /// </summary>
    /// <returns></returns>
    public bool CanShowAdUpgradebtn()
    {
        // Both gates must hold: at least 5 plays since the last upgrade and a fire rate of at
        // least 7.
        if (StillPlayLevel != 0 && StillPlayLevel >= 5 && BulletNumberPerSecond >= 7)
        {
            return true;
        }
        return false;
    }
    public void InCreaseStillLevel()            //在玩游戏增加的关卡
    {
        StillPlayLevel += 1;
    }
    public void ClearStillLevel()               //游戏强化过之后清空
    {
        StillPlayLevel = 0;
    }

    public int GetWinOrDiePointer()
    {
        int winCount = 0;
        for (int i = 0; i < winOrDieData.Length; i++)
        {
            if (winOrDieData[i] == 1)
                winCount += 1;
        }
        // Each win in the 20-slot history is worth 5, so the result runs from 0 to 100.
        return winCount * 5;
    }
    public void PauseGame()                    //设置游戏暂停
    {
        AudioManager.Instance.StopBgSound();
        // A time scale of 0 freezes everything driven by scaled time until CancelPauseGame sets it
        // back to 1.
        Time.timeScale = 0;
    }
    public void CancelPauseGame()
    {
        Time.timeScale = 1;                    //恢复游戏暂停
        AudioManager.Instance.PlayBgSound("bgm");
    }

    public void ClearMultiDiffcult()
    {
        // Called by every upgrade method, which puts the difficulty multiplier back to its
        // starting value and saves it.
        MultiDiffcult = 1.1f;
    }

    #region 一些方法 可以直接使用
    /// <summary>
    /// Returns the point at distance length from center on the line through pos and center.
    /// isPositive true picks the end with the larger y (on a horizontal line, the larger x).
    /// Example: pos (3,4), center (0,0), length 10 gives value 6 and the point (6,8); with false it
    /// gives (-6,-8).
    /// </summary>
    public static Vector2 CalculatePos(Vector2 pos, Vector2 center, float length, bool isPositive)
    {
        Vector2 ret = new Vector2();
        if (pos.x != center.x)
        {
            ret.x = center.x;
            float value = Mathf.Sqrt((pos.x - center.x) * (pos.x - center.x) * length * length / ((pos.x - center.x) * (pos.x - center.x) + (pos.y - center.y) * (pos.y - center.y)));
            // Choosing the sign from the slope's sign keeps the chosen end on the same side in y
            // whatever quadrant pos lies in.
            if (isPositive == (pos.x - center.x) * (pos.y - center.y) >= 0)
            {
                ret.x = center.x + value;
            }
            else
            {
                ret.x = center.x - value;
            }
            // y follows from the line's slope through pos and center, so the result stays on that
            // line.
            ret.y = (ret.x - pos.x) * (center.y - pos.y) / (center.x - pos.x) + pos.y;
        }
        else
        {
            // A vertical line has no slope, so the point is placed straight above or below the
            // center.
            ret.x = center.x;
            if (isPositive)
            {
                ret.y = center.y + length;
            }
            else
            {
                ret.y = center.y - length;
            }
        }
        return ret;
    }
    public static Vector2 CalculatePos(Vector2 pos, Vector2 center, float length)               //俺的一般矫正方式
    {
        return CalculatePos(pos, center, length, true);
    }
    /// <summary>
    /// Moves one step along a single axis: the other coordinate jumps to the target's, and the main
    /// one advances by speed times 0.01, clamped so it never overshoots. Example: speed 5 from y
    /// 1.0 to target 0.98 steps to 0.95, is clamped to 0.98, and reports arrival. Assigning a
    /// Vector2 position resets z to 0.
    /// </summary>
    public static bool MoveTo(GameObject gameObj, Vector2 targetPos, float speed, bool isVertical)             //oschina的矫正方式
    {
        speed *= PARAMS_UNIT;
        Vector2 posMain = gameObj.transform.position;
        // Its result only survives on an axis that isn't overwritten below; when the main
        // coordinate already matches, the object lands on the target and arrival is reported on
        // the next call.
        Vector2 movePos = CalculatePos(targetPos, posMain, speed, false);
        bool isArrived = false;
        if (posMain == targetPos)
        {
            isArrived = true;
        }
        else if (isVertical)
        {
            movePos.x = targetPos.x;
            if (posMain.y > targetPos.y)
            {
                movePos.y = posMain.y - speed;
                if (movePos.y < targetPos.y)
                {
                    movePos.y = targetPos.y;
                    isArrived = true;
                }
            }
            else if (posMain.y < targetPos.y)
            {
                movePos.y = posMain.y + speed;
                if (movePos.y > targetPos.y)
                {
                    movePos.y = targetPos.y;
                    isArrived = true;
                }
            }
        }
        else
        {
            movePos.y = targetPos.y;
            if (posMain.x > targetPos.x)
            {
                movePos.x = posMain.x - speed;
                if (movePos.x < targetPos.x)
                {
                    movePos.x = targetPos.x;
                    isArrived = true;
                }
            }
            else if (posMain.x < targetPos.x)
            {
                movePos.x = posMain.x + speed;
                if (movePos.x > targetPos.x)
                {
                    movePos.x = targetPos.x;
                    isArrived = true;
                }
            }
        }
        gameObj.transform.position = movePos;
        return isArrived;
    }

    /// <summary>
    /// Shortens numbers for display by truncating, not rounding: 999 stays "999", 1999 gives
    /// "1.9K", 45678 gives "45K", 250000 gives "0.2M", 12345678 gives "12M", and 1500000000 gives
    /// "1.5B". The float text follows the current culture's decimal separator.
    /// </summary>
    public static string GetNumberToString(int number)
    {
        if (number <= 999)
        {
            return number.ToString();
        }
        else if (number <= 9999)     //1k - 10k   转化- > 1k
        {
            // Keeps three characters of the thousands value, so 1234 becomes "1.2K", while exactly
            // 1000 gives "1" and then "1K".
            string result = ((float)number / 1000).ToString();
            if (result.Length >= 3)
            {
                result = result.Substring(0, 3);
            }
            return result + "K";
        }
        else if (number <= 99999)      //10k - 100K 转化 -> 10k
        {
            // Integer division drops the remainder, so 99999 shows as "99K".
            string result = (number / 1000).ToString();
            if (result.Length >= 3)
            {
                result = result.Substring(0, 3);
            }
            return result + "K";
        }
        else if (number <= 999999999)   // 100K - 1KW-> 0.1M - 1M
        {
            string result = (number / 1000000f).ToString();
            if (result.Length >= 3)
            {
                // TrimEnd removes a dangling separator left by the cut, so 12.34568 becomes "12."
                // and then "12".
                result = result.Substring(0, 3).TrimEnd('.');
            }
            return result + "M";
        }
        else
        {
            string result = (number / 1000000000f).ToString();
            if (result.Length >= 3)
            {
                result = result.Substring(0, 3);
            }
            return result + "B";
        }

    }

    #endregion

    public void OnDestroy()
    {
    }

    public delegate void FlushSeletedPanelDelegate();
    /// <summary>
    /// Parameterless callback type of UpdateCoin, which AddCoin and ReduceCoin invoke after the
    /// balance changes.
    /// </summary>
    public delegate void UpdateCoinDelegate();
}
