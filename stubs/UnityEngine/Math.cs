/*
 * Stand-in for Unity's math types: Vector2, Vector3, Quaternion (kept as Euler angles), Color,
 * Mathf and LayerMask (Unity's built-in layers and the project's layer Enemy).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0;
        }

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

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            // Trailing zeros are dropped here, so a vector prints as (1, 0.5, 0); Unity's text for
            // a vector always keeps a fixed count of decimals.
            return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    [Serializable]
    public struct Quaternion
    {
        private Vector3 m_EulerAngles;

        public static readonly Quaternion identity = new Quaternion();

        // Each angle in [0, 360), as Unity gives them back.
        public Vector3 eulerAngles
        {
            get { return m_EulerAngles; }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion q = new Quaternion();
            // Each angle is only wrapped into [0, 360) here, so Euler(100, 0, 0) gives back (100,
            // 0, 0); Unity turns the angles into a rotation and back, so it returns an equivalent
            // triple, (80, 180, 180) in that case.
            q.m_EulerAngles = new Vector3(Repeat(x), Repeat(y), Repeat(z));
            return q;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        private static float Repeat(float angle)
        {
            angle %= 360.0f;
            return angle < 0 ? angle + 360.0f : angle;
        }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static readonly Color white = new Color(1, 1, 1, 1);

        public Color(float r, float g, float b, float a)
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
            return value < min ? min : (value > max ? max : value);
        }

        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }

        // 1 for zero and above, as in Unity.
        public static float Sign(float f)
        {
            return f >= 0.0f ? 1.0f : -1.0f;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Enemy", 8 },
        };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask mask = new LayerMask();
            mask.value = value;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            return s_Layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
