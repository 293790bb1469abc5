// Stand-in for the Unity engine's value types, assets and attributes.
using System;
using System.Buffers.Binary;
using System.Text;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 operator *(Vector2 v, float d)
    {
        return new Vector2(v.x * d, v.y * d);
    }

    public static implicit operator Vector3(Vector2 v)
    {
        return new Vector3(v.x, v.y, 0f);
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
}

public struct Quaternion
{
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;
}

public static class Mathf
{
    public const float PI = (float)Math.PI;

    public static float Sin(float f)
    {
        return (float)Math.Sin(f);
    }

    public static float Abs(float f)
    {
        return Math.Abs(f);
    }
}

public class Texture : Object
{
    public int width { get; protected set; }

    public int height { get; protected set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    // Reads the size of a PNG; bad data leaves the 8x8 error texture.
    public bool LoadImage(byte[] data)
    {
        if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
        {
            width = height = 8;
            return false;
        }
        width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
        height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
        return true;
    }
}

public class Material : Object
{
}

public class Collider : Behaviour
{
}

public class Collider2D : Behaviour
{
}

public enum SendMessageOptions
{
    DontRequireReceiver,
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}
