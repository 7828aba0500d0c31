// Stand-in for the Unity engine's vector, colour and math types.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);

    public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 down => new Vector3(0, -1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Vector3Int
{
    public int x, y, z;

    public Vector3Int(int x, int y, int z) => (this.x, this.y, this.z) = (x, y, z);
}

/// <summary>
/// Has no alpha, unlike Unity's Color, whose named colours have alpha 1.
/// </summary>
public struct Color
{
    public float r, g, b;

    public static Color blue => new Color { b = 1 };
    public static Color red => new Color { r = 1 };
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);

    /// <summary>
    /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}
