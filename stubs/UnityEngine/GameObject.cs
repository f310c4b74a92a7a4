// Stand-in for the Unity engine: objects, components and game objects, with SendMessage as the
// way the host's part delivers the engine's calls (Awake, Start, Update, OnCollisionEnter2D).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // A missing object converts to false.
        public static implicit operator bool(Object exists)
        {
            return exists is not null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the method of that name, private or public, on each component that has it,
        /// passing value when the method takes a parameter.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localEulerAngles => localRotation.eulerAngles;

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }
}
