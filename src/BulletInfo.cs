/*
 * Plain data holder for one bullet's speed, target x, damage, alive flag and manager; both
 * constructors mark the bullet alive, and the parameterless one leaves the manager null and the
 * target x at zero.
 */
using UnityEngine;

public class BulletInfo
{
    public float moveSpeed;//移动速度
    public float targetPosX;//子弹朝向的质点
    public int damage;//伤害
    public bool isAlive;//是否活着

    public BulletManager mBulletManager;//管理中心

    //初始化数据
    public BulletInfo(BulletManager bulletManager, int damageToSet, float targetPosX, float moveSpeedToSet =10.575f)
    {
        this.mBulletManager = bulletManager;
        this.moveSpeed = moveSpeedToSet;
        this.damage = damageToSet;
        this.targetPosX = targetPosX;
        isAlive = true;
    }

    public BulletInfo()
    {
        this.moveSpeed = 10.575f;
        this.damage = 1;
        isAlive = true;
    }

}
