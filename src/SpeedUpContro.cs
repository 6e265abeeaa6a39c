/*
 * Drives the fire-speed upgrade widget: it caches its child label, buttons and animators in Awake,
 * then repaints from GamePoorManager's current speed-up cost on Start and on every coin update. A
 * paid upgrade runs through OnSpeedUpClick. A rewarded-ad upgrade starts in OnAdBtnClick, and the
 * native helper's finish or close events bring control back to WatchAdFinished or WatchAdClosed.
 * Those handlers swap the ad button back to the normal button and repaint. UpdatePanel is the
 * single place that decides which of the two buttons is visible and whether the normal one is
 * clickable. Start relies on Awake having already cached the components it uses.
 */
using System;
using UnityEngine;

public class SpeedUpContro : MonoBehaviour
{
    private PlayerController player;
    /// <summary>
    /// Lazily resolves the player by tag on first read and keeps it, so the tag search runs again
    /// only after the cached reference becomes null; the setter lets a caller inject it directly.
    /// </summary>
    public PlayerController Player
    {
        set { player = value; }
        get {
            if (player == null)
            {
                player = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_PLAYER).GetComponent<PlayerController>();
            }

            return player;
        }
    }

    private UILabel speedNumberLabel;

    private UIButton speedUpButton;

    private UIButton watchAdUpgradeButton;
    private Animator watchAdAnimator;

    private UILabel costLabel;

    private Animator shakeAnimator;

    private I2.Loc.LocalizationParamsManager localizationParamsManager;

    /// <summary>
    /// Requires the children "Label-FireSpeedNumber", "Button-UpGrade" and "Button-AdUpdate" to
    /// exist, because each Find result is dereferenced at once.
    /// </summary>
    void Awake()
    {
        speedNumberLabel = transform.Find("Label-FireSpeedNumber").GetComponent<UILabel>();
        // The parameter manager sits on the speed label and receives the "fire" value in
        // UpdatePanelText.
        localizationParamsManager = speedNumberLabel.GetComponent<I2.Loc.LocalizationParamsManager>();

        speedUpButton = transform.Find("Button-UpGrade").GetComponent<UIButton>();
      
        watchAdUpgradeButton = transform.Find("Button-AdUpdate").GetComponent<UIButton>();
        watchAdAnimator = watchAdUpgradeButton.GetComponent<Animator>();
        watchAdUpgradeButton.onClick.Add(new EventDelegate(OnAdBtnClick));

        // The "Shake" bool on this animator is set true whenever the normal button is affordable
        // and false otherwise, as a visual cue.
        shakeAnimator = speedUpButton.GetComponent<Animator>();
        // The first UILabel under the speed button is the one that shows the formatted cost.
        costLabel = speedUpButton.GetComponentInChildren<UILabel>();

        speedUpButton.onClick.Add(new EventDelegate(OnSpeedUpClick));
    }

    // Start is called before the first frame update
    void Start()
    {
        // First paint uses the current cost, so the label and button state are right before any
        // coin event arrives.
        UpdatePanel(GamePoorManager._instance.SpeedUpCoser);

        // The int overload is subscribed, so each coin update repaints using the int the event
        // passes as the cost.
        GamePoorManager._instance.UpdateCoinEvent += UpdatePanel;

        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += WatchAdClosed;
    }

    public void OnSpeedUpClick()
    {
        // The price is checked against the current cost before anything changes; on failure the
        // button is greyed and disabled instead.
        if(GamePoorManager._instance.CouldPay(GamePoorManager._instance.SpeedUpCoser))
        {
            GamePoorManager._instance.SpeedUp(true);
            // The cost is read again after SpeedUp, so the label shows the price of the next
            // level, not the one just bought.
            UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
            Player.ShowUpgradeEffect();
            UpdateParentPanel();
        }
        else
        {
            shakeAnimator.SetBool("Shake", false);
            speedUpButton.enabled = false;
            speedUpButton.SetState(UIButtonColor.State.Disabled, true);
        }

        // Logged on both branches, so unaffordable taps are counted too.
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_SPEED, "speedup");
    }

    /// <summary>
    /// Tutorial path: unlike OnSpeedUpClick there is no CouldPay check, and the upgrade goes
    /// through GuideSpeedUp.
    /// </summary>
    public void OnGuideSpeedUpClick()
    {
        GamePoorManager._instance.GuideSpeedUp();
        UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
        Player.ShowUpgradeEffect();
        UpdateParentPanel();
    }

    /// <summary>
    /// The message is comma-separated and its second field is the ad code id; for "a,b" the code id
    /// is "b".
    /// </summary>
    public void WatchAdFinished(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }

        string[] args = msg.Split(',');
        string codeId = args[1];
        // Applies the reward only on Android and only while the speed panel is the current panel;
        // other codes are ignored here.
        if (codeId == NativePlantformCallHelper.REWARD_UPGRADE_SPEED && Application.platform == RuntimePlatform.Android && GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.SpeedPanel)
        {
            // Invoked by method name after 0.5 seconds, so renaming LateSpeedUpgrade silently
            // stops the delayed effect.
            Invoke("LateSpeedUpgrade", 0.5f);
            GamePoorManager._instance.ClearStillLevel();

            // The ad path passes false where the paid click passes true.
            GamePoorManager._instance.SpeedUp(false);

            UpdatePanelText(GamePoorManager._instance.SpeedUpCoser);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_UPGRADE_AD_FINISH,codeId);

            // Swapping back to the normal button before UpdatePanel lets UpdatePanel re-evaluate,
            // since it only reconsiders the ad button while that button is inactive.
            watchAdUpgradeButton.gameObject.SetActive(false);
            speedUpButton.gameObject.SetActive(true);

            UpdatePanel();
        }
    }

    void LateSpeedUpgrade()
    {
        Player.ShowUpgradeEffect();
    }

    /// <summary>
    /// Runs for any closed ad; the button swap and the iOS resume happen only for the speed-upgrade
    /// code, but the repaint at the end runs for every non-empty message.
    /// </summary>
    public void WatchAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }

        string[] args = msg.Split(',');
        string codeId = args[1];
        if (codeId == NativePlantformCallHelper.REWARD_UPGRADE_SPEED)
        {
            GamePoorManager._instance.ClearStillLevel();

            watchAdUpgradeButton.gameObject.SetActive(false);
            speedUpButton.gameObject.SetActive(true);

            // Pairs with the pause in OnAdBtnClick, which also happens only on iPhone.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.CancelPauseGame();
            }
        }

        UpdatePanel();
    }

    /// <summary>
    /// Outside the speed panel the ad button is always hidden. Inside it, the ad button is hidden
    /// when no ad is loaded, and an already visible ad button is left untouched. Otherwise the ad
    /// button is shown only if CanShowAdUpgradebtn and the ad are both ready. In every other case
    /// the normal button is shown and enabled only when CouldPay(coser) is true. Example: speed
    /// panel, ad loaded, ad button hidden, CanShow true leads to the ad button shaking and the
    /// normal button being hidden.
    /// </summary>
    public void UpdatePanel(int coser)
    {
        UpdatePanelText(coser);

        if(GamePoorManager._instance.CurrentPanelType == ECurrentShpwPanel_Type.SpeedPanel)
        {
            bool adLoaded = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);

            if (!adLoaded)
            {
                watchAdUpgradeButton.gameObject.SetActive(false);
            }

            // activeInHierarchy is also false when a parent is inactive, so this branch runs
            // whenever the widget is hidden as a whole.
            if (!watchAdUpgradeButton.gameObject.activeInHierarchy)
            {
                if (GamePoorManager._instance.CanShowAdUpgradebtn())
                {
                    // Logged on every repaint that reaches this point, with "True" or "False" for
                    // whether the ad was loaded.
                    NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_UPGRADE_REWARD, adLoaded.ToString());
                    if(adLoaded)
                    {
                        watchAdUpgradeButton.gameObject.SetActive(true);
                        watchAdAnimator.SetBool("Shake", true);
                        speedUpButton.gameObject.SetActive(false);
                    }else
                    {
                        watchAdUpgradeButton.gameObject.SetActive(false);
                        speedUpButton.gameObject.SetActive(true);
                        if (GamePoorManager._instance.CouldPay(coser))
                        {
                            shakeAnimator.SetBool("Shake", true);
                            speedUpButton.enabled = true;
                            speedUpButton.SetState(UIButtonColor.State.Normal, true);
                        }
                        else
                        {
                            shakeAnimator.SetBool("Shake", false);
                            speedUpButton.enabled = false;
                            speedUpButton.SetState(UIButtonColor.State.Disabled, true);
                        }
                    }
                }
                else
                {
                    watchAdUpgradeButton.gameObject.SetActive(false);
                    speedUpButton.gameObject.SetActive(true);
                    if (GamePoorManager._instance.CouldPay(coser))
                    {
                        shakeAnimator.SetBool("Shake", true);
                        speedUpButton.enabled = true;
                        speedUpButton.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        shakeAnimator.SetBool("Shake", false);
                        speedUpButton.enabled = false;
                        speedUpButton.SetState(UIButtonColor.State.Disabled, true);
                    }
                }
            }
        }else
        {
            watchAdUpgradeButton.gameObject.SetActive(false);
            speedUpButton.gameObject.SetActive(true);
            if (GamePoorManager._instance.CouldPay(coser))
            {
                shakeAnimator.SetBool("Shake", true);
                speedUpButton.enabled = true;
                speedUpButton.SetState(UIButtonColor.State.Normal, true);
            }
            else
            {
                shakeAnimator.SetBool("Shake", false);
                speedUpButton.enabled = false;
                speedUpButton.SetState(UIButtonColor.State.Disabled, true);
            }
        }
    }

    /// <summary>
    /// Refreshes only the text, leaving button visibility and state as they are.
    /// </summary>
    void UpdatePanelText(int coser)
    {
        localizationParamsManager.SetParameterValue("fire",GamePoorManager._instance.BulletNumberPerSecond.ToString(),true);
        costLabel.text = GamePoorManager.GetNumberToString(coser);
    }

    /// <summary>
    /// Uses the live cost; the ad callbacks rely on this overload.
    /// </summary>
    public void UpdatePanel()
    {
        UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
    }

    public void UpdateParentPanel()
    {
        // SendMessageUpwards reaches this object and its ancestors; with default options Unity
        // reports an error when no receiver has the method.
        SendMessageUpwards("OnGuidCheck");
        UpdateParentParticle();
    }

    public void UpdateParentParticle()
    {
        SendMessageUpwards("OnUpgradeHightLightStateUpdate");
    }

    public void OnAdBtnClick()
    {
        // Does nothing if the ad is not loaded yet, so a tap before loading is ignored.
        if(NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_UPGRADE_SPEED))
        {
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_UPGRADE_SPEED);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_UPGRADE_REWARD_BTN,"click");
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The game is resumed in WatchAdClosed.
                GamePoorManager._instance.PauseGame();
            }
        }
    }

    /// <summary>
    /// UpdatePanel can make the button visible again on its next run.
    /// </summary>
    public void HidenSpeedUpBtn()
    {
        speedUpButton.gameObject.SetActive(false);
    }

    public void ShowSpeedUpBtn()
    {
        speedUpButton.gameObject.SetActive(true);
    }
}
