// Stand-in for NGUI's UIButtonTween: when its trigger happens on the button (a click or a double
// click), it plays the tweens of its target and raises onFinished with each tween as it ends.
// A click reaches it as the engine's mouse click on the button's collider (OnMouseUpAsButton); a
// second one soon after is also a double click.
using System;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
    /// <summary>
    /// Holds an AnimationOrTween.Trigger value. That enum is declared in the game's own code, which
    /// this stand-in cannot see, so any enum value converts to this and compares by its number.
    /// </summary>
    public struct TriggerValue
    {
        // Numbers of the members in AnimationOrTween.Trigger.
        internal const int OnClick = 0;
        internal const int OnDoubleClick = 10;

        internal readonly int value;

        TriggerValue(int value)
        {
            this.value = value;
        }

        public static implicit operator TriggerValue(Enum trigger)
        {
            return new TriggerValue(Convert.ToInt32(trigger));
        }

        public static bool operator ==(TriggerValue a, TriggerValue b) { return a.value == b.value; }
        public static bool operator !=(TriggerValue a, TriggerValue b) { return a.value != b.value; }
        public override bool Equals(object o) { return o is TriggerValue && ((TriggerValue)o).value == value; }
        public override int GetHashCode() { return value; }
    }

    const float DOUBLE_CLICK_TIME = 0.25f;

    /// <summary>
    /// The object whose tweens are played (this one when not set).
    /// </summary>
    public GameObject tweenTarget;
    public TriggerValue trigger;
    public UITweener.OnFinished onFinished;

    float mLastClick = -1f;

    void OnMouseUpAsButton()
    {
        float now = Time.realtimeSinceStartup;
        bool isDouble = mLastClick >= 0f && now - mLastClick <= DOUBLE_CLICK_TIME;
        mLastClick = isDouble ? -1f : now;
        if (trigger.value == TriggerValue.OnClick || (isDouble && trigger.value == TriggerValue.OnDoubleClick)) Play();
    }

    /// <summary>
    /// Plays the target's tweens, unless this component or the button is switched off.
    /// </summary>
    void Play()
    {
        if (!enabled) return;
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;

        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            tw.onFinished = raiseFinished;
            tw.Play();
        }
    }

    void raiseFinished(UITweener tween)
    {
        if (onFinished != null) onFinished(tween);
    }
}
