// Stand-in of the NGUI toolkit (global namespace, as NGUI has it). It draws nothing: widgets hold
// what is set on them, tweens hold their settings and move their value over time when played,
// EventDelegate calls its target. Own code, written from the game scripts' calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() { if (callback != null) callback(); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }
}

// Time that runs on while Time.timeScale is 0.
public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public void SetDimensions(int w, int h) { width = w; height = h; }
    /// <summary>
    /// Does nothing in this stub. NGUI's UIWidget.MakePixelPerfect rounds the widget's local
    /// position to whole pixels and resets its scale to 1.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    // Fits the BoxCollider on this object to the widget's size.
    public void ResizeCollider()
    {
        var box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(width, height, 0f);
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = string.Empty;
    public int fontSize = 16;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    public float fillAmount = 1f;

    // Takes the size of the named sprite in the atlas, when the atlas holds it.
    public override void MakePixelPerfect()
    {
        // Sets the size to the sprite's own width and height, leaving out its padding. NGUI's
        // UISprite adds the padding and scales by the atlas's pixel size.
        UISpriteData data = atlas == null ? null : atlas.GetSprite(spriteName);
        if (data == null) return;
        width = data.width;
        height = data.height;
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISpriteData
{
    public string name = string.Empty;
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public int depth;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipOffset;

    public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }

    // The clip region's corners: bottom left, top left, top right, bottom right.
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = clipOffset.x + baseClipRegion.x - baseClipRegion.z / 2f, x1 = x0 + baseClipRegion.z;
            float y0 = clipOffset.y + baseClipRegion.y - baseClipRegion.w / 2f, y1 = y0 + baseClipRegion.w;
            return new[] {
                transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)),
                transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0)) };
        }
    }
}

public class UIProgressBar : UIRect
{
    public delegate void OnDragFinished();

    public float value;
    public UIWidget foregroundWidget;
    public OnDragFinished onDragFinished;
}

public class UISlider : UIProgressBar { }

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragFinished;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    public void ResetPosition() { SetDragAmount(0f, 0f, false); }
    /// <summary>
    /// Moves no content: it only writes the two values into the scroll bars, and only when
    /// updateScrollbars is true. So with false, as ResetPosition passes, it does nothing at all.
    /// NGUI's SetDragAmount moves the panel's content to that drag position.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (horizontalScrollBar != null && updateScrollbars) horizontalScrollBar.value = x;
        if (verticalScrollBar != null && updateScrollbars) verticalScrollBar.value = y;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

// Moves the panel towards a target position; here it arrives at once.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        transform.localPosition = target;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = string.Empty;

    // A new value is shown on the label and tells the onChange list.
    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value ?? string.Empty;
            if (label != null) label.text = mValue;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = new Color(0.88f, 0.78f, 0.59f);
    public Color pressed = new Color(0.72f, 0.64f, 0.46f);

    // Takes the colour of the widget on this object as the default again.
    public void ResetDefaultColor()
    {
        var w = GetComponent<UIWidget>();
        if (w != null) defaultColor = w.color;
    }
}

public class UIButton : UIButtonColor
{
    public string normalSprite = string.Empty;
    public string hoverSprite = string.Empty;
    public string pressedSprite = string.Empty;
    public string disabledSprite = string.Empty;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIButtonScale : MonoBehaviour
{
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}

public class UICamera : MonoBehaviour
{
    // A touch in progress; there are none here.
    public class MouseOrTouch
    {
        public Vector2 totalDelta;
    }

    public static MouseOrTouch currentTouch;

    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Places the active children one under another.
    public void Reposition()
    {
        // Always lays the children out in one column, cellHeight apart going down from the top,
        // and never reads cellWidth. NGUI's UIGrid follows its arrangement setting, which is
        // horizontal by default.
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = string.Empty;
    public bool loop = true;
    protected bool mSnap = true;
    protected bool mActive = true;
    protected int mIndex;
    protected float mDelta;
    protected UISprite mSprite;
    protected List<string> mSpriteNames = new List<string>();

    public virtual void Start() { RebuildSpriteList(); }

    // The atlas sprites whose names start with the prefix, in name order.
    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (var s in mSprite.atlas.spriteList)
            if (string.IsNullOrEmpty(namePrefix) || s.name.StartsWith(namePrefix)) mSpriteNames.Add(s.name);
        mSpriteNames.Sort();
    }

    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
    }

    protected virtual void Update()
    {
        if (!mActive || framesPerSecond <= 0) return;
        if (mSpriteNames.Count < 2) { mActive = loop; return; }
        mDelta += RealTime.deltaTime;
        float rate = 1f / framesPerSecond;
        while (rate < mDelta && mActive)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = loop; }
            if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
        }
    }
}

// A tween moves its value from `from` to `to` over `duration` seconds after `delay`, then calls
// onFinished.
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    float started = -1f;
    bool forward = true;

    public float tweenFactor { get { return factor; } }

    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
    public void Play() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        this.forward = forward;
        started = -1f;
        enabled = true;
    }
    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        started = -1f;
        Apply(factor);
    }

    protected virtual void Update()
    {
        if (started < 0f) started = Time.time + delay;
        if (Time.time < started) return;
        // Steps by the scaled Time.deltaTime and times the delay by Time.time, so a tween stands
        // still while Time.timeScale is 0, whereas NGUI's tweens ignore the time scale by default.
        // The step is linear and plays once, with no animation curve or loop style.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Apply(factor);
        if ((forward && factor >= 1f) || (!forward && factor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Apply(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float f)
    {
        float a = from + (to - from) * f;
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = a;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Apply(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
