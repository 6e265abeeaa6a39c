/*
 * Gives one named uGUI child a small API for its panel's code. It registers itself with UIManager
 * as it wakes, adds listeners to the Button, Slider or Text it carries, moves its drawing order
 * among its siblings, and attaches pointer and drag callbacks through an EventTrigger that it adds
 * when the object has none. Each wrapper does nothing when the object lacks the matching
 * component.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Added by UIBase to each child named "*_N". Registers the object with UIManager under its
/// panel's name and wraps the uGUI component on it (Button, Text, Slider, EventTrigger).
/// </summary>
public class UIBehaviour : MonoBehaviour
{
    private void Awake()
    {
        // UIManager.instance must already be set when this runs, or this line throws a
        // NullReferenceException.
        UIManager.instance.RegistWight(transform);
    }

    public void AddButtonListener(UnityAction action)
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(action);
        }
    }

    public void ChangeTextContent(string text)
    {
        Text textCom = GetComponent<Text>();
        if (textCom != null)
        {
            textCom.text = text;
        }
    }

    public void AddSliderValueChangeListener(UnityAction<float> action)
    {
        Slider slider = GetComponent<Slider>();
        if (slider != null)
        {
            slider.onValueChanged.AddListener(action);
        }
    }

    //图层即在父物体下的顺序，越靠后越在上层
    public void SetOrder(int order)
    {
        transform.SetSiblingIndex(order);
    }

    public int GetOrder()
    {
        return transform.GetSiblingIndex();
    }

    public void SetTopestOrder()
    {
        transform.SetAsLastSibling();
    }

    public void SetLowstOrder()
    {
        transform.SetAsFirstSibling();
    }

    public void AddDragInterface(UnityAction<BaseEventData> action)
    {
        AddTriggerEntry(EventTriggerType.Drag, action);
    }

    public void AddBeginDragInterface(UnityAction<BaseEventData> action)
    {
        AddTriggerEntry(EventTriggerType.BeginDrag, action);
    }

    public void AddPointClickInterface(UnityAction<BaseEventData> action)
    {
        AddTriggerEntry(EventTriggerType.PointerClick, action);
    }

    private void AddTriggerEntry(EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(action);
        // Each call adds a new entry, even for an event type that is already listed, so adding the
        // same callback twice makes it fire twice per event.
        trigger.triggers.Add(entry);
    }
}
