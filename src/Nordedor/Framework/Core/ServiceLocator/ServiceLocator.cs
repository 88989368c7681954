using System;
using System.Collections.Generic;

namespace Nordedor.Framework.Core.ServiceLocator
{
    /// <summary>
    /// One registered instance per service type. Get returns default (null) for a type that is not
    /// registered.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void RegisterInstance<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static void UnregisterInstance<T>()
        {
            instances.Remove(typeof(T));
        }

        public static T Get<T>()
        {
            object instance;
            return instances.TryGetValue(typeof(T), out instance) ? (T)instance : default(T);
        }
    }
}
