using System;
using System.Reflection;
using UnityEngine;

namespace Assets.Nordedor.Framework.UnityComponents.Callbacks
{
    /// <summary>
    /// A callback chosen in the inspector: an object and the name of a parameterless method (or
    /// property) on it that returns TReturn. It is found by reflection, public or not, and
    /// called on each Invoke.
    /// </summary>
    [Serializable]
    public abstract class SerializableCallback<TReturn>
    {
        [SerializeField]
        private UnityEngine.Object _target;
        [SerializeField]
        private string _methodName;

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public UnityEngine.Object Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public string MethodName
        {
            get { return _methodName; }
            set { _methodName = value; }
        }

        /// <summary>
        /// True when a live target and a method name are set.
        /// </summary>
        public bool IsReady()
        {
            return _target != null && !string.IsNullOrEmpty(_methodName);
        }

        public TReturn Invoke()
        {
            Type type = _target.GetType();
            MethodInfo method = type.GetMethod(_methodName, Flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                return (TReturn)method.Invoke(_target, null);
            }
            PropertyInfo property = type.GetProperty(_methodName, Flags);
            if (property != null)
            {
                return (TReturn)property.GetValue(_target, null);
            }
            throw new MissingMethodException(type.FullName, _methodName);
        }
    }
}
