/*
 * On a click on its collider, loads scene "main" and logs a native start event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartInput : MonoBehaviour
{
    private void OnMouseDown()
    {
        SceneManager.LoadScene("main");
        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_NEW_LEVEL, "startnew");
    }
}
