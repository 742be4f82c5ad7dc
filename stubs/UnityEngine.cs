// Stand-in for the game engine: only the members the mod calls, plain behaviour. The engine is
// not rebuilt here; Host.cs plays its frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls a behaviour's Update() once a frame while it is enabled and its object is
    /// active (Host.RunFrame).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        private bool active = true;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Attach(new T());
        }

        /// <summary>
        /// Puts a component made elsewhere, such as a singleton, on this object.
        /// </summary>
        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Host.behaviours.Add(component as MonoBehaviour);
            }
            return component;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        public List<Transform> children = new List<Transform>();
        public Vector3 position;

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// A path of child names separated by "/"; null when any of them is absent.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.gameObject.name == name);
            }
            return found;
        }

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public enum TextAnchor { MiddleLeft, MiddleCenter }

    public class Texture
    {
    }

    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        C, M, Semicolon, Period, Backspace, F10
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// True only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder where a game keeps its files; the game sets it at its start.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>
    /// The engine's log, which goes to the standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}
