using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Nordedor.Framework.Core.ClassTypeReference
{

    /// <summary>
    /// Base for field attributes that filter which types are offered; subclasses narrow
    /// IsConstraintSatisfied and keep the abstract check from here.
    /// </summary>
    public abstract class ClassTypeConstraintAttribute : PropertyAttribute
    {
        ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;

        bool _allowAbstract;

        public ClassGrouping Grouping
        {
            get { return _grouping; }
            set { _grouping = value; }
        }

        public bool AllowAbstract
        {
            get { return _allowAbstract; }
            set { _allowAbstract = value; }
        }


        /// <summary>
        /// Abstract types pass only when AllowAbstract is set, and it defaults to false.
        /// </summary>
        public virtual bool IsConstraintSatisfied(Type type)
        {
            return AllowAbstract || !type.IsAbstract;
        }

    }

    /// <summary>
    /// Attribute class for <see cref="ClassTypeReference"/>s. Can be used to
    /// adjust the types that are displayed in the drop-down selection of a
    /// <see cref="ClassTypeReference"/> to only subclasses.
    /// </summary>
    /// <example>
    /// <code language="csharp">[ClassExtends(typeof(MonoBehaviour))] public ClassTypeReference type;</code>
    /// <code language="csharp">[ClassExtends(typeof(MonoBehaviour), AllowAbstract = false)] public ClassTypeReference monobehaviourType;</code>
    /// <code language="csharp">[ClassExtends(typeof(MonoBehaviour), Grouping = ClassGrouping.ByNamespaceFlat)] public ClassTypeReference monoType;</code>
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
    {
        public ClassExtendsAttribute()
        {
        }

        /// <summary>
        /// BaseType must be set before IsConstraintSatisfied runs; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public ClassExtendsAttribute(Type baseType)
        {
            this.BaseType = baseType;
        }

        public Type BaseType { get; private set; }

        public override bool IsConstraintSatisfied(Type type)
        {
            // BaseType itself is excluded: with typeof(MonoBehaviour), a class deriving from
            // MonoBehaviour passes but MonoBehaviour does not.
            return base.IsConstraintSatisfied(type) && BaseType.IsAssignableFrom(type) && type != BaseType;
        }

    }

    /// <summary>
    /// Attribute class for <see cref="ClassTypeReference"/>s. Can be used to
    /// adjust the types that are displayed in the drop-down selection of a
    /// <see cref="ClassTypeReference"/> to only those that implement a
    /// specified interface.
    /// </summary>
    /// <example>
    /// <code language="csharp">[ClassImplements(typeof(IPooledObject))] public ClassTypeReference type;</code>
    /// <code language="csharp">[ClassImplements(typeof(IPooledObject), AllowAbstract = false)] public ClassTypeReference pooledObjectType;</code>
    /// <code language="csharp">[ClassImplements(typeof(IPooledObject), Grouping = ClassGrouping.ByNamespaceFlat)] public ClassTypeReference poolType;</code>
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
    {
        public ClassImplementsAttribute()
        {
        }

        public ClassImplementsAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;

        }

        public Type InterfaceType { get; private set; }

        public override bool IsConstraintSatisfied(Type type)
        {
            if (base.IsConstraintSatisfied(type))
            {
                // GetInterfaces includes interfaces inherited from base classes and other
                // interfaces, but not the type itself, so InterfaceType never matches itself.
                Type[] interfaces = type.GetInterfaces();
                foreach (Type interface_ in interfaces)
                {
                    // Exact equality: a closed generic such as IList<int> does not match an open
                    // InterfaceType such as IList<>.
                    if (interface_ == InterfaceType)
                        return true;
                }
            }
            return false;
        }
    }
}
