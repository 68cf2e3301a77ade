// Stands in for Unity's Object, ScriptableObject and TextAsset: named engine objects that compare
// equal to null once destroyed, and the static Instantiate/Destroy/Find entry points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;

        // Set when the engine has destroyed the object; from then on it compares equal to null.
        internal bool destroyed;

        /// <summary>A component shares its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        /// <summary>Clones the object's whole GameObject hierarchy as a new root, alive if active (see Cloner).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloner.Clone(original);
        }

        /// <summary>Takes effect at the end of the frame (a GameObject goes with its children).</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj);
        }

        /// <summary>Keeps a root GameObject (or a component's root GameObject) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keptOnLoad = true;
        }

        /// <summary>The first live component of the type on an object active in the hierarchy, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in EngineLoop.Components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Every live component that is a T on an object active in the hierarchy, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var c in EngineLoop.Components)
            {
                if (!c.destroyed && c is T t && c.gameObject.activeInHierarchy)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    /// <summary>A data asset; Resources.Load fills one from JSON.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T), null);
        }

        // A new instance, overwritten from json when given, then sent Awake and OnEnable as Unity does.
        internal static ScriptableObject CreateInstance(Type type, string json)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            if (json != null)
            {
                JsonUtility.FromJsonOverwrite(json, asset);
            }
            EngineLoop.Send(asset, "Awake");
            EngineLoop.Send(asset, "OnEnable");
            return asset;
        }
    }

    /// <summary>A text asset; the stand-in makes one from its text.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
