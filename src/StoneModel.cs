/*
 * Holds a stone's initial and current hp, spawn flags, type, size and BattleManager reference.
 * TakeDamage only subtracts and never clamps at zero, so CurrentHp can go negative and callers
 * must decide when the stone is destroyed. The parameterless constructor gives 100 hp and a Normal
 * type, and leaves the size at its enum default and the manager null.
 */
using UnityEngine;

/// <summary>
/// 石头模型
/// </summary>
public class StoneModel 
{

    private int initHp;//初始血量
    private int currentHp;//当前血量
    private bool isNewStone;//是否新生成的石头
    private bool isFromLeft;//角色出生点是否在左
    private BattleManager gameManager;
    private EStoneType stoneType;
    private EStoneSizeType sizeType;

    public StoneModel(int stoneHp,bool isNewStone,bool isFromLeftToSet,EStoneType stoneType,EStoneSizeType sizeTypeToSet,BattleManager gameManagerToSet)
    {
        InitHp = stoneHp;
        CurrentHp = stoneHp;
        IsNewStone = isNewStone;
        IsFromLeft = isFromLeftToSet;
        GameManager = gameManagerToSet;
        StoneType = stoneType;
        this.sizeType = sizeTypeToSet;
    }
    public StoneModel()
    {
        InitHp = 100;
        CurrentHp = this.InitHp;
        StoneType = EStoneType.Normal;
    }

    /// <summary>
    /// 受到伤害 
    /// </summary>
    /// <param name="damage"></param>
    public void TakeDamage(int damage)
    {
        CurrentHp -= damage;
    }
    public BattleManager GameManager { get => gameManager; set => gameManager = value; }
    public int InitHp { get => initHp; set => initHp = value; }
    public int CurrentHp { get => currentHp; set => currentHp = value; }
    public bool IsNewStone { get => isNewStone; set => isNewStone = value; }
    public bool IsFromLeft { get => isFromLeft; set => isFromLeft = value; }
    public EStoneType StoneType { get => stoneType; set => stoneType = value; }
    public EStoneSizeType SizeType { get => sizeType; set => sizeType = value; }
}
