using UnityEngine;

public static class PZGame
{
    /// <summary>
    /// The first T on go or one of its parents, or null.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go.GetComponentInParent<T>();
    }
}
