// Stand-in for the Unity engine's Object: a name and an identity that reads as null once destroyed,
// Instantiate (clones a whole hierarchy), Destroy and the FindObjectOfType functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] int id = ++lastId;
        [NonSerialized] string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // Instantiate
        public static Object Instantiate(Object original) => Clone(original, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static Object Clone(Object original, bool posed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components get a shallow
                // MemberwiseClone, so reference fields stay shared with the original; Unity's
                // Instantiate copies their serialized fields.
                var copy = (Object)memberwiseClone.Invoke(original, null);
                copy.id = ++lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject go;
            Engine.hold++;
            try
            {
                go = CloneTree(src, map);
                foreach (var pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                go.name = src.name + "(Clone)";
                go.transform.position = posed ? position : src.transform.position;
                go.transform.rotation = posed ? rotation : src.transform.rotation;
            }
            finally { Engine.hold--; }
            Engine.Refresh(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { active = src.active, layer = src.layer, tag = src.tag };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform))
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Copies the fields the engine would keep: values, strings, Object references (remapped into
        // the clone), arrays and lists of those, and [Serializable] classes (copied deeply).
        // Other references (dictionaries, delegates, ...) keep what the clone's constructor made.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && CopyValue(f.GetValue(src), map, out object v))
                        f.SetValue(dst, v);
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) copy = m;
                return true;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                var arr = (Array)a.Clone();
                for (int i = 0; i < arr.Length; i++)
                {
                    CopyValue(arr.GetValue(i), map, out object e);
                    arr.SetValue(e, i);
                }
                copy = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    CopyValue(item, map, out object e);
                    list.Add(e);
                }
                copy = list;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
            {
                copy = memberwiseClone.Invoke(v, null);
                CopyFields(v, copy, map);
                return true;
            }
            return false;
        }

        // Destroy
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float delay)
        {
            if (obj != null) Engine.destroyQueue.Add((obj, Time.time + delay));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        // Find: live components on active objects
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Find(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in Find(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }
        static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
