// Stand-in for the game engine's modules that the scripts call: time, input, camera and screen,
// 2D physics, animator, sprites and resources, audio, stored values, log and attributes.
// Sounds are printed, as the speaker's stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed step times timeScale, unlike Unity, where deltaTime follows the measured length
        /// of the last frame; at scale 1 each frame here advances exactly 1/60 second.
        /// </summary>
        public static float deltaTime => Engine.frameStep * timeScale;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0;
    }

    public enum KeyCode { None = 0, Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it for the coming frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 is ever pressed in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear()
        {
            axes.Clear(); keys.Clear();
            mouseDown = mouseHeld = mouseUp = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, unlike Unity, which reports the current window or display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the first active camera in world order, unlike Unity, which picks an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>A box of the given size about its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;

        internal float Distance(Vector2 p)
        {
            var c = (Vector2)transform.position;
            var scale = transform.lossyScale;
            float hx = Math.Abs(size.x * scale.x) / 2, hy = Math.Abs(size.y * scale.y) / 2;
            return new Vector2(Math.Max(Math.Abs(p.x - c.x) - hx, 0), Math.Max(Math.Abs(p.y - c.y) - hy, 0)).magnitude;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> colliders => Engine.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);

        /// <summary>
        /// The direction is ignored: this gives the first enabled collider whose box contains the
        /// origin, unlike Unity, which casts a ray along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
            => new RaycastHit2D { collider = colliders.FirstOrDefault(c => c.Distance(origin) == 0) };

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
            => colliders.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point) <= radius).ToArray();
    }

    /// <summary>Moves its object by velocity each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Plays its clip; a trigger with a state plays that state's clip once, then goes back.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimationClip clip;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, (AnimationClip clip, StateMachineBehaviour behaviour)> states = new();
        (AnimationClip clip, StateMachineBehaviour behaviour)? current;
        float stateTime;

        public void AddState(string trigger, AnimationClip stateClip, StateMachineBehaviour behaviour = null)
            => states[trigger] = (stateClip, behaviour);

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (!states.TryGetValue(name, out var state)) return;
            current = state;
            stateTime = 0;
            state.behaviour?.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var playing = current?.clip ?? clip;
            return playing ? new[] { new AnimatorClipInfo { clip = playing } } : new AnimatorClipInfo[0];
        }

        internal void Tick()
        {
            if (current == null || (stateTime += Time.deltaTime) < current.Value.clip.length) return;
            var ended = current.Value;
            current = null;
            ended.behaviour?.OnStateExit(this, new AnimatorStateInfo(), 0);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds { center = transform.position };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public override Bounds bounds
        {
            get
            {
                var size = sprite ? sprite.bounds.size : Vector3.zero;
                var scale = transform.lossyScale;
                return new Bounds { center = transform.position, size = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) };
            }
        }
    }

    /// <summary>Loads files copied beside the program under Resources/; a sprite is a PNG at 100 pixels a unit.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            var png = File.ReadAllBytes(file);
            int Read(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            var size = new Vector3(Read(16) / 100f, Read(20) / 100f, 0);
            return (T)(Object)new Sprite { name = Path.GetFileName(path), bounds = new Bounds { size = size } };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("[sound] " + (clip ? clip.name : "nothing"));
    }

    /// <summary>Stored values, kept for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Both types are ignored, so adding a component adds nothing else, unlike Unity, which
        /// adds the required components.
        /// </summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}
