/// <summary>
/// Why the boss picker refreshes: opened by the player, or a new photo was just added.
/// </summary>
public enum EBossFlushType
{
    OpenFlush,      //打开界面刷新
    NewPhotoFlush   //新照片刷新
}
