// Does the editor's part: lays out the scene, runs typed lines as input and frames, prints what happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
    const float Frame = 1 / 60f;

    /// <summary>
    /// Builds an object named after its tag. T is looked up before it is added because every
    /// GameObject already carries a Transform, so Make&lt;Transform&gt; adds nothing. Inactive
    /// objects stay out of the frame loop and serve as templates.
    /// </summary>
    public static T Make<T> (string tag, bool active = true) where T : Component {
        GameObject gameObject = new GameObject(tag) { tag = tag };
        gameObject.SetActive(active);
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    // Cars are 3 long, shorter than the 4 within which police engage.
    public static T Car<T> (T car, bool isKinematic) where T : Component {
        // Traffic gets a non-kinematic body and the player a kinematic one. A solid contact is
        // reported only when one side is non-kinematic, so car-to-player and car-to-car hits are
        // heard.
        car.gameObject.AddComponent<Rigidbody>().isKinematic = isKinematic;
        car.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1.4f, 3);
        return car;
    }

    public static GameObject[] Traffic (bool isPolice, GameObject explosion) {
        Vehicle car = Car(Make<Vehicle>("Car", false), false);
        // Slower than the player, so that it can be caught.
        (car.speedVertical, car.isPolice, car.particleExplosion) = (3, isPolice, explosion);
        // The one prefab fills both slots, so spawners lay this same car in either direction.
        return new[] { car.gameObject, car.gameObject };
    }

    static void Main () {
        // This makes float.Parse and the status line use a dot for decimals, whatever the locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        UnityEngine.Random.InitState(15); // a fixed seed, so that a session replays the same
        // No Start runs before the first Host.Step, so GameController.Start finds the player by
        // tag even though the player is made later.
        GameController controller = Make<GameController>("GameController");
        GameObject explosion = Make<Transform>("Explosion", false).gameObject;
        PlayerCharater player = Car(Make<PlayerCharater>("Player"), true);
        player.particleExplosion = explosion;
        Make<Camera>("MainCamera").transform.position = new Vector3(0, 6, -8);
        GameObject[] traffic = Traffic(false, explosion), police = Traffic(true, explosion);
        Rotate gas = Make<Rotate>("Gas", false);
        (gas.axis, gas.angle) = (Vector3.up, 3);
        // Only copies print: the inactive template never starts.
        gas.gameObject.AddComponent<Laid>();
        BoxCollider block = Make<BoxCollider>("StreetBlock", false);
        (block.isTrigger, block.size) = (true, new Vector3(30, 2, 20));
        // There is one flag per lane, so the middle lanes 2 and 3 are closed inside the block.
        block.gameObject.AddComponent<StreetBlock>().enabledLines = new[] { true, true, false, false, true, true };
        block.gameObject.AddComponent<BlockZone>();
        block.gameObject.AddComponent<Laid>();

        T Spawn<T> (float distance) where T : MBFenveno {
            T spawner = Make<T>("Spawner");
            spawner.transform.position = player.transform.position + Vector3.forward * distance;
            return spawner;
        }

        for (string line; (line = Console.ReadLine()) != null; ) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            try {
                // A bad number throws FormatException; an empty line or a missing argument reads
                // past an array's end. Either case shows the usage line.
                float[] n = words.Skip(1).Select(float.Parse).ToArray();
                if (words[0] == "drive")
                    (Input.axes["Horizontal"], frames) = (n.Length > 1 ? n[1] : 0, (int)MathF.Round(n[0] / Frame));
                else if (words[0] is "car" or "police" && n[0] is >= 0 and < 6) {
                    SpawnCar spawnCar = Spawn<SpawnCar>(words[0] == "car" ? n[1] : 0);
                    (spawnCar.currentLine, spawnCar.cars) = ((int)n[0], words[0] == "car" ? traffic : police);
                } else if (words[0] == "gas" && n.Length > 1) {
                    SpawnGas spawnGas = Spawn<SpawnGas>(n[0]);
                    (spawnGas.gas, spawnGas.random) = (gas.gameObject, (int)n[1]);
                } else if (words[0] == "blocker")
                    Spawn<SpawnBlockers>(n[0]).blockers = new[] { block.gameObject };
                else
                    throw new FormatException();
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine("usage: drive SECONDS [AXIS] | car LANE DISTANCE | police LANE | gas DISTANCE RANDOM | blocker DISTANCE");
                continue;
            }
            // drive 0, or a negative time, steps no frames and only prints the status.
            for (int i = 0; i < frames; i++)
                Host.Step(Frame);
            Vector3 at = player.transform.position;
            // After Destroy, player tests false and " destroyed" is added.
            Console.WriteLine($"t={Time.time:0.00} lane={controller.currentLine} x={at.x:0.00} z={at.z:0} speed={player.speedVertical:0.00} gas={player.gas:0.0} top={controller.topSpeed:0.00}"
                + (controller.gameOver ? " over" : "") + (player ? "" : " destroyed"));
        }
    }
}

// Put on prefabs, tells when one is laid in the scene.
class Laid : MonoBehaviour {
    private void Start () => Console.WriteLine($"laid: {gameObject.name} at z={transform.position.z:0}");
}
