/*
 * Builds the upgrade model and logic in Start, then wires four "_N" buttons and the background's
 * begin-drag to the logic. Start runs after UIBase.Awake has attached UIBehaviour to those
 * widgets, which the listeners need.
 */
using UnityEngine;

public class UpgradeCtr :UIBase
{
    UpgradeLogic upgradeLogic;
    UpgradeModel upgradeModel;

    //初始化Model和Logic，同时注册好按钮的方法
    void Start()
    {
        upgradeModel = new UpgradeModel();
        upgradeLogic = new UpgradeLogic(upgradeModel, this);

        AddButtonListener("Button_SpeedUp_N", upgradeLogic.OnSpeedUpClick);
        AddButtonListener("Button_DamageUp_N", upgradeLogic.OnDamageUpClick);
        AddButtonListener("Button_OnLineDegreenUp_N", upgradeLogic.OnOnLineDegreenUpClick);
        AddButtonListener("Button_OffLineDegreenUp_N", upgradeLogic.OnOffLineDegreenUpClick);

        // Only begin-drag is wired, so the panel moves once per drag start rather than following
        // the pointer.
        AddBeginDrag("Image_BG_N", upgradeLogic.OnDrag);
    }
}
