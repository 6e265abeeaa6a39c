/*
 * Drives the top menu bar: Awake finds the child buttons and sprites by name and wires their click
 * handlers, and Start sets the vibrate and sound button sprites from the flags stored on
 * GamePoorManager and shows the crown. The vibrate, sound, language and background items stay
 * hidden until the setting button toggles them. The car, theme and language buttons open the
 * panels assigned in the inspector. MoveIn, HidenMoveIn and MoveOut slide the whole bar by playing
 * its TweenPosition backward or forward.
 */
using UnityEngine;

public class MainUpperUIController : MonoBehaviour
{
    //业务类控制
    public CarPoolPanelContro carPoolPanel;
    public BackThemsPoolContro backThemsPoolContro;
    public LanguageSettingPanel langSettingPanel;

    TweenPosition moveTween;
    //震动
    UIButton vebratingBtn;
    //关
    UIButton soundBtn;
    UIButton settingBtn;
    UIButton carBtn;
    UIButton backThemsBtn;
    UIButton languageBtn;
    UIButton reSetBuyBtn;

    UIButton bossIconBtn;

    UISprite backSprite;
    UISprite logoSprite;
    //皇冠并且带有胜场
    UISprite crownSprite;
    UILabel bestScoreLabel;

    //设置标识
    bool isShowSettingItems;

    private void Awake()
    {
        // Each of these child names must exist under this transform, because Find returns null for
        // a missing child and the GetComponent call on it then throws.
        settingBtn = transform.Find("Button-Setting").GetComponent<UIButton>();
        carBtn = transform.Find("Button-Car").GetComponent<UIButton>();
        backThemsBtn = transform.Find("Button-BackThems").GetComponent<UIButton>();
        vebratingBtn = transform.Find("Button-NoVabreting").GetComponent<UIButton>();
        soundBtn = transform.Find("Button-SoundOff").GetComponent<UIButton>();
        languageBtn = transform.Find("Button-Language").GetComponent<UIButton>();
        reSetBuyBtn = transform.Find("Button-ResetBuy").GetComponent<UIButton>();
        bossIconBtn = transform.Find("Button-BossIcon").GetComponent<UIButton>();

        logoSprite = transform.Find("Sprite-Logo").GetComponent<UISprite>();
        crownSprite = transform.Find("Sprite-Crown").GetComponent<UISprite>();
        // The score label is the first UILabel under the crown sprite, so the crown and its label
        // are always shown or hidden together.
        bestScoreLabel = crownSprite.GetComponentInChildren<UILabel>();

        backSprite = transform.Find("Sprite-Back").GetComponent<UISprite>();


        moveTween = GetComponent<TweenPosition>();

        settingBtn.onClick.Add(new EventDelegate(OnSettingBtnClick));
        vebratingBtn.onClick.Add(new EventDelegate(OnVebratingBtnClick));
        soundBtn.onClick.Add(new EventDelegate(OnSoundOnBtnClick));
        carBtn.onClick.Add(new EventDelegate(OnCarPoolClick));
        backThemsBtn.onClick.Add(new EventDelegate(OnThemsPoolClick));
        languageBtn.onClick.Add(new EventDelegate(OnLanguageClick));
        bossIconBtn.onClick.Add(new EventDelegate(OnBossIconClick));


        // The flag still holds its default false here, so the settings items and their background
        // start hidden.
        vebratingBtn.gameObject.SetActive(isShowSettingItems);
        soundBtn.gameObject.SetActive(isShowSettingItems);
        languageBtn.gameObject.SetActive(isShowSettingItems);
        reSetBuyBtn.gameObject.SetActive(isShowSettingItems);
        backSprite.gameObject.SetActive(isShowSettingItems);

    }

    private void Start()
    {
        InitBtnsSprite();
        FlushCrown();
    }

    /// <summary>
    /// 刷新皇冠
    /// </summary>
    public void FlushCrown()
    {
        // A best score of zero or less counts as no score yet, so the crown stays hidden and the
        // logo is left as it is; a best score of 12 shows the crown and logo and sets the label to
        // "12".
        if (GamePoorManager._instance.BestScore <= 0)
        {
            HidenCrown();
        }
        else
        {
            ShowCrown();
            ShowLogo();
            bestScoreLabel.text = GamePoorManager._instance.BestScore.ToString();
        }
    }

