// Stand-in for the Unity engine (UnityEngine): the part of the engine that loads scenes and runs
// frames. Unity can't run here. The host-side members (not Unity's) are all in this class:
//   Frame(dt)                        runs one frame
//   StartScripts()                   starts the scripts that haven't started (a click is handled in a frame)
//   RegisterScene(name, build)       the code that builds a scene (Unity keeps scenes in files)
//   Hold(key) / Release(key)         keys held by the player
//   Touch(fingerId, position, phase) sets one finger; touch input is on from the first touch
//   SetStates(animator, states)      gives an Animator its controller's states; the first is the entry
//   Reset()                          an empty scene, no keys, no touches, time running
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> doomed = new HashSet<Object>();
        internal static string pendingScene, activeScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void Hold(KeyCode key) => Input.held.Add(key);
        public static void Release(KeyCode key) => Input.held.Remove(key);

        public static void Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Input.touchSupported = true;
            var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            int index = Input.fingers.FindIndex(t => t.fingerId == fingerId);
            if (index < 0) Input.fingers.Add(touch); else Input.fingers[index] = touch;
        }

        public static void SetStates(Animator animator, params AnimatorState[] states)
        {
            animator.states = states.ToList();
            animator.Enter(states[0].name);
        }

        public static void Reset()
        {
            Clear();
            pendingScene = activeScene = null;
            Input.held.Clear();
            Input.fingers.Clear();
            Input.touchSupported = false;
            Time.timeScale = 1;
        }

        /// <summary>One frame of dt seconds: Start, physics, Update, animators, then destroy and scene load.</summary>
        public static void Frame(float dt = 1 / 60f)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            StartScripts();
            // Unity runs FixedUpdate and its physics on a fixed time step, zero or more times a
            // frame; this stub runs them exactly once per frame with the frame's scaled dt, and
            // not at all while timeScale is 0.
            if (Time.timeScale > 0)
            {
                RunAll("FixedUpdate");
                Physics();
            }
            RunAll("Update");
            foreach (Animator animator in Live(typeof(Animator)).Cast<Animator>().Where(a => a.enabled).ToList())
                animator.Advance(Time.deltaTime);
            while (doomed.Count > 0)
            {
                var list = doomed.ToList();
                doomed.Clear();
                list.ForEach(Kill);
            }
            if (pendingScene != null)
            {
                activeScene = pendingScene;
                pendingScene = null;
                Clear();
                scenes[activeScene]();
            }
            Input.fingers.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < Input.fingers.Count; i++)
                Input.fingers[i] = new Touch { fingerId = Input.fingers[i].fingerId, position = Input.fingers[i].position, phase = TouchPhase.Stationary };
        }

        /// <summary>Start once for each script that runs and hasn't started: the frame's first pass, and before a click.</summary>
        public static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started).ToList())
                if (Runs(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
        }

        static void Clear()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            doomed.Clear();
            contacts.Clear();
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

        static bool Runs(MonoBehaviour s) => s.enabled && !s.destroyed && s.gameObject.activeInHierarchy;

        static void RunAll(string message)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToList())
                if (Runs(script)) Call(script, message);
        }

        /// <summary>The components of that type (or GameObjects) of active GameObjects.</summary>
        internal static IEnumerable<Object> Live(Type type) => type == typeof(GameObject)
            ? objects.Where(g => g.activeInHierarchy)
            : objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);

        /// <summary>Calls the most derived method of that name, any visibility; an exception is printed and play goes on.</summary>
        internal static void Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                methods[(type, name)] = method;
            }
            if (method == null || method.GetParameters().Length > args.Length) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Unity calls OnDisable and OnDestroy on the scripts of a destroyed object; this stub
        /// sends no message at all, it only marks objects and components destroyed and unlinks
        /// them, also when a scene load clears everything.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                g.components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
                objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = c.GetType().Assembly == typeof(Object).Assembly ? c.Clone() : (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToList()) Copy(child.gameObject, map, copy.transform);
            return copy;
        }

        /// <summary>Bodies move by their velocity; overlapping pairs of turned boxes get their trigger messages.</summary>
        static void Physics()
        {
            foreach (Rigidbody2D body in Live(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
                if (body.velocity.x != 0 || body.velocity.y != 0) body.position = body.position + body.velocity * Time.deltaTime;
            var colliders = Live(typeof(BoxCollider2D)).Cast<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when at least one of the two colliders is
                    // a trigger; this stub has no isTrigger and sends them for every overlapping
                    // pair on different bodies.
                    if (a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b)) continue;
                    string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    now.Add((a, b));
                    Notify(a, b, message);
                    Notify(b, a, message);
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)))
                if (Present(a) && Present(b))
                {
                    Notify(a, b, "OnTriggerExit2D");
                    Notify(b, a, "OnTriggerExit2D");
                }
            contacts = now;
        }

        static bool Present(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (!Present(self) || !Present(other)) return;
            self.gameObject.Send(message, other);
            GameObject body = self.attachedRigidbody?.gameObject;
            if (body != null && body != self.gameObject) body.Send(message, other);
        }

        static Vector2[] Corners(BoxCollider2D c)
        {
            Vector3 scale = c.transform.lossyScale;
            float angle = c.transform.rotation.z;
            Vector2 ux = Vector2.Turn(new Vector2(c.size.x * scale.x / 2, 0), angle);
            Vector2 uy = Vector2.Turn(new Vector2(0, c.size.y * scale.y / 2), angle);
            Vector2 p = c.transform.position;
            return new[] { p + ux + uy, p + ux - uy, p - ux - uy, p - ux + uy };
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2[] ca = Corners(a), cb = Corners(b);
            foreach (Vector2[] box in new[] { ca, cb })
                for (int i = 0; i < 2; i++)
                {
                    Vector2 edge = box[i + 1] - box[i];
                    var axis = new Vector2(-edge.y, edge.x);
                    var pa = ca.Select(p => p.x * axis.x + p.y * axis.y).ToList();
                    var pb = cb.Select(p => p.x * axis.x + p.y * axis.y).ToList();
                    if (pa.Max() < pb.Min() || pb.Max() < pa.Min()) return false;
                }
            return true;
        }
    }
}
