// Stand-in for the Unity engine's UnityEngine.Object: Unity's null rules, Instantiate (a tree cloned as the engine's serializer would), Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = string.Empty;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>A destroyed object counts as null, as in the engine.</summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull)
                return true;
            if (aNull)
                return b.destroyed;
            if (bNull)
                return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other == null ? destroyed : other is Object && this == (Object)other;
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

        /// <summary>Takes effect at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
                EngineHost.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
                EngineHost.DestroyNow(obj);
        }

        /// <summary>Keeps the root of the object's tree across level loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            // Unity honours this only for a root object or a component on one, and otherwise logs
            // a warning and keeps nothing. Here, an object deep in a tree marks the whole tree's
            // root as persistent.
            if (go)
                go.transform.root.gameObject.persistent = true;
        }

        /// <summary>Objects of the running scene that are active in the hierarchy, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T)
                    found.Add((T)(Object)go);
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed)
                        found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = original as Component;
            GameObject source = component ? component.gameObject : original as GameObject;
            if (!source)
            {
                // An original that is not a GameObject, such as a Mesh, is copied with
                // MemberwiseClone, so its reference fields are shared with the original. Unity's
                // Instantiate gives such an asset an independent copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = placed ? position : source.transform.position;
            root.transform.localRotation = placed ? rotation : source.transform.rotation;
            root.transform.localScale = source.transform.localScale;
            EngineHost.Enter(root);
            return component ? map[component] : root;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, false);
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeFlag = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                map[c] = copy;
            }
            go.transform.CopyLocal(source.transform);
            if (parent != null)
                go.transform.Adopt(parent);
            foreach (Transform child in source.transform.children)
                CloneObject(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what the engine serializes: public or [SerializeField] fields, not static, readonly, [NonSerialized] or delegates.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string || depth > 7)
                return value;
            Delegate d = value as Delegate;
            // Unity does not serialize delegates, so a clone there gets no such listeners. Here,
            // delegates held in lists, arrays or object-typed fields are carried over and remapped
            // onto the clone.
            if (d != null)
                return RemapDelegate(d, map);
            if (t.IsArray)
            {
                var a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // A value of a class without [Serializable] is shared by reference with the original.
            // Unity skips such fields, so its clone keeps whatever its constructor and
            // initializers set.
            return value;
        }

        /// <summary>A listener on an object of the cloned tree is pointed at the clone's object.</summary>
        static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Object target = single.Target as Object;
                Object mapped;
                Delegate part = !ReferenceEquals(target, null) && map.TryGetValue(target, out mapped)
                    ? Delegate.CreateDelegate(single.GetType(), mapped, single.Method)
                    : single;
                result = Delegate.Combine(result, part);
            }
            return result;
        }
    }
}
