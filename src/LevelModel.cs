/*
 * Holds one level's difficulty settings as parallel lists, with one entry per progress interval.
 * The constructor stores the lists and converts the cumulative interval thresholds into
 * per-interval break counts plus a final remainder. FlushData takes the number of balls broken so
 * far, turns it into an integer percent, and picks the first interval whose threshold reaches that
 * percent. It then loads that interval's hp range, parent count, exp-ball range and coin factor
 * into the properties that other code reads. Every list is indexed by the same i as mExpInterval,
 * so each must be at least that long.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡配置
/// </summary>
public class LevelModel
{
    private int mTotalExp;//总关卡经验
    private float mDiffcultDegreen;//难度系数
    private int coolStoneNumber;//冷却小球
    private float mReduceDiffcultHpParam;//挂壁衰减指数
    private float mReduceDiffcultExpMin;//挂壁经验衰减指数
    private float mReduceDiffcultExpMax;
    private float minHpX;
    private float maxHpY;
    private int minExpBall;
    private int maxExpBall;
    private float coinGainDegreen;
    private float mAdjustExpMinK;//死亡经验修正k
    private float mAdjustExpMaxK;
    private int parentStoneNumber;
    /// <summary>
    /// After construction, this holds one break count per interval plus a trailing remainder,
    /// giving mExpInterval.Count + 1 entries.
    /// </summary>
    private List<int> mIntervalExpNumber = new List<int>();
    /// <summary>
    /// Cumulative percent thresholds that FlushData compares against progress.
    /// </summary>
    private List<int> mExpInterval;
    private List<float> mMinHpDegreen;
    private List<float> mMaxHpDegreen;
    private List<int> mRelaxedBallNumber;
    private List<int> mMinExpBallInterval;
    private List<int> mMaxExpBallInterval;
    private List<int> mParentBallNumber;
    private List<float> mCoinGainDegreen;
    private float mDiffcultBuffer;
    private ELevelType levelType;

    public LevelModel(int mTotalExp,
        float mDiffcultDegreen,
        float adjustExpMinK,
        float adjustExpMaxK,
        List<int> mExpInterval,
        List<float> minHpDegreen,
        List<float> maxHpDegreen,
        List<int> minExpBallInterval,
        List<int> maxExpBallInterval,
        List<int> parentBallNumberList,
        List<int> relaxedBallNumberList,
        List<float> coinGainDegreen,
        float reduceDiffcultHpParam,
        float reduceDiffcultExpMin,
        float reduceDiffcultExpMax,
        ELevelType currentLevelType)
    {
        this.MTotalExp = mTotalExp;
        this.MDiffcultDegreen = mDiffcultDegreen;
        this.mAdjustExpMinK = adjustExpMinK;
        this.mAdjustExpMaxK = adjustExpMaxK;
        this.mExpInterval = mExpInterval;
        this.mMinHpDegreen = minHpDegreen;
        this.mMaxHpDegreen = maxHpDegreen;
        this.mMinExpBallInterval = minExpBallInterval;
        this.mMaxExpBallInterval = maxExpBallInterval;
        this.mParentBallNumber = parentBallNumberList;
        this.mRelaxedBallNumber = relaxedBallNumberList;
        this.mCoinGainDegreen = coinGainDegreen;
        this.mReduceDiffcultHpParam = reduceDiffcultHpParam;
        this.mReduceDiffcultExpMin = reduceDiffcultExpMin;
        this.mReduceDiffcultExpMax = reduceDiffcultExpMax;
        LevelType = currentLevelType;
        CaculateIntervalExpNumber();
    }
    /// <summary>
    /// 计算每个时间段下的应该爆掉的球数量
    /// </summary>
    private void CaculateIntervalExpNumber()
    {
        for (int i = 0; i < this.mExpInterval.Count; i++)
        {
            // These are cumulative targets, not per-interval amounts; they are cast to int, which
            // truncates.
            mIntervalExpNumber.Add((int)(this.mExpInterval[i] * this.mTotalExp * GamePoorManager.PARAMS_UNIT));
        }//原始关卡计算各个时间段理论爆掉球数量
        // An empty mExpInterval makes this index -1 and throws ArgumentOutOfRangeException.
        int lastOneExp = mTotalExp - this.mIntervalExpNumber[mIntervalExpNumber.Count - 1]; //阶段完结经验单独计算计算出末尾经验
        // The copy is needed because the loop below subtracts in place; without it, each step
        // would subtract an already-differenced value. For example, cumulative values 30, 60, 90
        // with a total of 100 become 30, 30, 30 and then a remainder of 10.
        List<int> backUpList = new List<int>();//缓存计算后备函数值
        for (int i = 0; i < this.mIntervalExpNumber.Count; i++)
        {
            backUpList.Add(mIntervalExpNumber[i]);
        }
        for (int i = 0; i < mIntervalExpNumber.Count; i++)
        {
            int traceBack = i - 1;
            if (traceBack < 0)
            {
                mIntervalExpNumber[i] = mIntervalExpNumber[i];
            }
            else
            {
                mIntervalExpNumber[i] = this.mIntervalExpNumber[i] - backUpList[traceBack];
            }
        }
        mIntervalExpNumber.Add(lastOneExp);
    }
    public void FlushData(int breakedBallNumber)
    {
        // The arithmetic is integer before the assignment to float; 37 of 120 gives 3700/120 = 30,
        // not 30.83. A zero mTotalExp throws DivideByZeroException.
        float currentProgress = breakedBallNumber * 100 / mTotalExp;
        for (int i = 0; i < mExpInterval.Count; i++)
        {
            // If progress is above every threshold, nothing is assigned and the previous
            // interval's values stay in place.
            if (currentProgress <= mExpInterval[i])
            {
                minHpX = mMinHpDegreen[i] * mReduceDiffcultHpParam;
                maxHpY = mMaxHpDegreen[i] * mReduceDiffcultHpParam;
                ParentStoneNumber = mParentBallNumber[i];
                // The cast truncates; for example, 5 × 0.5 × 0.7 = 1.75 becomes 1.
                minExpBall = (int)(mMinExpBallInterval[i] * mReduceDiffcultExpMin * mAdjustExpMinK);
                maxExpBall = (int)(mMaxExpBallInterval[i] * mReduceDiffcultExpMax * mAdjustExpMaxK);
                // Both bounds are floored at 1, so an interval never asks for zero exp balls.
                if (minExpBall <= 1)
                {
                    minExpBall = 1;
                }
                if (maxExpBall <= 1)
                {
                    maxExpBall = 1;
                }
                CoinGainDegreen = mCoinGainDegreen[i];
                Debug.LogFormat("难度降低【ExpMin，ExpMax】=[{0},{1}],挂壁衰减值:【mReduceDiffcultExpMin,mReduceDiffcultExpMax】= [{2},{3}]，", mAdjustExpMinK, mAdjustExpMaxK, mReduceDiffcultExpMin, mReduceDiffcultExpMax);
                Debug.LogFormat("生命值:[{0},{1}],宗球数{2},经验球数[{3},{4}],金币系数{5}", minHpX, maxHpY, ParentStoneNumber, minExpBall, maxExpBall, CoinGainDegreen);
                break;
            }
        }
    }

    public int MTotalExp { get => mTotalExp; set => mTotalExp = value; }
    public float MDiffcultDegreen { get => mDiffcultDegreen; set => mDiffcultDegreen = value; }
    public int CoolStoneNumber { get => coolStoneNumber; set => coolStoneNumber = value; }
    public float MinHpX { get => minHpX; set => minHpX = value; }
    public float MaxHpY { get => maxHpY; set => maxHpY = value; }
    public int MinExpBall
    {
        get
        {
            // This covers reads before any FlushData call, when the field still holds its default
            // of 0.
            if(minExpBall==0)
            {
                minExpBall = 1;
            }
            return minExpBall;
        }
        set => minExpBall = value;
    }

    public int MaxExpBall { get => maxExpBall; set => maxExpBall = value; }
    public float CoinGainDegreen { get => coinGainDegreen; set => coinGainDegreen = value; }
    public int ParentStoneNumber { get => parentStoneNumber; set => parentStoneNumber = value; }
    public ELevelType LevelType { get => levelType; set => levelType = value; }
}
