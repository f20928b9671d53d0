// Stand-in for the Unity engine's math: Vector3, Quaternion, Mathf and Random, with Unity's meaning.
using System;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;

    public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    /// <summary>
    /// Here any index other than 0 or 1 reads z, while Unity's indexer throws for an index outside
    /// 0 to 2.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

    public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator - (Vector3 a) => a * -1;
    public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    private static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    // Turns a's direction toward b's by t of the angle between them, and lerps the length.
    public static Vector3 Slerp (Vector3 a, Vector3 b, float t) {
        t = Mathf.Clamp(t, 0, 1);
        Vector3 from = a.normalized;
        float dot = Mathf.Clamp(Dot(from, b.normalized), -1, 1), angle = MathF.Acos(dot) * t;
        Vector3 toward = (b.normalized - from * dot).normalized;
        return (from * MathF.Cos(angle) + toward * MathF.Sin(angle)) * (a.magnitude + (b.magnitude - a.magnitude) * t);
    }
}

public struct Quaternion {
    private const float Deg = 180 / MathF.PI;
    public float x, y, z, w;

    public Quaternion (float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis (float angle, Vector3 axis) {
        Vector3 v = axis.normalized * MathF.Sin(angle / Deg / 2);
        return new Quaternion(v.x, v.y, v.z, MathF.Cos(angle / Deg / 2));
    }

    // Turns about world up toward forward, then pitches to it.
    public static Quaternion LookRotation (Vector3 forward) {
        forward = forward.normalized;
        return AngleAxis(MathF.Atan2(forward.x, forward.z) * Deg, Vector3.up) * AngleAxis(-MathF.Asin(forward.y) * Deg, new Vector3(1, 0, 0));
    }

    // Turns from a toward b by t of the shorter way between them.
    public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
        Quaternion turn = new Quaternion(-a.x, -a.y, -a.z, a.w) * b;
        float sign = Mathf.Sign(turn.w), angle = 2 * MathF.Acos(Mathf.Clamp(turn.w * sign, -1, 1)) * Deg;
        return a * AngleAxis(angle * Mathf.Clamp(t, 0, 1), new Vector3(turn.x, turn.y, turn.z) * sign);
    }

    public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
}

public static class Mathf {
    public static float Abs (float f) => Math.Abs(f);
    public static float Sign (float f) => f >= 0 ? 1 : -1;
    public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
    public static int Clamp (int value, int min, int max) => Math.Clamp(value, min, max);
}

public static class Random {
    private static System.Random generator = new();

    /// <summary>
    /// A seed gives System.Random's sequence, not the numbers Unity's generator gives for that
    /// seed.
    /// </summary>
    public static void InitState (int seed) => generator = new System.Random(seed);
    public static int Range (int min, int max) => generator.Next(min, max);
    /// <summary>
    /// Here max is never returned, while Unity's float Range includes it.
    /// </summary>
    public static float Range (float min, float max) => min + (float)generator.NextDouble() * (max - min);
}
