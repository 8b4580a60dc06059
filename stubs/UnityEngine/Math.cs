// A plain stand-in for the Unity engine, not the engine: vectors, colours, curves, time, input.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public Vector3 normalized
        {
            get { float m = Mathf.Sqrt(Dot(this, this)); return m > 0 ? this / m : this; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float s)
        {
            return new Vector3(a.x * s, a.y * s, a.z * s);
        }

        public static Vector3 operator /(Vector3 a, float s)
        {
            return new Vector3(a.x / s, a.y / s, a.z / s);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // Normalises the normal, then makes the tangent normal to it and normalises it too.
        public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent)
        {
            normal = normal.normalized;
            tangent = (tangent - normal * Dot(normal, tangent)).normalized;
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;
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

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Linear between the keys, held at the first and last.
        public float Evaluate(float time)
        {
            // Unity interpolates with each key's tangents, so between keys its values differ from
            // these straight lines.
            int i = 1;
            while (i < keys.Length - 1 && time > keys[i].time)
                i++;
            float t = Mathf.Clamp((time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time), 0, 1);
            return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return (float)System.Math.Sqrt(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            // This can never return max; Unity's float Range includes max.
            return min + (float)random.NextDouble() * (max - min);
        }

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        // What the mouse would give; the example and the tests set them.
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            // An axis that was never set gives 0; Unity throws an ArgumentException for an axis
            // not defined in its input settings.
            float value;
            axes.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }
}
