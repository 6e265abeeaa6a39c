/// <summary>
/// Kind of the current level. Normal is the ordinary level; every fifth level is Trump, and a
/// level with the player's photo is Boss.
/// </summary>
public enum ELevelType
{
    Normal,         //普通关卡
    Boss,           //Boss关卡
    Trump,          //特朗普关卡
    BossAndTrmp     //Boss和特朗普
}
