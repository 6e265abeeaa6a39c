/*
 * Runs the tabbed upgrade panel: four tab buttons, each paired with a container controller, plus a
 * background and a line sprite. A tab click restores every tab's depth to its Awake value and
 * raises the clicked tab to depth 20. It then hides all containers, shows the matching one and
 * tints the background and line. Index 0 to 3 means speed, damage, online, offline across the
 * order array and every color array. SmoothingDown and SmoothingUp play the slide tween, and
 * SmoothingUp also refreshes the container for GamePoorManager's current panel type.
 */
using UnityEngine;

public class UpgradePanelContro : MonoBehaviour
{
    private TweenPosition smoothingDownTween;
    private UIButton speedUpBtn;
    private UIButton damageUpBtn;
    private UIButton onLineCoinGainDegreenBtn;
    private UIButton offLineCoinGainDegreenBtn;
    //默认颜色
    private float[] COLOR_R = { 95 / 255.0f, 1f, 1f,141/255.0f};
    private float[] COLOR_G = { 195 / 255.0f, 102 / 255.0f, 189 / 255.0f,1 };
    private float[] COLOR_B = { 1f, 95 / 255.0f, 95 / 255.0f, 95 / 255.0f };
    /// <summary>
    /// Per-tab line colors, darker than the matching background; tab 0 is (21, 59, 82)/255, roughly
    /// (0.08, 0.23, 0.32).
    /// </summary>
    private float[] COLOR_L_R = {21 / 255.0f, 82 / 255.0f, 82 / 255.0f, 39 / 255.0f };
    private float[] COLOR_L_G = {59 / 255.0f, 24 / 255.0f,  57 / 255.0f, 82 / 255.0f};
    private float[] COLOR_L_B = { 82 / 255.0f, 21 / 255.0f, 21 / 255.0f ,21 / 255.0f};

    private SpeedUpContro speedUpContro;
    private DamageUpController damageUpController;
    private OnLineCoinUpContro onLineCoinUpContro;
    private OffLineCoinUpContro offLineCoinUpContro;
    private UISprite spriteLine;
    private UISprite spriteBg;


    //默认图层order
    private int[] order = new int[4];
    //点击按钮后的赋的图层order
    private int targetorder = 20;

    void Awake()
    {
        speedUpContro = transform.Find("Sprite-BottomBg/Container-SpeedUp").GetComponent<SpeedUpContro>();
        damageUpController = transform.Find("Sprite-BottomBg/Container-DamageUp").GetComponent<DamageUpController>();
        onLineCoinUpContro = transform.Find("Sprite-BottomBg/Container-OnLineCoinUp").GetComponent<OnLineCoinUpContro>();
        offLineCoinUpContro = transform.Find("Sprite-BottomBg/Container-OffLineCoinUp").GetComponent<OffLineCoinUpContro>();
        speedUpBtn = transform.Find("Button-Speed").GetComponent<UIButton>();
        speedUpBtn.onClick.Add(new EventDelegate(SpeedUpClick));
        damageUpBtn = transform.Find("Button-Fire").GetComponent<UIButton>();
        damageUpBtn.onClick.Add(new EventDelegate(DamageUpClick));
        onLineCoinGainDegreenBtn = transform.Find("Button-OnlineMoney").GetComponent<UIButton>();
        onLineCoinGainDegreenBtn.onClick.Add(new EventDelegate(OnLineCoinGainClick));
        offLineCoinGainDegreenBtn = transform.Find("Button-OfflineMoney").GetComponent<UIButton>();
        offLineCoinGainDegreenBtn.onClick.Add(new EventDelegate(OffLineCoinGainClick));
        spriteLine = transform.Find("Sprite-BottomBg/Sprite-Line").GetComponent<UISprite>();
        spriteBg = transform.Find("Sprite-BottomBg").GetComponent<UISprite>();
        // Captured before any click changes them, so SetNomalorder can restore the original
        // depths.
        order[0] = speedUpBtn.GetComponent<UISprite>().depth;
        order[1] = damageUpBtn.GetComponent<UISprite>().depth;
        order[2] = onLineCoinGainDegreenBtn.GetComponent<UISprite>().depth;
        order[3] = offLineCoinGainDegreenBtn.GetComponent<UISprite>().depth;
        smoothingDownTween = GetComponent<TweenPosition>();
        // Disabled so the tween does not play on its own; SmoothingDown enables it before playing.
        smoothingDownTween.enabled = false;
    }


    private void Start()
    {
        speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
        // Only the speed container starts visible, matching the speed panel being refreshed just
        // above.
        damageUpController.gameObject.SetActive(false);
        onLineCoinUpContro.gameObject.SetActive(false);
        offLineCoinUpContro.gameObject.SetActive(false);
    }



