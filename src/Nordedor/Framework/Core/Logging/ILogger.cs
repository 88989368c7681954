/*
 * Logging contract that accepts any object through Log.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Logging
{
    public interface ILogger
    {
        void Log(object log);
    }
}
