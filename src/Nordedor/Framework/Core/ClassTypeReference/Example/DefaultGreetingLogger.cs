/*
 * The default IGreetingLogger chosen by ExampleBehaviour; it writes a fixed greeting to the Unity
 * console.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.ClassTypeReference.Example {

    public class DefaultGreetingLogger : IGreetingLogger
    {

        public void LogGreeting()
        {
            UnityEngine.Debug.Log("Hello, World!");
        }
    }

}
