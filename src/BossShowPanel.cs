/*
 * Controls the hit-boss entry on the battle screen. Its button opens the camera panel while
 * IsFirstBossOpen is 0 and the boss select panel afterwards. A hand guide and a background are
 * shown or hidden separately. ShowBossGuide shows both and then moves SpinRenderQueueContro to the
 * top, while showing or hiding the hand alone moves it to the bottom. MoveIn and MoveOut slide the
 * panel, and MoveOut also hides the hand.
 */
using UnityEngine;

public class BossShowPanel : MonoBehaviour {

    public BossSelectPanel bossSelectPanel;
    public OpenCameraPanel openCameraPanel;

    private UIButton hitBossBtn;

    private GameObject handParent;
    private GameObject bgObj;

    private TweenPosition moveTween;

    private SpinRenderQueueContro spinRenderQueueContro;

    private void Awake()
    {
        hitBossBtn = transform.Find("Button-HitBoss").GetComponent<UIButton>();
        handParent = transform.Find("HandParent").gameObject;
        bgObj = transform.Find("Sprite-Bg").gameObject;

        hitBossBtn.onClick.Add(new EventDelegate(OnHitBossClick));
        moveTween = GetComponent<TweenPosition>();

        spinRenderQueueContro = transform.GetComponentInChildren<SpinRenderQueueContro>();
    }

    // Use this for initialization
    void Start () {
        HidenHandParent();
        HidenBg();
	}

    /// <summary>
    /// The button is visible only from CurrentLevelIndex 5 onward: 4 hides it and 5 shows it.
    /// </summary>
    public void FlushHitBossState()
    {
        hitBossBtn.gameObject.SetActive(GamePoorManager._instance.CurrentLevelIndex >= 5);
    }


    private void OnHitBossClick()
    {
        Debug.Log("点击Boss选择");
        if (GamePoorManager._instance.IsFirstBossOpen == 0)
        {
            openCameraPanel.ShowPanel();
        }
        else
        {
            bossSelectPanel.ShowPanel();
        }
        HidenHandParent();
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BOSS_ENTRANCE_CLICK, "boss_entance");
    }

    public void HidenHandParent() {
        spinRenderQueueContro.SetToBottom();
        handParent.gameObject.SetActive(false);
    }

    public void HidenBg() {
        bgObj.SetActive(false);
    }

    public void ShowBg() {
        bgObj.SetActive(true);
    }

    public void ShowHandParent() {
        spinRenderQueueContro.SetToBottom();
        handParent.gameObject.SetActive(true);
    }

    public void ShowBossGuide()
    {
        ShowBg();
        ShowHandParent();
        spinRenderQueueContro.SetToTop();
    }

    public void MoveOut() {
        moveTween.PlayReverse();
        HidenHandParent();
    }

    public void MoveIn() {
        moveTween.PlayForward();
    }
}
