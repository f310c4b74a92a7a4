// Stand-in for the Unity engine: the components, assets and attributes that the game's scripts
// use. AudioSource stands in for the sound device: it keeps the last clip played.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
        public bool enabled = true;
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip lastPlayedClip { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayedClip = clip;
        }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
