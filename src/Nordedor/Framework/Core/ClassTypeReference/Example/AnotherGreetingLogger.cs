/*
 * An IGreetingLogger implementation that writes a fixed greeting to the Unity console.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.ClassTypeReference.Example {

    public class AnotherGreetingLogger : IGreetingLogger
    {

        public void LogGreeting()
        {
            UnityEngine.Debug.Log("Greetings!");
        }

    }

}
