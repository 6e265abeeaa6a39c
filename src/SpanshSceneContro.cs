using UnityEngine;
using UnityEngine.SceneManagement;

public class SpanshSceneContro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds the method by name, so renaming ChangeScene silently drops the one-second
        // switch.
        Invoke("ChangeScene",1.0f);
    }

    /// <summary>
    /// 切换到下一Level
    /// </summary>
    private void ChangeScene()
    {
        // Build index 1 in the scene list.
        SceneManager.LoadScene(1);
     
    }
}
