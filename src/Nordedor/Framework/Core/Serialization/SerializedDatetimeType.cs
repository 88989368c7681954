/*
 * Marks whether a serialized DateTime holds a Date or a Time.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Serialization
{
    public enum SerializedDatetimeType { Date, Time }
}
