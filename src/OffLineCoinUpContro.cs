/*
 * Manages the offline-earnings upgrade. A label shows the current bonus percentage, a paid button
 * buys the next level, and a second button offers the upgrade for watching a REWARD_UPGRADE_SPEED
 * reward ad. UpdatePanel(int) chooses which button shows and whether the paid one is enabled. It
 * runs at Start, on coin changes through UpdateCoinEvent, after a purchase and after ad callbacks.
 * Ad results arrive through the shared helper events as comma-separated strings filtered on field
 * 1, and the finish handler also requires the current panel type to be OffLine.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OffLineCoinUpContro : MonoBehaviour
{

    /** 玩家脚本 */
    private PlayerController player;
    /** 离线收益增幅 */
    private UILabel offLineCoinDegreenLabel;
    /** 增加离线收益按钮 */
    private UIButton AddOffLineDegreenButton;
    /** 消耗金币*/
    private UILabel costLabel;
    /** 奖励按钮动画*/
    private Animator shakeAnimator;

    /** 看广告增幅按钮 */
    private UIButton watchAdUpgradeButton;
    /** 动画组件 */
    private Animator watchAdAnimator;   

    void Awake()
    {
        offLineCoinDegreenLabel = transform.Find("Label-OffLineCoinGainNumber").GetComponent<UILabel>();
        AddOffLineDegreenButton = transform.Find("Button-UpGrade").GetComponent<UIButton>();

               
        // The paid button's shake animator and its cost label both live on or under that button.
        shakeAnimator = AddOffLineDegreenButton.GetComponent<Animator>();
        costLabel = AddOffLineDegreenButton.GetComponentInChildren<UILabel>();

        AddOffLineDegreenButton.onClick.Add(new EventDelegate(OnOffLineUpBtnClick));

        ///特殊升级
        watchAdUpgradeButton = transform.Find("Button-AdUpdate").GetComponent<UIButton>();
        watchAdAnimator = watchAdUpgradeButton.GetComponent<Animator>();
        watchAdUpgradeButton.onClick.Add(new EventDelegate(OnAdBtnClick));
    }

    void Start()
    {
        // The panel is filled once with the current cost before subscribing, so it is correct
        // before the first coin change.
        UpdatePanel(GamePoorManager._instance.OffLineUpCoser);
        GamePoorManager._instance.UpdateCoinEvent += UpdatePanel;
       
        //激励广告视屏较完事件
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += WatchAdClosed;
    }

    void OnOffLineUpBtnClick()
    {
       
        // Only the upgrade depends on CouldPay; the analytics event below is logged on every
        // click, affordable or not.
        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.OffLineUpCoser))
        {
            // The paid path passes true to OffLineCoinGainUp, while the ad path passes false.
            GamePoorManager._instance.OffLineCoinGainUp(true);
            UpdatePanel(GamePoorManager._instance.OffLineUpCoser);
            Player.ShowUpgradeEffect();
            // After the new cost is shown, ancestors are told to refresh their highlight.
            UpdateParentParticle();
        }
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_OFFLINEDEGREEN, "offlinedegreen");
    }

    public void WatchAdFinished(string msg)
    {

        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        // Both the placement name and the OffLine panel type must match, so a finish event that
        // arrives while another panel is current grants nothing here.
        if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED && GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.OffLine)
        {
            // The upgrade effect is delayed half a second through Invoke by method name, while the
            // state changes below happen at once.
            Invoke("LateSpeedUpgrade",0.5f);

            GamePoorManager._instance.ClearStillLevel();
            GamePoorManager._instance.OffLineCoinGainUp(false);
            UpdatePanelText();
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_AD_FINISH, msgs[1]);
            watchAdUpgradeButton.gameObject.SetActive(false);
            AddOffLineDegreenButton.gameObject.SetActive(true);
            // With the ad button now inactive, UpdatePanel runs the choice again and can bring the
            // button back if CanShowAdUpgradebtn allows it and another ad is loaded.
            UpdatePanel();
        }   
    }

    /// <summary>
    /// 激励广告看完延时半秒播放特效（效果）
    /// </summary>
    void LateSpeedUpgrade()
    {
        //2.播放特效
        Player.ShowUpgradeEffect();
    }

    public void WatchAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        if (msgs[1] == NativePlantformCallHelper.REWARD_UPGRADE_SPEED)
        {
            // Closing the ad, watched or not, clears the still level and swaps back to the paid
            // button; no upgrade is granted here.
            GamePoorManager._instance.ClearStillLevel();
            watchAdUpgradeButton.gameObject.SetActive(false);
            AddOffLineDegreenButton.gameObject.SetActive(true);
            //处理游戏停止
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.CancelPauseGame();
            }

        }
        // This runs for every close message, including other placements, so the buttons are
        // re-evaluated after any reward ad closes.
        UpdatePanel();
    }

    /// <summary>
    /// 更新面板 自动检测显示状态
    /// </summary>
    /// <param name="coser">升级花费</param>
    public void UpdatePanel(int coser)
    {

        // 判断是否更新为双倍升级广告
        if (GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.OffLine)
        {
            // The load state is read once and reused both to hide the button and as the logged
            // value.
            bool stateShow = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            
            if (!stateShow)
            {
                watchAdUpgradeButton.gameObject.SetActive(false);
            }

            //判断广告按钮 动画循环一次 ！！！ 一次
            if (!watchAdUpgradeButton.gameObject.activeInHierarchy)
            {
                // This branch is reached only when the ad button is not active. If it is already
                // active, none of the button changes below happen, so its shake is set once rather
                // than on every coin change.
                if (GamePoorManager._instance.CanShowAdUpgradebtn())
                {
                    NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_UPGRADE_REWARD, stateShow.ToString());
                    if (stateShow)
                    {
                        watchAdUpgradeButton.gameObject.SetActive(true);
                        watchAdAnimator.SetBool("Shake", true);
                        AddOffLineDegreenButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        watchAdUpgradeButton.gameObject.SetActive(false);
                        AddOffLineDegreenButton.gameObject.SetActive(true);
                        //判断能不能付费
                        if (GamePoorManager._instance.CouldPay(coser))
                        {
                            // Affordability sets three things together: the shake, the button's
                            // enabled flag and its Normal or Disabled visual state.
                            shakeAnimator.SetBool("Shake", true);
                            AddOffLineDegreenButton.enabled = true;
                            AddOffLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
                        }
                        else
                        {
                            shakeAnimator.SetBool("Shake", false);
                            AddOffLineDegreenButton.enabled = false;
                            AddOffLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
                        }
                    }                  
                }
                else
                {
                    // When CanShowAdUpgradebtn refuses, the paid button is shown under the same
                    // affordability rule.
                    watchAdUpgradeButton.gameObject.SetActive(false);
                    AddOffLineDegreenButton.gameObject.SetActive(true);
                    //判断能不能付费
                    if (GamePoorManager._instance.CouldPay(coser))
                    {
                        shakeAnimator.SetBool("Shake", true);
                        AddOffLineDegreenButton.enabled = true;
                        AddOffLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        shakeAnimator.SetBool("Shake", false);
                        AddOffLineDegreenButton.enabled = false;
                        AddOffLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
                    }
                }

            }

           
            
        }
        else
        {
            //完全未展示
            watchAdUpgradeButton.gameObject.SetActive(false);
            // For any other panel type, the ad offer is hidden and only the paid button is shown.
            AddOffLineDegreenButton.gameObject.SetActive(true);
            //判断能不能付费
            if (GamePoorManager._instance.CouldPay(coser))
            {
                shakeAnimator.SetBool("Shake", true); 
                AddOffLineDegreenButton.enabled = true;
                AddOffLineDegreenButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                shakeAnimator.SetBool("Shake", false);
                AddOffLineDegreenButton.enabled = false;
                AddOffLineDegreenButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }

        // The texts are refreshed on every path, whichever buttons were chosen.
        UpdatePanelText();
    }

    void UpdatePanelText()
    {
        // The gain factor minus 1 becomes a percentage truncated to an int, and a result that is
        // not a multiple of ten is raised by one. A product of 19.99… casts to 19 and shows 20%,
        // while a product of exactly 25 shows 26%.
        int offlineCoinPercent = (int)((GamePoorManager._instance.OffLineCoinGainDegreen - 1) * 100);
        if (offlineCoinPercent % 10 != 0)
        {
            offlineCoinPercent++;
        }
        offLineCoinDegreenLabel.text = offlineCoinPercent + "%";
        // The cost text reads OffLineUpCoser directly rather than the coser argument.
        costLabel.text = GamePoorManager.GetNumberToString(GamePoorManager._instance.OffLineUpCoser);
    }
   
    

    public void UpdatePanel()
    {
        UpdatePanel(GamePoorManager._instance.OffLineUpCoser);
        UpdateParentParticle();
    }

    /// <summary>
    /// 通知父类更新特效
    /// </summary>
    public void UpdateParentParticle()
    {
        // SendMessageUpwards calls OnUpgradeHightLightStateUpdate on scripts of this object and
        // each of its ancestors.
        SendMessageUpwards("OnUpgradeHightLightStateUpdate");
    }

    /// <summary>
    /// 播放奖励广告
    /// </summary>
    public void OnAdBtnClick()
    {
        bool states = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
        // When the ad is not loaded the click does nothing, and no load is requested here.
        if (states)
        {
            //调用奖励广告
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_UPGRADE_REWARD_BTN, "click");
            // On iPhone the game pauses during the ad, and WatchAdClosed cancels the pause.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.PauseGame();
            }
        }
    }
    
    #region Getter and Setter

    /** 获取玩家控制器 */
    public PlayerController Player
    {
        get
        {
            // The player is found by tag on first access and cached; assigning through the setter
            // replaces the cached reference.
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
    #endregion
 }