    public void SmoothingDown()
    {
        smoothingDownTween.enabled = true;
        smoothingDownTween.PlayForward();
    }

    public void SmoothingUp()
    {
        smoothingDownTween.PlayReverse();
        // The refresh starts at the same moment as the reverse slide, not when it finishes.
        UpdatePanel();
    }

    void UpdatePanel()
    {
        switch (GamePoorManager._instance.CurrentPanelType)
        {
            case ECurrentShpwPanel_Type.SpeedPanel:
                speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
                break;
            case ECurrentShpwPanel_Type.DamagePanel:
                damageUpController.UpdatePanel(GamePoorManager._instance.DamageUpCoser);
                break;
            case ECurrentShpwPanel_Type.OnLine:
                onLineCoinUpContro.UpdatePanel(GamePoorManager._instance.OnLineUpCoser);
                break;
            case ECurrentShpwPanel_Type.OffLine:
                offLineCoinUpContro.UpdatePanel(GamePoorManager._instance.OffLineUpCoser);
                break;
            // Unknown panel types refresh nothing.
            default:
                break;
        }
    }

    private void SpeedUpClick()
    {
        SetNomalorder();
        SetTargetOrder(speedUpBtn.gameObject);
        InVisibleContianer();
        speedUpContro.UpdatePanel(GamePoorManager._instance.SpeedUpCoser);
        speedUpContro.gameObject.SetActive(true);
        SetImageColor(COLOR_R[0],COLOR_G[0],COLOR_B[0]);
        SetLineColor(COLOR_L_R[0], COLOR_L_G[0], COLOR_L_B[0]);
    }

    private void DamageUpClick()
    {
        SetNomalorder();
        // The damage container is refreshed before it becomes visible, while the online and
        // offline tab clicks only switch visibility.
        damageUpController.UpdatePanel(GamePoorManager._instance.DamageUpCoser);
        SetTargetOrder(damageUpBtn.gameObject);
        InVisibleContianer();
        damageUpController.gameObject.SetActive(true);
        SetImageColor(COLOR_R[1], COLOR_G[1], COLOR_B[1]);
        SetLineColor(COLOR_L_R[1], COLOR_L_G[1], COLOR_L_B[1]);
    }

    /// <summary>
    /// Public entry that runs the same steps as tapping the damage tab.
    /// </summary>
    public void OnDamageUpClick()
    {
        DamageUpClick();
    }

    private void OnLineCoinGainClick()
    {
        SetNomalorder();
        SetTargetOrder(onLineCoinGainDegreenBtn.gameObject);
        InVisibleContianer();
        onLineCoinUpContro.gameObject.SetActive(true);
        SetImageColor(COLOR_R[2], COLOR_G[2], COLOR_B[2]);
        SetLineColor(COLOR_L_R[2], COLOR_L_G[2], COLOR_L_B[2]);
    }

    private void OffLineCoinGainClick()
    {
        SetNomalorder();
        SetTargetOrder( offLineCoinGainDegreenBtn.gameObject);
        InVisibleContianer();
        offLineCoinUpContro.gameObject.SetActive(true);
        SetImageColor(COLOR_R[3], COLOR_G[3], COLOR_B[3]);
        SetLineColor(COLOR_L_R[3], COLOR_L_G[3], COLOR_L_B[3]);
    }

    //设置初始的图层levelOrder
    private void SetNomalorder()
    {
        speedUpBtn.GetComponent<UISprite>().depth = order[0];
        damageUpBtn.GetComponent<UISprite>().depth = order[1];
        onLineCoinGainDegreenBtn.GetComponent<UISprite>().depth = order[2];
        offLineCoinGainDegreenBtn.GetComponent<UISprite>().depth = order[3];
    }

    //设置背景面板的颜色
    private void SetImageColor(float c_r,float c_g,float c_b)
    {
        spriteBg.color = new Color(c_r, c_g, c_b);
    }
    private void SetLineColor(float c_r, float c_g, float c_b)
    {
        spriteLine.color = new Color(c_r, c_g, c_b);
    }

    //设置targerOrder
    private void SetTargetOrder(GameObject gameObject)
    {
        // Inside this method gameObject is the argument, not this component's own object.
        gameObject.GetComponent<UISprite>().depth = targetorder;
    }

    //设置所有的container消失
    private void InVisibleContianer()
    {
        // Hiding all four first leaves exactly one container active after each tab click.
        speedUpContro.gameObject.SetActive(false);
        damageUpController.gameObject.SetActive(false);
        onLineCoinUpContro.gameObject.SetActive(false);
        offLineCoinUpContro.gameObject.SetActive(false);
    }
}
