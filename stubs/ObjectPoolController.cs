// Stand-in for the audio toolkit's ObjectPoolController: Destroy deactivates an instance and keeps it
// for its prefab; Instantiate hands a kept one back before it clones a new one.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolController {
    private static readonly List<(GameObject prefab, GameObject instance)> made = new();

    public static GameObject Instantiate (GameObject prefab, Vector3 position, Quaternion rotation) {
        GameObject kept = made.Find(m => m.prefab == prefab && m.instance && !m.instance.activeSelf).instance;
        if (kept == null)
            made.Add((prefab, kept = Object.Instantiate(prefab, position, rotation)));
        (kept.transform.position, kept.transform.rotation) = (position, rotation);
        kept.SetActive(true);
        return kept;
    }

    // An inactive instance is already kept, so handing it back twice keeps it once.
    public static void Destroy (GameObject instance) => instance.SetActive(false);
}
