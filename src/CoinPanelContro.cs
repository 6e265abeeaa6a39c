/*
 * Shows the player's coin total on a label, pulses the panel's scale when coins change, and plays
 * its TweenPosition in reverse after hidenFame counted frames without an update. Update refreshes
 * the label each frame and advances the hide timer, except while BattleManager is in one of the
 * listed start, end, guide or PlayInsti states. UpdateCoin handles coin changes: it restarts the
 * pulse and then either plays the tween forward again or resets the timer.
 */
using UnityEngine;

public class CoinPanelContro : MonoBehaviour {

    private UILabel coinText;
    private int currentAnimFrame;
    private TweenPosition moveTween;
    private int hidenTimer;
    public int hidenFame = 90;
    private bool isHiden;

    private BattleManager battleManager;
    private int showCoinNumber;

    private const float SCALE_FACTORY = 0.0475f;

    void Awake()
    {
        coinText = GetComponentInChildren<UILabel>();
        moveTween = GetComponentInChildren<TweenPosition>();
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
    }

    public void Start()
    {
        showCoinNumber = GamePoorManager._instance.PlayerCoinNumber;
    }

    void Update()
    {
        ShowScoreScaleAnim();

        // Mathf.Lerp clamps t to the 0 to 1 range, so with t = 3 the result is the target itself
        // and the shown number equals PlayerCoinNumber every frame.
        showCoinNumber = (int)Mathf.Lerp(showCoinNumber, GamePoorManager._instance.PlayerCoinNumber, 3);
        coinText.text =  GamePoorManager.GetNumberToString(showCoinNumber);

        if(!isHiden)
        {
            // In these states the timer neither advances nor resets, so the panel stays where it
            // is until the state changes.
            if (battleManager.GameState == EGameState.GameStart || battleManager.GameState == EGameState.GameWin
                || battleManager.GameState == EGameState.GameLose || battleManager.GameState == EGameState.GameGuideEnd
                || battleManager.GameState == EGameState.GameGuideStart || battleManager.GameState == EGameState.PlayInsti
                || battleManager.GameState == EGameState.GameGuideEnd)
            {
                return;
            }

            hidenTimer++;
            // Example: with hidenFame 90 the panel moves out after 90 counted frames. MoveOut sets
            // isHiden, so this runs only once until MoveIn clears it.
            if(hidenTimer >= hidenFame)
            {
                MoveOut();
            }
        }
    }
    /// <summary>
    /// 更新显示的金币数量
    /// </summary>
    /// <param name="coinToSet">可让用的金币</param>
    public void UpdateCoin(int coinToSet)
    {
        //设置金币字符串
        coinText.text = GamePoorManager.GetNumberToString(coinToSet);
        ShowScaleAnim();
        if(isHiden)
        {
            //　那么面板移动进入
            MoveIn();
        }
        else
        {
            hidenTimer = 0;
        }
    }

    //展示得分变化缩放动画
    public void ShowScaleAnim()
    {
        //如果当前的动画播放结束，那么开始播放一个新的缩放动画
        if (currentAnimFrame < 0)
        {
          // A pulse that is already running is left alone. A new one starts one step above normal
          // size, and ShowScoreScaleAnim takes over at frame 3 on the next Update.
          transform.localScale = Vector2.one + new Vector2(SCALE_FACTORY, SCALE_FACTORY);
            currentAnimFrame = 4;
        }
    }
    /// <summary>
    /// 更新当前缩放状态
    /// </summary>
    private void ShowScoreScaleAnim()
    {
        // Decrements every frame, so the counter keeps going below zero and ShowScaleAnim can
        // start again. Frames 3, 2, 1 give scales 1.1425, 1.095, 1.0475, and frame 0 gives 1.
        currentAnimFrame--;
        if (currentAnimFrame >= 0)
        {
            transform.localScale = new Vector2(1 + SCALE_FACTORY * currentAnimFrame, 1 + SCALE_FACTORY * currentAnimFrame);
        }
    }

    /// <summary>
    /// 弹入然是UI面板在可视范围内
    /// </summary>
    public void MoveIn()
    {
        isHiden = false;
        hidenTimer = 0;
        moveTween.PlayForward();
    }

    public void MoveOut()
    {
        isHiden = true;
        moveTween.PlayReverse();
    }
}
