/// <summary>
/// Battle flow states kept by BattleManager.GameState.
/// </summary>
public enum EGameState
{
    GameStart,          //主菜单，汽车自动左右跑
    GamePre,            //关卡已开始，等待第一次按下
    GameBattle,         //战斗中
    GamePause,          //暂停
    GameWin,            //胜利
    GameLose,           //失败
    GameGuideStart,     //新手引导中
    GameGuideEnd,       //引导或解锁面板结束
    PlayInsti,          //播放插屏广告
    CollectBossIcon     //升级引导之后，可以开始
}
