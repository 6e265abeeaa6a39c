using UnityEngine;

/// <summary>
/// Added by UIBase to each child named "*_C", a sub-panel. It only registers itself with
/// UIManager under its panel's name, so the panel can find it like a widget.
/// </summary>
public class UISubManager : MonoBehaviour
{
    private void Awake()
    {
        UIManager.instance.RegistWight(transform);
    }
}
