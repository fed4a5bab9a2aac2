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
        }

        public virtual void OnLostFocus()
        {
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
