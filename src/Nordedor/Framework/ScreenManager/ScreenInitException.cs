/*
 * Exception type for screen initialisation failures, exposing only the standard message,
 * inner-exception and serialization constructors of System.Exception.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Nordedor.Framework.ScreenManager
{
    public class ScreenInitException : Exception
    {
        public ScreenInitException()
        {
        }

        public ScreenInitException(string message) : base(message)
        {
        }

        /// <summary>
        /// Used when the exception is rebuilt from serialized data.
        /// </summary>
        protected ScreenInitException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ScreenInitException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
