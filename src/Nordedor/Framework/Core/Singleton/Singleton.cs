namespace Nordedor.Framework.Core.Singleton
{
    /// <summary>
    /// Non derrived class type singleton
    /// </summary>
    public abstract class Singleton<T> where T: new()
    {
        /// <summary>
        /// Created lazily on first access. Both properties share this one field, so Instance and
        /// instance always return the same object. T needs a public parameterless constructor.
        /// </summary>
        static T singleton;
        // define a public property called 'Instance' whose code has static access
        public static T Instance {
            get {
                if (singleton == null) {
                    singleton = new T();
                }
                return singleton;
            }
        }
        // define a public property called 'instance' whose code has static access
        public static T instance {
            get {
                if (singleton == null) {
                    singleton = new T();
                }
                return singleton;
            }
        }
    }
}
