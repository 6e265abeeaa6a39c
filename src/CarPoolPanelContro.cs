/*
 * Runs a car selection panel: a horizontal scroll of 13 cars that snaps to the nearest car after
 * each drag, draws owned cars normally and locked ones shadowed, and offers OK or Buy to match.
 * Ownership, the chosen index and the car price all live in GamePoorManager, which this panel
 * reads and updates. Awake wires the buttons and drag events. Start records the snap positions
 * before hiding the panel. Each purchase or reopen refreshes the car art and the owned count.
 */
using DG.Tweening;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 战车选择控制
/// </summary>
public class CarPoolPanelContro : MonoBehaviour
{
    public BattleSkinManager skinManager;

    private UIScrollView carScorollView;    
    private UIButton okBtn;
    private UIButton buyBtn;
    private UIButton quitBtn;

    private UILabel costLabel;
    private UILabel carNumberLabel;

    private SkeletonAnimation[] animations;
    private ParticleController[] particleControllers;

    //滚动视图中总的车的数量
    private const int carNumber = 13;
    /// <summary>
    /// Index of the car the view snaps to; it selects the ownership flag checked, the slot bought
    /// and the car spawned on OK.
    /// </summary>
    private int currentIndex;
    private float initScorllX = 1110;
    /// <summary>
    /// Snap x for each car cell, filled once in CaculatePosX.
    /// </summary>
    private float[] carCellPosXArray = new float[carNumber];
    private bool isFinished = true;

    private void Awake()
    {
        carScorollView = transform.Find("Sprite-CarBg/Scroll View").GetComponent<UIScrollView>();
        animations = carScorollView.GetComponentsInChildren<SkeletonAnimation>();
        particleControllers = carScorollView.GetComponentsInChildren<ParticleController>();


        okBtn = transform.Find("Button-Ok").GetComponent<UIButton>();
        buyBtn = transform.Find("Button-Buy").GetComponent<UIButton>();
        quitBtn = transform.Find("Button-Quit").GetComponent<UIButton>();

        carNumberLabel = transform.Find("Container-Upper/Sprite/Label-CarNumber").GetComponent<UILabel>();
        costLabel = buyBtn.GetComponentInChildren<UILabel>();
        // Buy stays hidden until a drag ends and FlushBtnStateShow picks the button that fits the
        // snapped car.
        buyBtn.gameObject.SetActive(false);

        okBtn.onClick.Add(new EventDelegate(OKBtnClick));
        buyBtn.onClick.Add(new EventDelegate(BuyBtnClick));
        quitBtn.onClick.Add(new EventDelegate(QuitClick));

        carScorollView.onDragFinished += OnDragFinished;
        carScorollView.onDragStarted += onDragStart;
    }
    
    private void Start()
    {
        // Snap positions are taken first, from the scroll view's starting x, before the panel is
        // hidden.
        CaculatePosX();
        HidenPanel();
        FlushCars();
    }

    private void FlushCars()
    {
        for (int i = 0; i < carNumber; i++)
        {
            // A CarPool entry of 1 marks an owned car; CarPool and animations both need at least
            // 13 entries.
            if (GamePoorManager._instance.CarPool[i] == 1)
            {
                animations[i].AnimationName = "set_nor";
            }
            else
            {
                animations[i].AnimationName = "set_shadow";
            }
        }
        //刷新拥有的车的数量
        int number = GamePoorManager._instance.GetCarNumber();
        carNumberLabel.text = number + "/" + carNumber;
    }

    private void CaculatePosX()
    {
        carCellPosXArray[0] = carScorollView.transform.localPosition.x;
        for (int i = 1; i < carNumber; i++)
        {
            // Cells sit 300 units apart toward the left, so if the view starts at x 0, cell 3
            // snaps to -900.
            carCellPosXArray[i] = carScorollView.transform.localPosition.x - 300 * i;
        }
    }

    private void onDragStart()
    {
        isFinished = false;
    }

    private void OnDragFinished()
    {
        // The first cell with the smallest distance wins. For example, x -420 gives distances 420,
        // 120 and 180, so index 1 is picked.
        float nearestDistance = 10000; 
        for (int i = 0; i < carNumber; i++)
        {
            float posX =  carScorollView.transform.localPosition.x;
            float distance = Mathf.Abs(carCellPosXArray[i] - posX);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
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
        // While not dragging, x eases 10×deltaTime of the way to the chosen cell each frame;
        // onDragStart pauses this so it does not fight the drag.
        if (isFinished)
        {
            Vector2 trans = carScorollView.transform.localPosition;
            trans.x = Mathf.Lerp(trans.x, carCellPosXArray[currentIndex], Time.deltaTime * 10);
            carScorollView.transform.localPosition = trans;
        }
    }

    /// <summary>
    /// 显示车的选择面板
    /// </summary>
    public void ShowPanel()
    {
        gameObject.SetActive(true);
        FlushCars();
    }

    /// <summary>
    /// 隐藏车的选择
    /// </summary>
    public void HidenPanel()
    {
        gameObject.SetActive(false);
    }

    private void OKBtnClick()
    {
        GamePoorManager._instance.CarIndex = currentIndex;
        skinManager.SpawnNormalCar(GamePoorManager._instance.CarIndex);
        HidenPanel();
    } 

    private void BuyBtnClick()
    {
        // With too few coins nothing is bought, and the buttons and cars are simply refreshed.
        if (GamePoorManager._instance.CouldPay(GamePoorManager._instance.CarCost))
        {
            GamePoorManager._instance.SaveCarUnLock(currentIndex);
            GamePoorManager._instance.CarPool[currentIndex] = 1;
            GamePoorManager._instance.ReduceCoin(GamePoorManager._instance.CarCost);
            // Each purchase doubles the price of the next one, e.g. 100, then 200, then 400.
            GamePoorManager._instance.CarCost *= 2;
            // Effect controllers are indexed one below the car index.
            particleControllers[currentIndex - 1].ShowEffect();

            // Logs the bought index and the new owned count, joined by a bar.
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BUY_CAR, currentIndex.ToString() + "|" + GamePoorManager._instance.GetCarNumber().ToString());
            AudioManager.Instance.PlayNormalSound("buy", 1);
        }
        FlushBtnStateShow();
        FlushCars();
    }

    public void FlushBtnStateShow()
    {
        if (GamePoorManager._instance.CarPool[currentIndex] == 1)
        {
            ShowOkBtn();
            HidenBuyBtn();
        }
        else
        {
            ShowBuyBtn();
            HidenOkBtn();
        }          
    }

    private void HidenOkBtn()
    {
        okBtn.gameObject.SetActive(false);
    }

    private void ShowOkBtn()
    {
        okBtn.gameObject.SetActive(true);
    }

    private void HidenBuyBtn()
    {
        buyBtn.gameObject.SetActive(false);
    }

    private void ShowBuyBtn()
    {
        // The label is refreshed before showing so it carries the latest doubled price.
        costLabel.text = GamePoorManager.GetNumberToString(GamePoorManager._instance.CarCost);
        buyBtn.gameObject.SetActive(true);
    }

    private void QuitClick()
    {
        HidenPanel();
    }
}
