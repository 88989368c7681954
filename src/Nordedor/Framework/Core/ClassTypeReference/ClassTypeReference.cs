using System;
using System.Reflection;
using UnityEngine;

namespace Nordedor.Framework.Core.ClassTypeReference
{
    /// <summary>
    /// A serializable reference to a class, kept as its type name: the full name
    /// ("_Scripts.Screens.MainMenuScreen") or the assembly-qualified one (the assembly part is not
    /// needed; the type is looked up by full name in every loaded assembly). Converts to and from
    /// System.Type. An empty or unknown name gives a null Type.
    /// </summary>
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField]
        private string _classRef;

        [NonSerialized]
        private Type _type;
        [NonSerialized]
        private string _resolvedRef;

        public ClassTypeReference()
        {
        }

        public ClassTypeReference(string typeName)
        {
            _classRef = typeName;
        }

        public ClassTypeReference(Type type)
        {
            Type = type;
        }

        public Type Type
        {
            get
            {
                if (_resolvedRef != _classRef)
                {
                    _type = Resolve(_classRef);
                    _resolvedRef = _classRef;
                }
                return _type;
            }
            set
            {
                _classRef = value == null ? "" : value.AssemblyQualifiedName;
                _type = value;
                _resolvedRef = _classRef;
            }
        }

        public static implicit operator Type(ClassTypeReference reference)
        {
            return reference == null ? null : reference.Type;
        }

        public static implicit operator ClassTypeReference(Type type)
        {
            return new ClassTypeReference(type);
        }

        public override string ToString()
        {
            return Type != null ? Type.FullName : "(None)";
        }

        private static Type Resolve(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            // Drops ", Assembly, Version=..." so a name saved by another build still resolves.
            int comma = typeName.IndexOf(',');
            string fullName = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();

            Type type = Type.GetType(fullName, false);
            if (type != null)
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
