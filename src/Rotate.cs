/*
 * Spins the object by angle degrees about axis every rendered frame.
 */
using UnityEngine;

public class Rotate : MBFenveno {

    public Vector3 axis;
    public float angle;

    private void Update () {
        GetThisTransform().Rotate (axis, angle);
    }
}
