using UnityEngine;

/// <summary>
/// Trigger zone of a road block: cars inside it keep to its StreetBlock's open lanes.
/// </summary>
public class BlockZone : MonoBehaviour {

    private void OnTriggerEnter (Collider other) {
        if (other.CompareTag("Car"))
            other.GetComponent<Vehicle>().SetCurrentEnabledLines(GetComponent<StreetBlock>().enabledLines, this);
    }

    private void OnTriggerExit (Collider other) {
        if (other.CompareTag("Car"))
            other.GetComponent<Vehicle>().ResetCurrentEnabledLines(this);
    }
}
