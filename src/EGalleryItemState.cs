/// <summary>
/// Kind of a tile in the boss gallery: a loaded photo, the camera tile or the reward-ad tile.
/// </summary>
public enum EGalleryItemState
{
    UnLocked,       //已解锁的照片
    CameraItem,     //拍照
    RewardItem      //看广告获得拍照次数
}
