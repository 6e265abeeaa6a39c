/*
 * Holds the four button orders, seeded by SetInitBtnOrder and readable or writable through plain
 * properties.
 */
using UnityEngine;

public class UpgradeModel
{

    //默认图层order
    private int speedBtnOrder;
    private int damageBtnOrder;
    private int onLineBtnOrder;
    private int offLineBtnOrder;

    /// <summary>
    /// Expects at least four entries in speed, damage, online, offline order; a shorter array
    /// throws.
    /// </summary>
    public void SetInitBtnOrder(int[] orders)
    {
        speedBtnOrder = orders[0];
        damageBtnOrder = orders[1];
        onLineBtnOrder = orders[2];
        offLineBtnOrder = orders[3];
    }




    //由Model把数据传给Logic
    public int SpeedBtnOrder
    {
        get
        {
            return speedBtnOrder;
        }

        set
        {
            speedBtnOrder = value;
        }
    }

    public int DamageBtnOrder
    {
        get
        {
            return damageBtnOrder;
        }

        set
        {
            damageBtnOrder = value;
        }
    }

    public int OnLineBtnOrder
    {
        get
        {
            return onLineBtnOrder;
        }

        set
        {
            onLineBtnOrder = value;
        }
    }

    public int OffLineBtnOrder
    {
        get
        {
            return offLineBtnOrder;
        }

        set
        {
            offLineBtnOrder = value;
        }
    }
}
