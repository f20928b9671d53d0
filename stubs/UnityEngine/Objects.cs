// Stand-in for the Unity engine's objects: a flat scene of game objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {
    internal bool destroyed;

    public static implicit operator bool (Object o) => o is not null && !o.destroyed;

    /// <summary>
    /// Here the object is marked and removed at once, while Unity delays destruction until after
    /// the current frame's updates.
    /// </summary>
    public static void Destroy (Object o) {
        o.destroyed = true;
        if (o is GameObject gameObject) {
            gameObject.components.ForEach(c => c.destroyed = true);
            GameObject.scene.Remove(gameObject);
        }
    }

    public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
        // The clone is always active here, while Unity's clone copies the original's active state,
        // so a clone of an inactive prefab starts inactive there.
        GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (Component component in original.components) {
            Component copy = component is Transform ? clone.transform : clone.AddComponent(component.GetType());
            // Unity copies the serialized, public fields; private caches start empty.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                field.SetValue(copy, field.GetValue(component));
        }
        (clone.transform.position, clone.transform.rotation) = (position, rotation);
        return clone;
    }
}

public class GameObject : Object {
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    public string name, tag = "Untagged";
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject (string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public void SetActive (bool value) => activeSelf = value;
    public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));
    public T GetComponent<T> () where T : Component => components.Find(c => c is T) as T;
    public bool CompareTag (string tag) => this.tag == tag;
    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindWithTag (string tag) => scene.Find(o => o.activeSelf && o.tag == tag);

    public Component AddComponent (Type type) {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public bool CompareTag (string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool started;

    public void StartCoroutine (string methodName) => StartCoroutine((IEnumerator)Host.Send(this, methodName));

    // As in Unity, the routine runs at once up to its first yield.
    public void StartCoroutine (IEnumerator routine) {
        if (routine.MoveNext())
            Host.coroutines.Add((this, routine));
    }

    public void Invoke (string methodName, float time) => StartCoroutine(Later(methodName, Time.time + time));

    private IEnumerator Later (string methodName, float time) {
        while (Time.time < time)
            yield return null;
        Host.Send(this, methodName);
    }
}

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public void Rotate (Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
}

public class Rigidbody : Component {
    public bool useGravity = true, isKinematic;
}

public class Collider : Behaviour {
    public bool isTrigger;
}

public class BoxCollider : Collider {
    public Vector3 center, size = new Vector3(1, 1, 1);
    /// <summary>
    /// This box ignores rotation and scale, unlike Unity's, which turns and scales with its
    /// transform.
    /// </summary>
    internal Vector3 Min => transform.position + center - size * 0.5f;
    internal Vector3 Max => transform.position + center + size * 0.5f;
}

public class Collision {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Camera : Behaviour {
    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
}
