// Stand-in for the Unity engine: the renderer, camera, audio, animation, particle and 2D physics
// components. Rendering, sound and animation are not rebuilt: these keep their values and draw or
// play nothing. The orthographic camera's conversions and the colliders' bounds are computed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>
        /// Here the bounds are a box centred on the transform and sized by its lossy scale. Unity
        /// takes a renderer's bounds from the sprite or mesh it draws.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public new Renderer renderer
        {
            get { return GetComponent<ParticleSystemRenderer>(); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public float aspect
        {
            get { return Screen.width * rect.width / (Screen.height * rect.height); }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(
                (position.x / Screen.width - rect.x) / rect.width,
                (position.y / Screen.height - rect.y) / rect.height,
                position.z);
        }

        /// <summary>
        /// This treats every camera as orthographic. Unity projects by depth when the camera is a
        /// perspective one.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool ignoreListenerPause;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;

        /// <summary>
        /// Play, Stop and Pause make no sound and change no state in this stub.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    public sealed class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public List<AnimationState> states = new List<AnimationState>();
        public string playing;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        /// <summary>
        /// This always returns true and marks the first state as playing, or an empty name when
        /// there are no states. Nothing ever clears it, so isPlaying stays true afterwards, whereas
        /// Unity's turns false when the clip ends.
        /// </summary>
        public bool Play()
        {
            playing = states.Count > 0 ? states[0].name : "";
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            m_parameters[name] = value;
        }

    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class Collider : Behaviour
    {
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // Rotation is ignored and there is no offset. Unity's bounds take both into
                // account.
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public enum RigidbodyInterpolation2D
    {
        None
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;
        public RigidbodyInterpolation2D interpolation;

        public void AddForce(Vector2 force)
        {
        }
    }
}
