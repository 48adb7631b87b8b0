// Stand-in for the Unity engine: the built-in components and assets the game uses. They hold their
// state and draw, sound and collide nothing.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>
    /// A sound; only its length in seconds matters to the stand-in.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Plays nothing, but keeps isPlaying as a player would: a looping source plays on, any other
    /// stops after its clip's length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double endTime;

        public bool isPlaying { get { return playing && (loop || Time.now < endTime); } }

        public void Play() { Begin(clip); }
        public void PlayOneShot(AudioClip c) { Begin(c); }
        public void Stop() { playing = false; }

        void Begin(AudioClip c)
        {
            playing = c != null;
            endTime = Time.now + (c != null ? c.length : 0);
        }
    }

    /// <summary>
    /// Records the state it was told to play.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>
    /// An orthographic camera; the first one active is the main camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 6.4f;

        public static Camera main { get { return Array.Find(FindObjectsOfType<Camera>(), c => c.enabled); } }

        /// <summary>
        /// Screen pixels to world units, the screen's centre at the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Static
    }

    /// <summary>
    /// Engine.Step moves a body that is not Static by its velocity after adding gravity times
    /// gravityScale, and turns it by angularVelocity (degrees a second).
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
    }

    /// <summary>
    /// Engine.Step puts the body at its target.
    /// </summary>
    public class TargetJoint2D : Behaviour
    {
        public Vector2 target;
        public float frequency = 5;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        /// <summary>
        /// The other object of the contact.
        /// </summary>
        public GameObject gameObject { get; private set; }
    }
}
