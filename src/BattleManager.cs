using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗管理: the battle flow. It sits on the BattleController object beside BulletManager and
/// joins the menu, the battle panels, the stones and the car.
/// </summary>
public class BattleManager : MonoBehaviour
{
    //场景面板,在Inspector中设置
    public MainUpperUIController mainUpperUIController;
    public BattleUpgradePanelController battleUpgradePanelController;
    public BossShowPanel bossShowPanel;
    public MainRunPanelUIController mainRunPanelUIController;
    public BattleUpperUIController battleUpperUIController;
    public WinPanelController winPanelController;
    public LosePanelController losePanelController;
    public DiePanelContro diePanelContro;
    public UnLockBackThemPanel unLockBackThemPanel;
    public UpgradeGuideManager upgradeGuideManager;
    public BattleContinueInputWeight battleContinueInputWeight;

    // New stones start between SmallLineY and HugeLineY (world y), kept 1 to 2.5 StoneRadius
    // inside by size; the scene sets them for its camera.
    public float HugeLineY = 5f;
    public float SmallLineY = 0f;
    public float StoneRadius = 0.5f;

    private UserInput userInput;
    private RemoteHelper remoteHelper;
    private GuideManager guideManager;
    private BattleSkinManager battleSkinManager;
    private StoneManager stoneManager;
    private PlayerController playerController;

    private EGameState gameState;
    private LevelModel currentLevelModel;
    private int score;                  //本关得分
    private int lvCoin;                 //本关金币
    private int revivalTime;            //复活次数
    private int breakNumber;            //已打碎的小球(经验)
    private int sendExpNumber;          //已放出的经验
    private int aliveStoneNumber;       //场上石头数量
    private int fieldExpNumber;         //场上未打碎的经验
    private bool instiShowing;          //插屏播放中

