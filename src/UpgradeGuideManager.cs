/*
 * Runs a tutorial overlay for the first speed and damage upgrades. ShowFirstUpgradeGuide or
 * ShowSecondUpgreadeGuide chooses which entry button and pointing hand are visible. Clicking that
 * entry opens the matching page through BattleUpgradePanelController and swaps in a tutorial
 * upgrade button. Clicking that button runs the guided upgrade on SpeedUpContro or
 * DamageUpController, closes the overlay, restores the real upgrade button and sets BattleManager
 * to CollectBossIcon.
 */
using UnityEngine;

public class UpgradeGuideManager : MonoBehaviour {

    /// <summary>
    /// These are assigned in the Inspector. Awake does not look them up, so a missing one throws
    /// only when its guide step runs.
    /// </summary>
    public SpeedUpContro speedUpContro;
    public BattleUpgradePanelController upgradePanelContro;
    public DamageUpController damageUpController;

    private BattleManager battleManager;

    private UIButton speedUpBtn;
    private UIButton damageUpBtn;
    private UIButton upgradeSpeedBtn;
    private UIButton upgradeDamageBtn;

    private GameObject upgradeHand;
    private GameObject damageBtnHand;
    private GameObject speedBtnHand;

    private EGuidePanel_Page ePanel_Page;

    private Color guideOneBtnColor = new Color(47/255f, 176/255f, 1);
    private Color guideTwoBtnColor = new Color(1,53/255f,43/255f);

	void Awake ()
    {
        speedUpBtn = transform.Find("Button-Speed").GetComponent<UIButton>();
        damageUpBtn = transform.Find("Button-Fire").GetComponent<UIButton>();
        upgradeSpeedBtn = transform.Find("Sprite-BottomBg/Container-SpeedUp/Button-UpGrade").GetComponent<UIButton>();
        // Both tutorial upgrade buttons sit under Container-SpeedUp. The single upgradeHand lives
        // under the speed button but is shown on both paths.
        upgradeDamageBtn = transform.Find("Sprite-BottomBg/Container-SpeedUp/Button-UpGradeDamage").GetComponent<UIButton>();

        damageBtnHand = transform.Find("Button-Fire/HandParent/Texture-HandLeft").gameObject;
        upgradeHand = transform.Find("Sprite-BottomBg/Container-SpeedUp/Button-UpGrade/HandParent/Texture-HandRight").gameObject;
        speedBtnHand = transform.Find("Button-Speed/HandParent/Texture-HandRight").gameObject;

        upgradeSpeedBtn.onClick.Add(new EventDelegate(OnSpeedGuidUpgradeClick));
        upgradeDamageBtn.onClick.Add(new EventDelegate(OnDamageGuidUpgradeClick));

        damageUpBtn.onClick.Add(new EventDelegate(OnDamageClick));
        speedUpBtn.onClick.Add(new EventDelegate(OnSpeedClick));

        // Needs an object with the battle controller tag. The upgrade handlers write their state
        // change to this BattleManager.
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
    }

    void Start()
    {
        // The overlay starts hidden and is shown only through ShowPanel.
        HidenPanel();
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    public void ShowPanel()
    {
        this.gameObject.SetActive(true);
    }

    public void HidenPanel()
    {
        this.gameObject.SetActive(false);
    }
     
    /// <summary>
    /// 加速升级系统引导
    /// </summary>
    private void OnSpeedGuidUpgradeClick()
    {
        // The steps run in this order: perform the guided upgrade, close the overlay, bring back
        // the regular speed button that ShowFirstUpgradeGuide hid, then leave the guide state.
        // CollectBossIcon is not one of the states in which CoinPanelContro pauses its hide timer.
        speedUpContro.OnGuideSpeedUpClick();
        HidenPanel();
        speedUpContro.ShowSpeedUpBtn();
        battleManager.GameState = EGameState.CollectBossIcon;
    }

    /// <summary>
    /// 伤害升级系统引导
    /// </summary>
    private void OnDamageGuidUpgradeClick()
    {
        damageUpController.OnGuideDamageUpClick();
        HidenPanel();
        damageUpController.ShowDamageUpBtn();
        battleManager.GameState = EGameState.CollectBossIcon;
    }

    private void OnDamageClick()
    {
        // The speed hand is not hidden here because ShowSecondUpgreadeGuide, which shows the fire
        // button, already hides it.
        upgradePanelContro.OnDamageUpClick();
        HidenDamageHand();
        HidenFireBtn();
        ShowUpgradeHand();
        ShowDamageUpgradeBtn();
    }

    private void OnSpeedClick()
    {
        // On an entry click, the matching page opens in the real upgrade panel, the entry button
        // and hands are removed, and the tutorial upgrade button appears with its hand.
        upgradePanelContro.OnSpeedUpClick();
        HidenDamageHand();
        HidenFireBtn();
        HidenSpeedHand();

        ShowUpgradeHand();
        ShowSpeedUpgradeBtn();
    }

    private void ShowUpgradeHand()
    {
        upgradeHand.gameObject.SetActive(true);
    }

    private void ShowDamageHand()
    {
        damageBtnHand.gameObject.SetActive(true);
    }

    private void ShowSpeedHand()
    {
        speedBtnHand.gameObject.SetActive(true);
    }

    private void HidenUpgradeHand()
    {
        upgradeHand.gameObject.SetActive(false);
    }

    private void HidenDamageHand()
    {
        damageBtnHand.gameObject.SetActive(false);
    }

    private void HidenSpeedHand()
    {
        speedBtnHand.gameObject.SetActive(false);
    }

    private void ShowSpeedUpgradeBtn()
    {
        upgradeSpeedBtn.gameObject.SetActive(true);
    }

    private void HidenSpeedUpgradeBtn()
    {
        upgradeSpeedBtn.gameObject.SetActive(false);
    }

    private void ShowDamageUpgradeBtn()
    {
        upgradeDamageBtn.gameObject.SetActive(true);
    }

    private void HidenDamageUpgradeBtn()
    {
        upgradeDamageBtn.gameObject.SetActive(false);
    }
    private void ShowFireBtn()
    {
        damageUpBtn.gameObject.SetActive(true);
    }

    private void HidenFireBtn()
    {
        damageUpBtn.gameObject.SetActive(false);
    }

    private void ShowSpeedBtn()
    {
        speedUpBtn.gameObject.SetActive(true);
    }

    private void HidenSpeedBtn()
    {
         speedUpBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示第一次的升级引导
    /// </summary>
    public void ShowFirstUpgradeGuide()
    {
        // Resets both tutorial upgrade buttons and their hand, and leaves only the speed entry
        // with its hand visible. SpeedUpContro's own button stays hidden until
        // OnSpeedGuidUpgradeClick restores it.
        HidenSpeedUpgradeBtn();
        HidenDamageUpgradeBtn();
        HidenUpgradeHand();

        ShowSpeedHand();
        ShowSpeedBtn();

        HidenFireBtn();
        HidenDamageHand();
        speedUpContro.HidenSpeedUpBtn();
    }
    /// <summary>
    /// 展示第二次的升级引导
    /// </summary>
    public void ShowSecondUpgreadeGuide()
    {
        // Mirrors the first guide for damage. Only the fire entry and its hand stay visible, and
        // DamageUpController's coin button waits for OnDamageGuidUpgradeClick.
        HidenSpeedUpgradeBtn();
        HidenDamageUpgradeBtn();
        HidenUpgradeHand();

        ShowFireBtn();
        ShowDamageHand();

        HidenSpeedBtn();
        HidenSpeedHand();
        damageUpController.HidenDamageUpBtn();
    }
}
