/*
 * On start, spawns cars[0] for lanes 3 and up or cars[1] for lower lanes at the spawner's pose,
 * then initialises it with the lane and z.
 */
using UnityEngine;

public class SpawnCar : MBFenveno {

    public GameObject[] cars;
    public int currentLine;

    private GameObject tmpCar;

    private void Start () {
        int i = (currentLine >= 3) ? 0 : 1;
        tmpCar = ObjectPoolController.Instantiate(cars[i], GetThisTransform().position, GetThisTransform().rotation);
        tmpCar.GetComponent<Vehicle>().InitVehicle(currentLine, GetThisTransform().position.z);
    }
}
