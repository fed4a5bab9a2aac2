using UnityEngine;

namespace MisaFen
{
    /// <summary>
    /// Hands out the variant of a prefab that fits the device. This build has one variant of each.
    /// </summary>
    public class LORNETIAPrefabManager : LORNETIASingleton<LORNETIAPrefabManager>
    {
        public Object FixPrefab(GameObject prefab, bool instantiate)
        {
            return instantiate ? Instantiate(prefab) : prefab;
        }
    }
}
