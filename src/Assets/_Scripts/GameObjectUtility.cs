/*
 * Static helpers that clear a transform's children and change an object's active state only when
 * it differs.
 */
using UnityEngine;

public class GameObjectUtility : MonoBehaviour
{
    public static void DestroyChildrenImmediate(Transform t_) {
        int childCnt = t_.childCount;
        for(int i = 0; i < childCnt; i++) {
            // DestroyImmediate removes the child at once and the rest shift down, so index 0 is
            // always the next one.
            DestroyImmediate(t_.GetChild(0).gameObject); // from the start of child
        }
    }

    public static void CheapSetActive(GameObject go, bool set)
    {
        if (go.activeSelf != set)
        {
            go.SetActive(set);
        }
    }
}
