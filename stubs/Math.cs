// Stand-in for the Unity engine's math types (Vector3, Quaternion, Color, Rect, Bounds, Mathf,
// Random, AnimationCurve): only what this project's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) =>
            new Vector3(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
                Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion AngleAxis(float degrees, float ax, float ay, float az) {
            double half = degrees * Math.PI / 360, s = Math.Sin(half);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        /// <summary>Rotates about z, then x, then y, as the engine does.</summary>
        public static Quaternion Euler(Vector3 euler) =>
            AngleAxis(euler.y, 0, 1, 0) * AngleAxis(euler.x, 1, 0, 0) * AngleAxis(euler.z, 0, 0, 1);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds {
        public Vector3 size;
    }

    public static class Mathf {
        public static float Abs(float f) => Math.Abs(f);

        /// <summary>A critically damped spring that reaches the target in about smoothTime.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
            // This stub uses smoothTime as given, so zero makes omega infinite and the result NaN.
            // Unity first raises smoothTime to at least 0.0001.
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0 == output > target) { output = target; currentVelocity = 0; }
            return output;
        }
    }

    public static class Random {
        /// <summary>
        /// This stub never returns the maximum, since NextDouble stays below 1. Unity's float Range
        /// can return the maximum as well.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Engine.random.NextDouble() * (max - min);
        /// <summary>The maximum is left out.</summary>
        public static int Range(int min, int max) => Engine.random.Next(min, max);
    }

    public struct Keyframe {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Cubic Hermite segments between keys, held flat before the first and after the last.</summary>
    public class AnimationCurve {
        readonly List<Keyframe> list;
        public AnimationCurve(params Keyframe[] keys) { list = keys.OrderBy(k => k.time).ToList(); }
        public Keyframe[] keys => list.ToArray();

        /// <summary>Gives the new key smooth tangents; a key already at that time leaves the curve as it is and gives -1.</summary>
        public int AddKey(float time, float value) {
            if (list.Any(k => k.time == time)) return -1;
            int index = list.Count(k => k.time < time);
            list.Insert(index, new Keyframe(time, value));
            SmoothTangents(index, 0);
            return index;
        }

        /// <summary>Both tangents take the slope between the key's neighbours.</summary>
        public void SmoothTangents(int index, float weight) {
            Keyframe before = list[Math.Max(index - 1, 0)], after = list[Math.Min(index + 1, list.Count - 1)];
            Keyframe k = list[index];
            k.inTangent = k.outTangent = after.time == before.time ? 0 : (after.value - before.value) / (after.time - before.time);
            list[index] = k;
        }

        public float Evaluate(float time) {
            if (list.Count == 0) return 0;
            if (time <= list[0].time) return list[0].value;
            if (time >= list[list.Count - 1].time) return list[list.Count - 1].value;
            int i = list.FindIndex(k => k.time > time) - 1;
            Keyframe a = list[i], b = list[i + 1];
            float d = b.time - a.time, s = (time - a.time) / d, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent
                + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * d * b.inTangent;
        }
    }
}
