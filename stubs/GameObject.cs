// Stand-in for the Unity engine's GameObject: a named, taggable holder of components with a Transform,
// active state, component lookup and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool keep;   // DontDestroyOnLoad
        [NonSerialized] internal bool asset;  // a prefab: never in the scene (see Engine.Prefab)
        [NonSerialized] internal bool seen;   // its renderer is in view (see Engine.Render)
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, where a new Unity GameObject gets a plain
            // Transform.
            Attach(new RectTransform());
            Engine.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active && !destroyed && (p == null ? !asset : p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour b) Engine.Refresh(b);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component c = includeInactive || activeInHierarchy ? GetComponent(type) : null;
            foreach (Transform child in transform.children)
                if (c == null) c = child.gameObject.GetComponentInChildren(type, includeInactive);
            return c;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(typeof(T)) : null;
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }
        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        // SendMessage calls the named method on every MonoBehaviour of this object, private ones too.
        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, false, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, true, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, false, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, true, value, options);

        /// <summary>
        /// Matches the whole name only, unlike Unity, where a name containing '/' is followed as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
    }
}
