/*
 * Base for behaviours that also tick in edit mode: ExecuteInEditMode makes Update run in the
 * editor, and Update forwards to Update2 for subclasses to override.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Utilities
{
    [ExecuteInEditMode]
    public class UpdateInEditor : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        void Update()
        {
            Update2();
        }

        protected virtual void Update2() 
        {

        }

        /// <summary>
        /// The time sources are virtual, so subclasses can substitute their own clock.
        /// </summary>
        protected virtual float GetTime()
        {
            return Time.time;
        }

        protected virtual float GetDeltaTime()
        {
            return Time.deltaTime;
        }
    }
}
