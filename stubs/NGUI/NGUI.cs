// Stand-in for NGUI (not the real package): only the members the game calls, plus a few for the host.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback held by a button or toggle; the game only builds these from method groups.</summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback call;

    public EventDelegate(Callback call) { this.call = call; }

    /// <summary>Runs each callback of the list in turn.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++) list[i]?.call?.Invoke();
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Disabled }

    public State state { get; private set; }

    /// <summary>Records the state; there is no colour fade to play.</summary>
    public virtual void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string sprite;

    /// <summary>The sprite shown in the Normal state, put on this object's UISprite while Normal.</summary>
    public string normalSprite
    {
        get { return sprite; }
        set { sprite = value; if (state == State.Normal) ShowSprite(); }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal) ShowSprite();
    }

    void ShowSprite()
    {
        UISprite ui = GetComponent<UISprite>();
        if (ui != null && !string.IsNullOrEmpty(sprite)) ui.spriteName = sprite;
    }

    // A click reaches the button as SendMessage("OnClick"); a disabled button ignores it.
    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public int width { get; set; }
    public int height { get; set; }
    public int depth { get; set; }
    public Material material { get; set; }
}

public class UILabel : UIWidget
{
    string shown = "";

    public string text { get { return shown; } set { shown = value ?? ""; } }
}

public class UISprite : UIWidget
{
    float fill = 1f;

    public string spriteName { get; set; }
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

/// <summary>
/// Moves transform.localPosition between from (factor 0) and to (factor 1) over duration seconds of
/// unscaled time, like NGUI's tweeners (ignoreTimeScale). Runs while enabled; an enabled tween plays
/// forward on its own, and it disables itself when it reaches either end.
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;

    /// <summary>1 while playing (or last played) forward, -1 in reverse.</summary>
    public int direction { get; private set; } = 1;
    public float tweenFactor { get; private set; }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(int dir)
    {
        direction = dir;
        enabled = true;
        Sample();
    }

    void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp01(tweenFactor + step * direction);
        Sample();
        if (tweenFactor == (direction > 0 ? 1f : 0f)) enabled = false;
    }

    void Sample()
    {
        transform.localPosition = Vector3.Lerp(from, to, tweenFactor);
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    /// <summary>Stand-in extra for the host: one whole drag (start, move by delta, finish).</summary>
    public void Drag(Vector3 delta)
    {
        onDragStarted?.Invoke();
        transform.localPosition += delta;
        onDragFinished?.Invoke();
    }
}

/// <summary>
/// Checkbox. Until its Start, value holds startsActive and nothing is reported; Start reports
/// startsActive through onChange; after that each change of value is reported. A click flips it.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool started;
    bool on;

    public bool value
    {
        get { return started ? on : startsActive; }
        set
        {
            if (!started) startsActive = value;
            else if (on != value) Report(value);
        }
    }

    void Start()
    {
        started = true;
        Report(startsActive);
    }

    void Report(bool state)
    {
        on = state;
        EventDelegate.Execute(onChange);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIProgressBar : MonoBehaviour
{
    float shown = 1f;

    public float value { get { return shown; } set { shown = Mathf.Clamp01(value); } }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    /// <summary>The listener on go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
