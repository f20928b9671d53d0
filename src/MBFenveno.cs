using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's scripts: own cached components, the shared controller and player.
/// </summary>
public class MBFenveno : MonoBehaviour {

    private Transform thisTransform;
    private Rigidbody thisRigidBody;
    private GameController gameController;
    private float shakeEndTime;

    public Transform GetThisTransform () => thisTransform ??= transform;

    public Rigidbody GetThisRigidBody () => thisRigidBody ??= GetComponent<Rigidbody>();

    public GameController GetGameControllerScript () =>
        gameController ??= GameObject.FindWithTag("GameController").GetComponent<GameController>();

    public GameObject GetPlayerGameObject () => GameObject.FindWithTag("Player");

    public Transform GetPlayerTransform () => GetPlayerGameObject()?.transform;

    public PlayerCharater GetScriptPlayerCharater () => GetPlayerGameObject()?.GetComponent<PlayerCharater>();

    /// <summary>
    /// Shakes the main camera, on the controller as callers are pooled at once; a shake under way
    /// is only lengthened, so the camera comes back to rest.
    /// </summary>
    public void ApplyCameraShake (float intensity, float duration) {
        GameController controller = GetGameControllerScript();
        bool shaking = controller.shakeEndTime > Time.time;
        controller.shakeEndTime = Time.time + duration;
        if (!shaking)
            controller.StartCoroutine(controller.ShakeCamera(intensity));
    }

    private IEnumerator ShakeCamera (float intensity) {
        Transform cameraTransform = Camera.main.transform;
        Vector3 restPosition = cameraTransform.position;
        while (Time.time < shakeEndTime) {
            cameraTransform.position = restPosition + new Vector3(Random.Range(-intensity, intensity), Random.Range(-intensity, intensity), 0);
            yield return null;
        }
        cameraTransform.position = restPosition;
    }
}
