// Stand-in for the Unity engine's scene and objects: no renderer, no sound device, no editor.
// It keeps the scene, copies prefabs the way Unity serializes them, runs the frame step (Start,
// Update, 2D triggers, due destroys) and sends messages to scripts' public or private methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject's whole hierarchy; the copy is in the scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only GameObjects are copied here, while Unity also instantiates components and other
            // Objects. The rotation is ignored, and unlike Unity no Awake runs now: the copy's
            // scripts first run Start at the next Step.
            if (!(original is GameObject prefab)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = Scene.Clone(prefab, map);
            copy.name = prefab.name + "(Clone)";
            copy.transform.localPosition = position;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) Scene.CopyFields(from, (Component)pair.Value, map);
            return (T)(Object)copy;
        }

        /// <summary>Destroys at the end of the frame step, or after t seconds of game steps.</summary>
        public static void Destroy(Object obj, float t = 0) => Scene.pending.Add((obj, Scene.time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Scene.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            if (Scene.Send(this, methodName, args) == 0 && options == SendMessageOptions.RequireReceiver)
                throw new InvalidOperationException("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Any tag string is accepted here, while Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        Vector3 lossyScale => parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale);
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Divide(float v, float s) => s == 0 ? 0 : v / s;

        /// <summary>World position: parent position + parent scale × local position (no rotation).</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
                localPosition = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
            }
        }

        /// <summary>Hitbox size and offset follow the world scale, mirrored or not.</summary>
        internal Vector2 WorldSize(Vector2 size) { Vector3 s = lossyScale; return new Vector2(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y)); }
        internal Vector2 WorldOffset(Vector2 offset) { Vector3 s = lossyScale; return new Vector2(s.x * offset.x, s.y * offset.y); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// relativeTo is ignored: Translate adds straight to the world position and Rotate to
        /// eulerAngles, whereas Unity with Space.Self turns the translation by the object's
        /// rotation.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += translation;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => eulerAngles += eulers;
    }

    public class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Load looks up the name a prefab had when it was registered, not a path under a Resources
        /// folder as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;

        /// <summary>The host's part: a registered prefab leaves the scene (never updated or found).</summary>
        public static void Register(Object asset)
        {
            assets[asset.name] = asset;
            if (asset is GameObject prefab) Scene.Remove(prefab);
        }

        internal static void Clear() => assets.Clear();
    }

    public class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    /// <summary>The engine's loop and scene, driven by the host (the example or the tests).</summary>
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> pending = new List<(Object, float)>();
        static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo[]> methods = new Dictionary<(Type, string, int), MethodInfo[]>();
        internal static float time;

        /// <summary>Empties the scene, the prefabs, the layer matrix and the pending destroys.</summary>
        public static void Clear()
        {
            objects.Clear(); pending.Clear(); overlaps.Clear(); Physics2D.ignored.Clear(); Resources.Clear();
            time = 0;
        }

        /// <summary>One frame: Start once, Update, 2D triggers, then the destroys that are due.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            // Only Start and Update are called, while Unity also runs Awake, OnEnable,
            // FixedUpdate, LateUpdate and coroutines.
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", new object[0]);
            }
            foreach (var b in behaviours) Call(b, "Update", new object[0]);
            Triggers();
            foreach (var due in pending.Where(p => p.due <= time).ToList())
            {
                pending.Remove(due);
                // Only GameObjects are destroyed when due; Destroy on a component leaves the queue
                // with no effect, unlike Unity, which removes the component.
                if (due.obj is GameObject go && !go.destroyed) DestroyNow(go);
            }
        }

        /// <summary>
        /// Every pair of boxes on allowed layers acts as a trigger here, while Unity raises
        /// OnTriggerEnter2D only when one collider is a trigger and a Rigidbody2D is involved.
        /// </summary>
        static void Triggers()
        {
            var boxes = objects.SelectMany(o => o.components).OfType<BoxCollider2D>().ToList();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    bool touching = !Physics2D.ignored.Contains((Math.Min(la, lb), Math.Max(la, lb))) && Overlap(a, b);
                    if (touching == overlaps.Contains((a, b))) continue;
                    string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    if (touching) overlaps.Add((a, b)); else overlaps.Remove((a, b));
                    Send(a.gameObject, message, new object[] { b });
                    Send(b.gameObject, message, new object[] { a });
                }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = (Vector2)a.transform.position + a.transform.WorldOffset(a.offset), sa = a.transform.WorldSize(a.size);
            Vector2 cb = (Vector2)b.transform.position + b.transform.WorldOffset(b.offset), sb = b.transform.WorldSize(b.size);
            return Math.Abs(ca.x - cb.x) * 2 < sa.x + sb.x && Math.Abs(ca.y - cb.y) * 2 < sa.y + sb.y;
        }

        static void DestroyNow(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.destroyed = true;
            go.transform.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            go.transform.parentTransform?.children.Remove(go.transform);
            objects.Remove(go);
            foreach (var pair in overlaps.Where(p => p.Item1.gameObject == go || p.Item2.gameObject == go).ToList())
            {
                overlaps.Remove(pair);
                var (gone, other) = pair.Item1.gameObject == go ? pair : (pair.Item2, pair.Item1);
                if (!other.destroyed) Send(other.gameObject, "OnTriggerExit2D", new object[] { gone });
            }
        }

        internal static void Remove(GameObject go)
        {
            objects.Remove(go);
            foreach (var child in go.transform.children) Remove(child.gameObject);
        }

        /// <summary>Every method of that name and arity on the object's MonoBehaviours, public or private.</summary>
        internal static IEnumerable<(MonoBehaviour, MethodInfo)> Methods(GameObject go, string name, int arity) =>
            go.components.OfType<MonoBehaviour>().ToList().SelectMany(b => Find(b.GetType(), name, arity).Select(m => (b, m)));

        static MethodInfo[] Find(Type type, string name, int arity)
        {
            if (!methods.TryGetValue((type, name, arity), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length == arity));
                methods[(type, name, arity)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Like SendMessage: calls the method on every MonoBehaviour of the object; returns how many ran.</summary>
        internal static int Send(GameObject go, string name, object[] args) =>
            go.components.OfType<MonoBehaviour>().ToList().Sum(b => Call(b, name, args));

        static int Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo[] found = Find(b.GetType(), name, args.Length);
            foreach (MethodInfo m in found) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            return found.Length;
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Public fields as Unity serializes them: values, strings, Object references (remapped into
        /// the copy), arrays and lists as new copies; any other field keeps the new instance's value.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Public fields marked [NonSerialized] are copied too, and private [SerializeField]
            // fields are not, the reverse of Unity's rules for those two cases.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray || list)
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
