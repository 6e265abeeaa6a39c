/*
 * Links the upgrade model to its controller. The constructor reads the four widget orders through
 * the controller and stores them in the model. OnDrag moves the controller's transform to the
 * pointer position.
 */
using UnityEngine;

public class UpgradeLogic
{
    private UpgradeModel upgradeModel;
    private UpgradeCtr upgradeCtr;

    public UpgradeLogic(UpgradeModel upgradeModelToSet, UpgradeCtr upgradeCtrToSet)
    {
        upgradeModel = upgradeModelToSet;
        upgradeCtr = upgradeCtrToSet;
        // Runs at construction, so the widgets must already be registered; otherwise GetOrder
        // yields 0 for them.
        upgradeModel.SetInitBtnOrder(GetInitBtnOrders());
    }


    //获取初始的按钮order
    public int[] GetInitBtnOrders()
    {
        // The index order 0 to 3 (speed, damage, online, offline) must match what
        // UpgradeModel.SetInitBtnOrder reads.
        int[] result = new int[4];
        result[0] = upgradeCtr.GetOrder("Button_SpeedUp_N");
        result[1] = upgradeCtr.GetOrder("Button_DamageUp_N");
        result[2] = upgradeCtr.GetOrder("Button_OnLineDegreenUp_N");
        result[3] = upgradeCtr.GetOrder("Button_OffLineDegreenUp_N");

        return result;
    }
    //Upgrade Panel四个按钮点击时调用的方法
    public void OnSpeedUpClick()
    {
    }

    public void OnDamageUpClick()
    {
    }

    public void OnOnLineDegreenUpClick()
    {
    }

    public void OnOffLineDegreenUpClick()
    {
    }

    public void UpdateUpgradePanel()
    {

    }

    //点击拖动UpgradePanel时调用的方法
    public void OnDrag(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // The cast throws if the event is not a PointerEventData.
        UnityEngine.EventSystems.PointerEventData data = (UnityEngine.EventSystems.PointerEventData)eventData;
        upgradeCtr.transform.position = data.position;
    }
}
