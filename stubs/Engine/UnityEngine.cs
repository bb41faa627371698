// Stand-in for the Unity engine's object model (not Unity): a real object tree, components, the MonoBehaviour
// life cycle, Invoke and coroutines, all driven by EngineHost.Frame, which the host program (stubs/Player) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string name_;
        public virtual string name { get { return name_; } set { name_ = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) EngineHost.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone();
            if (original is Component c) return c.gameObject.Clone().GetComponent(c.GetType());
            // Any other object comes back as itself, not a copy, while Unity's Instantiate
            // duplicates such objects too.
            return original;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in EngineHost.AllObjects())
                if (g.activeInHierarchy) { Component c = g.GetComponent(typeof(T)); if (c != null) return c as T; }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool isAsset;            // prefab asset: outside the scene, no life cycle
        internal Type prefabScript;       // generic prefab: the script of its name
        internal bool generated;          // part of a generic prefab: children and components are supplied on demand
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            EngineHost.AddRoot(this);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) EngineHost.AddRoot(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = transform;
                for (; ; t = t.parent) { if (!t.gameObject.activeSelf_) return false; if (t.parent == null) break; }
                return !t.gameObject.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            EngineHost.ActiveChanged(this, was);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On generated objects, a missing concrete component is created and returned, while
            // Unity's GetComponent returns null.
            if (generated && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type type = Prefab.ScriptFor(className) ?? typeof(GameObject).Assembly.GetType(className) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + className);
            return type == null ? null : AddComponent(type);
        }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            // On a generated object, null serialized fields of the new script are filled with new
            // child objects, while Unity's AddComponent leaves them at their defaults.
            if (generated) Prefab.FillFields(c, 0);
            if (activeInHierarchy) EngineHost.Wake(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method name with no receiver is skipped silently, while Unity's SendMessage logs
            // an error for it by default.
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) EngineHost.Call(mb, methodName, value);
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject root in EngineHost.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    Transform t = Search(root.transform, path);
                    if (t != null) return t.gameObject;
                }
            }
            return null;
        }
        static Transform Search(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == name) return t;
            foreach (Transform c in t) { Transform r = Search(c, name); if (r != null) return r; }
            return null;
        }

        internal GameObject Clone()
        {
            if (prefabScript != null || isAsset) return Prefab.Build(name + "(Clone)", prefabScript);
            GameObject go = new GameObject(name);
            go.activeSelf_ = activeSelf_;
            go.generated = generated;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.localRotation = transform.localRotation;
            // Each copied component is a fresh instance with default field values, while Unity's
            // Instantiate copies serialized field values.
            foreach (Component c in components)
                if (!(c is Transform) && !c.destroyed) go.AddComponent(c.GetType());
            foreach (Transform child in transform) child.gameObject.Clone().transform.SetParent(go.transform, false);
            return go;
        }
    }

    public class Component : Object
    {
        GameObject go_;
        internal bool awoken, started, enabledFired;
        internal void Attach(GameObject go) { go_ = go; }
        public GameObject gameObject { get { return go_; } }
        public Transform transform { get { return go_ == null ? null : go_.transform; } }
        public override string name { get { return go_ == null ? base.name : go_.name; } set { if (go_ != null) go_.name = value; } }
        public Camera camera { get { return go_.GetComponent<Camera>(); } }
        public Component GetComponent(Type type) { return go_.GetComponent(type); }
        public T GetComponent<T>() { return go_.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go_.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go_.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return go_.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { go_.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (gameObject != null && gameObject.activeInHierarchy) EngineHost.EnableChanged(this, value);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        internal float until = -1f;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
        public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName, value), methodName);
        }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parent_;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Quaternion localRotation_ = Quaternion.identity;

        public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value; } }
        public Vector3 localEulerAngles { get { return localRotation_.eulerAngles; } set { localRotation_ = Quaternion.Euler(value); } }
        public Vector3 position
        {
            // Only parent positions are added up, and ancestors' rotation and scale are ignored: a
            // child at local (1,0,0) under a parent at (5,0,0) scaled by 2 sits at (6,0,0) here
            // but at (7,0,0) in Unity.
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }
        public Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }
        public Transform root { get { Transform t = this; while (t.parent_ != null) t = t.parent_; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform parent { get { return parent_; } set { SetParent(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored, so local position, scale and rotation are kept as they
        /// are, while Unity, given true, adjusts them to keep the world pose.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent_) return;
            bool was = gameObject.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this);
            else EngineHost.RemoveRoot(gameObject);
            parent_ = p;
            if (p != null) { p.children.Add(this); if (p.gameObject.generated) gameObject.generated = true; }
            else if (!gameObject.isAsset) EngineHost.AddRoot(gameObject);
            EngineHost.ActiveChanged(gameObject, was);
        }
        internal void Unlink()
        {
            if (parent_ != null) parent_.children.Remove(this);
            else EngineHost.RemoveRoot(gameObject);
            parent_ = null;
        }

        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent_) if (t == p) return true; return false; }

        // 预制体中按名字查找的子物体在通用预制体里按需生成
        public Transform Find(string path)
        {
            Transform t = FindExisting(path);
            if (t != null || !gameObject.generated) return t;
            // On a generated object, a path that is not found is built from new empty children and
            // returned, while Unity's Find returns null.
            t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.FindExisting(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part);
                    go.generated = true;
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public new T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy && !gameObject.isAsset) return default(T);
            foreach (Component c in gameObject.components) if (!c.destroyed && c is T t) return t;
            foreach (Transform child in children.ToList())
            {
                if (!child.gameObject.activeSelf) continue;
                T r = child.GetComponentInChildren<T>();
                if (r != null) return r;
            }
            if (gameObject.generated && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) return gameObject.GetComponent<T>();
            return default(T);
        }
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeSelf) return;
            foreach (Component c in gameObject.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in children.ToList()) child.Collect(list, includeInactive);
        }
        /// <summary>
        /// Only the position offset and scale are undone, not rotation, which Unity's
        /// InverseTransformPoint also undoes.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { Vector3 s = lossyScale; Vector3 d = p - position; return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z); }
    }

    // 通用预制体：按路径最后一段取同名脚本，序列化字段用同名子物体填充
    public static class Prefab
    {
        public const int ArrayLength = 6;
        static Dictionary<string, Type> scripts;
        // 预制体里代码不按名字找、却带着的脚本部件（由宿主登记）：预制体名 -> 脚本名（或 "子物体名:脚本名"）
        public static readonly Dictionary<string, string[]> Parts = new Dictionary<string, string[]>();
        // 预制体里字段的内容（由宿主登记，键 "脚本.字段"）：指向别处物体的字段 -> 相对路径；标签里原有的文字
        public static readonly Dictionary<string, string> Links = new Dictionary<string, string>(), Texts = new Dictionary<string, string>();
        // 预制体里在编辑器中接好、代码不提的其余内容（由宿主登记）：预制体名 -> 实例激活前对它的设置
        public static readonly Dictionary<string, Action<GameObject>> Setup = new Dictionary<string, Action<GameObject>>();

        public static Type ScriptFor(string name)
        {
            if (scripts == null)
            {
                scripts = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in types)
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !scripts.ContainsKey(t.Name)) scripts[t.Name] = t;
                }
            }
            Type type;
            return scripts.TryGetValue(name, out type) ? type : null;
        }
        internal static void ResetScripts() { scripts = null; }

        public static GameObject Asset(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(name, true);
            go.prefabScript = ScriptFor(name);
            go.generated = true;
            return go;
        }

        public static GameObject Build(string name, Type script)
        {
            GameObject go = new GameObject(name, true);
            go.generated = true;
            string[] parts;
            Parts.TryGetValue(name.Replace("(Clone)", ""), out parts);
            if (script != null && (parts == null || !parts.Contains(script.Name))) go.AddComponent(script);   // 登记为部件的同名脚本在子物体上
            if (parts != null) foreach (string part in parts) Child(go.transform, part.Split(':')[0], ScriptFor(part.Split(':').Last()));   // "子物体名:脚本名" 或脚本名
            Action<GameObject> setup;
            if (Setup.TryGetValue(name.Replace("(Clone)", ""), out setup)) setup(go);
            go.isAsset = false;
            EngineHost.AddRoot(go);
            EngineHost.ActiveChanged(go, false);
            return go;
        }

        internal static void FillFields(Component c, int depth)
        {
            if (depth > 2 || !(c is MonoBehaviour)) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Prefab).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray)
                    {
                        Type et = ft.GetElementType();
                        bool obj = IsObject(et);
                        Array arr = Array.CreateInstance(et, obj ? ArrayLength : 0);
                        for (int i = 0; obj && i < ArrayLength; i++) arr.SetValue(Child(c, f.Name + i, et, depth), i);
                        f.SetValue(c, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (IsObject(ft)) f.SetValue(c, Child(c, f.Name, ft, depth));
                }
            }
        }
        static bool IsObject(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract); }
        static object Child(Component owner, string name, Type type, int depth = 0)
        {
            string key = owner.GetType().Name + "." + name, s;
            Transform at = Links.TryGetValue(key, out s) ? owner.transform.Find(s) : owner.transform.FindExisting(name);
            if (at != null)
            {
                if (type == typeof(GameObject) || type == typeof(Transform)) return type == typeof(Transform) ? (object)at : at.gameObject;
                Component had = at.gameObject.GetComponent(type);
                if (had is UILabel hl && Texts.TryGetValue(key, out s)) hl.text = s;
                return had;
            }
            GameObject go = new GameObject(name, true);
            go.generated = true;
            go.transform.SetParent(owner.transform, false);
            go.isAsset = false;
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.Attach(go);
            go.components.Add(comp);
            if (comp is UILabel l && Texts.TryGetValue(key, out s)) l.text = s;
            FillFields(comp, depth + 1);
            return comp;
        }
    }

    // 宿主驱动的帧循环：生命周期、Invoke、协程、延迟销毁
    public static class EngineHost
    {
        class InvokeEntry { public MonoBehaviour mb; public string method; public float at; public float rate; }
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> Roots() { return roots.ToList(); }
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in roots.ToList()) foreach (Transform t in Walk(r.transform)) yield return t.gameObject;
        }
        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            foreach (Transform c in t) foreach (Transform d in Walk(c)) yield return d;
        }

        // 清空场景（测试与重新开始用）
        public static void Reset()
        {
            foreach (GameObject g in AllObjects().ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }   // 旧场景的物体随之销毁
            roots.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Time.time = 0; Time.frameCount = 0; Input.Clear(); QuitRequested = false;
        }

        internal static MethodInfo Method(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type x = t; x != null && m == null; x = x.BaseType)
                    m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }
        public static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        static void Message(MonoBehaviour mb, string name)
        {
            object r = Call(mb, name);
            if (r is IEnumerator e) StartCoroutine(mb, e, null);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabled && !mb.enabledFired && !mb.destroyed) { mb.enabledFired = true; Message(mb, "OnEnable"); }
        }
        internal static void EnableChanged(Behaviour b, bool on)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (on) Wake(mb);
            else if (mb.enabledFired) { mb.enabledFired = false; Message(mb, "OnDisable"); }
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (Transform t in Walk(go.transform).ToList())
            {
                if (!t.gameObject.activeSelf_) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) Wake(mb);
                    else
                    {
                        if (mb.enabledFired) { mb.enabledFired = false; Message(mb, "OnDisable"); }
                        StopCoroutines(mb, null, null);
                    }
                }
                if (!now) continue;
            }
        }

        internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // Destroying a Transform in this stub destroys its whole GameObject, while Unity
            // refuses and logs an error.
            if (o is GameObject go)
            {
                foreach (Transform c in go.transform) DestroyNow(c.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.Unlink();
                go.destroyed = true;
            }
            else if (o is Transform tr) DestroyNow(tr.gameObject);
            else if (o is Component comp) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledFired) { mb.enabledFired = false; Message(mb, "OnDisable"); }
                if (mb.awoken) Message(mb, "OnDestroy");
                behaviours.Remove(mb);
                CancelInvoke(mb, null);
                StopCoroutines(mb, null, null);
            }
            c.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.mb == (object)mb && (method == null || i.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            // A coroutine starts even on an inactive object in this stub, while Unity refuses to
            // start one there and logs an error.
            Coroutine co = new Coroutine { owner = mb, method = method };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, string method, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)mb && (method == null || co.method == method) && (routine == null || co.stack.Contains(routine))) co.done = true;
        }
        static bool Ready(Coroutine co)
        {
            object w = co.waiting;
            if (w is WaitForSeconds ws) return Time.time >= ws.until;
            if (w is Coroutine sub) return sub.done;
            return true;
        }
        static void Step(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
                co.waiting = y;
                return;
            }
            co.done = true;
        }

        // 运行一帧：Start、Update、Invoke、协程、LateUpdate、延迟销毁
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started) { mb.started = true; Message(mb, "Start"); }
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (InvokeEntry i in invokes.ToList())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 0.0001f);
                if (!i.mb.destroyed) Call(i.mb, i.method);
            }
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co) && !co.owner.destroyed) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");
            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
                if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }
    }
}
