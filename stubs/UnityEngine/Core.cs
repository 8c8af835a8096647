// Stand-in for the Unity engine (not Unity itself): objects, components, their lifecycle and the
// frame loop, which Unity runs and which the host here drives through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        static bool Alive(Object o) => o is not null && !o.dead;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Copy(original, c => (c.transform.position, c.transform.rotation) = (position, rotation));

        /// <summary>
        /// Results come in the order the game objects were created, each object ahead of its
        /// components, whereas Unity promises no order for FindObjectsOfType.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Live().SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Deactivating calls no OnDisable in this stub, unlike Unity, which calls it on the
        /// enabled scripts of the object and its children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            // As Unity's serializer does, empty lists, arrays and serializable classes instead of null.
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) || f.FieldType != typeof(string) && f.FieldType.IsDefined(typeof(SerializableAttribute)))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A method that no component has is silently skipped here, whereas Unity's SendMessage
        /// logs an error by default when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray()) c.Call(methodName, value);
        }

        /// <summary>
        /// Only an exact name matches in this stub, whereas Unity's GameObject.Find also accepts a
        /// path of names separated by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (this is Behaviour { enabled: true }) Call("OnEnable");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        // Calls a script's method by name, private ones too; as Unity does, an exception is logged.
        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            // Turning a script off calls no OnDisable in this stub, unlike Unity.
            set
            {
                bool was = on;
                on = value;
                if (!was && value && awoken && gameObject.activeInHierarchy) Call("OnEnable");
            }
        }
        internal bool runs => !dead && on && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float at;
        internal int frame;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Resume(c);
            return c;
        }

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent is null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var (p, r) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) (position, rotation) = (p, r);
        }

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    // The stand-in's own frame loop: the host (example/, tests/) steps it as the engine would.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> doomed = new();
        static readonly List<Coroutine> routines = new();
        static int frame;

        internal static GameObject[] Live() => objects.Where(g => !g.dead && g.activeInHierarchy).ToArray();

        public static void Step(float deltaTime = 1 / 60f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            // Each frame calls only Start and Update; Unity's FixedUpdate and LateUpdate are never
            // called here.
            var behaviours = Live().SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
            foreach (var b in behaviours)
                if (!b.started && b.runs) { b.started = true; b.Call("Start"); }
            foreach (var b in behaviours)
                if (b.started && b.runs) b.Call("Update");
            foreach (var a in Live().SelectMany(g => g.components.OfType<AI.NavMeshAgent>()))
                if (a.runs) a.Move();
            foreach (var c in routines.ToArray())
                if (c.frame < frame && c.at <= Time.time && routines.Remove(c) && c.owner != null) Resume(c);
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            if (SceneManagement.SceneManager.next is string scene)
            {
                Clear();
                SceneManagement.SceneManager.Loaded(scene);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds * 60); i > 0; i--) Step();
        }

        public static void Reset()
        {
            Clear();
            Time.time = frame = 0;
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Screen.SetResolution(1920, 1080, true);
            SceneManagement.SceneManager.active = default;
        }

        static void Clear()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            SceneManagement.SceneManager.next = null;
            Mirror.NetworkClient.Reset();
        }

        internal static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return;
            }
            catch (Exception e) { Console.WriteLine(e); return; }
            c.frame = frame;
            // Anything yielded other than WaitForSeconds waits one frame here, including another
            // coroutine or IEnumerator, which Unity would wait on until it finishes.
            c.at = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(c);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) c.Wake();
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>
        /// Destroying calls neither OnDisable nor OnDestroy in this stub, unlike Unity.
        /// </summary>
        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                g.components.ForEach(c => c.dead = true);
                g.transform.parentTransform?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            if (o is not null) o.dead = true;
        }

        // Instantiate: copies the hierarchy; references into the original's hierarchy point into the copy's.
        internal static Object Copy(Object original, Action<GameObject> place = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = (original as GameObject ?? ((Component)original).gameObject).transform;
            var copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            object Map(object v) => v != null && map.TryGetValue(v, out var m) ? m : v;
            foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform))
                for (var t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Array a)
                        {
                            var n = (Array)a.Clone();
                            for (int i = 0; i < n.Length; i++) n.SetValue(Map(a.GetValue(i)), i);
                            v = n;
                        }
                        else if (v is IList l && f.FieldType.IsGenericType)
                        {
                            var n = (IList)Activator.CreateInstance(f.FieldType);
                            foreach (var e in l) n.Add(Map(e));
                            v = n;
                        }
                        f.SetValue(c, Map(v));
                    }
            place?.Invoke(copy);
            copy.active = true;
            Wake(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(Transform t, Transform parent, Dictionary<object, object> map)
        {
            var o = t.gameObject;
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = parent is not null && o.active };
            map[o] = g;
            map[t] = g.transform;
            g.transform.SetParent(parent, false);
            (g.transform.localPosition, g.transform.localRotation, g.transform.localScale) = (t.localPosition, t.localRotation, t.localScale);
            foreach (var c in o.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, whereas
                // Unity's Instantiate carries over only serialized fields.
                var k = (Component)c.Clone();
                (k.gameObject, k.awoken, k.started) = (g, false, false);
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var child in t.children.ToArray()) CopyTree(child, g.transform, map);
            return g;
        }
    }
}
