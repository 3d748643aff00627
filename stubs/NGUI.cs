// Stand-in for the NGUI interface kit: only the members the menu scripts call; not NGUI itself.
using UnityEngine;

/// <summary>
/// A text label.
/// </summary>
public class UILabel : MonoBehaviour
{
    public string text = "";
}

/// <summary>
/// An image. Only its state is kept; nothing is drawn.
/// </summary>
public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float fillAmount = 1f;
    public Color color = Color.white;

    public float alpha
    {
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    public void MakePixelPerfect()
    {
    }
}

/// <summary>
/// Base of the tweens. Runs on real time so it keeps going while Time.timeScale is 0.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut,
    }

    public Method method;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    private float mFactor;
    private bool mForward = true;
    private float mLastRealTime;

    void OnEnable()
    {
        mLastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = now - mLastRealTime;
        mLastRealTime = now;

        float step = delta / duration;
        mFactor += mForward ? step : -step;

        bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
        if (finished)
        {
            mFactor = mForward ? 1f : 0f;
        }
        OnUpdate(Ease(mFactor));

        if (finished)
        {
            enabled = false;
            if (eventReceiver != null)
            {
                eventReceiver.SendMessage(callWhenFinished, gameObject.name, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Plays backward when the factor is past 0, otherwise forward.
    /// </summary>
    public void Toggle()
    {
        mForward = !(mFactor > 0f);
        enabled = true;
    }

    /// <summary>
    /// Puts the factor back at the start of the current direction and applies it.
    /// </summary>
    public void Reset()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(Ease(mFactor));
    }

    /// <summary>
    /// Used by Begin: start from 0, play forward.
    /// </summary>
    protected void Restart(float newDuration)
    {
        duration = newDuration;
        mFactor = 0f;
        mForward = true;
        mLastRealTime = Time.realtimeSinceStartup;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor);

    private float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseInOut:
                return f * f * (3f - 2f * f);
            default:
                return f;
        }
    }
}

/// <summary>
/// Tweens transform.localScale.
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = go.GetComponent<TweenScale>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenScale>();
        }
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Restart(duration);
        return comp;
    }
}

/// <summary>
/// Tweens transform.localPosition.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenPosition>();
        }
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.Restart(duration);
        return comp;
    }
}

/// <summary>
/// The color tween. Nothing in this code sets its colors, so it only runs and reports.
/// </summary>
public class TweenColor : UITweener
{
    protected override void OnUpdate(float factor)
    {
    }
}

/// <summary>
/// Moves and turns this transform between two others.
/// </summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor)
    {
        transform.position = Vector3.Lerp(from.position, to.position, factor);
        transform.rotation = Quaternion.Lerp(from.rotation, to.rotation, factor);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(state);
        }
    }

    public static void PlaySound(AudioClip clip)
    {
        PlaySound(clip, 1f, 1f);
    }

    /// <summary>
    /// Nothing is heard here.
    /// </summary>
    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
    }
}

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
}

/// <summary>
/// Base for scripts that time themselves on real time. Defines no Start/Update/OnDestroy so the
/// subclasses' own ones are the ones called.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour
{
    private bool mHasTime;
    private float mLastRealTime;

    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mHasTime ? now - mLastRealTime : 0f;
        mHasTime = true;
        mLastRealTime = now;
        return delta;
    }
}

/// <summary>
/// Input. Click stands for a finger tapping the named object.
/// </summary>
public static class UICamera
{
    /// <summary>
    /// Taps the newest active object with this name. Returns false when there is none or its
    /// collider is disabled.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject target = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                target = go;
            }
        }
        if (target == null)
        {
            return false;
        }
        BoxCollider box = target.GetComponent<BoxCollider>();
        if (box != null && !box.enabled)
        {
            return false;
        }
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
