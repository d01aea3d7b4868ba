// A stand-in for the Unity engine: vectors, colours and maths.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 one => new Vector3(1f, 1f, 1f);

    float length => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    // Equal when closer than a hundred-thousandth, so float noise does not keep them apart.
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).length < 1e-5f;

    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override bool Equals(object other) => other is Vector3 v && this == v;

    public override int GetHashCode() => HashCode.Combine(x, y, z);

    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = (target - current).length;
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }

    // A critically damped spring that reaches the target in about smoothTime.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
        // Unlike Unity's SmoothDamp, this one does not clamp smoothTime to a small minimum,
        // applies no maximum speed, and does not snap to the target when a step would overshoot
        // it.
        float omega = 2f / smoothTime;
        float step = omega * Time.deltaTime;
        float decay = 1f / (1f + step + 0.48f * step * step + 0.235f * step * step * step);
        Vector3 pull = (currentVelocity + (current - target) * omega) * Time.deltaTime;
        currentVelocity = (currentVelocity - pull * omega) * decay;
        return target + (current - target + pull) * decay;
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

    public static float Sin(float f) => MathF.Sin(f);

    public static float Abs(float f) => Math.Abs(f);
}
