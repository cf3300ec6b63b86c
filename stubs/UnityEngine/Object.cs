// A stand-in for the Unity engine: its objects, components and values, as far as the scripts and
// the example use them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with its components into the scene; a field that points at the
        // original or one of its components points at the copy's.
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.SetActive(source.activeSelf);
            var moved = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [source] = copy };
            foreach (Component part in source.components)
            {
                Component twin = part.Copy();
                moved[part] = twin;
                copy.components.Add(twin);
            }
            foreach (Component twin in copy.components)
                for (Type type = twin.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(twin) is object value && moved.TryGetValue(value, out object to))
                            field.SetValue(twin, to);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removes the object from the scene at once and accepts only a GameObject, unlike
            // Unity, which destroys at the end of the frame and takes components too.
            Player.scene.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene) Player.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component part in components)
                if (part is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T part = new T { gameObject = this };
            components.Add(part);
            return part;
        }

        // Active objects only.
        public static GameObject Find(string name)
        {
            return Player.scene.Find(go => go.activeSelf && go.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Writes to the console, unlike Unity, where print logs through Debug.Log.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        Transform parent;
        public Vector3 localPosition, localScale;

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

        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
    }

    // There is no sound device here: a clip is only named, and Play makes no sound.
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() { }
    }
}
