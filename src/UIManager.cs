using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the uGUI widgets: panel name → widget name → object. Widgets (UIBehaviour,
/// UISubManager) register themselves; UIBase looks them up by its own name. Must be in the scene
/// before the panels so that its Awake runs first.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    private Dictionary<string, Dictionary<string, GameObject>> allWights = new Dictionary<string, Dictionary<string, GameObject>>();

    private void Awake()
    {
        instance = this;
    }

    public void RegistWight(string panelName, string wightName, GameObject obj)
    {
        if (!allWights.ContainsKey(panelName))
        {
            allWights[panelName] = new Dictionary<string, GameObject>();
        }
        allWights[panelName][wightName] = obj;
    }

    public void UnRegistPanel(string panelName)
    {
        allWights.Remove(panelName);
    }

    public GameObject GetWightObj(string panelName, string wightName)
    {
        Dictionary<string, GameObject> wights;
        GameObject obj;
        if (allWights.TryGetValue(panelName, out wights) && wights.TryGetValue(wightName, out obj))
        {
            return obj;
        }
        return null;
    }

    /// <summary>
    /// The name of the nearest UIBase at or above this object, i.e. the panel it belongs to.
    /// </summary>
    public static string GetPanelName(Transform wight)
    {
        for (Transform t = wight; t != null; t = t.parent)
        {
            if (t.GetComponent<UIBase>() != null)
            {
                return t.name;
            }
        }
        return null;
    }
}
