// A plain stand-in for the Unity engine (UnityEngine): vectors, the animator, 2D bodies and colliders,
// the camera, audio and sprites. No physics is simulated and no animation is played: the host plays
// animator states and sends collisions, and bodies keep the velocity that they are given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 Normalize(Vector3 value)
        {
            float length = Distance(value, zero);
            return length > 1e-5f ? value * (1 / length) : zero;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// Unlike Unity, where both ends are inclusive, NextDouble stays below 1, so this never
        /// returns maxInclusive.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct LayerMask
    {
        public int value { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The state that the animator is in; the host reads it.</summary>
        public string stateName { get; private set; } = "";

        public void Play(string stateName) => this.stateName = stateName;
        /// <summary>
        /// Parameters are only stored and never change stateName, unlike Unity, where an animator
        /// controller can move between states on them.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateName);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => name == state;
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// Unlike Unity's Rigidbody2D, nothing moves the body: velocity, angularVelocity and
    /// gravityScale are only stored, and forces change them at once.
    /// </summary>
    public class Rigidbody2D : Component
    {
        const float fixedStep = 0.02f;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;

        /// <summary>An impulse changes the velocity by force / mass; a force acts over one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float scale = PerMass(mode);
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            angularVelocity += torque * PerMass(mode);
        }

        float PerMass(ForceMode2D mode) => (mode == ForceMode2D.Impulse ? 1 : fixedStep) / mass;
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity's Collider2D is abstract and has no size; here it also acts as a box, as
        /// BoxCollider2D does in Unity.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        internal bool Meets(Vector2 center, float radius)
        {
            Vector3 p = transform.position;
            float dx = center.x - Math.Clamp(center.x, p.x - size.x / 2, p.x + size.x / 2);
            float dy = center.y - Math.Clamp(center.y, p.y - size.y / 2, p.y + size.y / 2);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair);
            else ignored.Remove(pair);
        }

        internal static bool Ignored(int layer1, int layer2) => ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.objects.Where(o => o.Live && (layerMask & 1 << o.layer) != 0)
                .Select(o => o.GetComponent<Collider2D>())
                .Where(c => c != null && c.Meets(point, radius)).ToArray();
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Prints the clip's name instead of playing it, where Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
        public void Stop() => Console.WriteLine("stop: " + (clip != null ? clip.name : gameObject.name));
    }

    /// <summary>Missing art: a blank placeholder.</summary>
    public class Sprite : Object { }

    /// <summary>Shows a blank sprite one unit square, so its bounds are its object's scale.</summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        /// <summary>
        /// Unity's bounds are in world space around the renderer; here only a size is given, taken
        /// from localScale, with no centre.
        /// </summary>
        public Bounds bounds => new Bounds { size = transform.localScale };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    /// <summary>Typed text is cut to characterLimit (when set) and shown in the Text label, which is what scripts read.</summary>
    public class InputField : Component
    {
        string typed = "";
        public int characterLimit;
        public Text textComponent;

        public string text
        {
            get => typed;
            set
            {
                typed = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
                textComponent.text = typed;
            }
        }
    }
}
