// Stand-in for the Unity engine: the host's part, which Unity has no public call for. It builds objects as a scene file would and runs the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<(MonoBehaviour owner, Stack<IEnumerator> calls)> coroutines = new List<(MonoBehaviour owner, Stack<IEnumerator> calls)>();

        /// <summary>Adds a component whose serialized fields are set, by name, before its Awake.</summary>
        public static T Add<T>(GameObject gameObject, params (string field, object value)[] serializedFields) where T : Component
        {
            return (T)gameObject.Attach(typeof(T), serializedFields);
        }

        /// <summary>The mouse for the next frame: its position in pixels and whether button 0 is held.</summary>
        public static void Mouse(float x, float y, bool held)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.heldNextFrame = held;
        }

        public static void SetPixelSize(Camera camera, int width, int height)
        {
            camera.pixelWidth = width;
            camera.pixelHeight = height;
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPath = path;
        }

        /// <summary>Start once, then Update on every live MonoBehaviour, then the running coroutines step on.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started && IsLive(behaviour)))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator coroutine)
                {
                    coroutines.Add((behaviour, new Stack<IEnumerator>(new[] { coroutine })));
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(IsLive))
            {
                Call(behaviour, "Update");
            }
            coroutines.RemoveAll(coroutine => !IsLive(coroutine.owner) || !StepOn(coroutine.calls));
        }

        /// <summary>Runs to the next plain yield; a yielded IEnumerator runs to its end first. False once all have ended.</summary>
        private static bool StepOn(Stack<IEnumerator> calls)
        {
            while (calls.Count > 0)
            {
                IEnumerator current = calls.Peek();
                if (!current.MoveNext())
                {
                    calls.Pop();
                }
                else if (current.Current is IEnumerator nested)
                {
                    calls.Push(nested);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsLive(Component component) => GameObject.live.Contains(component.gameObject);

        internal static object Call(object target, string method)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, Declared, Type.EmptyTypes);
                if (info != null)
                {
                    return info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }

        internal static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, Declared) ?? Field(type.BaseType, name);
        }
    }
}
