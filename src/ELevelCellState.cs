/// <summary>
/// State of one cell on the level progress row.
/// </summary>
public enum ELevelCellState
{
    HadPlay,    //已经玩过
    Playing,    //当前关卡
    WillPlay    //将要玩
}
