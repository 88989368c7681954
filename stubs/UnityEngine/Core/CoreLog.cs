// The engine stand-in's own log lines (warnings, errors, exceptions in messages), written to stderr
// like Debug's; exceptions are also counted for the host (Engine.ExceptionCount).
using System;

namespace UnityEngine
{
    internal static class CoreLog
    {
        internal static int exceptionCount;

        internal static void Info(string message)
        {
            Console.Error.WriteLine(message);
        }

        internal static void Warning(string message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        internal static void Error(string message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void Exception(Exception e)
        {
            exceptionCount++;
            Console.Error.WriteLine("Exception: " + e);
        }
    }
}
