using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// A screen on UIManager's stack. A push runs Setup, PushRoutine, PostPush and OnFocus; closing runs
    /// PopRoutine, and the screen below gets OnFocus again.
    /// </summary>
    public class UIScreen : MonoBehaviour
    {
        /// <summary>
        /// Values handed to a screen's PushRoutine by key.
        /// </summary>
        public class ScreenInfo
        {
            private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

            public void Add(string key, object value)
            {
                mValues[key] = value;
            }
        }

        /// <summary>
        /// Plays when the screen gains focus; its end runs OnFocusCallback.
        /// </summary>
        public UITweenController IntroTween;

        /// <summary>
        /// Set to skip the focus tweens once: the next OnFocus clears it without playing them.
        /// </summary>
        public bool PreventTweens { get; set; }

        /// <summary>
        /// Whether the screen's focus tweens have ended since it last gained focus.
        /// </summary>
        public bool IsFocusComplete { get; private set; }

        public virtual void Setup()
        {
        }

        public virtual IEnumerator PushRoutine(ScreenInfo info)
        {
            yield break;
        }

        public virtual void PostPush()
        {
        }

        public virtual IEnumerator PopRoutine()
        {
            yield break;
        }

        public virtual void OnFocus()
        {
            IsFocusComplete = false;
            if (PreventTweens)
            {
                PreventTweens = false;
            }
            else
            {
                FocusTweens();
            }
        }

        public void FocusTweens()
        {
            IntroTween.PlayWithCallback(OnFocusCallback);
        }

        public void OnFocusCallback()
        {
            IsFocusComplete = true;
        }

        public virtual void OnLostFocus()
        {
            IsFocusComplete = false;
        }

        public virtual void Back()
        {
            CloseScreen();
        }

        public void CloseScreen()
        {
            Singleton<UIManager>.Instance.QueuePop(this);
        }
    }
}
