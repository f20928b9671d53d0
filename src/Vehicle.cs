/*
 * Moves a road car along z at a signed speed while easing it toward its lane's x, with a police
 * mode that chases the player. Update runs the police logic first, then returns the car to the
 * pool once it falls below y -10 or is over 50 units from the player.
 */
using UnityEngine;
using System.Collections;

public partial class Vehicle : MBFenveno {

    public bool isPolice;
    public float pursueDuration = 10;
    public float speedVertical = 4f;
    public float speedHorizontal = 5f;
    public float speedRotation = 0.3f;
    /// <summary>
    /// Index into the controller's streetLinesXPos; InitVehicle also uses it to set the travel
    /// direction.
    /// </summary>
    public int currentLine = 3;

    private bool gotNearPlayer;
    /// <summary>
    /// Real time when police mode began; pursueDuration is measured from it.
    /// </summary>
    private float startTime;
    public bool usingBlockZone;
    
    /// <summary>
    /// One flag per lane, 0 to 5; police pick only lanes whose flag is true.
    /// </summary>
    public bool[] currentEnabledLines;
    private BlockZone currentBlockZone;

    public GameObject particleExplosion;


    private void Update () {
        if (isPolice) {
            TestCurrentUsingLine();
            UpdatePolice();
        }
        if (GetThisTransform().position.y < -10f) {
            ObjectPoolController.Destroy(gameObject);
        } else if (GetPlayerGameObject() && Vector3.Distance(GetThisTransform().position, GetPlayerTransform().position) > 50) {
            ObjectPoolController.Destroy(gameObject);
        }
    }

    private void FixedUpdate () {
        Move();
    }

    private IEnumerator DecreasePlayerSpeed () {
        while (speedVertical > 0) {
            speedVertical -= 0.003f * Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }
    }

    private void OnCollisionEnter (Collision other) {
        if (isPolice) {
            // Police ignore collisions until they have come within 4 units of the player.
            if (!gotNearPlayer)
                return;
            if (other.transform.CompareTag ("Player"))
                other.gameObject.GetComponent<PlayerCharater> ().Death ("Explosion");
            else if (other.transform.CompareTag ("Car")) {
                Death ("Explosion");
                other.gameObject.GetComponent<Vehicle> ().Death ("Explosion");
            }
        }
    }

    public void Death(string deathType)
    {
        switch (deathType)
        {
            case "Explosion":
                // Any deathType returns the car to the pool; the camera shakes only for police
                // explosions and player kills.
                if (isPolice)
                    ApplyCameraShake(1f, 0.5f);
                ObjectPoolController.Instantiate(particleExplosion, GetThisTransform().position, Quaternion.identity);
                break;

            case "PlayerKill":
                ApplyCameraShake(1f, 0.5f);
                ObjectPoolController.Instantiate(particleExplosion, GetThisTransform().position, Quaternion.identity);
                break;
        }

        // The crash sound plays only within 10 units of the player.
        if (GetPlayerTransform() && Vector3.Distance(GetThisTransform().position, GetPlayerTransform().position) < 10) {
            AudioController.Play ("Crash");
        }

        ObjectPoolController.Destroy(gameObject);
    }

    public void Move()
    {
        Vector3 direction = new Vector3(GetThisTransform().position.x, GetThisTransform().position.y, GetThisTransform().position.z + speedVertical);

        // Abs keeps the factor positive for oncoming cars: speed -4 at 0.02 s targets a point 4
        // units back with factor 0.08, moving -0.32.
        GetThisTransform().position = Vector3.Lerp(GetThisTransform().position, direction, Time.deltaTime * Mathf.Abs(speedVertical));

        direction = new Vector3(GetGameControllerScript().streetLinesXPos[currentLine], GetThisTransform().position.y, GetThisTransform().position.z);
        GetThisTransform().position = Vector3.Lerp(GetThisTransform().position, direction, Time.deltaTime * speedHorizontal);

        // Sign flips the look-ahead point so that oncoming cars face -z.
        GetThisTransform().rotation = Quaternion.Slerp(GetThisTransform().rotation, Quaternion.LookRotation((direction + (Vector3.forward * 8 * Mathf.Sign(speedVertical)) - GetThisTransform().position).normalized), Time.deltaTime * speedRotation);
    }

	private void UpdatePolice () {

        if (!GetPlayerTransform())
            return;

        // After pursueDuration, police drop to a third of the player's speed every frame and fall
        // behind.
        if (startTime + pursueDuration < Time.realtimeSinceStartup) {
            speedVertical = GetScriptPlayerCharater().speedVertical / 3f;
        }
        if (!gotNearPlayer) {
            // Within 4 units the car engages and matches the player's speed; between 4 and 6 units
            // it regains gravity, physics and its collider.
            if (Vector3.Distance(GetThisTransform().position, GetPlayerTransform().position) < 4) {
                gotNearPlayer = true;
                speedVertical = GetScriptPlayerCharater().speedVertical;
                speedHorizontal = GetScriptPlayerCharater().speedHorizontal + 0.3f;
            } else if (Vector3.Distance(GetThisTransform().position, GetPlayerTransform().position) < 6) {
                GetThisRigidBody().useGravity = true;
                GetThisRigidBody().isKinematic = false;
                GetComponent<BoxCollider>().enabled = true;
            }
        }

        if (gotNearPlayer) {
            // Once engaged, the car is returned to the pool after falling more than 10 units
            // behind the player.
            if (GetThisTransform().position.z + 10 < GetPlayerTransform().position.z) {
                ObjectPoolController.Destroy(gameObject);
            }
        } else if (startTime + pursueDuration >= Time.realtimeSinceStartup) {
            // Until engaged or given up, police stay slightly faster than the player to catch up.
            speedVertical = GetScriptPlayerCharater().speedVertical + 0.5f;
            speedHorizontal = GetScriptPlayerCharater().speedHorizontal + 0.2f;
        }
    }
}
