// Stand-in for the Unity engine's GameObject: components, activation, tags, SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal bool persistent;

        public int layer;
        /// <summary>
        /// Any string can be assigned here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        /// <summary>A new object enters the running scene (or a prefab when parented under one).</summary>
        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool enter)
        {
            this.name = name;
            (rect ? new RectTransform() : new Transform()).Attach(this);
            if (enter)
                EngineHost.Enter(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy { get { return inScene && activeInTree; } }

        internal bool activeInTree
        {
            get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInTree); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy)
                EngineHost.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(Transform))
                return (T)(Component)transform;
            if (RectTransform.Needed(typeof(T)) && !(transform is RectTransform))
                transform.ReplaceWithRect();
            if (typeof(T) == typeof(RectTransform))
                return (T)(Component)transform;
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.Attach(this);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        /// <summary>Depth first, on this object and its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInTree)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Calls the method of that name, whatever its access, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!mb)
                        continue;
                    MethodInfo m = EngineHost.FindMethod(mb.GetType(), methodName, value);
                    if (m == null)
                        continue;
                    received = true;
                    EngineHost.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active object of the running scene by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                // A name containing slashes is compared as a whole here, while Unity's Find reads
                // it as a path down the hierarchy.
                if (go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy && go.tag == tag)
                    return go;
            return null;
        }
    }
}
