/*
 * Runs the bottom upgrade panel of the battle screen. Four buttons each open one of four upgrade
 * sub-panels and recolour the shared background, separator line, logo and best-score label from
 * parallel colour arrays. Awake finds the buttons and sub-panel controllers by child path and
 * records each button texture's starting depth and material, which the later calls restore, so
 * Awake must run before any click handler. Start refreshes every sub-panel and the button lock and
 * glow states, then reopens the sub-panel saved in GamePoorManager's CurrentPanelType. MoveOut and
 * MoveIn slide the whole panel with a TweenPosition, and MoveIn refreshes the contents again.
 */
using DG.Tweening;
using UnityEngine;

public class BattleUpgradePanelController : MonoBehaviour {

    /// <summary>
    /// Swapped onto a button's UITexture when its upgrade cost can be paid; for the damage, online
    /// and offline buttons the button must also be enabled.
    /// </summary>
    public Material highLighMaterial;

    public UISprite logoSprite;
    public UILabel bestSocreText;


    private TweenPosition moveTween;

    private UIButton speedUpBtn;
    private UIButton damageUpBtn;
    private UIButton onLineCoinGainDegreenBtn;
    private UIButton offLineCoinGainDegreenBtn;

    private SpeedUpContro speedUpContro;
    private DamageUpController damageUpController;
    private OnLineCoinUpContro onLineCoinUpContro;
    private OffLineCoinUpContro offLineCoinUpContro;

    private UISprite spriteLine;
    private UISprite spriteBg;

    private BattleManager battleManager;


    //节点对应的颜色
    private float[] COLOR_R = new float[] { 95/255f, 1f, 1f ,141/255f};
    /// <summary>
    /// Index 0 to 3 follows speed, damage, online coin and offline coin; the R, G and B arrays at
    /// one index together tint the background, the logo and the best-score label.
    /// </summary>
    private float[] COLOR_G = new float[] { 195/255f, 102/255f, 189/255f, 1f };
    private float[] COLOR_B = new float[] { 1f, 95 / 255f, 95 / 255f, 95 / 255f };

    /// <summary>
    /// The COLOR_L_* values at the same index tint only the separator line.
    /// </summary>
    private float[] COLOR_L_R = new float[] { 21/255f, 21 / 255f, 82 / 255f, 39 / 255f };
    private float[] COLOR_L_G = new float[] { 59/255f, 24 / 255f, 57 / 255f, 82 / 255f };
    private float[] COLOR_L_B = new float[] { 82/255f, 21 / 255f, 21 / 255f, 21 / 255f };

    /// <summary>
    /// Designer-set depths of the four button textures, captured in Awake so SetNomalorder can undo
    /// the raise that SetTargetOrder applies to the chosen button.
    /// </summary>
    private int[] order = new int[4];
    /// <summary>
    /// Original button materials in the same index order, put back whenever a cost can't be paid.
    /// </summary>
    private Material[] beginMaterals = new Material[4];
    /// <summary>
    /// Depth given to the selected button's texture; it lands above the other buttons only while
    /// their captured depths are below 30.
    /// </summary>
    private int targetorder = 30;


    private void Awake()
    {
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();

        // Sub-panel controllers live under Sprite-BottomBg; if a path doesn't match, Find returns
        // null and the GetComponent call throws here in Awake.
        speedUpContro = transform.Find("Sprite-BottomBg/Container-SpeedUp").GetComponent<SpeedUpContro>();
        damageUpController = transform.Find("Sprite-BottomBg/Container-DamageUp").GetComponent<DamageUpController>();
        onLineCoinUpContro = transform.Find("Sprite-BottomBg/Container-OnLineCoinUp").GetComponent<OnLineCoinUpContro>();
        offLineCoinUpContro = transform.Find("Sprite-BottomBg/Container-OffLineCoinUp").GetComponent<OffLineCoinUpContro>();


        // The buttons call the private handlers directly; the public OnSpeedUpClick and
        // OnDamageUpClick wrappers exist for the parent settings panel.
        speedUpBtn = transform.Find("Button-Speed").GetComponent<UIButton>();
        speedUpBtn.onClick.Add(new EventDelegate(SpeedUpClick));
        

        damageUpBtn = transform.Find("Button-Fire").GetComponent<UIButton>();
        damageUpBtn.onClick.Add(new EventDelegate(DamageUpClick));

        onLineCoinGainDegreenBtn = transform.Find("Button-OnlineMoney").GetComponent<UIButton>();
        onLineCoinGainDegreenBtn.onClick.Add(new EventDelegate(OnLineCoinGainClick));

        offLineCoinGainDegreenBtn = transform.Find("Button-OfflineMoney").GetComponent<UIButton>();
        offLineCoinGainDegreenBtn.onClick.Add(new EventDelegate(OffLineCoinGainClick));

        //设置颜色和线
        spriteLine = transform.Find("Sprite-BottomBg/Sprite-Line").GetComponent<UISprite>();
        spriteBg = transform.Find("Sprite-BottomBg").GetComponent<UISprite>();

        //特殊处理order, 与图片名称和位置的初始化结构有关
        order[0] = speedUpBtn.GetComponent<UITexture>().depth;
        order[1] = damageUpBtn.GetComponent<UITexture>().depth;
        order[2] = onLineCoinGainDegreenBtn.GetComponent<UITexture>().depth;
        order[3] = offLineCoinGainDegreenBtn.GetComponent<UITexture>().depth;

        beginMaterals[0] = speedUpBtn.GetComponent<UITexture>().material;
        beginMaterals[1] = damageUpBtn.GetComponent<UITexture>().material;
        beginMaterals[2] = onLineCoinGainDegreenBtn.GetComponent<UITexture>().material;
        beginMaterals[3] = offLineCoinGainDegreenBtn.GetComponent<UITexture>().material;
        
    }


