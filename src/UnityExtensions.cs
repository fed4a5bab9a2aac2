/*
 * Unity helpers: instantiate a prefab under a parent, destroy every child, read a rect's width,
 * and turn a time into Unix seconds.
 */
using UnityEngine;

public static class UnityExtensions
{
    public static GameObject InstantiateAsChild(this GameObject parent, GameObject prefab)
    {
        return InstantiateAsChild(parent.transform, prefab);
    }

    public static GameObject InstantiateAsChild(this Transform parent, GameObject prefab)
    {
        return Object.Instantiate(prefab, parent);
    }

    public static void DestroyAllChildren(this Transform parent)
    {
        // Destroy is deferred to the frame's end, so the loop still walks every child.
        foreach (Transform child in parent)
        {
            Object.Destroy(child.gameObject);
        }
    }

    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.rect.width;
    }

    /// <summary>
    /// Seconds since the Unix epoch.
    /// </summary>
    public static uint UnixTimestamp(System.DateTime time)
    {
        // The cast drops fractional seconds, so 1.9 seconds past the epoch gives 1.
        return (uint)(time - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
    }
}
