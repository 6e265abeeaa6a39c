/*
 * Drives the damage-upgrade control, which has a pay-with-coins button, a rewarded-ad upgrade
 * button, and labels for the damage percent and the cost. Awake finds the children and wires the
 * clicks, and Start subscribes to GamePoorManager's coin updates and to the ad finish and close
 * events of NativePlantformCallHelper. UpdatePanel decides which of the two buttons is visible and
 * whether the coin button is enabled, then refreshes the text. After an upgrade, ancestors are
 * notified through SendMessageUpwards. The ad callbacks split a comma-separated message and act
 * only when its second field equals REWARD_UPGRADE_SPEED.
 */
using UnityEngine;

public class DamageUpController : MonoBehaviour {

    private PlayerController player;
    private UILabel damageNumberLabel;
    private UIButton damageUpButton;
    private UILabel costLabel;
    private Animator shakeAnimator;

    private UIButton watchAdUpgradeButton;
    private Animator watchAdAnimator;
    private bool isIphoneRewardFinished;

    void Awake()
    {
        damageNumberLabel = transform.Find("Label-DamageNumber").GetComponent<UILabel>();
        damageUpButton = transform.Find("Button-UpGrade").GetComponent<UIButton>();
        shakeAnimator = damageUpButton.GetComponent<Animator>();
        costLabel = damageUpButton.GetComponentInChildren<UILabel>();

        damageUpButton.onClick.Add(new EventDelegate(OnDamageUpClick));

        watchAdUpgradeButton = transform.Find("Button-AdUpdate").GetComponent<UIButton>();
        watchAdAnimator = watchAdUpgradeButton.GetComponent<Animator>();
        watchAdUpgradeButton.onClick.Add(new EventDelegate(OnAdBtnClick));
    }

    void Start()
    {
        // From here on, coin changes and the rewarded-ad finish and close callbacks all end in
        // UpdatePanel, either directly or through the handlers below.
        GamePoorManager._instance.UpdateCoinEvent += UpdatePanel;
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += WatchAdClosed;
    }

