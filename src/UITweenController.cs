using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a group of tweens. A play lasts as long as its longest tween (delay and duration); then
/// OnFinished runs, then the play's own callback. The tweens move nothing here: nothing is drawn.
/// </summary>
public class UITweenController : MonoBehaviour
{
    public UITweener[] Tweens;

    public List<EventDelegate> OnFinished = new List<EventDelegate>();

    private EventDelegate.Callback mCallback;
    private float mTimeLeft = -1f;

    public bool IsPlaying
    {
        get { return mTimeLeft >= 0f; }
    }

    public void Play()
    {
        PlayWithCallback(null);
    }

    public void PlayWithCallback(EventDelegate.Callback callback, bool reverse = false)
    {
        mCallback = callback;
        mTimeLeft = 0f;
        foreach (UITweener tween in Tweens)
        {
            mTimeLeft = Mathf.Max(mTimeLeft, tween.delay + tween.duration);
        }
        if (mTimeLeft <= 0f)
        {
            ForceEnd();
        }
    }

    public void ForceEnd()
    {
        if (!IsPlaying)
        {
            return;
        }
        mTimeLeft = -1f;
        foreach (EventDelegate finished in OnFinished.ToArray())
        {
            finished.Execute();
        }
        EventDelegate.Callback callback = mCallback;
        mCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void ResetToBeginning()
    {
        mTimeLeft = -1f;
        mCallback = null;
    }

    private void Update()
    {
        if (IsPlaying)
        {
            mTimeLeft -= Time.deltaTime;
            if (mTimeLeft <= 0f)
            {
                ForceEnd();
            }
        }
    }
}
