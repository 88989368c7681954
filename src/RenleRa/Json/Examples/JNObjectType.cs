/*
 * Tags a JSON example object as a base class or a subclass.
 */
namespace RenleRa.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass,
        SubClass
    }
}
