/*
 * Drives the game-over panel. Awake looks up its child widgets by name and wires the two buttons;
 * UpdateLosePanel then fills in the scores and progress, and ShowPanel slides the panel in, logs
 * the loss and decides whether the coin-reward button appears. The reward button asks the native
 * helper to play an ad. The helper's finish and close events, subscribed in Start, arrive as
 * comma-separated strings and are acted on only when field 1 names the REWARD_LOSE_COIN placement,
 * because other panels listen to the same events. Pressing Continue may show an interstitial and
 * then loads the main02 scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LosePanelController : MonoBehaviour
{
    /** 当前分数 UILabel */
    private UILabel currentScoreText;
    /** 最好分数 UILabel */
    private UILabel bestScoreText;
    /** 等级滑动条 */
    private SliderExpContro expSlider;
    /** 过关文本 */
    private UILabel completeText;
    /** 激励视频按钮 */
    private UIButton watchAdBtn;
    private UILabel gainCoinLabel;
    /** 奖励文本*/
    private UILabel bounsLabel;
    /** 底部背景图 */
    private UISprite bottmBackSprite;
    /** 继续游戏按钮 */
    private UIButton continueBtn;
    /** 动画组件 */
    private Animator shakeAnimator;
    /**显示特效 */
    public ParticleController colorTailController;
    /** 战斗管理器 */
    private BattleManager battleManager;
    /** 动画组件 */
    private TweenPosition moveTween;
    /** completeText 动态文本 */
    private I2.Loc.LocalizationParamsManager localizationParamsManager;
    /** bestScoreText 动态文本 */
    private I2.Loc.LocalizationParamsManager socreLocalizationParamsManager;
    /** 获得金币特效 */
    public ParticleController gainCoinParticle;
    // Use this for initialization
    void Awake()
    {
        // Each widget is found by its child name. If a child is renamed, Find returns null and the
        // GetComponent call on it throws here.
        currentScoreText = transform.Find("Label-Score").GetComponent<UILabel>();
        bestScoreText = transform.Find("Label-BestScore").GetComponent<UILabel>();
        completeText = transform.Find("Label-CompletePercent").GetComponent<UILabel>();
        // The localisation parameter managers sit on the same objects as the labels they feed, so
        // completeText and bestScoreText must be assigned before these two lines.
        localizationParamsManager = completeText.GetComponent<I2.Loc.LocalizationParamsManager>();
        socreLocalizationParamsManager = bestScoreText.GetComponent<I2.Loc.LocalizationParamsManager>();
        expSlider = transform.Find("Progress-Exp").GetComponent<SliderExpContro>();
        continueBtn = transform.Find("Button-Continue").GetComponent<UIButton>();
        bottmBackSprite = transform.Find("Sprite-BackBottom").GetComponent<UISprite>();
        bounsLabel = transform.Find("Label-Bouns").GetComponent<UILabel>();
        moveTween = GetComponent<TweenPosition>();
        watchAdBtn = transform.Find("Button-GainCoin").GetComponent<UIButton>();
        shakeAnimator = watchAdBtn.GetComponent<Animator>();
        gainCoinLabel = watchAdBtn.GetComponentInChildren<UILabel>();
        // The battle manager is found by tag once; ShowPanel and WatchAdGainCoinFinished read its
        // coin and score values from it later.
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
        continueBtn.onClick.Add(new EventDelegate(OnContinue));
        watchAdBtn.onClick.Add(new EventDelegate(WatchAdClick));
    }

    void Start()
    {
        // Subscriptions happen in Start, after every Awake has run. Both handlers ignore messages
        // whose placement field is not REWARD_LOSE_COIN.
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdGainCoinFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += RevivalAdClosed;
        shakeAnimator.SetBool("Shake", true);
    }

   
   /// <summary>
   /// 隐藏失败面板
   /// </summary>
    public void HidenPanel()
    {
        MoveOut();
    }

    /// <summary>
    /// 更新失败面板
    /// </summary>
    /// <param name="currentScore">当前分数</param>
    /// <param name="bestScore">最好分数</param>
    /// <param name="currentLevel">当前等级</param>
    /// <param name="sliderValue">进度条数值</param>
    public void UpdateLosePanel(int currentScore, int bestScore, int currentLevel, float sliderValue)
    {
        // A new record is written to the global best score and also replaces the local bestScore,
        // so the label below shows it; a tie changes nothing.
        if (currentScore > bestScore)
        {
            GamePoorManager._instance.BestScore = currentScore;
            bestScore = currentScore;
        }
      
        currentScoreText.text = currentScore.ToString();
       
        expSlider.UpdateSlider(sliderValue);
        expSlider.HidenAllElemes();
        
        ///更新本地化参数 传入游戏UI
        localizationParamsManager.SetParameterValue("progress", ((int)(sliderValue * 100)).ToString());
        socreLocalizationParamsManager.SetParameterValue("score", bestScore.ToString());
        // The progress parameter is the slider value as a whole percentage, truncated: 0.734 gives
        // 73 and 0.999 gives 99. The analytics event here receives the raw float string instead.
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVETNT_LOSE_PERCENT, sliderValue.ToString());
    }

  
   /// <summary>
   /// 继续游戏
   /// </summary>
    void OnContinue()
    {
        // The interstitial load state is read once before the branch, so the same value is both
        // logged and used to decide whether to show.
        bool statesShowAd = NativePlantformCallHelper._instance.isInstatialAdLoaded(NativePlantformCallHelper.INSTITIAL_REVIVAL);
        if (GamePoorManager._instance.CanShowInstitialAd())
        {
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_LOSE_INSTI, statesShowAd.ToString());
            if (statesShowAd)
            {
                NativePlantformCallHelper._instance.CallShowInstatialAd(NativePlantformCallHelper.INSTITIAL_REVIVAL);
            }
        }
        else
        {
            // When an interstitial may not be shown now, the placement is asked to load instead,
            // so it can be ready at a later loss.
            NativePlantformCallHelper._instance.CallLoadInstatialAd(NativePlantformCallHelper.INSTITIAL_REVIVAL);
        }
        // The scene load runs on every path, whether or not an ad was shown or requested.
        SceneManager.LoadScene("main02");       
    }

    /// <summary>
    /// 显示失败面板 
    /// </summary>
    public void ShowPanel()
    {
        MoveIn();

        ///广告看了翻倍赠送金币值
        int watchAdGainCoin = battleManager.GetWatchAdGainCoin();
        // The button advertises twice the battle's ad coin value, the same doubling
        // WatchAdGainCoinFinished pays out; a value of 15 shows 30. If the doubled value is below
        // 2 the label shows 36 instead.
        watchAdGainCoin *= 2;

        //大胖子BOSS
        if (GamePoorManager._instance.CurrentLevelType == ELevelType.Boss)
        {
            ShowBossSprite();
            AudioManager.Instance.PlayNormalSound("laugh");
        }
        else
        {
            HidenBossSprite();
        }

        //更新总等级
        GamePoorManager._instance.AddTotalLevel();

        //掉落效果
        colorTailController.ShowEffect();

        ///获得金币
        gainCoinLabel.text = GamePoorManager.GetNumberToString(watchAdGainCoin < 2 ? 36 : watchAdGainCoin);
        
        ///统计失败次数 
        Dictionary<string, string> gameOverParams = new Dictionary<string, string>();
        // The game-over event carries the revival count, score and level coin as string pairs;
        // Dictionary.Add throws on a repeated key, so each key is added once.
        gameOverParams.Add("revivalTime", battleManager.RevivalTime.ToString());
        gameOverParams.Add("dieScore", battleManager.Score.ToString());
        gameOverParams.Add("levelCoin", battleManager.LvCoin.ToString());
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_GAME_OVER, gameOverParams);

        ///如果死在 boss战 打点
        if (battleManager.CurrentLevelModel.LevelType == ELevelType.Boss)
        {
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BOSS_LOSE, "bose_lose");
        }

       

        ///判断广告能不能看， 不能看直接看 加载失败且挂机赠送金币
        bool states = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_LOSE_COIN);
        // The reward button, its backing sprite and the bonus label are toggled together. When no
        // reward ad is loaded, all three hide and a load is requested so a later game over can
        // offer it.
        if (states)
        {
            watchAdBtn.gameObject.SetActive(true);
            bottmBackSprite.gameObject.SetActive(true);
            bounsLabel.gameObject.SetActive(true);
        }
        else
        {
            watchAdBtn.gameObject.SetActive(false);
            bottmBackSprite.gameObject.SetActive(false);
            bounsLabel.gameObject.SetActive(false);
            NativePlantformCallHelper._instance.CallLoadRewardAd(NativePlantformCallHelper.REWARD_LOSE_COIN);
        }
        // The log records whether the coin offer was available for this showing.
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_LOSECOIN_REWARD, states.ToString());

        ///失败回收一次内存
        System.GC.Collect();

        // The continue button stays hidden for two seconds. Invoke finds ShowContinueBtn by its
        // name string, so that string must match the method name.
        HidenContinueBtn();
        Invoke("ShowContinueBtn", 2.0f);
    }

    private void ShowBossSprite()
    {

    }
    
    private void HidenBossSprite()
    {

    }

    /// <summary>
    /// 激励视屏关闭之后处理
    /// </summary>
    /// <param name="msg">回调数据</param>
    public void RevivalAdClosed(string msg)
    {
        // The callback message is split on commas, and field 1 holds the placement name; a message
        // with no comma would throw on msgs[1].
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        // The close event hides the reward offer whether or not the ad was watched to the end;
        // coins are granted only in WatchAdGainCoinFinished.
        if (msgs[1] == NativePlantformCallHelper.REWARD_LOSE_COIN)
        {
            watchAdBtn.gameObject.SetActive(false);
            bottmBackSprite.gameObject.SetActive(false);
            bounsLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 激励视屏看完之后处理
    /// </summary>
    /// <param name="msg">回调数据</param>
    public void WatchAdGainCoinFinished(string msg)
    {
        Debug.Log("游戏层 挂逼奖励视屏回调");
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏看完返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        if (msgs[1] == NativePlantformCallHelper.REWARD_LOSE_COIN)
        {
            // The reward recomputes the doubled coin value from the battle manager rather than
            // reading the label, and pays 36 when the doubled value is 0.
            int watchAdGainCoin = battleManager.GetWatchAdGainCoin();
            watchAdGainCoin *= 2;
            GamePoorManager._instance.AddCoin(watchAdGainCoin == 0 ? 36 : watchAdGainCoin);
            watchAdBtn.gameObject.SetActive(false);
            bottmBackSprite.gameObject.SetActive(false);
            bounsLabel.gameObject.SetActive(false);
            gainCoinParticle.ShowEffect();
            AudioManager.Instance.PlayNormalSound("reward_coin");
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_LOSECOIN_AD_FINISH, msgs[1]);
        }

    }

    ///隐藏继续游戏按钮
    public void HidenContinueBtn()
    {
        continueBtn.gameObject.SetActive(false);
    }
    
    ///显示继续游戏按钮
    public  void ShowContinueBtn()
    {
        continueBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 请求奖励广告
    /// </summary>
    public void WatchAdClick()
    {
        // Only the show request and a click log happen here; hiding the button and granting coins
        // wait for the helper's finish or close event.
        NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_LOSE_COIN);
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_LOSECOIN_REWARD_BTN, "click");
        Debug.Log("播放结算动画");
    }

    public void MoveIn()
    {
        // The tween is enabled before playing forward, so it can start disabled in the scene;
        // MoveOut plays the same tween in reverse.
        moveTween.enabled = true;
        moveTween.PlayForward();
    }

    public void MoveOut()
    {
        moveTween.PlayReverse();
    }
}
