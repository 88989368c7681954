/*
 * Example contract with a single void, parameterless LogGreeting method.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.ClassTypeReference.Example
{
    public interface IGreetingLogger
    {

        void LogGreeting();
    }
}
