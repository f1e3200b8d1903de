// Stands in for Unity's player: the objects of the scene, the player loop (Start, Update, coroutines,
// animators, scene loads, LateUpdate, end of frame, deferred Destroy), Unity messages found by
// reflection, Instantiate and the blanks made up for scenes and prefabs.
//
// Auto-fill rule (objects of a registered scene, blank prefabs, their clones and blank children):
// - Transform.Find/FindChild of a missing child (each segment of "a/b") makes a blank child of that
//   name, unless the object was sealed with Player.Seal.
// - GetComponent<T> of a missing, non-abstract component adds it (Awake at once if active).
// - A serialized field (public or [SerializeField]) left null gets, when the object is built or the
//   component added: a string "", an empty array or List, a new [Serializable] class; for the
//   engine's own types (not the game's MonoBehaviours, which stay null): a GameObject field a blank
//   detached prefab named after the field; a Transform or component field the child named after the
//   field (found or made blank) or the component on it; an asset field (Sprite, TextAsset,
//   AudioClip, RuntimeAnimatorController...) a blank asset named after the field.
// A GameObject is UI (its transform a RectTransform) once it gets a UI component or someone asks
// it for its RectTransform; blank prefabs from Resources and blank children of UI objects are UI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static List<GameObject> built = new List<GameObject>();
        internal static bool building;
        static bool inEnd;
        /// <summary>
        /// Each frame advances time by this fixed step of one thirtieth of a second, unlike Unity,
        /// where the frame time follows real time.
        /// </summary>
        internal const float dt = 1f / 30f;
        internal static float time;
        /// <summary>
        /// The screen size stays at 1080 by 1920 unless something sets it, unlike Unity, which
        /// reports the real screen or window size.
        /// </summary>
        internal static int frame, screenWidth = 1080, screenHeight = 1920;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsStandIn(Type t) => t.Assembly == typeof(World).Assembly;

        internal static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g, true);
            behaviours.Clear(); animators.Clear(); loads.Clear(); scenes.Clear(); coroutines.Clear(); doomed.Clear();
            built = new List<GameObject>();
            building = inEnd = false;
            time = 0f; frame = 0; screenWidth = 1080; screenHeight = 1920;
        }

        internal static void Fail(Exception e)
        {
            Console.Error.WriteLine(e);
            Player.Errors.Add(e.ToString());
        }

        // ---- messages --------------------------------------------------------------------------

        static MethodInfo Message(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (messages.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return messages[key] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Message(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (Exception e) { Fail(e is TargetInvocationException t ? t.InnerException : e); return null; }
        }

        internal static bool Send(GameObject g, string method, object value, bool required)
        {
            bool any = false;
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Message(c.GetType(), method, 1) ?? Message(c.GetType(), method, 0);
                if (m == null) continue;
                any = true;
                try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (Exception e) { Fail(e is TargetInvocationException t ? t.InnerException : e); }
            }
            if (!any && required) Debug.Log("SendMessage " + method + " has no receiver!");
            return any;
        }

        // ---- activation ------------------------------------------------------------------------

        internal static void ActivityChanged(GameObject g, bool was)
        {
            bool now = g.ActiveInHierarchy;
            if (now && !was) AwakeTree(g);
            if (was && !now)
                foreach (Coroutine c in coroutines) if (!c.done && !Alive(c)) c.done = true;
        }

        static void AwakeTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) AwakeOne(mb);
            foreach (Transform t in g.tr.children.ToArray()) AwakeTree(t.go);
        }

        internal static void AwakeOne(MonoBehaviour mb)
        {
            if (building || mb.awoken || mb.destroyed || IsStandIn(mb.GetType()) || !mb.go.ActiveInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        // ---- scenes ----------------------------------------------------------------------------

        internal static void LoadScene(string name)
        {
            // The new scene replaces the old one within this call, whereas Unity's
            // SceneManager.LoadScene finishes loading only in the next frame.
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g, false);
            built = new List<GameObject>();
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject g in built.ToArray()) foreach (Component c in g.comps.ToArray()) Fill(c);
            foreach (GameObject g in built.ToArray()) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) AwakeOne(mb);
        }

        internal static IEnumerable<GameObject> All()
        {
            var all = new List<GameObject>();
            foreach (GameObject g in roots.ToArray()) Walk(g, all);
            return all;
        }

        static void Walk(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform t in g.tr.children) Walk(t.go, into);
        }

        internal static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject g in All())
            {
                if (g.name != parts[0] || !g.ActiveInHierarchy) continue;
                Transform t = g.tr;
                if (parts.Length > 1)
                    foreach (string part in parts[1].Split('/')) if (t != null) t = Child(t, part);
                if (t != null && t.go.ActiveInHierarchy) return t.go;
            }
            return null;
        }

        internal static Transform Child(Transform t, string name)
        {
            foreach (Transform c in t.children) if (c.go.name == name && !c.destroyed) return c;
            return null;
        }

        internal static T SceneSingle<T>(ref T cache, string name, Action<GameObject> init) where T : Component
        {
            if (!Object.IsNull(cache) && cache.go.ActiveInHierarchy) return cache;
            foreach (GameObject g in All())
                if (g.ActiveInHierarchy && g.Has<T>() is T found) return cache = found;
            var go = new GameObject(name);
            init?.Invoke(go);
            return cache = go.AddComponent<T>();
        }

        internal static void Collect<T>(GameObject g, bool inactive, List<T> into)
        {
            if (!inactive && !g.ActiveInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t && !c.destroyed) into.Add(t);
            foreach (Transform ch in g.tr.children) Collect(ch.go, inactive, into);
        }

        // ---- blanks ----------------------------------------------------------------------------

        internal static GameObject NewChild(GameObject parent, string name)
        {
            var g = new GameObject(name) { auto = true };
            if (parent.tr is RectTransform) MakeUi(g);
            g.tr.SetParent(parent.tr, false);
            return g;
        }

        internal static GameObject BlankAsset(string name)
        {
            var g = new GameObject(name) { auto = true, asset = true };
            roots.Remove(g);
            return g;
        }

        internal static GameObject BlankPrefab(string name)
        {
            GameObject g = BlankAsset(name);
            MakeUi(g);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft"))
                .SelectMany(Types).FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
            if (type != null) g.AddComponent(type);
            return g;
        }

        static Type[] Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        internal static Component AutoAdd(GameObject g, Type t) =>
            g.auto && !g.destroyed && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? g.AddComponent(t) : null;

        internal static void MakeUi(GameObject g)
        {
            if (g.tr is RectTransform) return;
            Transform old = g.tr;
            var r = new RectTransform { localPos = old.localPos, localRot = old.localRot, scale = old.scale, parentTr = old.parentTr, go = g };
            r.children.AddRange(old.children);
            foreach (Transform c in r.children) c.parentTr = r;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = r;
            g.comps[g.comps.IndexOf(old)] = r;
            g.tr = r;
        }

        internal static void Fill(Component c)
        {
            if (!c.go.auto || IsStandIn(c.GetType())) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v != null) continue;
                object blank = Blank(f.FieldType, f.Name, c.go);
                if (blank != null) f.SetValue(c, blank);
            }
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (!typeof(Object).IsAssignableFrom(t)) return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
            if (!IsStandIn(t) || t.IsAbstract) return null;
            if (t == typeof(GameObject)) return BlankAsset(name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = (Child(owner.tr, name) ?? NewChild(owner, name).tr).go;
                if (t == typeof(RectTransform)) MakeUi(g);
                return typeof(Transform).IsAssignableFrom(t) ? g.tr : g.Has(t) ?? g.AddComponent(t);
            }
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        // Serialized fields: public or [SerializeField], of a type Unity serializes.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serialized(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool Serialized(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && t.GetArrayRank() == 1 && Serialized(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0])
            || t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
               && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        // ---- Instantiate -----------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> kv in map.ToArray()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            copy.name = src.name + "(Clone)";
            copy.tr.localPos = position ?? src.tr.position;
            copy.tr.localRot = rotation ?? src.tr.rotation;
            if (!building) AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { self = src.self, auto = src.auto || building, seal = src.seal };
            if (src.tr is RectTransform) MakeUi(g);
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(d);
                map[c] = d;
            }
            foreach (Transform t in src.tr.children)
            {
                if (t.destroyed) continue;
                GameObject child = CopyTree(t.go, map);
                roots.Remove(child);
                child.tr.parentTr = g.tr;
                g.tr.children.Add(child.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            object c = Activator.CreateInstance(v.GetType(), true);
            if (v is IList list)
                foreach (object x in list) ((IList)c).Add(CopyValue(x, map));
            else
                CopyFields(v, c, map);
            return c;
        }

        // ---- Destroy ---------------------------------------------------------------------------

        internal static void Destroy(Object o, float t)
        {
            if (!Object.IsNull(o)) doomed.Add(new KeyValuePair<Object, float>(o, time + t));
        }

        internal static void DestroyNow(Object o, bool quietly)
        {
            if (Object.IsNull(o) || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.tr.children.ToArray()) DestroyNow(t.go, quietly);
                foreach (Component c in g.comps.ToArray()) Kill(c, quietly);
                g.destroyed = true;
                if (g.tr.parentTr != null) g.tr.parentTr.children.Remove(g.tr);
                else roots.Remove(g);
            }
            else if (o is Component c)
            {
                Kill(c, quietly);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c, bool quietly)
        {
            if (c is MonoBehaviour mb && mb.awoken && !quietly) Call(mb, "OnDestroy");
            c.destroyed = true;
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed || !mb.go.ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static bool Alive(Coroutine c) => !c.owner.destroyed && c.owner.go.ActiveInHierarchy;

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Fail(e); more = false; }
            if (!more)
            {
                c.done = true;
                // the coroutine that yielded this one goes on at once
                Coroutine w = c.waiter;
                if (w != null && !w.done && w.wait == c && Alive(w)) Step(w);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            c.waitInEnd = inEnd;
            if (c.wait is WaitForSeconds s) c.until = time + s.seconds;
            if (c.wait is Coroutine inner && !inner.done) inner.waiter = c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForEndOfFrame) return inEnd && !(c.frame == frame && c.waitInEnd);
            if (inEnd) return false;
            switch (c.wait)
            {
                case Coroutine inner: return inner.done;
                case WaitForSeconds _: return c.frame < frame && time >= c.until - 1e-4f;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                default: return c.frame < frame;
            }
        }

        static void TickCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!Alive(c)) c.done = true;
                else if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the player loop -------------------------------------------------------------------

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.ActiveInHierarchy;

        // Start of the behaviours live and not started yet (also before input is handled: a frame
        // starts them before its Updates)
        internal static void StartNew(MonoBehaviour[] now)
        {
            foreach (MonoBehaviour mb in now)
                if (!mb.started && mb.awoken && Live(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
        }

        internal static void Frame()
        {
            frame++;
            time += dt;
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
            MonoBehaviour[] now = behaviours.ToArray();
            StartNew(now);
            // This loop calls no FixedUpdate, which Unity's player loop runs in fixed steps before
            // Update.
            foreach (MonoBehaviour mb in now) if (mb.started && Live(mb)) Call(mb, "Update");
            TickCoroutines();
            TickAnimators();
            TickLoads();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            inEnd = true;
            TickCoroutines();
            inEnd = false;
            var due = doomed.Where(d => d.Value <= time + 1e-4f).ToList();
            doomed.RemoveAll(d => d.Value <= time + 1e-4f);
            foreach (var d in due) DestroyNow(d.Key, false);
            Input.down.Clear();
            Input.mouseDown = false;
            UnityEngine.EventSystems.EventSystem.pointerOverUi = false;
        }

        static void TickAnimators()
        {
            foreach (Animator a in animators.ToArray())
            {
                if (a.destroyed || !a.enabled || !a.go.ActiveInHierarchy) continue;
                if (!a.entered && !Object.IsNull(a.runtimeAnimatorController))
                {
                    a.entered = true;
                    a.Begin(a.runtimeAnimatorController.name, true);
                }
                if (!a.playing || a.startFrame >= frame || time < a.end - 1e-4f) continue;
                a.playing = false;
                a.state = "";
                // the animation event goes to the animator's object, or else to the nearest parent that has it
                if (a.animationEvent != null)
                    for (Transform t = a.go.tr; t != null; t = t.parentTr)
                        if (Send(t.go, a.animationEvent, null, false)) break;
            }
        }

        static void TickLoads()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress rises by a fixed 0.45 per frame and stops at 0.9 (for example 0, then
                // 0.45, then 0.9), unlike Unity, where progress tracks real loading work. As in
                // Unity, the scene is activated only once allowSceneActivation is true.
                if (op.progress < 0.9f) op.progress = op.progress + 0.45f >= 0.9f ? 0.9f : op.progress + 0.45f;
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }
    }
}
