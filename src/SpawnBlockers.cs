/*
 * On start, spawns one random blocker at ground level under the spawner when a roll of 0 to 99
 * exceeds random (20), which is a 79% chance.
 */
using UnityEngine;

public class SpawnBlockers : MBFenveno {

    public GameObject[] blockers;
    /// <summary>
    /// Random value from 0 to 100
    /// </summary>
    private int random = 20; 

    private void Start () {
        if (Random.Range(0,100) > random) {
            ObjectPoolController.Instantiate(blockers[Random.Range(0, blockers.Length)],
                                             new Vector3(GetThisTransform().position.x, 0, GetThisTransform().position.z),
                                             Quaternion.identity);
        }
    }
}
