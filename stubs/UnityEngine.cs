// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, and Engine, which does the engine's own part (loading a scene, Awake, Start and Update).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Not a Unity class: the engine's own part, which a Unity game never calls itself.
    public static class Engine
    {
        // Builds the objects of the scene at a build index. The start hands it in, since scenes
        // are made in the editor and are not written here.
        public static Action<int> sceneBuilder;
        internal static List<GameObject> objects = new List<GameObject>();
        public static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static bool loading;

        /// <summary>
        /// Both here and after a scene load, Awake is called even on inactive objects, unlike
        /// Unity, which calls it only once the object is active.
        /// </summary>
        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            // While a scene is built, Awake waits until the builder has set every field.
            if (!loading)
            {
                Call(behaviour, "Awake");
            }
        }

        public static void LoadScene(int buildIndex)
        {
            objects.Clear();
            behaviours.Clear();
            started.Clear();
            Application.loadedLevel = buildIndex;
            loading = true;
            try
            {
                sceneBuilder(buildIndex);
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                Call(behaviour, "Awake");
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (objects.Contains(behaviour.gameObject) && behaviour.gameObject.activeSelf)
                    {
                        if (started.Add(behaviour))
                        {
                            Call(behaviour, "Start");
                        }
                        Call(behaviour, "Update");
                    }
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            behaviour.GetType().GetMethod(method, flags, Type.EmptyTypes)?.Invoke(behaviour, null);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unlike Unity, only a GameObject can be copied here (any other type fails the cast) and
        /// children are not copied. Each component is a shallow member-wise copy, so its lists and
        /// arrays are shared with the original.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (GameObject)(Object)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.SetActive(source.activeSelf);
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    copy.Attach(component.Copy());
                }
            }
            return (T)(Object)copy;
        }

        /// <summary>
        /// Only removes a GameObject, at once, from the list that Find and RunFrames read; a
        /// component passed in is left alone. Unity also destroys components, and it does the
        /// removal after the current frame's Update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        // A critically damped spring with omega = 2 / smoothTime: after dt the offset from the
        // target is (offset + (velocity + omega * offset) * dt) * e^(-omega * dt), so it settles
        // on the target without passing it.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, smoothTime has no lower bound here, and there is no
            // maximum speed or deltaTime argument.
            float omega = 2f / smoothTime;
            float dt = Time.deltaTime;
            Vector3 offset = current - target;
            Vector3 rate = currentVelocity + omega * offset;
            float decay = (float)Math.Exp(-omega * dt);
            currentVelocity = (currentVelocity - omega * dt * rate) * decay;
            return target + (offset + dt * rate) * decay;
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Time
    {
        // Every frame is a sixtieth of a second.
        public static float deltaTime = 1f / 60;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
    }

    public static class PlayerPrefs
    {
        // Nothing in the game writes PlayerPrefs, so there is nothing here to delete.
        public static void DeleteAll()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads within the call, whereas Unity finishes a LoadScene call only in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}

// The game imports these two namespaces and uses none of their types. A namespace shows in
// another assembly only when it holds a type, hence the placeholders.
namespace UnityEngine.Events
{
    class Placeholder
    {
    }
}

namespace UnityEngine.Playables
{
    class Placeholder
    {
    }
}
