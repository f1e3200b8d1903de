// Stands in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and the
// script attributes: object identity with Unity's null, components, activation and cloning. The work
// itself (player loop, hierarchy, auto-fill) is in StandIn/World.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == treats a destroyed object as null, as in Unity; Equals stays the default
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objectName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => World.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g != null) g.transform.Root().go.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject g in World.roots.ToArray()) World.Collect(g, false, found);
            return found.ToArray();
        }

        public static Object Instantiate(Object original) => World.Clone(original, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)World.Clone(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true;
        internal bool auto;    // belongs to a registered scene or a prefab: blanks are made up for it
        internal bool asset;   // a prefab: not in the scene
        internal bool keep;    // DontDestroyOnLoad
        internal bool seal;    // Player.Seal: no blank children

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            auto = World.building;
            tr = new Transform();
            Attach(tr);
            World.roots.Add(this);
            if (World.building) World.built.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        internal bool ActiveInHierarchy => !destroyed && self && (tr.parentTr == null ? !asset : tr.parentTr.go.ActiveInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = ActiveInHierarchy;
            self = value;
            World.ActivityChanged(this, was);
        }

        public static GameObject Find(string name) => World.Find(name);

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && !World.IsStandIn(c.GetType())) World.behaviours.Add(mb);
            if (c is Animator a) World.animators.Add(a);
        }

        internal T Has<T>() where T : class
        {
            foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
            return null;
        }

        internal Component Has(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>
        /// When no live component of the type is on the object, this stub returns whatever
        /// World.AutoAdd gives, where Unity returns null.
        /// </summary>
        public T GetComponent<T>() => (T)(object)(Has(typeof(T)) ?? World.AutoAdd(this, typeof(T)));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) World.MakeUi(this);
                return tr;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is EventSystems.UIBehaviour) World.MakeUi(this);
            Attach(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (Has(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (auto && !World.building) World.Fill(c);
            if (c is MonoBehaviour mb) World.AwakeOne(mb);
            return c;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            World.Collect(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public void SendMessage(string methodName) => World.Send(this, methodName, null, true);
        public void SendMessage(string methodName, object value) => World.Send(this, methodName, value, true);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public Animation animation => GetComponent<Animation>();

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>
        /// Setting enabled here only stores the flag; in Unity, a change on an active MonoBehaviour
        /// also runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, while Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped, while Unity's SpaceAttribute keeps it in its height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        /// <summary>
        /// Only one required type can be given here; Unity's RequireComponent also takes two or
        /// three, kept in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
