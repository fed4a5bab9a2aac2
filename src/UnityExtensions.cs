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
        foreach (Transform child in parent)
        {
            Object.Destroy(child.gameObject);
        }
    }
}
