// Stand-in for the Unity engine (UnityEngine): objects, GameObjects, components, transforms.
// Unity can't run here; this holds only what the game's scripts and the example host call,
// written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public string name;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) EngineHost.doomed.Add(obj);
        }

        /// <summary>Copies the original's whole hierarchy; references into it point to the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = EngineHost.Copy(source, map, parent);
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour && pair.Value.GetType().Assembly != typeof(Object).Assembly)
                    for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = source.name + "(Clone)";
            // The copy is always made active here, unlike Unity, where a clone of an inactive
            // original starts inactive.
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        /// <summary>
        /// Only Object references and Object arrays are remapped here; any other field value, a
        /// List included, is assigned as is and so stays shared with the original, whereas Unity
        /// points references held in serialized lists into the copy as well.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value;
        }

        /// <summary>The objects of that type on active GameObjects, in an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = EngineHost.Live(type).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every transform here is a RectTransform, so UI objects need no second kind.
            transform = (Transform)AddComponent(typeof(RectTransform));
            EngineHost.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            if (GetComponent<T>() is T found) return found;
            foreach (Transform child in transform.children)
                if (child.gameObject.GetComponentInChildren<T>() is T inChild) return inChild;
            return default;
        }

        /// <summary>
        /// No Awake or OnEnable runs inside AddComponent here, unlike Unity, which calls them at
        /// once on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// The options are ignored, so RequireReceiver logs nothing when no script has the method,
        /// unlike Unity, which logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName);

        /// <summary>Calls the method of that name, private or inherited, on each script here.</summary>
        internal void Send(string methodName, params object[] args)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                EngineHost.Call(script, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class StateMachineBehaviour : Object { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are kept; Unity also keeps the world scale when
            // worldPositionStays is true.
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        /// <summary>Names joined by "/", inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }

        /// <summary>
        /// The parent's rotation is ignored and z is the child's own scale, unlike Unity, which
        /// multiplies z through the parents too and accounts for rotation.
        /// </summary>
        public Vector3 lossyScale => parent == null ? localScale
            : new Vector3(parent.lossyScale.x * localScale.x, parent.lossyScale.y * localScale.y, localScale.z);

        public Quaternion rotation
        {
            get => parent == null ? localRotation : new Quaternion(parent.rotation.z + localRotation.z);
            set => localRotation = parent == null ? value : new Quaternion(value.z - parent.rotation.z);
        }

        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                Vector3 scale = parent.lossyScale;
                Vector2 offset = Vector2.Turn(new Vector2(localPosition.x * scale.x, localPosition.y * scale.y), parent.rotation.z);
                return parent.position + new Vector3(offset.x, offset.y, localPosition.z);
            }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 scale = parent.lossyScale;
                Vector2 offset = Vector2.Turn(value - parent.position, -parent.rotation.z);
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, value.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 anchoredPosition;
    }
}
