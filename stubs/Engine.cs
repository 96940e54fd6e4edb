// A stand-in for the game engine (not the engine itself): time, input, camera, saved prefs,
// scenes, and plain records in place of rendering, sound and the UI. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulated: each frame is Host.FrameTime of real time, scaled by timeScale.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get { return Host.FrameTime * timeScale; } }

        public static float unscaledDeltaTime { get { return Host.FrameTime; } }

        public static float time { get { return (float)Host.s_time; } }

        public static float realtimeSinceStartup { get { return (float)Host.s_realtime; } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public enum KeyCode
    {
        Space,
        N
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// What Host.Touch and Host.Press gave for this frame.
    /// </summary>
    public static class Input
    {
        internal static readonly List<Touch> s_touches = new List<Touch>();
        internal static readonly List<Touch> s_nextTouches = new List<Touch>();
        internal static readonly List<KeyCode> s_keys = new List<KeyCode>();
        internal static readonly List<KeyCode> s_nextKeys = new List<KeyCode>();

        public static int touchCount { get { return s_touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        internal static void NextFrame()
        {
            s_touches.Clear();
            s_touches.AddRange(s_nextTouches);
            s_nextTouches.Clear();
            s_keys.Clear();
            s_keys.AddRange(s_nextKeys);
            s_nextKeys.Clear();
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The camera on the active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Host.Live<Camera>())
                {
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Screen units are world units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return s_ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return s_ints.ContainsKey(key);
        }

        public static void Save()
        {
        }
    }

    /// <summary>
    /// A blank placeholder for art: a name and a size in world units.
    /// </summary>
    public sealed class Sprite : Object
    {
        internal readonly Vector2 m_size;

        public Sprite(string name) : this(name, 1f, 1f)
        {
        }

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            m_size = new Vector2(width, height);
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>
        /// The sprite's size round this object's position.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, sprite ? (Vector3)sprite.m_size : Vector3.zero); }
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
        }

        /// <summary>
        /// Normals only serve lighting, and nothing is drawn here.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class Animator : Behaviour
    {
        internal List<string> m_flags = new List<string>();

        public void SetBool(string name, bool value)
        {
            m_flags.Remove(name);
            if (value)
            {
                m_flags.Add(name);
            }
        }

        public bool GetBool(string name)
        {
            return m_flags.Contains(name);
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>
    /// A named placeholder for a sound.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A record of whether its clip plays; nothing is heard.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Prints one line naming the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.s_activeScene };
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public Color color = Color.white;
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }

    public sealed class Button : Behaviour
    {
    }
}
