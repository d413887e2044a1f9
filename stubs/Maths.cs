// Stand-in for Unity's maths types (UnityEngine.Vector2, Vector3, Vector2Int, Vector3Int, Matrix4x4, Mathf):
// the members and operators that the game's scripts use, with y up and Euler angles applied in Unity's order (z, x, y).
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector2Int(int x, int y)
    {
        public static Vector2Int up => new(0, 1);
        public static Vector2Int down => new(0, -1);
        public static Vector2Int left => new(-1, 0);
        public static Vector2Int right => new(1, 0);
        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new(a.x + b.x, a.y + b.y);
    }

    public record struct Vector3Int(int x, int y, int z);

    /// <summary>
    /// As a record struct, == here compares components exactly, whereas Unity's Vector3 and Vector2
    /// == treat vectors within about 1e-5 of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = PI / 180f;
        public static float Sin(float f) => MathF.Sin(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    /// <summary>Row-major 4x4 matrix; only translation, rotation and scale are ever built.</summary>
    public readonly struct Matrix4x4
    {
        readonly float[] m;
        Matrix4x4(float[] m) => this.m = m;

        public static Matrix4x4 identity => new(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public float this[int row, int column] => m[row * 4 + column];

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i, k] * b[k, j];
            return new Matrix4x4(r);
        }

        public Matrix4x4 transpose
        {
            get
            {
                var r = new float[16];
                for (int i = 0; i < 16; i++) r[i] = m[i % 4 * 4 + i / 4];
                return new Matrix4x4(r);
            }
        }

        public Vector3 MultiplyVector(Vector3 v) => new(
            m[0] * v.x + m[1] * v.y + m[2] * v.z,
            m[4] * v.x + m[5] * v.y + m[6] * v.z,
            m[8] * v.x + m[9] * v.y + m[10] * v.z);

        public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(m[3], m[7], m[11]);

        /// <summary>Rotation by Euler angles in degrees: z first, then x, then y.</summary>
        public static Matrix4x4 Rotate(Vector3 euler)
        {
            double x = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180, z = euler.z * Math.PI / 180;
            float sx = (float)Math.Sin(x), cx = (float)Math.Cos(x), sy = (float)Math.Sin(y), cy = (float)Math.Cos(y);
            float sz = (float)Math.Sin(z), cz = (float)Math.Cos(z);
            return new Matrix4x4(new[]
            {
                cy * cz + sy * sx * sz, -cy * sz + sy * sx * cz, sy * cx, 0,
                cx * sz, cx * cz, -sx, 0,
                -sy * cz + cy * sx * sz, sy * sz + cy * sx * cz, cy * cx, 0,
                0, 0, 0, 1,
            });
        }

        /// <summary>
        /// Unity's TRS and Rotate take a Quaternion for the rotation; here both take Euler angles
        /// in degrees.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 position, Vector3 euler, Vector3 scale)
        {
            var r = Rotate(euler);
            var t = new float[16];
            for (int i = 0; i < 3; i++)
            {
                t[i * 4] = r[i, 0] * scale.x;
                t[i * 4 + 1] = r[i, 1] * scale.y;
                t[i * 4 + 2] = r[i, 2] * scale.z;
            }
            t[3] = position.x; t[7] = position.y; t[11] = position.z; t[15] = 1;
            return new Matrix4x4(t);
        }

        /// <summary>The Euler angles of this rotation, each in 0 to 360.</summary>
        internal Vector3 EulerAngles()
        {
            static float Degrees(double radians)
            {
                float d = (float)((radians * 180 / Math.PI % 360 + 360) % 360);
                return d >= 360f ? 0f : d;
            }
            return new Vector3(Degrees(Math.Asin(Math.Clamp(-m[6], -1f, 1f))), Degrees(Math.Atan2(m[2], m[10])), Degrees(Math.Atan2(m[4], m[5])));
        }
    }
}
