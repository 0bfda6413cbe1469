// Stand-in for the Unity engine's rendering, animation and sound components: Camera projection, renderers, meshes, particles, Animator, AudioSource, fog, GUI and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>A perspective camera looking along its forward; the screen is the host's Screen size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(p.x / (p.z * TanHalf * Aspect) * 0.5f + 0.5f, p.y / (p.z * TanHalf) * 0.5f + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>The ray from the near plane through that pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];

        /// <summary>
        /// This property is write-only here; Unity's sharedMaterial can also be read and gives the
        /// first material.
        /// </summary>
        public Material sharedMaterial
        {
            set { m_Materials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        Color[] m_Colors = new Color[0];

        /// <summary>The vertex colours; reading gives a copy.</summary>
        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool instanced;

        /// <summary>The object's own copy of its mesh, made at the first read.</summary>
        public Mesh mesh
        {
            get
            {
                if (!instanced && sharedMesh)
                {
                    // Unity names such a per-object copy with an Instance suffix, while
                    // Instantiate here appends (Clone).
                    sharedMesh = Instantiate(sharedMesh);
                    instanced = true;
                }
                return sharedMesh;
            }
        }
    }

    /// <summary>Particle time only: it runs with scaled time while playing, or as Simulate steps it.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        [NonSerialized] bool playing;
        [NonSerialized] float elapsed;

        /// <summary>
        /// This keeps growing past any duration, while Unity's time for a looping system wraps back
        /// within the system's duration.
        /// </summary>
        public float time { get { return elapsed; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                ps.playing = true;
        }

        /// <summary>Steps the particles by t seconds and leaves them paused, as the engine does.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart)
                    ps.elapsed = 0;
                ps.elapsed += t;
                ps.playing = false;
            }
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            var list = new List<ParticleSystem> { this };
            if (withChildren)
                Collect(transform, list);
            return list;
        }

        static void Collect(Transform t, List<ParticleSystem> list)
        {
            foreach (Transform child in t.children)
            {
                list.AddRange(child.gameObject.GetComponents<ParticleSystem>());
                Collect(child, list);
            }
        }

        internal override void Tick(float deltaTime)
        {
            if (playing)
                elapsed += deltaTime;
        }
    }

    /// <summary>Keeps the parameters by name; the states and clips are the host's.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Any name is stored here, and a missing name reads as false or 0 with no message. Unity
        /// accepts only parameters its controller defines and logs a warning for any others.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
    }

    /// <summary>Plays until stopped; no sound device here.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;

        static RenderSettings() { Reset(); }

        internal static void Reset()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
            fogStartDistance = 0;
            fogEndDistance = 300;
        }
    }

    public static class GUI
    {
        /// <summary>Kept for the frame in EngineHost.GuiLabels.</summary>
        public static void Label(Rect position, string text)
        {
            EngineHost.labels.Add(new KeyValuePair<Rect, string>(position, text));
        }
    }
}
