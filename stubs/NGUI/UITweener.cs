// Stand-in for NGUI's UITweener: a tween runs for its duration in real time (whatever Time.timeScale
// is) and raises onFinished when it has run. It moves nothing itself.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public delegate void OnFinished(UITweener tween);

    public OnFinished onFinished;
    public float duration = 1f;

    bool mPlaying;
    float mEnd;

    /// <summary>
    /// Runs the tween from its start to its end.
    /// </summary>
    public void Play()
    {
        mEnd = Time.realtimeSinceStartup + duration;
        mPlaying = true;
        enabled = true;
    }

    void Update()
    {
        if (!mPlaying || Time.realtimeSinceStartup < mEnd) return;
        mPlaying = false;
        if (onFinished != null) onFinished(this);
    }
}
