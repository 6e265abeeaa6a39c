using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The boss gallery grid inside BossSelectPanel: one tile per saved photo image&lt;n&gt;.jpg (oldest
/// first), then the camera tile and the reward tile, so the newest photo is third from last.
/// </summary>
public class GalleryListController : MonoBehaviour
{
    public int columns = 3;             //每行个数
    public float cellWidth = 200;
    public float cellHeight = 200;

    private BossSelectPanel bossSelectPanel;
    private List<GalleryItemContro> items = new List<GalleryItemContro>();
    private bool isGarbegeState = false;    //删除模式

    public BossSelectPanel BossSelectPanel { get => bossSelectPanel; }
    public bool IsGarbegeState { get => isGarbegeState; }

    private void Awake()
    {
        // The panel is an ancestor of this list.
        Transform parent = transform;
        while (parent != null && bossSelectPanel == null)
        {
            bossSelectPanel = parent.GetComponent<BossSelectPanel>();
            parent = parent.parent;
        }
    }

    /// <summary>
    /// Rebuilds every tile. Photos load over the next frames; each one reports to the panel's
    /// SelectedTailItem when it is ready.
    /// </summary>
    public void FlushList()
    {
        ClearItems();
        isGarbegeState = false;

        List<string> photoNames = GetPhotoNames();
        bossSelectPanel.OnSetUnLockedItemCount(photoNames.Count);
        for (int i = 0; i < photoNames.Count; i++)
        {
            GalleryItemContro item = CreateItem(Path.GetFileNameWithoutExtension(photoNames[i]), photoNames[i]);
            NativePlantformCallHelper._instance.StartCoroutine(NativePlantformCallHelper._instance.LoadImage(photoNames[i], item));
        }

        CreateItem("Item-Camera", null).LoadFinishImageSetItemModel(new GalleryItemModel(EGalleryItemState.CameraItem, null));
        CreateItem("Item-Reward", null).LoadFinishImageSetItemModel(new GalleryItemModel(EGalleryItemState.RewardItem, null));
        UpdateGrid();
    }

    /// <summary>
    /// Lays the tiles out in rows of `columns`, left to right, top to bottom.
    /// </summary>
    public void UpdateGrid()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition = new Vector3((i % columns) * cellWidth, -(i / columns) * cellHeight, 0);
        }
    }

    public void GarbegeClick()
    {
        isGarbegeState = true;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].UnSelectItem();
            items[i].ShowDeleteMark(true);
        }
    }

    public void ResetGarbegeClick()
    {
        isGarbegeState = false;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ShowDeleteMark(false);
        }
    }

    public void OnItemLoaded(GalleryItemContro item)
    {
        // A tile from an earlier refresh may still finish loading; it is ignored.
        if (items.Contains(item))
        {
            bossSelectPanel.SelectedTailItem(item);
        }
    }

    /// <summary>
    /// After one photo is deleted the later photos move down one name each, so the photos stay
    /// image0 … image&lt;n-1&gt;: OpenCameraPanel names the next photo by their count, and the saved
    /// boss index loads image&lt;index&gt;.jpg. Then the list leaves delete mode.
    /// </summary>
    public void OnItemDeleted(GalleryItemContro item)
    {
        int index = items.IndexOf(item);
        items.Remove(item);
        DestroyItem(item);
        string freeName = item.ImageName;
        for (int i = index; i < items.Count && items[i].ImageName != null; i++)
        {
            string oldName = items[i].ImageName;
            items[i].MoveToName(freeName);
            freeName = oldName;
        }
        ResetGarbegeClick();
        UpdateGrid();
        bossSelectPanel.DeleteFinished();
    }

    private GalleryItemContro CreateItem(string itemName, string imageName)
    {
        GameObject go = Instantiate(GamePoorManager._instance._galleryItemPrefab);
        go.name = itemName;
        go.transform.parent = transform;
        go.SetActive(true);
        GalleryItemContro item = go.GetComponent<GalleryItemContro>();
        item.InitItem(this, imageName);
        items.Add(item);
        return item;
    }

    private void ClearItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                DestroyItem(items[i]);
            }
        }
        items.Clear();
    }

    private void DestroyItem(GalleryItemContro item)
    {
        // Hidden at once, since Destroy only happens at the end of the frame.
        item.gameObject.SetActive(false);
        Destroy(item.gameObject);
    }

    /// <summary>
    /// image&lt;n&gt;.jpg files directly under persistentDataPath, by n ascending.
    /// </summary>
    private List<string> GetPhotoNames()
    {
        List<string> names = new List<string>();
        string path = Application.persistentDataPath;
        if (!Directory.Exists(path))
        {
            return names;
        }
        string[] files = Directory.GetFiles(path, "image*.jpg");
        for (int i = 0; i < files.Length; i++)
        {
            string fileName = Path.GetFileName(files[i]);
            if (GetPhotoNumber(fileName) >= 0)
            {
                names.Add(fileName);
            }
        }
        names.Sort((a, b) => GetPhotoNumber(a).CompareTo(GetPhotoNumber(b)));
        return names;
    }

    //image12.jpg 返回 12，不是照片返回 -1
    private int GetPhotoNumber(string fileName)
    {
        int number;
        if (fileName.StartsWith("image") && fileName.EndsWith(".jpg") &&
            int.TryParse(fileName.Substring(5, fileName.Length - 9), out number) && number >= 0)
        {
            return number;
        }
        return -1;
    }
}
