// A stand-in for the game engine (not the engine itself): objects, components, scripts and
// coroutines. The frame that runs them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all that a scene holds. A destroyed object compares equal to null and is false.
    /// </summary>
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool IsGone { get { return m_destroyed; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsGone;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Rotation is not modelled; the copy is placed at the world position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject copy = Host.Copy((GameObject)(Object)original, parent);
            copy.transform.position = position;
            Host.AwakeTree(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// The copy keeps the original's position as its offset from the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject copy = Host.Copy((GameObject)(Object)original, parent);
            Host.AwakeTree(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// The object and its children go at the end of the frame; they get no messages before.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go)
            {
                Host.MarkDestroyed(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject go = component ? component.gameObject : target as GameObject;
            go.Root.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// The first component of that type on an active object in the scene.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component component in Host.LiveComponents())
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;

        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        internal bool m_dontDestroy;
        internal bool m_pendingDestroy;

        public GameObject(string name)
        {
            this.name = name;
            Host.Register(this);
            Host.AddComponent(this, new Transform());
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && ((object)transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
        }

        internal GameObject Root
        {
            get { return (object)transform.m_parent == null ? this : transform.m_parent.gameObject.Root; }
        }

        /// <summary>
        /// In the scene, not waiting to be destroyed, and active.
        /// </summary>
        internal bool IsLive
        {
            get { return !m_destroyed && !m_pendingDestroy && !Root.m_isPrefab && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Host.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!GetComponent(require.m_type))
                {
                    AddComponent(require.m_type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            Host.AddComponent(this, component);
            if (component is MonoBehaviour)
            {
                Host.AwakeTree(this);
            }
            return component;
        }

        Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// The first component assignable to T.
        /// </summary>
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// This object first, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.s_objects)
            {
                if (go.IsLive && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        internal override bool IsGone { get { return m_destroyed || m_gameObject.m_destroyed; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
    }

    /// <summary>
    /// World position only: a child keeps its offset from its parent. No rotation or scale.
    /// </summary>
    public sealed class Transform : Component
    {
        internal Vector3 m_local;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_local : m_parent.position + m_local; }
            set { m_local = (object)m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent { get { return m_parent; } }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if ((object)m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if ((object)newParent != null)
            {
                newParent.m_children.Add(this);
            }
            position = world;
        }

        public Transform Find(string childName)
        {
            return m_children.Find(child => child.name == childName);
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A script. The host sends it Awake, Start, Update and the contact messages by name, private
    /// methods included.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return Start(routine, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Start(routine, null);
        }

        /// <summary>
        /// Runs the body at once up to its first yield.
        /// </summary>
        Coroutine Start(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(routine, methodName);
            m_coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in m_coroutines)
            {
                if (coroutine.m_name == methodName)
                {
                    coroutine.m_done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines)
            {
                coroutine.m_done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator m_routine;
        internal readonly string m_name;
        internal bool m_done;
        internal long m_frame;
        internal double m_resumeAt;

        internal Coroutine(IEnumerator routine, string name)
        {
            m_routine = routine;
            m_name = name;
        }

        /// <summary>
        /// Null resumes next frame; WaitForSeconds once that much scaled time has passed.
        /// </summary>
        internal void MoveNext()
        {
            m_frame = Host.s_frame;
            if (!m_routine.MoveNext())
            {
                m_done = true;
                return;
            }
            WaitForSeconds wait = m_routine.Current as WaitForSeconds;
            m_resumeAt = wait == null ? 0.0 : Host.s_time + wait.m_seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>
    /// AddComponent adds the named component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ends the run: the host runs no more frames.
        /// </summary>
        public static void Quit()
        {
            Host.HasQuit = true;
        }
    }
}
