// Stand-in of the game engine (Unity): objects, game objects, components and the deep copy that
// Instantiate makes. Plain and headless: enough for the game's scripts to run for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_iNextId = 1;
        internal int m_iId = s_iNextId++;
        internal bool m_bDestroyed;
        internal bool m_bKeep;
        string m_sName = "";

        public virtual string name { get { return m_sName; } set { m_sName = value ?? ""; } }
        public int GetInstanceID() { return m_iId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return m_iId; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, null, null, parent); }

        /// <summary>Destroyed at the end of the frame (or after t seconds), as the engine does.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_bKeep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.AllObjects(type).Where(o => !(o is Component) || ((Component)o).gameObject.activeInHierarchy).ToArray();
        }
        public static Object[] FindObjectsOfTypeAll(Type type) { return EngineHost.AllObjects(type).ToArray(); }
    }

    /// <summary>
    /// Only None is defined in this stub, whereas Unity's HideFlags also has flags such as
    /// HideInHierarchy, DontSave and HideAndDontSave.
    /// </summary>
    public enum HideFlags { None = 0 }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineHost.Register(so);
            EngineHost.SendMessageTo(so, "Awake");
            EngineHost.SendMessageTo(so, "OnEnable");
            return so;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>Instantiate's deep copy: the object tree is copied with its components' serialized fields,
    /// references inside the copied tree pointing at their copies, as the engine does.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var map0 = new Dictionary<object, object>();
                // A copy of an object outside any game object, such as a ScriptableObject, gets
                // every instance field here, serialized or not, whereas Unity's Instantiate copies
                // only serialized data.
                var copy = (Object)New(original.GetType());
                map0[original] = copy;
                CopyFields(original, copy, map0, false);
                copy.name = original.name + "(Clone)";
                EngineHost.Register(copy);
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CopyTree(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map, true);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, position.HasValue);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (parent == null && !position.HasValue) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            EngineHost.Awaken(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.m_bActiveSelf = src.m_bActiveSelf;
            map[src.transform] = go.transform;
            go.transform.m_vLocalPosition = src.transform.m_vLocalPosition;
            go.transform.m_qLocalRotation = src.transform.m_qLocalRotation;
            go.transform.m_vLocalScale = src.transform.m_vLocalScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                var copy = GameObject.Make(c.GetType());
                copy.m_gameObject = go;
                copy.name = go.name;
                go.m_components.Add(copy);
                EngineHost.Register(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                GameObject cgo = CopyTree(child.gameObject, map);
                cgo.transform.m_parent = go.transform;
                go.transform.m_children.Add(cgo.transform);
            }
            return go;
        }

        /// <summary>A new instance, through its parameterless constructor where it has one.</summary>
        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && CanSerialize(f.FieldType);
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, bool serializedOnly)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "m_gameObject" || f.Name == "m_bAwoken" || f.Name == "m_bStarted") continue;
                    if (serializedOnly && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Namespace == "UnityEngine") return v;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Array)
            {
                var a = (Array)v;
                var b = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = b;
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (object o in (IList)v) l.Add(CopyValue(o, map));
                return l;
            }
            if (t.IsValueType) return v;
            if (!t.IsSerializable || v is Delegate) return v;
            // Nested serializable objects are copied with all their fields, and the map keeps
            // shared and cyclic references shared, whereas Unity serializes such plain objects
            // inline by value through their serialized fields only, so two fields that pointed at
            // one instance end up with separate copies.
            object copy = New(t);
            map[v] = copy;
            CopyFields(v, copy, map, false);
            return copy;
        }
    }
}
