/*
 * Turns per-size stone counts and a total hp budget into two parallel lists, SizeList and HpList,
 * where index i of each describes the same stone. The eight-argument constructor records the
 * counts and then runs CaculateMapData. That method can shrink the budget for Trump levels,
 * spreads the budget evenly per stone with a random percentage spread, converts it per size,
 * shuffles both lists in step, and finally overwrites the first few hp values from the player's
 * damage per second. The two-argument constructor only records exp and the low-spawn count, so its
 * lists stay empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡难度 数据类型
/// </summary>
public class LevelData
{
    private int lowSpawnBallNumber;//矮子球数量
    private int totalExpNumber;//本关卡总经验数
    private List<EStoneSizeType> sizeList = new List<EStoneSizeType>();//石头大小列表
    private List<int> hpList = new List<int> ();//石头血量列表
    private ELevelType eLevelType;//关卡类型
    private int hugeN, largeN, centerN, smallN;//石头各个指数
    private float floatDegreen;//浮动程度
    /// <summary>
    /// Total stone count across all four sizes; it is the divisor for the average hp per stone.
    /// </summary>
    private int qTotal;
    private float hpTotal;

    /// <summary>
    /// 针对普通关卡
    /// </summary>
    /// <param name="huge"></param>
    /// <param name="large"></param>
    /// <param name="center"></param>
    /// <param name="small"></param>
    public LevelData(int huge,int large,int center,int small,int totalHp,float floatDegreenToSet,int lowSpawnToSet, ELevelType eLevelTypeToSet)
    {
        hugeN = huge;
        largeN = large;
        centerN = center;
        smallN = small;
        hpTotal = totalHp;
        qTotal = hugeN + largeN + centerN + smallN;
        // Exp weights are huge 8, large 4, center 2 and small 1; for example, counts 1, 2, 3, 4
        // give qTotal 10 and exp 8+8+6+4 = 26.
        TotalExpNumber = hugeN*8+largeN*4+centerN*2+smallN;
        floatDegreen = floatDegreenToSet;
        LowSpawnBallNumber = lowSpawnToSet;
        eLevelType = eLevelTypeToSet;
        // Runs last, because it reads every field assigned above.
        CaculateMapData();
    }
    /// <summary>
    /// 有矮子关卡
    /// </summary>
    public LevelData(int totalExpBall,int lowSpawnToSet)
    {
        // CaculateMapData is not called here, so SizeList and HpList stay empty for this kind of
        // level.
        LowSpawnBallNumber = lowSpawnToSet;
        totalExpNumber = totalExpBall;
    }
    /// <summary>
    /// 计算本关卡设计概要
    /// </summary>
    private void CaculateMapData()
    {
        
        // Trump levels keep a random 20% to 60% of the hp budget; for example, 1000 at a rate of
        // 0.5 becomes 500.
        if (eLevelType==ELevelType.Trump)
        {
            float rate = Random.Range(0.2f, 0.6f);
            hpTotal = hpTotal * rate;
        }  //一型便宜关卡
        // Float division, so a zero qTotal throws nothing and gives an infinite or NaN average
        // instead.
        float averange =  (hpTotal/ qTotal);//计算平均血量
        //扩充石头大小列表
        InCreaseStoneSize(hugeN, EStoneSizeType.E_Huge);
        InCreaseStoneSize(largeN, EStoneSizeType.E_Large);
        InCreaseStoneSize(centerN, EStoneSizeType.E_Center);
        InCreaseStoneSize(smallN, EStoneSizeType.E_Small);
        CaculateQStoneHp(averange);//计算石头血量
        OrderMap();//打乱地图
        PreStonesRandomHp();//小石头随机血量化
    }
    /// <summary>
    /// 增加石头大小列表
    /// </summary>
    /// <param name="count"></param>
    /// <param name="stoneType"></param>
    private void InCreaseStoneSize(int count, EStoneSizeType stoneType)
    {
        for (int i = 0; i < count; i++)
        {
            SizeList.Add(stoneType);
        }
    }
    /// <summary>
    /// 计算每个石头的血量
    /// </summary>
    private void CaculateQStoneHp(float averange)
    {
        for (int i = 0; i < SizeList.Count; i++)
        {
            // floatDegreen is a percentage; an average of 100 with floatDegreen 20 picks a value
            // between 80 and 120.
            float floatHp = Random.Range(averange * (1 - floatDegreen * 0.01f), averange * (1 + floatDegreen * 0.01f));
            // Each named size overwrites this 3, so it survives only for a size outside the four
            // cases; the casts below truncate and can reach 0.
            int currentHp = 3;//保底血量
            switch (SizeList[i])
            {
                case EStoneSizeType.E_Huge:
                    // For a floatHp of 100, the result is huge 25, large 33, center 50 and small
                    // 100.
                    currentHp = (int)(floatHp / 4);
                    break;
                case EStoneSizeType.E_Large:
                    currentHp = (int)(floatHp / 3);
                    break;
                case EStoneSizeType.E_Center:
                    currentHp = (int)(floatHp / 2);
                    break;
                case EStoneSizeType.E_Small:
                    currentHp = (int)(floatHp);
                    break;
                default:
                    break;
            }
            // Appended in SizeList order, which keeps the two lists index-aligned.
            HpList.Add(currentHp);
        }
    }




    /// <summary>
    /// 打乱地图
    /// </summary>
    private void OrderMap()
    {
        // Both lists are shuffled with the same swaps, so each hp stays paired with its size.
        ListRandom(hpList,sizeList);
    }
    /// <summary>
    /// 随机化小石头血量
    /// </summary>
    public void PreStonesRandomHp()
    {
        // Unity's integer Random.Range excludes its maximum, so this always yields 3.
        int RandomStoneNumber = Random.Range(3,4);//前n个随机
        // The Count check covers levels with fewer than three stones.
        for (int i = 0; i < RandomStoneNumber && i < hpList.Count; i++)
        {
            // Runs after the shuffle, so whichever stones land first get these values; for
            // example, 10 damage per second gives 3 to 6 hp. It needs GamePoorManager._instance to
            // exist, and each call re-randomizes the values.
            hpList[i] =(int)(GamePoorManager._instance.GetHurtDamagePerSecond() * Random.Range(0.3f, 0.6f));
        }
    }
    /// <summary>
    /// 对数据进行分类CutRandomList
    /// </summary>
    /// <param name="sourceList"></param>
    /// <param name="preList"></param>
    /// <param name="tailList"></param>
    private void CutRandomList(List<int> sourceList, List<int> preList, List<int> tailList)
    {
        // Indexes 0 to 3 are appended to preList and the rest to tailList; neither target list is
        // cleared first.
        int randomElement = 4;//前4个随机进行
        for (int i = 0; i < sourceList.Count; i++)
        {
            if (i < randomElement)
            {
                preList.Add(sourceList[i]);
            }
            else
            {
                tailList.Add(sourceList[i]);
            }
        }
    }
    /// <summary>
    /// Same split as the int overload, applied to a size list.
    /// </summary>
    private void CutRandomList(List<EStoneSizeType> sourceList, List<EStoneSizeType> preList, List<EStoneSizeType> tailList)
    {
        int randomElement = 4;//前4个随机进行
        for (int i = 0; i < sourceList.Count; i++)
        {
            if (i < randomElement)
            {
                preList.Add(sourceList[i]);
            }
            else
            {
                tailList.Add(sourceList[i]);
            }
        }
    }
    /// <summary>
    /// 列表打乱执行序列
    /// </summary>
    /// <param name="myList"></param>
    private void ListRandom(List<int> myList,List<EStoneSizeType> stoneList)
    {
        List<int> tailList = new List<int>();
        List<EStoneSizeType> tailSizeList = new List<EStoneSizeType>();
        EStoneSizeType tempStone;
        int random = 0;//随机数
        int temp = 0;//临时值
        // Each index is swapped with a random index over the whole range; stoneList must be at
        // least as long as myList.
        for (int i = 0; i < myList.Count; i++)
        {
            random = Random.Range(0, myList.Count);
            // A self-swap would change nothing, so it is skipped.
            if (random != i)
            {
                temp = myList[i];
                myList[i] = myList[random];
                myList[random] = temp;
                tempStone = stoneList[i];
                stoneList[i] = stoneList[random];
                stoneList[random] = tempStone;
            }
        }
    }
    public int LowSpawnBallNumber { get => lowSpawnBallNumber; set => lowSpawnBallNumber = value; }
    public int TotalExpNumber { get => totalExpNumber; set => totalExpNumber = value; }
    /// <summary>
    /// Replacing either list through these setters must keep it index-aligned with the other.
    /// </summary>
    public List<EStoneSizeType> SizeList { get => sizeList; set => sizeList = value; }
    public List<int> HpList { get => hpList; set => hpList = value; }
}
