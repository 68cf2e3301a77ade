using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the Unity editor does for a scene file: makes objects, adds components and sets their
    /// serialized fields. A component's unset UI fields each get a child object named after the field.
    /// </summary>
    internal static class UiBuilder
    {
        private static readonly Assembly GameAssembly = typeof(DialogManager).Assembly;

        private const BindingFlags Fields =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A UI object (with a RectTransform) under parent, or a root when parent is null.</summary>
        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var types = new List<Type> { typeof(RectTransform) };
            types.AddRange(components);
            var go = new GameObject(name, types.ToArray());
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>Adds T to go, sets the given fields, then gives each unset UI field a child.</summary>
        public static T Add<T>(GameObject go, params (string Field, object Value)[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Set(component, field, value);
            }
            Fill(component);
            return component;
        }

        public static Text Text(GameObject parent, string name, string text)
        {
            var label = Child(parent, name, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A Text that a LocalizeText fills from the text code when it starts.</summary>
        public static void Label(GameObject parent, string name, string code)
        {
            var go = Child(parent, name, typeof(Text));
            Add<fill.LocalizeText>(go, ("localizationKey", code));
        }

        public static Button Button(GameObject parent, string name, UnityAction onClick)
        {
            var button = Child(parent, name, typeof(Button)).GetComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        private static FieldInfo Field(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Fields);
                if (field != null)
                {
                    return field;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }

        /// <summary>
        /// A field named after a button and more (its label) goes under that button, others under
        /// the component.
        /// </summary>
        private static GameObject Owner(Component component, string name)
        {
            for (var type = component.GetType(); type != null && type.Assembly == GameAssembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields))
                {
                    var button = field.GetValue(component) as Button;
                    if (button != null && name != field.Name && name.StartsWith(field.Name))
                    {
                        return button.gameObject;
                    }
                }
            }
            return component.gameObject;
        }

        /// <summary>
        /// Unset [SerializeField] fields of the game's classes get a child named after the field: a
        /// bare object for GameObject ("objText…"/"objImage…" ones with that component), the child's
        /// transform for Transform, and for a component type a child with it (a game one filled in
        /// turn). Prefab fields, assets, arrays and values are left to the caller.
        /// </summary>
        private static void Fill(Component component)
        {
            for (var type = component.GetType(); type != null && type.Assembly == GameAssembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields))
                {
                    var fieldType = field.FieldType;
                    var current = field.GetValue(component) as UnityEngine.Object;
                    if (field.GetCustomAttribute<SerializeField>() == null || current != null
                        || field.Name.ToLowerInvariant().Contains("prefab") || field.Name.Contains("prefb"))
                    {
                        continue;
                    }
                    var parent = Owner(component, field.Name);
                    if (fieldType == typeof(GameObject))
                    {
                        var go = Child(parent, field.Name);
                        if (field.Name.StartsWith("objText"))
                        {
                            go.AddComponent<Text>();
                        }
                        else if (field.Name.StartsWith("objImage"))
                        {
                            go.AddComponent<Image>();
                        }
                        field.SetValue(component, go);
                    }
                    else if (typeof(Transform).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(component, Child(parent, field.Name).transform);
                    }
                    else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
                    {
                        var child = Child(parent, field.Name).AddComponent(fieldType);
                        if (fieldType.Assembly == GameAssembly)
                        {
                            Fill(child);
                        }
                        field.SetValue(component, child);
                    }
                }
            }
        }
    }
}
