// Stand-in for the Unity engine (UnityEngine): the engine's components (2D physics, animator,
// renderers, canvas, camera). Unity can't run here; only what the game's scripts and the example
// host call, written from those callers. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>World position; it moves the transform at once.</summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.rotation.z;
            set => transform.rotation = new Quaternion(value);
        }
        public void MovePosition(Vector2 target) => position = target;
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>Mass 1: the velocity grows by force × step.</summary>
        public void AddForce(Vector2 force) => velocity = velocity + force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class DistanceJoint2D : Behaviour
    {
        public float distance;
    }

    public class AudioSource : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
        /// <summary>Screen units are world units here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>A state of an Animator's controller, which the scene code gives it (host side).</summary>
    public class AnimatorState
    {
        public string name, tag;
        /// <summary>Clip length in seconds; at its end the animator goes on to next.</summary>
        public float length;
        public string next;
        /// <summary>A bool parameter ("p", or "!p" for false) that leads from this state to "to".</summary>
        public string when, to;
    }

    public struct AnimatorStateInfo
    {
        readonly AnimatorState state;
        public float normalizedTime { get; }
        internal AnimatorStateInfo(AnimatorState state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) => state?.name == name;
        public bool IsTag(string tag) => state?.tag == tag;
    }

    public class Animator : Behaviour
    {
        internal List<AnimatorState> states = new List<AnimatorState>();
        AnimatorState current;
        float time;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(current, current == null || current.length <= 0 ? 1 : time / current.length);

        internal void Enter(string state)
        {
            current = states.First(s => s.name == state);
            time = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (current == null) return;
            time += deltaTime;
            if (current.when != null && GetBool(current.when.TrimStart('!')) != current.when.StartsWith("!"))
                Enter(current.to);
            else if (current.next != null && time >= current.length)
                Enter(current.next);
        }

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.bools = new Dictionary<string, bool>(bools);
            copy.current = states.FirstOrDefault();
            copy.time = 0;
            return copy;
        }
    }
}