    // Use this for initialization
    void Start () {
        // 'from' is taken from where the panel sits at Start, so PlayForward moves away from this
        // spot and PlayReverse brings the panel back; 'to' is not set here.
        moveTween = GetComponent<TweenPosition>();
        moveTween.from = transform.localPosition;

        // The sub-panels and the button states are brought up to date before the saved panel is
        // reopened below.
        UpdateChildPanel();
        OnGuidCheck();
        // Reopens the last chosen sub-panel. The click handlers write CurrentPanelType only when
        // CanShowAdUpgradebtn returns false; any other value of the type opens nothing here.
        switch (GamePoorManager._instance.CurrentPanelType)
        {
            case ECurrentShpwPanel_Type.SpeedPanel:
                Debug.Log("显示SpeedPanel");
                SpeedUpClick();
                break;
            case ECurrentShpwPanel_Type.DamagePanel:
                Debug.Log("显示DamagePanel");
                DamageUpClick();
                break;
            case ECurrentShpwPanel_Type.OnLine:
                Debug.Log("显示OnLinePanel");
                OnLineCoinGainClick();
                break;
            case ECurrentShpwPanel_Type.OffLine:
                Debug.Log("显示OffLinePanel");
                OffLineCoinGainClick();
                break;
        }
    }


    /// <summary>
    /// Unlocks the buttons in a chain: damage needs BulletNumberPerSecond above 3, online coin
    /// needs BulletDamage above 1, and offline coin needs OnLineCoinGainDegreen above 1. This
    /// method never disables the speed button. For example, a rate of 3 leaves damage disabled and
    /// 4 enables it. Only Start calls this method, so MoveIn does not recheck these locks.
    /// </summary>
    private void OnGuidCheck()
    {
        if (GamePoorManager._instance.BulletNumberPerSecond<=3)
        {
            damageUpBtn.enabled = false;
            // Setting enabled to false stops clicks; SetState with true also switches the look to
            // disabled at once, without a colour tween.
            damageUpBtn.SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            damageUpBtn.enabled = true;
            damageUpBtn.SetState(UIButtonColor.State.Normal, true);
        }

        if (GamePoorManager._instance.BulletDamage<=1)
        {
            onLineCoinGainDegreenBtn.enabled = false;
            onLineCoinGainDegreenBtn.SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            onLineCoinGainDegreenBtn.enabled = true;
            onLineCoinGainDegreenBtn.SetState(UIButtonColor.State.Normal, true);
        }

        if (GamePoorManager._instance.OnLineCoinGainDegreen <= 1) {
            offLineCoinGainDegreenBtn.enabled = false;
            offLineCoinGainDegreenBtn.SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            offLineCoinGainDegreenBtn.enabled = true;
            offLineCoinGainDegreenBtn.SetState(UIButtonColor.State.Normal, true);
        }

        //判断钱是否足够，足够则发光
        OnUpgradeHightLightStateUpdate();
    }

