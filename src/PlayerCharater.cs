/*
 * Controls the player's car. After EnablePlayer sets initiated, Update reads lane input, burns gas
 * and updates the controller's topSpeed, and FixedUpdate moves the car forward and toward the lane
 * x picked by the controller's currentLine. Collisions with cars boost or cut speed depending on
 * the car's lane, and running out of gas slows the car to a stop and then calls PlayerDeath.
 */
using UnityEngine;
using System.Collections;

public class PlayerCharater : MBFenveno {

    [HideInInspector]
    public bool initiated;
    public float cutSceneSpeedVertical = 6f;
    public float speedVertical = 4f;
    public float speedHorizontal = 5f;
    public float speedRotation = 0.3f;
    /// <summary>
    /// Seconds that need to pass to player get the next line.
    /// </summary>
    public float pressDelay = 0.3f;
    public float gas = 100f;
    private float gasConsumption = 0.03f;
    public GameObject particleExplosion;

    private float nextPressedTime;

    private void Update()
    {
        if (!initiated)
            return;

        UpdateControls();
        // Gas drops by a fixed amount every rendered frame, so the rate depends on frame rate: at
        // 60 fps the default 0.03 per frame drains 100 gas in about 56 seconds.
        if (gas >= 0)
            ConsumeGas();
        if (speedVertical > GetGameControllerScript().topSpeed)
            GetGameControllerScript().topSpeed = speedVertical;
    }
    private void FixedUpdate()
    {
        if (!initiated)
            return;

        MovePlayer();
    }

    private void ConsumeGas() {
        gas -= gasConsumption;
        if (gas <= 0) {
            StartCoroutine("DecreasePlayerSpeed");
        }
    }

    private bool IsGrounded()
    {
        return Physics.Raycast(GetThisTransform().position + Vector3.up + Vector3.forward * 1.5f, -Vector3.up, 1.1f);
    }

    private void OnCollisionEnter(Collision other)
    {
		if (other.transform.CompareTag ("Car")) {
			Vehicle vehicle = other.gameObject.GetComponent<Vehicle> ();
			vehicle.Death ("PlayerKill");
			// Lanes 3 and up hold cars that travel +z like the player. Ramming one adds speed and
			// shrinks the next boost by 0.001, e.g. 0.05 then 0.049, down to about 0.01.
			if (vehicle.currentLine >= 3) {
				speedVertical += GetGameControllerScript().carCrashSpeedBoost;
				speedHorizontal += GetGameControllerScript().gameplaySpeedHBoost * .2f;
				gas += 0.02f;
				if (GetGameControllerScript().carCrashSpeedBoost > 0.01f)
					GetGameControllerScript().carCrashSpeedBoost -= 0.001f;
			} else {
				DecreaseSpeedCollision ();
			}
		}
    }

    public void DecreaseSpeedCollision(int times = 20)
    {
        // With the default of 20 and a boost of 0.05, speed falls by 1.0. The boost then resets to
        // its start value, and vertical speed is floored at 2.5.
        speedVertical -= GetGameControllerScript ().carCrashSpeedBoost * times;
        speedHorizontal -= GetGameControllerScript ().gameplaySpeedHBoost * .4f;
        GetGameControllerScript ().carCrashSpeedBoost = GetGameControllerScript ().startcarCrashSpeedBoost;
        if (speedVertical < 2.5f)
            speedVertical = 2.5f;
    }

    private IEnumerator DecreasePlayerSpeed () {
        while (speedVertical > 0) {
            // The step is per frame and not scaled by time: from speed 4 it takes about 1334
            // frames to reach zero.
            speedVertical -= 0.003f;
            yield return new WaitForEndOfFrame ();
        }
        GetGameControllerScript ().PlayerDeath ();
    }

    public void Death(string deathType)
    {
        switch (deathType)
        {
            case "Explosion":
                AudioController.Play("Death");
                ApplyCameraShake(1f, 0.5f);
                ObjectPoolController.Instantiate(particleExplosion, GetThisTransform().position, Quaternion.identity);
                break;
        }

        Destroy(gameObject);
    }

    public void MovePlayer()
    {
        // Lerping toward a point speed units ahead, with factor deltaTime*speed, moves about
        // speed² × deltaTime per step while the factor stays below 1. For example, speed 4 at 0.02
        // s moves 0.32 units.
        Vector3 lookDirection = new Vector3(GetThisTransform().position.x, GetThisTransform().position.y, GetThisTransform().position.z + (initiated ? speedVertical : cutSceneSpeedVertical));

        GetThisTransform().position = Vector3.Lerp(GetThisTransform().position, lookDirection, Time.deltaTime * (initiated ? speedVertical : cutSceneSpeedVertical));

        lookDirection = new Vector3(GetGameControllerScript().streetLinesXPos[GetGameControllerScript().currentLine], GetThisTransform().position.y, GetThisTransform().position.z);
        GetThisTransform().position = Vector3.Slerp(GetThisTransform().position, lookDirection, Time.deltaTime * speedHorizontal);

        GetThisTransform().rotation = Quaternion.Slerp(GetThisTransform().rotation, Quaternion.LookRotation((lookDirection + (Vector3.forward * 8) - GetThisTransform().position).normalized), Time.deltaTime * speedRotation);
    }

    private void UpdateControls()
    {
        float axisHorizontal = Input.GetAxisRaw("Horizontal");

        // While a direction is held, the lane changes again only every pressDelay seconds of real
        // time; releasing resets the delay so the next press acts at once.
        if (axisHorizontal != 0 && nextPressedTime > Time.realtimeSinceStartup)
            return;

        if (axisHorizontal < 0) {
            GetGameControllerScript().GetNextLine(axisHorizontal);
            nextPressedTime = Time.realtimeSinceStartup + pressDelay;
        } else if (axisHorizontal > 0) {
            GetGameControllerScript().GetNextLine(axisHorizontal);
            nextPressedTime = Time.realtimeSinceStartup + pressDelay;
        } else {
            nextPressedTime = 0;
        }
    }

    public void InitPlayer(int pCurrentLine)
    {
        GetThisTransform().position = new Vector3(GetGameControllerScript().streetLinesXPos[pCurrentLine], 0, GetThisTransform().position.z);
    }

    public void EnablePlayer()
    {
        initiated = true;
        GetThisRigidBody().useGravity = true;
        GetThisRigidBody().isKinematic = false;
        nextPressedTime = 0;
    }
}
