/*
 * On start, spawns the gas object 1 unit up at the spawner's x and z when a roll of 0 to 99
 * exceeds random; random 50 gives 49%.
 */
using UnityEngine;

public class SpawnGas : MBFenveno {

    public GameObject gas;
    public int random;

    private void Start () {
        if (Random.Range(0,100) > random) {
            ObjectPoolController.Instantiate(gas, 
                                             new Vector3(GetThisTransform().position.x, 1f, GetThisTransform().position.z), 
                                             GetThisTransform().rotation);
        }
    }
}
