using System;
using System.Collections;
using UnityEngine;

namespace Nordedor.Framework.Core.Extensions
{
    /// <summary>
    /// Delayed calls run as a coroutine on the given behaviour, so they stop with it when it is
    /// disabled or destroyed.
    /// </summary>
    public static class MonoExtensions
    {
        /// <summary>
        /// Runs the action after delay seconds of scaled time; a delay of 0 still waits one frame.
        /// </summary>
        public static Coroutine Execute(this MonoBehaviour behaviour, Action action, float delay)
        {
            return behaviour.StartCoroutine(ExecuteRoutine(action, delay));
        }

        private static IEnumerator ExecuteRoutine(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
