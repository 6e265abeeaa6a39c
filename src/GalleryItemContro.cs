using System.IO;
using UnityEngine;

/// <summary>
/// One tile of the boss gallery. A photo tile is selected by a click, or deleted in delete mode;
/// the camera tile opens the photo panel and the reward tile offers an ad for one more photo.
/// Optional children: "Texture-Photo" (UITexture), "Sprite-Selected", "Sprite-Delete",
/// "Sprite-Camera", "Sprite-Reward".
/// </summary>
public class GalleryItemContro : MonoBehaviour
{
    private GalleryItemModel itemModel;
    private GalleryListController listController;
    private string imageName;                   //照片文件名，如 image0.jpg

    private GameObject selectedObj;
    private GameObject deleteObj;
    private GameObject cameraObj;
    private GameObject rewardObj;
    private UITexture photoTexture;

    public GalleryItemModel ItemModel { get => itemModel; }
    public string ImageName { get => imageName; }

    /// <summary>
    /// Set by the list right after the tile is made; imageName is null for the camera and reward
    /// tiles.
    /// </summary>
    public void InitItem(GalleryListController list, string imageName)
    {
        listController = list;
        this.imageName = imageName;
        selectedObj = FindChild("Sprite-Selected");
        deleteObj = FindChild("Sprite-Delete");
        cameraObj = FindChild("Sprite-Camera");
        rewardObj = FindChild("Sprite-Reward");
        GameObject photoObj = FindChild("Texture-Photo");
        photoTexture = photoObj != null ? photoObj.GetComponent<UITexture>() : null;
        SetChildActive(selectedObj, false);
        SetChildActive(deleteObj, false);
    }

    /// <summary>
    /// Called when the photo has loaded (NativePlantformCallHelper.LoadImage), and by the list for
    /// the camera and reward tiles.
    /// </summary>
    public void LoadFinishImageSetItemModel(GalleryItemModel model)
    {
        itemModel = model;
        if (photoTexture != null)
        {
            photoTexture.mainTexture = model.ItemImage;     //显示照片
        }
        SetChildActive(cameraObj, model.ItemState == EGalleryItemState.CameraItem);
        SetChildActive(rewardObj, model.ItemState == EGalleryItemState.RewardItem);
        if (model.ItemState == EGalleryItemState.UnLocked && listController != null)
        {
            listController.OnItemLoaded(this);
        }
    }

    public void SeletItem()
    {
        SetChildActive(selectedObj, true);
    }

    public void UnSelectItem()
    {
        SetChildActive(selectedObj, false);
    }

    public void ShowDeleteMark(bool show)
    {
        SetChildActive(deleteObj, show && IsPhoto());
    }

    /// <summary>
    /// NGUI click.
    /// </summary>
    private void OnClick()
    {
        // A photo that has not loaded yet cannot be picked.
        if (itemModel == null || listController == null)
        {
            return;
        }
        BossSelectPanel panel = listController.BossSelectPanel;
        switch (itemModel.ItemState)
        {
            case EGalleryItemState.UnLocked:
                if (listController.IsGarbegeState)
                {
                    DeletePhoto();
                }
                else
                {
                    panel.SelectedItem(this);
                }
                break;
            case EGalleryItemState.CameraItem:
                // Taking a photo needs a photo attempt left; the reward tile gives more.
                if (GamePoorManager._instance.ReadyPhotoTimes > 0)
                {
                    panel.TurnToCameraPanel();
                }
                else
                {
                    Debug.Log("没有拍照次数了");
                }
                break;
            case EGalleryItemState.RewardItem:
                panel.TurnToPhotoRewad();
                break;
        }
    }

    private void DeletePhoto()
    {
        string path = Application.persistentDataPath + "/" + imageName;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        Debug.Log("删除照片: " + imageName);
        listController.OnItemDeleted(this);
    }

    /// <summary>
    /// After an earlier photo was deleted this one moves down to the free name (image2.jpg to
    /// image1.jpg), file and tile.
    /// </summary>
    public void MoveToName(string newName)
    {
        File.Move(Application.persistentDataPath + "/" + imageName, Application.persistentDataPath + "/" + newName);
        imageName = newName;
        name = Path.GetFileNameWithoutExtension(newName);
    }

    private bool IsPhoto()
    {
        return imageName != null;
    }

    private GameObject FindChild(string childName)
    {
        Transform child = transform.Find(childName);
        return child != null ? child.gameObject : null;
    }

    private void SetChildActive(GameObject obj, bool active)
    {
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }
}
