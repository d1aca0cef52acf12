// Stand-in for the Unity engine: objects, components and the hierarchy, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            // Unity destroys at the end of the frame and also removes a component passed alone.
            // This stub removes a GameObject and its children from the live list at once and
            // ignores anything else.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.Hierarchy().ToList().ForEach(dead => GameObject.live.Remove(dead));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.live.SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            foreach (Type type in components)
            {
                Attach(type);
            }
            live.Add(this);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component
        {
            return (T)Attach(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Hierarchy().SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(gameObject => gameObject.name == name);
        }

        /// <summary>
        /// This gives a bare object named after the type, while Unity's also adds a mesh filter, a
        /// renderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            return new GameObject(type.ToString());
        }

        internal Component Attach(Type type, params (string field, object value)[] serializedFields)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            foreach ((string field, object value) in serializedFields)
            {
                Host.Field(type, field).SetValue(component, value);
            }
            Host.Call(component, "Awake");
            return component;
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return transform.children.SelectMany(child => child.gameObject.Hierarchy()).Prepend(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>Translation only: a parent's rotation and scale are not applied.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;
        private Transform parentTransform;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
    }

    public enum PrimitiveType
    {
        Cube = 3
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here; Unity adds the required component when the attributed
        /// one is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.GetTempPath();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
