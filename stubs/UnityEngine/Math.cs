// Stand-in for the Unity engine: vectors, rotations, colours and the few Mathf calls that src/ makes.
using System;
using System.Globalization;

namespace UnityEngine
{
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        /// <summary>
        /// Unity returns zero for any magnitude up to 1e-5; this stub does so only when the
        /// magnitude is exactly 0, so tiny vectors are still scaled to unit length.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Project(Vector3 vector, Vector3 onNormal)
        {
            float squaredLength = Dot(onNormal, onNormal);
            return squaredLength == 0 ? zero : onNormal * (Dot(vector, onNormal) / squaredLength);
        }

        /// <summary>The unsigned angle in degrees.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            return lengths == 0 ? 0 : (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1, 1)) * 180 / Math.PI);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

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
            double half = angle * Math.PI / 360;
            Vector3 sine = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(sine.x, sine.y, sine.z, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Empty here, while Unity's Vector4 has x, y, z and w fields.
    /// </summary>
    public struct Vector4
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
    }

    public struct BoneWeight
    {
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);

        /// <summary>Smooth 2-D value noise in 0..1: random heights on the integer grid, eased in between.</summary>
        public static float PerlinNoise(float x, float y)
        {
            // This is value noise rather than Unity's gradient Perlin noise, so results differ
            // from the engine's for the same inputs.
            int column = (int)Math.Floor(x);
            int row = (int)Math.Floor(y);
            float across = Ease(x - column);
            float bottom = Mix(GridHeight(column, row), GridHeight(column + 1, row), across);
            float top = Mix(GridHeight(column, row + 1), GridHeight(column + 1, row + 1), across);
            return Mix(bottom, top, Ease(y - row));
        }

        private static float Ease(float t) => t * t * (3 - 2 * t);

        private static float Mix(float a, float b, float t) => a + (b - a) * t;

        private static float GridHeight(int column, int row)
        {
            uint hash = unchecked((uint)(column * 374761393 + row * 668265263));
            hash = unchecked((hash ^ (hash >> 13)) * 1274126177);
            return (hash ^ (hash >> 16)) / (float)uint.MaxValue;
        }
    }
}
