// Stand-in for the Unity engine: vectors, rotations, colours, maths, randomness and frame time.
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

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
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

        public static Vector3 forward => new Vector3(0, 0, 1);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * System.MathF.PI / 360f;
            var length = System.MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            var s = System.MathF.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>The rotation about x, y and z in degrees, each from 0 up to 360.</summary>
        public Vector3 eulerAngles => new Vector3(
            Degrees(System.MathF.Atan2(2 * (w * x + y * z), 1 - 2 * (x * x + y * y))),
            Degrees(System.MathF.Asin(System.Math.Clamp(2 * (w * y - z * x), -1f, 1f))),
            Degrees(System.MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z))));

        private static float Degrees(float radians)
        {
            var degrees = radians * 180f / System.MathF.PI;
            return degrees < 0 ? degrees + 360f : degrees;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>From min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + value * (max - min);
        }

        /// <summary>
        /// The value comes from NextDouble, which stays below 1, so this stub's float Range never
        /// returns max. Unity's value and Range include 1 and max.
        /// </summary>
        public static float value => (float) random.NextDouble();
    }

    /// <summary>
    /// deltaTime is settable here so the host can fix each frame at 1/60 s. In Unity it is
    /// read-only and set by the engine.
    /// </summary>
    public static class Time
    {
        /// <summary>The length of the last frame in seconds, set by the host's part.</summary>
        public static float deltaTime { get; set; }
    }
}
