using UnityEngine;

/// <summary>
/// 游戏数据索引,记录玩家各种数据
/// </summary>
public class GameData
{
    private int currentLevelIndex;//当前关卡
    private int playerCoinNumber=0;//玩家资产
    private int bestScore=0;//玩家最大关卡数
    private int curreltLvDieNumber=0;//玩家当前关卡已经死亡次数
    private int carIndex=0;//当前选择皮肤
    private int backThemsIndex=0;//当前背景主题
    private int durationMinutes=0;//当前游戏时长
    private int carCost;//购买小车的费用
    private int bulletNumberPerSecond = 3;//子弹初始数量
    private float bulletDamage = 1;//初始子弹伤害
    private float onLineCoinGainDegreen = 1;//在线经验收益系数
    private float offLineCoinGainDegreen = 1;//离线经验收益系数
    private int totalLevel = 1;//总关卡数
    private int speedUpCoser = 1;//射击速度提升价格计数
    private int damageUpCoser = 1;//子弹伤害提升价格计数
    private int onLineUpCoser = 1;//开局资产提升计数
    private int offLineUpCoser = 1;//离线资产提升计数
    private float multiDiffcult = 1;//远程配置难度系数
    private int useVebrating = 1;//振动启用关闭
    private int soundOn = 1;//声音启用关闭
    private int unLockedThemIndex = 1;//解锁的主题序列


    /// <summary>
    /// Fields keep their initializers until set. currentLevelIndex and carCost have none and start
    /// at 0. Most upgrade counters and multipliers start at 1.
    /// </summary>
    public GameData()
    {

    }
}
