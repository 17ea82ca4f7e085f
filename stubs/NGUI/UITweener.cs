// Stand-in for NGUI 2.x (UITweener, TweenPosition, TweenAlpha, TweenRotation, TweenScale): tweens driven by the simulated clock.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor { get { return mFactor; } }

    void Update()
    {
        // NGUI's tweeners can run on real time and ignore the time scale; this stub always uses
        // Time.deltaTime and Time.time, so a time scale of 0 stops it.
        float delta = Time.deltaTime;
        float time = Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }

        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)System.Math.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);

            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }

            // Disable unless the receiver started it again
            if (mFactor == 1f && mAmountPerDelta > 0f || mFactor == 0f && mAmountPerDelta < 0f)
            {
                enabled = false;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void OnDisable()
    {
        mStarted = false;
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - (float)System.Math.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = (float)System.Math.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            float pi2 = Mathf.PI * 2f;
            val = val - (float)System.Math.Sin(val * pi2) / pi2;
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }
        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) val = 7.5685f * val * val;
        else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        return val;
    }

    // Plays forward (towards "to") or in reverse (towards "from") from the current factor.
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    // Back to the start of the current direction, applied at once.
    public void Reset()
    {
        mStarted = false;
        mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

// Fades the panel on its object, or else the first widget at or under it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    UIPanel mPanel;

    public float alpha
    {
        get
        {
            Cache();
            if (mWidget != null) return mWidget.alpha;
            if (mPanel != null) return mPanel.alpha;
            return 0f;
        }
        set
        {
            Cache();
            if (mWidget != null) mWidget.alpha = value;
            else if (mPanel != null) mPanel.alpha = value;
        }
    }

    void Cache()
    {
        if (mWidget != null || mPanel != null) return;
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

// Turns the local Euler angles from "from" to "to".
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI turns by Quaternion.Slerp between the two rotations; this stub lerps the Euler
        // angles, so from z 350 to z 10 it turns 340 degrees back through 180 instead of 20
        // degrees through 0.
        transform.localEulerAngles = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI's TweenScale can also flag a UITable above it for repositioning (updateTable); this
        // stub has no such option and only sets the scale.
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
