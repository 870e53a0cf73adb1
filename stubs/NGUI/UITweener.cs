// Stand-in for NGUI's IgnoreTimeScale and UITweener: a tween runs for its duration in real time
// (whatever Time.timeScale is) and raises onFinished when it has run. It moves nothing itself.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    float mLastTime = -1f;

    /// <summary>
    /// Real seconds since the last call (0 on the first call).
    /// </summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mLastTime < 0f ? 0f : now - mLastTime;
        mLastTime = now;
        return delta;
    }
}

public class UITweener : IgnoreTimeScale
{
    public delegate void OnFinished(UITweener tween);

    public OnFinished onFinished;
    public float duration = 1f;

    bool mPlaying;
    bool mForward = true;
    float mFactor;

    /// <summary>
    /// How far the tween has run, from 0 (start) to 1 (end).
    /// </summary>
    public float tweenFactor
    {
        get { return mFactor; }
    }

    /// <summary>
    /// Runs the tween from its start to its end (forward) or back from its end to its start.
    /// </summary>
    public void Play(bool forward)
    {
        mForward = forward;
        mFactor = forward ? 0f : 1f;
        mPlaying = true;
        UpdateRealTimeDelta();
        enabled = true;
    }

    void Update()
    {
        if (!mPlaying) return;
        float step = duration > 0f ? UpdateRealTimeDelta() / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        if (mFactor == (mForward ? 1f : 0f))
        {
            mPlaying = false;
            if (onFinished != null) onFinished(this);
        }
    }
}
