/*
 * Holds an inspector-edited list of strike variations to exclude, each keyed by tier, variation
 * and exclusion type, and chooses a replacement when a requested variation is excluded. An entry
 * applies only when the current idle state matches its type. The full-list check and the
 * replacement search both read the fight controller's per-tier variation count.
 */
using System;
using System.Collections.Generic;
using MisaFen;
using UnityEngine;

[Serializable]
public class StrikeVariationItem
{
    public string name;

    public int tier;

    public int var;

    public exclusion_type type;
}

public class StrikeExclusionScript : MonoBehaviour
{
    public List<StrikeVariationItem> exclusion_list;

    public bool isExclusionTypeValid(int index, int idle_state)
    {
        // A negative idle state, including the callers' default of -1, matches no entry, so
        // without an idle state nothing counts as excluded.
        if (idle_state < 0)
            return false;

        if (exclusion_list.Count > 0)
        {
            // Idle states map to types as follows: 0–1 is normal, 2–3 is corner, and 4 or above is
            // ground.
            if (idle_state < 2 && exclusion_list[index].type == exclusion_type.normal)
                return true;

            if (idle_state > 1 && idle_state < 4 &&
                exclusion_list[index].type == exclusion_type.corner)
                return true;

            if (idle_state > 3 && exclusion_list[index].type == exclusion_type.ground)
                return true;
        }

        return false;
    }

    public bool isVarInExclusionList(int tier, int var, int idle_state = -1)
    {
        for (int i = 0; i < exclusion_list.Count; i++)
        {
            if (exclusion_list[i].tier == tier && exclusion_list[i].var == var && isExclusionTypeValid(i, idle_state))
                return true;
        }

        return false;
    }

    public bool isExclusionListFull(int tier, int var, int idle_state = -1)
    {
        int variationCount = Singleton<WrestlerFightController>.Instance.ComboVariationCount[tier];

        // Variation 0 is skipped, so the tier counts as full once variations 1 through count-1 are
        // all excluded.
        for (int i = 1; i < variationCount; i++)
        {
            if (!isVarInExclusionList(tier, i, idle_state))
                return false;
        }

        return true;
    }

    public int ProcessExclusionList(int tier, int var, int idle_state = -1)
    {
        int variationCount = Singleton<WrestlerFightController>.Instance.ComboVariationCount[tier];

        if (isVarInExclusionList(tier, var, idle_state))
        {
            // Example: with a count of 4 and variations 1 and 2 excluded, a request for 1 returns
            // 3. If every variation is excluded, the requested var is returned unchanged.
            for (int i = 1; i < variationCount; i++)
            {
                if (!isVarInExclusionList(tier, i, idle_state))
                    return i;
            }
        }

        return var;
    }
}
