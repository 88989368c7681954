/*
 * Lists four modes for serializing DateTime values: Local, Utc, Unspecified and RoundtripKind.
 */
namespace Newtonsoft.Json.Converters
{
    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }
}
