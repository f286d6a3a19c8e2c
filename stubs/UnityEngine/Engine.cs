// Stand-in for the Unity engine's player loop: object registry, Awake/OnEnable/Start/Update/
// LateUpdate/OnDisable/OnDestroy by method name, coroutines, Invoke, deferred Destroy, Instantiate
// with reference re-pointing, and scene loading through the host's builders. `Engine` itself is
// the stand-in's interface for the host (host/) and the tests; Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object target, float at)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Queue<Action> mainThreadQueue = new Queue<Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static string pendingScene;
        static int building;

        /// <summary>Runs once a frame after the scripts' Update (tweens, the server stand-in).</summary>
        public static event Action<float> frameUpdate;

        /// <summary>Every exception a script threw, also logged.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static string activeScene { get; private set; }

        public static bool quitRequested { get; internal set; }

        // ---------------- host interface ----------------

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        /// <summary>Destroys every object that is not an asset, DontDestroyOnLoad ones too, and what is pending.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsAsset && go.transform.parent == null) DestroyNow(go);
            }
            pendingDestroys.Clear();
            timedDestroys.Clear();
            invokes.Clear();
            mainThreadQueue.Clear();
            pendingScene = null;
            quitRequested = false;
        }

        /// <summary>Builds the named scene now: objects made by the builder wake once it is done.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsAsset && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            activeScene = name;
            Build(sceneBuilders[name]);
        }

        /// <summary>Runs a builder with waking held back, then wakes the new active objects in creation order.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject go = objects[i];
                    if (!go.destroyed && !go.IsAsset && go.activeInHierarchy) WakeObject(go);
                }
            }
        }

        /// <summary>Marks a root object as an asset (prefab or resource): it never wakes and Find never sees it.</summary>
        public static T MakeAsset<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component)?.gameObject;
            if (go != null) go.isAsset = true;
            return root;
        }

        public static void AddResource(string path, Object asset) => resources[path] = asset;

        internal static Object LoadResource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        /// <summary>Runs on the main thread at the start of the next frame (UnitySendMessage).</summary>
        public static void RunOnMainThread(Action action) => mainThreadQueue.Enqueue(action);

        /// <summary>Objects of the scene and DontDestroyOnLoad, not assets, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.IsAsset).ToArray();

        /// <summary>One frame of Time.deltaTime.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            while (mainThreadQueue.Count > 0) Guard(mainThreadQueue.Dequeue());

            // Start once before the first Update, also for what a Start creates.
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.awoken && !b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        SendMessage(b, "Start");
                        any = true;
                    }
                }
            }
            RunUpdates("Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(inv);
                if (inv.behaviour != null) SendMessage(inv.behaviour, inv.method);
            }
            foreach (MonoBehaviour mb in LiveBehaviours().OfType<MonoBehaviour>())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    // A coroutine is stepped only while its behaviour is active and enabled, so
                    // setting enabled to false pauses it here. In Unity a disabled script's
                    // coroutines keep running, and only deactivating or destroying the object
                    // stops them.
                    if (c.waitUntil <= Time.time + 1e-4f && mb.isActiveAndEnabled) Step(mb, c);
                }
            }
            Guard(() => frameUpdate?.Invoke(Time.deltaTime));
            RunUpdates("LateUpdate");
            EndOfFrame();
        }

        /// <summary>Deferred destroys and the pending scene load; the host also runs it after a click.</summary>
        public static void EndOfFrame()
        {
            foreach (var d in timedDestroys.Where(d => d.at <= Time.time + 1e-4f).ToArray())
            {
                timedDestroys.Remove(d);
                pendingDestroys.Add(d.target);
            }
            while (pendingDestroys.Count > 0)
            {
                Object target = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (target is GameObject go) DestroyNow(go);
                else if (target is Component c && !c.destroyed) DestroyComponent(c);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        // ---------------- engine internals ----------------

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void RequestScene(string name)
        {
            // An unknown scene throws here, whereas Unity logs an error for a scene that is not in
            // the build and loads nothing.
            if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            pendingScene = name;
        }

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy && c is Behaviour b) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            SendMessage(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) SendMessage(b, "OnEnable");
        }

        static void WakeObject(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) Wake(b);
        }

        internal static void Activate(GameObject root)
        {
            if (building > 0 || root.IsAsset) return;
            foreach (GameObject go in root.transform.Subtree().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabled) SendMessage(b, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in root.transform.Subtree().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (b is MonoBehaviour mb) mb.coroutines.Clear();
                    if (b.awoken && b.enabled) SendMessage(b, "OnDisable");
                }
            }
        }

        static IEnumerable<Behaviour> LiveBehaviours() =>
            SceneObjects().SelectMany(o => o.components).OfType<Behaviour>().Where(b => !b.destroyed).ToArray();

        static void RunUpdates(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) SendMessage(b, message);
            }
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script message by name, if the script has it.</summary>
        internal static void SendMessage(Component c, string name)
        {
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m != null) Call(c, m, null);
        }

        /// <summary>An exception in a script is logged and the loop goes on.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogError(e.InnerException);
                return null;
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogError(e); }
        }

        public static void LogError(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Step(MonoBehaviour owner, Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                    if (top.Current is WaitForSeconds w)
                    {
                        c.waitUntil = Time.time + w.seconds;
                        return;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    // Any other yielded value resumes on the next frame. With Time.deltaTime 0.02
                    // at Time.time 1.00, the wait ends at 1.01, which the next frame's 1.02
                    // passes. So WaitForEndOfFrame resumes one frame later than in Unity, where it
                    // runs at the end of the current frame.
                    c.waitUntil = Time.time + Time.deltaTime / 2;
                    return;
                }
            }
            catch (Exception e)
            {
                LogError(e);
                c.stack.Clear();
            }
            owner.coroutines.Remove(c);
        }

        internal static void ScheduleInvoke(MonoBehaviour b, string method, float time) => invokes.Add((b, method, Time.time + time));

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0) timedDestroys.Add((obj, Time.time + t));
            else pendingDestroys.Add(obj);
        }

        static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            GameObject[] tree = root.transform.Subtree().ToArray();
            foreach (GameObject go in tree)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.awoken)
                    {
                        if (active && b.enabled) SendMessage(b, "OnDisable");
                        SendMessage(b, "OnDestroy");
                    }
                }
            }
            root.transform.parentTransform?.children.Remove(root.transform);
            root.transform.parentTransform = null;
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) mb.coroutines.Clear();
                }
                objects.Remove(go);
            }
        }

        static void DestroyComponent(Component c)
        {
            // A Transform is left in place without any message; Unity also refuses to destroy it
            // but logs an error.
            if (c is Transform) return;
            if (c is Behaviour b && b.awoken)
            {
                if (b.isActiveAndEnabled) SendMessage(b, "OnDisable");
                SendMessage(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // ---------------- Instantiate ----------------

        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? placement) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldSpace);
                if (placement != null)
                {
                    copy.transform.position = placement.Value.position;
                    copy.transform.rotation = placement.Value.rotation;
                }
            }
            finally { building--; }
            if (building == 0 && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sr && go.transform is RectTransform dr)
            {
                dr.anchoredPosition = sr.anchoredPosition;
                dr.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject nchild = CloneTree(child.gameObject, map);
                nchild.transform.parentTransform = go.transform;
                go.transform.children.Add(nchild.transform);
            }
            return go;
        }

        /// <summary>Public and [SerializeField] fields of the types Unity serializes; the engine's own state stays.</summary>
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
            }
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Events.UnityEventBase e:
                    // A UnityEvent field becomes a new empty instance, so listeners set on the
                    // original are lost in the copy; Unity's Instantiate carries persistent
                    // listeners over to the clone.
                    return Activator.CreateInstance(e.GetType());
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map, depth));
                    return newList;
            }
            Type type = value.GetType();
            // A struct is returned as it stands, so Object references inside it still point at the
            // original's parts, where Unity re-points them. Past eight levels of nesting, a class
            // instance is shared with the original rather than copied, which Unity's serialization
            // does not do for plain serializable classes.
            if (type.IsValueType || depth > 8) return value;
            object copy = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (IsSerializedField(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            }
            return copy;
        }
    }
}
