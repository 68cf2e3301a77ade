// Stands in for Unity's GameObject: a named, tagged node holding a Transform and components, active
// or not; creating one or adding a component brings it to life at once (see EngineLoop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Components in the order they were added; the Transform is always first.
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool active = true;

        /// <summary>With RectTransform among the types, the transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Attach(rect ? new RectTransform() : new Transform());
            EngineLoop.Objects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Sends OnEnable/OnDisable (and Awake the first time) down the hierarchy when that changes.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            var before = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components named by [RequireComponent] first; a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform.ReplaceWith(new RectTransform());
                }
                return transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Required) == null)
                {
                    AddComponent(require.Required);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineLoop.Wake(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Components.Add(component);
        }

        /// <summary>The first component that is a T (a subclass or an interface counts).</summary>
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>Live objects active in the hierarchy with the tag, in creation order.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (var go in EngineLoop.Objects)
            {
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
