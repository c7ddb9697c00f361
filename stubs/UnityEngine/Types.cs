// Stand-in for Unity's value types, physics, audio, camera and platform classes: only the
// members that src/, examples/Host and stubs/iTween.cs call. Nothing is simulated.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }

    public Vector3 normalized
    {
        get
        {
            float length = (float)Math.Sqrt(x * x + y * y + z * z);
            return length > 1e-5f ? new Vector3(x / length, y / length, z / length) : zero;
        }
    }

    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
}

public enum ForceMode2D { Impulse }

// A body of mass one: forces are taken as impulses and added to velocity; nothing moves it.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
    public bool freezeRotation;

    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        velocity += force;
    }

    public void AddTorque(float torque)
    {
        // Adds the torque straight to angularVelocity, unlike Unity, whose default force mode
        // scales it by the time step and the body's inertia.
        angularVelocity += torque;
    }
}

public struct JointMotor2D
{
    public float motorSpeed, maxMotorTorque;

    public override string ToString() { return "(speed " + motorSpeed + ", torque " + maxMotorTorque + ")"; }
}

public class HingeJoint2D : Component
{
    public bool useMotor;
    public JointMotor2D motor;
}

public class Collider2D : Component { }

public class Collision2D
{
    public GameObject gameObject;
}

public class AudioSource : Component
{
    public void Play()
    {
        Console.WriteLine("Sound: " + gameObject.name);
    }
}

public class SpriteRenderer : Component
{
    public bool enabled = true;
}

public class Camera : Component
{
    public bool orthographic;
    public float orthographicSize = 5;
    public float fieldOfView = 60;

    // The scene's camera.
    public static Camera main
    {
        // Unity returns the first enabled camera tagged MainCamera; this stub ignores tags and
        // returns the first Camera on any active object.
        get { return Engine.All(Engine.roots, false).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
    }
}

public static class Screen
{
    /// <summary>
    /// Writable fields set by the host, whereas Unity's are read-only.
    /// </summary>
    public static int width, height;
}

public static class Application
{
    public static string bundleIdentifier;

    public static void OpenURL(string url)
    {
        Console.WriteLine("Open: " + url);
    }
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine("Log: " + message); }

    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

    // Leaves out max, as Unity's int form does.
    public static int Range(int min, int max) { return random.Next(min, max); }
}
