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

            public bool KeyExists(string key)
            {
                return mValues.ContainsKey(key);
            }

            /// <summary>
            /// The value under key; a missing key is logged and gives default(T).
            /// </summary>
            public T Get<T>(string key)
            {
                if (!mValues.ContainsKey(key))
                {
                    Debug.LogError("ScreenInfo: no value for '" + key + "'");
                }
                return TryGet<T>(key);
            }

            /// <summary>
            /// The value under key, or default(T) when it is missing or of another type.
            /// </summary>
            public T TryGet<T>(string key)
            {
                object value;
                if (mValues.TryGetValue(key, out value) && value is T)
                {
                    return (T)value;
                }
                return default(T);
            }
        }

        /// <summary>
        /// The name of the prefab the screen was pushed from.
        /// </summary>
        public string screenShortName;

        /// <summary>
        /// The screen's content, hidden while the screen is set to hide on losing focus.
        /// </summary>
        public GameObject FocusRoot;

        public bool hideOnFocusLost;

        /// <summary>
        /// Plays when the screen gains focus; its end runs OnFocusCallback.
        /// </summary>
        public UITweenController IntroTween;

        /// <summary>
        /// Set to skip the focus tweens once: the next OnFocus clears it without playing them.
        /// </summary>
        public bool PreventTweens { get; set; }

        protected virtual void Awake()
        {
        }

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
        }

        public virtual void OnLostFocus()
        {
            if (hideOnFocusLost)
            {
                SetFocusRootState(false);
            }
        }

        public void SetFocusRootState(bool shown)
        {
            FocusRoot.SetActive(shown);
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
