// A plain stand-in of the Unity engine: the built-in components, holding state only (no rendering, physics or sound).
using System.Collections.Generic;

namespace UnityEngine
{
    // Bodies keep the velocity they are given.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    // Keeps the parameters it is given; there is no animation.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds { get { return new Bounds { size = size }; } }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    // A blank one-unit sprite, scaled by its transform.
    public class SpriteRenderer : Component
    {
        public Bounds bounds
        {
            get { return new Bounds { size = new Vector3(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y), Mathf.Abs(transform.localScale.z)) }; }
        }
    }

    // Plays nothing: its time runs with Time.time from Play to the clip's length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float? playedAt;

        public void Play() { playedAt = Time.time; }

        public float time { get { return playedAt == null ? 0 : Mathf.Clamp(Time.time - playedAt.Value, 0, clip.length); } }

        public bool isPlaying { get { return playedAt != null && Time.time - playedAt.Value < clip.length; } }
    }

    public class AudioClip : Object
    {
        public float length;

        // A silent clip.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }
}
