// Stand-in for the Unity engine: colliders, Rigidbody2D, sprites, SpriteRenderer, Animator, audio and particles.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 shapeSize { get { return Vector2.one; } }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(shapeSize.x * scale.x), Math.Abs(shapeSize.y * scale.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 shapeSize { get { return size; } }
    }

    /// <summary>
    /// There is no radius here, so bounds come from a unit square scaled by the transform, where
    /// Unity uses the circle's radius.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;

        /// <summary>
        /// Mass is taken as 1 here, where Unity divides the force by the body's mass in both modes.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get { return new Texture2D { name = "white" }; } }
    }

    // Nothing is drawn here: a sprite only stands for the picture cut from its texture.
    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture's name is kept, and rect, pivot and pixelsPerUnit are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays for the clip's length; here it prints what a speaker would sound.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        private float startTime;
        private bool playing;

        public bool isPlaying { get { return playing && clip != null && Time.time < startTime + clip.length; } }

        public void Play()
        {
            startTime = Time.time;
            playing = true;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    // Alive for a set duration after it is made.
    public class ParticleSystem : Component
    {
        public float duration = 1;
        private readonly float startTime = Time.time;

        public bool IsAlive()
        {
            return Time.time < startTime + duration;
        }
    }
}
