/*
 * Places a vehicle on its lane and sets its direction, then starts police mode or may schedule
 * Buzinar.
 */
using UnityEngine;

public partial class Vehicle : MBFenveno {

    public void InitVehicle(int pCurrentLine, float zPosition = 0)
    {
        currentEnabledLines = new bool[]{true, true, true, true, true, true};
        gotNearPlayer = false;
        currentLine = pCurrentLine;
        // Lanes 3 to 5 travel +z and lanes 0 to 2 travel -z, e.g. speed 4 in lane 1 becomes -4.
        speedVertical = Mathf.Abs (speedVertical) * ((currentLine >= 3) ? 1 : -1);
        GetThisTransform().position = new Vector3(GetGameControllerScript().streetLinesXPos[currentLine], 0, zPosition);

        if (isPolice)
            InitPolice();
        else {
			if (Random.Range (0, 100) > 50) {
				Invoke ("Buzinar", Random.Range (1, 4));
			}
        }
    }
}