    /// <summary>
    /// Chooses each button's material by whether CouldPay accepts that upgrade's cost. For the
    /// damage, online and offline buttons, a cost that can be paid while the button is disabled
    /// changes nothing, so the button keeps whatever material it already has.
    /// </summary>
    private void OnUpgradeHightLightStateUpdate()
    {
        //如果有钱
        //  材质替换
        //如果没有钱
        //  材质初始化
        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.SpeedUpCoser))
            speedUpBtn.GetComponent<UITexture>().material = highLighMaterial;
        else
            speedUpBtn.GetComponent<UITexture>().material = beginMaterals[0];

        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.DamageUpCoser))
        {
            if(damageUpBtn.enabled)
                damageUpBtn.GetComponent<UITexture>().material = highLighMaterial;
        }
        else
            damageUpBtn.GetComponent<UITexture>().material = beginMaterals[1];

        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.OnLineUpCoser))
        {
            if (onLineCoinGainDegreenBtn.enabled)
                onLineCoinGainDegreenBtn.GetComponent<UITexture>().material = highLighMaterial;
        }
        else
            onLineCoinGainDegreenBtn.GetComponent<UITexture>().material = beginMaterals[2];


        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.OffLineUpCoser))
        {
            if(offLineCoinGainDegreenBtn.enabled)
                offLineCoinGainDegreenBtn.GetComponent<UITexture>().material = highLighMaterial;
        }
        else
            offLineCoinGainDegreenBtn.GetComponent<UITexture>().material = beginMaterals[3];
    }


    //用于父物体面板SettingPanel的点击
    public void OnSpeedUpClick() {
        SpeedUpClick();
    }

    /// <summary>
    /// All four click handlers follow the same steps: restore every depth, raise the chosen button,
    /// hide all sub-panels, activate and refresh the chosen one, and recolour with that button's
    /// index. Depths are restored before the raise; otherwise the previously chosen button would
    /// also stay at depth 30.
    /// </summary>
    private void SpeedUpClick()
    {
        SetNomalorder();
        //设置当前为target
        SetTargetOrder(speedUpBtn.gameObject);

        //关闭相关性面板
        InVisibleContianer();

        //开启对应Controller，并显示UI
        speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
        speedUpContro.gameObject.SetActive(true);
        speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);

        //更改Panel颜色
        SetImageColor(COLOR_R[0], COLOR_G[0], COLOR_B[0]);
        SetLineColor(COLOR_L_R[0], COLOR_L_G[0], COLOR_L_B[0]);

        SetLogoColor(COLOR_R[0], COLOR_G[0], COLOR_B[0]);
        SetBestSocreColor(COLOR_R[0], COLOR_G[0], COLOR_B[0]);

        // The choice is stored for the next Start only when CanShowAdUpgradebtn is false;
        // otherwise the stored panel type stays as it was.
        if(!GamePoorManager._instance.CanShowAdUpgradebtn())
            GamePoorManager._instance.CurrentPanelType = ECurrentShpwPanel_Type.SpeedPanel;
    }


    //用于父物体面板SettingPanel的点击
    public void OnDamageUpClick() {
        DamageUpClick();
    }

    /// <summary>
    /// Uses colour index 1. It runs even while the damage button is disabled when it is reached
    /// through OnDamageUpClick or through Start's saved panel type.
    /// </summary>
    private void DamageUpClick()
    {
        SetNomalorder();
        //设置当前为target
        SetTargetOrder(damageUpBtn.gameObject);

        //关闭相关性面板
        InVisibleContianer();

        //开启对应Controller，并显示UI
        damageUpController.gameObject.SetActive(true);
        damageUpController.UpdatePanel(GamePoorManager._instance.DamageUpCoser);

        //更改Panel颜色
        SetImageColor(COLOR_R[1], COLOR_G[1], COLOR_B[1]);
        SetLineColor(COLOR_L_R[1], COLOR_L_G[1], COLOR_L_B[1]);

        SetLogoColor(COLOR_R[1], COLOR_G[1], COLOR_B[1]);
        SetBestSocreColor(COLOR_R[1], COLOR_G[1], COLOR_B[1]);


        if(!GamePoorManager._instance.CanShowAdUpgradebtn())
            GamePoorManager._instance.CurrentPanelType = ECurrentShpwPanel_Type.DamagePanel;
    }


    /// <summary>
    /// Uses colour index 2. Besides its button, only Start calls it, when the saved panel type is
    /// OnLine.
    /// </summary>
    private void OnLineCoinGainClick()
    {
        SetNomalorder();
        //设置当前为target
        SetTargetOrder(onLineCoinGainDegreenBtn.gameObject);

        //关闭相关性面板
        InVisibleContianer();

        //开启对应Controller，并显示UI
        onLineCoinUpContro.gameObject.SetActive(true);
        onLineCoinUpContro.GetComponent<OnLineCoinUpContro>().UpdatePanel(GamePoorManager._instance.OnLineUpCoser);

        //更改Panel颜色
        SetImageColor(COLOR_R[2], COLOR_G[2], COLOR_B[2]);
        SetLineColor(COLOR_L_R[2], COLOR_L_G[2], COLOR_L_B[2]);

        SetLogoColor(COLOR_R[2], COLOR_G[2], COLOR_B[2]);
        SetBestSocreColor(COLOR_R[2], COLOR_G[2], COLOR_B[2]);

        if (!GamePoorManager._instance.CanShowAdUpgradebtn())
            GamePoorManager._instance.CurrentPanelType = ECurrentShpwPanel_Type.OnLine;
    }


    /// <summary>
    /// Uses colour index 3. Besides its button, only Start calls it, when the saved panel type is
    /// OffLine.
    /// </summary>
    private void OffLineCoinGainClick()
    {
        SetNomalorder();
        //设置当前为target
        SetTargetOrder(offLineCoinGainDegreenBtn.gameObject);

        //关闭相关性面板
        InVisibleContianer();

        //开启对应Controller，并显示UI
        offLineCoinUpContro.gameObject.SetActive(true);
        offLineCoinUpContro.GetComponent<OffLineCoinUpContro>().UpdatePanel(GamePoorManager._instance.OffLineUpCoser);

        //更改Panel颜色
        SetImageColor(COLOR_R[3], COLOR_G[3], COLOR_B[3]);
        SetLineColor(COLOR_L_R[3], COLOR_L_G[3], COLOR_L_B[3]);

        SetLogoColor(COLOR_R[3], COLOR_G[3], COLOR_B[3]);
        SetBestSocreColor(COLOR_R[3], COLOR_G[3], COLOR_B[3]);

        if (!GamePoorManager._instance.CanShowAdUpgradebtn())
            GamePoorManager._instance.CurrentPanelType = ECurrentShpwPanel_Type.OffLine;
    }


    /// <summary>
    /// Puts all four depths back to their Awake values and must run before SetTargetOrder in every
    /// handler.
    /// </summary>
    private void SetNomalorder()
    {
        speedUpBtn.GetComponent<UITexture>().depth = order[0];
        damageUpBtn.GetComponent<UITexture>().depth = order[1];
        onLineCoinGainDegreenBtn.GetComponent<UITexture>().depth = order[2];
        offLineCoinGainDegreenBtn.GetComponent<UITexture>().depth = order[3];
    }

    /// <summary>
    /// Color(r, g, b) sets alpha to 1, so these setters replace any alpha that was on the widget.
    /// </summary>
    private void SetImageColor(float c_r, float c_g, float c_b)
    {
        //图片变亮
        spriteBg.color = new Color(c_r, c_g, c_b);
    }

    private void SetLineColor(float c_r, float c_g, float c_b)
    {
        //图片变亮
        spriteLine.color = new Color(c_r, c_g, c_b);
    }

    private void SetLogoColor(float c_r, float c_g, float c_b)
    {
        //图片变亮
        logoSprite.color = new Color(c_r, c_g, c_b);
    }

    private void SetBestSocreColor(float c_r, float c_g, float c_b)
    {
        //图片变亮
        bestSocreText.color = new Color(c_r, c_g, c_b);
    }


    //设置当前的GameobjectOrder为当前选择的TargetOrder
    private void SetTargetOrder(GameObject gameObject)
    {
        // The parameter hides Component.gameObject, so this changes the button that was passed in,
        // not this panel.
        gameObject.GetComponent<UITexture>().depth = targetorder;
    }

    /// <summary>
    /// Deactivates all four sub-panel objects so that only the one activated after this call is
    /// shown.
    /// </summary>
    private void InVisibleContianer()
    {
        speedUpContro.gameObject.SetActive(false);

        damageUpController.gameObject.SetActive(false);

        onLineCoinUpContro.gameObject.SetActive(false);

        offLineCoinUpContro.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides the panel away from the position recorded in Start.
    /// </summary>
    public void MoveOut() {
        moveTween.enabled = true;
        moveTween.PlayForward();
    }

    /// <summary>
    /// Slides the panel back and refreshes the costs and the glow, so changes made while it was
    /// hidden show up; the button locks from OnGuidCheck stay as they were.
    /// </summary>
    public void MoveIn() {
        moveTween.enabled = true;
        moveTween.PlayReverse();
        //刷新界面元素内容
        UpdateChildPanel();

        OnUpgradeHightLightStateUpdate();
    }


    /// <summary>
    /// Pushes each current cost into its sub-panel, whether or not that sub-panel is active.
    /// </summary>
    private void UpdateChildPanel() {
        speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
        damageUpController.UpdatePanel(GamePoorManager._instance.DamageUpCoser);
        onLineCoinUpContro.UpdatePanel(GamePoorManager._instance.OnLineUpCoser);
        offLineCoinUpContro.UpdatePanel(GamePoorManager._instance.OffLineUpCoser);
    }
}
