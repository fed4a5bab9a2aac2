/*
 * Resolves a prefab name to an asset under Resources and, through the generic overload, to one of
 * its components; both return null when nothing loads.
 */
using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// Loads UI prefabs by name from Resources/UI/Prefabs.
    /// </summary>
    public static class UIPrefabs
    {
        public static GameObject GetPrefab(string prefabName)
        {
            GameObject prefab = Resources.Load<GameObject>("UI/Prefabs/" + prefabName);
            if (prefab == null)
            {
                Debug.Log("UIPrefabs: no prefab '" + prefabName + "'");
            }
            return prefab;
        }

        public static T GetPrefab<T>(string prefabName) where T : Component
        {
            GameObject prefab = GetPrefab(prefabName);
            // GetComponent on a prefab lacking T also gives null, so callers meet one null case.
            return prefab == null ? null : prefab.GetComponent<T>();
        }
    }
}
