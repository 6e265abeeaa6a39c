/*
 * A theme picker panel: a horizontal scroll view snaps to one of 11 theme cells, each shown locked
 * or unlocked from GamePoorManager's ThemsPool, and the chosen theme is applied. Start records
 * every cell's snap position, hides the panel and fills in the lock states. A drag start stops the
 * snapping; a drag end picks the nearest cell and shows the OK button only for an owned theme.
 * Update then eases the scroll view onto that cell, and OK stores currentIndex as BackThemsIndex
 * and passes it to the skin manager.
 */
using UnityEngine;
using DG.Tweening;

public class BackThemsPoolContro : MonoBehaviour
{
    private UIScrollView themScorollView;

    private UIButton okBtn;
    private UILabel themNumberLabel;
    private UIButton quitBtn;

    /// <summary>
    /// Number of theme cells; it sizes the snap table and the lock loop, so backThemItems and
    /// ThemsPool need at least this many entries.
    /// </summary>
    private const int backThemNumber = 11;

    private BackThemItem[] backThemItems;

    public BattleSkinManager skinManager;

    private int currentIndex;

    private float initScorllX = 1110;

    private float[] themCellPosXArray = new float[backThemNumber];

    /// <summary>
    /// While true, Update keeps pulling the scroll view toward the cell at currentIndex; it is
    /// false during a drag so the user's drag is not fought.
    /// </summary>
    private bool isFinished = true;

    private void Awake()
    {

        themScorollView = transform.Find("Sprite-ThemsBg/Scroll View").GetComponent<UIScrollView>();

        backThemItems = themScorollView.GetComponentsInChildren<BackThemItem>();

        okBtn = transform.Find("Button-Ok").GetComponent<UIButton>();
        quitBtn = transform.Find("Button-Quit").GetComponent<UIButton>();

        themNumberLabel = transform.Find("Container-Upper/Sprite/Label-Number").GetComponent<UILabel>();


        okBtn.onClick.Add(new EventDelegate(OKBtnClick));
        quitBtn.onClick.Add(new EventDelegate(QuitBtnClick));


        themScorollView.onDragFinished += OnDragFinished;
        themScorollView.onDragStarted += onDragStart;

    }

    // Use this for initialization
    void Start()
    {
        CaculatePosX();
        HidenPanel();

        FlushThems();
    }


    private void CaculatePosX()
    {
        themCellPosXArray[0] = themScorollView.transform.localPosition.x;
        for (int i = 1; i < backThemNumber; i++)
        {
            // Cells sit 400 units apart, so showing cell i moves the scroll view 400*i to the
            // left; with a start x of 0, cell 3 snaps at -1200.
            themCellPosXArray[i] = themScorollView.transform.localPosition.x - 400 * i;
        }
    }



    private void onDragStart()
    {

        isFinished = false;
    }

    private void OnDragFinished()
    {
        float minDis = 10000;

        // Picks the snap position closest to where the drag left the view; with a start of 0 and a
        // release at -950, cell 2 (-800, distance 150) beats cell 3 (-1200, distance 250).
        for (int i = 0; i < backThemNumber; i++)
        {
            float currentPosX = themScorollView.transform.localPosition.x;
            float distance = Mathf.Abs(themCellPosXArray[i] - currentPosX);

            if (distance < minDis)
            {
                minDis = distance;
                currentIndex = i;
            }

        }
        isFinished = true;

        if (isFinished)
        {
            FlushBtnStateShow();
        }
    }

    private void Update()
    {
        if (isFinished)
        {
            Vector2 currentPos = themScorollView.transform.localPosition;
            // Each frame covers deltaTime*15 of the remaining gap, about a quarter per frame at 60
            // fps, so the view settles without overshooting.
            currentPos.x = Mathf.Lerp(currentPos.x, themCellPosXArray[currentIndex], Time.deltaTime * 15);

            themScorollView.transform.localPosition = currentPos;
        }
    }



    public void ShowPanel()
    {
        gameObject.SetActive(true);
        FlushThems();
    }

    private void FlushThems()
    {

        for (int i = 0; i < backThemNumber; i++)
        {
            // A value of 1 marks an owned theme; any other value is shown as locked.
            if (GamePoorManager._instance.ThemsPool[i] == 1)
            {
                backThemItems[i].UnLock();
            }
            else
            {
                backThemItems[i].Lock();
            }
        }

        int themNumber = GamePoorManager._instance.GetThemNumber();

        // Shows owned over total, for example 4/11.
        themNumberLabel.text = themNumber + "/" + backThemNumber;
    }

    public void HidenPanel()
    {
        gameObject.SetActive(false);
    }


    private void OKBtnClick()
    {
        // This is the cell nearest the view at the last drag end, or 0 if the player never
        // dragged.
        GamePoorManager._instance.BackThemsIndex = currentIndex;

        skinManager.ChangeBackSkin(currentIndex);

        HidenPanel();
    }

    public void FlushBtnStateShow()
    {
        int isBuy = GamePoorManager._instance.ThemsPool[currentIndex];
        if (isBuy == 1)
        {
            okBtn.gameObject.SetActive(true);
        }
        else
        {
            okBtn.gameObject.SetActive(false);
        }
    }

    public void QuitBtnClick()
    {
        HidenPanel();
    }
}
