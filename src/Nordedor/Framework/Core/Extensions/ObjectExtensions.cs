using UnityEngine;

namespace Nordedor.Framework.Core.Extensions
{
    /// <summary>
    /// Null checks that also see destroyed objects, and shortcuts for showing and hiding objects.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// True for a null reference and for an object that was destroyed (Unity's == null).
        /// </summary>
        public static bool IsNullOrDestroyed(this Object obj)
        {
            return ReferenceEquals(obj, null) || obj == null;
        }

        /// <summary>
        /// Destroys the object when it still exists; null or already destroyed objects are
        /// skipped.
        /// </summary>
        public static void DestroySave(this Object obj)
        {
            if (!obj.IsNullOrDestroyed())
            {
                Object.Destroy(obj);
            }
        }

        public static void Activate(this GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        public static void Deactivate(this GameObject gameObject)
        {
            gameObject.SetActive(false);
        }
    }
}
