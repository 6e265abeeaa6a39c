/*
 * Shows coins earned while the game was closed. ShowPanel stores the amount, slides the panel in
 * and disables the collider on the object tagged Input, which blocks play input. Collecting grants
 * the stored amount. The double button plays a REWARD_OFFLINE_DOUBLE reward ad, and when the
 * helper's finish event names that placement, twice the amount is granted. Both grant paths call
 * SaveTime and then HidenPanel, which resets the stored amount and re-enables input, so the grant
 * must come before the hide.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


public class OffLineCoinShowPanel : MonoBehaviour
{
    /** 动画组件 */
    private TweenPosition moveTween;
    /** 离线获得金币值 label*/
    private UILabel coinNumberLabel;
    /** 收集按钮 */
    private UIButton collectBtn;
    /** 双倍按钮 */
    private UIButton doubleWatchAdBtn;
    /** 金币值 */
    private int mCoinNumber;
    /** 等待拾取物点击框 */
    private BoxCollider2D inputBoxCollider; 
    /**震动动画*/
    private Animator shakeAnim;
    /** 获得金币动画*/
    public ParticleController gainCoinParticle;

    void Awake()
    {
        coinNumberLabel = transform.Find("Sprite-OffLineCoinBg/Label-OffLineCoin").GetComponent<UILabel>();
        collectBtn = transform.Find("Sprite-OffLineCoinBg/Button-Collection").GetComponent<UIButton>();
        doubleWatchAdBtn = transform.Find("Sprite-OffLineCoinBg/Button-Double").GetComponent<UIButton>();
        // The input collider is looked up by tag; if no object carries that tag, GetComponent is
        // called on null and throws.
        inputBoxCollider = GameObject.FindGameObjectWithTag("Input").GetComponent<BoxCollider2D>();
        moveTween = GetComponent<TweenPosition>();

        collectBtn.onClick.Add(new EventDelegate(OnCollectClick));
        doubleWatchAdBtn.onClick.Add(new EventDelegate(OnDoubleWatchClick));
        shakeAnim = doubleWatchAdBtn.GetComponent<Animator>();
    }

    void Start()
    {
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += DoubleAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += DoubleAdClosed;
    }


    /// <summary>
    /// 展示离线金币
    /// </summary>
    public void ShowPanel(int coinNumber)
    {
        //标题 背景一起显示
        moveTween.enabled = true;
        moveTween.PlayForward();
        // mCoinNumber holds the pending amount until HidenPanel resets it to 0; both grant paths
        // read it.
        mCoinNumber = coinNumber;

        //禁用输入 
        inputBoxCollider.enabled = false;
        coinNumberLabel.text = GamePoorManager.GetNumberToString(coinNumber);

        bool states = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE);

        if (states)
        {
            doubleWatchAdBtn.gameObject.SetActive(true);
            // The double button and its shake appear only when the reward ad is already loaded;
            // otherwise the button stays hidden for this showing.
            shakeAnim.SetBool("Shake", true);
        }
        else
        {
            doubleWatchAdBtn.gameObject.SetActive(false);
        }
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_WILL_SHOW_OFFLINE_REWARD, states.ToString());
    }
    
    /// <summary>
    /// 隐藏
    /// </summary>
    public void HidenPanel()
    {
        moveTween.PlayReverse();
        // The coin particle plays on each hide, including after the doubled grant.
        gainCoinParticle.ShowEffect();
        mCoinNumber = 0;
        //禁用输入 
        inputBoxCollider.enabled = true;
    }
 
    
    /// <summary>
    /// 点击收集
    /// </summary>
    public void OnCollectClick()
    {
        Debug.Log("AndroidCallHelper._instance.CallShowInstatialAd");
        AudioManager.Instance.PlayNormalSound("reward_coin");
        // Coins are added before HidenPanel sets mCoinNumber to 0; swapping these steps would
        // grant nothing.
        GamePoorManager._instance.AddCoin(mCoinNumber);
        GamePoorManager._instance.SaveTime();
        HidenPanel();
    }

    /// <summary>
    /// 点击双倍事件
    /// </summary>
    public void OnDoubleWatchClick()
    {
        bool states = NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE);
        if (states)
        {
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE);
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_CLICK_OFFLINE_REWARD_BTN, "click");
            // On iPhone the game is paused while the ad plays, and DoubleAdClosed lifts the pause.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.PauseGame();
            }
        }
        else
        {
            // If the ad is not loaded, the click only requests a load and the panel stays open.
            NativePlantformCallHelper._instance.CallLoadRewardAd(NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE);
        }
    }

    #region  监听方法
    public void DoubleAdFinished(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        if (msgs[1] == NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE)
        {
            Debug.Log("激励视屏关闭 ");
            //设置计时器为0根据离线小时数重置新计时器
            GamePoorManager._instance.AddCoin(mCoinNumber * 2);
            GamePoorManager._instance.SaveTime();
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_OFFLINE_AD_FINISH, msgs[1]);
            HidenPanel();
            AudioManager.Instance.PlayNormalSound("reward_coin");
        }
    }

    public void DoubleAdClosed(string msg)
    {
      
       
        if (msg == string.Empty)
        {
            Debug.Log("离线双倍金币激励视屏关闭返回值为空");
            return;
        }
        string[] msgs = msg.Split(',');
        if (msgs[1] == NativePlantformCallHelper.REWARD_OFFLINE_DOUBLE)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GamePoorManager._instance.CancelPauseGame();
            }
            // Closing the ad hides the double button but leaves the panel open, so the player can
            // still collect the single amount.
            doubleWatchAdBtn.gameObject.SetActive(false);
        }
    }
    #endregion
}
