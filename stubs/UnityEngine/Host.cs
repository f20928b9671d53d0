// Stand-in for the Unity engine's frame loop (Host.Step), clock, input and axis-aligned box collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host {
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
    private static HashSet<(BoxCollider, BoxCollider)> touching = new();

    // Runs one frame of the given seconds in Unity's order.
    public static void Step (float seconds) {
        Time.time += Time.deltaTime = seconds;
        // What a Start lays in the scene starts in the same frame.
        for (MonoBehaviour b; (b = Live<MonoBehaviour>().FirstOrDefault(b => !b.started)) != null; ) {
            b.started = true;
            Send(b, "Start");
        }
        foreach (MonoBehaviour b in Live<MonoBehaviour>())
            Send(b, "FixedUpdate");
        Collide();
        foreach (MonoBehaviour b in Live<MonoBehaviour>())
            Send(b, "Update");
        foreach (var coroutine in coroutines.ToList())
            if (!Alive(coroutine.owner) || !coroutine.routine.MoveNext())
                coroutines.Remove(coroutine);
    }

    // For tests.
    public static void Reset () {
        GameObject.scene.ToList().ForEach(Object.Destroy);
        touching.Clear();
        Input.axes.Clear();
        Time.time = 0;
    }

    // The enabled T on active objects, each checked again as it is reached.
    internal static IEnumerable<T> Live<T> () where T : Behaviour =>
        GameObject.scene.ToList().SelectMany(o => o.components.ToList()).OfType<T>().Where(Alive);

    private static bool Alive (Behaviour b) => b && b.enabled && b.gameObject.activeSelf;

    // Messages reach private methods by name, as Unity's do.
    internal static object Send (MonoBehaviour b, string message, params object[] args) =>
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    private static void Collide () {
        List<BoxCollider> boxes = Live<BoxCollider>().ToList();
        HashSet<(BoxCollider, BoxCollider)> now = boxes.SelectMany((a, i) => boxes.Skip(i + 1)
            .Where(b => Enumerable.Range(0, 3).All(k => a.Min[k] < b.Max[k] && b.Min[k] < a.Max[k])).Select(b => (a, b))).ToHashSet();
        // Both sides hear of each pair, even when the first side's answer destroys the other.
        foreach (var (a, b) in now.Except(touching))
            if (a.isTrigger || b.isTrigger)
                Tell(a, b, "OnTriggerEnter");
            else if (Moving(a) || Moving(b))
                Tell(a, b, "OnCollisionEnter");
        foreach (var (a, b) in touching.Except(now))
            if (a.isTrigger || b.isTrigger)
                Tell(a, b, "OnTriggerExit");
        touching = now;
    }

    private static bool Moving (BoxCollider box) => box.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic;

    private static void Tell (BoxCollider a, BoxCollider b, string message) {
        foreach (var (to, other) in new[] { (a, b), (b, a) })
            foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(script, message, message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other);
    }
}

public static class Time {
    public static float time, deltaTime;
    public static float realtimeSinceStartup => time;
}

public static class Input {
    public static readonly Dictionary<string, float> axes = new();

    public static float GetAxisRaw (string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
}

public static class Physics {
    // Slab test of the ray against each enabled solid box.
    public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) {
        direction = direction.normalized;
        return Host.Live<BoxCollider>().Any(box => {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++) {
                float t1 = (box.Min[i] - origin[i]) / direction[i], t2 = (box.Max[i] - origin[i]) / direction[i];
                (near, far) = (Math.Max(near, Math.Min(t1, t2)), Math.Min(far, Math.Max(t1, t2)));
            }
            return !box.isTrigger && near <= far;
        });
    }
}

public class HideInInspector : Attribute { }

public class WaitForEndOfFrame { }
