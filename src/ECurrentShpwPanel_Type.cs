/// <summary>
/// Upgrade tab shown at the bottom of the menu. Stored as an int; 1 (SpeedPanel) is the default.
/// </summary>
public enum ECurrentShpwPanel_Type
{
    SpeedPanel = 1,     //射速
    DamagePanel = 2,    //火力
    OnLine = 3,         //在线收益
    OffLine = 4         //离线收益
}
