/*
 * Police lane logic: InitPolice turns off physics and collision and places the car 13 units behind
 * the player, slightly faster than it. TestCurrentUsingLine runs each frame and picks the lane to
 * chase.
 */
using UnityEngine;

public partial class Vehicle : MBFenveno {

    private void TestCurrentUsingLine()
    {
		if(!isPolice)
			return;

        if (currentEnabledLines[GetGameControllerScript().currentLine]) {
            // Follows the player's lane only during even whole seconds of real time, e.g. at 4.7 s
            // but not at 5.2 s.
            if ((int)Time.realtimeSinceStartup % 2 == 0)
                currentLine = GetGameControllerScript().currentLine;
            return;
        }

        // If the player's lane is blocked, a car moving +z takes the highest enabled lane and one
        // moving -z the lowest. If no lane is enabled, the lane stays as it was.
        if (speedVertical > 0) {
            for (int i = 5; i >= 0; i--) {
                if (currentEnabledLines[i]) {
                    currentLine = i;
                    break;
                }
            }
        }
        else {
            for (int i = 0; i <= 5; i++) {
                if (currentEnabledLines[i]) {
                    currentLine = i;
                    break;
                }
            }
        }
    }

    private void InitPolice()
    {
        if (!isPolice)
            return;

        AudioController.Play("SirenPolice");

		GetThisRigidBody().useGravity = false;
		GetThisRigidBody().isKinematic = true;
		GetComponent<BoxCollider> ().enabled = false;
		startTime = Time.realtimeSinceStartup;
		speedVertical = GetScriptPlayerCharater().speedVertical + 0.3f;
		speedHorizontal = GetScriptPlayerCharater().speedHorizontal + 0.1f;

		float zVal = GetPlayerTransform().position.z - 13;

		GetThisTransform().position = new Vector3(GetGameControllerScript().streetLinesXPos[currentLine], 0, zVal);
    }
}
