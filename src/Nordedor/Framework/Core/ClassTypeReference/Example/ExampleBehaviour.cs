/*
 * Shows a type field limited by ClassImplements to IGreetingLogger types. At Start, it creates an
 * instance of the chosen type with its parameterless constructor and calls LogGreeting. If no type
 * is set, it logs a warning and stops.
 */
using Nordedor.Framework.Core.ClassTypeReference;
using UnityEngine;

using System;

namespace Nordedor.Framework.Core.ClassTypeReference.Example {

    public class ExampleBehaviour : MonoBehaviour
    {
        [ClassImplements(typeof(IGreetingLogger))]
        public ClassTypeReference greetingLoggerType = typeof(DefaultGreetingLogger);

        void Start()
        {
            if (this.greetingLoggerType.Type == null)
            {
                UnityEngine.Debug.LogWarning("No greeting logger was specified.");
                return;
            }

            IGreetingLogger greetingLogger = Activator.CreateInstance(this.greetingLoggerType) as IGreetingLogger;
            greetingLogger.LogGreeting();
        }

    }

}
