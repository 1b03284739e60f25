// Stand-in for Unity's math types: Vector2/3/4, Quaternion, Matrix4x4, Mathf, Random and Color.
// Unity's conventions (left-handed, Euler angles applied z, then x, then y, column vectors),
// handed on to System.Numerics where it does the work.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y); }
        }

        public Vector2 normalized
        {
            get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0, 0); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2})";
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// As in Unity, vectors closer than 1e-5 are equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector3(Vector4 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }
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

        private N.Quaternion ToNumerics() => new N.Quaternion(x, y, z, w);
        private static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return From(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            return Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics()));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return From(N.Quaternion.Inverse(q.ToNumerics()));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return From(N.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Math.Clamp(t, 0f, 1f)));
        }

        /// <summary>
        /// z degrees around z, then x around x, then y around y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, N.Vector3.UnitY) * AngleAxis(x, N.Vector3.UnitX) * AngleAxis(z, N.Vector3.UnitZ);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        private static Quaternion AngleAxis(float degrees, N.Vector3 axis)
        {
            return From(N.Quaternion.CreateFromAxisAngle(axis, degrees * Mathf.Deg2Rad));
        }

        /// <summary>
        /// The rotation whose forward is the given direction and whose up is as near world up as it
        /// can be. A zero direction gives identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f == Vector3.zero)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            if (r == Vector3.zero)
            {
                r = Vector3.right;
            }
            Vector3 u = Vector3.Cross(f, r);
            N.Matrix4x4 m = new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
            return From(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
        }

        /// <summary>
        /// Unity's Euler angles in degrees, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward;
                Vector3 r = this * Vector3.right;
                Vector3 u = this * Vector3.up;
                float ex = MathF.Asin(Math.Clamp(-f.y, -1f, 1f));
                float ey = MathF.Atan2(f.x, f.z);
                float ez = MathF.Atan2(r.y, u.y);
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360f;
            return d < 0 ? d + 360f : d;
        }
    }

    /// <summary>
    /// Column-vector matrix, as Unity's: M * v.
    /// </summary>
    public struct Matrix4x4
    {
        // System.Numerics works on row vectors, so this holds the transpose.
        private N.Matrix4x4 transposed;

        public void SetColumn(int index, Vector4 column)
        {
            transposed[index, 0] = column.x;
            transposed[index, 1] = column.y;
            transposed[index, 2] = column.z;
            transposed[index, 3] = column.w;
        }

        public Matrix4x4 inverse
        {
            get
            {
                N.Matrix4x4.Invert(transposed, out N.Matrix4x4 result);
                return new Matrix4x4 { transposed = result };
            }
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            N.Vector4 r = N.Vector4.Transform(new N.Vector4(v.x, v.y, v.z, v.w), m.transposed);
            return new Vector4(r.X, r.Y, r.Z, r.W);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => MathF.Abs(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, but not including, max; min when max is not above it.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so this can reach max only through float rounding, while
            // Unity's float Range includes max.
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);

        public static Color operator *(Color c, float d)
        {
            return new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        }

        public override string ToString()
        {
            return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
        }
    }
}
