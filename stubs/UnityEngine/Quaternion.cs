// Stand-in for UnityEngine.Quaternion. Euler angles follow Unity's order: z, then x, then y.
using System;

namespace UnityEngine
{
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

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, y) * Axis(1, x) * Axis(2, z);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>
        /// Angles in degrees, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * (y * z - w * x);
                double angleX = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m12)));
                double angleY;
                double angleZ;
                if (Math.Abs(m12) < 0.99999)
                {
                    angleY = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    angleZ = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                else
                {
                    angleY = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
                    angleZ = 0.0;
                }
                return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
            }
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion rotated = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(rotated.x, rotated.y, rotated.z);
        }

        /// <summary>
        /// Interpolates along the shorter way and normalises; t is clamped to [0, 1].
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            return Normalize(new Quaternion(
                a.x * (1f - t) + sign * b.x * t,
                a.y * (1f - t) + sign * b.y * t,
                a.z * (1f - t) + sign * b.z * t,
                a.w * (1f - t) + sign * b.w * t));
        }

        /// <summary>
        /// Interpolates at constant angular speed along the shorter way; t is clamped to [0, 1].
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            double cos = Dot(a, b);
            float sign = cos < 0 ? -1f : 1f;
            cos = Math.Abs(cos);
            if (cos > 0.9995)
            {
                return Lerp(a, b, t);
            }
            double angle = Math.Acos(cos);
            float fromA = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
            float fromB = sign * (float)(Math.Sin(t * angle) / Math.Sin(angle));
            return new Quaternion(a.x * fromA + b.x * fromB, a.y * fromA + b.y * fromB, a.z * fromA + b.z * fromB, a.w * fromA + b.w * fromB);
        }

        private static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        private static Quaternion Normalize(Quaternion q)
        {
            float length = (float)Math.Sqrt(Dot(q, q));
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        private static Quaternion Axis(int axis, float degrees)
        {
            float half = degrees * (float)Math.PI / 360f;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis == 1 ? s : 0f, axis == 0 ? s : 0f, axis == 2 ? s : 0f, (float)Math.Cos(half));
        }

        private static float Degrees(double radians)
        {
            float degrees = (float)(radians * 180.0 / Math.PI);
            return degrees < 0f ? degrees + 360f : degrees;
        }
    }
}
