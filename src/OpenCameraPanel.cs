/*
 * Offers the camera or the gallery as the source of a new photo and hides itself after any of its
 * three buttons is pressed. Each button sets IsFirstBossOpen to 1, so BossShowPanel's hit-boss
 * button then opens the boss selection instead of this panel. The camera and gallery requests pass
 * a file name built from the count of jpg files already stored.
 */
using UnityEngine;

public class OpenCameraPanel : MonoBehaviour {

    private UIButton openCameraBtn;
    private UIButton openGalleryBtn;
    private UIButton closeBtn;

    private void Awake()
    {
        openCameraBtn = transform.Find("Sprite-Bg/Button-OpenCamera").GetComponent<UIButton>();
        openGalleryBtn = transform.Find("Sprite-Bg/Button-OpenGalley").GetComponent<UIButton>();
        closeBtn= transform.Find("Sprite-Bg/Button-Close").GetComponent<UIButton>();

        openCameraBtn.onClick.Add(new EventDelegate(OpenCameraClick));
        openGalleryBtn.onClick.Add(new EventDelegate(OpenGalleryClick));
        closeBtn.onClick.Add(new EventDelegate(CloseClick));
    }

    // Use this for initialization
    void Start () {
        HidenPanel();
	}
	
    public void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only a true argument writes IsFirstBossOpen; Start hides the panel with the default false
    /// and leaves the flag alone.
    /// </summary>
    public void HidenPanel(bool resetFirstBossOpen = false)
    {
        if (resetFirstBossOpen)
        {
            GamePoorManager._instance.IsFirstBossOpen = 1;
        }
        gameObject.SetActive(false);
    }

    private void OpenCameraClick()
    {
        HidenPanel(true);
        NativePlantformCallHelper._instance.OpenCamera(GetNextFileName());
    }

    private void OpenGalleryClick()
    {
        HidenPanel(true);
        NativePlantformCallHelper._instance.OpenGallery(GetNextFileName());
    }

    private void CloseClick()
    {
        HidenPanel(true);
    }

    /// <summary>
    /// Names follow the count of jpg files under persistentDataPath, including subfolders, e.g. 3
    /// existing files gives "image3.jpg".
    /// </summary>
    public string GetNextFileName()
    {
        string path = Application.persistentDataPath;
        if (System.IO.Directory.Exists(path))
        {
            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(path);
            // The pattern matches any file name ending in jpg.
            System.IO.FileInfo[] files = folder.GetFiles("*jpg", System.IO.SearchOption.AllDirectories);

            Debug.Log("安卓路径下的文件个数" + files.Length);
            path = "image" + files.Length + ".jpg";
        }
        else
        {
            // With no persistentDataPath directory the count is taken as 0, giving image0.jpg.
            path = "image" + 0 + ".jpg";
        }
        return path;
    }
}
