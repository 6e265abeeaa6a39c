/*
 * Runs the death panel. It slides in, offers a rewarded-video revival or a plain option depending
 * on level type and death count, and counts down to an automatic continue. The native helper's
 * reward-ad finish and close events, subscribed in Start, either revive through BattleManager or
 * hide the option. Both Continue and the timeout hide the panel and open the over page.
 * ShowDiePanel, Update and HidenDiePanel share the countdown state; HidenDiePanel resets it and
 * turns 2D physics auto simulation back on.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class DiePanelContro : MonoBehaviour
{
    private Transform againParent;
    private Transform againNoMultiParent;
    private UIButton againBtn;
    private UIButton againNoMultiBtn;

    private UIButton continueBtn;
    private BattleManager battleManager;
    private UILabel countDownLabel;
    private UILabel countDownNoMultiLabel;
    //看视频的父物体
    private Transform watchAdTransfrom;
    private float countDownTimer;
    private bool countDowning;

    private Animator shakeAnimator;
    private Animator noMultiShakeAnimator;

    private TweenPosition moveTween;
    private FillContro fillContro;

    private void Awake()
    {
        moveTween = GetComponent<TweenPosition>();

        // watchAdTransfrom and againParent both resolve to the same Again-Reward child.
        watchAdTransfrom = transform.Find("Again-Reward").transform;
        againNoMultiParent = transform.Find("Again-RewardNoMulti").transform;

        againParent = transform.Find("Again-Reward").transform;
        againBtn = againParent.Find("Button-Again").GetComponent<UIButton>();
        againNoMultiBtn = againNoMultiParent.Find("Button-Again").GetComponent<UIButton>();

        fillContro = watchAdTransfrom.Find("Sprite-LockCountDown").GetComponent<FillContro>();
        continueBtn = transform.Find("Button-Continue").GetComponent<UIButton>();
        countDownLabel = againParent.Find("Sprite-LockCountDown/Label-CountDown").GetComponent<UILabel>();
        countDownNoMultiLabel = againNoMultiParent.Find("Sprite-LockCountDown/Label-CountDown").GetComponent<UILabel>();

        // Needs an object tagged TAG_BATTLE_CONTROLLER that carries a BattleManager in the scene.
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();

        againBtn.onClick.Add(new EventDelegate(OnAgainBtnClick));
        againNoMultiBtn.onClick.Add(new EventDelegate(OnAgainBtnClick));
        continueBtn.onClick.Add(new EventDelegate(OnContinueClick));

        shakeAnimator = againBtn.GetComponent<Animator>();
        noMultiShakeAnimator = againNoMultiBtn.GetComponent<Animator>();
    }

    void Start()
    {
        //增加激励视频关闭的回调
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += RevivalAdFinished;
        // The finish handler acts only on the revival reward id, but the close handler's iPhone
        // resume runs for any id.
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += RevivalAdClosed;
    }

    /// <summary>
    /// 隐藏死亡面板
    /// </summary>
    public void HidenDiePanel()
    {
        countDownTimer = 0;
        Physics2D.autoSimulation = true;
        countDowning = false;
        MoveOut();
    }

    /// <summary>
    /// 展示死亡选项页面
    /// </summary>
    public void ShowDiePanel(int revivalTime, bool normalMulti)
    {
        MoveIn();
        continueBtn.gameObject.SetActive(false);
        countDowning = true;
        // Starts the fill animation on the Sprite-LockCountDown inside Again-Reward.
        fillContro.ShowFillAnimation();
        bool isLoaded = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_REVIVAL);
        if (isLoaded)
        {
            //Boss关卡 第一次死亡，显示激励视频选项
            if((GamePoorManager._instance.CurrentLevelType == ELevelType.Boss || GamePoorManager._instance.CurrentLevelType == ELevelType.Trump)&& revivalTime < 1 || normalMulti)
            {
                // && binds tighter than ||, so this branch runs for a Boss or Trump level with no
                // revival used yet, or whenever normalMulti is true. For example, a Boss level
                // after one revival with normalMulti false falls to the other branch.
                againParent.gameObject.SetActive(true);
                againNoMultiParent.gameObject.SetActive(false);
                shakeAnimator.SetBool("Shake", true);
                if (GamePoorManager._instance.CurrentLevelType != ELevelType.Trump)
                {
                    // The laugh plays for every level type except Trump.
                    AudioManager.Instance.PlayNormalSound("laugh", 1);
                }
            }
            else
            {
                //两次死亡后，显示再来一局的选项
                againParent.gameObject.SetActive(false);
                againNoMultiParent.gameObject.SetActive(true);
                noMultiShakeAnimator.SetBool("Shake", true);
            }
        }
        else
        {
            //加载失败，隐藏激励视频选项
            againParent.gameObject.SetActive(false);
            againNoMultiParent.gameObject.SetActive(false);
            // Starting the timer at 4 shows Continue at once and auto-continues about one second
            // later.
            countDownTimer = 4f;
            //拉取激励视频
            NativePlantformCallHelper._instance.CallLoadRewardAd(NativePlantformCallHelper.REWARD_REVIVAL);
        }
        // Logged in both cases, with whether the ad was ready.
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_RIVIVAL_REWARD, isLoaded.ToString());
    }

    /*--------------回调----------------------*/
    public void RevivalAdFinished(string msg)
    {
        // An empty message is logged and ignored.
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        // The message is comma separated, and its second field is the reward id.
        string[] tempMessage = msg.Split(',');
        if (tempMessage[1] == NativePlantformCallHelper.REWARD_REVIVAL)
        {
            Debug.Log("激励视屏关闭 复活处理 ");
            battleManager.Revival();

            //日志
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_REVIVAL_AD_FINISH, tempMessage[1]);
            if (battleManager.CurrentLevelModel.LevelType == ELevelType.Boss)
            {
                var param = new System.Collections.Generic.Dictionary<string, string>();
                // Boss levels also log the revival count, read from BattleManager after Revival.
                param.Add("revivalTime", battleManager.RevivalTime.ToString());
                NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BOSS_REVIVAL, param);
            }
            HidenDiePanel();
        }
    }

    public void RevivalAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] tempMessage = msg.Split(',');
        if (tempMessage[1] == NativePlantformCallHelper.REWARD_REVIVAL)
        {
            watchAdTransfrom.gameObject.SetActive(false);
        }
        // On iPhone the game is resumed here, matching the pause made when the ad button was
        // clicked.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GamePoorManager._instance.CancelPauseGame();
        }

    }
    /*------------------------------------------*/


    private void Update()
    {
        if (countDowning)
        {
            countDownTimer += Time.deltaTime;
            // Shows 6 minus the elapsed seconds, truncated, so 2.5 s shows 3; the last value shown
            // before the timeout is 1.
            countDownLabel.text = ((int)(6 - countDownTimer)).ToString();
            countDownNoMultiLabel.text = ((int)(6 - countDownTimer)).ToString();
            //显示超时后的继续游戏
            if (countDownTimer >= 2f)
            {
                // Continue appears after 2 s.
                continueBtn.gameObject.SetActive(true);
            }
            if (countDownTimer > 5f)
            {
                countDowning = false;
                //关闭倒计时器和观看视频选项
                againParent.gameObject.SetActive(false);
                countDownTimer = 0f;
                // After 5 s the panel closes itself and opens the over page, as if Continue were
                // pressed.
                OnContinueClick();
            }
        }
    }

    private void OnAgainBtnClick()
    {
        NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_REVIVAL);
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_REVIVAL_REWARD_BTN, "click");

        if (battleManager.CurrentLevelModel.LevelType == ELevelType.Boss)
        {
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_BOSS_REVIVAL_REWARD_BTN, "click");
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the game is paused while the ad plays, and RevivalAdClosed resumes it.
            GamePoorManager._instance.PauseGame();
        }
    }

    private void OnContinueClick()
    {
        HidenDiePanel();
        battleManager.ShowOverPage();
    }

    private void MoveIn()
    {
        moveTween.enabled = true;
        // The tween is enabled before PlayForward so it runs; MoveOut only plays it in reverse.
        moveTween.PlayForward();
        shakeAnimator.SetBool("Shake", true);
    }

    private void MoveOut()
    {
        moveTween.PlayReverse();
    }
}