    private void HidenCrown()
    {
        crownSprite.gameObject.SetActive(false);
        bestScoreLabel.gameObject.SetActive(false);
    }

    private void ShowCrown()
    {
        crownSprite.gameObject.SetActive(true);
        bestScoreLabel.gameObject.SetActive(true);
    }

    private void HidenLogo()
    {
        logoSprite.gameObject.SetActive(false);
    }

    private void ShowLogo()
    {
        logoSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// 切换设置项显示
    /// </summary>
    private void OnSettingBtnClick()
    {
        // Each click flips the flag and applies it to the items, so an even number of clicks hides
        // them again.
        isShowSettingItems = !isShowSettingItems;
        vebratingBtn.gameObject.SetActive(isShowSettingItems);
        soundBtn.gameObject.SetActive(isShowSettingItems);
        languageBtn.gameObject.SetActive(isShowSettingItems);
        backSprite.gameObject.SetActive(isShowSettingItems);
    }

    private void OnVebratingBtnClick()
    {
        int useVebrating = GamePoorManager._instance.UseVebrating;
        // Zero means vibration is off; switching it on also fires one vibration through the native
        // helper as feedback.
        if (useVebrating == 0)
        {
            GamePoorManager._instance.UseVebrating = 1;
            vebratingBtn.normalSprite = "MAIN_ui_wave";
            NativePlantformCallHelper._instance.CallVibrating(GamePoorManager.USE_VIBRATE);
        }
        else
        {
            GamePoorManager._instance.UseVebrating = 0;
            vebratingBtn.normalSprite = "MAIN_ui_wave_b";
        }
    }

    private void InitBtnsSprite()
    {
        // Uses the same flag-to-sprite pairs as the two click handlers, so the icons match the
        // stored settings when the menu first appears.
        int useVebrating = GamePoorManager._instance.UseVebrating;
        if (useVebrating == 0)
        {
            vebratingBtn.normalSprite = "MAIN_ui_wave_b";
        }
        else
        {
            vebratingBtn.normalSprite = "MAIN_ui_wave";
        }

        int soundOn = GamePoorManager._instance.SoundOn;
        if (soundOn == 0)
        {
            soundBtn.normalSprite = "MAIN_ui_voice";
        }
        else
        {
            soundBtn.normalSprite = "MAIN_ui_voice_b";

        }
    }

    /// <summary>
    /// 处理音量开关
    /// </summary>
    private void OnSoundOnBtnClick()
    {
        int soundOn = GamePoorManager._instance.SoundOn;
        // Zero means sound is off; switching it on sets the flag to 1 and starts the "bgm"
        // background track, and switching it off stops it.
        if (soundOn == 0)
        {
            GamePoorManager._instance.SoundOn = 1;
            soundBtn.normalSprite = "MAIN_ui_voice_b";
            AudioManager.Instance.PlayBgSound("bgm");
        }
        else
        {
            GamePoorManager._instance.SoundOn = 0;
            soundBtn.normalSprite = "MAIN_ui_voice";
            AudioManager.Instance.StopBgSound();
        }
    }

    private void OnCarPoolClick()
    {
        carPoolPanel.ShowPanel();
    }

    private void OnBackPoolClick()
    {
        carPoolPanel.ShowPanel();
    }

    private void OnThemsPoolClick()
    {
        backThemsPoolContro.ShowPanel();
    }

    private void OnLanguageClick()
    {
        langSettingPanel.ShowPanel();
    }

    private void OnBossIconClick()
    {
    }

    /// <summary>
    /// Refreshes the crown before the tween runs in reverse, so the bar slides back in showing the
    /// current best score.
    /// </summary>
    public void MoveIn()
    {
        FlushCrown();
        moveTween.PlayReverse();

    }

    /// <summary>
    /// Hides the crown and logo without reading the score, so the bar slides in without them until
    /// FlushCrown or MoveIn shows them again.
    /// </summary>
    public void HidenMoveIn()
    {
        HidenCrown();
        HidenLogo();
        moveTween.PlayReverse();
    }

    /// <summary>
    /// Plays the tween forward, the opposite direction to MoveIn and HidenMoveIn.
    /// </summary>
    public void MoveOut()
    {
        moveTween.PlayForward();
    }

}
