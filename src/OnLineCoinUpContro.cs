/*
 * Runs the online coin gain upgrade panel, which has a paid upgrade button and a rewarded-ad
 * upgrade button. Awake finds the child widgets and hooks up both click handlers. Start draws the
 * panel with the current cost and subscribes UpdatePanel to the manager's coin update event, and
 * the two ad handlers to the native helper's reward-ad finish and close events. UpdatePanel picks
 * which button is visible and whether the paid one is enabled, then refreshes the texts. A paid
 * click or a finished ad raises the gain level, and ancestors are then told through
 * SendMessageUpwards.
 */
using System;
using UnityEngine;

/// <summary>
/// Use:   挂载于在线收益的升级按钮上
/// </summary>
public class OnLineCoinUpContro : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by the Player property on first use.
    /// </summary>
    private PlayerController player;
    /// <summary>
    /// 显示等级的标签
    /// </summary>
    private UILabel onLineCoinDegreenLabel;
    /// <summary>
    /// 增加在线收益等级的按钮
    /// </summary>
    private UIButton AddOnLineDegreenButton;
    /// <summary>
    /// 升级消耗标签
    /// </summary>
    private UILabel costLabel;
    private Animator shakeAnimator;
    private UIButton watchAdUpgradeButton;
    private Animator watchAdAnimator;
    void Awake()
    {
        onLineCoinDegreenLabel = transform.Find("Label-OnLineCoinGainNumber").GetComponent<UILabel>();
        AddOnLineDegreenButton = transform.Find("Button-UpGrade").GetComponent<UIButton>();
        shakeAnimator = AddOnLineDegreenButton.GetComponent<Animator>();
        // Takes the first UILabel on the upgrade button or its children and uses it for the cost
        // text.
        costLabel = AddOnLineDegreenButton.GetComponentInChildren<UILabel>();

        AddOnLineDegreenButton.onClick.Add(new EventDelegate(OnLineDegreenUp));

        watchAdUpgradeButton = transform.Find("Button-AdUpdate").GetComponent<UIButton>();
        watchAdAnimator = watchAdUpgradeButton.GetComponent<Animator>();
        watchAdUpgradeButton.onClick.Add(new EventDelegate(OnAdBtnClick));
    }
    void Start()
    {
        UpdatePanel(GamePoorManager._instance.OnLineUpCoser);
        GamePoorManager._instance.UpdateCoinEvent += UpdatePanel;
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += WatchAdClosed;
    }

    void OnLineDegreenUp()
    {
        // When the cost can't be paid, nothing changes, but the upgrade event below is still
        // logged.
        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.OnLineUpCoser))
        {
            GamePoorManager._instance.OnLineCoinGainUp(true);
            UpdatePanel(GamePoorManager._instance.OnLineUpCoser);
            Player.ShowUpgradeEffect();
            //通知父对象 更新其下的每个对象状态
            UpdateParentPanel();
        }
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_ONLINEDEGREEN,"onlinedgreenup");
    }

    /// <summary>
    /// 更新面板(输入升级消耗的金币数量)
    /// </summary>
    public void UpdatePanel(int coser)
    {
        // Ad-button logic runs only while the current panel type is OnLine. For any other panel,
        // the ad button is hidden and the paid button's state follows affordability.
        if (GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.OnLine)
        {
            bool couldShowAd = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            // If no reward ad is loaded, the ad button is hidden, so the next check passes and the
            // panel falls back to the paid button.
            if (!couldShowAd)
            {
                watchAdUpgradeButton.gameObject.SetActive(false);
            }
            //能升级的情况,直接升级状态==false;看广告升级状态==true;  
            if (!watchAdUpgradeButton.gameObject.activeInHierarchy)
            {
                if (GamePoorManager._instance.CanShowAdUpgradebtn())
                {
                    // Logged every time the ad offer is allowed, with whether an ad was actually
                    // loaded.
                    NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_UPGRADE_REWARD,couldShowAd.ToString());
                    //能看广告升级
                    if (couldShowAd)
                    {
                        watchAdUpgradeButton.gameObject.SetActive(true);
                        watchAdAnimator.SetBool("Shake",true);

                        AddOnLineDegreenButton.gameObject.SetActive(false);
                    }
                    //能直接升级
                    else
                    {
                        watchAdUpgradeButton.gameObject.SetActive(false);
                        AddOnLineDegreenButton.gameObject.SetActive(true);

                        // When affordable, the button shakes and is enabled in the Normal colour
                        // state; otherwise it stops shaking, the UIButton component is disabled
                        // and it is shown in the Disabled colour state.
                        if (GamePoorManager._instance.CouldPay(coser))
                        {
                            shakeAnimator.SetBool("Shake", true);

                            AddOnLineDegreenButton.enabled = true;
                            AddOnLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
                        }
                        else
                        {
                            shakeAnimator.SetBool("Shake", false);

                            AddOnLineDegreenButton.enabled = false;
                            AddOnLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
                        }
                    }
                }
                else
                {
                    watchAdUpgradeButton.gameObject.SetActive(false);
                    AddOnLineDegreenButton.gameObject.SetActive(true);

                    if (GamePoorManager._instance.CouldPay(coser))
                    {
                        shakeAnimator.SetBool("Shake", true);

                        AddOnLineDegreenButton.enabled = true;
                        AddOnLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        shakeAnimator.SetBool("Shake", false);

                        AddOnLineDegreenButton.enabled = false;
                        AddOnLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
                    }
                }

            }
        }
        else
        {
            watchAdUpgradeButton.gameObject.SetActive(false);
            AddOnLineDegreenButton.gameObject.SetActive(true);

            if (GamePoorManager._instance.CouldPay(coser))
            {
                shakeAnimator.SetBool("Shake", true);

                AddOnLineDegreenButton.enabled = true;
                AddOnLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                shakeAnimator.SetBool("Shake", false);

                AddOnLineDegreenButton.enabled = false;
                AddOnLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }
        // Texts refresh on every path, including the one where the button layout is left
        // untouched.
        UpdatePanelText();
    }

    void UpdatePanelText()
    {
        // The gain multiplier is turned into a percent and truncated. For example, a product of
        // 29.99 truncates to 29; 29 % 10 is 9, so it rounds up to 30. An exact 25 also gives 5, so
        // it shows 26%.
        int value = (int)((GamePoorManager._instance.OnLineCoinGainDegreen - 1) * 100);//取整
        if (value % 10 != 0) value++;
        onLineCoinDegreenLabel.text = value + "%";
        costLabel.text = GamePoorManager.GetNumberToString(GamePoorManager._instance.OnLineUpCoser);
    }


    /// <summary>
    /// Overload for callers without a cost: it uses the manager's current cost and also notifies
    /// the parent objects.
    /// </summary>
    public void UpdatePanel()
    {
        UpdatePanel(GamePoorManager._instance.OnLineUpCoser);
        UpdateParentPanel();
    }



    /// <summary>
    /// 更新父物体,使用父物体更新子物体状态
    /// </summary>
    public void UpdateParentPanel()
    {
        // SendMessageUpwards calls the named method on this object and on every ancestor that has
        // it. With default options, Unity logs an error when no receiver exists.
        SendMessageUpwards("OnGuidCheck");
        UpdateParentParticle();
    }

    public void UpdateParentParticle()
    {
        SendMessageUpwards("OnUpgradeHightLightStateUpdate");
    }

    public PlayerController Player
    {
        get
        {
            // Looked up by the player tag on first access. Unity's null check also finds it again
            // after the object is destroyed. If nothing has the tag, GetComponent throws.
            if (player == null)
            {
                player = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_PLAYER).GetComponent<PlayerController>();
            }
            return player;
        }
        set
        {
            player = value;
        }
    }

    public void OnAdBtnClick()
    {
        // The ad is shown only when loaded. On iPhone the game is paused here and unpaused again
        // in WatchAdClosed.
        if (NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED))
        {
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_UPGRADE_REWARD_BTN, "click");

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.PauseGame();
            }
        }
    }

    public void WatchAdFinished(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        // The ad id is read from the second comma-separated field of the callback message.
        string[] msgs = msg.Split(',');
        if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED && GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.OnLine)
        {
            // The effect plays 0.5 s later through Invoke by name, so the string must match
            // LateSpeedUpgrade.
            Invoke("LateSpeedUpgrade",0.5f);
            //直接收金币,不经过暂停处理.
            GamePoorManager._instance.ClearStillLevel();
            // Passes false here, while the paid click passes true.
            GamePoorManager._instance.OnLineCoinGainUp(false);
            UpdatePanelText();
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_AD_FINISH, msgs[1]);
            // Swaps back to the paid button before UpdatePanel evaluates the layout again.
            watchAdUpgradeButton.gameObject.SetActive(false);
            AddOnLineDegreenButton.gameObject.SetActive(true);
            UpdatePanel();
        }
    }

    void LateSpeedUpgrade()
    {
        Player.ShowUpgradeEffect();
    }

    /// <summary>
    /// 播放完视屏后会直接调用视屏关闭方法(此回调方法在UI线程中执行)
    /// </summary>
    public void WatchAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        // Unlike the finish handler, this one does not check the panel type. Any close for this ad
        // id resets the buttons and, on iPhone, lifts the pause set in OnAdBtnClick.
        if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED)
        {
            GamePoorManager._instance.ClearStillLevel();
            watchAdUpgradeButton.gameObject.SetActive(false);
            AddOnLineDegreenButton.gameObject.SetActive(true);
            UpdatePanel();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.CancelPauseGame();
            }
        }
    }
}
