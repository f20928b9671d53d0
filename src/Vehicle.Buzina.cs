/*
 * Plays the "Buzina" clip; InitVehicle schedules Buzinar by name.
 */
using UnityEngine;

public partial class Vehicle : MBFenveno {

    private void Buzinar () {
        AudioController.Play("Buzina");
    }
}
