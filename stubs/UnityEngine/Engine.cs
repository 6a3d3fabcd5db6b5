// Stand-in for the Unity engine's player loop: scenes built by registered builders, Awake/OnEnable/Start/Update
// messages, Invoke, coroutines, end-of-frame destroys, level loads and 2D trigger checks, stepped by the host.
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
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(MonoBehaviour mb, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLoad;
        static bool loading;
        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Everything goes, kept objects too: a fresh process for the next run.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); touching.Clear();
            pendingLoad = null; QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
            Facebook.Unity.FB.Reset(); Advertisements.Advertisement.Reset(); Purchasing.UnityPurchasing.PayForTests(false);
            GooglePlayGames.PlayGamesPlatform.Instance.Reset(); UI.Selectable.Reset();
        }

        /// <summary>For a service's stand-in: calls back after that much game time, from a hidden object that outlives scenes.</summary>
        internal static void After(string name, float seconds, Action done)
        {
            var later = new GameObject(name).AddComponent<Later>();
            Object.DontDestroyOnLoad(later.gameObject);
            later.done = done;
            later.Invoke("End", seconds);
        }

        class Later : MonoBehaviour
        {
            internal Action done;
            void End() { Destroy(gameObject); done(); }
        }

        internal static void Register(GameObject g) => objects.Add(g);
        /// <summary>Every component of that type in the scene, on screen or not.</summary>
        public static IEnumerable<Component> SceneComponents(Type type) => SceneObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList();
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !IsPrefab(g));

        /// <summary>Marks a builder's template: not part of the scene, it gets no message; its clones do.</summary>
        public static GameObject MakePrefab(GameObject g) { g.prefab = true; return g; }
        public static bool IsPrefab(GameObject g) => g.transform.root.gameObject.prefab;

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.persistent && !g.destroyed).ToList()) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            CurrentScene = name;
            int first = objects.Count;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Activate(b);
        }
        internal static void RequestLoad(string name) => pendingLoad = name;

        internal static void Added(Behaviour b)
        {
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Activate(b);
        }

        internal static void Activate(Behaviour b)
        {
            if (loading || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; b.EngineAwake(); }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enabledCalled = true; b.EngineEnable(); }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            b.EngineDisable();
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            var list = new List<Behaviour>();
            void Walk(GameObject o)
            {
                list.AddRange(o.components.OfType<Behaviour>());
                foreach (Transform c in o.transform.children.ToList()) if (c.gameObject.activeSelf) Walk(c.gameObject);
            }
            Walk(g);
            foreach (Behaviour b in list) if (nowActive) Activate(b); else Deactivate(b);
        }

        public static object Call(Behaviour target, string method, object[] args = null)
        {
            MethodInfo m = Find(target.GetType(), method, args?.Length);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args ?? new object[m.GetParameters().Length]); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static MethodInfo Find(Type t, string method, int? argCount)
        {
            if (methods.TryGetValue((t, method + argCount), out MethodInfo found)) return found;
            for (Type s = t; s != null && found == null; s = s.BaseType)
                found = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method && m.GetParameters().Length <= (argCount ?? 0))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(t, method + argCount)] = found;
        }

        // Instantiate: the clone of a GameObject with its children, components and their serialized fields.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool wasLoading = loading;
            loading = true;
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            g.activeFlag = source.activeFlag;
            map[source] = g; map[source.transform] = g.transform;
            var t = (RectTransform)g.transform; var st = (RectTransform)source.transform;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation; t.sizeDelta = st.sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = g;
                g.components.Add(copy);
                if (copy is Behaviour b) { behaviours.Add(b); b.enabled = ((Behaviour)c).enabled; }
                map[c] = copy;
            }
            foreach (Transform ch in source.transform.children.ToList())
                CloneTree(ch.gameObject, map).transform.SetParent(t, false);
            loading = wasLoading;
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool own = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    // Only components from other assemblies are limited to public and
                    // [SerializeField] fields. A component from this stub assembly gets its
                    // private fields copied too, unlike Unity's Instantiate, which skips private
                    // fields that lack SerializeField.
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList l && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in l) copy.Add(Remap(e, map));
                return copy;
            }
            // Any other reference value, such as a List<int>, an int array or a plain class
            // instance, is handed over as is. The clone then shares it with the original, unlike
            // Unity, which gives the clone its own serialized copy.
            return value;
        }

        internal static void Destroy(Object o) { if (o != null && !pendingDestroy.Contains(o)) pendingDestroy.Add(o); }
        internal static void DestroyNow(Object o) { if (o is GameObject g) Kill(g); else if (o is Component c) KillComponent(c); else if (o != null) o.destroyed = true; }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
            foreach (Component c in g.components.ToList()) KillComponent(c);
            g.destroyed = true;
            g.transform.parentTransform?.children.Remove(g.transform);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                Deactivate(b);
                if (b.awoken) b.EngineDestroy();
                invokes.RemoveAll(i => i.mb == b);
                coroutines.RemoveAll(k => k.owner == b);
            }
            c.destroyed = true;
        }

        // Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) => invokes.Add((mb, method, Time.time + delay, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == mb && i.method == method);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }
        internal static void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; coroutines.Remove(c); } }
        internal static void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(k => k.stack.Contains(routine)).ToList()) StopCoroutine(c); }
        internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines.Where(k => k.owner == mb).ToList()) StopCoroutine(c); }

        static void Resume(Coroutine c)
        {
            c.endOfFrame = false;
            c.waitFor = null;
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (y is WaitForSecondsRealtime wr) c.resumeAt = Time.time + wr.seconds * Time.timeScale;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine other) c.waitFor = other;
                else c.resumeAt = Time.time + 1e-6f;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        /// <summary>One frame of game time.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
                }
            UI.Selectable.SendMoves();
            foreach (Behaviour b in behaviours.ToList())
                if (b.isActiveAndEnabled && (b.started || !(b is MonoBehaviour))) { if (b is MonoBehaviour) Call(b, "Update"); else b.EngineUpdate(); }
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(i) || i.mb.destroyed) continue;
                if (i.repeat > 0) invokes.Add((i.mb, i.method, i.due + i.repeat, i.repeat));
                if (Find(i.mb.GetType(), i.method, 0) == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.mb, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && !c.endOfFrame && (c.waitFor == null ? c.resumeAt <= Time.time + 1e-5f : c.waitFor.done)) Resume(c);
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            // Trigger messages come after LateUpdate here, whereas Unity sends them from its
            // physics step before Update.
            CheckTriggers();
            foreach (Coroutine c in coroutines.ToList()) if (c.endOfFrame && !c.done) Resume(c);
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingLoad != null) { string name = pendingLoad; pendingLoad = null; LoadScene(name); }
            Input.EndFrame();
        }

        /// <summary>
        /// Any two overlapping active BoxCollider2Ds on different objects raise OnTriggerEnter2D.
        /// There is no isTrigger or Rigidbody2D check and no OnTriggerStay2D or OnTriggerExit2D,
        /// unlike Unity.
        /// </summary>
        static void CheckTriggers()
        {
            var colliders = behaviours.OfType<BoxCollider2D>().Where(c => c.isActiveAndEnabled && !IsPrefab(c.gameObject)).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.WorldRect().Overlaps(b.WorldRect())) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled && other.enabled) Call(mb, "OnTriggerEnter2D", new object[] { other });
        }
    }
}
