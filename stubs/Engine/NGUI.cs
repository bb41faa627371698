// Stand-in for the NGUI widget kit (not NGUI): widgets hold their state and draw nothing; tweens and sprite
// animations run on the frame clock, finish and call their callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    // 最近的上级 UIRect；通用预制体里没有时由上级物体提供一个 UIPanel，没有脚本的中间物体则作为容器提供一个 UIWidget
    public UIRect parent
    {
        get
        {
            Transform p = transform.parent;
            if (p != null && p.gameObject.generated && p.GetComponents<MonoBehaviour>().Length == 0) return p.GetComponent<UIWidget>();
            for (Transform t = transform.parent; t != null; t = t.parent)
                foreach (UIRect r in t.GetComponents<UIRect>()) return r;
            return transform.parent != null && transform.parent.gameObject.generated ? transform.parent.GetComponent<UIPanel>() : null;
        }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public Pivot pivot = Pivot.Center;
    public bool isVisible { get { return gameObject.activeInHierarchy && color.a * alpha > 0.001f; } }
    // x,y: 左下角, z,w: 右上角（相对中心）
    public Vector4 drawingDimensions { get { return new Vector4(-width / 2f, -height / 2f, width / 2f, height / 2f); } }
    public void SetDimensions(int w, int h) { width = w; height = h; }
    /// <summary>
    /// This is empty in this stub, while NGUI's version rounds the widget's position and scale to
    /// whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
    public Color gradientTop = Color.white, gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    UIAtlas atlas_;
    // 通用预制体里的精灵带着一个空白图集
    public UIAtlas atlas { get { if (atlas_ == null && gameObject != null && gameObject.generated) atlas_ = Resources.Load<UIAtlas>(name); return atlas_; } set { atlas_ = value; } }
    public void MakePixelPerfectByScale(int scale)
    {
        UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sd != null) SetDimensions(sd.width * scale, sd.height * scale);
    }
}

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }
    public int depth;
    public Vector2 clipOffset;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
}

public class UISlider : MonoBehaviour
{
    public float value;
    public UIWidget foregroundWidget;
    void Awake() { if (foregroundWidget == null) foregroundWidget = GetComponentInChildren<UIWidget>(); }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    string value_ = "";
    public string value { get { return value_; } set { value_ = value ?? ""; if (label == null) Awake(); if (label != null) label.text = value_; } }
    void Awake() { if (label == null) label = GetComponentInChildren<UILabel>(); }
}

// 按钮：点击时执行编辑器里接好的 onClick
public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { foreach (EventDelegate d in onClick.ToArray()) d.Execute(); }
}

public class UISpriteData { public string name = ""; public int width, height; }

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

// 表格排列：子物体按行排开
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    void Update()
    {
        // Children are placed only when repositionNow is set, in child order, while NGUI's UIGrid
        // also repositions in Start and can sort.
        if (!repositionNow) return;
        repositionNow = false;
        int i = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, 0);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public bool canMoveHorizontally = true, canMoveVertically = true;
    /// <summary>
    /// This jumps to the origin in this stub, while NGUI's version places the content from its
    /// bounds.
    /// </summary>
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UIDragScrollView : MonoBehaviour { public UIScrollView scrollView; }

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    /// <summary>
    /// strength is ignored, and the next Update jumps straight to pos, while NGUI springs towards
    /// it over several frames.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.enabled = true;
        return sp;
    }
    void Update() { transform.localPosition = target; enabled = false; }
}

public class UICamera : MonoBehaviour { public static Camera mainCamera { get { return Camera.main; } } }

public class EventDelegate
{
    public delegate void Callback();
    Callback callback;
    public bool oneShot;
    public EventDelegate(Callback call) { callback = call; }
    public void Execute() { if (callback != null) callback(); }
    public override bool Equals(object obj)
    {
        if (obj is EventDelegate d) return Equals(d.callback, callback);
        if (obj is Callback c) return Equals(c, callback);
        return false;
    }
    public override int GetHashCode() { return callback == null ? 0 : callback.GetHashCode(); }
}

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

// 补间：在帧循环里推进，结束时调用 onFinished
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f, delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor, startAt = -1f;
    int dir = 1;
    public AnimationOrTween.Direction direction { get { return dir < 0 ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

    // 同一个回调只登记一次（NGUI 的 EventDelegate.Add）
    public void AddOnFinished(EventDelegate.Callback call) { AddOnFinished(new EventDelegate(call)); }
    public void AddOnFinished(EventDelegate del) { if (!onFinished.Contains(del)) onFinished.Add(del); }
    public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }
    public void RemoveOnFinished(EventDelegate.Callback call) { onFinished.Remove(new EventDelegate(call)); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Toggle() { Play(dir < 0); }
    public void Play(bool forward) { dir = forward ? 1 : -1; startAt = -1f; enabled = true; }
    public void ResetToBeginning() { factor = dir > 0 ? 0f : 1f; startAt = -1f; Sample(factor); }

    void Update()
    {
        if (startAt < 0) startAt = Time.time + delay;
        if (Time.time < startAt) return;
        factor += (duration > 0 ? Time.deltaTime / duration : 1f) * dir;
        // Only the play-once style exists in this stub, so reaching either end stops the tween,
        // while NGUI's UITweener can also loop or ping-pong.
        if (factor >= 1f || factor <= 0f)
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            enabled = false;
            startAt = -1f;
            foreach (EventDelegate d in onFinished.ToArray()) { d.Execute(); if (d.oneShot) onFinished.Remove(d); }
            return;
        }
        Sample(factor);
    }
    protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tp.from = go.transform.localPosition;
        tp.to = pos;
        tp.duration = duration;
        tp.ResetToBeginning();
        tp.PlayForward();
        return tp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void Sample(float f) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float f) { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = Mathf.Lerp(from, to, f); }
}

// 帧动画：按图集里的帧数和帧率播放，播完调用 Complete
public class UISpriteAnimation : MonoBehaviour
{
    public delegate void CompleteDelegate(Transform tr);
    public event CompleteDelegate Complete;
    public int framesPerSecond = 30;
    public float framesPerScale = 1f;
    public bool loop = true, PlayOnce, PlayOnceActive, LoopComplete;
    public const int BlankFrames = 10;
    float elapsed;

    void Update()
    {
        UISprite sprite = GetComponent<UISprite>();
        // Every sprite in the atlas counts as a frame (BlankFrames when there are none), and
        // spriteName never changes, while NGUI's version picks sprites by name prefix and shows
        // each in turn.
        int frames = sprite != null && sprite.atlas != null && sprite.atlas.spriteList.Count > 0 ? sprite.atlas.spriteList.Count : BlankFrames;
        float length = frames / (float)Mathf.Max(1, framesPerSecond) * Mathf.Max(0.01f, framesPerScale);
        elapsed += Time.deltaTime;
        if (elapsed < length) return;
        elapsed = 0f;
        if (loop)
        {
            if (LoopComplete && Complete != null) Complete(transform);
            return;
        }
        enabled = false;
        if (Complete != null) Complete(transform);
        if (PlayOnce) Destroy(gameObject);
        else if (PlayOnceActive) gameObject.SetActive(false);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