    private void Awake()
    {
        userInput = GameObject.FindGameObjectWithTag("Input").GetComponent<UserInput>();
        remoteHelper = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_GAME_CONTROLLER).GetComponent<RemoteHelper>();
        guideManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_GUIDE_MANAGER).GetComponent<GuideManager>();
        battleSkinManager = GameObject.FindObjectOfType<BattleSkinManager>();
        stoneManager = gameObject.AddComponent<StoneManager>();
        GameState = EGameState.GameStart;
    }

    private void Start()
    {
        // The pools register themselves in their Awake.
        GamePoorManager._instance.InitPool();
        //插屏关闭的回调
        NativePlantformCallHelper._instance.mInstitialAdCloseEvent += InstitialAdClosed;
        // The menu comes in after every panel's Start: BattleUpgradePanelController takes its
        // tween there, and UpgradeGuideManager and BossShowPanel hide their guides there.
        Invoke("ShowMenu", 0f);
    }

    /// <summary>
    /// 菜单进入, with the first-time guides of the menu
    /// </summary>
    private void ShowMenu()
    {
        mainUpperUIController.MoveIn();
        battleUpgradePanelController.MoveIn();
        bossShowPanel.FlushHitBossState();
        bossShowPanel.MoveIn();
        mainRunPanelUIController.MoveIn();
        if (GamePoorManager._instance.SoundOn == 1)
        {
            AudioManager.Instance.PlayBgSound("bgm");
        }

        int levelIndex = GamePoorManager._instance.CurrentLevelIndex;
        if (levelIndex == 2 && GamePoorManager._instance.BulletNumberPerSecond <= 3)
        {
            upgradeGuideManager.ShowPanel();
            upgradeGuideManager.ShowFirstUpgradeGuide();
        }
        else if (levelIndex == 3 && GamePoorManager._instance.BulletDamage <= 1)
        {
            upgradeGuideManager.ShowPanel();
            upgradeGuideManager.ShowSecondUpgreadeGuide();
        }
        else if (levelIndex >= 5 && GamePoorManager._instance.IsFirstBossOpen == 0)
        {
            bossShowPanel.ShowBossGuide();
        }
    }

    private void Update()
    {
        switch (GameState)
        {
            case EGameState.GameStart:
            case EGameState.CollectBossIcon:
                if (userInput.isClickDown)
                {
                    GameStartState();
                }
                break;
            case EGameState.GamePre:
                if (userInput.isClickDown)
                {
                    GameState = EGameState.GameBattle;
                }
                break;
            case EGameState.PlayInsti:
                // While the interstitial shows, InstitialAdClosed turns the state to battle.
                if (instiShowing)
                {
                    break;
                }
                if (GamePoorManager._instance.CanShowInstitialAd() && NativePlantformCallHelper._instance.isInstatialAdLoaded(NativePlantformCallHelper.INSTITIAL_WIN))
                {
                    NativePlantformCallHelper._instance.CallShowInstatialAd(NativePlantformCallHelper.INSTITIAL_WIN);
                    instiShowing = true;
                }
                else
                {
                    GameState = EGameState.GameBattle;
                }
                break;
            case EGameState.GameBattle:
                stoneManager.OnUpdate();
                SpawnParentStone();
                break;
        }
    }

    /// <summary>
    /// 开始关卡: level type and model, resets, panels and the car. Also called by BossSelectPanel
    /// after it set the Boss level type.
    /// </summary>
    public void GameStartState()
    {
        GamePoorManager gamePoorManager = GamePoorManager._instance;
        if (gamePoorManager.CurrentLevelType == ELevelType.Boss)
        {
            battleSkinManager.ChangeBossStoneSkin(gamePoorManager.CurrentSelectedBossTexure);
        }
        else
        {
            gamePoorManager.CurrentLevelType = ELevelType.Normal;
            // Every fifth level becomes Trump (or BossAndTrmp with the chosen photo).
            gamePoorManager.CheckChangeLevelStoneSkin();
        }

        currentLevelModel = new LevelModel(remoteHelper.GetInt(RemoteHelper.TOTAL_EXP),
            remoteHelper.GetFloat(RemoteHelper.DIFFCULT_DEGREEN),
            remoteHelper.GetFloat(RemoteHelper.ADJUST_DIFFCULTY_EXP_MIN_K),
            remoteHelper.GetFloat(RemoteHelper.ADJUSt_DIFFCULTY_EXP_MAX_K),
            GetIntList(RemoteHelper.DIFFCULT_INTERAL),
            GetFloatList(RemoteHelper.MIN_HP_DEGREEN),
            GetFloatList(RemoteHelper.MAX_HP_DEGREEN),
            GetIntList(RemoteHelper.EXP_BALL_MIN_INTERVAL),
            GetIntList(RemoteHelper.EXP_BALL_MAX_INTERVAL),
            GetIntList(RemoteHelper.PARENT_BALL_NUMBER),
            GetIntList(RemoteHelper.RELAXED_BALL_NUMBER),
            GetFloatList(RemoteHelper.COIN_GAIN_DEGREEN),
            gamePoorManager.ReduceDiffcultyHpParam,
            gamePoorManager.ReduceDiffcultyExpMin,
            gamePoorManager.ReduceDiffcultyExpMax,
            gamePoorManager.CurrentLevelType);
        currentLevelModel.FlushData(0);

        // The first level of a run waits first_gap_time for an interstitial, later ones gap_time.
        gamePoorManager.GapTime = remoteHelper.GetFloat(gamePoorManager.CurrentPlayCounter == 0 ? RemoteHelper.FIRST_GAP_TIME : RemoteHelper.GAP_TIME);
        gamePoorManager.GapCounter = remoteHelper.GetInt(RemoteHelper.GAP_COUNTER);
        gamePoorManager.BossHpMulti = remoteHelper.GetInt(RemoteHelper.BOSS_HP_MULTI);
        gamePoorManager.FireSpeedAddParams = remoteHelper.GetInt(RemoteHelper.FIRE_SPEED_ADD_PARAMS);

        score = 0;
        lvCoin = 0;
        breakNumber = 0;
        revivalTime = 0;
        sendExpNumber = 0;
        fieldExpNumber = 0;

        //菜单退出,战斗UI进入
        mainUpperUIController.MoveOut();
        battleUpgradePanelController.MoveOut();
        bossShowPanel.MoveOut();
        mainRunPanelUIController.MoveOut();
        battleUpperUIController.ShowPanel();
        battleUpperUIController.SetLvIndex(gamePoorManager.CurrentLevelIndex);
        battleUpperUIController.UpdateScore(0);
        battleUpperUIController.UpdateExpSlider(0);

        playerController.ReStorePlayerState();
        GameState = EGameState.GamePre;

        // First try at levels 1 to 5 (no death on it yet): the guide holds the battle until its
        // button, which sets GameBattle (PlayInsti for the fifth).
        int levelIndex = gamePoorManager.CurrentLevelIndex;
        if (gamePoorManager.CurreltLvDieNumber == 0 && gamePoorManager.CurrentLevelType != ELevelType.Boss && levelIndex <= 5)
        {
            switch (levelIndex)
            {
                case 1: guideManager.ShowGuidePanel(EGuide_Code.One_Start); break;
                case 2: guideManager.ShowGuidePanel(EGuide_Code.Two_Start); break;
                case 3: guideManager.ShowGuidePanel(EGuide_Code.Three_Start); break;
                case 4: guideManager.ShowGuidePanel(EGuide_Code.Four_Start); break;
                case 5: guideManager.ShowGuidePanel(EGuide_Code.Five_End); break;
            }
            GameState = EGameState.GameGuideStart;
        }
    }

    /// <summary>
    /// 生成母球: one new stone flies in while the field has room and the level has exp left
    /// </summary>
    private void SpawnParentStone()
    {
        if (aliveStoneNumber >= currentLevelModel.ParentStoneNumber || sendExpNumber >= currentLevelModel.MTotalExp)
        {
            return;
        }
        GamePoorManager gamePoorManager = GamePoorManager._instance;
        EStoneType stoneType = gamePoorManager.GetStoneType();
        bool isBoss = stoneType == EStoneType.Boss;
        // The chosen photo of a BossAndTrmp level has loaded (a coroutine after GameStartState) by
        // the press that starts the battle; it goes on the boss prefabs before the first stone.
        if (sendExpNumber == 0 && gamePoorManager.CurrentLevelType == ELevelType.BossAndTrmp)
        {
            battleSkinManager.ChangeBossStoneSkin(gamePoorManager.CurrentSelectedBossTexure);
        }

        // The exp roll picks the size; the stone is worth its size's exp in small stones.
        int exp = UnityEngine.Random.Range(currentLevelModel.MinExpBall, currentLevelModel.MaxExpBall + 1);
        EStoneSizeType sizeType;
        GameObject prefab;
        if (exp >= 8)
        {
            exp = 8;
            sizeType = EStoneSizeType.E_Huge;
            prefab = isBoss ? gamePoorManager._bossStoneHugePrefab : gamePoorManager._stoneHugePrefab;
        }
        else if (exp >= 4)
        {
            exp = 4;
            sizeType = EStoneSizeType.E_Large;
            prefab = isBoss ? gamePoorManager._bossStoneLargePrefab : gamePoorManager._stoneLargePrefab;
        }
        else if (exp >= 2)
        {
            exp = 2;
            sizeType = EStoneSizeType.E_Center;
            prefab = isBoss ? gamePoorManager._bossStoneCenterPrefab : gamePoorManager._stoneCenterPrefab;
        }
        else
        {
            exp = 1;
            sizeType = EStoneSizeType.E_Small;
            prefab = isBoss ? gamePoorManager._bossStoneSmallPrefab : gamePoorManager._stoneSmallPrefab;
        }

        float hp = UnityEngine.Random.Range(currentLevelModel.MinHpX, currentLevelModel.MaxHpY) * gamePoorManager.GetHurtDamagePerSecond() * gamePoorManager.MultiDiffcult;
        if (gamePoorManager.CurrentLevelType == ELevelType.Boss)
        {
            hp *= gamePoorManager.BossHpMulti;
        }
        int stoneHp = (int)hp;
        if (stoneHp < 1)
        {
            stoneHp = 1;
        }

        // Off screen until the stone's Start puts it at its side (InitPosition).
        GameObject stoneObj = GameObject.Instantiate(prefab, new Vector3(-100, -100, 0), Quaternion.identity);
        Stone stone = stoneObj.GetComponent<Stone>();
        stone.StoneModel = new StoneModel(stoneHp, true, UnityEngine.Random.Range(0, 2) == 0, stoneType, sizeType, this);
        PushStoneToStoneManager(stone);
        sendExpNumber += exp;
        fieldExpNumber += exp;
    }

    private List<int> GetIntList(string key)
    {
        List<int> list = new List<int>();
        foreach (string value in remoteHelper.GetString(key).Split(','))
        {
            list.Add(int.Parse(value));
        }
        return list;
    }

    private List<float> GetFloatList(string key)
    {
        List<float> list = new List<float>();
        foreach (string value in remoteHelper.GetString(key).Split(','))
        {
            list.Add(float.Parse(value));
        }
        return list;
    }

    //----------------------石头与得分------------------------
    public void UpdateScore(int score)
    {
        this.score += score;
        battleUpperUIController.UpdateScore(this.score);
    }

    public void UpdateCoin(int coin)
    {
        lvCoin += coin;
        GamePoorManager._instance.AddCoin(coin);
    }

    public float GetCoinGainDegreen()
    {
        return currentLevelModel.CoinGainDegreen;
    }

    /// <summary>
    /// The lose panel's ad pays twice this
    /// </summary>
    public int GetWatchAdGainCoin()
    {
        return lvCoin;
    }

    /// <summary>
    /// A small stone broke: its exp leaves the field
    /// </summary>
    public void ReduceStoneNumber(int number)
    {
        fieldExpNumber -= number;
    }

    public void IncreaseBreakNumber(int number)
    {
        breakNumber += number;
        currentLevelModel.FlushData(breakNumber);
        battleUpperUIController.UpdateExpSlider((float)breakNumber / currentLevelModel.MTotalExp);
        if (breakNumber >= currentLevelModel.MTotalExp && GameState == EGameState.GameBattle)
        {
            Win();
        }
    }

    public void PushStoneToStoneManager(Stone stone)
    {
        stoneManager.PushStoneToList(stone);
        aliveStoneNumber++;
    }

    public void ReMoveStoneFromStoneManager(Stone stone)
    {
        stoneManager.ReMoveStoneFromList(stone);
        aliveStoneNumber--;
    }

    //----------------------结算------------------------
    private void Win()
    {
        GamePoorManager gamePoorManager = GamePoorManager._instance;
        int wonLevel = gamePoorManager.CurrentLevelIndex;
        GameState = EGameState.GameWin;
        stoneManager.ClearAll();

        gamePoorManager.ChangeWinOrDiePointerData(true);
        gamePoorManager.CurreltLvDieNumber = 0;
        gamePoorManager.ClearReduceDiffcultyParams();
        gamePoorManager.AddLvIndex();
        gamePoorManager.CheckMultiDiffcult();
        gamePoorManager.InCreaseStillLevel();
        if (score > gamePoorManager.BestScore)
        {
            gamePoorManager.BestScore = score;
        }

        battleUpperUIController.HidenUpperUI();
        winPanelController.ShowPanel(score, revivalTime);
        winPanelController.UpdatePanel(wonLevel);

        // Each fifth ordinary level unlocks the next theme, up to the last one the skins have.
        if (gamePoorManager.CurrentLevelType != ELevelType.Boss && wonLevel % 5 == 0
            && gamePoorManager.UnLockedThemIndex < battleSkinManager.backSprites.Length)
        {
            int themIndex = gamePoorManager.UnLockedThemIndex;
            gamePoorManager.ThemsPool[themIndex] = 1;
            gamePoorManager.UnLockedThemIndex = themIndex + 1;
            unLockBackThemPanel.ShowPanel(themIndex);
        }
        // Its tap reloads the battle scene for the next level.
        battleContinueInputWeight.EnableInput();
    }

    /// <summary>
    /// A stone touched the car; only counts in battle
    /// </summary>
    public void Lose()
    {
        if (GameState != EGameState.GameBattle)
        {
            return;
        }
        GameState = EGameState.GameLose;
        playerController.DisableInput();
        stoneManager.PauseAllStones();

        GamePoorManager gamePoorManager = GamePoorManager._instance;
        gamePoorManager.CurreltLvDieNumber += 1;
        gamePoorManager.ChangeWinOrDiePointerData(false);
        gamePoorManager.MultiReduceDiffculty(remoteHelper.GetFloat(RemoteHelper.REDUCE_DIFFCULTY_HP_PARAMS),
            remoteHelper.GetFloat(RemoteHelper.REDUCE_DIFFCULTY_EXP_MIN),
            remoteHelper.GetFloat(RemoteHelper.REDUCE_DIFFCULTY_EXP_MAX));
        diePanelContro.ShowDiePanel(revivalTime, revivalTime < 1);
    }

    public void Revival()
    {
        revivalTime++;
        stoneManager.AliveAllStones();
        playerController.SetInvincible();
        GameState = EGameState.GameBattle;
    }

    /// <summary>
    /// 结算页面, after the die panel
    /// </summary>
    public void ShowOverPage()
    {
        battleUpperUIController.HidenUpperUI();
        losePanelController.UpdateLosePanel(score, GamePoorManager._instance.BestScore, GamePoorManager._instance.CurrentLevelIndex, (float)breakNumber / currentLevelModel.MTotalExp);
        losePanelController.ShowPanel();
        GamePoorManager._instance.InCreaseStillLevel();
    }

    public void HidenRunPanel()
    {
        mainRunPanelUIController.MoveOut();
    }

    /*--------------回调----------------------*/
    private void InstitialAdClosed(string msg)
    {
        if (instiShowing)
        {
            instiShowing = false;
            GameState = EGameState.GameBattle;
        }
    }

    public EGameState GameState { get => gameState; set => gameState = value; }
    public LevelModel CurrentLevelModel { get => currentLevelModel; }
    public PlayerController PlayerController { get => playerController; set => playerController = value; }
    public int RevivalTime { get => revivalTime; }
    public int Score { get => score; }
    public int LvCoin { get => lvCoin; }
}
