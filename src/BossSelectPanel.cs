/*
 * Runs the boss-selection dialog: a gallery list, a start button that stays disabled until an item
 * is selected, a use-boss toggle mirrored into GamePoorManager.IsCheckedBoss, and a garbage button
 * that switches a delete mode. Selecting an item stores its child index in CheckBossIndex.
 * Starting copies the selected item's image into CurrentSelectedBossTexure, sets a boss level and
 * tells BattleManager to start. The dialog reopens itself when GamePoorManager's updateDelegate
 * fires and reacts to rewarded-ad events for new photos. SelectedTailItem counts its calls up to
 * the unlocked-item count and then reselects the saved index.
 */
using DG.Tweening;
using UnityEngine;

public class BossSelectPanel : MonoBehaviour
{
    /// <summary>
    /// Sprite names swapped onto the garbage button; the second one marks delete mode.
    /// </summary>
    const string garbegeNormalIcon = "ui_hitboss_gc_1";
    const string garbegeOpenlIcon = "ui_hitboss_gc_2";


    private UIButton closeBtn;
    private UIButton startBossBtn;
    private UIButton garbegeBtn;
    private UIToggle useBossToggle;

    private Animator startAnim;

    private BattleManager battleManager;
    private OpenCameraPanel openCameraPanel;

    /// <summary>
    /// True while delete mode is on; HidenPanel, DeleteFinished and a second GarbegeClick reset it.
    /// </summary>
    private bool isGarbegeState=false;

    public GalleryListController galleryListContro;
    private GalleryItemContro selectedItemContro;
    /// <summary>
    /// Set from outside through OnSetUnLockedItemCount; the number of SelectedTailItem calls after
    /// which the saved selection is restored.
    /// </summary>
    private int unLockedItemCount;
    private int itemFlushIndex = 0;

    /// <summary>
    /// ShowPanel sets OpenFlush and CreatePhotoFlushPanel sets NewPhotoFlush; the value decides
    /// which item SelectedTailItem selects on its own.
    /// </summary>
    private EBossFlushType flushType = EBossFlushType.OpenFlush;
    private void Awake()
    {
        closeBtn = transform.Find("Sprite-PanelBg/Button-Close").GetComponent<UIButton>();
        startBossBtn = transform.Find("Sprite-PanelBg/Button-Start").GetComponent<UIButton>();
        garbegeBtn = transform.Find("Sprite-PanelBg/Button-Garbegr").GetComponent<UIButton>();
        // GameObject.Find only returns active objects, so Panel-OpenGallery must still be active
        // when this Awake runs.
        openCameraPanel = GameObject.Find("Panel-OpenGallery").GetComponent<OpenCameraPanel>();

        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();


        closeBtn.onClick.Add(new EventDelegate(HidenPanel));
        startBossBtn.onClick.Add(new EventDelegate(StartBossGame));
        startAnim = startBossBtn.GetComponent<Animator>();

        useBossToggle= transform.Find("Sprite-PanelBg/Trogger-UseBall").GetComponent<UIToggle>();
        useBossToggle.onChange.Add(new EventDelegate(OnToggleChange));

        garbegeBtn.onClick.Add(new EventDelegate(GarbegeClick));

        // The start button begins disabled, and only ShowStartBtn, called from SelectedItem,
        // enables it.
        startBossBtn.enabled = false;
        startBossBtn.SetState(UIButtonColor.State.Disabled, true);
    }

    // Use this for initialization
    void Start () {
        // Subscribed in Start and never removed; HidenPanel only deactivates the
        // object.
        GamePoorManager._instance.updateDelegate += CreatePhotoFlushPanel;
        NativePlantformCallHelper._instance.mRewardAdFinishEvent += WatchAdFinished;
        NativePlantformCallHelper._instance.mRewardAdCloseEvent += WatchAdClosed;
        // Hiding in Start rather than Awake lets the handlers above be registered first while the
        // dialog still starts closed.
        HidenPanel();
    }
	
    public void ShowPanel()
    {
        flushType = EBossFlushType.OpenFlush;
        gameObject.SetActive(true);
        FlushPanel();
    }

    public void CreatePhotoFlushPanel()
    {
        flushType = EBossFlushType.NewPhotoFlush;
        gameObject.SetActive(true);
        FlushPanel();
    }

