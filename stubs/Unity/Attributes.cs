// Stands in for Unity's script attributes (SerializeField, RequireComponent, CreateAssetMenu):
// markers read by the stand-in engine's AddComponent and JsonUtility.
using System;

namespace UnityEngine
{
    /// <summary>Makes a non-public field serialized (JsonUtility writes and reads it).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type Required;

        public RequireComponent(Type requiredComponent)
        {
            Required = requiredComponent;
        }
    }

    /// <summary>An editor menu entry in Unity; nothing reads it here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute
    {
    }
}
