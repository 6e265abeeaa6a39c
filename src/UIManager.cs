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

    /// <summary>
    /// Registers a widget under the name of the nearest UIBase at or above it, i.e. its panel.
    /// </summary>
    public void RegistWight(Transform wight)
    {
        for (Transform t = wight; t != null; t = t.parent)
        {
            if (t.GetComponent<UIBase>() != null)
            {
                if (!allWights.ContainsKey(t.name))
                {
                    allWights[t.name] = new Dictionary<string, GameObject>();
                }
                allWights[t.name][wight.name] = wight.gameObject;
                return;
            }
        }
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
}
