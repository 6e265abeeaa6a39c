// Stand-in for NGUI (not the real package): only the members the game calls, plus a few for the host.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback held by a button or toggle; the game only builds these from method groups.</summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    /// <summary>Runs every delegate of the list in order (the list may grow while it runs).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null) list[i].Execute();
        }
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Disabled = 3 }

    protected State mState = State.Normal;

    public State state { get { return mState; } }

    /// <summary>Records the state; there is no colour fade to play.</summary>
    public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;

    protected string mNormalSprite;

    /// <summary>The sprite shown in the Normal state; set at once on a UISprite of this object while Normal.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (state == State.Normal) SetSprite(mNormalSprite);
        else if (state == State.Disabled) SetSprite(disabledSprite);
    }

    private void SetSprite(string sp)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sp)) sprite.spriteName = sp;
    }

    // A click reaches the button as SendMessage("OnClick"); a disabled button ignores it.
    private void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIWidget : MonoBehaviour
{
    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual Material material { get { return null; } set { } }
}

public class UILabel : UIWidget
{
    protected string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIBasicSprite : UIWidget
{
    protected float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    protected string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    protected Material mMat;
    protected Texture mTexture;

    public override Material material { get { return mMat; } set { mMat = value; } }
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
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

    protected float mFactor = 0f;
    protected int mDirection = 1;

    /// <summary>1 while playing (or last played) forward, -1 in reverse.</summary>
    public int direction { get { return mDirection; } }
    public float tweenFactor { get { return mFactor; } }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    private void Play(int dir)
    {
        mDirection = dir;
        if (!enabled) enabled = true;
        Sample();
    }

    private void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        Sample();
        if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f)) enabled = false;
    }

    private void Sample()
    {
        transform.localPosition = Vector3.Lerp(from, to, mFactor);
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
        if (onDragStarted != null) onDragStarted();
        transform.localPosition += delta;
        if (onDragFinished != null) onDragFinished();
    }
}

/// <summary>
/// Checkbox. Before its Start, value only records the state (and startsActive); Start applies
/// startsActive and runs onChange; after that every change of value runs onChange. A click flips it.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    private void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    private void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
        }
        else if (mIsActive != state)
        {
            mIsActive = state;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    private void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIProgressBar : MonoBehaviour
{
    protected float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    /// <summary>The listener on go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
