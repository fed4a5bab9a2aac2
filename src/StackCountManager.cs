/*
 * Keeps one combined delegate of listeners for each bubble count type. Subscribing adds a handler
 * to that delegate, and unsubscribing removes one.
 */
using System;
using System.Collections.Generic;
using MisaFen;

/// <summary>
/// The counts on the menus' notification bubbles, and who listens to each.
/// </summary>
public class StackCountManager : Singleton<StackCountManager>
{
    private readonly Dictionary<StackCountType, Action<int>> mListeners = new Dictionary<StackCountType, Action<int>>();

    public void SubscribeToChanged(StackCountType type, Action<int> onChanged)
    {
        Action<int> listeners;
        // A type with no entry leaves listeners null, and null plus a handler is just that
        // handler, so the first subscribe works.
        mListeners.TryGetValue(type, out listeners);
        mListeners[type] = listeners + onChanged;
    }

    public void UnsubscribeFromChanged(StackCountType type, Action<int> onChanged)
    {
        Action<int> listeners;
        if (mListeners.TryGetValue(type, out listeners))
        {
            mListeners[type] = listeners - onChanged;
        }
    }
}
