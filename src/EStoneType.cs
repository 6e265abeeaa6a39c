/// <summary>
/// Look of a stone: normal, with its number hidden (every fifth level), or the boss photo.
/// </summary>
public enum EStoneType
{
    Normal,     //普通石块
    HidenBoth,  //隐藏数字的石块
    Boss        //Boss石块
}
