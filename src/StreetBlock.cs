/*
 * Holds one enabled flag per lane and has no behaviour of its own.
 */
using UnityEngine;

public class StreetBlock : MonoBehaviour {

    public bool[] enabledLines;
}
