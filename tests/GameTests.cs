/*
 * Builds the example's scene with Program's Make, Car and Traffic, then steps whole frames through
 * Host.Step and checks lanes, speeds, fuel, pooling, police, road blocks and the camera. The
 * constructor runs before each test: Host.Reset clears the static scene, input and clock, and
 * console output goes to a StringWriter, where Heard looks for the audio stub's lines.
 * introDuration is 0, so the player takes over in the first frame, and only the intro test raises
 * it. The spawn helpers place spawners relative to the player, and Spawn steps one frame so the
 * spawner lays its car.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Program;

// The engine stand-in's scene is static, so tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    const float Frame = 1 / 60f;
    readonly StringWriter output = new();
    readonly GameController controller;
    readonly PlayerCharater player;
    readonly GameObject explosion;

    public GameTests () {
        Host.Reset();
        Console.SetOut(output);
        controller = Make<GameController>("GameController");
        controller.introDuration = 0;
        player = Car(Make<PlayerCharater>("Player"), true);
        player.particleExplosion = explosion = Make<Transform>("Explosion", false).gameObject;
        Make<Camera>("MainCamera").transform.position = new Vector3(0, 6, -8);
    }

    static void Drive (float seconds, float axis = 0) {
        Input.axes["Horizontal"] = axis;
        // Steps while more than half a frame remains, so float error neither adds nor drops a
        // frame: Drive(0.25f) runs 15 frames. The axis stays set afterwards.
        for (; seconds > Frame / 2; seconds -= Frame)
            Host.Step(Frame);
    }

    static void DriveUntil (Func<bool> done) {
        // Stops after 1200 frames, or 20 seconds, so a condition that never holds still ends the
        // loop.
        for (int i = 0; i < 1200 && !done(); i++)
            Host.Step(Frame);
    }

    // The start's traffic car, at the given speed.
    GameObject Prefab (float speed = 3, bool isPolice = false) {
        GameObject car = Traffic(isPolice, explosion)[0];
        car.GetComponent<Vehicle>().speedVertical = speed;
        return car;
    }

    T Spawner<T> (float distance) where T : MBFenveno {
        T spawner = Make<T>("Spawner");
        spawner.transform.position = player.transform.position + Vector3.forward * distance;
        return spawner;
    }

    // Lays a car as the game does and returns the first car still on the road after that frame.
    Vehicle Spawn (int lane, float distance, GameObject forward, GameObject oncoming = null) {
        SpawnCar spawner = Spawner<SpawnCar>(distance);
        (spawner.currentLine, spawner.cars) = (lane, new[] { forward, oncoming ?? forward });
        Host.Step(Frame);
        // FindWithTag skips inactive objects, so the template is never returned. Null means the
        // laid car was gone by the end of the frame.
        return GameObject.FindWithTag("Car")?.GetComponent<Vehicle>();
    }

    static void Zone (float z, params bool[] lanes) {
        BoxCollider zone = Make<BoxCollider>("Zone");
        (zone.isTrigger, zone.size, zone.transform.position) = (true, new Vector3(30, 2, 40), new Vector3(0, 0, z));
        zone.gameObject.AddComponent<StreetBlock>().enabledLines = lanes;
        zone.gameObject.AddComponent<BlockZone>();
    }

    float Gap (Vehicle car) => Vector3.Distance(car.transform.position, player.transform.position);

    bool Heard (string sound) => output.ToString().Contains("audio: " + sound);

    [Fact]
    public void IntroPlacesThePlayerAndDrivesItAtCutsceneSpeed () {
        controller.introDuration = 0.5f;
        // Starting off the lane and above the road, one frame puts the player on lane 3 at y 0.
        // The handover follows once Time.time reaches 0.5, within the next 30 frames.
        player.transform.position = new Vector3(0, 2, 0);
        Drive(Frame);
        Assert.False(player.initiated);
        Assert.Equal(new Vector3(controller.streetLinesXPos[3], 0, 6 * 6 * Frame), player.transform.position);
        Drive(0.5f);
        Assert.True(player.initiated);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void PlayerDrivesForwardAndSteersToTheSelectedLane () {
        Drive(Frame, -1);
        Drive(2);
        Assert.InRange(player.transform.position.z, 30, 34);
        Assert.Equal(controller.streetLinesXPos[2], player.transform.position.x, 2);
    }

    [Fact]
    public void HeldLaneChangeWaitsForPressDelayAndStaysOnTheRoad () {
        Drive(Frame, -1);
        Assert.Equal(2, controller.currentLine);
        // With the axis held from the first frame, the lane has not moved again after 16 frames
        // but has after 22. One released frame lets the next press act at once, and the clamp
        // holds lane 0.
        Drive(0.25f, -1);
        Assert.Equal(2, controller.currentLine);
        Drive(0.1f, -1);
        Assert.Equal(1, controller.currentLine);
        Drive(Frame);
        Drive(Frame, -1);
        Assert.Equal(0, controller.currentLine);
        Drive(1, -1);
        Assert.Equal(0, controller.currentLine);
        Drive(3, 1);
        Assert.Equal(5, controller.currentLine);
    }

    [Fact]
    public void EmptyTankSlowsThePlayerAndEndsTheRun () {
        Drive(Frame);
        Assert.Equal(99.97f, player.gas, 4);
        player.gas = 0.01f;
        // With the tank almost empty, the run is still going after 20 seconds and over by 23.
        Drive(20);
        Assert.False(controller.gameOver);
        Drive(3);
        Assert.True(player.speedVertical <= 0);
        Assert.True(controller.gameOver);
    }

    [Fact]
    public void TopSpeedKeepsTheHighestSpeed () {
        player.speedVertical = 7;
        Drive(Frame);
        player.speedVertical = 5;
        Drive(Frame);
        Assert.Equal(7, controller.topSpeed);
    }

    [Fact]
    public void RammingForwardCarsBoostsAndOncomingCarsSlow () {
        GameObject prefab = Prefab();
        // The forward car 8 ahead in lane 3 is hit and pooled, and the boost drops by 0.001.
        Vehicle car = Spawn(3, 8, prefab);
        Drive(1.5f);
        Assert.False(car.gameObject.activeSelf);
        Assert.Equal(4.05f, player.speedVertical, 4);
        Assert.Equal(0.049f, controller.carCrashSpeedBoost, 4);
        Drive(Frame, -1);
        Spawn(2, 40, prefab);
        Drive(2);
        // In oncoming lane 2, the hit costs twenty times the boost: 4.05 - 0.98 = 3.07.
        Assert.Equal(4.05f - 0.049f * 20, player.speedVertical, 4);
        Assert.Equal(0.05f, controller.carCrashSpeedBoost, 4);
        Spawn(2, 40, prefab);
        Drive(2);
        Assert.Equal(2.5f, player.speedVertical);
    }

    [Fact]
    public void TrafficDrivesItsLaneAndIsPooledOffTheRoad () {
        GameObject forward = Prefab(3), oncoming = Prefab(2);
        // Lane 1 is oncoming, so it takes the second prefab with its speed negated. Later, the
        // pool hands back this same instance for that prefab.
        Vehicle car = Spawn(1, 30, forward, oncoming);
        Assert.Equal(controller.streetLinesXPos[1], car.transform.position.x);
        Assert.Equal(-2, car.speedVertical);
        car.transform.position.z += 60;
        Drive(Frame);
        Assert.False(car.gameObject.activeSelf);
        Vehicle other = Spawn(4, 30, forward, oncoming);
        Assert.Equal(3, other.speedVertical);
        other.transform.position.y = -11;
        Drive(Frame);
        Assert.False(other.gameObject.activeSelf);
        Assert.Same(car, Spawn(4, 30, oncoming));
        Assert.Equal(2, car.speedVertical);
    }

    [Fact]
    public void CarsRollingAbove50HonkOneToThreeSecondsLater () {
        UnityEngine.Random.InitState(0); // rolls 72
        Spawn(5, 20, Prefab());
        Drive(0.9f);
        Assert.False(Heard("Buzina"));
        Drive(2.2f);
        Assert.True(Heard("Buzina"));
    }

    [Fact]
    public void PoliceCloseInEngageInThePlayersLaneAndFallBack () {
        // Laid level with the player in lane 5, the police car starts about 13 behind with its
        // collider off. It turns the collider on within 6, matches speed within 4, takes lane 3,
        // and is later pooled.
        Vehicle police = Spawn(5, 0, Prefab(3, true));
        Assert.True(Heard("SirenPolice"));
        Assert.Equal(-13, police.transform.position.z - player.transform.position.z, 0);
        Assert.False(police.GetComponent<BoxCollider>().enabled);
        DriveUntil(() => Gap(police) < 6);
        Assert.True(police.GetComponent<BoxCollider>().enabled);
        DriveUntil(() => Gap(police) < 4);
        Assert.Equal(player.speedVertical, police.speedVertical);
        Drive(2);
        Assert.Equal(3, police.currentLine);
        Drive(10);
        Assert.False(police.gameObject.activeSelf);
    }

    [Fact]
    public void EngagedPoliceDestroyACarOrThePlayerTheyHit () {
        GameObject prefab = Prefab(3, true);
        Vehicle police = Spawn(3, 0, prefab);
        DriveUntil(() => Gap(police) < 4);
        // A car laid level with the engaged police car is destroyed in that frame, and the police
        // car is pooled.
        Assert.Null(Spawn(3, police.transform.position.z - player.transform.position.z, Prefab()));
        Assert.False(police.gameObject.activeSelf);
        Assert.Same(police, Spawn(3, 0, prefab));
        DriveUntil(() => Gap(police) < 4);
        // At speed 2 the police catch the player, destroying it and playing Death.
        player.speedVertical = 2;
        DriveUntil(() => !controller.GetPlayerGameObject());
        Assert.False(controller.GetPlayerGameObject());
        Assert.True(Heard("Death"));
        Assert.NotNull(GameObject.FindWithTag("Explosion"));
    }

    [Fact]
    public void BlockZonesGiveTheirLanesToTheCarsInside () {
        bool[] first = { true, true, true, false, true, false }, second = { true, false, false, false, true, false };
        // Zone 20 covers z 0 to 40 and zone 40 covers 20 to 60. At z 30 the car takes the second
        // zone's lanes, keeps them after leaving the first zone at 48, and gets every lane back
        // below y -11.
        Zone(20, first);
        Zone(40, second);
        Vehicle car = Spawn(4, 10, Prefab());
        Assert.Equal(first, car.currentEnabledLines);
        car.transform.position.z = 30;
        Drive(Frame);
        Assert.Equal(second, car.currentEnabledLines);
        car.transform.position.z = 48;
        Drive(Frame);
        Assert.Equal(second, car.currentEnabledLines);
        car.transform.position.y = -11;
        Drive(Frame);
        Assert.All(car.currentEnabledLines, Assert.True);
        Vehicle police = Spawn(3, 0, Prefab(3, true));
        DriveUntil(() => police.usingBlockZone);
        Drive(Frame);
        // The first zone closes the police car's lane 3, so it moves to open lane 4.
        Assert.Equal(4, police.currentLine);
    }

    [Fact]
    public void SpawnersLayFuelWhenTheRollBeatsRandomAndBlockersOnTheRoad () {
        Rotate can = Make<Rotate>("Gas", false);
        (can.axis, can.angle) = (Vector3.up, 60);
        SpawnGas never = Spawner<SpawnGas>(20), always = Spawner<SpawnGas>(20);
        (never.gas, never.random, always.gas, always.random) = (can.gameObject, 99, can.gameObject, -1);
        Drive(3 * Frame);
        Transform laid = GameObject.FindWithTag("Gas").transform;
        Assert.Equal(always.transform.position + Vector3.up, laid.position);
        Assert.Equal(1, laid.rotation.y, 4); // turned 180 degrees in three frames
        laid.gameObject.SetActive(false);
        Assert.Null(GameObject.FindWithTag("Gas"));
        UnityEngine.Random.InitState(0);
        Spawner<SpawnBlockers>(40).blockers = new[] { Make<StreetBlock>("Block", false).gameObject };
        Drive(Frame);
        Assert.Equal(0, GameObject.FindWithTag("Block").transform.position.y);
    }

    [Fact]
    public void KillsShakeTheCameraWhichThenComesBack () {
        Vector3 rest = Camera.main.transform.position;
        // A car laid on the player hits in that same frame.
        Spawn(3, 0, Prefab());
        Assert.NotEqual(rest, Camera.main.transform.position);
        Drive(1);
        Assert.Equal(rest, Camera.main.transform.position);
    }
}
