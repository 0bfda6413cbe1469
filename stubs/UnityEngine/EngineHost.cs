// Stand-in for the Unity engine's player loop and for the host around it: frames, lifecycle calls, scenes, prefabs, resources, input and device state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: what a scene, the device and the player loop would do.</summary>
    public static class EngineHost
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Object, float> pendingDestroy = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<KeyValuePair<int, string>> levels = new List<KeyValuePair<int, string>>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();
        static object pendingLevel;
        static int building;

        /// <summary>The device the game runs on; the host may change any of it.</summary>
        public static RuntimePlatform Platform;
        public static string OperatingSystem;
        public static NetworkReachability InternetReachability;
        public static int ScreenWidth;
        public static int ScreenHeight;
        public static int TouchCount;
        public static bool LogToConsole = true;

        /// <summary>Set when the game asks the application to quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The labels that OnGUI drew in the last frame.</summary>
        public static IList<KeyValuePair<Rect, string>> GuiLabels { get { return labels; } }

        /// <summary>The file that keeps PlayerPrefs between starts.</summary>
        public static string PlayerPrefsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "engine-stand-in", "playerprefs.json");

        static EngineHost() { ResetDevice(); }

        /// <summary>An Android phone on a local network, upright.</summary>
        static void ResetDevice()
        {
            // The device is always this fixed Android phone, whatever machine runs the code, while
            // Unity reports the platform and screen it actually runs on.
            Platform = RuntimePlatform.Android;
            OperatingSystem = "Android OS 7.0 / API-24 (NRD90M/G930FXXU1DQJ8)";
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            ScreenWidth = 720;
            ScreenHeight = 1280;
            TouchCount = 0;
        }

        internal static int loadedLevel;
        internal static string loadedLevelName = string.Empty;

        /// <summary>Advances one frame of the given unscaled length.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            keysUp = new HashSet<KeyCode>(pressed);
            pressed.Clear();
            labels.Clear();
            RunStarts();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy && !c.destroyed)
                        c.Tick(Time.deltaTime);
            // FixedUpdate is never called in this loop, unlike Unity, which calls it on fixed time
            // steps.
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            // OnGUI runs once a frame here, while Unity may call it several times a frame, once
            // for each GUI event.
            Broadcast("OnGUI");
            EndOfFrame();
        }

        /// <summary>Runs frames of frameTime until the given unscaled seconds have passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-6f; t += frameTime)
                Step(frameTime);
        }

        /// <summary>Builds objects as a scene holds them: their Awake and OnEnable run once all are built.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0)
                return;
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour)
                            Activate((MonoBehaviour)c);
        }

        /// <summary>Takes a built object out of the scene: as a prefab nothing of it runs until it is instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            if (go.activeInHierarchy)
                ActivationChanged(go, false);
            Leave(go);
            return go;
        }

        /// <summary>What Resources.Load finds at that path; a GameObject becomes a prefab.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject)
                Prefab((GameObject)asset);
            resources[path] = asset;
        }

        /// <summary>What builds the level of that index and name when it is loaded.</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            levels.RemoveAll(l => l.Key == index);
            levels.Add(new KeyValuePair<int, string>(index, name));
            builders[name] = build;
        }

        /// <summary>Loads a level now, as the host does at start; the game's own loads wait for the end of the frame.</summary>
        public static void LoadLevel(int index) { Load(index); }

        /// <summary>The key counts as released in the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static void SendPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void SendFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        /// <summary>Delivers OnCollisionEnter to both objects, each told of the other.</summary>
        public static void Collide(GameObject a, GameObject b, Vector3 point, Vector3 normal)
        {
            a.SendMessage("OnCollisionEnter", new Collision(b, point, normal), SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnCollisionEnter", new Collision(a, point, -normal), SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Empties the world for a new test: objects, registrations, time, input, device and saved prefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null)
                    DestroyNow(go);
            scene.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            resources.Clear();
            levels.Clear();
            builders.Clear();
            pressed.Clear();
            keysUp.Clear();
            labels.Clear();
            pendingLevel = null;
            loadedLevel = 0;
            loadedLevelName = string.Empty;
            Time.Reset();
            ResetDevice();
            QuitRequested = false;
            Application.ClearLogHandlers();
            RenderSettings.Reset();
            PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "engine-stand-in-" + Environment.ProcessId, "playerprefs.json");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        internal static Object Resource(string path)
        {
            Object asset;
            return resources.TryGetValue(path, out asset) ? asset : null;
        }

        internal static GameObject[] SceneObjects() { return scene.ToArray(); }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject))
                    yield return g;
        }

        /// <summary>The object and the children that its activation reaches.</summary>
        static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag)
                    foreach (GameObject g in ActiveTree(child.gameObject))
                        yield return g;
        }

        internal static void Enter(GameObject root)
        {
            Transform parent = root.transform.parent;
            if (parent != null && !parent.gameObject.inScene)
                return;
            foreach (GameObject go in Tree(root))
            {
                if (go.inScene)
                    continue;
                go.inScene = true;
                scene.Add(go);
            }
            if (root.activeInHierarchy)
                ActivationChanged(root, true);
        }

        static void Leave(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.inScene = false;
                scene.Remove(go);
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        StopCoroutines((MonoBehaviour)c);
            }
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            Transform parent = go.transform.parent;
            if (parent != null && parent.gameObject.inScene != go.inScene)
            {
                if (go.inScene)
                    Prefab(go);
                else
                    Enter(go);
            }
            else if (wasActive != go.activeInHierarchy)
            {
                ActivationChanged(go, !wasActive);
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour && c.gameObject.activeInHierarchy)
                Activate((MonoBehaviour)c);
        }

        internal static void ActivationChanged(GameObject root, bool active)
        {
            foreach (GameObject go in ActiveTree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!mb)
                        continue;
                    if (active)
                    {
                        Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                        StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (!mb || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Activate(mb);
            else
                Deactivate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Invoke(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.enableCalled)
                return;
            mb.enableCalled = false;
            Invoke(mb, "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb))
                    co.done = true;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = new List<MonoBehaviour>();
                foreach (GameObject go in SceneObjects())
                    foreach (Component c in go.components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                            due.Add(mb);
                    }
                if (due.Count == 0)
                    return;
                foreach (MonoBehaviour mb in due)
                {
                    if (!mb || mb.started || !mb.isActiveAndEnabled)
                        continue;
                    mb.started = true;
                    IEnumerator routine = Invoke(mb, "Start") as IEnumerator;
                    if (routine != null)
                        mb.StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!mb || !mb.isActiveAndEnabled || (args.Length == 0 && !mb.started))
                        continue;
                    MethodInfo m = FindMethod(mb.GetType(), method, args.Length == 0 ? null : args[0], args.Length == 0);
                    if (m != null)
                        Call(mb, m, m.GetParameters().Length == 0 ? null : args);
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (co.Ready())
                    co.Step();
            }
            coroutines.RemoveAll(co => co.done);
        }

        static object Invoke(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, null, true);
            return m == null ? null : Call(mb, m, null);
        }

        /// <summary>The most derived method of that name, whatever its access, taking no argument or one that fits.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object arg, bool noArgs = false)
        {
            string key = type.FullName + ":" + name + ":" + (noArgs ? "-" : arg == null ? "null" : arg.GetType().FullName);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (!noArgs && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>An exception thrown by a script is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            float was;
            if (!pendingDestroy.TryGetValue(obj, out was) || at < was)
                pendingDestroy[obj] = at;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            pendingDestroy.Remove(obj);
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go)
            {
                List<GameObject> tree = Tree(go).ToList();
                if (go.activeInHierarchy)
                    ActivationChanged(go, false);
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        DestroyComponent(c);
                    g.destroyed = true;
                    scene.Remove(g);
                }
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            pendingDestroy.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb)
            {
                Deactivate(mb);
                StopCoroutines(mb);
                if (mb.awoken)
                    Invoke(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> due in pendingDestroy.ToArray())
                if (due.Value <= Time.time)
                    DestroyNow(due.Key);
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        internal static void RequestLoad(object level) { pendingLevel = level; }

        /// <summary>Destroys the scene but what is kept across loads, then builds the level (an unregistered one loads empty).</summary>
        static void Load(object level)
        {
            KeyValuePair<int, string> found = levels.FirstOrDefault(l => level is int ? l.Key == (int)level : l.Value == (string)level);
            bool known = found.Value != null;
            // An unregistered level still destroys the current scene here, while Unity logs an
            // error and keeps the scene it has.
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.persistent)
                    DestroyNow(go);
            loadedLevel = known ? found.Key : level is int ? (int)level : -1;
            loadedLevelName = known ? found.Value : level as string ?? string.Empty;
            Action build;
            if (known && builders.TryGetValue(found.Value, out build))
                Build(build);
        }
    }
}