    public void OnDamageUpClick()
    {
        // Only a payable cost upgrades, but the analytics event below is logged on every click,
        // paid or not.
        if(GamePoorManager._instance.CouldPay(GamePoorManager._instance.DamageUpCoser))
        {
            GamePoorManager._instance.DamageUp(true);
            // UpdatePanel reads DamageUpCoser after DamageUp has run, so the enabled state and the
            // cost label use the value it holds at that point.
            UpdatePanel(GamePoorManager._instance.DamageUpCoser);

            Player.ShowUpgradeEffect();
            UpdateParentPanel();
        }
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_DAMAGE, "damageup");
    }
    /// <summary>
    /// 引导调用
    /// </summary>
    public void OnGuideDamageUpClick()
    {
        // Unlike OnDamageUpClick, this path has no CouldPay check and logs no analytics event.
        // UpgradeGuideManager calls it from the tutorial upgrade button.
        GamePoorManager._instance.GuideDamageUp();
        UpdatePanel(GamePoorManager._instance.DamageUpCoser);

        Player.ShowUpgradeEffect();
        UpdateParentPanel();
    }

    public void UpdatePanel(int coser)
    {
        // There are three outcomes. Off the damage page, only the coin button shows. On the page,
        // an ad button that is already active stays untouched. Otherwise the ad button replaces
        // the coin button only when CanShowAdUpgradebtn is true and the ad is loaded.
        if (GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.DamagePanel)
        {
            bool rewardLoaded = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);

            //升级广告初始化失败
            if (!rewardLoaded)
            {
                // The reward key here is REWARD_UPGRADE_SPEED, the same key checked in
                // OnAdBtnClick and in both ad callbacks.
                watchAdUpgradeButton.gameObject.SetActive(false);
            }

            // When the ad button is already visible this whole block is skipped, so the coin
            // button stays hidden and its enabled state is not recomputed.
            if (!watchAdUpgradeButton.gameObject.activeInHierarchy)
            {   
                if (GamePoorManager._instance.CanShowAdUpgradebtn())
                {
                    // Logged each time the ad button could be offered, with the load result as
                    // "True" or "False".
                    NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_UPGRADE_REWARD, rewardLoaded.ToString());
                    //是否可以显示广告按钮
                    if (rewardLoaded)
                    {
                        watchAdUpgradeButton.gameObject.SetActive(true);
                        watchAdAnimator.SetBool("Shake", true);
                        damageUpButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        watchAdUpgradeButton.gameObject.SetActive(false);
                        damageUpButton.gameObject.SetActive(true);

                        if (GamePoorManager._instance.CouldPay(coser))
                        {
                            // The Shake animation, the enabled flag and the NGUI button state are
                            // set together. The same pattern repeats in the branches below.
                            shakeAnimator.SetBool("Shake", true);
                            damageUpButton.enabled = true;
                            damageUpButton.SetState(UIButtonColor.State.Normal, true);
                        }
                        else
                        {
                            shakeAnimator.SetBool("Shake", false);
                            damageUpButton.enabled = false;
                            damageUpButton.SetState(UIButtonColor.State.Disabled, true);
                        }
                    }
                }  
                else
                {
                    watchAdUpgradeButton.gameObject.SetActive(false);
                    damageUpButton.gameObject.SetActive(true);
                    if (GamePoorManager._instance.CouldPay(coser))
                    {
                        shakeAnimator.SetBool("Shake", true);
                        damageUpButton.enabled = true;
                        damageUpButton.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        shakeAnimator.SetBool("Shake", false);
                        damageUpButton.enabled = false;
                        damageUpButton.SetState(UIButtonColor.State.Disabled, true);
                    }
                }
            }
        }
        else
        {
            watchAdUpgradeButton.gameObject.SetActive(false);
            damageUpButton.gameObject.SetActive(true);
            if (GamePoorManager._instance.CouldPay(coser))
            {
                shakeAnimator.SetBool("Shake", true);
                damageUpButton.enabled = true;
                damageUpButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                shakeAnimator.SetBool("Shake", false);
                damageUpButton.enabled = false;
                damageUpButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }
       
        //更新数值的显示
        UpdatePanelText();
    }

    private void UpdatePanelText()
    {
        // BulletDamage is shown as a percent above 1. The truncated value is raised by exactly one
        // unless it is a multiple of 10, so 19 shows as 20 and 34 as 35.
        int damagePercent = (int)((GamePoorManager._instance.BulletDamage - 1) * 100);
        if (damagePercent % 10 != 0)
        {
            damagePercent++;
        }
        damageNumberLabel.text = damagePercent + "%";

        costLabel.text = GamePoorManager.GetNumberToString(GamePoorManager._instance.DamageUpCoser);
    }

    public void UpdatePanel()
    {
        UpdatePanel(GamePoorManager._instance.DamageUpCoser);
    }

    private void UpdateParentPanel()
    {
        // SendMessageUpwards calls OnGuidCheck on this object and its ancestors. With the default
        // options, Unity logs an error if no component handles it.
        SendMessageUpwards("OnGuidCheck");
        UpdateParentParticle();
    }

    public void OnAdBtnClick()
    {
        if(NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED))
        {
            // On iPhone the game is paused while the ad plays, and WatchAdClosed resumes it.
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_UPGRADE_REWARD_BTN, "click");

            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //停掉游戏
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
        else
        {
            // msgs[1] needs at least one comma in the message; a message without one throws
            // IndexOutOfRangeException.
            string[] msgs = msg.Split(',');
            if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED && GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.DamagePanel)
            {
                // The reward is granted only on Android and only while the damage page is open. On
                // other platforms this callback changes nothing.
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Invoke finds LateSpeedUpgrade by its name string, so renaming that method
                    // stops the delayed upgrade effect from playing.
                    Invoke("LateSpeedUpgrade", 0.5f);
                    GamePoorManager._instance.ClearStillLevel();
                    GamePoorManager._instance.DamageUp(false);
                    UpdatePanelText();
                    NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_AD_FINISH, msgs[1]);
                    watchAdUpgradeButton.gameObject.SetActive(false);
                    damageUpButton.gameObject.SetActive(true);
                    UpdatePanel();
                }
            }
        }
    }

    private void LateSpeedUpgrade()
    {
        Player.ShowUpgradeEffect();
    }

    public void WatchAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        else
        {
            // Any non-empty message reaches UpdatePanel below. Only the matching key restores the
            // coin button and, on iPhone, resumes the game paused in OnAdBtnClick.
            string[] msgs = msg.Split(',');
            if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED)
            {
                GamePoorManager._instance.ClearStillLevel();
                watchAdUpgradeButton.gameObject.SetActive(false);
                damageUpButton.gameObject.SetActive(true);
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    //开起游戏
                    GamePoorManager._instance.CancelPauseGame();
                }
            }
            UpdatePanel();
        }
    }

    public void UpdateParentParticle()
    {
        SendMessageUpwards("OnUpgradeHightLightStateUpdate");
    }

    public void HidenDamageUpBtn()
    {
        // UpgradeGuideManager's second guide calls this so that only the tutorial button can
        // upgrade. OnDamageGuidUpgradeClick brings the button back with ShowDamageUpBtn.
        damageUpButton.gameObject.SetActive(false);
    }

    public void ShowDamageUpBtn()
    {
        damageUpButton.gameObject.SetActive(true);
    }

    public PlayerController Player
    {
        set { player = value; }
        get
        {
            // The player is found by its tag on first use and then cached. Unity's null check also
            // treats a destroyed player as missing, so a fresh lookup happens in that case.
            if(player == null)
            {
                player = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_PLAYER).GetComponent<PlayerController>();
            }
            return player;
        }
    }
}