    /// <summary>
    /// Also drops the selection and leaves delete mode, so a later ShowPanel starts with no
    /// selected item, a disabled start button and the closed garbage icon.
    /// </summary>
    public void HidenPanel()
    {
        gameObject.SetActive(false);
        selectedItemContro = null;
        isGarbegeState = false;
        garbegeBtn.GetComponent<UISprite>().spriteName = garbegeNormalIcon;
        garbegeBtn.GetComponent<UIButton>().normalSprite = garbegeNormalIcon;
    }

    /// <summary>
    /// With no selection, CurrentSelectedBossTexure keeps its previous value and only a log line is
    /// written; the level type is set to Boss before GameStartState is called.
    /// </summary>
    private void StartBossGame()
    {
        if (selectedItemContro != null)
        {
            GamePoorManager._instance.CurrentSelectedBossTexure = selectedItemContro.ItemModel.ItemImage;
        }
        else
        {
            Debug.Log("开始的时候设置Spin选择项为空");
        }
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BOSS_START_CLICK,"boss_start");
        GamePoorManager._instance.CurrentLevelType = ELevelType.Boss;
        battleManager.GameStartState();
        HidenPanel();
    }



    /// <summary>
    /// Rebuilds the gallery list. If a selection has survived, for example when
    /// CreatePhotoFlushPanel fires while the dialog is open, the start button keeps its state.
    /// </summary>
    private void FlushPanel()
    {
        useBossToggle.startsActive = GamePoorManager._instance.IsCheckedBoss;
        galleryListContro.FlushList();

        if (selectedItemContro == null)
        {
            DisableStartBtn();
        }
    }

    public void OnSetUnLockedItemCount(int count)
    {
        unLockedItemCount = count;
    }

    public void TurnToCameraPanel()
    {
        HidenPanel();
        openCameraPanel.ShowPanel();
    }

    public void TurnToPhotoRewad()
    {
        if (NativePlantformCallHelper._instance.isRewardAdLoaded(NativePlantformCallHelper.REWARD_NEW_PHOTO))
        {
            NativePlantformCallHelper._instance.CallShowRewardAd(NativePlantformCallHelper.REWARD_NEW_PHOTO);
        }
    }

    /// <summary>
    /// Finds the item's position among the active GalleryItemContro components on this object and
    /// its children, in hierarchy order, and stores it as CheckBossIndex; picking the third one
    /// stores 2, and an item not found leaves the index unchanged. It then unselects the old item,
    /// selects the new one, forces IsCheckedBoss and the toggle on, and enables start.
    /// </summary>
    public void SelectedItem(GalleryItemContro galleryItemContro)
    {
        GalleryItemContro[] items = GetComponentsInChildren<GalleryItemContro>();

        for(int i = 0; i < items.Length; i++)
        {
            if (galleryItemContro == items[i])
            {
                GamePoorManager._instance.CheckBossIndex = i;
                break;
            }
        }
        Debug.Log("当前选中 Item --> " + galleryItemContro.transform.name);
        if (selectedItemContro == null)
        {
            selectedItemContro = galleryItemContro;
            galleryItemContro.SeletItem();
        }
        else
        {
            selectedItemContro.UnSelectItem();
            selectedItemContro = galleryItemContro;
            galleryItemContro.SeletItem();
        }

        GamePoorManager._instance.IsCheckedBoss = true;
        useBossToggle.value = GamePoorManager._instance.IsCheckedBoss;

        ShowStartBtn();
        galleryListContro.UpdateGrid();
    }

    public void DeleteFinished()
    {
        isGarbegeState = false;
        garbegeBtn.GetComponent<UISprite>().spriteName = garbegeNormalIcon;
        garbegeBtn.GetComponent<UIButton>().normalSprite = garbegeNormalIcon;
    }

    /// <summary>
    /// First press enters delete mode, clearing the selection and boss flag; second press leaves
    /// it. DeleteFinished also leaves it.
    /// </summary>
    public void GarbegeClick()
    {
        if (!isGarbegeState)
        {
            galleryListContro.GarbegeClick();
            selectedItemContro = null;

            DisableStartBtn();

            isGarbegeState = true;
            GamePoorManager._instance.IsCheckedBoss = false;
            useBossToggle.value = GamePoorManager._instance.IsCheckedBoss;

            garbegeBtn.GetComponent<UISprite>().spriteName = garbegeOpenlIcon;
            garbegeBtn.GetComponent<UIButton>().normalSprite = garbegeOpenlIcon;
        }
        else
        {
            // Leaving delete mode does not restore the selection or the boss flag that were
            // cleared on entry.
            galleryListContro.ResetGarbegeClick();
            isGarbegeState = false;
            garbegeBtn.GetComponent<UISprite>().spriteName = garbegeNormalIcon;
            garbegeBtn.GetComponent<UIButton>().normalSprite = garbegeNormalIcon;
        }
    }

    /// <summary>
    /// Copies the toggle's current value into IsCheckedBoss.
    /// </summary>
    public void OnToggleChange() {
        if (useBossToggle.value)
        {
            GamePoorManager._instance.IsCheckedBoss = true;
        }
        else {
            GamePoorManager._instance.IsCheckedBoss = false;
        }
        Debug.Log("当前的选择的状态是: " + GamePoorManager._instance.IsCheckedBoss);
    }

    /// <summary>
    /// Enables start and sets the Animator's "selected" bool, which DisableStartBtn clears again.
    /// </summary>
    public void ShowStartBtn()
    {
        startBossBtn.enabled = true;
        startBossBtn.SetState(UIButtonColor.State.Normal, true);
        galleryListContro.UpdateGrid();
        startAnim.SetBool("selected", true);
    }

    private void DisableStartBtn()
    {
        startBossBtn.enabled = false;
        startBossBtn.SetState(UIButtonColor.State.Disabled, true);
        startAnim.SetBool("selected", false);
    }

    /// <summary>
    /// The message must hold at least two comma-separated fields. When the second field equals
    /// REWARD_NEW_PHOTO on Android, one ready-photo use is added and the camera panel replaces this
    /// dialog.
    /// </summary>
    public void WatchAdFinished(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }

        string[] plantform_msg = msg.Split(',');
        // The reward is granted only on Android; on other platforms the dialog stays as it is.
        if (plantform_msg[1] == NativePlantformCallHelper.REWARD_NEW_PHOTO && Application.platform == RuntimePlatform.Android)
        {
            //增加发送照片次数
            GamePoorManager._instance.IncreaseReadyPhotoTimes();
            HidenPanel();
            openCameraPanel.ShowPanel();
        }
    }

    /// <summary>
    /// Closing the new-photo ad re-flushes the list on any platform and follows the same two-field
    /// message rule.
    /// </summary>
    public void WatchAdClosed(string msg)
    {
        if (msg == string.Empty)
        {
            Debug.Log("激励视屏关闭返回值为空");
            return;
        }

        string[] plantform_msg = msg.Split(',');
        if(plantform_msg[1] == NativePlantformCallHelper.REWARD_NEW_PHOTO)
        {
            FlushPanel();
        }
    }


    public void OnChangeFlushType(EBossFlushType flushType)
    {
        this.flushType = flushType;
    }

    /// <summary>
    /// Needs at least three child items; with two or fewer it returns without counting. Under
    /// NewPhotoFlush it selects the item if it is third from the end, e.g. index 4 of 7. Every
    /// other call advances itemFlushIndex, and once the count reaches unLockedItemCount under
    /// OpenFlush, the item at CheckBossIndex is reselected if it exists and is UnLocked; the
    /// counter then resets.
    /// </summary>
    public void SelectedTailItem(GalleryItemContro galleryItemContro)
    {
        GalleryItemContro[] items = GetComponentsInChildren<GalleryItemContro>();

        if(items.Length <= 2)
        return;


        if (flushType == EBossFlushType.NewPhotoFlush && items[items.Length - 3]!=null && items[items.Length - 3] == galleryItemContro)
        {
            SelectedItem(galleryItemContro);
        }

        itemFlushIndex++;
        if (itemFlushIndex >= unLockedItemCount)
        {
            // With unLockedItemCount at 0 or below, every call reaches this branch.
            if (flushType == EBossFlushType.OpenFlush && GamePoorManager._instance.CheckBossIndex < items.Length && items[GamePoorManager._instance.CheckBossIndex].ItemModel.ItemState == EGalleryItemState.UnLocked)
            {
                SelectedItem(items[GamePoorManager._instance.CheckBossIndex]);
            }
            itemFlushIndex = 0;
        }
    }
}
