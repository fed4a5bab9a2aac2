using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// Keeps the stack of front-end screens. Pushes and pops are queued and run one at a time from Update.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private class ScreenOp
        {
            public UIScreen prefab;
            public UIScreen.ScreenInfo info;
            public UIScreen popScreen;
        }

        private readonly Queue<ScreenOp> mQueue = new Queue<ScreenOp>();

        /// <summary>
        /// The screens pushed, the top one first.
        /// </summary>
        public Stack<UIScreen> frontEndScreenStack = new Stack<UIScreen>();

        public event Action<UIScreen> onScreenPostPushed;

        public bool isScreenBusy { get; private set; }

        /// <summary>
        /// Whether consumables are on in this build; the prep screens show them only then.
        /// </summary>
        public bool Consumable_r11_Active = true;

        /// <summary>
        /// The first playable build, which starts battles without the server.
        /// </summary>
        public bool R1_FirstPlayable;

        public int QueueCount
        {
            get { return mQueue.Count; }
        }

        /// <summary>
        /// Queues the screen whose prefab has this name.
        /// </summary>
        public void QueuePush(string prefabName, UIScreen.ScreenInfo info)
        {
            QueuePush(UIPrefabs.GetPrefab<UIScreen>(prefabName), info);
        }

        public void QueuePush(UIScreen prefab, UIScreen.ScreenInfo info = null)
        {
            mQueue.Enqueue(new ScreenOp { prefab = prefab, info = info });
        }

        public void QueuePop(UIScreen screen)
        {
            mQueue.Enqueue(new ScreenOp { popScreen = screen });
        }

        /// <summary>
        /// Pops the screens above the topmost screen of that type.
        /// </summary>
        public void QueuePopToScreen(Type screenType)
        {
            UIScreen[] screens = frontEndScreenStack.ToArray();
            int index = Array.FindIndex(screens, screenType.IsInstanceOfType);
            for (int i = 0; i < index; i++)
            {
                QueuePop(screens[i]);
            }
        }

        public UIScreen TopScreen()
        {
            return frontEndScreenStack.Count > 0 ? frontEndScreenStack.Peek() : null;
        }

        /// <summary>
        /// The topmost screen on the stack of type T, or null.
        /// </summary>
        public T GetScreen<T>() where T : UIScreen
        {
            foreach (UIScreen screen in frontEndScreenStack)
            {
                if (screen is T)
                {
                    return (T)screen;
                }
            }
            return null;
        }

        public T TryGetScreen<T>() where T : UIScreen
        {
            return GetScreen<T>();
        }

        private void Update()
        {
            if (!isScreenBusy && mQueue.Count > 0)
            {
                StartCoroutine(RunOp(mQueue.Dequeue()));
            }
        }

        private IEnumerator RunOp(ScreenOp op)
        {
            isScreenBusy = true;
            if (op.popScreen != null)
            {
                yield return PopScreen(op.popScreen);
            }
            else if (op.prefab != null)
            {
                yield return PushScreen(op.prefab, op.info);
            }
            isScreenBusy = false;
        }

        private IEnumerator PushScreen(UIScreen prefab, UIScreen.ScreenInfo info)
        {
            UIScreen below = TopScreen();
            if (below != null)
            {
                below.OnLostFocus();
            }
            UIScreen screen = Instantiate(prefab, transform);
            screen.screenShortName = prefab.name;
            frontEndScreenStack.Push(screen);
            screen.Setup();
            yield return screen.PushRoutine(info);
            screen.PostPush();
            if (onScreenPostPushed != null)
            {
                onScreenPostPushed(screen);
            }
            screen.OnFocus();
        }

        private IEnumerator PopScreen(UIScreen screen)
        {
            if (!frontEndScreenStack.Contains(screen))
            {
                yield break;
            }
            yield return screen.PopRoutine();
            UIScreen[] screens = frontEndScreenStack.ToArray();
            Stack<UIScreen> kept = new Stack<UIScreen>();
            for (int i = screens.Length - 1; i >= 0; i--)
            {
                if (screens[i] != screen)
                {
                    kept.Push(screens[i]);
                }
            }
            frontEndScreenStack = kept;
            Destroy(screen.gameObject);
            UIScreen top = TopScreen();
            if (top != null)
            {
                top.OnFocus();
            }
        }
    }
}
